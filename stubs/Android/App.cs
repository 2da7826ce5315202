// Stand-in for the Android platform (Mono.Android), which cannot run here: activities, intents,
// bundles, dialogs and toasts, with only the members that the app calls. Host runs them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        internal View content;
        internal bool resumed;
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnSaveInstanceState(Bundle outState) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => true;

        public void SetContentView(int layoutResID) => content = LayoutInflater.Inflate(layoutResID, null, false);
        public void SetContentView(View view) => content = view;
        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);
        public void StartActivityForResult(Intent intent, int requestCode) => Host.Current.Start(intent, requestCode, this);
        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }
        public void Finish() => Host.Current.Finish(this);
    }

    public class ListActivity : Activity
    {
        public ListView ListView { get; private set; }
        public BaseAdapter ListAdapter
        {
            get => ListView?.Adapter;
            set
            {
                if (ListView == null) SetContentView(ListView = new ListView(this));
                ListView.Adapter = value;
            }
        }
    }

    public class AlertDialog
    {
        readonly string text;
        AlertDialog(string text) => this.text = text;
        public void Show() => Host.Current.Show("Dialog", text);

        public class Builder
        {
            string title, message;
            public Builder(Context context) { }
            public void SetTitle(string title) => this.title = title;
            public void SetMessage(string message) => this.message = message;
            public void SetIcon(int iconId) { }
            /// <summary>
            /// This stub drops the button and its handler, so the dialog has nothing to tap;
            /// Android shows the button and calls the handler when it is tapped.
            /// </summary>
            public void SetNeutralButton(string text, EventHandler handler) { }
            public AlertDialog Create() => new AlertDialog(title + message);
            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string LocationService = "location";
        /// <summary>
        /// This stub gives back the same object, unlike Android, where this is the application's
        /// own context and not the activity.
        /// </summary>
        public Context ApplicationContext => this;
        /// <summary>
        /// Any name other than "location" gives null in this stub, while Android returns the
        /// matching system service.
        /// </summary>
        public object GetSystemService(string name) => name == LocationService ? App.Host.Current.LocationManager : null;
        public void StartActivity(Intent intent) => App.Host.Current.Start(intent, -1, this as App.Activity);
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        readonly Bundle extras = new Bundle();

        public Intent() { }
        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }
        public Intent(Context context, Type type) => SetClass(context, type);

        public string Action { get; }
        public Net.Uri Data { get; }
        public string Package { get; private set; }
        public Type Component { get; private set; }
        public Bundle Extras => extras.values.Count == 0 ? null : extras;

        public Intent SetClass(Context context, Type type)
        {
            Component = type;
            return this;
        }
        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }
        public Intent PutExtra(string name, object value)
        {
            extras.values[name] = value;
            return this;
        }
        public int GetIntExtra(string name, int defaultValue) => extras.Get(name) is int i ? i : defaultValue;
        public string GetStringExtra(string name) => extras.GetString(name);
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public object Get(string key) => values.GetValueOrDefault(key);
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => Get(key) as string;
    }
}
