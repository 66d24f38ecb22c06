/*
 * Implements closed-interval arithmetic on doubles. The constructors reorder their arguments so
 * that low <= high. Binary arithmetic and Radius push each computed bound outward by
 * UnitInLastPlace.GetULP of that bound, so rounding in the operation stays inside the result.
 * Division, intersection and union return null when their result is undefined. Only one interval
 * lying wholly below the other satisfies < or >.
 */
using System;

namespace BelleRex.Geometry.Math {
    
    public struct Interval {
        public static Interval Zero = new Interval(0.0);

        private double low;
        public double Low {
            get { return this.low; }
            // The setters do not reorder the bounds. Setting Low above High leaves an inverted
            // interval, for which InRange returns false for every value.
            set { this.low = value; }
        }

        private double high;
        public double High {
            get { return this.high; }
            set { this.high = value; }
        }  
        
        public double Width {
            get { return this.high - this.low; }
        }

        public double Middle {
            get { return (this.low + this.high) * 0.5; }
        }

        /// <summary>
        /// Returns the distance from Middle to the farther bound, with each side pushed outward by
        /// GetULP. For [1,3], Middle is 2, and the radius is 1 plus the widening of the high side.
        /// </summary>
        public double Radius {
            get {
                var middle     = this.Middle;
                var lowRadius  = this.low  - middle; lowRadius  -= UnitInLastPlace.GetULP(lowRadius);
                var highRadius = this.high - middle; highRadius += UnitInLastPlace.GetULP(highRadius);
                // The larger magnitude of the two sides is taken so that the Middle plus or minus
                // the radius covers both bounds, even when Middle rounds toward one of them.
                return System.Math.Abs(lowRadius) > highRadius
                    ? System.Math.Abs(lowRadius)
                    : highRadius;
            }
        }
        
        /// <summary>
        /// Arguments may be given in either order. For example, (5, 2) is stored as [2,5].
        /// </summary>
        public Interval(double low, double high) {
            this.low  = low;
            this.high = high;
            if (high < low) {
                this.low  = high;
                this.high = low;
            }
        }

        public Interval(double u)
        { this.low  = u; this.high = u; }
        public Interval(Interval other)
        { this.low = other.low; this.high = other.high; }

        /// <summary>
        /// Returns the largest magnitude in the interval, not the smallest. For [-4,3] it returns
        /// 4.
        /// </summary>
        public double Abs() {
            var absValue = System.Math.Max(System.Math.Abs(this.low), System.Math.Abs(this.high));
            return absValue;
        }

        public bool AroundZero() {
            return low <= 0.0 && high >= 0.0;
        }

        public bool InRange(double u) {
            return low <= u && u <= high;
        }

        /// <summary>
        /// Tests containment: both bounds of the argument must lie inside this interval.
        /// </summary>
        public bool InRange(Interval interval) {
            var  u = this.InRange(interval.Low) && this.InRange(interval.High);
            return u;
        }

        /// <summary>
        /// Bounds that only touch still intersect. For example, [0,1] and [1,2] give [1,1].
        /// </summary>
        public static Interval? Intersects(Interval lhs, Interval rhs) {
            Interval? interval = null;
            if(!(lhs.low > rhs.high || rhs.low > lhs.high)){
                var low  = System.Math.Max(lhs.low, rhs.low);
                var high = System.Math.Min(lhs.high, rhs.high);
                interval = new Interval(low, high);
            }
            return interval;
        }

        public static bool HasIntersection(Interval lhs, Interval rhs) {
            var intersects = true;
            if(lhs.low > rhs.high || rhs.low > lhs.high){
                intersects = false;
            }
            return intersects;
        }
        
        /// <summary>
        /// A union is produced only when the intervals overlap or touch. Disjoint inputs give null
        /// rather than a span that would also cover the gap between them.
        /// </summary>
        public static Interval? Union(Interval lhs, Interval rhs) {
            Interval? interval = null;
            if(HasIntersection(lhs, rhs)){
                var low  = System.Math.Min(lhs.low,  rhs.low);
                var high = System.Math.Max(lhs.high, rhs.high);
                interval = new Interval(low, high);
            }
            return interval;
        }
        
        public static Interval operator+(Interval lhs, Interval rhs) {
            var low  = lhs.low  + rhs.low;
            var high = lhs.high + rhs.high;
            low  -= UnitInLastPlace.GetULP(low);
            high += UnitInLastPlace.GetULP(high);
            return new Interval(low, high);
        }

        public static Interval operator-(Interval lhs, Interval rhs) {
            // The result's low pairs this low with the other's high. For example, [1,2] - [0,1]
            // gives [0,2] before widening.
            var low  = lhs.low  - rhs.high;
            var high = lhs.high - rhs.low;
            low  -= UnitInLastPlace.GetULP(low);
            high += UnitInLastPlace.GetULP(high);
            return new Interval(low, high);
        }
        
        /// <summary>
        /// Negation is exact in floating point, so no widening is applied here.
        /// </summary>
        public static Interval operator-(Interval i) {
            return new Interval(-i.high, -i.low);
        }
        
        /// <summary>
        /// Taking the minimum and maximum of all four corner products covers every sign
        /// combination. For example, [-2,3] * [4,5] gives products -8, -10, 12 and 15, which yield
        /// [-10,15].
        /// </summary>
        public static Interval operator*(Interval lhs, Interval rhs) {
            var uu0 = lhs.low  * rhs.low;
            var uu1 = lhs.low  * rhs.high;
            var uu2 = lhs.high * rhs.low;
            var uu3 = lhs.high * rhs.high;
            var low  = System.Math.Min(uu0, System.Math.Min(uu1, System.Math.Min(uu2, uu3)));
            var high = System.Math.Max(uu0, System.Math.Max(uu1, System.Math.Max(uu2, uu3)));
            low  -= UnitInLastPlace.GetULP(low);
            high += UnitInLastPlace.GetULP(high);
            return new Interval(low, high);
        }

        public static Interval? operator/(Interval lhs, Interval rhs) {
            Interval? interval = null;
            // Returns null when the divisor holds zero.
            if(!rhs.AroundZero()){
                // The divisor lies strictly on one side of zero here. That makes each quotient
                // finite for finite inputs, and the same corner rule as multiplication then
                // applies.
                var uu0 = lhs.low  / rhs.low;
                var uu1 = lhs.low  / rhs.high;
                var uu2 = lhs.high / rhs.low;
                var uu3 = lhs.high / rhs.high;
                var low  = System.Math.Min(uu0, System.Math.Min(uu1, System.Math.Min(uu2, uu3)));
                var high = System.Math.Max(uu0, System.Math.Max(uu1, System.Math.Max(uu2, uu3)));
                low  -= UnitInLastPlace.GetULP(low);
                high += UnitInLastPlace.GetULP(high);
                interval = new Interval(low, high);
            }
            return interval;
        }
                  
        /// <summary>
        /// Overlapping intervals are neither &lt; nor &gt;, and they need not be == either.
        /// </summary>
        public static bool operator<(Interval lhs, Interval rhs) {
            return lhs.high < rhs.low;
        }
        
        public static bool operator>(Interval lhs, Interval rhs) {
            return lhs.low > rhs.high;
        }
        
        /// <summary>
        /// Compares bounds exactly, with no tolerance.
        /// </summary>
        public static bool operator==(Interval lhs, Interval rhs) {
            return lhs.low == rhs.low && lhs.high == rhs.high;
        }

        public static bool operator!=(Interval lhs, Interval rhs) {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj) {
            if(obj is Interval) {
                var other = (Interval)obj;
                return this == other;
            }
            return false;
        }

        public override int GetHashCode() {
            // Equal intervals have identical bounds, so mixing in Width keeps equal values hashing
            // alike.
            var hash = this.low.GetHashCode() ^ this.high.GetHashCode();
            hash ^= this.Width.GetHashCode();
            return hash;
        }
        
        public override string ToString() {
            var text = string.Format("[{0},{1}]", this.low, this.high);
            return text;
        }
    
    }

}
