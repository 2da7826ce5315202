CREATE TABLE Interventions (Category TEXT, InterventionId INTEGER PRIMARY KEY, DébutIntervention TEXT, FinIntervention TEXT,
  SiteId INTEGER, LibelléSite TEXT, AdresseSite TEXT, Responsable TEXT, Téléphone TEXT, Portable TEXT, PersonnelId INTEGER,
  PrestationId INTEGER, LibelléPrestation TEXT, EtatIntervention INTEGER, ImageSite INTEGER, ObservationsAvant TEXT, BarcodeSite TEXT);
INSERT INTO Interventions VALUES
  ('Maintenance', 101, '2026-12-14T08:00:00', '2026-12-14T09:30:00', 1, 'Boulangerie Martin', '12 rue des Lilas, Lyon', 'M. Martin', '0478000001', '0600000001', 7, 1, 'Entretien chaudière', 0, 0, 'Sonner deux fois', 'SITE-0001'),
  ('Dépannage', 102, '2026-12-14T10:00:00', '2026-12-14T11:00:00', 2, 'Pharmacie du Parc', '3 avenue du Parc, Lyon', 'Mme Durand', NULL, '0600000002', 7, 2, 'Réparation climatisation', 0, 0, NULL, 'SITE-0002'),
  ('Maintenance', 103, '2026-12-14T14:00:00', '2026-12-14T15:00:00', 3, 'Garage Central', '8 place Bellecour, Lyon', NULL, '0478000003', NULL, 7, 1, 'Entretien chaudière', 1, 0, 'Clé à l''accueil', 'SITE-0003');
CREATE TABLE Criteres (PrestationId INTEGER, NomCritère TEXT, LibelléCritère TEXT, Valeurs TEXT);
INSERT INTO Criteres VALUES
  (1, 'Ramonage', 'Ramonage effectué', 'Oui;Non'),
  (1, 'Pression', 'Pression (bar)', NULL),
  (2, 'Gaz', 'Recharge de gaz', 'Aucune;Partielle;Complète'),
  (2, 'Remarques', 'Remarques', NULL);
