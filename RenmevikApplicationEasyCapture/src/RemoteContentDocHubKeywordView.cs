/*
 * Shows one keyword as a row with two labels: all elements but the last, joined by dots, form the
 * category, and the last element is the value. The context constructor inflates the row layout and
 * keeps both labels; setting Keyword refreshes them, and detaching drops the keyword reference.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Renmevik.Library.Base;
using System;

namespace Renmevik.Application.EasyCapture
{
    internal class RemoteContentDocHubKeywordView : FrameLayout
    {
        #region Static

        /// <summary>
        /// Counter shared by all instances; the context constructor hands out its current value and
        /// then increments it, so ids start at 0.
        /// </summary>
        private static int g_nextId;

        #endregion

        #region Ctor

        public RemoteContentDocHubKeywordView(Context context) : base(context)
        {
            m_id = g_nextId++;
            Initialize(context);
        }

        /// <summary>
        /// Used when the runtime rewraps an existing Java object; it skips Initialize and the id
        /// counter, so the labels stay unset and InternalId stays 0.
        /// </summary>
        protected RemoteContentDocHubKeywordView(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer) { }

        #endregion

        #region RemoteContentItemKeywordViewWidget

        protected override void OnDetachedFromWindow()
        {
            Keyword = null;
            base.OnDetachedFromWindow();
        }

        #endregion

        #region Private Methods

        private void Initialize(Context context)
        {
            var inflater = LayoutInflater.From(context);
            var view = inflater.Inflate(Resource.Layout.row_keyword_presenter_view2_remote, null, false);
            AddView(view);
            m_categoryLabel = view.FindViewById<TextView>(Resource.Id.keywordCategory);
            m_valueLabel = view.FindViewById<TextView>(Resource.Id.keywordValue);
        }

        #endregion

        #region RemoteContentItemKeywordView members

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        #endregion

        #region Internal ID

        public int InternalId
        {
            get { return m_id; }
        }

        #endregion

        #region Keyword management

        public Keyword Keyword
        {
            get { return m_keyword; }
            set
            {
                if (value == m_keyword)
                    return;

                m_keyword = value;

                ViewModelToView();
            }
        }

        private void ViewModelToView()
        {
            // A null keyword leaves the labels showing whatever they last displayed, so clearing
            // Keyword on detach does not blank them.
            if (null == m_keyword)
                return;

            // category
            m_categoryLabel.Text = string.Empty;
            // Example: elements a, b, c give category "a.b" and value "c"; a single element gives
            // an empty category with that element as value; zero elements clear both labels.
            if (m_keyword.Count >= 2)
            {
                for (int nIndex = 0; nIndex < m_keyword.Count - 1; nIndex++)
                {
                    m_categoryLabel.Text += m_keyword[nIndex];
                    if (nIndex < m_keyword.Count - 2)
                        m_categoryLabel.Text += ".";
                }
            }

            // value
            m_valueLabel.Text = m_keyword.Count >= 1 ? m_keyword[m_keyword.Count - 1] : string.Empty;
        }

        #endregion

        #region Fields

        private Keyword m_keyword;
        private int m_index;
        private TextView m_categoryLabel;
        private TextView m_valueLabel;
        private int m_id;

        #endregion

    }
}
