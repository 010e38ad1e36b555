namespace Renmevik.Model.Data
{
	/// <summary>
	/// Unit of a measure's length.
	/// </summary>
	public enum LengthUnit
	{
		Meter,
		Decimeter,
		Centimeter,
		Millimeter,
		Inch,
		Yard,
		Foot,
		/// <summary>
		/// Number of the units above; not a unit.
		/// </summary>
		Count,
		Unknown,
	}
}
