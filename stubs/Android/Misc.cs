// Stand-in for the rest of the Android platform (Mono.Android) that the app names: the camera's
// intent action, URIs, text change events, the runtime's attributes and Android's own resources.
using System;

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string uriString;
        Uri(string uriString) => this.uriString = uriString;
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => uriString;
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerItem = 0x01090008;
        }

        public static class Drawable
        {
            public const int IcDialogAlert = 0x01080027;
        }
    }
}
