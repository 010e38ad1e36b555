/*
 * Provides value types for 2D and 3D geometry. Rect2 is an axis-aligned rectangle stored as two
 * opposite corners. Which corner comes first records whether the rectangle is mirrored on each
 * axis, so methods such as Contains, Expand and Intersection first convert to min/max form with
 * UnMirror and, where they return a rectangle, restore the caller's orientation afterwards.
 * Straight2 is an infinite line through two points; most of its queries convert it to the
 * unit-normal form a·x + b·y + c = 0 via GetParameters. Straight3 finds closest points between 3D
 * lines, and Util remaps values linearly between ranges, which Rect2.Transform uses per axis. Each
 * type carries an IsValid flag, and several methods return an invalid value rather than throwing.
 */
using System;
using System.Resources;
namespace Renmevik.Math
{
/// <summary>
/// Equality compares the raw corners, so a rectangle and its mirrored copy covering the same area
/// are not equal.
/// </summary>
public struct Rect2
{
    /// <summary>
    /// First stored corner (P00). It need not hold the smaller coordinates, because corner order
    /// encodes mirroring.
    /// </summary>
    Vector2 m_v0;
    /// <summary>
    /// Opposite corner (P11); width and height are the absolute differences to m_v0.
    /// </summary>
    Vector2 m_v1; 
    
    /// <summary>
    /// A default-constructed Rect2 has this false and both corners at the origin.
    /// </summary>
    bool m_isValid;
    public Rect2( double x,double y, double w, double h)
    {
      m_v0 = new Vector2( x,  y); 
      // Negative w or h give a rectangle that is already mirrored, e.g. (5,5,-2,1) stores
      // (5,5)-(3,6).
      m_v1 = m_v0 + new Vector2( w,  h); 
      m_isValid = true;
    }
    public Rect2( Vector2 v0, Vector2 v1)
    {
      m_v0 = v0; 
      m_v1 = v1; 
      m_isValid = true;
    }
    public Rect2( bool valid)
    {
      m_v0 = new Vector2(0.0, 0.0); 
      m_v1 = new Vector2(0.0, 0.0); 
      m_isValid = valid; 
    }
    public bool IsValid {
      get { 
        return m_isValid;  
      } 
      set { 
        m_isValid = value; 
      }  
    }
    /// <summary>
    /// Uses exact comparison, so a width of 1e-300 does not count as zero area.
    /// </summary>
    public bool HasZeroArea{ get { return ((Width == 0) || (Height == 0)); } } 
    public static Rect2 Invalid()
    {
      return new Rect2(false);
    }
    public Vector2 Size {
      get {
        Vector2 l_return = m_v1 - m_v0;
        return l_return;
      }
    }
    public double Width {
      get {
        double l_diff = m_v1.X - m_v0.X;
        return System.Math.Abs(l_diff);
      }
    }
    public double Height {
      get {
        double l_diff = m_v1.Y - m_v0.Y;
        return System.Math.Abs(l_diff);
      }
    }

    /// <summary>
    /// P10 and P01 are not stored; they mix the x of one stored corner with the y of the other, so
    /// their setters write into both m_v0 and m_v1.
    /// </summary>
    public Vector2 P00
    {	get { return m_v0;} 
	    set { m_v0 = value;}
    }
    public Vector2 P10
    {	set { m_v1.X = value.X; m_v0.Y = value.Y; } 
        get { return new Vector2(m_v1.X, m_v0.Y); } 
    }
    public Vector2 P01
    {	set { m_v0.X = value.X; m_v1.Y = value.Y; } 
	    get { return new Vector2( m_v0.X,  m_v1.Y);} 
    }
    public Vector2 P11
    {	get { return m_v1;} 
	    set { m_v1 = value;}
    }

    /// <summary>
    /// Only 0 and 1 are meaningful: the getter returns Vector2.Invalid() for any other index, and
    /// the setter leaves the rectangle unchanged.
    /// </summary>
    public Vector2 this[int i]
    {	get { 
	      if (i == 0) {
	        return m_v0;
	      }
	      if (i == 1) {
	        return m_v1;
	      } 
	      return Vector2.Invalid();
	    } 
	    set { 
	      if (i == 0) {
	        m_v0 = value;
	      }
	      if (i == 1) {
	        m_v1 = value;
	      }
        }
    }
    public static bool operator == (Rect2 line1, Rect2 line2 )
    {
	    return line1.m_v0 == line2.m_v0 && line1.m_v1 == line2.m_v1 && line1.m_isValid == line2.m_isValid;
    }
    public static bool operator != (Rect2 line1, Rect2 line2 )
    {
	    return !(line1 == line2);
    }

    public bool Contains( Vector2 v)
    { 
      // use unmirrored rect
      Rect2 r = UnMirror();
      // All four bounds are inclusive, so points on the border count as contained.
      if (v[0] >= r[0][0]) {
        if (v[0] <= r[1][0]) {
          if (v[1] >= r[0][1]) {
            if (v[1] <= r[1][1]) {
              return true;
            }
          }
        }
      }
	    return false;
    }
    /// <summary>
    /// Maps each axis linearly from one rectangle's corners to the other's, e.g. p=(5,5) with
    /// containers (0,0)-(10,10) and (0,0)-(100,50) gives (50,25). A mirrored target flips the
    /// result, and a zero-width source axis yields that axis's m_v0 coordinate.
    /// </summary>
    public static Vector2 Transform(Vector2 p, Rect2 containerOfP, Rect2 containerOfResult) 
    {
      double x = Util.Transform( p.X, containerOfP.m_v0.X,  containerOfP.m_v1.X, containerOfResult.m_v0.X, containerOfResult.m_v1.X);
      double y = Util.Transform( p.Y, containerOfP.m_v0.Y,  containerOfP.m_v1.Y, containerOfResult.m_v0.Y, containerOfResult.m_v1.Y);
      return new Vector2( x, y);
    }
    public Rect2 Transform(Rect2 containerOfThis, Rect2 containerOfResult) 
    {
      // Default-initialised, so the early exit returns an invalid rectangle with both corners at
      // zero.
      Rect2 l_return = new Rect2();
      if (!IsValid || !containerOfThis.IsValid || !containerOfResult.IsValid ||(containerOfThis.Width == 0 || containerOfThis.Height == 0)) {
        return l_return;
      }

      double v0x = Util.Transform(m_v0.X, containerOfThis.m_v0.X, containerOfThis.m_v1.X, 
        containerOfResult.m_v0.X, containerOfResult.m_v1.X);
      double v0y = Util.Transform(m_v0.Y, containerOfThis.m_v0.Y, containerOfThis.m_v1.Y, 
        containerOfResult.m_v0.Y, containerOfResult.m_v1.Y);
      double v1x = Util.Transform(m_v1.X, containerOfThis.m_v0.X, containerOfThis.m_v1.X, 
        containerOfResult.m_v0.X, containerOfResult.m_v1.X);
      double v1y = Util.Transform(m_v1.Y, containerOfThis.m_v0.Y, containerOfThis.m_v1.Y, 
        containerOfResult.m_v0.Y, containerOfResult.m_v1.Y);

      // Width and height are recomputed from the mapped corners and may be negative, which keeps
      // any mirroring produced by the mapping.
      double w = v1x - v0x;
      double h = v1y - v0y;
      l_return = new Rect2(v0x, v0y, w, h);
      return l_return;
    }

    public Rect2 Shift(Vector2 d)
    {
	    return (new Rect2(m_v0 + d, m_v1 + d));
    }
    /// <summary>
    /// Scales about the origin by the absolute factors. A negative factor then only swaps corner
    /// order on that axis, without reflecting position: Scale(-2,1) on (1,0)-(3,1) gives
    /// (2,0)-(6,1) and then (6,0)-(2,1).
    /// </summary>
    public Rect2 Scale(double hFactor, double vFactor)
    {
      Vector2 v0 = new Vector2(System.Math.Abs(hFactor) * m_v0.X, System.Math.Abs(vFactor) * m_v0.Y);
      Vector2 v1 = new Vector2(System.Math.Abs(hFactor) * m_v1.X, System.Math.Abs(vFactor) * m_v1.Y);
      Rect2 l_return = new Rect2(v0, v1);
      if (hFactor < 0)
      {
	      l_return = l_return.MirrorHorizontal();
      }
      if (vFactor < 0)
      {
	      l_return = l_return.MirrorVertical();
      }
      return l_return;
    }
    /// <summary>
    /// Unlike the overload above, this scales each corner's offset from reference, so negative
    /// factors really reflect the rectangle across the reference point.
    /// </summary>
    public Rect2 Scale(Vector2 reference, double hFactor, double vFactor)
    {
      Vector2 v0 = new Vector2((m_v0[0] - reference[0]) * hFactor + reference[0], 
	    (m_v0[1] - reference[1]) * vFactor + reference[1]);
      Vector2 v1 = new Vector2((m_v1[0] - reference[0]) * hFactor + reference[0], 
	    (m_v1[1] - reference[1]) * vFactor + reference[1]);
      return new Rect2(v0, v1);
    }
    public Rect2 ScaleToFit(Rect2 container, bool bStayInsideContainer)
    {

      double hFactor = container.Width / Width;
      double vFactor = container.Height / Height;

      Rect2 l_return;
      // With bStayInsideContainer true, the XOR picks the smaller factor, so the result fits
      // inside; otherwise it picks the larger, so the result covers the container. Example: a 2x1
      // rect in a 4x4 container gives factors 2 and 4. Staying inside picks 2, giving (0,0)-(4,2),
      // and centering then shifts it to (0,1)-(4,3).
      if ((hFactor > vFactor) ^ bStayInsideContainer)
      {
	      l_return = Scale(hFactor, hFactor);
      }
      else
      {
	      l_return = Scale(vFactor, vFactor);
      }
	
      // Scaling is about the origin, so the result is recentred on the container's centre
      // afterwards.
      Vector2 centerb = (container[0] + container[1]) * 0.5;
      Vector2 centera = (l_return[0] + l_return[1]) * 0.5;
      l_return = l_return.Shift(centerb - centera);
      return l_return;
    } 
    public Rect2 ScaleToFitHorizontal(Rect2 container)
    {
      double cRatio = container.Width / container.Height;
      double eRatio = Width / Height;
      // Passing cRatio < eRatio makes ScaleToFit choose hFactor in both cases: when the rect is
      // relatively wider, hFactor is the smaller one and stay-inside picks it; otherwise hFactor
      // is the larger one and cover picks it. The result's width therefore matches the
      // container's.
      return (ScaleToFit(container, cRatio < eRatio));
    }
    public Rect2 ScaleToFitVertical(Rect2 container)
    {
      double cRatio = container.Width / container.Height;
      double eRatio = Width / Height;
      // Mirror image of ScaleToFitHorizontal: this argument always leads ScaleToFit to use
      // vFactor, so the heights match.
      return (ScaleToFit(container, cRatio > eRatio));
    }
    public Vector2 Center 
    {
	    get { 
				if (!m_isValid)
				{
					Vector2 l_return = new Vector2(false);
					 return l_return; 
				} 
				return ((m_v0 + m_v1) * 0.5);
			} 
    }
    /// <summary>
    /// Returns -1 when the second corner lies left of the first. Mirror and Expand use this value
    /// to restore orientation.
    /// </summary>
    public int HorizontalMirrorFactor
    { 
	    get { 
		    if (m_v1.X < m_v0.X) { 
			    return -1;
		    }
		    return 1;
	    }
 	} 

    public int VerticalMirrorFactor
    { 
	    get { 
		    if (m_v1.Y < m_v0.Y) { 
			    return -1;
		    }
		    return 1;
	    }
    } 

    public Rect2 MirrorHorizontal()
    {
      // Swaps only the x coordinates of the two corners. The covered area stays the same; only the
      // orientation flips.
      return new Rect2(new Vector2(m_v1.X, m_v0.Y), new Vector2(m_v0.X, m_v1.Y));
    }
     
    public Rect2 MirrorVertical()
    {
      return new Rect2(new Vector2(m_v0.X, m_v1.Y), new Vector2(m_v1.X, m_v0.Y));
    }

    public Rect2 UnMirror()
    {
      // Produces the min/max form, where m_v0 holds the smallest coordinates, so
      // HorizontalMirrorFactor and VerticalMirrorFactor of the result are both 1.
      return (new Rect2(new Vector2( System.Math.Min(m_v0.X, m_v1.X), System.Math.Min(m_v0.Y, m_v1.Y)), 
	    new Vector2(System.Math.Max(m_v0.X, m_v1.X), System.Math.Max(m_v0.Y, m_v1.Y))));
    }

    public Rect2 Mirror(int hMirror, int vMirror) 
    {
      Rect2 l_return = this;
      if (hMirror == -1)
      {
	      l_return = l_return.MirrorHorizontal();
      }
      if (vMirror == -1)
      {
	      l_return = l_return.MirrorVertical();
      }
      return l_return;
    }

    /// <summary>
    /// An invalid rectangle becomes a valid zero-size rectangle at v. Otherwise the orientation is
    /// recorded, the rectangle is normalised, grown to include v, and then re-mirrored, so a
    /// mirrored rectangle stays mirrored.
    /// </summary>
    public void Expand( Vector2 v)
    {
      if (!m_isValid)
      {
	      m_v0 = v;
	      m_v1 = v; 
	      m_isValid = true;
	      return;
      }
      int hMirror = HorizontalMirrorFactor;
      int vMirror = VerticalMirrorFactor;

      Set(UnMirror());
      m_v0[0] = System.Math.Min(m_v0[0], v[0]);
      m_v0[1] = System.Math.Min(m_v0[1], v[1]);
      m_v1[0] = System.Math.Max(m_v1[0], v[0]);
      m_v1[1] = System.Math.Max(m_v1[1], v[1]);
      Set(Mirror(hMirror,vMirror));
    }

    /// <summary>
    /// Copies only the corners and leaves m_isValid untouched.
    /// </summary>
    private void Set(Rect2 r)
    {
      m_v0 = r.m_v0;
      m_v1 = r.m_v1;
    }

    
    /// <summary>
    /// Tests the corners in the order P00, P01, P10, P11 using squared distances. On ties the
    /// earlier corner wins because the comparison is strict.
    /// </summary>
    public Vector2 GetMostDistantPointFrom( Vector2 p) 
    {
      double dist2max = (P00 - p).LengthSquared();
      Vector2 l_return = P00;

      double dist2curr = (P01 - p).LengthSquared();
      if (dist2curr > dist2max) { 
	      dist2max = dist2curr;
	      l_return = P01;
      }
      dist2curr = (P10 - p).LengthSquared();
      if (dist2curr > dist2max) { 
	      dist2max = dist2curr;
	      l_return = P10;
      }
      dist2curr = (P11 - p).LengthSquared();
      if (dist2curr > dist2max) { 
	      dist2max = dist2curr;
	      l_return = P11;
      }
      return l_return;
    }
    static public Rect2 Intersection( Rect2 s1, Rect2 s2) 
    {
      Rect2 l_return = new Rect2(false);

      if (!s1.IsValid || !s2.IsValid) {
	      return l_return;
      }

      Rect2 u1 = s1.UnMirror();
      Rect2 u2 = s2.UnMirror();
      
      // Separation tests are strict, so rectangles that only touch along an edge still intersect
      // and produce a zero-width or zero-height result.
      if ((u1.m_v0.X > u2.m_v1.X) || (u1.m_v0.Y > u2.m_v1.Y) ||
	      (u1.m_v1.X < u2.m_v0.X) || (u1.m_v1.Y < u2.m_v0.Y)) 
      {
	      return l_return;
      }
      l_return.m_v0.Y = System.Math.Max(u1.m_v0.Y, u2.m_v0.Y);
      l_return.m_v1.Y = System.Math.Min(u1.m_v1.Y, u2.m_v1.Y);
      l_return.m_v0.X = System.Math.Max(u1.m_v0.X, u2.m_v0.X);
      l_return.m_v1.X = System.Math.Min(u1.m_v1.X, u2.m_v1.X);
      // The overlap takes the orientation of s1, not s2.
      l_return = l_return.Mirror(s1.HorizontalMirrorFactor, s1.VerticalMirrorFactor); 
      l_return.m_isValid = true;
      return l_return;
    }

    /// <summary>
    /// One boundary step of Liang–Barsky clipping, for the inequality t·denom ≥ num. A positive
    /// denom gives an entry parameter that can raise tE, and a negative denom gives an exit
    /// parameter that can lower tL. A zero denom means the segment runs parallel to this boundary
    /// and is rejected only when num &gt; 0. The function returns false once the interval [tE, tL]
    /// becomes empty.
    /// </summary>
    static bool clipT( double denom, double num, ref double tE, ref double tL)
    {
	    if (denom > 0)
	    {
	      double t = num / denom;
	      if (t > tL)
	      {
	        return false; 
	      }
	      if (t > tE)
	      {
	        tE = t;
	      }
	    }
	    else 
	    {
	      if (denom < 0)
	      {
	        double t = num / denom;
	        if (t < tE)
	        {
	          return false; 
	        }
	        if (t < tL)
	        {
	          tL = t;
	        }
	      }
	      else 
	      {
	        if (num > 0)
	        {
	          return false; 
	        }
	      }
	    }
	    return true;
    }
    static public Line2 Intersection( Rect2 r, Line2 line)
{
//Line-RectangleIntersection

	double a = line[0][0];
	// The segment is parametrised as x = a + t·dx, y = c + t·dy with t in [0,1], so t = 0 is
	// line[0] and t = 1 is line[1].
	double b = line[1][0];
	double c = line[0][1];	
	double d = line[1][1];
    Rect2 rect = r.UnMirror();
	double xmin = rect[0][0];
	double xmax = rect[1][0];
	double ymin = rect[0][1];
	double ymax = rect[1][1];

    double dx = b - a;
	double dy = d - c;
	Line2 l_return = line;
	// A zero-length segment inside the rectangle is returned unchanged, keeping its own validity
	// flag.
	if (dx == 0 && dy == 0 && rect.Contains(line[0]))
	{
	  return l_return;
	}
	l_return.IsValid = false;

	double tE = 0.0, tL = 1.0;
	// The four calls clip against x ≥ xmin, x ≤ xmax, y ≥ ymin and y ≤ ymax. Example: segment
	// (-2,1)-(2,1) against (0,0)-(1,2) gives tE = 0.5 and tL = 0.75, so the result is (0,1)-(1,1).
	if (clipT( dx, xmin-a, ref tE, ref tL) &&
	  clipT(-dx, a-xmax, ref tE, ref tL) &&
	  clipT( dy, ymin-c, ref tE, ref tL) &&
	  clipT(-dy, c-ymax, ref tE, ref tL)) {
		l_return.IsValid = true;
	  // Endpoints are replaced only when clipping actually moved them, so endpoints already inside
	  // keep their exact input values.
	  if (tL < 1) {
		l_return[1] = new Vector2( a + tL * dx, c + tL * dy);
	  }
	  if (tE > 0) {
		l_return[0] = new Vector2( a + tE * dx, c + tE * dy);
	  }
	}
	return l_return;
}
    static public Line2 Intersection( Rect2 r, Straight2 straight)
    {
      // The line is approximated by the segment between parameters -1e6 and 1e6. Its actual length
      // therefore scales with the distance between the straight's two defining points.
      Line2 line = new Line2(straight.GetPoint(-1e6), straight.GetPoint(1e6));
      return Intersection(r, line);
    }

    /// <summary>
    /// Accepts bounds in either order, so it also clamps correctly against the corners of a
    /// mirrored rectangle.
    /// </summary>
    static double Clamp(double t, double t0, double t1)
    {
	    double tmin, tmax;

	    tmin = (t0 <= t1) ? t0 : t1;
	    tmax = (t0 <= t1) ? t1 : t0;

	    if (t < tmin) 
	      t = tmin;
	    if (t > tmax) 
	      t = tmax;
	    return t;
    }

    static public bool Intersects(Rect2 r, Vector2 center, double radiusX, double radiusY, 
      bool checkOnlyBorder)
    {
      // Moves the rectangle so the ellipse centre is at the origin, then stretches y by
      // radiusX/radiusY. This turns the ellipse x²/rx² + y²/ry² ≤ 1 into a circle of radius
      // radiusX.
      Vector2 topleft = r.P00 - center;
      Vector2 bottomright = r.P11 - center;
      double radioRatio = radiusX / radiusY;
      topleft.Y = topleft.Y * radioRatio;
      bottomright.Y = bottomright.Y * radioRatio;
      Rect2 scaled = new Rect2(topleft, bottomright);
      return Intersects(scaled, new Vector2(0.0, 0.0), radiusX, checkOnlyBorder);
    }

    static public bool Intersects(Rect2 r, Vector2 center, double radius, 
      bool checkOnlyBorder)
    {
      // computes the closest point and distance on the rectangle from the center point
    // (which may be visible or not)
      Vector2 cp = new Vector2(0.0, 0.0);
      // Clamping the centre to each axis range gives the rectangle point nearest to the centre. It
      // is the centre itself when the centre lies inside.
      cp.X = Clamp(center.X, r.P00.X, r.P11.X);
	    cp.Y = Clamp(center.Y, r.P00.Y, r.P11.Y);
	    Vector2 dist = center - cp;
	    double lsqClosest = dist.LengthSquared();
	    if (checkOnlyBorder) {
        double lsqDist;
	      Vector2 cpd = r.GetMostDistantPointFrom(center);
        Vector2 distuv2 = center - cpd;
        lsqDist = distuv2.LengthSquared();
	      // In border-only mode, the result is true only when the circle reaches the rectangle but
	      // does not enclose all four corners, so a rectangle lying entirely inside the circle
	      // returns false.
	      if (((lsqClosest <= radius * radius) && 
		    (lsqDist >= radius * radius))) 
		    { 
		      return true;
		    }
		    return false;
	    }
	    return lsqClosest <= radius * radius;
    }
    /// <summary>
    /// Reads the fields in the same order that Write emits them: first corner, second corner, then
    /// the flag.
    /// </summary>
    public void Read( Common.IStreamReader reader)
      {
        m_v0.Read(reader);
        m_v1.Read(reader);
        m_isValid = reader.ReadBool();
      }
    public void Write( Common.IStreamWriter writer)
      {
        m_v0.Write(writer);
        m_v1.Write(writer);
        writer.WriteBool(m_isValid);
      }
		public override string ToString()
		{
			return string.Format("({0},{1})-({2},{3}) ({4}*{5}) {6}", m_v0.X, m_v0.Y, m_v1.X, m_v1.Y, this.Width, this.Height, IsValid ? "valid" : "invalid");
		}
	}
  /// <summary>
  /// Only the two defining points and the flag are stored. Direction, normal form and the parameter
  /// t are all derived from them on demand.
  /// </summary>
  public struct Straight2
{
    Vector2 m_v0;
    Vector2 m_v1; 
    bool m_isValid;
    public Straight2( double x0,double y0, double x1, double y1)
    {
      m_v0 = new Vector2( x0,  y0); 
      m_v1 = new Vector2( x1,  y1); 
      // Validity depends only on the two points being distinct, because coincident points cannot
      // define a line.
      m_isValid = m_v0 != m_v1;
    }

    public Straight2( Vector2 v0, Vector2 v1)
    {
      m_v0 = v0; 
      m_v1 = v1; 
      m_isValid = m_v0 != m_v1;
    }
    public Straight2( double rho, double phi)
    {
      double cosphi = System.Math.Cos(phi);
      double sinphi = System.Math.Sin(phi);
      // Builds the line in normal form x·cosφ + y·sinφ = rho: the foot point lies at distance rho
      // in direction phi, and the second point is one unit along the perpendicular.
      m_v0 = new Vector2(cosphi, sinphi) * rho; 
      m_v1 = m_v0 + new Vector2(-sinphi, cosphi); 
      m_isValid = true;
    }
    // parametric constructor
    public Straight2( double a, double b, double c)
    {
      // The comments below hold when (a,b) is a unit vector; m_v0 then satisfies a·x + b·y + c =
      // 0.
      m_v0 = new Vector2(a,b) * -c; 
      // [m_v0,m_v1] vector is perpendicular to [m_v0,origin] vector
      // also it's distance to origin is |c|
      m_v1 = m_v0 + new Vector2(-b,a); 
      m_isValid = true;
    }
    public Straight2( bool valid)
    {
      m_v0 = new Vector2(0.0, 0.0); 
      m_v1 = new Vector2(0.0, 0.0); 
      m_isValid = false; 
    }
    public void Set( Vector2 v0, Vector2 v1)
    {
      m_v0 = v0; 
      m_v1 = v1; 
      m_isValid = m_v0 != m_v1;
    }
    public bool IsValid {
      get { 
        return m_isValid;  
      } 
      set { 
        m_isValid = value; 
      }  
    }
    public static Straight2 Invalid()
    {
      return new Straight2(false);
    }
    public Vector2 this[int i]
    {	get { 
	      if (i == 0) {
	        return m_v0;
	      }
	      if (i == 1) {
	        return m_v1;
	      } 
	      return Vector2.Invalid();
        }
      set {
        if (i == 0) {
          m_v0 = value;
        }
	      if (i == 1) {
	        m_v1 = value;
	      }
      }
	 }
    public static bool operator == (Straight2 line1, Straight2 line2 )
    {
	    return line1.m_v0 == line2.m_v0 && line1.m_v1 == line2.m_v1 && line1.m_isValid == line2.m_isValid;
    }
    public static bool operator != (Straight2 line1, Straight2 line2 )
    {
	    return !(line1 == line2);
    }

    public Vector2 GetDir()
    {
      return (m_v1 - m_v0).Normalized();
    }

    /// <summary>
    /// Divides along the axis with the larger extent to avoid a small or zero denominator. Example:
    /// with v0=(0,0), v1=(4,1) and p=(2,0.5), it uses x and gets t=0.5. The point p is not checked
    /// to lie on the line.
    /// </summary>
    public double GetT(Vector2 p) 
    {
      double t = 0.0;
      if (!p.IsValid || m_v0 == m_v1) 
      {
        return 0.0;
      }
      if (System.Math.Abs(m_v0[0] - m_v1[0]) > System.Math.Abs(m_v0[1] - m_v1[1])) 
      {
        t = (p[0] - m_v0[0]) / (m_v1[0] - m_v0[0]);
      } 
      else 
      {
        t = (p[1] - m_v0[1]) / (m_v1[1] - m_v0[1]);
      }
	    return t;
    }
    public bool IsHorizontal() 
    {
      return m_v0[1] == m_v1[1];
    }
    public bool IsVertical() 
    {
      return m_v0[0] == m_v1[0];
    }

    // assumes that when vertical, y0 < y1 and when horizontal, x1 < x0  
    // i.e.  a vertical is always oriented top down, 
    // and a horizontal is always oriented right left if we look from the bottom
    public void GetParameters(out double a, out double b, out double c)
    {
      // The normal (a,b) is the direction (m_v1 - m_v0) rotated by 90 degrees. Dividing by its
      // length makes it a unit normal, so a·x + b·y + c equals the signed distance from the line.
      a = -(m_v1[1] - m_v0[1]);
      b = m_v1[0] - m_v0[0];
      c = -(a * m_v0[0] + b * m_v0[1]);  
      double l = System.Math.Sqrt(a * a + b * b);
      a /= l;
      b /= l;
      c /= l;
    }
    public Vector2 GetPoint( double t)
    {
      return m_v0 + (m_v1 - m_v0) * t;
    }
    public double GetYFromX( double x)
    {
      double a,b,c;
      GetParameters(out a, out b, out c);
      if (b != 0) {
        // When b is 0 the line is vertical and double.MinValue is returned in place of a y value.
        // GetXFromY uses the same value for horizontal lines.
        return -(a * x + c) / b;
      }
      return  double.MinValue;
    }
    public double GetXFromY( double y)
    {
      double a,b,c;
      GetParameters(out a, out b, out c);
      if (a != 0) {
        return -(b * y + c) / a;
      }
      return  double.MinValue;
    }

    static public Vector2 Intersection( Straight2 s1, Straight2 s2)
    {
      double a1 = 0.0, b1 = 0.0, c1 = 0.0;
      double a2 = 0.0, b2 = 0.0, c2 = 0.0;
      s1.GetParameters(out a1, out b1, out c1);
      s2.GetParameters(out a2, out b2, out c2);
      // Solves the two normal-form equations with Cramer's rule. A zero determinant means the
      // lines are parallel or identical, and Vector2.Invalid() is returned.
      double d = a1*b2-b1*a2;
      if (d == 0)
      {
        return Vector2.Invalid();
      }
      return new Vector2( (b1*c2-c1*b2)/d, (c1*a2-a1*c2)/d);
    }
    public Straight2 GetParallel( double dist)
    {
      double a, b, c;
      GetParameters(out a, out b, out c);
      // Moving both points by dist along the unit normal gives a line whose points have signed
      // Distance equal to dist from this one.
      Vector2 vdist = new Vector2(a,b).Normalized() * dist;
      return new Straight2(m_v0 + vdist, m_v1 + vdist);
    }
    /// <summary>
    /// Compares the two argument lines only, using the same determinant as Intersection.
    /// </summary>
    public bool IsParallel( Straight2 s1, Straight2 s2)
    {
      double a1 = 0.0, b1 = 0.0, c1 = 0.0;
      double a2 = 0.0, b2 = 0.0, c2 = 0.0;
      s1.GetParameters(out a1, out b1, out c1);
      s2.GetParameters(out a2, out b2, out c2);
      double d = a1*b2-b1*a2;
      if (d == 0)
      {
        return true;
      }
        return false;
    }
    /// <summary>
    /// With unit normals, this cross term is the sine of the angle between the lines, and Cosinus
    /// returns the matching dot product. The signs depend on each line's point order.
    /// </summary>
    static public double Sinus( Straight2 s1, Straight2 s2)
    {
      double a1 = 0.0, b1 = 0.0, c1 = 0.0;
      double a2 = 0.0, b2 = 0.0, c2 = 0.0;
      s1.GetParameters(out a1, out b1, out c1);
      s2.GetParameters(out a2, out b2, out c2);
      return a1 * b2 - b1 * a2;
    }
    static public double Cosinus( Straight2 s1, Straight2 s2)
    {
      double a1 = 0.0, b1 = 0.0, c1 = 0.0;
      double a2 = 0.0, b2 = 0.0, c2 = 0.0;
      s1.GetParameters(out a1, out b1, out c1);
      s2.GetParameters(out a2, out b2, out c2);
      return a1 * a2 + b1 * b2;
    }

    /// <summary>
    /// Returns a signed value that is positive on the side the normal points to, so callers needing
    /// magnitude must take the absolute value.
    /// </summary>
    static public double Distance( Straight2 s, Vector2 v)
    {
      double a = 0.0, b = 0.0, c = 0.0;
      s.GetParameters(out a, out b, out c);
      return a * v[0] + b * v[1] + c;
    }
    // v is the absolute position
    public Vector2 Projection( Vector2 v)
    {
      double a = 0.0, b = 0.0, c = 0.0;
      GetParameters(out a, out b, out c);
      Vector2 n = new Vector2(a, b);
      // Subtracts the signed distance along the unit normal, leaving the foot of the perpendicular
      // on the line.
      Vector2 p = v - n * (v[0] * a + v[1] * b + c);
      return p;
    }
}
public struct Straight3 
{
    Vector3 m_v0;
    Vector3 m_v1; 
    bool m_isValid;
    public Straight3( Vector3 v0, Vector3 v1)
    {
      m_v0 = v0; 
      m_v1 = v1; 
      m_isValid = m_v0 != m_v1;
    }
    public Straight3( bool valid)
    {
      m_v0 = new Vector3(0.0, 0.0, 0.0); 
      m_v1 = new Vector3(0.0, 0.0, 0.0); 
      m_isValid = false; 
    }
    public bool IsValid {
      get { 
        return m_isValid;  
      } 
      set { 
        m_isValid = value; 
      }  
    }

    public static Straight3 Invalid()
    {
      return new Straight3(false);
    }
    public Vector3 this[int i]
    {	
      get { 
        if (i == 0) {
          return m_v0;
        }
        if (i == 1) {
          return m_v1;
        } 
        return Vector3.Invalid();
      } 
      set {
        if (i == 0) {
          m_v0 = value;
        }
        if (i == 1) {
          m_v1 = value;
        }
      }
    }
    public static bool operator == (Straight3 line1, Straight3 line2 )
    {
	    return line1.m_v0 == line2.m_v0 && line1.m_v1 == line2.m_v1 && line1.m_isValid == line2.m_isValid;
    }
    public static bool operator != (Straight3 line1, Straight3 line2 )
    {
	    return !(line1 == line2);
    }
    public Vector3 GetDir()
    {
      return (m_v1 - m_v0).Normalized();
    }

    public double GetT(Vector3 p) 
    {
      double t = 0.0;
      if (!p.IsValid || m_v0 == m_v1) 
      {
        return 0.0;
      }
      // Picks x if its extent exceeds y's; otherwise y if its extent exceeds z's; otherwise z.
      // Example: with v0=(0,0,0), v1=(1,2,3) and p=(0.5,1,1.5), it compares 1 against 2, then 2
      // against 3, and computes t from z as 1.5/3 = 0.5.
      if (System.Math.Abs(m_v0[0] - m_v1[0]) > System.Math.Abs(m_v0[1] - m_v1[1])) 
      {
        t = (p[0] - m_v0[0]) / (m_v1[0] - m_v0[0]);
      } 
      else if (System.Math.Abs(m_v0[1] - m_v1[1]) > System.Math.Abs(m_v0[2] - m_v1[2])) 
      {
        t = (p[1] - m_v0[1]) / (m_v1[1] - m_v0[1]);
      } 
      else 
      {
        t = (p[2] - m_v0[2]) / (m_v1[2] - m_v0[2]);
      }
	    return t;
    }

        public static double Distance( Straight3 s1, Straight3 s2)
        {
          Vector3 d2cross = new Vector3(s1.GetDir() * s2.GetDir()).Normalized();
          return d2cross ^ (s2[0] - s1[0]);
         }
        public static bool GetClosestPoints( Straight3 s1, Straight3 s2, 
          out Vector3 p1, out Vector3 p2)
        {
          double x0 = s1[0][0], y0 = s1[0][1], z0 = s1[0][2];
          double x2 = s2[0][0], y2 = s2[0][1], z2 = s2[0][2];
          Vector3 d1 = s1.GetDir();
          Vector3 d2 = s2.GetDir();
          double ax = d1[0], ay = d1[1], az = d1[2];
          double bx = d2[0], by = d2[1], bz = d2[2];
          double m = 0.0,  k = 0.0;

          // both parameters share the same denominator
          double d1d2 = ax * bx + ay * by + az * bz;
          // The directions are unit vectors, so d1d2 is the cosine between them and denom is the
          // squared sine. It is zero for parallel lines, and both outputs are then invalid.
          double denom = 1 - d1d2 * d1d2;
          if (denom == 0)
          {
            p1 = Vector3.Invalid();
            p2 = Vector3.Invalid();
            return false;
          }

          // m and k are the parameters at which the connecting segment is perpendicular to both
          // directions. Because the directions are normalised, they measure distance from each
          // line's first point.
          m = (d1d2 * ((x0 - x2) * bx + (y0 - y2) * by + (z0 - z2) * bz) - ((x0 - x2) * ax + (y0 - y2) * ay + (z0 - z2) * az)) / denom;

          k = (((x0 - x2) * bx + (y0 - y2) * by + (z0 - z2) * bz) - d1d2 * ((x0 - x2) * ax + (y0 - y2) * ay + (z0 - z2) * az)) / denom;

          p1 = s1[0] + d1 * m;
          p2 = s2[0] + d2 * k;
          return true;
	  }
	}
    public class Util
	{
		/// <summary>
		/// Linear remap: val1 = min1 maps to min2 and max1 maps to max2, and values outside the
		/// range extrapolate. Example: 5 in [0,10] maps to 50 in [0,100]. An empty source range
		/// returns min2.
		/// </summary>
		public static double Transform( double val1, 
			double min1, double max1, double min2, double max2)
		{
			if (max1 == min1) {
				return min2;
			}
			double t = (val1 - min1) / (max1 - min1);
				return min2 + (max2 - min2) * t;
            } 
			public static double Deg( double rad) 
			{
				return rad * 180.0 / System.Math.PI;
			}
					public static double Rad( double deg) 
					{
						return deg / 180.0 * System.Math.PI;
					}
	}
}
