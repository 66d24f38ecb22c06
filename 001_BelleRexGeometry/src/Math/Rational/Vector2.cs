using System;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.Rational
{
    public struct Vector2
    {
        public BigNum X { get; set; }
        public BigNum Y { get; set; }

        /**
          * @brief Constructor
          * 
          * @param x X-Component of the vector
          * @param y Y-Component of the vector
          */
        public Vector2(int x, int y)
            : this()
        {
            X = BigNum.FromInt(x);
            Y = BigNum.FromInt(y);
        }

        public Vector2(Vector2 v)
            : this(v.X, v.Y) { }

        /**
          * @brief Constructor
          * 
          * @param x X-Component of the vector
          * @param y Y-Component of the vector
          */
        public Vector2(BigNum x, BigNum y)
            : this()
        {
            // Each component is stored as its numerator divided by its denominator.
            X = BigNum.FromBigInt(x.Numerator) / BigNum.FromBigInt(x.Denominator);
            Y = BigNum.FromBigInt(y.Numerator) / BigNum.FromBigInt(y.Denominator);
        }

        public Vector2(Point2 p)
            : this(p.X, p.Y) { }

        public bool Degenerate()
        {
            return X == BigNum.Zero && Y == BigNum.Zero;
        }

        /// <summary>
        /// The exact squared length. No square root is taken, so the result stays rational.
        /// </summary>
        public BigNum LengthSq()
        {
            var lengthSq = X * X + Y * Y;
            return lengthSq;
        }

        /// <summary>
        /// Rotates by +90 degrees in place. On a struct this changes only the copy it is called on,
        /// so a value read from a property or collection stays unchanged.
        /// </summary>
        public void MakeOrthogonalCCW()
        {
            var tmp = X;
            X = -Y;
            Y = tmp;
        }

        /// <summary>
        /// Rotates by -90 degrees in place, with the same copy rule as MakeOrthogonalCCW.
        /// </summary>
        public void MakeOrthogonalCW()
        {
            var tmp = X;
            X = Y;
            Y = -tmp;
        }

        /// <summary>
        /// Dot product, not componentwise product. It is zero exactly when the vectors are
        /// orthogonal or one is degenerate.
        /// </summary>
        public static BigNum operator *(Vector2 lhs, Vector2 rhs)
        {
            var dot = lhs.X * rhs.X + lhs.Y * rhs.Y;
            return dot;
        }

        /**
          * @brief Vector sum
          * 
          * @param lhs
          * @param rhs
          * 
          * @returns
          */
        public static Vector2 operator +(Vector2 lhs, Vector2 rhs)
        {
            return new Vector2(lhs.X + rhs.X, lhs.Y + rhs.Y);
        }

        /**
          * @brief Vector difference
          * 
          * @param lhs
          * @param rhs
          * 
          * @returns
          */
        public static Vector2 operator -(Vector2 lhs, Vector2 rhs)
        {
            return new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
        }

        public static Vector2 operator -(Vector2 v)
        {
            return new Vector2(-v.X, -v.Y);
        }
    }
}
