/*
 * A fixed-height cell that shows one keyword as a category label and a value label, inflated from
 * a layout resource when built with a Context. Setting Keyword refreshes the labels only when the
 * reference changes, and detaching from the window clears it. OnMeasure caps the height at
 * MAX_HEIGHT points converted to pixels. MatchNavigatorItemViewCommon uses the same value to size
 * its keyword grid.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;
using System.Windows;

namespace Renmevik.Application.EasyCapture
{
	public class MatchNavigatorKeywordView : FrameLayout
	{
		public MatchNavigatorKeywordView(Context context) : base(context)
		{
			// Ids come from a static counter shared by all cells. The JNI constructor leaves the
			// id at 0 and skips inflation.
			m_id = g_nextId++;
			Initialize(context);
		}

		protected MatchNavigatorKeywordView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnDetachedFromWindow()
		{
			Keyword = null;
			base.OnDetachedFromWindow();
		}

		#region Init
		void Initialize(Context context)
		{
			var inflater = LayoutInflater.From(context);
			var view = inflater.Inflate(Resource.Layout.MatchNavigationKeywordCell, null, false);
			AddView(view);
			m_categoryLabel = view.FindViewById<TextView>(Resource.Id.CategoryLabel);
			m_valueLabel = view.FindViewById<TextView>(Resource.Id.ValueLabel);
		}
		#endregion

		#region Properties
		public int Index
		{
			get
			{
				return m_index;
			}
			set
			{
				m_index = value;
			}
		}

		public int InternalId
		{
			get
			{
				return m_id;
			}
		}

		public Keyword Keyword
		{
			get
			{
				return m_keyword;
			}

			set
			{
				// Reference comparison, so setting the same keyword does not refresh. Setting null
				// clears the field, but the labels keep their old text because ViewModelToView
				// returns early.
				if (value == m_keyword)
					return;

				m_keyword = value;
				ViewModelToView();
			}
		}
		#endregion

		#region Data to View
		void ViewModelToView()
		{
			if (m_keyword == null)
				return;

			// Only the last two entries are shown. Example: entries [A, B, C] show category B and
			// value C, while a single entry shows an empty category and that entry as the value.
			m_categoryLabel.Text = m_keyword.Count >= 2 ? m_keyword[m_keyword.Count - 2] : string.Empty;
			m_valueLabel.Text = m_keyword.Count >= 1 ? m_keyword[m_keyword.Count - 1] : string.Empty;
		}
		#endregion

		/// <summary>
		/// Public and writable, so changing it affects both this cell's measure and the grid height
		/// computed in UpdateKeywords.
		/// </summary>
		static public int MAX_HEIGHT = 42;

		#region Layout
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var height = UIHelper.PointsToPixels(Context, MAX_HEIGHT);
			// AtMost lets the content be shorter than the cap but never taller. The width spec
			// passes through unchanged.
			heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost);

			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}
		#endregion

		#region Data
		Keyword m_keyword;
		int m_index;
		TextView m_categoryLabel;
		TextView m_valueLabel;
		#endregion

		int m_id;
		static int g_nextId;
	}
}
