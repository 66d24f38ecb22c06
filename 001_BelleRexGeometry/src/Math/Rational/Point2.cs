/*
 * Holds a point as two BigNum rationals so arithmetic on it is exact; the double constructor
 * rounds each coordinate and converts the rounded double to its exact rational value, and GetX and
 * GetY convert back.
 */
using System;
using System.Numerics;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.Rational
{
    /// <summary>
    /// Point with exact rational coordinates; == compares the values exactly.
    /// </summary>
    public struct Point2
    {
        public BigNum X { get; set; }
        public BigNum Y { get; set; }

        public static Point2 Origin { get { return new Point2(BigNum.Zero, BigNum.Zero); } }

        public Point2(BigNum x, BigNum y)
            : this()
        {
            X = x;
            Y = y;
        }

        public Point2(Vector2 v)
            : this(v.X, v.Y) { }

        /// <summary>
        /// Rounds each coordinate to the given number of decimals and takes the rounded double
        /// exactly, bit for bit.
        /// </summary>
        public Point2(double x, double y, int decimals)
            : this(FromDouble(System.Math.Round(x, decimals)), FromDouble(System.Math.Round(y, decimals))) { }

        /// <summary>
        /// Decodes the IEEE 754 double: 11 exponent bits and 52 fraction bits, plus a hidden
        /// leading 1 for normal numbers, while subnormals (exponent 0) use exponent 1 without it.
        /// Subtracting 1075 (the bias 1023 plus the 52 fraction bits) makes the value mantissa
        /// times 2 to that power: 0.5 has exponent 1022 and mantissa 2^52, which gives 2^52 / 2^53
        /// = 1/2.
        /// </summary>
        static BigNum FromDouble(double value)
        {
            long bits = BitConverter.DoubleToInt64Bits(value);
            int exponent = (int)((bits >> 52) & 0x7FF);
            long mantissa = bits & 0xFFFFFFFFFFFFFL;
            if (exponent == 0)
                exponent = 1;
            else
                mantissa |= 1L << 52;
            exponent -= 1075;

            BigNum result = BigNum.FromBigInt(mantissa);
            if (exponent > 0)
                result = result * BigNum.FromBigInt(BigInteger.Pow(2, exponent));
            else if (exponent < 0)
                result = result / BigNum.FromBigInt(BigInteger.Pow(2, -exponent));
            // The sign is the top bit, so a negative long means a negative double.
            return bits < 0 ? -result : result;
        }

        public double GetX()
        {
            // May lose precision when the rational has no exact double form.
            return BigNum.ToDouble(X);
        }

        public double GetY()
        {
            return BigNum.ToDouble(Y);
        }

        public BigNum DistanceSq(Point2 p)
        {
            var dx = X - p.X;
            var dy = Y - p.Y;
            // Stays squared because taking a square root would leave the rationals.
            return dx * dx + dy * dy;
        }

        public static bool operator ==(Point2 lhs, Point2 rhs)
        {
            return lhs.X == rhs.X && lhs.Y == rhs.Y;
        }

        public static bool operator !=(Point2 lhs, Point2 rhs)
        {
            return !(lhs == rhs);
        }

        // vector instead of point returned for the consistence consideration
        public static Vector2 operator -(Point2 lhs, Point2 rhs)
        {
            return new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
        }
    }
}
