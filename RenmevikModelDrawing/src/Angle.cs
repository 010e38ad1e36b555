using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The angle at P0 between the arms to P1 and P2.
	/// </summary>
	public class Angle : Shape, IAngle
	{
		#region Constructors

		public Angle()
			: this(new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0))
		{
		}

		public Angle(Vector2 p0, Vector2 p1, Vector2 p2)
		{
			P0 = new Vector2ConstData(p0);
			P1 = new Vector2ConstData(p1);
			P2 = new Vector2ConstData(p2);
		}
		#endregion

		#region IAngle Members

		public IData<Vector2> P0 { get; set; }
		public IData<Vector2> P1 { get; set; }
		public IData<Vector2> P2 { get; set; }
		public AngleTypeEnum AngleType { get; set; }
		public double RelativeArcRadius { get; set; }
		public double MaxArcRadius { get; set; }
		public TextAttribute TextAttribute { get; set; }
		public AngleTextPlacementEnum AngleTextPlacement { get; set; }

		/// <summary>
		/// The arc runs CCW from startAngle to endAngle. Absolute types span the small (or big)
		/// angle between the arms whatever their order; signed types run from the arm to P1 to the
		/// arm to P2 and return a negative size when that turn is clockwise.
		/// </summary>
		public double GetAngle(DataTime t, out double startAngle, out double endAngle)
		{
			var d1 = P1.GetValue(t) - P0.GetValue(t);
			var d2 = P2.GetValue(t) - P0.GetValue(t);
			double a1 = System.Math.Atan2(d1.Y, d1.X);
			double a2 = System.Math.Atan2(d2.Y, d2.X);

			// the turn from arm 1 to arm 2, in (-Pi, Pi]
			double delta = a2 - a1;
			if (delta > System.Math.PI)
				delta -= 2 * System.Math.PI;
			else if (delta <= -System.Math.PI)
				delta += 2 * System.Math.PI;

			double size;
			switch (AngleType)
			{
				case AngleTypeEnum.AbsoluteBig:
					size = 2 * System.Math.PI - System.Math.Abs(delta);
					startAngle = delta >= 0 ? a2 : a1;
					endAngle = startAngle + size;
					return size;
				case AngleTypeEnum.SignedSmall:
					size = delta;
					break;
				case AngleTypeEnum.SignedBig:
					size = delta > 0 ? delta - 2 * System.Math.PI : delta + 2 * System.Math.PI;
					break;
				default:
					size = System.Math.Abs(delta);
					startAngle = delta >= 0 ? a1 : a2;
					endAngle = startAngle + size;
					return size;
			}
			startAngle = a1;
			endAngle = a1 + size;
			return size;
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IAngle>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		protected override void CloneMembers()
		{
			base.CloneMembers();
			P0 = CloneData(P0);
			P1 = CloneData(P1);
			P2 = CloneData(P2);
			TextAttribute = TextAttribute != null ? TextAttribute.Clone() : null;
		}
		#endregion
	}
}
