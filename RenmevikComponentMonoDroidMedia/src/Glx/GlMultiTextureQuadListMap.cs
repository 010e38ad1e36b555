namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;
    using Renmevik.Model.Drawing;

    /// <summary>
    /// The glyph quads of a text, one quad list per font atlas texture (alpha-only atlases drawn
    /// with the mono program in the text colour, RGBA atlases with the colour program). A rebuild
    /// counts the quads of each texture (ResetCount, IncrementQuadCount), sizes the lists
    /// (ResizeBuffers), adds the quads (AddRect) and makes the buffers (UpdateBuffers).
    /// </summary>
    public class GlMultiTextureQuadListMap
    {
        private struct Key
        {
            public bool IsMono;
            public int TextureId;
        }

        private Dictionary<Key, GlQuadList2d> m_quadLists = new Dictionary<Key, GlQuadList2d>();
        private Dictionary<Key, int> m_quadCounts = new Dictionary<Key, int>();
        private float[] m_color = new float[] { 0f, 0f, 0f, 1f };

        public void SetAttributes(ColorDouble color)
        {
            m_color = new float[] { (float)color.R, (float)color.G, (float)color.B, (float)color.A };
            foreach (var quadList in m_quadLists.Values)
            {
                quadList.SetColor(m_color);
            }
        }

        public void ResetCount()
        {
            m_quadCounts.Clear();
        }

        public void IncrementQuadCount(bool isMono, int textureId)
        {
            var key = new Key { IsMono = isMono, TextureId = textureId };
            int count;
            m_quadCounts.TryGetValue(key, out count);
            m_quadCounts[key] = count + 1;
        }

        /// <summary>
        /// Sizes a list for each counted texture and drops the lists of textures no longer used.
        /// </summary>
        public void ResizeBuffers()
        {
            foreach (var key in new List<Key>(m_quadLists.Keys))
            {
                if (!m_quadCounts.ContainsKey(key))
                {
                    m_quadLists[key].Destroy();
                    m_quadLists.Remove(key);
                }
            }
            foreach (var pair in m_quadCounts)
            {
                GlQuadList2d quadList;
                if (!m_quadLists.TryGetValue(pair.Key, out quadList))
                {
                    quadList = new GlQuadList2d(pair.Key.TextureId);
                    quadList.SetColor(m_color);
                    m_quadLists[pair.Key] = quadList;
                }
                quadList.ResizeBuffers(pair.Value);
            }
        }

        public void AddRect(bool isMono, int textureId, Rect2 rect, Rect2 uv)
        {
            m_quadLists[new Key { IsMono = isMono, TextureId = textureId }].AddRect(rect, uv);
        }

        public void UpdateBuffers()
        {
            foreach (var quadList in m_quadLists.Values)
            {
                quadList.UpdateBuffers();
            }
        }

        public int QuadCount(bool isMono, int textureId)
        {
            GlQuadList2d quadList;
            return m_quadLists.TryGetValue(new Key { IsMono = isMono, TextureId = textureId }, out quadList) ? quadList.QuadCount : 0;
        }

        public void Draw(Texture2dColorProgram monoProgram, Texture2dColorProgram colorProgram, float[] mvpMatrix)
        {
            foreach (var pair in m_quadLists)
            {
                pair.Value.Draw(pair.Key.IsMono ? monoProgram : colorProgram, mvpMatrix);
            }
        }

        /// <summary>
        /// The GL context was recreated: the atlases' textures are gone, so the quads are dropped
        /// and the text is built again on its next draw.
        /// </summary>
        public void Invalidate()
        {
            Destroy();
        }

        public void Destroy()
        {
            foreach (var quadList in m_quadLists.Values)
            {
                quadList.Destroy();
            }
            m_quadLists.Clear();
            m_quadCounts.Clear();
        }
    }
}
