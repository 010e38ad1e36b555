/*
 * Feeds an expandable list with subscription groups as headers and their subscribed content as
 * children, read from a list reference that ChangeSubscriptionList replaces before notifying the
 * list. Child rows are inflated once and reused, each keeping a SubscriptionItemViewHolder in its
 * tag. Assigning SubscribedContent to the holder redraws the row, including loading the logo
 * through a single Picasso instance shared by all holders. A tap on a row's ellipsis button
 * travels from the holder's callback through OnEllipsisClicked and out through the EllipsisClick
 * event, carrying that holder.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Organizer;
using Java.Lang;
using Java.Util;
using Thread = Java.Lang.Thread;
using Exception = System.Exception;
using Renmevik.Model.Presenter;
using Renmevik.Application.EasyCapture;
using Square.Picasso;
using Square.OkHttp3;
using Android.Graphics.Drawables.Shapes;

namespace Renmevik.Application.EasyCapture
{
    public class SubscriptionItemListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Id spacing per group used by GetChildId: each group owns 40000 consecutive child ids.
        /// </summary>
        const int ARBITRARY_MAX_NBR_OF_COLLECTIONS = 40000;

	    private IReadOnlyList<ISubscriptionGroup> m_itemList;

		/// <summary>
		/// Raised with the holder of the tapped row; its SubscribedContent identifies the item at
		/// the time of the tap.
		/// </summary>
		public event EventHandler<SubscriptionItemViewHolder> EllipsisClick;

		public class SubscriptionItemViewHolder : Java.Lang.Object
		{
		    public SubscriptionItemViewHolder(View view, Action<SubscriptionItemViewHolder> EllipsisClicked)
		    {
                LogoImage = view.FindViewById(Resource.Id.ImageViewLogo) as ImageView;
                Name = view.FindViewById(Resource.Id.TextViewName) as TextView;
                ExpiredLabel = view.FindViewById(Resource.Id.ExpiredLabel);
                EllipsisButton = view.FindViewById(Resource.Id.EllipsisButton) as ImageView;
                if (EllipsisButton != null)
                {
                    EllipsisButton.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(EllipsisButton.Context,Resource.Color.app_foreground_light), PorterDuff.Mode.SrcAtop));

                    // The lambda captures this holder, and holders are reused for other content,
                    // so a tap reports whatever content the holder currently shows.
                    EllipsisButton.Click += (sender, e) =>
                    {
                        EllipsisClicked(this);
                    };
                }
		    }

		    public TextView Name;
			public ImageView LogoImage;
		    public View ExpiredLabel;
            public ImageView EllipsisButton;
            
		    
		    /// <summary>
		    /// Static, so every holder shares it; it is created lazily on the first logo, using the
		    /// application context rather than a row's context.
		    /// </summary>
		    static Picasso s_picasso;

		    ISubscribedContent m_subscribedContent;
            public ISubscribedContent SubscribedContent
            {
                get { return m_subscribedContent; }
                set
                {
                    // Assigning the same content again is a no-op, so a recycled row that shows
                    // the same item skips the reload.
                    if (m_subscribedContent == value)
                        return;

                    m_subscribedContent = value;
                    ViewModelToView();
                }
            }
            
            
		    void ViewModelToView()
		    {
                if (LogoImage != null)
                {
                    try
                    {
                        // Disposes the managed wrappers of the previous drawable and its bitmap
                        // and then clears the image; any exception is swallowed so binding goes
                        // on.
                        using (var dwbLogo = LogoImage.Drawable as BitmapDrawable)
                        {
                            if (dwbLogo!=null && dwbLogo.Bitmap != null)
                                dwbLogo.Bitmap.Dispose();
                        }
                        LogoImage.SetImageBitmap(null);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Null content leaves the row cleared.
                if (SubscribedContent == null)
                    return;
                
                if (!string.IsNullOrEmpty(SubscribedContent.Logo))
                {
			        LogoImage.SetImageResource(Resource.Drawable.icon);

			        // One OkHttp client and Picasso instance are shared by all rows,
			        // limited to HTTP/1.1.
			        if (s_picasso == null)
			        {
				        var client = new OkHttpClient.Builder()
					        .Protocols(new List<Protocol> { Protocol.Http11 })
					        .Build();

				        s_picasso = new Picasso.Builder(LogoImage.Context.ApplicationContext)
					        .Downloader(new OkHttp3Downloader(client))
					        .Build();
			        }
			        var picasso = s_picasso;

			        // Picasso shows placeholderlogo while downloading and errorlogo if the load
			        // fails.
			        picasso.Load(SubscribedContent.Logo)
				        .Placeholder(Resource.Drawable.placeholderlogo)
				        .Error(Resource.Drawable.errorlogo)
				        .Into(LogoImage);
                }
                
                if (Name != null)
				    Name.Text = SubscribedContent.Name;

		        if (ExpiredLabel != null)
		            ExpiredLabel.Visibility = SubscribedContent.HasExpired ? ViewStates.Visible : ViewStates.Gone;
                
                if (EllipsisButton != null)
                    EllipsisButton.Visibility = (SubscribedContent.PresenterItem is IPresenterItemCollection) ? ViewStates.Visible : ViewStates.Gone;
            }
        }
        
        public SubscriptionItemListAdapter(IReadOnlyList<ISubscriptionGroup> subList)
        {
            m_itemList = subList;
        }

	    protected SubscriptionItemListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        
        public void ChangeSubscriptionList(IReadOnlyList<ISubscriptionGroup> newList)
        {
            m_itemList = newList;
            NotifyDataSetChanged();
        }


        public ISubscribedContent GetSubscriptionItemAt(int subscriptionPosition, int subscribedIndex)
        {
           // Bounds-checks both indices and returns null instead of throwing. Example: a group
           // with 3 subscriptions accepts subscribedIndex 0 to 2 and returns null for 3.
           if (m_itemList == null 
                || subscriptionPosition < 0 
                || subscriptionPosition >= m_itemList.Count 
                || subscribedIndex < 0 
                || subscribedIndex >= m_itemList[subscriptionPosition].Subscriptions.Length)
            {
                return null;
            }

            return m_itemList[subscriptionPosition].Subscriptions[subscribedIndex];
        }


        #region BaseExpandableListAdapter implementation
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
	    {
		    return null;
		}

		public override long GetChildId(int groupPosition, int childPosition)
		{
            // Example: group 2, child 5 gives 2 * 40000 + 5 = 80005. Ids stay unique while each
            // group has fewer than 40000 children, which HasStableIds relies on.
            return groupPosition * ARBITRARY_MAX_NBR_OF_COLLECTIONS + childPosition;
        }

		public override int GetChildrenCount(int groupPosition)
		{
			// A null list, an out-of-range group or a null Subscriptions array each yield 0
			// children.
			if (m_itemList == null)
				return 0;

			if (groupPosition < 0 || groupPosition >= m_itemList.Count)
				return 0;

			if (m_itemList[groupPosition].Subscriptions != null)
				return m_itemList[groupPosition].Subscriptions.Length;

			return 0;
        }

		public override View GetChildView (int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
		{
            if (m_itemList == null)
                return null;

	        View view = convertView;
			SubscriptionItemViewHolder holder;
		    var direActionEnabled = true;
            
			// New rows store their holder in Tag; recycled rows reuse that holder, so only
			// SubscribedContent changes.
			if (view == null) {
				view = LayoutInflater.FromContext (parent.Context).Inflate (Resource.Layout.SubscriptionItemLayout, null);
				holder = new SubscriptionItemViewHolder(view,
                    (SubscriptionItemViewHolder h)=>
                {
                    OnEllipsisClicked(h);
                });
				view.Tag = holder;
				
				direActionEnabled = false; 
			} else {
				// there is always the tag, because we set it when we create a new row
				holder = view.Tag as SubscriptionItemViewHolder;
			}
			
			// Assigning the content triggers ViewModelToView unless it is the same object already
			// shown.
			holder.SubscribedContent = m_itemList[groupPosition].Subscriptions [childPosition];
			
			return view;
        }

		public override Java.Lang.Object GetGroup (int groupPosition)
		{
			return null;
		}

		public override long GetGroupId(int groupPosition)
		{
            // Group ids are positions; child ids are spread out separately in GetChildId.
            return groupPosition;
        }

		public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
		{
            if (m_itemList == null)
                return null;

            View view = convertView;
            // Header rows are reused as well; the using block disposes only the TextView wrapper
            // after the name is set.
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.SubscriptionHeaderLayout, null);
            }
            using (var tv = view.FindViewById(Resource.Id.TextViewName) as TextView)
            {
                if (tv!=null)
                    tv.Text = m_itemList[groupPosition].Name;
            }
            return view;
        }

		public override bool IsChildSelectable(int groupPosition, int childPosition)
		{
		    return true;
        }

		public override int GroupCount
		{
            get
            {
                if (m_itemList != null)
                    return m_itemList.Count;
                else
                    return 0;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return true;
            }
        }
        #endregion //BaseExpandableListAdapter implementation
                

        void OnEllipsisClicked (SubscriptionItemViewHolder holder)
		{
			if (EllipsisClick != null)
				EllipsisClick (this, holder);
		}

    }

}
