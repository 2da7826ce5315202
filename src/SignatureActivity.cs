/*
 * Lets the user draw a signature over a faint background picture. On save, it writes the signature
 * into the BraneVia folder as {id}.{yyyyMMddHHmmss}.sign.jpg, taking the id from the
 * InterventionId extra. The screen then closes without a result, and the intervention screen finds
 * the file by its id prefix when it resumes. A blank pad only shows a message, and nothing is
 * written.
 */
using Android.App;
using Android.OS;
using System.IO;
using Android.Widget;
using System;
using Android.Content;
using SignaturePad;
using Android.Graphics;
using Android.Views;

namespace BraneVia
{
    [Activity(Label = "Signature")]
    public class SignatureActivity : Activity
    {
        /// <summary>
        /// Built on each save rather than in OnCreate, and made again if the folder is missing.
        /// </summary>
        private DirectoryInfo BraneViaDirectory;
        private int interventionId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Signature);
            SignaturePadView signature = FindViewById<SignaturePadView>(Resource.Id.signaturePad);
            // Defaults to 0 when the extra is absent, and that value then becomes the file name
            // prefix.
            interventionId = Intent.GetIntExtra("InterventionId", 0);
            FindViewById<View>(Resource.Id.signatureView).SetBackgroundColor(Color.White);

            //assign our control's properties
            signature.BackgroundColor = Color.Rgb(255, 255, 200);
            signature.StrokeColor = Color.Black;
            signature.StrokeWidth = 6;
             
            signature.BackgroundImageView.SetImageResource(Resource.Drawable.Picture);

            // Alpha 16 out of 255 leaves the picture at about 6% opacity, so it stays behind the
            // strokes.
            signature.BackgroundImageView.SetAlpha(16);
            signature.BackgroundImageView.SetAdjustViewBounds(true);
            var imageParams = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            imageParams.AddRule(LayoutRules.CenterInParent);
            imageParams.SetMargins(20, 20, 20, 20);
            signature.BackgroundImageView.LayoutParameters = imageParams;

            Button btn = FindViewById<Button>(Resource.Id.btnSaveSignature);

            btn.Click += (c, e) =>
            {
                /*Check if Signature is blank then Show custom Dialog box*/

                if (signature.IsBlank)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetMessage("No signature to save.");
                    alert.SetNeutralButton("Okay", delegate {});
                    alert.Create().Show();
                    return;
                }
                try
                {
                    
                    // On récupère la signature et on l'enregistre y compris le lieu et les dates

                    BraneViaDirectory = new DirectoryInfo(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "BraneVia"));
                    // Correction du fichier si le répertoire a changé
                    if (!BraneViaDirectory.Exists)
                    {
                        BraneViaDirectory.Create();
                    }

                    // Renders black strokes on a white fill.
                    Bitmap image = signature.GetImage(Color.Black, Color.White, true, true);
                    var localPath = string.Format("{0}.{1:yyyyMMddHHmmss}.sign.jpg", interventionId, DateTime.Now);

                    using (FileStream fileOutputStream = new FileStream(
                        String.Format("{0}/{1}", BraneViaDirectory, localPath), 
                        FileMode.Create, FileAccess.Write))
                    {
                        // Bitmap.Compress writes PNG data here. PNG is lossless, so the quality
                        // value has no effect.
                        image.Compress(Bitmap.CompressFormat.Png, 100, fileOutputStream);
                        fileOutputStream.Close();
                        fileOutputStream.Dispose();
                    };

                    // Closes only after the file is written. On failure the pad stays open with a
                    // message, so the user can try again.
                    Finish();
                }
                catch (Exception ex)
                {
                    Toast.MakeText(ApplicationContext, "Problème: " + ex.Message, ToastLength.Long).Show();
                }
            };

            btn.Dispose();
        }
  }
}
