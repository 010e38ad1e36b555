/*
 * Text visual object that holds a multi-texture quad shape, the last text and position set through
 * Text and Pos, and a text-rect descriptor with the text and position it was measured for. IsDirty
 * compares the caller's text and position with the stored ones and needs a shape to report clean;
 * IsMeasureDirty compares them with the values saved by SetTextRectDescriptor. Invalidate clears
 * both stored texts, so both checks report dirty. ReleaseGlObjects destroys and drops the shape,
 * so IsDirty reports dirty and SetTextAttribute does nothing until a new shape is assigned through
 * Shape2d.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Renmevik.Component.MediaCore;
    using Renmevik.Math;
    using Renmevik.Model.Data;
    using Renmevik.Model.Drawing;

    public class GlTextVisualObject : GlVisualObjectBase, ITextVisualObject
    {
        #region Private members

        private string m_text;
        /// <summary>
        /// Shared default descriptor that every new instance starts with until
        /// SetTextRectDescriptor or the setter replaces it.
        /// </summary>
        private static TextRectDescriptor invalidTextRectDescriptor = new TextRectDescriptor();
        /// <summary>
        /// Null until assigned through Shape2d, and again after ReleaseGlObjects; while it is null,
        /// IsDirty always returns true.
        /// </summary>
        private GlMultiTextureQuadListMap m_shape2d;
        private TextRectDescriptor m_textRectDescriptor;
        private Vector2 m_pos;
        private Rect2 m_boundingBoxForDraw;
        /// <summary>
        /// The text and position TextRectDescriptor was measured for; null until measured.
        /// </summary>
        private string m_measuredText;
        /// <summary>
        /// Only compared by IsMeasureDirty while m_measuredText is non-null.
        /// </summary>
        private Vector2 m_measuredPos;

        #endregion Private members

        #region Constructor

        public GlTextVisualObject(string id, IGlObjectManager glObjectManager)
            :base(id, glObjectManager)
        {
            m_textRectDescriptor = invalidTextRectDescriptor;
        }

        #endregion Constructor

        public GlMultiTextureQuadListMap Shape2d
        {
            get
            {
                return m_shape2d;
            }
            set
            {
                m_shape2d = value;
            }
        }

        /// <summary>
        /// Only the base teardown, which passes this object to the manager's ReleaseGlObjects.
        /// </summary>
        protected override void DisposeDerived()
        {
            base.DisposeDerived();
        }

        /// <summary>
        /// Clearing m_text makes IsDirty report true on the next check, forcing the text to be
        /// rebuilt; clearing m_measuredText does the same for IsMeasureDirty.
        /// </summary>
        protected override void Invalidate()
        {
            // The shape is skipped when none is held, as after ReleaseGlObjects.
            if (m_shape2d != null)
            {
                m_shape2d.Invalidate();
            }

            m_text = null;
            m_measuredText = null;
        }

        public override void ReleaseGlObjects()
        {
            if (m_shape2d != null)
            {
                // After this, Invalidate and SetTextAttribute skip the shape and IsDirty reports
                // true until a new shape is assigned.
                m_shape2d.Destroy();
                m_shape2d = null;
            }
        }

        #region ITextVisualObject

        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                // IsDirty compares this value with the text passed in; clearing it through
                // Invalidate makes any non-null text dirty.
                m_text = value;
            }
        }

        public TextRectDescriptor TextRectDescriptor
        {
            get
            {
                return m_textRectDescriptor;
            }
            set
            {
                m_textRectDescriptor = value;
            }
        }

        public Vector2 Pos
        {
            get
            {
                return m_pos;
            }
            set
            {
                m_pos = value;
            }
        }

        #endregion ITextVisualObject

        /// <summary>
        /// Keeps the descriptor measured for the text and position, which IsMeasureDirty compares.
        /// </summary>
        public void SetTextRectDescriptor(TextRectDescriptor textRectDescriptor, string text, Vector2 pos)
        {
            m_textRectDescriptor = textRectDescriptor;
            m_measuredText = text;
            m_measuredPos = pos;
        }

        /// <summary>
        /// Clean only when TextRectDescriptor was measured for this text and position, whatever was
        /// drawn since; like IsDirty, the attribute is not compared.
        /// </summary>
        public bool IsMeasureDirty(string text, Vector2 pos)
        {
            // Example: after SetTextRectDescriptor(d, "ab", p), IsMeasureDirty("ab", p) is false
            // and IsMeasureDirty("abc", p) is true; after Invalidate every call returns true,
            // because m_measuredText is null.
            return m_measuredText == null || text != m_measuredText || pos != m_measuredPos;
        }

        /// <summary>
        /// Does nothing until a shape exists; only the stroke is used, taken at DataTime.Zero and
        /// passed to the shape as its color.
        /// </summary>
        public void SetTextAttribute(TextAttribute textAttribute)
        {
            if (m_shape2d == null)
            {
                return;
            }

            ColorDouble color = ColorHelper.GetColorDouble(textAttribute.Stroke, DataTime.Zero);

            m_shape2d.SetAttributes(color);
        }

        public bool IsDirty(string text, Vector2 pos, TextAttribute textAttribute)
        {
            // Example: with a shape, Text "A" and Pos (1,2), IsDirty("A", (1,2), any) is false;
            // after Invalidate m_text is null, so any non-null text reports true.
            if (m_shape2d != null
                && text == m_text
                && pos == m_pos)
            {
                return false;
            }
            return true;
        }
    }
}
