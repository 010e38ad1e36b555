/*
 * Holds the drawing settings of an arrow: its type, a two-component size and a head position given
 * as a fraction, all of which Clone copies into a new instance.
 */
using Renmevik.Math;

namespace Renmevik.Model.Drawing
{
    public class ArrowAttribute
    {
        private ArrowTypeEnum m_arrowType;
        private Vector2 m_size;
        private double m_relativeHeadPosition;

		public ArrowAttribute()
		{
            m_arrowType = ArrowTypeEnum.None;
            m_size = new Vector2(1.0, 0.5);
           m_relativeHeadPosition = 0.33;
		}
		
		public ArrowTypeEnum ArrowType
		{
			get {return m_arrowType; }
			set {m_arrowType = value; }
        }
        
        public Vector2 Size
		{
			get {return m_size; }
			set {m_size = value; }
        }
        
        public double RelativeHeadPosition
        {
            get {return m_relativeHeadPosition; }
            set {m_relativeHeadPosition = value; }
        }
	
		/// <summary>
		/// Assigns all three settings to a fresh instance through its setters, so setting a
		/// property on the copy later leaves this one unchanged.
		/// </summary>
		public ArrowAttribute Clone()
		{
			return new ArrowAttribute()
			{
                ArrowType = m_arrowType,
                Size = this.m_size,
                RelativeHeadPosition = m_relativeHeadPosition
            };
		}
		
	}
}
