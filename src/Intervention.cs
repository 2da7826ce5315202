/*
 * Holds one intervention for display and opening: site id, label, address and barcode, contact
 * name and phone numbers, personnel and prestation ids, start and end times, a state code and
 * observations; InterventionListAdapter enables its open button only when EtatIntervention is 0.
 */
using System;

namespace BraneVia
{
    public class Intervention
    {
        public string Category { get; set; }
        public int InterventionId { get; set; }
        public DateTime DébutIntervention { get; set; }
        public DateTime FinIntervention { get; set; }
        public int SiteId { get; set; }
        public string LibelléSite { get; set; }
        public string AdresseSite { get; set; }
        public string Responsable { get; set; }
        public string Téléphone { get; set; }
        public string Portable { get; set; }
        public int PersonnelId { get; set; }
        public int PrestationId { get; set; }
        public string LibelléPrestation { get; set; }
        public int EtatIntervention { get; set; }

        public int ImageSite { get; set; }
        public string ObservationsAvant { get; set; }
        public string BarcodeSite { get; set; }		
    }
}
