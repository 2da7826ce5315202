/*
 * Serves a list of ImageView objects, kept by reference, to an Android list: Count and the indexer
 * read that list, item ids equal positions, and GetView returns the stored ImageView for the
 * requested position.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace BraneVia
{
	class ImageViewListAdapter : BaseAdapter<ImageView> 
	{
		Activity context;
		public List<ImageView> listImageViews;

		public ImageViewListAdapter(Activity context, List<ImageView> lImageViews) 
		{
			this.context = context;
            this.listImageViews = lImageViews;
		}

		public override int Count 
		{
			get { return this.listImageViews.Count;}
		}

		public override ImageView this[int position] 
		{
            get { return this.listImageViews[position]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            ImageView item = this.listImageViews[position];

            View view = null;

            if (convertView != null && convertView is LinearLayout)
            {
                view = convertView;
            }
            else
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.BraneVia, parent, false);
            }

            // Set on every GetView call, so each time a row is drawn its ImageView gets the same
            // minimum height and the same padding on all four sides.
            item.SetMinimumHeight(770);
            item.SetPadding(26, 26, 26, 26);

            return item;
		}

		public override long GetItemId(int position)
		{
			return position;
		}
	}
}
