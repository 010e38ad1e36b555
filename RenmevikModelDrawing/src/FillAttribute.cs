namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// How a shape's inside is drawn; a null FillBrush draws nothing.
	/// </summary>
	public class FillAttribute
	{
		#region Public methods

		public IBrush FillBrush { get; set; }

		/// <summary>
		/// The brush is cloned, not shared.
		/// </summary>
		public FillAttribute Clone()
		{
			return new FillAttribute()
			{
				FillBrush = FillBrush != null ? FillBrush.Clone() : null
			};
		}

		/// <summary>
		/// A fill in the colour of the line's stroke, e.g. for arrow heads; null without a line
		/// attribute.
		/// </summary>
		public static FillAttribute CreateFromLineAttribute(LineAttribute lineAttribute)
		{
			if (lineAttribute == null)
				return null;

			return new FillAttribute()
			{
				FillBrush = lineAttribute.Stroke != null ? lineAttribute.Stroke.Clone() : null
			};
		}
		#endregion
	}
}
