using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using SolveDex;
using Xunit;

// The tests share the process's HOME and aDatabase's settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraneVia.Tests
{
    // Each test gets a home folder of its own (the BraneVia folder is made in its Documents, the
    // SpecialFolder.Personal of .NET on Linux), the SolveDex stand-in on a database that the test
    // makes, and a new host.
    public abstract class AppTest : IDisposable
    {
        const string Sql = @"
CREATE TABLE Interventions (InterventionId INTEGER, DébutIntervention TEXT, FinIntervention TEXT, SiteId INTEGER, LibelléSite TEXT,
  AdresseSite TEXT, Responsable TEXT, Téléphone TEXT, Portable TEXT, PrestationId INTEGER, LibelléPrestation TEXT,
  EtatIntervention INTEGER, ObservationsAvant TEXT, BarcodeSite TEXT);
INSERT INTO Interventions VALUES
  (5, '2026-12-14T08:00:00', '2026-12-14T09:30:00', 40, 'Site A', '1 rue A', 'Paul', '0101', NULL, 1, 'Entretien', 0, 'Clé au gardien', 'BC-A'),
  (6, '2026-12-14T10:00:00', '2026-12-14T11:00:00', 41, 'Site B', '2 rue B', NULL, NULL, '0606', 2, 'Réparation', 1, NULL, 'BC-B');
CREATE TABLE Criteres (PrestationId INTEGER, NomCritère TEXT, LibelléCritère TEXT, Valeurs TEXT);
INSERT INTO Criteres VALUES (1, 'Etat', 'État', 'Bon;Mauvais'), (1, 'Note', 'Note', NULL), (2, 'Gaz', 'Gaz', 'Oui;Non');";

        protected readonly string Home = Directory.CreateTempSubdirectory().FullName;
        protected readonly Host Host = new Host();
        protected readonly Server Server;

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            File.WriteAllText(Path.Combine(Home, "Test.sql"), Sql);
            Server = new Server(Home);
        }

        protected string Folder => Path.Combine(Home, "Documents", "BraneVia");

        // The launcher's part.
        protected BraneViaActivity Start(string databaseName = "Test") => (BraneViaActivity)Host.Start(
            new Intent(null, typeof(BraneViaActivity)).PutExtra("AppEndPoint", "127.0.0.1:" + Server.Port)
                .PutExtra("DatabaseName", databaseName).PutExtra("Terminal", "T9").PutExtra("CodeClient", 3));

        // Intervention 5 opened from the list by its MyButton.
        protected InterventionActivity Open()
        {
            Start().ListView.GetChildAt(0).FindViewById<View>(Resource.Id.MyButton).PerformClick();
            return (InterventionActivity)Host.Top;
        }

        protected bool Tap(int id) => Host.Top.FindViewById<View>(id).PerformClick();

        protected static IEnumerable<View> Tree(View view) =>
            new[] { view }.Concat(view is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Tree(g.GetChildAt(i))) : new View[0]);

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Home, true);
        }
    }
}
