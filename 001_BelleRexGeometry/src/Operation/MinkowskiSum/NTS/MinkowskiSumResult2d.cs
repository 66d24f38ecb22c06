/*
 * Plain holder for a Minkowski sum result as library faces and convolution curves; the constructor
 * starts both lists empty, so callers can add to them without null checks.
 */
namespace BelleRex.Geometry.Operation.MinkowskiSum.NTS
{
    using System.Collections.Generic;

    using BelleRex.Geometry.Curve;
    using BelleRex.Geometry.Surface;

    public class MinkowskiSumResult2d
    {
        public MinkowskiSumResult2d()
        {
            this.FaceList = new List<Face2d>();
            this.ConvolveCurves = new List<Curve2d>();
        }

        public List<Face2d> FaceList { get; set; }

        public List<Curve2d> ConvolveCurves { get; set; }
    }
}
