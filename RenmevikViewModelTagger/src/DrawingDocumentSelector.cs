using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Simple implementation of IDrawingDocumentOwnerExtended that forwards
	/// to the multiviewdrawingdocumentowner with the given view index
	/// </summary>
	public class DrawingDocumentSelector : IDrawingDocumentOwner, IDrawingDocumentOwnerExtended
	{
		private IMultiViewDrawingDocumentOwner m_multiViewDrawingDocumentOwner;
		private int m_viewIndex;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="multiViewDrawingDocumentOwner">The multiviewownder; may be null in which case it will not do anything</param>
		/// <param name="viewIndex">The view index into the multiviewdrawingdocumentowner must be >= 0</param>
		public DrawingDocumentSelector(IMultiViewDrawingDocumentOwner multiViewDrawingDocumentOwner, int viewIndex)
		{
			m_multiViewDrawingDocumentOwner = multiViewDrawingDocumentOwner;
			m_viewIndex = viewIndex;

			if (viewIndex < 0)
			{
				try
				{
					// The exception is thrown and caught right away, so a negative view index is
					// still stored and construction goes on.
					throw new System.Exception();
				}
				catch (System.Exception)
				{
				}
			}			
		}

		#region IDrawingDocumentOwner Members

		public IMultiViewDrawingDocumentOwner MultiViewDrawingDocumentOwner
		{
			get
			{
				return m_multiViewDrawingDocumentOwner;
			}
		}

		public int ViewIndex
		{
			get
			{
				return m_viewIndex;
			}
		}


		public IDocument DrawingDocument
		{
			get
			{
				// With a null owner every member becomes a no-op: reads give null or false and
				// writes are ignored.
				if (m_multiViewDrawingDocumentOwner == null)
					return null;

				IDocument document = m_multiViewDrawingDocumentOwner.GetViewDrawingDocument(m_viewIndex);
				return document;
			}
			set
			{
				if (m_multiViewDrawingDocumentOwner == null)
					return;

				m_multiViewDrawingDocumentOwner.SetViewDrawingDocument(m_viewIndex, value);
			}
		}

		public bool HasDrawingDocument
		{
			get
			{
				if (m_multiViewDrawingDocumentOwner == null)
					return false;

				bool hasDrawingDocument = m_multiViewDrawingDocumentOwner.HasViewDrawingDocument(m_viewIndex);
				return hasDrawingDocument;
			}
		}
		#endregion

		#region IDrawingDocumentOwnerExtended Members

		public IAnnotatableItem AnnotatableItem
		{
			get
			{
				// Null when the owner does not implement IAnnotatableItem.
				return m_multiViewDrawingDocumentOwner as IAnnotatableItem;
			}
		}

		public bool AcceptsTimeCodeDrawingTool
		{
			get
			{
				// always false if the owner is a PresenterItemSegment
				if (m_multiViewDrawingDocumentOwner != null && m_multiViewDrawingDocumentOwner is IPresenterItemSegment)
					return false;
				return true;
			}
		}

		#endregion


	}
}
