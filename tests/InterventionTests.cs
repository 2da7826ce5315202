/*
 * Covers the intervention screen opened for intervention 5, whose service has two criteria: Etat,
 * which has values and is shown as a spinner, and Note, which has none and is shown as a text box.
 * Fin writes the execution (times, terminal, GPS position and the chosen criterion values) to
 * 5.json in the BraneVia folder and returns to the list. The tests also check that this work
 * survives a rotation and that Back writes nothing. Pictures, voice notes and signatures are saved
 * as files named with the intervention id and a 14-digit timestamp, and the host fakes the camera,
 * location and playback.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SignaturePad;
using Xunit;

namespace BraneVia.Tests
{
    public class InterventionTests : AppTest
    {
        /// <summary>
        /// Fin writes the execution as JSON, named after the intervention id.
        /// </summary>
        Execution Saved() => JsonConvert.DeserializeObject<Execution>(File.ReadAllText(Path.Combine(Folder, "5.json")));

        static string[] Values(Execution execution) => execution.CritèreValeurChoisies.Select(c => c.NomCritère + "=" + c.ValeurChoisie).ToArray();

        /// <summary>
        /// Single throws unless exactly one control of that type is found, which holds because only
        /// the Etat criterion has values.
        /// </summary>
        T Criterion<T>() where T : View => Tree(Host.Top.FindViewById<ScrollView>(Resource.Id.scrollViewCritères)).OfType<T>().Single();

        [Fact]
        public void CriteriaAndPositionGoIntoTheExecutionThatFinWrites()
        {
            var screen = Open();
            Assert.Equal("5", screen.FindViewById<TextView>(Resource.Id.labelInterventionId).Text);
            Assert.Equal("Site A", screen.FindViewById<TextView>(Resource.Id.labelLibelléSite).Text);
            // EditText derives from TextView, so it is left out here to keep only the criterion
            // labels.
            var rows = Tree(screen.FindViewById<ScrollView>(Resource.Id.scrollViewCritères)).OfType<TextView>().Where(t => !(t is EditText));
            Assert.Equal(new[] { "État", "Note" }, rows.Select(t => t.Text));
            var spinner = Criterion<Spinner>();
            // The spinner shows ListeValeurs for "Bon;Mauvais", with the empty choice first.
            Assert.Equal(new[] { "", "Bon", "Mauvais" }, Enumerable.Range(0, spinner.Adapter.Count).Select(i => spinner.Adapter.GetItem(i)));

            spinner.SetSelection(2);
            Criterion<EditText>().Text = "7";
            // The position must be set before Fin, which stores it in the execution.
            Host.LocationManager.SetTestProviderLocation("gps", new Location("gps") { Latitude = 45.75, Longitude = 4.85 });
            var before = DateTime.Now;
            Tap(Resource.Id.buttonFin);

            var execution = Saved();
            Assert.Equal((5, "T9", 45.75, 4.85), (execution.InterventionId, execution.Terminal, execution.Latitude, execution.Longitude));
            // DébutIntervention is taken when the screen opens, so it comes before the moment just
            // ahead of the tap on Fin.
            Assert.True(execution.DébutIntervention <= before);
            Assert.InRange(execution.FinIntervention, before, DateTime.Now);
            Assert.Equal(new[] { "Etat=Mauvais", "Note=7" }, Values(execution));
            var list = Assert.IsType<BraneViaActivity>(Host.Top);
            // After Fin, intervention 5's button is disabled in the list.
            Assert.False(list.ListView.GetChildAt(0).FindViewById<View>(Resource.Id.MyButton).Enabled);
        }

        [Fact]
        public void BackClosesTheScreenAndTheInterventionStaysToDo()
        {
            Open();
            Host.Back();

            var list = Assert.IsType<BraneViaActivity>(Host.Top);
            Assert.True(list.ListView.GetChildAt(0).FindViewById<View>(Resource.Id.MyButton).Enabled);
            // Back writes no 5.json, so intervention 5 keeps its enabled button.
            Assert.False(File.Exists(Path.Combine(Folder, "5.json")));
        }

        [Fact]
        public void ExecutionOutlivesARotation()
        {
            Host.LocationManager.SetTestProviderLocation("gps", new Location("gps") { Latitude = 48.85, Longitude = 2.35 });
            var started = DateTime.Now;
            Open();
            Criterion<Spinner>().SetSelection(1);
            Criterion<EditText>().Text = "12";
            // The pause makes rotated strictly later than the opening, so a start time taken again
            // after the rotation would fall outside the range checked below.
            Thread.Sleep(20);
            var rotated = DateTime.Now;

            Host.Rotate();

            Assert.Equal("Bon", Criterion<Spinner>().SelectedItem);
            Assert.Equal("12", Criterion<EditText>().Text);
            Tap(Resource.Id.buttonFin);
            var execution = Saved();
            // The start time comes from before the rotation, which shows the execution was kept
            // and not started anew.
            Assert.InRange(execution.DébutIntervention, started, rotated);
            Assert.Equal((48.85, 2.35), (execution.Latitude, execution.Longitude));
            Assert.Equal(new[] { "Etat=Bon", "Note=12" }, Values(execution));
        }

        [Fact]
        public void CameraPictureIsSavedAndListedNewestFirst()
        {
            Directory.CreateDirectory(Folder);
            // The older picture's timestamp sorts before any picture taken now, so Max on the
            // names below picks the new one.
            using (var older = File.Create(Path.Combine(Folder, "5.20200101000000.jpg")))
                Bitmap.CreateBitmap(4, 4, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Jpeg, 100, older);
            var screen = Open();

            Tap(Resource.Id.buttonCamera);
            Assert.Equal(MediaStore.ActionImageCapture, Host.Sent.Single().Action);
            // The camera's result carries a 64×48 bitmap in the "data" extra. The saved file keeps
            // its 64-pixel width.
            Host.Answer(Result.Ok, new Intent().PutExtra("data", Bitmap.CreateBitmap(64, 48, Bitmap.Config.Argb8888)));

            var picture = Directory.GetFiles(Folder, "*.jpg").Max();
            Assert.Matches(@"/5\.\d{14}\.jpg$", picture);
            Assert.Equal(64, BitmapFactory.DecodeFile(picture).Width);
            var images = screen.FindViewById<ListView>(Resource.Id.listViewImages);
            // The list shows the older picture and the new one, and the first row is the newest
            // picture.
            Assert.Equal(2, images.ChildCount);
            images.GetChildAt(0).PerformClick();
            Assert.Equal(Path.GetFileName(picture), Host.Shown.Single());

            Tap(Resource.Id.buttonCamera);
            // A canceled capture adds no file.
            Host.Answer(Result.Canceled, null);
            Assert.Equal(2, Directory.GetFiles(Folder, "*.jpg").Length);
        }

        [Fact]
        public void VoiceNoteIsRecordedThenPlayedBack()
        {
            var screen = Open();
            for (int i = 0; i < 2; i++)
            {
                // Each round checks that starting disables Start and stopping disables Stop. Two
                // rounds show that recording can begin again after a stop.
                Assert.True(Tap(Resource.Id.buttonSoundStart));
                Assert.False(screen.FindViewById<View>(Resource.Id.buttonSoundStart).Enabled);
                Assert.True(Tap(Resource.Id.buttonSoundStop));
                Assert.False(screen.FindViewById<View>(Resource.Id.buttonSoundStop).Enabled);
            }

            Assert.All(Directory.GetFiles(Folder, "*.3gpp"), f => Assert.Matches(@"/5\.\d{14}\.3gpp$", f));
            // Assert.All passes on an empty set, so this line is what proves that a note was
            // recorded.
            Assert.NotEmpty(Directory.GetFiles(Folder, "*.3gpp"));
        }

        [Fact]
        public void VoiceNotesWorkWithoutGpsOverAPlayingNoteAndAfterAPause()
        {
            Host.LocationManager.GpsEnabled = false;
            // With GPS off and playback that never ends on its own, the second round runs while
            // the earlier playback has not finished.
            Host.PlaybackEndsAtOnce = false;
            var screen = Open();
            for (int i = 0; i < 2; i++)
            {
                Assert.True(Tap(Resource.Id.buttonSoundStart));
                Assert.True(Tap(Resource.Id.buttonSoundStop));
            }

            // The signature screen pauses this one during a recording.
            Tap(Resource.Id.buttonSoundStart);
            Tap(Resource.Id.buttonSignature);
            Host.Back();

            Assert.Same(screen, Host.Top);
            // Opening the signature screen paused this one during a recording. When it comes back,
            // Stop is disabled, and Start then works again.
            Assert.False(screen.FindViewById<View>(Resource.Id.buttonSoundStop).Enabled);
            Assert.True(Tap(Resource.Id.buttonSoundStart));
            Assert.True(Tap(Resource.Id.buttonSoundStop));
        }

        [Fact]
        public void SignatureIsSavedOnceDrawnAndListedOnResume()
        {
            var screen = Open();
            Tap(Resource.Id.buttonSignature);
            Tap(Resource.Id.btnSaveSignature);
            // With nothing drawn, saving only shows a message and writes no file.
            Assert.Equal("No signature to save.", Host.Shown.Single());
            Assert.Empty(Directory.GetFiles(Folder));

            var pad = Host.Top.FindViewById<SignaturePadView>(Resource.Id.signaturePad);
            pad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, 10, 0));
            pad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 60, 40, 0));
            pad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 90, 20, 0));
            Tap(Resource.Id.btnSaveSignature);

            var signature = Assert.Single(Directory.GetFiles(Folder));
            Assert.Matches(@"/5\.\d{14}\.sign\.jpg$", signature);
            // The strokes span x from 10 to 90, which is 80 pixels, and the saved image adds 6 on
            // each side.
            Assert.Equal(80 + 2 * 6, BitmapFactory.DecodeFile(signature).Width);
            Assert.Same(screen, Host.Top);
            // Saving closes the signature screen, and the resumed intervention screen lists the
            // one signature image.
            Assert.Equal(1, screen.FindViewById<ListView>(Resource.Id.listViewImages).ChildCount);
        }
    }
}
