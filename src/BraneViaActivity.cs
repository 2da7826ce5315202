/*
 * Reads the server endpoint, database name, terminal and client code from the launching intent and
 * loads the Interventions and Criteres tables through aDatabase. Both lists go to an
 * InterventionListAdapter, which becomes the list's adapter. Answers from started screens come
 * back in OnActivityResult. A scan opens the adapter's current intervention only when the scanned
 * text equals its site barcode. A finished intervention gets EtatIntervention 1, and the list is
 * redrawn.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraneVia
{
    /// <summary>
    /// Start screen: the day's interventions loaded from the server, one row each. It receives the
    /// barcode scanner's result and the id of an intervention finished on its own screen.
    /// </summary>
    [Activity(Label = "BraneVia", MainLauncher = true)]
    public class BraneViaActivity : ListActivity
    {
        public String DatabaseName;
        public int CodeClient;
        public String Terminal;
        /// <summary>
        /// OnActivityResult routes answers by these codes: 7 for the scanner and 10 for an
        /// intervention screen.
        /// </summary>
        public const int ScanRequestCode = 7;
        public const int InterventionRequestCode = 10;
        private InterventionListAdapter adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CodeClient = Intent.GetIntExtra("CodeClient", 0);
            DatabaseName = Intent.GetStringExtra("DatabaseName");
            Terminal = Intent.GetStringExtra("Terminal");
            // Without an AppEndPoint extra, aDatabase keeps the endpoint it already holds.
            aDatabase.AppEndPoint = Intent.GetStringExtra("AppEndPoint") ?? aDatabase.AppEndPoint;
            aDatabase.DatabaseName = DatabaseName;

            var interventions = new List<Intervention>();
            var criteres = new List<Critere>();
            // If a query throws, a toast shows its message and the adapter gets what was loaded:
            // two empty lists if the first query failed, or the interventions with no criteres if
            // the second did.
            try
            {
                interventions = aDatabase.GetData<List<Intervention>>("SELECT * FROM Interventions");
                criteres = aDatabase.GetData<List<Critere>>("SELECT * FROM Criteres");
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement14: " + e.Message, ToastLength.Long).Show();
            }

            adapter = new InterventionListAdapter(this, interventions, criteres);
            ListAdapter = adapter;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled scan or intervention screen changes nothing.
            if (resultCode != Result.Ok)
                return;

            if (requestCode == ScanRequestCode)
            {
                // The scanned code must be the barcode of the site of the intervention whose image was tapped.
                var intervention = adapter.listInterventions.First(i => i.InterventionId == adapter.currentInterventionId);
                if (data.GetStringExtra("SCAN_RESULT") == intervention.BarcodeSite)
                    adapter.OpenIntervention(intervention.InterventionId);
                else
                    Toast.MakeText(ApplicationContext, "Le code-barres ne correspond pas au site.", ToastLength.Long).Show();
            }
            else if (requestCode == InterventionRequestCode)
            {
                // First throws if no loaded intervention has the returned id, and a missing extra
                // searches for id 0; NotifyDataSetChanged then makes the list rebuild its rows.
                adapter.listInterventions.First(i => i.InterventionId == data.GetIntExtra("executedInterventionId", 0)).EtatIntervention = 1;
                adapter.NotifyDataSetChanged();
            }
        }
    }
}
