namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A brush of one colour.
	/// </summary>
	public class SolidColorBrush : IBrush
	{
		#region Constructors

		public SolidColorBrush(Color color)
		{
			m_color = color;
		}
		#endregion

		#region Public methods

		public Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// The colour is cloned, not shared; a null colour stays null.
		/// </summary>
		public virtual IBrush Clone()
		{
			return new SolidColorBrush(m_color != null ? m_color.Clone() : null);
		}
		#endregion

		#region Member variables
		private Color m_color;
		#endregion
	}
}
