using System;

namespace Renmevik.Math
{
    /// <summary>
    /// A point or direction in the plane. A vector built with <c>new Vector2(false)</c> or
    /// <see cref="Invalid"/> is invalid; arithmetic on valid vectors gives valid vectors.
    /// </summary>
    public struct Vector2
    {
        double m_x;
        double m_y;
        bool m_isInvalid;

        public Vector2(double x, double y)
        {
            m_x = x;
            m_y = y;
            m_isInvalid = false;
        }
        public Vector2(Vector2 v)
        {
            m_x = v.m_x;
            m_y = v.m_y;
            m_isInvalid = v.m_isInvalid;
        }
        public Vector2(bool valid)
        {
            m_x = 0.0;
            m_y = 0.0;
            m_isInvalid = !valid;
        }
        public static Vector2 Invalid()
        {
            return new Vector2(false);
        }
        public bool IsValid
        {
            get { return !m_isInvalid; }
            set { m_isInvalid = !value; }
        }
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }
        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }
        /// <summary>
        /// 0 is X, 1 is Y; any other index reads as 0 and is ignored on set.
        /// </summary>
        public double this[int i]
        {
            get
            {
                if (i == 0) return m_x;
                if (i == 1) return m_y;
                return 0.0;
            }
            set
            {
                if (i == 0) m_x = value;
                if (i == 1) m_y = value;
            }
        }
        public double Length()
        {
            return System.Math.Sqrt(LengthSquared());
        }
        public double LengthSquared()
        {
            return m_x * m_x + m_y * m_y;
        }
        /// <summary>
        /// The unit vector of the same direction; a zero vector stays zero.
        /// </summary>
        public Vector2 Normalized()
        {
            double l = Length();
            if (l == 0.0)
            {
                return this;
            }
            return new Vector2(m_x / l, m_y / l);
        }
        /// <summary>
        /// The vector with X scaled by sx and Y by sy.
        /// </summary>
        public Vector2 Scale(double sx, double sy)
        {
            return new Vector2(m_x * sx, m_y * sy);
        }
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.m_x + b.m_x, a.m_y + b.m_y);
        }
        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.m_x - b.m_x, a.m_y - b.m_y);
        }
        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.m_x, -a.m_y);
        }
        public static Vector2 operator *(Vector2 a, double f)
        {
            return new Vector2(a.m_x * f, a.m_y * f);
        }
        /// <summary>
        /// Exact comparison, validity included.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.m_x == b.m_x && a.m_y == b.m_y && a.m_isInvalid == b.m_isInvalid;
        }
        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(m_x, m_y, m_isInvalid);
        }
        /// <summary>
        /// The field order must match Write: x, y, then the flag.
        /// </summary>
        public void Read(Common.IStreamReader reader)
        {
            m_x = reader.ReadDouble();
            m_y = reader.ReadDouble();
            m_isInvalid = !reader.ReadBool();
        }
        public void Write(Common.IStreamWriter writer)
        {
            writer.WriteDouble(m_x);
            writer.WriteDouble(m_y);
            writer.WriteBool(IsValid);
        }
        public override string ToString()
        {
            return string.Format("({0},{1})", m_x, m_y);
        }
    }
}
