/*
 * Represents an axis-aligned 2D rectangle with float min and max bounds, built either from four
 * explicit bounds or from two corner points given in any order. A _Defined flag records whether
 * all four bounds are numbers. The point constructor sets NaN bounds and leaves the flag false
 * when either point is undefined. Overlap and containment tests compare the bounds directly, and
 * the corner, center and 3D-box views are derived from them.
 */
using System;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    public class BoundingBox2d
    {
        protected  bool _Defined;
        protected float _XMax = float.NaN; // maximum point;
        protected float _YMax = float.NaN; // maximum point;
        protected float _XMin = float.NaN; // minimum point;
        protected float _YMin = float.NaN; // minimum point;

        public BoundingBox2d(float xMax, float yMax, float xMin, float yMin)
        {
            _XMax = xMax;
            _YMax = yMax;
            _XMin = xMin;
            _YMin = yMin;
            // True only when none of the four bounds is NaN; whether each min lies below its max
            // is not checked.
            _Defined = !double.IsNaN(_XMax) && !double.IsNaN(_YMax) && !double.IsNaN(_XMin) && !double.IsNaN(_YMin);
        }

        public BoundingBox2d(Point3d p1, Point3d p2)
        {
            if (p1.IsUndefined() || p2.IsUndefined())
            {
                _XMax = float.NaN;
                _YMax = float.NaN;
                _XMin = float.NaN;
                _YMin = float.NaN;
                _Defined = false;
                return;
            }

            // Taking the per-axis max and min lets the corners arrive in any order: p1=(5,1) and
            // p2=(2,4) give X 2..5 and Y 1..4. The values are narrowed to float.
            _XMax = (float)System.Math.Max(p1.X, p2.X);
            _YMax = (float)System.Math.Max(p1.Y, p2.Y);
            _XMin = (float)System.Math.Min(p1.X, p2.X);
            _YMin = (float)System.Math.Min(p1.Y, p2.Y);
            _Defined = true;
        }

        public float SizeX
        {
            get { return _XMax - _XMin; }
        }

        public float SizeY
        {
            get { return _YMax - _YMin; }
        }

        public Point3d LowerLeftCorner
        {
            get { return new Point3d(_XMin, _YMin); }
        }

        public Point3d UpperRightCorner
        {
            get { return new Point3d(_XMax, _YMax); }
        }

        public Point3d CenterPoint
        {
            get { return new Point3d((_XMax + _XMin) * 0.5, (_YMax + _YMin) * 0.5);}
        }

        /// <summary>
        /// The comparisons are strict, so boxes that only touch count as overlapping: an _XMin of 2
        /// against a searchArea _XMax of 2 is not rejected.
        /// </summary>
        public bool IsOverlapping(BoundingBox2d searchArea)
        {
            if (!_Defined)					// no dimendions or not NaN
                return false;

            if (_XMin > searchArea._XMax || _XMax < searchArea._XMin ||
                _YMin > searchArea._YMax || _YMax < searchArea._YMin)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Edges are included, so two equal boxes are each inside the other.
        /// </summary>
        public bool IsInside(BoundingBox2d searchArea)
        {
            if (searchArea._XMin <= _XMin && searchArea._XMax >= _XMax &&
                searchArea._YMin <= _YMin && searchArea._YMax >= _YMax)
                return true;
            else
                return false;
        }
        public bool IsPointInside(Point3d p)
        {
            if (_XMax == float.NaN ||
                _YMax == float.NaN ||
                _XMin == float.NaN ||
                _YMin == float.NaN ||
                p.IsUndefined())
                return false;

            // The bounds are inclusive, so a point lying on an edge counts as inside.
            if (p.X >= _XMin && p.Y >= _YMin && p.X <= _XMax && p.Y <= _YMax)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Built from the two 2D corners given by LowerLeftCorner and UpperRightCorner.
        /// </summary>
        public BoundingBox3d AsBoundingBox3d
        {
            get { return new BoundingBox3d(LowerLeftCorner, UpperRightCorner); }
        }
    }
}
