using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Tells whether any view drawing of a section changed since a checkpoint: a view's document
	/// whose content differs from the checkpoint, or one replaced on the section (its
	/// ViewPropertyChanged "DrawingDocument") while replacements were not being ignored.
	/// </summary>
	public class MultiViewDrawingDocumentModificationManager
	{
		private readonly Dictionary<int, string> m_checkPoints;
		private bool m_isDrawingDocumentReplaced;
		private bool m_isIgnoringDrawingDocumentChanged;

		public MultiViewDrawingDocumentModificationManager(IPresenterItemSection section, int sectionIndex)
		{
			Section = section;
			SectionIndex = sectionIndex;
			m_checkPoints = new Dictionary<int, string>();
			Section.ViewPropertyChanged += Section_ViewPropertyChanged;
		}

		public IPresenterItemSection Section { get; private set; }

		/// <summary>
		/// The section's position in its document.
		/// </summary>
		public int SectionIndex { get; private set; }

		public void SetCheckPoint()
		{
			m_checkPoints.Clear();
			foreach (int viewIndex in ViewIndices)
			{
				m_checkPoints[viewIndex] = DrawingDocumentModificationManager.Snapshot(Section.GetViewDrawingDocument(viewIndex));
			}
			m_isDrawingDocumentReplaced = false;
		}

		public bool HasAnyDrawingDocumentChanged()
		{
			if (m_isDrawingDocumentReplaced)
				return true;

			foreach (int viewIndex in ViewIndices)
			{
				string checkPoint;
				m_checkPoints.TryGetValue(viewIndex, out checkPoint);
				if (DrawingDocumentModificationManager.Snapshot(Section.GetViewDrawingDocument(viewIndex)) != checkPoint)
					return true;
			}
			return false;
		}

		/// <summary>
		/// From now on a drawing document replaced on the section no longer counts as a change
		/// (content changes still do).
		/// </summary>
		public void StartIgnoringDrawingDocumentChanged()
		{
			m_isIgnoringDrawingDocumentChanged = true;
		}

		/// <summary>
		/// Stops following the section.
		/// </summary>
		public void Destroy()
		{
			Section.ViewPropertyChanged -= Section_ViewPropertyChanged;
		}

		private IEnumerable<int> ViewIndices
		{
			get { return Section.ViewIndices ?? new[] { 0 }; }
		}

		private void Section_ViewPropertyChanged(IPresenterItemSection section, int viewIndex, string propertyName)
		{
			if (propertyName == "DrawingDocument" && !m_isIgnoringDrawingDocumentChanged)
			{
				m_isDrawingDocumentReplaced = true;
			}
		}
	}
}
