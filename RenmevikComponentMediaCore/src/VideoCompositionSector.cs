/*
 * Keeps one proxy node per view index for a presenter sector. Each proxy points at that view's
 * drawing document and is placed on a range relative to the parent section. Proxies are created on
 * first request and updated in place afterwards. UpdateRange re-applies the range to existing
 * proxies without changing their documents.
 */
using System.Collections.Generic;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
	public class VideoCompositionSector
	{
		private IPresenterItemSector m_sector;
		private Dictionary<int, IProxyNode> m_sectorProxyNodes;
		private int m_sectionIndex;
		private int m_sectorIndex;

		public VideoCompositionSector(IPresenterItemSector sector, int sectionIndex, int sectorIndex)
		{
			m_sector = sector;
			m_sectionIndex = sectionIndex;
			m_sectorIndex = sectorIndex;

			m_sectorProxyNodes = new Dictionary<int, IProxyNode>();
		}

		public IPresenterItemSector Sector
		{
			get
			{
				return m_sector;
			}
		}

		public IProxyNode GetSectorProxyNode(int viewIndex)
		{
			IProxyNode proxyNode;
			if (m_sectorProxyNodes.TryGetValue(viewIndex, out proxyNode))
			{
				return proxyNode;
			}
			return null;
		}

		public void CreateOrUpdateVideoCompositionSectorViews()
		{
			// The sector must also implement IMultiViewDrawingDocumentOwner, or this cast throws.
			int[] viewIndices = ((IMultiViewDrawingDocumentOwner)m_sector).ViewIndices;
			foreach (int viewIndex in viewIndices)
			{
				CreateOrUpdateVideoCompositionSectorView(viewIndex);
			}
		}

		/// <summary>
		/// Returns true only when a new proxy was added for this view index.
		/// </summary>
		public bool CreateOrUpdateVideoCompositionSectorView(int viewIndex)
		{
			var created = false;

			var drawingDocument = ((IMultiViewDrawingDocumentOwner)m_sector).GetViewDrawingDocument(viewIndex);

			IProxyNode proxyNode;
			if (!m_sectorProxyNodes.TryGetValue(viewIndex, out proxyNode))
			{
				proxyNode = new ProxyNode(drawingDocument);
				m_sectorProxyNodes.Add(viewIndex, proxyNode);
				created = true;
			}
			else
			{
				proxyNode.Node = drawingDocument;
			}

			// Update range
			var sectionCueIn = (m_sector.ParentSection != null) ? m_sector.ParentSection.CueIn : 0;
			var cueIn = m_sector.CueIn - sectionCueIn;
			proxyNode.Start = cueIn;

			var duration = m_sector.CueOut - m_sector.CueIn;
			proxyNode.End = proxyNode.Start + duration;

			return created;
		}

		public void UpdateRange()
		{
			foreach (var item in m_sectorProxyNodes)
			{
				var viewIndex = item.Key;
				var proxyNode = item.Value;

				// Update range
				var sectionCueIn = (m_sector.ParentSection != null) ? m_sector.ParentSection.CueIn : 0;
				var cueIn = m_sector.CueIn - sectionCueIn;
				var duration = m_sector.CueOut - m_sector.CueIn;
				proxyNode.Start = cueIn;
				proxyNode.End = proxyNode.Start + duration;
			}
		}
	}
}
