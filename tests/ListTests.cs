using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Xunit;

namespace BraneVia.Tests
{
    public class ListTests : AppTest
    {
        static string Text(View row, int id) => row.FindViewById<TextView>(id).Text;

        [Fact]
        public void StartShowsOneRowPerIntervention()
        {
            var list = Start().ListView;

            Assert.Equal(2, list.ChildCount);
            var row = list.GetChildAt(0);
            // The contact line joins Responsable, Téléphone and ObservationsAvant with " - " and
            // puts "Tel: " before the phone number.
            Assert.Equal(new[] { "5", "Site A", "1 rue A", "Entretien", "Paul - Tel: 0101 - Clé au gardien" },
                new[] { Resource.Id.textInterventionId, Resource.Id.textTop, Resource.Id.textBottom, Resource.Id.textPrestation, Resource.Id.textObservationsAvant }.Select(id => Text(row, id)));
            // Times are compared through ToShortTimeString, so the expected text follows the
            // culture the test runs in.
            Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0).ToShortTimeString(), Text(row, Resource.Id.heureDebutIntervention));
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0).ToShortTimeString(), Text(row, Resource.Id.heureFinIntervention));
            Assert.True(row.FindViewById<View>(Resource.Id.MyButton).Enabled);

            row = list.GetChildAt(1);
            // Intervention 6 has no manager, no phone and no observations, so only its mobile
            // number is shown, as "Gsm: 0606".
            Assert.Equal("Gsm: 0606", Text(row, Resource.Id.textObservationsAvant));
            // Intervention 6 has EtatIntervention 1, and its button is disabled.
            Assert.False(row.FindViewById<View>(Resource.Id.MyButton).Enabled);
        }

        [Fact]
        public void UnknownDatabaseShowsTheServerErrorAndAnEmptyList()
        {
            Assert.Equal(0, Start("Nope").ListView.ChildCount);
            // The server's error text is shown to the user, and the list stays empty instead of
            // failing.
            Assert.Contains("Unknown database: Nope", Host.Shown.Single());
        }

        [Fact]
        public void RowIdAndClientTapsSendNavigationAndPdfIntents()
        {
            var row = Start().ListView.GetChildAt(0);
            foreach (var view in new[] { row, row.FindViewById<View>(Resource.Id.textInterventionId), row.FindViewById<View>(Resource.Id.ClientButton) })
            {
                view.PerformClick();
                // Each tap starts an outside activity, and answering it returns control to the
                // list before the next tap.
                Host.Answer(Result.Canceled, null);
            }

            Assert.All(Host.Sent, i => Assert.Equal(Intent.ActionView, i.Action));
            // The tap on the row navigates to the site address with its spaces encoded as %20. The
            // id opens the intervention's PDF, and the client button opens the PDF of site 40,
            // both under the database name.
            Assert.Equal(new[] { "google.navigation:q=1%20rue%20A",
                    "https://app.example/SolveDex/App_Files/Test/Images/Interventions/5.pdf",
                    "https://app.example/SolveDex/App_Files/Test/Images/Sites/40.pdf" },
                Host.Sent.Select(i => i.Data.ToString()));
        }

        [Fact]
        public void ScanOfTheSiteBarcodeOpensTheIntervention()
        {
            var list = Start();
            list.ListView.GetChildAt(0).FindViewById<View>(Resource.Id.imageItem).PerformClick();
            Assert.Equal(("com.google.zxing.client.android.SCAN", "com.google.zxing.client.android"), (Host.Sent.Single().Action, Host.Sent.Single().Package));

            // "BC-A" is intervention 5's BarcodeSite, so the scan opens that intervention.
            Host.Answer(Result.Ok, new Intent().PutExtra("SCAN_RESULT", "BC-A"));

            var intent = Assert.IsType<InterventionActivity>(Host.Top).Intent;
            Assert.Equal((3, "Test", "T9", 5, "Site A"), (intent.GetIntExtra("CodeClient", 0), intent.GetStringExtra("DatabaseName"),
                intent.GetStringExtra("Terminal"), intent.GetIntExtra("InterventionId", 0), intent.GetStringExtra("LibelléSite")));
            // MyCriteres carries only the criteria of service 1 as JSON, so Gaz, which belongs to
            // service 2, is left out.
            Assert.Equal(new[] { "Etat", "Note" }, JsonConvert.DeserializeObject<List<Critere>>(intent.GetStringExtra("MyCriteres")).Select(c => c.NomCritère));
        }

        [Fact]
        public void ScanOfAnotherBarcodeOpensNothing()
        {
            var list = Start();
            list.ListView.GetChildAt(0).FindViewById<View>(Resource.Id.imageItem).PerformClick();

            // "BC-B" belongs to the other site, so the list stays on top and only the message is
            // shown.
            Host.Answer(Result.Ok, new Intent().PutExtra("SCAN_RESULT", "BC-B"));

            Assert.Same(list, Host.Top);
            Assert.Equal("Le code-barres ne correspond pas au site.", Host.Shown.Single());
        }
    }
}
