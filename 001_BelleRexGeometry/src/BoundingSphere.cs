using System;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    [Serializable]
    public struct BoundingSphere
    {
        Point3d center;
        double radius;

        /// <summary>
        /// Gets or sets the center point.
        /// </summary>
        /// <value>The center point.</value>
        public Point3d CenterPoint
        {
            get { return center; }
            set { this.center = value; }
        }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>The radius.</value>
        public double Radius
        {
            get { return radius; }
            set { this.radius = value; }
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingSphere"/> class.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="radius">The radius.</param>
        public BoundingSphere(Point3d center, double radius)
        {
            this.center = center;
            this.radius = radius;
        }

        public static BoundingSphere Undefined = new BoundingSphere(Point3d.Undefined, double.NaN);

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingSphere"/> class.
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        public BoundingSphere(Point3d p1, Point3d p2)
        {
            this.center = p1.MidPoint(p2);
            this.radius = p1.Distance(p2) * 0.5;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingSphere"/> class.
        /// </summary>
        /// <param name="sphere">The sphere.</param>
        public BoundingSphere(BoundingSphere sphere) : this(sphere.center, sphere.radius) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingSphere"/> class.
        /// </summary>
        /// <param name="box">The box.</param>
        public BoundingSphere(BoundingBox3d box) : this(box.LowerLeftCorner, box.UpperRightCorner) { }
        #endregion

        #region Member Functions

        /// <summary>
        /// Determines whether this instance is undefined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is undefined; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUndefined()
        {
            bool r = double.IsNaN(radius) || center.IsNan();
            return r;
        }

        /// <summary>
        /// Determines whether this instance is nan.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is nan; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNan()
        {
            bool r = double.IsNaN(radius) || center.IsNan();
            return r;
        }

        /// <summary>
        /// Grows the specified amount.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void Grow(double amount)
        {
            // Any operation on an undefined sphere leaves it unchanged, so Undefined stays
            // undefined. A negative amount shrinks the radius with no floor at zero.
            if (this.IsUndefined() || double.IsNaN(amount))
                return;

            this.radius += amount;
        }

        /// <summary>
        /// Grows the specified p.
        /// </summary>
        /// <param name="p">The p.</param>
        public void Grow(Point3d p)
        {
            if (this.IsUndefined() || p.IsUndefined())
                return;

            double length = this.center.Distance(p);
            if (length > this.radius) this.radius = length;
        }

        /// <summary>
        /// Shrinks the specified amount.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void Shrink(double amount)
        {
            if (this.IsUndefined() || double.IsNaN(amount))
                return;

            this.radius -= amount;
            if (this.radius < 0) this.radius = 0;
        }

        /// <summary>
        /// Merges the specified sphere.
        /// </summary>
        /// <param name="sphere">The sphere.</param>
        public void Merge(BoundingSphere sphere)
        {
            if (this.IsUndefined() || sphere.IsUndefined())
                return;

            Vector3d sc = sphere.center - this.center;
            double sd = sc.Length();

            // This sphere already encloses the other sphere, so nothing changes.
            if (sphere.radius + sd <= this.radius)
                return;

            // The other sphere encloses this one, so its values are copied. When sd is 0 one of
            // these two tests always passes, which keeps the division below from ever using a zero
            // sd.
            if (this.radius + sd <= sphere.radius)
            {
                this.center = sphere.center;
                this.radius = sphere.radius;
                return;
            }

            // The result is the smallest sphere holding both spheres. For example, radii 1 and 1
            // with centres 4 apart give a new radius of 3, and the centre moves 2/4 of the way
            // along sc.
            double nRadius = (this.radius + sphere.radius + sd) * 0.5;
            double nOffset = (nRadius - this.radius) / sd;
            center += nOffset * sc;
            this.radius = nRadius;
        }

        /// <summary>
        /// Merges the specified p.
        /// </summary>
        /// <param name="p">The p.</param>
        public void Merge(Point3d p)
        {
            if (this.IsUndefined() || p.IsUndefined())
                return;

            Vector3d v = p - center;
            double nLength = v.Length();

            // The sphere grows only enough to reach the point. For example, radius 1 and a point
            // at distance 3 give an offset of 1, so the centre moves 1 toward the point and the
            // radius becomes 2.
            if (nLength > this.radius)
            {
                double nOffset = (nLength - this.radius) * 0.5;
                this.center += nOffset / nLength * v;
                this.radius += nOffset;
            }
        }

        public bool IsPointInside(Point3d p)
        {
            if (this.IsUndefined() || p.IsUndefined())
                return false;

            // Squared distances are compared, which avoids a square root. Points on the surface
            // count as inside.
            double rr = this.radius * this.radius;
            return this.center.DistanceSq(p) <= rr;
        }

        public bool IsOverlapping(BoundingSphere sphere)
        {
            if (this.IsUndefined() || sphere.IsUndefined())
                return false;

            double d = this.center.Distance(sphere.center);
            return d <= this.radius + sphere.radius;
        }

        /// <summary>
        /// Transforms the specified m.
        /// </summary>
        /// <param name="m">The m.</param>
        /// Ignoring perspective for this
        public void Transform(Matrix3d m)
        {
            if (this.IsUndefined())
                return;

            // The radius is scaled by the largest stretch of the three axes, which keeps the
            // sphere enclosing under non-uniform scale. The translation in m moves only the
            // centre.
            this.center = m * this.center;
            Vector3d v1 = m * new Vector3d(radius, 0, 0);
            Vector3d v2 = m * new Vector3d(0, radius, 0);
            Vector3d v3 = m * new Vector3d(0, 0, radius);

            double v1l = v1.LengthSq();
            double v2l = v2.LengthSq();
            double v3l = v3.LengthSq();

            double maxLen = v1l;
            if (v2l > maxLen) maxLen = v2l;
            if (v3l > maxLen) maxLen = v3l;

            radius = System.Math.Sqrt(maxLen);
        }

        #endregion
    }
}
