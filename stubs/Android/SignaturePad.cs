// Stand-in for the SignaturePad control (Xamarin.Controls.SignaturePad), which is not served here
// and needs the Android runtime: touches draw strokes, and GetImage draws them with SkiaSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SkiaSharp;

namespace SignaturePad
{
    public class SignaturePadView : RelativeLayout
    {
        readonly List<List<SKPoint>> strokes = new List<List<SKPoint>>();

        public SignaturePadView(Context context) : base(context)
        {
            BackgroundImageView = new ImageView(context);
            AddView(BackgroundImageView);
        }

        public Color BackgroundColor { get; set; }
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public ImageView BackgroundImageView { get; }
        public bool IsBlank => strokes.Count == 0;

        // A touch down starts a stroke; each later point of the gesture extends it.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) strokes.Add(new List<SKPoint>());
            strokes.Last().Add(new SKPoint(e.GetX(), e.GetY()));
            return true;
        }

        // The picture is not scaled, so it always keeps the strokes' aspect ratio.
        public Bitmap GetImage(Color strokeColor, Color fillColor, bool shouldCrop, bool keepAspectRatio)
        {
            var points = strokes.SelectMany(s => s).ToList();
            var bounds = new SKRect(points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y));
            bounds.Inflate(StrokeWidth, StrokeWidth);
            if (!shouldCrop) bounds = new SKRect(0, 0, bounds.Right, bounds.Bottom);

            var image = new SKBitmap((int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height));
            using var canvas = new SKCanvas(image);
            using var paint = new SKPaint { Color = strokeColor.Value, StrokeWidth = StrokeWidth, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
            canvas.Clear(fillColor.Value);
            canvas.Translate(-bounds.Left, -bounds.Top);
            strokes.ForEach(stroke => canvas.DrawPoints(SKPointMode.Polygon, stroke.ToArray(), paint));
            return new Bitmap(image);
        }
    }
}
