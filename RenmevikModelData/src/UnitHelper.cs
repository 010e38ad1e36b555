namespace Renmevik.Model.Data
{
	public static class UnitHelper
	{
		/// <summary>
		/// The symbol of a length unit, as shown after a measure's length; empty for Count and
		/// Unknown, which are no units.
		/// </summary>
		public static string GetShortLengthUnitName(LengthUnit unit)
		{
			switch (unit)
			{
				case LengthUnit.Meter:
					return "m";
				case LengthUnit.Decimeter:
					return "dm";
				case LengthUnit.Centimeter:
					return "cm";
				case LengthUnit.Millimeter:
					return "mm";
				case LengthUnit.Inch:
					return "in";
				case LengthUnit.Yard:
					return "yd";
				case LengthUnit.Foot:
					return "ft";
				default:
					return string.Empty;
			}
		}
	}
}
