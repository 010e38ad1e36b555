/*
 * Keeps view box and zoom state under string keys so that a view box manager can be restored
 * later. CreateEntryIfRequired must run first, because Save and Load do nothing for a key with no
 * entry. Save then copies the manager's state into the entry, and Load applies it back. ComputeKey
 * builds keys from two non-negative integers.
 */
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Session;
using System;
using System.Collections.Generic;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Stored state for one key: the unzoomed view box plus the zoom center and factor last saved.
    /// </summary>
    public class ViewBoxManagerStoreEntry
    {
        public Rect2 OriginalViewBox;
        public Vector2 ZoomCenter;
        public double ZoomFactor;
    }

    public class ViewBoxManagerStore
    {
        /// <summary>
        /// Pads i to at least five digits and j to at least two, e.g. (12, 3) gives "00012_03". A
        /// negative index returns null, and passing null to the dictionary lookups throws
        /// ArgumentNullException.
        /// </summary>
        public string ComputeKey(int i, int j)
        {
            if (i < 0 || j < 0)
            {
                return null;
            }
            else
            {
                return String.Format("{0:D5}_{1:D2}", i, j);
            }
        }

        public void CreateEntryIfRequired(string key, IDocument drawingDocument, MediaProperties mediaProperties)
        {
            ViewBoxManagerStoreEntry entry;
            // An existing entry is never overwritten, so repeated calls keep the first view box.
            if (m_map.TryGetValue(key, out entry))
            {
                return;
            }

            Rect2 viewbox = new Rect2(false);
            if (drawingDocument != null)
            {
                viewbox = drawingDocument.ViewBox;
            }
            // When there is no document or its view box is invalid, the view box is computed from
            // the media properties and, if a document exists, written back to it.
            if (viewbox.IsValid == false)
            {
                viewbox = ViewBoxHelper.ComputeViewBoxFromMediaProperties(mediaProperties);
                if (drawingDocument != null)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                    drawingDocument.ViewBox = viewbox;
                }
            }

            entry = new ViewBoxManagerStoreEntry();
            entry.OriginalViewBox = viewbox;
            entry.ZoomCenter = viewbox.Center;
            // A new entry starts unzoomed, with factor 1 centered on the view box.
            entry.ZoomFactor = 1;
            m_map.Add(key, entry);
        }


        public void Save(string key, IViewBoxManager vbm)
        {
            ViewBoxManagerStoreEntry entry;
            if (!m_map.TryGetValue(key, out entry))
            {
                return;
            }

            if (entry.OriginalViewBox != vbm.OriginalViewBox)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
            }
            // All three values are overwritten from the manager, whether or not the original view
            // box changed.
            entry.OriginalViewBox = vbm.OriginalViewBox;
            entry.ZoomCenter = vbm.ViewBoxCenter;
            entry.ZoomFactor = vbm.ZoomFactor;
        }

        public void Load(string key, IViewBoxManager vbm)
        {
            ViewBoxManagerStoreEntry entry;
            if (!m_map.TryGetValue(key, out entry))
            {
                return;
            }

            // Restores the original view box first, then reapplies the saved zoom center and
            // factor.
            vbm.OriginalViewBox = entry.OriginalViewBox;
            vbm.SetZoom(entry.ZoomCenter, entry.ZoomFactor, true);
        }

        private Dictionary<string, ViewBoxManagerStoreEntry> m_map = new Dictionary<string, ViewBoxManagerStoreEntry>();
    }
}
