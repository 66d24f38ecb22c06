// Stands in for Microsoft.FSharp.Math.BigNum of the F# PowerPack (FSharp.PowerPack.dll), which no
// registry here serves: an exact rational number p/q on System.Numerics.BigInteger, kept normalised
// (q > 0, gcd(p, q) = 1). Only the members the geometry library calls are declared.
using System;
using System.Numerics;

namespace Microsoft.FSharp.Math
{
    public sealed class BigNum
    {
        readonly BigInteger n;
        readonly BigInteger d;

        BigNum(BigInteger numerator, BigInteger denominator)
        {
            if (denominator.IsZero)
                throw new DivideByZeroException();
            if (denominator.Sign < 0)
            {
                numerator = -numerator;
                denominator = -denominator;
            }
            BigInteger g = BigInteger.GreatestCommonDivisor(numerator, denominator);
            if (!g.IsOne)
            {
                numerator /= g;
                denominator /= g;
            }
            n = numerator;
            d = denominator;
        }

        public static BigNum Zero { get; } = new BigNum(BigInteger.Zero, BigInteger.One);
        public static BigNum One { get; } = new BigNum(BigInteger.One, BigInteger.One);

        public BigInteger Numerator { get { return n; } }
        public BigInteger Denominator { get { return d; } }

        public static BigNum FromInt(int x)
        {
            return new BigNum(x, BigInteger.One);
        }

        public static BigNum FromBigInt(BigInteger x)
        {
            return new BigNum(x, BigInteger.One);
        }

        public static int Sign(BigNum x)
        {
            return x.n.Sign;
        }

        public static BigNum Abs(BigNum x)
        {
            return x.n.Sign < 0 ? -x : x;
        }

        /// <summary>
        /// The nearest double. The quotient is first scaled to 62-63 significant bits (with a
        /// sticky bit for a non-zero remainder) and then by a power of two, so huge numerators or
        /// denominators do not overflow on the way.
        /// </summary>
        public static double ToDouble(BigNum x)
        {
            if (x.n.IsZero)
                return 0.0;
            BigInteger a = BigInteger.Abs(x.n);
            int shift = 62 - (BitLength(a) - BitLength(x.d));
            BigInteger num = shift > 0 ? a << shift : a;
            BigInteger den = shift < 0 ? x.d << -shift : x.d;
            BigInteger rem;
            BigInteger q = BigInteger.DivRem(num, den, out rem);
            long bits = (long)q;
            if (!rem.IsZero)
                bits |= 1;
            double result = ScaleByPowerOfTwo((double)bits, -shift);
            return x.n.Sign < 0 ? -result : result;
        }

        static int BitLength(BigInteger v)
        {
            byte[] bytes = v.ToByteArray();
            int top = bytes.Length - 1;
            while (top > 0 && bytes[top] == 0)
                top--;
            int len = top * 8;
            for (int b = bytes[top]; b != 0; b >>= 1)
                len++;
            return len;
        }

        static double ScaleByPowerOfTwo(double value, int exponent)
        {
            while (exponent > 1000)
            {
                value *= System.Math.Pow(2, 1000);
                exponent -= 1000;
                if (double.IsInfinity(value))
                    return value;
            }
            while (exponent < -1000)
            {
                value *= System.Math.Pow(2, -1000);
                exponent += 1000;
                if (value == 0.0)
                    return value;
            }
            return value * System.Math.Pow(2, exponent);
        }

        public static BigNum operator +(BigNum a, BigNum b)
        {
            return new BigNum(a.n * b.d + b.n * a.d, a.d * b.d);
        }

        public static BigNum operator -(BigNum a, BigNum b)
        {
            return new BigNum(a.n * b.d - b.n * a.d, a.d * b.d);
        }

        public static BigNum operator *(BigNum a, BigNum b)
        {
            return new BigNum(a.n * b.n, a.d * b.d);
        }

        public static BigNum operator /(BigNum a, BigNum b)
        {
            return new BigNum(a.n * b.d, a.d * b.n);
        }

        public static BigNum operator -(BigNum a)
        {
            return new BigNum(-a.n, a.d);
        }

        static int Compare(BigNum a, BigNum b)
        {
            return (a.n * b.d).CompareTo(b.n * a.d);
        }

        public static bool operator ==(BigNum a, BigNum b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.n == b.n && a.d == b.d;
        }

        public static bool operator !=(BigNum a, BigNum b)
        {
            return !(a == b);
        }

        public static bool operator <(BigNum a, BigNum b)
        {
            return Compare(a, b) < 0;
        }

        public static bool operator >(BigNum a, BigNum b)
        {
            return Compare(a, b) > 0;
        }

        public static bool operator <=(BigNum a, BigNum b)
        {
            return Compare(a, b) <= 0;
        }

        public static bool operator >=(BigNum a, BigNum b)
        {
            return Compare(a, b) >= 0;
        }

        public override bool Equals(object obj)
        {
            return this == obj as BigNum;
        }

        public override int GetHashCode()
        {
            return n.GetHashCode() ^ (d.GetHashCode() * 31);
        }

        /// <summary>"p" for integers, else "p/q" (PolyLineSeg2.ToString formats the coordinates).</summary>
        public override string ToString()
        {
            return d.IsOne ? n.ToString() : n.ToString() + "/" + d.ToString();
        }
    }
}
