using System.IO;
using System.Xml;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Tells whether the drawing document of an owner really changed since a checkpoint: the
	/// checkpoint keeps the document's XML form (without the runtime state such as selection),
	/// and the check compares the current form with it.
	/// </summary>
	public class DrawingDocumentModificationManager
	{
		private string m_checkPoint;

		public DrawingDocumentModificationManager(IDrawingDocumentOwner drawingDocumentOwner)
		{
			DrawingDocumentOwner = drawingDocumentOwner;
		}

		public IDrawingDocumentOwner DrawingDocumentOwner { get; private set; }

		public void SetCheckPoint()
		{
			m_checkPoint = Snapshot(DrawingDocumentOwner.DrawingDocument);
		}

		public bool HasDrawingDocumentChanged()
		{
			return Snapshot(DrawingDocumentOwner.DrawingDocument) != m_checkPoint;
		}

		/// <summary>
		/// The XML form of a document, null for none.
		/// </summary>
		internal static string Snapshot(IDocument document)
		{
			if (document == null)
				return null;

			using (var text = new StringWriter())
			{
				using (XmlWriter writer = XmlWriter.Create(text))
				{
					new XMLSerializer(writer, false, false).Write(document);
				}
				return text.ToString();
			}
		}
	}
}
