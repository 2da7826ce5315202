/*
 * Runs one intervention on site. It turns a JSON list of criteria from the launching intent into
 * one label-and-input row per criterion, records what the user picks into an Execution object, and
 * keeps that object's position current from the location service. Photos and voice notes are saved
 * as separate files named id, dot, timestamp, so LoadImages can list them again by an id-prefixed
 * pattern. The Execution survives rotation through the saved-instance bundle. The end button
 * stamps the finish time, writes {id}.json and returns the id to the caller. The recorder and
 * player exist only between OnResume and OnPause.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Media;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Android.Locations;
using Android.Graphics;
using Android.Views;
using Android.Text;
using Android.Provider;
using Android.Runtime;


namespace BraneVia
{
    /// <summary>
    /// Screen for one intervention. Criteria values, start and end times and position live in an
    /// Execution object, while photos, voice notes and the signature are separate files in the
    /// BraneVia folder, each named with the intervention id first so they can be found again by
    /// that id.
    /// </summary>
    [Activity(Label = "Intervention")]
    public class InterventionActivity : Activity, ILocationListener
    {
        #region Champs privés

        private String DatabaseName;
        private int CodeClient;
        private String Terminal;
        /// <summary>
        /// Request code that OnActivityResult matches to tell the camera's reply apart from any
        /// other result.
        /// </summary>
        private const int TakePictureRequestCode = 42;
        private const int SignatureRequestCode = 20;
        private DirectoryInfo BraneViaDirectory;
        private int interventionId;
        private List<Critere> criteres;
        /// <summary>
        /// Holds everything that gets saved: one CritèreValeurChoisie per criterion, keyed by
        /// NomCritère, plus times, terminal and position. Widget handlers, location callbacks and
        /// OnSaveInstanceState all read or write this one instance.
        /// </summary>
        private Execution execution;

        /// <summary>
        /// Created in OnResume, then released and set to null in OnPause, so the sound buttons only
        /// work while the screen is resumed.
        /// </summary>
        private MediaRecorder _recorder;  // Must use Android.Media
        private MediaPlayer _player;      // Must use Android.Media
        private ImageButton buttonSoundStart;
        private ImageButton buttonSoundStop;
        private ImageButton buttonCamera;
        private ImageButton buttonSignature;
        /// <summary>
        /// Path of the current or last voice note. It is set when recording starts and read again
        /// by the stop button to play the note back.
        /// </summary>
        private string soundPath;
        private LocationManager _locationManager;
        /// <summary>
        /// Name of the chosen provider, or the empty string when none qualifies. OnResume only asks
        /// for updates when this is non-empty.
        /// </summary>
        private string _locationProvider;

        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                // The folder is made first because LoadImages, further down, lists files in it.
                BraneViaDirectory = new DirectoryInfo(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "BraneVia"));
                if (!BraneViaDirectory.Exists)
                {
                    BraneViaDirectory.Create();
                }

                // Initialisation graphique

                SetContentView(Resource.Layout.Intervention);

                // Récupération des variables génériques 

                CodeClient = Intent.GetIntExtra("CodeClient", 0);
                DatabaseName = Intent.GetStringExtra("DatabaseName");
                Terminal = Intent.GetStringExtra("Terminal");
                interventionId = Intent.GetIntExtra("InterventionId", 0);
                // MyCriteres is a JSON array, and every later step loops over this list. A missing
                // extra makes the deserializer throw, and the catch at the end then leaves the
                // screen unbuilt.
                criteres = JsonConvert.DeserializeObject<List<Critere>>(Intent.GetStringExtra("MyCriteres"));

                // Récupération des variables de l'intervention

                var labelInterventionId = FindViewById<TextView>(Resource.Id.labelInterventionId);
                labelInterventionId.Text = interventionId.ToString();

                var labelLibelléSite = FindViewById<TextView>(Resource.Id.labelLibelléSite);
                labelLibelléSite.Text = Intent.GetStringExtra("LibelléSite");

                // All buttons

                buttonSoundStart = FindViewById<ImageButton>(Resource.Id.buttonSoundStart);
                buttonSoundStop = FindViewById<ImageButton>(Resource.Id.buttonSoundStop);
                buttonCamera = FindViewById<ImageButton>(Resource.Id.buttonCamera);
                buttonSignature = FindViewById<ImageButton>(Resource.Id.buttonSignature);
                // The screen starts idle, so only the record button is enabled.
                buttonSoundStart.Enabled = true;
                buttonSoundStop.Enabled = false;

                // Without an output extra, the camera app returns only a small bitmap in the
                // result's data extra, which OnActivityResult saves.
                buttonCamera.Click += (c, e) =>
                {
                    Intent intent = new Intent(MediaStore.ActionImageCapture);
                    StartActivityForResult(intent, TakePictureRequestCode);
                };
                // Started without a result: the signature screen writes its own file. When this
                // screen resumes, LoadImages picks that file up, because its name also matches the
                // id-dot-anything-.jpg pattern.
                buttonSignature.Click += (c, e) =>
                {
                    // Récupération de la signature

                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(SignatureActivity));
                    intent.PutExtra("InterventionId", interventionId);
                    StartActivity(intent);
                };
                buttonSoundStart.Click += (c, e) =>
                {
                    // The name is the id, a dot and a second-resolution timestamp. For example,
                    // intervention 7 gives 7.<yyyyMMddHHmmss>.3gpp, and two starts within the same
                    // second would reuse one name.
                    soundPath = String.Format("{0}/{1}.{2:yyyyMMddHHmmss}.3gpp", BraneViaDirectory, interventionId, DateTime.Now);

                    // Toggling both buttons keeps exactly one of them enabled, so start and stop
                    // alternate.
                    buttonSoundStart.Enabled = !buttonSoundStart.Enabled;
                    buttonSoundStop.Enabled = !buttonSoundStop.Enabled;

                    // MediaRecorder needs source, format, encoder and output file in this order,
                    // then Prepare before Start. The recorder is in its initial state here because
                    // OnResume created it or the stop button reset it.
                    _recorder.SetAudioSource(AudioSource.Mic);
                    _recorder.SetOutputFormat(OutputFormat.ThreeGpp);
                    _recorder.SetAudioEncoder(AudioEncoder.AmrNb);
                    _recorder.SetOutputFile(soundPath);
                    _recorder.Prepare();
                    _recorder.Start();
                };
                buttonSoundStop.Click += (c, e) =>
                {
                    buttonSoundStart.Enabled = !buttonSoundStart.Enabled;
                    buttonSoundStop.Enabled = !buttonSoundStop.Enabled;
                    // Reset after Stop returns the recorder to its initial state, so the next
                    // start can configure it again.
                    _recorder.Stop();
                    _recorder.Reset();

                    // The note just recorded is played back straight away, after the one still
                    // playing is stopped.
                    _player.Reset();
                    _player.SetDataSource(soundPath);
                    _player.Prepare();
                    _player.Start();
                };

                var buttonFin = FindViewById<ImageButton>(Resource.Id.buttonFin);
                buttonFin.Click += (c, e) =>
                {
                    // The finish time is set before saving so that it is part of the written JSON.
                    execution.FinIntervention = DateTime.Now;
                    // If the file cannot be written, the screen stays open so nothing is lost.
                    if (!SaveData())
                        return;

                    // The caller receives the finished intervention's id as executedInterventionId
                    // with an Ok result. Pressing Back instead finishes without setting any
                    // result.
                    Intent intent = new Intent(this, typeof(InterventionListAdapter));
                    intent.PutExtra("executedInterventionId", interventionId);
                    SetResult(Result.Ok, intent);
                    Finish();
                };
                
                // On charge les images

                LoadImages();

                // Déclarations pour les objets globaux

                aDatabase.DatabaseName = DatabaseName;

                // A fresh Execution gets one empty value slot per criterion. It must exist before
                // InitializeLocationManager, which writes the last known position into it.
                execution = new Execution();
                execution.InterventionId = interventionId;
                execution.Terminal = Terminal;
                execution.DébutIntervention = DateTime.Now;
                execution.CritèreValeurChoisies = new List<CritèreValeurChoisie>();
                foreach (var critere in criteres)
                {
                    execution.CritèreValeurChoisies.Add(new CritèreValeurChoisie()
                    {
                        NomCritère = critere.NomCritère,
                    });
                }

                InitializeLocationManager();

                // Constitution programmatique de la liste des critères

                ScrollView scrollViewCriteres = FindViewById<ScrollView>(Resource.Id.scrollViewCritères);

                Android.Widget.LinearLayout.LayoutParams param = new
                     Android.Widget.LinearLayout.LayoutParams(
                     Android.Widget.LinearLayout.LayoutParams.MatchParent,
                     Android.Widget.LinearLayout.LayoutParams.WrapContent);
                param.Weight = 1;

                LinearLayout linearLayoutCritères = new LinearLayout(scrollViewCriteres.Context);
                linearLayoutCritères.Orientation = Orientation.Vertical;
                linearLayoutCritères.LayoutParameters = param;

                // Gestion du changement d'orientation

                if (bundle != null)
                {
                    // After a rotation, the saved object replaces the fresh one wholesale,
                    // including start time and position. This happens before the widgets below
                    // read their values, so they show what the user had entered.
                    execution = JsonConvert.DeserializeObject<Execution>(bundle.GetString("execution"));
                }

                foreach (var critere in criteres)
                {
                    LinearLayout layout = new LinearLayout(scrollViewCriteres.Context);
                    layout.Orientation = Orientation.Horizontal;
                    // Each criterion gets a horizontal row with a fixed height of 172 pixels,
                    // holding the label and the input.
                    Android.Widget.LinearLayout.LayoutParams param1 = new
                         Android.Widget.LinearLayout.LayoutParams(
                         Android.Widget.LinearLayout.LayoutParams.MatchParent,
                         172);
                    layout.LayoutParameters = param1;

                    // Nom du critère

                    TextView textViewCritère = new TextView(scrollViewCriteres.Context);
                    textViewCritère.SetTextColor(Color.ParseColor("#ffff00"));
                    // Label and input both use width 0 with weight 0.58, so they split the row's
                    // width equally.
                    textViewCritère.LayoutParameters = new
                        Android.Widget.LinearLayout.LayoutParams(
                        0,
                        Android.Widget.LinearLayout.LayoutParams.WrapContent,
                        0.58f);
                    textViewCritère.Text = critere.LibelléCritère;
                    layout.AddView(textViewCritère);

                    // Si le critère a des valeurs de choix on crée une spinner étant donné que tous les critères sont de type String

                    String value = execution.CritèreValeurChoisies.First(
                        delegate (CritèreValeurChoisie c) { return c.NomCritère == critere.NomCritère; })
                        .ValeurChoisie;

                    // A non-null ListeValeurs means a fixed choice, shown as a spinner; otherwise
                    // the value is free text.
                    if (critere.ListeValeurs != null)
                    {
                        Spinner spinner = new Spinner(this);
                        // The Tag carries NomCritère so the handler can find the matching slot.
                        spinner.Tag = critere.NomCritère;
                        spinner.LayoutParameters = new
                            Android.Widget.LinearLayout.LayoutParams(
                            0,
                            Android.Widget.LinearLayout.LayoutParams.WrapContent,
                            0.58f);
                        ArrayAdapter<string> spinnerArrayAdapter = new
                            ArrayAdapter<string>(scrollViewCriteres.Context, Android.Resource.Layout.SimpleSpinnerItem
                            , critere.ListeValeurs);
                        spinner.Adapter = spinnerArrayAdapter;
                        // Preselects the stored value by its position in the list, which brings
                        // back the choice after rotation.
                        spinner.SetSelection(spinnerArrayAdapter.GetPosition(value));
                        // Each selection copies the chosen text into the slot. Nothing reaches
                        // disk until the end button is pressed.
                        spinner.ItemSelected += (c, e) =>
                        {
                            execution.CritèreValeurChoisies.First(
                                    delegate (CritèreValeurChoisie f)
                                    {
                                        return f.NomCritère == spinner.Tag.ToString();
                                    })
                                .ValeurChoisie = spinner.SelectedItem.ToString();
                        };

                        layout.AddView(spinner);
                    }
                    else // on déclare une zone de texte que l'on va mettre à jour ensuite
                    {
                        EditText editText = new EditText(this);
                        editText.Tag = critere.NomCritère;
                        editText.Text = value;
                        editText.LayoutParameters = new
                            Android.Widget.LinearLayout.LayoutParams(
                            0,
                            Android.Widget.LinearLayout.LayoutParams.WrapContent,
                            0.58f);

                        // Every edit writes the whole current text into the slot, so the Execution
                        // mirrors the field.
                        editText.TextChanged += (c, e) =>
                        {
                            execution.CritèreValeurChoisies.First(
                                delegate (CritèreValeurChoisie f)
                                {
                                    return f.NomCritère == editText.Tag.ToString();
                                })
                            .ValeurChoisie = editText.Text;
                        };

                        layout.AddView(editText);
                    }

                    linearLayoutCritères.AddView(layout);
                }
                scrollViewCriteres.AddView(linearLayoutCritères);
            }

            catch (Exception e)
            {
                // Any failure above stops building the screen at that point and only shows a
                // numbered warning.
                Toast.MakeText(ApplicationContext, "Avertissement7: " + e.Message, ToastLength.Long).Show();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            try
            {
                // The whole Execution goes into the bundle as JSON under the key execution, which
                // OnCreate reads back.
                outState.PutString("execution", JsonConvert.SerializeObject(execution));
                base.OnSaveInstanceState(outState);
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement8: " + e.Message, ToastLength.Long).Show();
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Back finishes without calling SetResult, so the caller sees a cancelled result and
            // this path writes no JSON.
            if (keyCode == Keycode.Back)
            {
                Finish();
            }
            return base.OnKeyDown(keyCode, e);
        }

        private void InitializeLocationManager()
        {
            try
            {
                //Get Pin Code Location

                _locationManager = (LocationManager)GetSystemService(LocationService);

                // Only providers that can give fine accuracy and are enabled are returned; the
                // first one is used.
                Criteria criteriaForLocationService = new Criteria { Accuracy = Accuracy.Fine };
                IList<string> acceptableLocationProviders = _locationManager.GetProviders(criteriaForLocationService, true);

                if (acceptableLocationProviders.Any())
                {
                    _locationProvider = acceptableLocationProviders.First();
                    // The last cached fix seeds the position at once, since a fresh update may
                    // come later or never. Null means no fix is cached, and the position stays
                    // unset.
                    var location = _locationManager.GetLastKnownLocation(_locationProvider);
                    if (location != null)
                    {
                        execution.Latitude = location.Latitude;
                        execution.Longitude = location.Longitude;
                    }
                }
                else
                {
                    // The empty string marks "no provider", which OnResume checks before asking
                    // for updates.
                    _locationProvider = string.Empty;
                }
            }

            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement9: " + e.Message, ToastLength.Long).Show();
            }
        }

        private void LoadImages()
        {
            // On charge les images qui correspondent à l'intervention

            try
            {
                List<ImageView> imageViews = new List<ImageView>();
                // The pattern needs the id followed by a dot. For id 4 it matches
                // 4.<timestamp>.jpg and 4.<timestamp>.sign.jpg but not 41.<timestamp>.jpg. The
                // names share a fixed-width timestamp after the id, so descending name order lists
                // the newest first.
                foreach (var file in BraneViaDirectory.GetFiles(String.Format("{0}.*.jpg", interventionId)).OrderByDescending(f => f.Name))
                {
                    // Each file is decoded at full size with 32-bit colour and held in its own
                    // ImageView for the adapter.
                    Android.Graphics.BitmapFactory.Options options = new BitmapFactory.Options();
                    options.InPreferredConfig = Android.Graphics.Bitmap.Config.Argb8888;
                    Bitmap bitmap = Android.Graphics.BitmapFactory.DecodeFile(String.Format("{0}/{1}", BraneViaDirectory, file.Name), options);

                    ImageView imageView = new ImageView(this);
                    // Tapping an image shows its file name.
                    imageView.Click += (sender, e) =>
                    {
                        Toast.MakeText(ApplicationContext, file.Name, ToastLength.Long).Show();
                    };
                    imageView.SetImageBitmap(bitmap);
                    imageViews.Add(imageView);
                }

                // A new adapter is built on each call, so calling this again after a new photo or
                // signature replaces the whole list.
                ListView listViewImages = FindViewById<ListView>(Resource.Id.listViewImages);
                ImageViewListAdapter imageViewListAdapter = new ImageViewListAdapter(this, imageViews);
                listViewImages.Adapter = imageViewListAdapter;
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement1: " + e.Message, ToastLength.Long).Show();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Gestion de l'appel à l'appareil photo

            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (requestCode == TakePictureRequestCode && resultCode == Result.Ok)
                {
                    // Get the new image and store it
                    if (data.Extras == null) return;
                    using (var image = (Bitmap)data.Extras.Get("data"))
                    {
                        // Construction du nom de la photo

                        var filename = String.Format("{0}.{1:yyyyMMddHHmmss}.jpg", interventionId, DateTime.Now);

                        MemoryStream imageStream = new MemoryStream();
                        // Quality 100 is the highest JPEG setting. The compressed bytes are built
                        // in memory first, then written to the file in one go.
                        image.Compress(Bitmap.CompressFormat.Jpeg, 100, imageStream);

                        // Correction du fichier si le répertoire a changé

                        if (!BraneViaDirectory.Exists)
                        {
                            BraneViaDirectory.Create();
                        }

                        var localPath = String.Format("{0}/{1}", BraneViaDirectory, filename);
                        using (FileStream fileOutputStream = new FileStream(localPath, FileMode.Create, FileAccess.Write))
                        {
                            imageStream.WriteTo(fileOutputStream);
                        }

                        imageStream.Close();
                        imageStream.Dispose();
                    }

                    // Et on recharge 

                    LoadImages();
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement2: " + e.Message, ToastLength.Long).Show();
            }
        }

        private bool SaveData()
        {
            try
            {
                // Enregistrement de Json

                using (StreamWriter localStreamWriter = new StreamWriter(String.Format("{0}/{1}.json", BraneViaDirectory, interventionId)))
                {
                    // RoundtripKind writes DateTime values with their Kind, so the local start and
                    // finish times keep their offset and read back as local.
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
                    jsonSerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind;
                    // The file is {id}.json in the BraneVia folder and is overwritten each time,
                    // so only the latest state of the intervention is kept.
                    localStreamWriter.WriteLine(JsonConvert.SerializeObject(execution, jsonSerializerSettings));
                    localStreamWriter.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement3: " + e.Message, ToastLength.Long).Show();
                // False tells the end button to keep the screen open.
                return false;
            }
        }

        /// <summary>
        /// Called for each update requested in OnResume. Every fix overwrites the stored position,
        /// so the saved one is the last fix received before the end button.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            try
            {
                if (location != null)
                {
                    execution.Latitude = location.Latitude;
                    execution.Longitude = location.Longitude;
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(ApplicationContext, "Avertissement4: " + e.Message, ToastLength.Long).Show();
            }
        }

        public void OnProviderDisabled(string provider) { }

        public void OnProviderEnabled(string provider) { }

        public void OnStatusChanged(string provider, Availability status, Bundle extras) { }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                LoadImages();
                if (!string.IsNullOrEmpty(_locationProvider))
                    _locationManager.RequestLocationUpdates(_locationProvider, 0, 0, this);

                // The recorder and player are made here rather than in OnCreate because OnPause
                // releases them, so a returning screen gets fresh ones.
                _recorder = new MediaRecorder(); // Initial state.
                _player = new MediaPlayer();
                // After playback ends, the player is reset so the next stop click can give it a
                // new data source.
                _player.Completion += (sender, e) =>
                {
                    _player.Reset();    // Stopped state.
                };
            }
            catch (Exception)
            {
            }

        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Stops location updates while the screen is hidden; OnResume registers them
                // again.
                _locationManager.RemoveUpdates(this);

                // Releasing on every pause frees the microphone and player while the screen is
                // hidden. A recording ends with it, so record is the enabled button again.
                buttonSoundStart.Enabled = true;
                buttonSoundStop.Enabled = false;
                // Release ends any recording or playback in progress. The fields are then set to
                // null so nothing touches the released objects before OnResume replaces them.
                _player.Release();
                _recorder.Release();
                _player.Dispose();
                _recorder.Dispose();
                _player = null;
                _recorder = null;
            }
            catch (Exception)
            {
            }
        }
    }
}
