using System;
using System.Linq;

using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Operation.Intersect
{
    /// <summary>
    /// Computes 3D curve crossings as seen along a viewing direction, by solving them in 2D and
    /// mapping the results back.
    /// </summary>
    public class Intersection3d
    {
        #region Curve Curve Intersection

        /// <summary>
        /// Public function provided for intersection of 3d curves. This function actually
        /// operates on 2D curves internally after transforming the curves into a plane
        /// perpendicular to the given Z axis.
        /// </summary>
        public static CurveCurveIntersectResult IntersectCurveCurve(
            Curve3d curve1, Curve3d curve2, Vector3d zAxis)
        {
            // Null input gives a null result rather than an empty one.
            if(curve1 == null || curve2 == null)
                return null;

            // step 1: Obtain the transformation matrix
            Matrix3d toXY = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            // Maps back from the XY plane, inverting toXY.
            Matrix3d fromXY = Matrix3d.Rotate(Vector3d.Zaxis, zAxis);

            // transform the projection curveEdge to XY plane
            Point3d startPointCurve1 = curve1.GetStartPoint();
            Point3d xyStartPointCurve1 = toXY * startPointCurve1;
            // The first curve's start height after rotation becomes the working plane, so 2D
            // results map back onto that plane and not onto each curve's own depth.
            double locZ = xyStartPointCurve1.Z;

            // transform the use curvePoints along Z axis
            Matrix3d locZTransOrg = Matrix3d.Translate(0, 0, -locZ);
            Matrix3d locZTransPos = Matrix3d.Translate(0, 0, locZ);

            // Rotate first, then shift down by locZ, so the first curve's start lands on Z = 0.
            Matrix3d transToLocZ2d =
                locZTransOrg * toXY;
            // Inverse order: shift back up, then rotate back, so 2D points return at the first
            // curve's depth.
            Matrix3d transFromLocZ2d =
                fromXY * locZTransPos;
            
            // transform the applicationCurves to local 2D space first
            Curve.Curve trans2dApplicationCurve1 =
                curve1.TransformCopy(transToLocZ2d);
            Curve.Curve trans2dApplicationCurve2 =
                curve2.TransformCopy(transToLocZ2d);

            // Convert intersection points and curves to Curve2d
            Curve2d locZ2dApplicationCurve1 =
                Curve2dFactory.ConvertCurveTo2d(trans2dApplicationCurve1);
            Curve2d locZ2dApplicationCurve2 =
                Curve2dFactory.ConvertCurveTo2d(trans2dApplicationCurve2);

            // Processing starts here... Figuring out intersection points and curves.
            // First calculate the primitive level intersections.
            // Intersection of a polycurve with another polycurve.
            CurveCurveIntersectResult isecCC =
                locZ2dApplicationCurve1.Intersect(locZ2dApplicationCurve2);


            /////////////////////////////////////////////////////////////
            // Process the intersection points
            /////////////////////////////////////////////////////////////
            CurveCurveIntersectResult result =
                new CurveCurveIntersectResult(curve1, curve2);

            foreach(IntersectPoint isecPoint in isecCC.IntersectPoints)
            {
                Point3d locZ2dPoint = isecPoint.Point;
                // The 2D curves keep their Z, so the 2D hit carries a mixed depth; it belongs on the
                // working plane.
                locZ2dPoint.Z = 0.0;
                // The 3D point lies on the working plane, which may miss the second curve;
                // parameters are therefore searched on each curve separately.
                Point3d locZ3dPoint = transFromLocZ2d * locZ2dPoint;

                double param1 = curve1.Parameter(locZ3dPoint);
                double param2 = curve2.Parameter(locZ3dPoint);

                // NaN means the point is not found on the curve; the nearest projection is used
                // instead, and NaN stays if there is no projection.
                if(double.IsNaN(param1))
                {
                    ProjectResult proj = curve1.Project(locZ3dPoint);
                    if(proj.HasProjections())
                    {
                        // Sorting by distance takes the nearest foot point when the curve projects
                        // the point in several places.
                        proj.Sort(locZ3dPoint);
                        param1 = proj.ProjectPoints[0].CurveParameter;
                    }
                }

                if(double.IsNaN(param2))
                {
                    ProjectResult proj = curve2.Project(locZ3dPoint);
                    if(proj.HasProjections())
                    {
                        proj.Sort(locZ3dPoint);
                        param2 = proj.ProjectPoints[0].CurveParameter;
                    }
                }

                IntersectPoint hit = new IntersectPoint(locZ3dPoint, param1, param2);
                result.Add(hit);
                // The 3D result judges the type in world XY; the 2D hit was judged in the view.
                hit.IntersectType = isecPoint.IntersectType;
                hit.IsEndPoint = isecPoint.IsEndPoint;
            }

            /////////////////////////////////////////////////////////////
            // Process the intersection curves
            /////////////////////////////////////////////////////////////
            foreach(IntersectCurve intsecCurve in isecCC.IntersectCurves)
            {
                // Transform the curves from 2dcurve to 3d curve with correct z location
                Curve.Curve transCurve =
                    intsecCurve.Curve.TransformCopy(transFromLocZ2d);

                Point3d transCurveStartPoint =
                    transCurve.GetStartPoint();
                Point3d transCurveEndPoint =
                    transCurve.GetEndPoint();

                // Overlap end points are matched back to each input curve's parameters, falling
                // back to projection when not found directly.
                double param1S = curve1.Parameter(transCurveStartPoint);
                double param1E = curve1.Parameter(transCurveEndPoint);
                double param2S = curve2.Parameter(transCurveStartPoint);
                double param2E = curve2.Parameter(transCurveEndPoint);

                if(double.IsNaN(param1S))
                {
                    ProjectResult proj = curve1.Project(transCurveStartPoint);
                    if(proj.HasProjections())
                    {
                        proj.Sort(transCurveStartPoint);
                        param1S = proj.ProjectPoints[0].CurveParameter;
                    }
                }

                if(double.IsNaN(param1E))
                {
                    ProjectResult proj = curve1.Project(transCurveEndPoint);
                    if(proj.HasProjections())
                    {
                        proj.Sort(transCurveEndPoint);
                        param1E = proj.ProjectPoints[0].CurveParameter;
                    }
                }

                if(double.IsNaN(param2S))
                {
                    ProjectResult proj = curve2.Project(transCurveStartPoint);
                    if(proj.HasProjections())
                    {
                        proj.Sort(transCurveStartPoint);
                        param2S = proj.ProjectPoints[0].CurveParameter;
                    }
                }

                if(double.IsNaN(param2E))
                {
                    ProjectResult proj = curve2.Project(transCurveEndPoint);
                    if(proj.HasProjections())
                    {
                        proj.Sort(transCurveEndPoint);
                        param2E = proj.ProjectPoints[0].CurveParameter;
                    }
                }


                // End paramter could be zero only for a closed curve.
                // It is closed polyCurve and the project point is returning
                // zero as parameter on it (End of Start curveSegment parameter).
                if(curve1.IsClosed() && param1E == 0.0)
                {
                    // On a closed curve the end point matches the start, giving parameter 0; it is
                    // replaced by the range end so the overlap does not collapse to zero length.
                    ParameterRange cRange = curve1.ParameterRange;
                    param1E = cRange.End;
                }

                // End paramter could be zero only for a closed curve.
                // It is closed polyCurve and the project point is returning
                // zero as parameter on it (End of Start curveSegment parameter).
                if(curve2.IsClosed() && param2E == 0.0)
                {
                    param2E = curve2.ParameterRange.End;
                }

                // Setup the parameter range for each intersection
                ParameterRange param1Range =
                    new ParameterRange(param1S, param1E);
                // Ranges are ordered low to high, because the overlap may run against a curve's
                // own direction.
                if(param1E < param1S)
                    param1Range = new ParameterRange(param1E, param1S);

                ParameterRange param2Range =
                    new ParameterRange(param2S, param2E);
                if(param2E < param2S)
                    param2Range = new ParameterRange(param2E, param2S);

                result.Add(
                    new IntersectCurve(transCurve, param1Range, param2Range));
            }

            return result;
        }
        #endregion
    }
}
