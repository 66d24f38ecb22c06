/*
 * Holds the outcome of intersecting one curve with one surface. The constructor keeps the given
 * curve and surface references as they are, and the inherited point and curve lists collect the
 * hits found.
 */
using System;
using System.Linq;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Intersect
{
    /// <summary>
    /// Class which holds the result of Curve/Surface intersection.
    /// </summary>
    public class CurveSurfaceIntersectResult : IntersectResult
    {
        private Curve.Curve _Curve;
        private Surface.Surface _Surface;

        public CurveSurfaceIntersectResult(Curve.Curve curve, Surface.Surface surface)            
        {
            _Curve = curve;
            _Surface = surface;
        }

        public Curve.Curve Curve1
        {
            get { return _Curve; }
        }

        public Surface.Surface Surface
        {
            get { return _Surface; }
        }

        public override string ToString()
        {
            // Reports only the counts of points and curves found, for example
            // "CurveSurfaceIntersectResult(Points=2,Curves=0)".
            return string.Format(
                "CurveSurfaceIntersectResult(Points={0},Curves={1})",
                _Points.Count, _Curves.Count);
        }
    }
}
