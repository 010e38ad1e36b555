using System;

namespace Renmevik.Math
{
    /// <summary>
    /// A 3x3 matrix of a plane transform, for row vectors: a point p maps to p * M, the
    /// translation stands in row 2, and A * B applies A first, then B.
    /// </summary>
    public struct Matrix3
    {
        double[,] m_m;

        Matrix3(double[,] m)
        {
            m_m = m;
        }
        public static Matrix3 Identity()
        {
            return new Matrix3(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } });
        }
        /// <summary>
        /// A matrix with no elements; it is not valid and equals only another invalid one.
        /// </summary>
        public static Matrix3 Invalid()
        {
            return new Matrix3(null);
        }
        public bool IsValid
        {
            get { return m_m != null; }
        }
        public static Matrix3 Translate(Vector2 d)
        {
            Matrix3 l_return = Identity();
            l_return.m_m[2, 0] = d.X;
            l_return.m_m[2, 1] = d.Y;
            return l_return;
        }
        public static Matrix3 Scale(double sx, double sy)
        {
            Matrix3 l_return = Identity();
            l_return.m_m[0, 0] = sx;
            l_return.m_m[1, 1] = sy;
            return l_return;
        }
        public double this[int row, int column]
        {
            get { return m_m[row, column]; }
        }
        /// <summary>
        /// The point p transformed by m (row vector times matrix); invalid if either is.
        /// </summary>
        public static Vector2 operator *(Vector2 p, Matrix3 m)
        {
            if (!m.IsValid || !p.IsValid)
            {
                return Vector2.Invalid();
            }
            double x = p.X * m.m_m[0, 0] + p.Y * m.m_m[1, 0] + m.m_m[2, 0];
            double y = p.X * m.m_m[0, 1] + p.Y * m.m_m[1, 1] + m.m_m[2, 1];
            double w = p.X * m.m_m[0, 2] + p.Y * m.m_m[1, 2] + m.m_m[2, 2];
            return new Vector2(x / w, y / w);
        }
        public static Matrix3 operator *(Matrix3 a, Matrix3 b)
        {
            if (!a.IsValid || !b.IsValid)
            {
                return Invalid();
            }
            double[,] m = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    m[r, c] = a.m_m[r, 0] * b.m_m[0, c] + a.m_m[r, 1] * b.m_m[1, c] + a.m_m[r, 2] * b.m_m[2, c];
                }
            }
            return new Matrix3(m);
        }
        /// <summary>
        /// Exact element-wise comparison.
        /// </summary>
        public static bool operator ==(Matrix3 a, Matrix3 b)
        {
            if (!a.IsValid || !b.IsValid)
            {
                return a.IsValid == b.IsValid;
            }
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (a.m_m[r, c] != b.m_m[r, c]) return false;
                }
            }
            return true;
        }
        public static bool operator !=(Matrix3 a, Matrix3 b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            return obj is Matrix3 && this == (Matrix3)obj;
        }
        public override int GetHashCode()
        {
            return IsValid ? HashCode.Combine(m_m[0, 0], m_m[1, 1], m_m[2, 0], m_m[2, 1]) : 0;
        }
    }
}
