using BelleRex.Geometry.Math;

namespace UnitInLastPlace
{
    /// <summary>
    /// This is the interval counterpart of the rational Vector2. Each result encloses the true
    /// value despite floating-point rounding, so a sign test on it can be inconclusive.
    /// </summary>
    public class Vector2
    {
        public Interval X { get; set; }
        public Interval Y { get; set; }

        /**
          * @brief Constructor
          * 
          * @param x X-Component of the vector
          * @param y Y-Component of the vector
          */
        public Vector2(double x, double y)
        {
            // Each coordinate becomes an interval built from the single double.
            X = new Interval(x);
            Y = new Interval(y);
        }

        /**
          * @brief Constructor
          * 
          * @param x X-Component of the vector
          * @param y Y-Component of the vector
          */
        public Vector2(Interval x, Interval y)
        {
            X = x;
            Y = y;
        }

        public Vector2(Vector2 v)
        {
            X = v.X;
            Y = v.Y;
        }

        public Interval LengthSq()
        {
            // Computed with X * X and not as a square, so both factors are the same interval.
            var lengthSq = X * X + Y * Y;
            return lengthSq;
        }

        public Interval Dot(Vector2 v)
        {
            var dot = X * v.X + Y * v.Y;
            return dot;
        }

        public Interval Cross(Vector2 v)
        {
            var det = X * v.Y - Y * v.X;
            return det;
        }

        /// <summary>
        /// The same as Dot.
        /// </summary>
        public static Interval operator *(Vector2 lhs, Vector2 rhs)
        {
            var dot = lhs.X * rhs.X + lhs.Y * rhs.Y;
            return dot;
        }

        /// <summary>
        /// Cross product, the same as Cross. An interval straddling zero means the orientation is
        /// undecided and needs the exact rational test.
        /// </summary>
        public static Interval operator ^(Vector2 lhs, Vector2 rhs)
        {
            var det = lhs.X * rhs.Y - lhs.Y * rhs.X;
            return det;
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
