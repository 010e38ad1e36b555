using System;

namespace VAST.Common
{
    /// <summary>
    /// Defines a Rational number.
    /// </summary>
    public class Rational
    {
        #region Constructor

        /// <summary>
        /// Creates a Rational, initical num = 0 den = 0.
        /// </summary>
        public Rational()
        {
        }

        /// <summary>
        /// Creates a Rational, with num specified, den = 1.
        /// </summary>
        /// <param name="num">Num to set.</param>
        public Rational(int num)
        {
            Num = num;
            Den = 1;
        }

        /// <summary>
        /// Creates a Rational with a given num and den. GCD is applied
        /// if both or positive, i.e. greater then 0.
        /// </summary>
        /// <param name="num">Num to set.</param>
        /// <param name="den">Den to set.</param>
        public Rational(int num, int den)
        {
            // Reduction only happens when both parts are positive; a negative or zero part keeps
            // the values as given, e.g. (-2, 4) stays -2/4.
            int gcd = 1;

            if (num > 0 && den > 0)
            {
                // Example: (30000, 1001) has GCD 1 and is kept; (60, 2) reduces to 30/1.
                gcd = GCD(num, den);
            }

            Num = num / gcd;
            Den = den / gcd;
        }

        /// <summary>
        /// Creates a Rational with a given num and den. GCD is applied
        /// if both or positive, i.e. greater then 0.
        /// </summary>
        /// <param name="num">Num to set.</param>
        /// <param name="den">Den to set.</param>
        public Rational(long num, long den)
        {
            long gcd = 1;

            if (num > 0 && den > 0)
            {
                gcd = GCD(num, den);
            }

            num /= gcd;
            den /= gcd;

            // Range is checked after reducing, so large longs such as (6000000000, 3000000000)
            // still fit as 2/1.
            if (num > Int32.MaxValue || num < Int32.MinValue)
                throw new OverflowException("Numerator and denominator must be within Int32 range after applying GCD");
            if (den > Int32.MaxValue || den < Int32.MinValue)
                throw new OverflowException("Numerator and denominator must be within Int32 range after applying GCD");

            Num = (int)num;
            Den = (int)den;
        }

        /// <summary>
        /// Creates a Rational from a floating point number.
        /// </summary>
        /// <param name="a">Value to convert into a Rational.</param>
        public Rational(double a)
        {
            // Zero and every negative input give 0/0, which IsNull reports as true.
            if (a < 0.00000001)
            {
                Num = 0;
                Den = 0;
            }
            else if (Math.Abs(a - (int)Math.Round(a)) < 0.01)
            {
                Num = (int)Math.Round(a);
                Den = 1;
            }
            else if (Math.Abs(a * 1001 - (int)Math.Round(a * 1001)) < 0.1)
            {
                Num = (int)Math.Round(a * 1001);
                Den = 1001;
            }
            else
            {
                int n = 1, iterations = 0;

                // Multiplies n by 10, at most 7 times, until n*a is close enough to an integer;
                // for 2.35 n stops at 100, giving 47/20.
                while (Math.Abs(n * a - (int)Math.Round(n * a)) >= 0.0000001 * n && ++iterations <= 7)
                {
                    n *= 10;
                }

                // n * a is assumed to fit in an int; a large input with a big n would overflow the
                // cast.
                int gcd = GCD((int)Math.Round(n * a), n);
                Num = (int)Math.Round(n * a) / gcd;
                Den = n / gcd;
            }            
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Num value.
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// Gets or sets the Den value.
        /// </summary>
        public int Den { get; set; }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Evaluate if the current Rational and right are equal
        /// given a precision.
        /// </summary>
        /// <param name="right">Rational to test agains this rational.</param>
        /// <param name="precision">Precision of the equality test.</param>
        /// <returns>True if precision requirements are satisfied, 
        /// otherwise false.</returns>
        public bool Equals(Rational right, double precision)
        {
            // Compares decimal values, so 2/4 and 1/2 match here though Equals(object) compares
            // fields.
            return Math.Abs(this.ToDouble() - right.ToDouble()) <= precision;
        }


        #region Object Overrides
        
        /// <summary>
        /// Indicates whether this instance of a given object.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if equal, other wise false.</returns>
        public override bool Equals(object obj)
        {
            Rational rat = obj as Rational;
            // Fields are compared directly, so unreduced forms such as -2/4 and -1/2 are not
            // equal.
            return !(rat is null) && (rat.Num == this.Num && rat.Den == this.Den);
        }

        /// <summary>
        /// Returns the hash code for a type.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return unchecked((Num * 397) ^ Den);
        }

        /// <summary>
        /// Returns a string representation of Num/Den.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return ToString("/");
        }

        /// <summary>
        /// Returns a string representation.
        /// </summary>
        /// <param name="delimiter">String delimiter.</param>
        /// <returns>String representation.</returns>
        public string ToString(string delimiter)
        {
            return string.Format("{0}{1}{2}", Num, delimiter, Den);
        }
        #endregion
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Indicates whether this instance of a given object.
        /// </summary>
        /// <param name="left">Left Object to compare to.</param>
        /// <param name="right">Right Object to compare to.</param>
        /// <returns>True if equal, other wise false.</returns>
        public static bool operator ==(Rational left, Rational right)
        {
            if (left is null && right is null)
                return true;
            else if (left is null || right is null)
                return false;
            else
                return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether this instance of a given object.
        /// </summary>
        /// <param name="left">Left Object to compare to.</param>
        /// <param name="right">Right Object to compare to.</param>
        /// <returns>True if not equal, other wise false.</returns>
        public static bool operator !=(Rational left, Rational right)
        {
            if (left is null && right is null)
                return false;
            else if (left is null || right is null)
                return true;
            else
                return !left.Equals(right);
        }

        /// <summary>
        /// Compute the product of two numbers, left * right.
        /// </summary>
        /// <param name="left">Left Rational m1.</param>
        /// <param name="right">Right Rational m2.</param>
        /// <returns>Rational containing product.</returns>
        public static Rational operator *(Rational left, Rational right)
        {
            // Products are computed in int and can overflow before they reach the constructor.
            return new Rational(
                left.Num * right.Num, 
                left.Den * right.Den);
        }

        /// <summary>
        /// Compute the quotient of two numbers, left / right.
        /// </summary>
        /// <param name="left">Left Rational m1.</param>
        /// <param name="right">Right Rational m2.</param>
        /// <returns>Rational containing quotient.</returns>
        public static Rational operator /(Rational left, Rational right)
        {
            return new Rational(
                left.Num * right.Den,
                left.Den * right.Num);
        }

        /// <summary>
        /// Compute the quotient of right = 1 / right.
        /// </summary>
        /// <param name="right">Right Rational m1.</param>
        /// <returns>Rational containing quotient.</returns>
        public static Rational operator !(Rational right)
        {
            // Swapping parts can put a negative sign in the denominator, and a zero numerator
            // makes the denominator zero.
            return new Rational(
                right.Den,
                right.Num);
        }

        /// <summary>
        /// Compute the greatest common divisor given two values.
        /// </summary>
        /// <param name="a">Value 1.</param>
        /// <param name="b">Value 1.</param>
        /// <returns>GCD.</returns>
        public static int GCD(int a, int b)
        {
            return (int)GCD((long)a, (long)b);
        }

        /// <summary>
        /// Compute the greatest common divisor given two values.
        /// </summary>
        /// <param name="a">Value 1.</param>
        /// <param name="b">Value 1.</param>
        /// <returns>GCD.</returns>
        public static long GCD(long a, long b)
        {
            // Euclid's algorithm; with b zero the result is a, so GCD(x, 0) is x.
            if (b == 0)
                return a;
            else
                return GCD(b, a % b);
        }

        /// <summary>
        /// Parse a string for a rational number. String must in 4/3 or 4:3 format. If both
        /// 4/3 and 4:3 are found, 4/3 will take precedence. If parsing fails to find an integer
        /// or integers Num/Den will be 0/0. If String is null or empty, then returns 0/0.
        /// </summary>
        /// <param name="value">String to parse.</param>
        /// <returns>Rational containing the result of the parsing.</returns>
        public static Rational Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new Rational();
            }

            // '/' is searched first, so "16:9/2" splits at the '/'.
            int index = value.IndexOf('/');
            if (index < 0)
                index = value.IndexOf(':');

            int num = 0;
            int den = 0;

            if (index < 0)
            {
                // Parse failures are swallowed and leave the part at 0, so "abc" gives 0/1 and
                // "4/x" gives 4/0.
                try { num = int.Parse(value); }
                catch {}

                den = 1;
            }
            else
            {
                try { num = int.Parse(value.Substring(0, index)); }
                catch {}

                try { den = int.Parse(value.Substring(index + 1)); }
                catch {}
            }

            return new Rational(num, den);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Indicates whether the Num or Den are equal to zero.
        /// </summary>
        /// <returns>True if Num == 0 or Den == 0, otherwise false.</returns>
        public bool IsNull()
        {
            return Num == 0 || Den == 0;
        }

        /// <summary>
        /// Clones the Rational.
        /// </summary>
        /// <returns>Cloned Rational.</returns>
        public Rational Clone()
        {
            return new Rational(Num, Den);
        }

        /// <summary>
        /// Returns the double representation of the Rational via a cast from
        /// Num to double and dividing be Den, as a floating point number.
        /// Caller prior to computer should always check the denominator.
        /// </summary>
        /// <returns>Floating point number.</returns>
        public double ToDouble()
        {
            // A zero denominator gives 0.0 instead of infinity or NaN, matching how IsNull treats
            // 0/0.
            if (Den != 0)
            {
                return (double)Num / (double)Den;
            }
            else
            {
                return 0.0;
            }
        }

        #endregion
    }
}
