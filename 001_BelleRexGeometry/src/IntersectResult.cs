using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    /// <summary>
    /// Base holder for intersection results: single crossing points plus portions where two shapes
    /// overlap along a curve. Subclasses can check each entry through AnalyzePoint and AnalyzeCurve
    /// before it is stored.
    /// </summary>
    [Serializable]
    public abstract class IntersectResult : ISerializable
    {
        // Represents the list of intersect points
        protected List<IntersectPoint> _Points;
        // Represents the list of intersected curves. If two
        // curves intersect then it may "intersect" along some
        // portion, then the resultant result will be IntersectCurve.
        protected List<IntersectCurve> _Curves;

        public List<IntersectPoint> IntersectPoints
        {
            get { return _Points; }
        }

        public List<IntersectCurve> IntersectCurves
        {
            get { return _Curves; }
        }

        public IntersectResult()
        {
            _Points = new List<IntersectPoint>();
            _Curves = new List<IntersectCurve>();
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected IntersectResult(SerializationInfo info, StreamingContext context)
        {
            // Keys must match those written in GetObjectData, or deserialization fails.
            _Points =
                (List<IntersectPoint>)info.GetValue(
                    "Points", typeof(List<IntersectPoint>));
            _Curves =
                (List<IntersectCurve>)info.GetValue(
                    "Curves", typeof(List<IntersectCurve>));
        }

        public virtual void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Points", _Points, typeof(List<IntersectPoint>));
            info.AddValue("Curves", _Curves, typeof(List<IntersectCurve>));
        }

        ////////////////////////////////////////////////////////////
        // Methods
        ////////////////////////////////////////////////////////////

        public bool HasIntersectionPoints()
        {
            return _Points.Count > 0;
        }

        public bool HasIntersectionCurves()
        {
            return _Curves.Count > 0;
        }

        public bool HasIntersections()
        {
            return HasIntersectionPoints() || HasIntersectionCurves();
        }

        public void Add(IntersectPoint intsecPoint)
        {
            // Analysis runs before the point is stored, so an override sees the list without the
            // new entry.
            AnalyzePoint(intsecPoint);
            _Points.Add(intsecPoint);
        }

        public void Add(IntersectCurve intsecCurve)
        {
            Curve.Curve intsecCurveCurve = intsecCurve.Curve;

            // If intsecCurve curve length is Zero then we have to add it as 
            // intersect points.
            double curveLength = intsecCurveCurve.Length();
            // An overlap shorter than the model tolerance is stored as one point, so callers never
            // get near-zero-length overlap curves.
            if(ActiveTolerance.Tolerance.ModelSpace.IsZero(curveLength))
            {
                // The middle of each parameter range is taken as the single parameter for that
                // degenerate overlap.
                double param1 =
                    intsecCurve.Curve1ParameterRange.Middle();
                double param2 =
                    intsecCurve.Curve2ParameterRange.Middle();
                // The position is evaluated on the overlap curve using the first curve's
                // parameter, so it assumes that curve shares the first curve's parameterization.
                Point3d point =
                    intsecCurveCurve.Position(param1);

                IntersectPoint ip = new IntersectPoint(
                            point, param1, param2);
                
                AnalyzePoint(ip);
                _Points.Add(ip);

                return;
            }
            
            AnalyzeCurve(intsecCurve);    
            _Curves.Add(intsecCurve);
            
        }

        // Sorts the intersect points in increasing order based on
        // XY distance 
        public void SortPoints(Point3d refPoint)
        {
            if(_Points.Count > 1)
            {
                foreach(IntersectPoint ip in _Points)
                {
                    // Distances are squared and measured in XY only, which keeps the order of
                    // plain XY distance without a square root; Z differences are ignored.
                    ip.SortCriteria = refPoint.DistanceXYSq(ip.Point);
                }
                // List.Sort is not stable, so points at equal distance may come out in any order.
                _Points.Sort((ip1, ip2) => ip1.SortCriteria.CompareTo(ip2.SortCriteria));
            }
        }

        public void SortPoints(Comparison<IntersectPoint> sortComparer)
        {
            if(_Points.Count > 1)
            {
                _Points.Sort(sortComparer);
            }
        }

        // Sorts the intersect curves in increasing order based on
        // distance from each intersect curve to the reference point.
        public void SortCurves(Point3d refPoint)
        {
            if(_Curves.Count > 1)
            {
                foreach(IntersectCurve ic in _Curves)
                {
                    // The sort key is each overlap's closest distance to the reference point, so
                    // overlapping curves may tie.
                    ic.SortCriteria =
                        ic.Curve.Distance(refPoint);
                }
                _Curves.Sort((ic1, ic2) => ic1.SortCriteria.CompareTo(ic2.SortCriteria));
            }
        }

        /// <summary>
        /// Swaps the roles of the two intersected curves in every entry, for callers that computed
        /// A with B but need B with A.
        /// </summary>
        public virtual void SwapCurves()
        {
            foreach(IntersectPoint ip in _Points)
                ip.SwapCurves();

            foreach(IntersectCurve ic in _Curves)
                ic.SwapCurves();
        }

        protected virtual void AnalyzePoint(IntersectPoint intsecPoint)
        {
            // No analysis is done. Nothing to do.
        }

        protected virtual void AnalyzeCurve(IntersectCurve intsecCurve)
        {
            // No analysis is done. Nothing to do.
        }
    }
}
