/*
 * Holds a searchable value for the quadtree: either a single 2D location or a list of 2D points,
 * plus the caller's reference objects. The search structure splits multi-point values into child
 * QuadValues, one per point, each linked back to its parent through QuadReference and sharing its
 * references. DistanceTo and GetClosestPoint measure squared planar distance to a reference point
 * and record the nearest stored point in ClosestPoint. That property reflects whichever of the two
 * was called last.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Search.BruteForce;

namespace BelleRex.Geometry.Operation.Search.Quadtree
{
    public class QuadValue
    {
        private List<object> _References = new List<object>();
        /// <summary>
        /// Only X and Y are kept, so Z from an incoming Point3d is dropped.
        /// </summary>
        private Point2d _Point;
        private List<Point2d> _Points = new List<Point2d>();
        private bool _Undefined;
        private QuadValue _QuadReference;
        private bool _Collected;
        protected List<QuadValue> _Childrens = new List<QuadValue>();
        /// <summary>
        /// Starts at double.MaxValue, so a value that was never measured compares as the farthest
        /// away.
        /// </summary>
        private double _PrevClose = double.MaxValue;

        public Point3d Point
        {
            get
            {
                return new Point3d(_Point);
            }
            set
            {
                _Point = new Point2d(value.X, value.Y);
            }
        }

        public Point3d ClosestPoint { get; set; }

        public bool Undefined
        {
            get
            {
                return _Undefined;
            }
        }

        public List<object> References
        {
            get
            {
                return _References;
            }
        }

        public List<Point2d> Points
        {
            get
            {
                return _Points;
            }
        }

        public bool Collected
        {
            get
            {
                return _Collected;
            }
            set
            {
                _Collected = value;
            }
        }

        public SearchValue SearchValue { get; set; }

        public QuadValue QuadReference
        {
            get
            {
                return _QuadReference;
            }
        }

        internal List<QuadValue> Childrens
        {
            get
            {
                return _Childrens;
            }
        }

        public double PrevClose
        {
            get
            {
                return _PrevClose;
            }
            set
            {
                _PrevClose = value;
            }
        }

        /// <summary>
        /// Undefined is true only for values built by this constructor.
        /// </summary>
        public QuadValue()
        {
            _Undefined = true;
        }

        /// <summary>
        /// With more than one point, all are kept and _Point is left undefined. One point becomes
        /// Point. An empty list makes points[0] throw ArgumentOutOfRangeException.
        /// </summary>
        public QuadValue(List<Point3d> points, object reference)
        {
            if (points.Count > 1)
            {
                foreach (Point3d p3d in points)
                {
                    _Points.Add(new Point2d(p3d.X, p3d.Y));
                }
                _Point = Point2d.Undefined;
            }
            else
            {
                this.Point = points[0];
            }

            _References.Add(reference);
        }

        public QuadValue(List<Point3d> points, List<object> references)
        {
            if (points.Count > 1)
            {
                foreach (Point3d p3d in points)
                {
                    _Points.Add(new Point2d(p3d.X, p3d.Y));
                }

                _Point = Point2d.Undefined;
            }
            else
            {
                this.Point = points[0];
            }

            _References.AddRange(references);
        }

        /// <summary>
        /// Builds a child for one point of a multi-point parent. It registers itself in the
        /// parent's Childrens and copies the parent's references as they are now, so references
        /// added to the parent later are not seen.
        /// </summary>
        internal QuadValue(Point2d point, QuadValue reference)
        {
            _Point = point;
            _QuadReference = reference;
            _QuadReference.Childrens.Add(this);

            _References.AddRange(_QuadReference.References);
        }

        public QuadValue(Point3d point, object reference)
        {
            Point = point;
            _References.Add(reference);
        }

        public QuadValue(Point3d point, List<object> references)
        {
            Point = point;
            _References.AddRange(references);
        }

        /// <summary>
        /// Returns squared distance, so 3 and 4 apart gives 25, not 5.
        /// </summary>
        public Double DistanceTo(Point3d reference)
        {
            // Multi-point case: takes the minimum squared distance over all points. Example:
            // points (1,1) and (4,5) with reference (1,2) give 1 and 18, so 1 is returned and
            // ClosestPoint becomes (1,1).
            if (_Points.Count > 0)
            {
                double dx;
                double dy;
                double dist;

                _PrevClose = double.MaxValue;
                foreach (Point2d p in _Points)
                {
                    dx = p.X - reference.X;
                    dy = p.Y - reference.Y;
                    dist = dx * dx + dy * dy;
                    if (dist < _PrevClose)
                    {
                        _PrevClose = dist;
                        ClosestPoint = new Point3d(p);
                    }
                }
            }
            else
            {
                // With neither points nor a defined location, ClosestPoint is marked undefined and
                // the previous _PrevClose is returned unchanged.
                if (!_Point.IsUndefined())
                {
                    double dx = _Point.X - reference.X;
                    double dy = _Point.Y - reference.Y;
                    double dist = dx * dx + dy * dy;

                    _PrevClose = dist;
                    ClosestPoint = new Point3d(_Point);
                }
                else
                {
                    ClosestPoint = Point3d.Undefined;
                }
            }

            return _PrevClose;
        }

        /// <summary>
        /// Runs the same nearest-point search as DistanceTo but leaves PrevClose untouched. With no
        /// points and an undefined location, ClosestPoint keeps its earlier value.
        /// </summary>
        public Point3d GetClosestPoint(Point3d reference)
        {
            Double shortestDistance = Double.MaxValue;

            if (_Points.Count > 0)
            {
                foreach (Point2d p in _Points)
                {
                    double dx = p.X - reference.X;
                    double dy = p.Y - reference.Y;
                    Double dist = dx * dx + dy * dy;
                    if (shortestDistance > dist)
                    {
                        shortestDistance = dist;
                        ClosestPoint = new Point3d(p);
                    }
                }
            }
            else
            {
                if (!_Point.IsUndefined())
                {
                    ClosestPoint = this.Point;
                }
            }

            return ClosestPoint;
        }
    }
}
