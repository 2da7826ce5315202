// Stand-in for the Android system, which cannot run here: it starts activities from intents and
// runs their lifecycle, delivers their results, records the intents meant for other apps (camera,
// scanner, PDF viewer, navigation) until a caller answers them, rotates the screen, records toasts
// and dialogs, and gives the top screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Host
    {
        // An entry with no Activity is another app, started by the intent.
        class Entry
        {
            public Intent Intent;
            public Activity Activity, Caller;
            public int RequestCode;
        }

        readonly List<Entry> stack = new List<Entry>();

        public Host() => Current = this;

        public static Host Current { get; private set; }
        public LocationManager LocationManager { get; } = new LocationManager();
        // False keeps a note playing until its player is reset, as a long note would.
        public bool PlaybackEndsAtOnce { get; set; } = true;
        public List<Intent> Sent { get; } = new List<Intent>();
        public List<string> Shown { get; } = new List<string>();
        // Null while another app is on top.
        public Activity Top => stack.LastOrDefault()?.Activity;

        public Activity Start(Intent intent)
        {
            Start(intent, -1, null);
            return Top;
        }

        internal void Start(Intent intent, int requestCode, Activity caller)
        {
            if (caller != null) Pause(caller);
            var entry = new Entry { Intent = intent, Caller = caller, RequestCode = requestCode };
            stack.Add(entry);
            if (intent.Component == null) Sent.Add(intent);
            else Create(entry, null);
        }

        // The other app on top returns.
        public void Answer(Result resultCode, Intent data)
        {
            var entry = stack.Last(t => t.Activity == null);
            stack.Remove(entry);
            Return(entry, resultCode, data);
        }

        internal void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            Pause(activity);
            var entry = stack.Last(t => t.Activity == activity);
            stack.Remove(entry);
            Return(entry, activity.resultCode, activity.resultData);
        }

        public void Rotate()
        {
            var entry = stack.Last();
            var bundle = new Bundle();
            entry.Activity.OnSaveInstanceState(bundle);
            Pause(entry.Activity);
            Create(entry, bundle);
        }

        // Back: the key goes to the activity, then the system closes it.
        public void Back()
        {
            var activity = Top;
            activity.OnKeyDown(Keycode.Back, new KeyEvent());
            activity.Finish();
        }

        public string Screen()
        {
            var text = new StringBuilder();
            var ids = Resources.Ids(Top);
            void Write(View view, string indent)
            {
                text.Append(indent).Append(ids.GetValueOrDefault(view.Id, view.GetType().Name)).Append(view.Shows);
                text.AppendLine(view.Enabled ? "" : " (disabled)");
                if (view is ViewGroup group)
                    for (int i = 0; i < group.ChildCount; i++) Write(group.GetChildAt(i), indent + "  ");
            }
            text.AppendLine(Top.GetType().Name);
            Write(Top.content, "  ");
            return text.ToString();
        }

        internal void Show(string kind, string text)
        {
            Shown.Add(text);
            Console.WriteLine(kind + ": " + text);
        }

        void Create(Entry entry, Bundle savedInstanceState)
        {
            entry.Activity = (Activity)Activator.CreateInstance(entry.Intent.Component);
            entry.Activity.Intent = entry.Intent;
            entry.Activity.OnCreate(savedInstanceState);
            Resume(entry.Activity);
        }

        void Return(Entry entry, Result resultCode, Intent data)
        {
            if (entry.Caller == null) return;
            if (entry.RequestCode >= 0) entry.Caller.OnActivityResult(entry.RequestCode, resultCode, data);
            if (Top == entry.Caller) Resume(entry.Caller);
        }

        void Pause(Activity activity)
        {
            if (!activity.resumed) return;
            activity.resumed = false;
            activity.OnPause();
        }

        void Resume(Activity activity)
        {
            if (activity.resumed) return;
            activity.resumed = true;
            activity.OnResume();
            activity.content?.Layout();
        }
    }
}
