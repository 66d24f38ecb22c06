/*
 * Wraps one searchable item as either a point (QuadValue) or a curve (BruteForceValue) and links
 * the wrapped value back to this wrapper, so search results can be returned as SearchValue
 * objects. The accessors look at the curve first, then the point, and return an empty list or
 * Point3d.Undefined if neither is set. The parameterless constructor makes the Undefined
 * placeholder that SearchCollector uses for empty nearest slots; every other constructor leaves
 * Undefined false.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation.Search.Quadtree;
using BelleRex.Geometry.Operation.Search.BruteForce;

namespace BelleRex.Geometry.Operation.Search
{
    public class SearchValue
    {
        private bool _Undefined;

        private QuadValue _QuadValue;

        private BruteForceValue _BFValue;

        public QuadValue QuadValue
        {
            get { return _QuadValue; }
            set { _QuadValue = value; }
        }

        public BruteForceValue BFValue
        {
            get { return _BFValue; }
            set { _BFValue = value; }
        }

        public bool Undefined
        {
            get { return _Undefined; }
            set { _Undefined = value; }
        }

        /// <summary>
        /// Returns the wrapped value's list itself. When nothing is wrapped, a new empty list is
        /// returned, so items added to it are not stored.
        /// </summary>
        public List<Object> References
        {
            get
            {
                if (_BFValue != null)
                {
                    return _BFValue.References;
                }
                else if (_QuadValue != null)
                {
                    return _QuadValue.References;
                }
                else
                {
                    return new List<Object>();
                }
            }
        }

        /// <summary>
        /// For a curve this is the closest point found by its last distance query; for a point it
        /// is the point itself.
        /// </summary>
        public Point3d ClosestPoint
        {
            get
            {
                if (_BFValue != null)
                {
                    return _BFValue.ClosestPoint;
                }
                else if (_QuadValue != null)
                {
                    return _QuadValue.Point;
                }
                else
                {
                    return Point3d.Undefined;
                    
                }
            }
        }



        public SearchValue()
        {
            _Undefined = true;
        }

        /// <summary>
        /// Setting SearchValue on the new QuadValue creates the back link that the collector reads
        /// when it files results.
        /// </summary>
        public SearchValue(Point3d point, Object reference)
        {
            _QuadValue = new QuadValue(point, reference);
            _QuadValue.SearchValue = this;
        }

        public SearchValue(Point3d point, List<Object> references)
        {
            _QuadValue = new QuadValue(point, references);
            _QuadValue.SearchValue = this; 
        }

        /// <summary>
        /// A single point is stored as a QuadValue. Two or more points are joined into a 2D
        /// poly-curve and searched as a curve.
        /// </summary>
        public SearchValue(List<Point3d> points, Object reference)
        {
            if (points.Count == 1)
            {
                _QuadValue = new QuadValue(points[0], reference);
                _QuadValue.SearchValue = this;
            }
            else
            {
                _BFValue = new BruteForceValue(PolyCurveFactory.CreatePolyCurve2dFromPoints(points), reference);
                _BFValue.SearchValue = this;
            }
        }

        public SearchValue(List<Point3d> points, List<Object> references)
        {
            if (points.Count == 1)
            {
                _QuadValue = new QuadValue(points[0], references);
                _QuadValue.SearchValue = this;
            }
            else
            {
                _BFValue = new BruteForceValue(PolyCurveFactory.CreatePolyCurve2dFromPoints(points), references);
                _BFValue.SearchValue = this;
            }
        }

        public SearchValue(Curve2d curve, Object reference)
        {
            _BFValue = new BruteForceValue(curve, reference);
            _BFValue.SearchValue = this;
        }

        public SearchValue(Curve2d curve, List<Object> references)
        {
            _BFValue = new BruteForceValue(curve, references);
            _BFValue.SearchValue = this;
        }


        /// <summary>
        /// Delegates to whichever value is wrapped, curve first.
        /// </summary>
        public Point3d GetClosestPoint(Point3d reference)
        {
            if (_BFValue != null)
            {
                return _BFValue.GetClosestPoint(reference);
            }
            else if (_QuadValue != null)
            {
                return _QuadValue.GetClosestPoint(reference);
            }
            else // nichts, wenns gar nichts gibt
            {
                return Point3d.Undefined;
            }
        }
    }
}
