// Stand-in for Android.Widget (Mono.Android): the widgets, layouts, adapters and toasts that the
// app uses, with only the members that it calls.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum LayoutRules { CenterInParent = 13 }

    public class TextView : View
    {
        string text;
        public TextView(Context context) : base(context) { }

        public enum BufferType { Normal }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public string Text
        {
            get => text;
            set
            {
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
        public void SetText(string text, BufferType type) => Text = text;
        public void SetTextColor(Color color) { }
        internal override string Shows => " \"" + text + "\"";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        /// <summary>
        /// This stub keeps no image or image setting, so the screen text never shows a picture;
        /// Android draws them.
        /// </summary>
        public void SetImageResource(int resId) { }
        public void SetImageBitmap(Bitmap bm) { }
        public void SetAlpha(int alpha) { }
        public void SetAdjustViewBounds(bool adjustViewBounds) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public float Weight;
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) => Weight = weight;
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
    }

    public abstract class BaseAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public abstract long GetItemId(int position);
        public abstract object GetItem(int position);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override object GetItem(int position) => this[position];
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly IList<T> objects;
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.objects = objects;
        }
        public override int Count => objects.Count;
        public override T this[int position] => objects[position];
        public int GetPosition(T item) => objects.IndexOf(item);
        public override long GetItemId(int position) => position;
        /// <summary>
        /// This stub ignores textViewResourceId and convertView and builds a new TextView each
        /// time; Android inflates that layout and can reuse the old row.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(context) { Text = objects[position].ToString() };
    }

    // One row per adapter item, laid out again when the adapter says its data changed.
    public class ListView : ViewGroup
    {
        BaseAdapter adapter;
        public ListView(Context context) : base(context) { }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                // A null adapter throws here, while Android accepts null and empties the list.
                if (adapter != null) adapter.Changed -= Populate;
                adapter = value;
                adapter.Changed += Populate;
                Populate();
            }
        }

        void Populate()
        {
            RemoveAllViews();
            // This stub builds a row for every item at once; Android makes only the rows that fit
            // on screen and recycles them.
            for (int i = 0; i < adapter.Count; i++) AddView(adapter.GetView(i, null, this));
        }
    }

    // As on Android, the item shown is reported once the spinner is laid out, and then each time
    // the selection changes.
    public class Spinner : View
    {
        int position = -1;
        bool laidOut;
        BaseAdapter adapter;
        public Spinner(Context context) : base(context) { }

        public event EventHandler ItemSelected;
        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                position = adapter.Count > 0 ? 0 : -1;
            }
        }
        public object SelectedItem => position < 0 ? null : adapter.GetItem(position);
        public void SetSelection(int position)
        {
            if (position < 0 || position >= adapter.Count || position == this.position) return;
            this.position = position;
            if (laidOut) ItemSelected?.Invoke(this, EventArgs.Empty);
        }

        internal override void Layout()
        {
            if (laidOut || position < 0) return;
            laidOut = true;
            ItemSelected?.Invoke(this, EventArgs.Empty);
        }
        internal override string Shows => " [" + SelectedItem + "]";
    }

    public class Toast
    {
        readonly string text;
        Toast(string text) => this.text = text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Host.Current.Show("Toast", text);
    }
}
