// Stand-in for the device's parts of the Android platform (Mono.Android), which cannot run here:
// bitmaps drawn with SkiaSharp (Android draws with Skia), a recorder and player without microphone
// or speaker, and one "gps" location provider, which can be switched off, fed with
// SetTestProviderLocation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        internal SKColor Value;
        Color(SKColor value) => Value = value;
        public static Color White => new Color(SKColors.White);
        public static Color Black => new Color(SKColors.Black);
        public static Color Rgb(int red, int green, int blue) => new Color(new SKColor((byte)red, (byte)green, (byte)blue));
        public static Color ParseColor(string colorString) => new Color(SKColor.Parse(colorString));
    }

    public class Bitmap : IDisposable
    {
        internal readonly SKBitmap Value;
        internal Bitmap(SKBitmap value) => Value = value;

        public enum Config { Argb8888 }
        public enum CompressFormat { Jpeg, Png }

        public int Width => Value.Width;
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));
        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            Value.Encode(stream, format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);
        public void Dispose() => Value.Dispose();
    }

    public static class BitmapFactory
    {
        public class Options
        {
            public Bitmap.Config InPreferredConfig;
        }

        /// <summary>
        /// This stub ignores the options; Android decodes to the preferred config they name.
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts = null) => SKBitmap.Decode(pathName) is SKBitmap b ? new Bitmap(b) : null;
    }
}

namespace Android.Media
{
    public enum AudioSource { Mic = 1 }
    public enum OutputFormat { ThreeGpp = 1 }
    public enum AudioEncoder { AmrNb = 1 }

    public class MediaRecorder : IDisposable
    {
        string path;
        bool recording;
        public void SetAudioSource(AudioSource audioSource) { }
        public void SetOutputFormat(OutputFormat outputFormat) { }
        public void SetAudioEncoder(AudioEncoder audioEncoder) { }
        public void SetOutputFile(string path) => this.path = path;
        public void Prepare() { }
        // There is no microphone: the recording is an empty file.
        public void Start()
        {
            File.Create(path).Dispose();
            recording = true;
        }
        public void Stop()
        {
            if (!recording) throw new InvalidOperationException("MediaRecorder is not recording");
            recording = false;
        }
        public void Reset() => path = null;
        public void Release() { }
        public void Dispose() { }
    }

    public class MediaPlayer : IDisposable
    {
        string source;
        public event EventHandler Completion;

        public void SetDataSource(string path)
        {
            if (source != null) throw new InvalidOperationException("MediaPlayer is not idle");
            if (!File.Exists(path)) throw new FileNotFoundException(path);
            source = path;
        }
        public void Prepare() { }
        // There is no speaker: playback ends at once, unless the host keeps notes playing.
        public void Start()
        {
            if (Android.App.Host.Current.PlaybackEndsAtOnce) Completion?.Invoke(this, EventArgs.Empty);
        }
        public void Reset() => source = null;
        public void Release() { }
        public void Dispose() { }
    }
}

namespace Android.Locations
{
    public enum Accuracy { Fine = 1 }
    public enum Availability { OutOfService, TemporarilyUnavailable, Available }

    public class Criteria
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location
    {
        /// <summary>
        /// This stub drops the provider name, while Android keeps it as the location's provider.
        /// </summary>
        public Location(string provider) { }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
    }

    public class LocationManager
    {
        public const string GpsProvider = "gps";
        Location last;
        readonly List<ILocationListener> listeners = new List<ILocationListener>();

        public bool GpsEnabled { get; set; } = true;

        // The one provider, "gps", is fine.
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => enabledOnly && !GpsEnabled ? new List<string>() : new List<string> { GpsProvider };
        public Location GetLastKnownLocation(string provider) => Check(provider) ? last : null;
        /// <summary>
        /// This stub ignores minTime and minDistance, so every SetTestProviderLocation reaches
        /// every listener; Android holds back updates that come sooner or nearer than these limits.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            Check(provider);
            listeners.Add(listener);
        }
        public void RemoveUpdates(ILocationListener listener) => listeners.Remove(listener);
        /// <summary>
        /// This stub needs no test provider to be added first, unlike Android, which requires one
        /// to be added beforehand.
        /// </summary>
        public void SetTestProviderLocation(string provider, Location loc)
        {
            Check(provider);
            last = loc;
            listeners.ToList().ForEach(l => l.OnLocationChanged(loc));
        }

        static bool Check(string provider) => provider == GpsProvider ? true : throw new ArgumentException("provider \"" + provider + "\" does not exist");
    }
}
