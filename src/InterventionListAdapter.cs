/*
 * Binds a list of Intervention objects to an Android list and turns each row into a set of
 * launchers. GetView fills the row's text fields and stores the intervention id, the site id and
 * the address in control tags, and each click handler reads its tag back to start another
 * activity: the barcode scanner, a PDF for the intervention or the site, navigation to the
 * address, or InterventionActivity. The host activity must be a BraneViaActivity, because the
 * handlers cast the context to it to read the database name, client code and terminal. Results
 * return to that activity through StartActivityForResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace BraneVia
{
    class InterventionListAdapter : BaseAdapter<Intervention> 
	{
		Activity context;
        public List<Intervention> listInterventions;
		/// <summary>
		/// Every criterion received at construction; OpenIntervention filters it down to the
		/// criteria of the opened intervention's prestation.
		/// </summary>
		List<Critere> allCriteres;
        /// <summary>
        /// Id of the row whose scan was launched most recently, set in imageItem_Click.
        /// </summary>
        public int currentInterventionId;

        public InterventionListAdapter(Activity context, List<Intervention> lInterventions, List<Critere> lCriteres) 
		{
			this.context = context;
            listInterventions = lInterventions;
            allCriteres = lCriteres;
		}

		public override int Count 
		{
			get { return this.listInterventions.Count;}
		}

		public override Intervention this[int position] 
		{
            get { return this.listInterventions[position]; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView; 

			try
			{
				// A recycled row is reused as is; the BraneVia layout is inflated only when the
				// list passes no view.
				if (view == null) 
					view = context.LayoutInflater.Inflate(Resource.Layout.BraneVia, parent, false);

                var item = listInterventions[position];

				// The tag starts as the position; for a non-null item it is replaced further down
				// by the site address, which view_Click reads.
				view.Tag = position;

                if (item != null)
                {
                    var iv = view.FindViewById<ImageButton>(Resource.Id.imageItem);
                    var intervention = view.FindViewById<TextView>(Resource.Id.textInterventionId);
                    // Each handler is removed before it is added because recycled rows keep
                    // handlers from earlier binds, and without the removal one tap would fire
                    // several times; removal works because delegates to the same instance method
                    // on the same adapter compare equal.
                    intervention.Click -= new EventHandler(interventionId_Click);
                    intervention.Click += new EventHandler(interventionId_Click);
                    var site = view.FindViewById<TextView>(Resource.Id.textTop);
                    var adresse = view.FindViewById<TextView>(Resource.Id.textBottom);
                    var prestation = view.FindViewById<TextView>(Resource.Id.textPrestation);
                    var observations = view.FindViewById<TextView>(Resource.Id.textObservationsAvant);
                    var startTime = view.FindViewById<TextView>(Resource.Id.heureDebutIntervention);
                    var finishTime = view.FindViewById<TextView>(Resource.Id.heureFinIntervention);
                    var myButton = view.FindViewById<ImageButton>(Resource.Id.MyButton);
                    var clientButton = view.FindViewById<ImageButton>(Resource.Id.ClientButton);

                    iv.SetImageResource(Resource.Drawable.Intervention);
                    intervention.SetText(item.InterventionId.ToString(), TextView.BufferType.Normal);
                    site.SetText(item.LibelléSite, TextView.BufferType.Normal);
                    adresse.SetText(item.AdresseSite, TextView.BufferType.Normal);
                    prestation.SetText(item.LibelléPrestation, TextView.BufferType.Normal);
                    // The contact, phone, mobile and observation parts that are non-empty are
                    // joined with " - ", with no separator before the first: Responsable empty,
                    // Téléphone "0102", ObservationsAvant "x" gives "Tel: 0102 - x".
                    var textBottom = (string.IsNullOrEmpty(item.Responsable)) ? string.Empty : item.Responsable;
                    if (!string.IsNullOrEmpty(item.Téléphone))
                    {
                        if (!string.IsNullOrEmpty(textBottom))
                            textBottom += " - ";
                        textBottom += "Tel: " + item.Téléphone;
                    }
                    if (!string.IsNullOrEmpty(item.Portable))
                    {
                        if (!string.IsNullOrEmpty(textBottom))
                            textBottom += " - ";
                        textBottom += "Gsm: " + item.Portable;
                    }
                    if (!string.IsNullOrEmpty(item.ObservationsAvant))
                    {
                        if (!string.IsNullOrEmpty(textBottom))
                            textBottom += " - ";
                        textBottom += item.ObservationsAvant;
                    }

                    observations.SetText(textBottom, TextView.BufferType.Normal);
                    // Only the time of day is shown, in the current culture's short format; the
                    // date part is dropped.
                    startTime.SetText(item.DébutIntervention.ToShortTimeString(), TextView.BufferType.Normal);
                    finishTime.SetText(item.FinIntervention.ToShortTimeString(), TextView.BufferType.Normal);

                    iv.Tag = item.InterventionId;
                    iv.Click -= new EventHandler(imageItem_Click);
                    iv.Click += new EventHandler(imageItem_Click);

                    view.Tag = item.AdresseSite;
                    view.Click -= new EventHandler(view_Click);
                    view.Click += new EventHandler(view_Click);

                    myButton.Tag = item.InterventionId;
                    // The open button is enabled only for state 0; every other state leaves it
                    // disabled.
                    myButton.Enabled = item.EtatIntervention == 0;
                    myButton.Click -= new EventHandler(myButton_Click);
                    myButton.Click += new EventHandler(myButton_Click);

                    // The site id, not the intervention id, so clientButton_Click opens the site's
                    // PDF.
                    clientButton.Tag = item.SiteId;
                    clientButton.Click -= new EventHandler(clientButton_Click);
                    clientButton.Click += new EventHandler(clientButton_Click);

                }

			}
			catch (Exception ex)
			{ 
				// A failure while binding is shown as a toast, and the view, possibly only partly
				// filled, is still returned so the list keeps a row.
				Android.Widget.Toast.MakeText(this.context, "Avertissement9: " + ex.Message, Android.Widget.ToastLength.Long).Show();
			}
			return view;
		}

        /// <summary>
        /// Starts the external barcode scanner for the tapped row; the scan result arrives in the
        /// host activity under BraneViaActivity.ScanRequestCode.
        /// </summary>
        private void imageItem_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Android.Content.Intent("com.google.zxing.client.android.SCAN");
                // SetPackage restricts the intent to that one scanner package; if it is not
                // installed, StartActivityForResult throws and the catch shows the message in an
                // alert.
                intent.SetPackage("com.google.zxing.client.android");
                intent.PutExtra("SCAN_MODE", "SCAN_MODE");

                this.context.StartActivityForResult(intent, BraneViaActivity.ScanRequestCode);
                // Runs only after a successful launch, so if starting fails currentInterventionId
                // keeps its earlier value.
                this.currentInterventionId = int.Parse(((sender as ImageButton).Tag).ToString());

            }
            catch (Exception ex)
            {
                var alertConfirmation = new AlertDialog.Builder(this.context);
                alertConfirmation.SetTitle(ex.Message);
                alertConfirmation.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                alertConfirmation.Show();
            }
            
        }

        /// <summary>
        /// The tapped TextView's text is the intervention id written in GetView; it and the host's
        /// database name form a PDF address, which is handed to whatever app handles ACTION_VIEW.
        /// </summary>
        private void interventionId_Click(object sender, EventArgs e)
        {
            try
            {
                string interventionId = (sender as TextView).Text;

                var PDFIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format("https://app.example/SolveDex/App_Files/{0}/Images/Interventions/{1}.pdf", (this.context as BraneViaActivity).DatabaseName, interventionId)));
                this.context.StartActivityForResult(PDFIntent, 3);
            }
            catch (System.Exception ex)
            {
                Android.Widget.Toast.MakeText(this.context, "Avertissement10: " + ex.Message, Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Works like interventionId_Click, but for the site PDF, with the site id read from the
        /// button's tag.
        /// </summary>
        private void clientButton_Click(object sender, EventArgs e)
        {
            try
            {
                string siteid = (sender as View).Tag.ToString();

                var PDFIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format("https://app.example/SolveDex/App_Files/{0}/Images/Sites/{1}.pdf", (this.context as BraneViaActivity).DatabaseName, siteid)));
                this.context.StartActivityForResult(PDFIntent, 3);
            }
            catch (System.Exception ex)
            {
                Android.Widget.Toast.MakeText(this.context, "Avertissement11: " + ex.Message, Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Tapping the row body starts a navigation intent to the site address kept in the row's
        /// tag; EscapeDataString percent-encodes spaces and commas so the address stays one query
        /// value.
        /// </summary>
        private void view_Click(object sender, EventArgs e)
        {
            try
            {
                string addresse = (sender as View).Tag.ToString();

                var myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format("google.navigation:q={0}", System.Uri.EscapeDataString(addresse))));
                this.context.StartActivityForResult(myIntent, 3);
            }
            catch (Exception ex)
            {
                Android.Widget.Toast.MakeText(this.context, "Avertissement12: " + ex.Message, Android.Widget.ToastLength.Long).Show();
            }
        }

        private void myButton_Click(object sender, EventArgs e)
        {
            var interventionId = int.Parse(((sender as ImageButton).Tag).ToString());
            this.OpenIntervention(interventionId);
        }

        /// <summary>
        /// Starts InterventionActivity for one intervention, passing the host's client code,
        /// database name and terminal, plus the site label and the JSON of the matching criteria.
        /// </summary>
        public void OpenIntervention(int interventionId)
        {
            try
            {
                var intent = new Intent();

                intent.SetClass(this.context, typeof(InterventionActivity));
                intent.PutExtra("CodeClient", (this.context as BraneViaActivity).CodeClient);
                intent.PutExtra("DatabaseName", (this.context as BraneViaActivity).DatabaseName);
                intent.PutExtra("Terminal", (this.context as BraneViaActivity).Terminal);
                intent.PutExtra("InterventionId", interventionId);

                // First throws if the id is not in listInterventions; the catch turns that into a
                // toast and nothing is started.
                intent.PutExtra("LibelléSite", listInterventions.First(it => it.InterventionId == interventionId).LibelléSite);
                // Criteria are kept only when their PrestationId matches the intervention's and
                // are sent as one JSON array string; prestation 4 keeps only criteria with
                // PrestationId 4, and no match gives "[]".
                intent.PutExtra("MyCriteres", JsonConvert.SerializeObject(allCriteres.Where(c => c.PrestationId == listInterventions.First(it => it.InterventionId == interventionId).PrestationId)));
                this.context.StartActivityForResult(intent, BraneViaActivity.InterventionRequestCode);

            }
            catch (Exception ex)
            {
                Android.Widget.Toast.MakeText(this.context, "Avertissement13: " + ex.Message, Android.Widget.ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Ids are list positions, so they shift if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
	}
}
