namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// How a shape's outline is drawn.
	/// </summary>
	public class LineAttribute
	{
		#region Public methods

		public IBrush Stroke { get; set; }
		public double StrokeThickness { get; set; }

		/// <summary>
		/// The brush is cloned, not shared.
		/// </summary>
		public LineAttribute Clone()
		{
			return new LineAttribute()
			{
				Stroke = Stroke != null ? Stroke.Clone() : null,
				StrokeThickness = StrokeThickness
			};
		}
		#endregion
	}
}
