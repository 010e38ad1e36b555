/*
 * A brush that holds two colors, Color0 and Color1. The default constructor sets both to colors
 * whose four components are zero, and either color can be replaced through its property. Clone
 * copies the brush.
 */
namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// TMP brush class
	/// </summary>
	public class DashColorBrush : IBrush
	{
		#region Constructors

		public DashColorBrush()
		{
			m_color0 = new Color(0, 0, 0, 0);
			m_color1 = new Color(0, 0, 0, 0);
		}

		public DashColorBrush(Color color0, Color color1)
		{
			m_color0 = color0;
			m_color1 = color1;
		}
		#endregion

		#region Public methods

		public Color Color0
		{
			set
			{
				m_color0 = value;
			}
			get
			{
				return m_color0;
			}
		}

		public Color Color1
		{
			set
			{
				m_color1 = value;
			}
			get
			{
				return m_color1;
			}
		}
		
        /// <summary>
        /// Clone starts from a brush whose two colors are null and then clones only the colors that
        /// are not null, so a null color stays null in the copy.
        /// </summary>
        public virtual IBrush Clone()
        {
            var clone = new DashColorBrush(null, null);

            if (m_color0 != null)
            {
                clone.Color0 = m_color0.Clone();
            }
            
            if (m_color1 != null)
            {
                clone.Color1 = m_color1.Clone();
            }

            return clone;
        }

        #endregion

        #region Member variables

        private Color m_color0;
		private Color m_color1;
		#endregion
	}
}
