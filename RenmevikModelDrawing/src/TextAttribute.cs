namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// How text is drawn; Size is in document units.
	/// </summary>
	public class TextAttribute
	{
		#region Public methods

		public string FontFamily { get; set; }
		public FontWeight FontWeight { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public double Size { get; set; }
		public IBrush Stroke { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }

		/// <summary>
		/// The brush is cloned, not shared.
		/// </summary>
		public TextAttribute Clone()
		{
			var clone = (TextAttribute)MemberwiseClone();
			clone.Stroke = Stroke != null ? Stroke.Clone() : null;
			return clone;
		}
		#endregion
	}
}
