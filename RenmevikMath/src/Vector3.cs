using System;

namespace Renmevik.Math
{
    /// <summary>
    /// A point or direction in space. <c>*</c> between two vectors is the cross product and
    /// <c>^</c> the dot product.
    /// </summary>
    public struct Vector3
    {
        double m_x;
        double m_y;
        double m_z;
        bool m_isInvalid;

        public Vector3(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
            m_isInvalid = false;
        }
        public Vector3(Vector3 v)
        {
            this = v;
        }
        public Vector3(bool valid)
        {
            m_x = m_y = m_z = 0.0;
            m_isInvalid = !valid;
        }
        public static Vector3 Invalid()
        {
            return new Vector3(false);
        }
        public bool IsValid
        {
            get { return !m_isInvalid; }
            set { m_isInvalid = !value; }
        }
        /// <summary>
        /// 0 is X, 1 is Y, 2 is Z; any other index reads as 0 and is ignored on set.
        /// </summary>
        public double this[int i]
        {
            get
            {
                if (i == 0) return m_x;
                if (i == 1) return m_y;
                if (i == 2) return m_z;
                return 0.0;
            }
            set
            {
                if (i == 0) m_x = value;
                if (i == 1) m_y = value;
                if (i == 2) m_z = value;
            }
        }
        public double Length()
        {
            return System.Math.Sqrt(this ^ this);
        }
        /// <summary>
        /// The unit vector of the same direction; a zero vector stays zero.
        /// </summary>
        public Vector3 Normalized()
        {
            double l = Length();
            if (l == 0.0)
            {
                return this;
            }
            return new Vector3(m_x / l, m_y / l, m_z / l);
        }
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z);
        }
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z);
        }
        public static Vector3 operator *(Vector3 a, double f)
        {
            return new Vector3(a.m_x * f, a.m_y * f, a.m_z * f);
        }
        /// <summary>
        /// The cross product.
        /// </summary>
        public static Vector3 operator *(Vector3 a, Vector3 b)
        {
            return new Vector3(a.m_y * b.m_z - a.m_z * b.m_y,
                               a.m_z * b.m_x - a.m_x * b.m_z,
                               a.m_x * b.m_y - a.m_y * b.m_x);
        }
        /// <summary>
        /// The dot product.
        /// </summary>
        public static double operator ^(Vector3 a, Vector3 b)
        {
            return a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z;
        }
        /// <summary>
        /// Exact comparison, validity included.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z && a.m_isInvalid == b.m_isInvalid;
        }
        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(m_x, m_y, m_z, m_isInvalid);
        }
    }
}
