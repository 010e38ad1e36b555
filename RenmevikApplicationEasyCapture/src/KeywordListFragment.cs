/*
 * Shows a templated keyword list in a RecyclerView inside a dialog fragment and passes taps on a
 * keyword to whoever is attached to EditKeywordRequested. The view model can be set before or
 * after the view exists. The adapter built in OnCreateView takes the current one, and later sets
 * are forwarded to it. Taps are forwarded only between OnResume and OnPause, when the fragment's
 * handler is attached to the adapter's KeywordClicked.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Renmevik.ViewModel.Session;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    public class KeywordListFragment : AppCompatDialogFragment
    {
        private KeywordListRecyclerAdapter m_adapter;

        private ITemplatedKeywordListEditViewModel m_templatedKeywordListViewModel;
        public ITemplatedKeywordListEditViewModel TemplatedKeywordListViewModel
        {
            get { return m_templatedKeywordListViewModel; }
            // A null value is stored but not passed on, so the adapter keeps showing its previous
            // view model; the same reference is not reassigned to the adapter.
            set
            {
                m_templatedKeywordListViewModel = value;
                if(m_adapter != null && m_templatedKeywordListViewModel != null &&
                    m_templatedKeywordListViewModel != m_adapter.TemplatedKeywordListViewModel)
                {
                    m_adapter.TemplatedKeywordListViewModel = m_templatedKeywordListViewModel;
                }
            }
        }

        /// <summary>
        /// A public delegate field rather than an event; it is invoked with this fragment as sender
        /// and the tapped keyword's edit view model as argument.
        /// </summary>
        public EventHandler<ITemplatedKeywordEditViewModel> EditKeywordRequested;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.keywordlist_view, container, false);

            using(RecyclerView recyclerView = v.FindViewById<RecyclerView>(Resource.Id.recyclerView))
            {
                if (recyclerView != null)
                {
                    recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                    // The adapter is kept in a field and reused when the view is inflated again,
                    // so only the first OnCreateView creates it and gives it the view model set so
                    // far.
                    if (m_adapter == null)
                    {
                        m_adapter = new KeywordListRecyclerAdapter();
                        m_adapter.TemplatedKeywordListViewModel = TemplatedKeywordListViewModel;
                    }
                    recyclerView.SetAdapter(m_adapter);
                }
            }

            using(TextView footNoteView = v.FindViewById<TextView>(Resource.Id.keywordlist_footnote))
            {
                // The two strings are joined with no separator between them.
                footNoteView.Text = string.Format("{0}{1}", EasyCaptureStrings.IDS_PUBLISH_FOOTNOTE, EasyCaptureStrings.IDS_PUBLISH_REQUIREDKW);
            }
            // This changes the host activity's title, not a title on the dialog itself.
            Activity.Title = EasyCaptureStrings.IDS_PUBLISH_KEYWORDSLABEL;

            return v;
        }

        public override void OnResume()
        {
            base.OnResume();

            // If no RecyclerView was found, no adapter exists and taps are never forwarded.
            if (m_adapter != null)
            {
                m_adapter.KeywordClicked += OnKeywordClicked;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (m_adapter != null)
            {
                m_adapter.KeywordClicked -= OnKeywordClicked;
            }
        }

        /// <summary>
        /// With no handler attached, the tap is dropped.
        /// </summary>
        private void OnKeywordClicked(object sender, ITemplatedKeywordEditViewModel e)
        {
            if(EditKeywordRequested != null)
                EditKeywordRequested(this, e);
        }
    }
}
