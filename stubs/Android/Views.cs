// Stand-in for Android.Views (Mono.Android): the view tree, layout inflation from
// src/Resources/layout, touches and keys, with only the members that the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class View : IDisposable
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public event EventHandler Click;

        // A tap on a disabled view does nothing.
        public bool PerformClick()
        {
            if (!Enabled || Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }
        public virtual bool DispatchTouchEvent(MotionEvent e) => false;
        /// <summary>
        /// These three keep nothing in this stub; on Android they change how the view is drawn and
        /// measured.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetMinimumHeight(int minHeight) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        // The managed peer goes; the view itself stays on screen and keeps working.
        public void Dispose() { }

        internal virtual View Find(int id) => Id == id ? this : null;
        internal virtual void Layout() { }
        internal virtual string Shows => "";
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// This stub adds a child that already has a parent without complaint, while Android throws
        /// in that case.
        /// </summary>
        public void AddView(View child) => children.Add(child);
        public void RemoveAllViews() => children.Clear();

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        internal override void Layout() => children.ForEach(c => c.Layout());

        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;
            /// <summary>
            /// This stub drops the sizes, unlike Android, which keeps them as width and height.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }
    }

    // Builds a layout of src/Resources/layout: each element becomes its view type, with the id that
    // the app's Resource.Id holds under the name in android:id.
    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;
        public LayoutInflater(Context context) => this.context = context;

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Resources.Name(context, "Layout", resource);
            var view = Make(XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml")));
            if (attachToRoot) root.AddView(view);
            // This stub returns the inflated view even when it was attached, whereas Android then
            // returns root.
            return view;
        }

        View Make(XElement element)
        {
            var assembly = typeof(View).Assembly;
            var name = element.Name.LocalName;
            var type = assembly.GetType(name) ?? assembly.GetType("Android.Widget." + name) ?? assembly.GetType("Android.Views." + name);
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(android + "id");
            if (id != null) view.Id = Resources.Value(context, "Id", id.Split('/')[1]);
            if (view is Widget.TextView text && element.Attribute(android + "text") is XAttribute value) text.Text = value.Value;
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Make(child));
            return view;
        }
    }

    // The app's generated Resource class, read by name as the Android build links it.
    static class Resources
    {
        static Type Of(Context context) => context.GetType().Assembly.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);

        internal static string Name(Context context, string kind, int value) =>
            Of(context).GetNestedType(kind).GetFields().First(f => (int)f.GetValue(null) == value).Name;

        internal static int Value(Context context, string kind, string name) =>
            (int)Of(context).GetNestedType(kind).GetField(name).GetValue(null);

        internal static Dictionary<int, string> Ids(Context context) =>
            Of(context).GetNestedType("Id").GetFields().ToDictionary(f => (int)f.GetValue(null), f => f.Name);
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public class MotionEvent
    {
        float x, y;
        public MotionEventActions Action { get; private set; }
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent { Action = action, x = x, y = y };
        public float GetX() => x;
        public float GetY() => y;
    }

    public enum Keycode { Back = 4 }

    public class KeyEvent { }
}
