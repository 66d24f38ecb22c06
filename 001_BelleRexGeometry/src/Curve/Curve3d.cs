/*
 * Runs planar work on 3d curves by rotating a copy so the given zAxis lines up with world Z,
 * converting that copy to a Curve2d, doing the work in 2d, and mapping any geometry back with the
 * inverse rotation. The original curve is never transformed. The ranged offsets use Trim, TrimCopy
 * and UnTrim in pairs, so the active range is restored after each piece is copied. The multi-range
 * offset merges overlapping ranges, then feeds each open result into the next ranged offset.
 * Corner detection samples the 2d curve into points and tests each turn. Intersections are
 * delegated to Intersection3d.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Intersect;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Class Curve3d holds the base class for all 3d curves
    /// </summary>
    /// <remarks>
    /// <para><b>These situations results in undefined tangents:</b></para>
    /// <para>If u lies outside the css,</para>
    /// <para>If the curvature is infinite.</para>
    /// 
    /// <para><b>These situations can result in both defined and undefined tangent:</b></para>
    /// <para>If u corresponds to the discontinuities of the curve.</para>
    /// <para>If the curve is without discontinuity, possibly segmented, and u corresponds to the start or
    /// endpoint of the curve.</para>
    /// </remarks>
    [Serializable]
    public abstract class Curve3d : Curve
    {
        #region Normal
        /// <summary>
        /// Returns the normal of the curve at the specified parameter. Takes also a z-axis for the curve. This is for planar curves.
        /// </summary>
        /// <param name="zAxis">A z-axis for the curve.</param>
        /// <returns></returns>
        public abstract Vector3d Normal(double u, Vector3d zAxis);
        #endregion

        #region Clockwise

        /// <summary>
        /// Determine wether the boundary is clockwise.
        /// </summary>
        /// <param name="zAxis"></param>
        /// <returns></returns>
        public virtual bool IsClockwise(Vector3d zAxis)
        {
            // Rotates zAxis onto world Z, so a curve lying in the plane normal to zAxis becomes
            // parallel to the XY plane.
            Matrix3d m = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            //使用副本不修改原曲线
            Curve3d curve = Copy() as Curve3d;
            // Only the copy is rotated, so this curve and its trim state stay untouched.
            curve.Transform(m);
            //获取z方向上的距离为0的曲线
            Curve2d curve2d = Curve2dFactory.Convert3dCurveTo2d(curve, 2);
            //方向判断
            bool result = curve2d.IsClockwise();
            return result;

        }

        #endregion

        #region IsConvex

        /// <summary>
        /// Determine wether the boundary is convex.
        /// </summary>
        /// <param name="zAxis"></param>
        /// <returns></returns>
        public virtual bool IsConvex(Vector3d zAxis)
        {
            // Same rotate-copy-convert sequence as IsClockwise, but the 2d conversion is given 1.0
            // instead of 2.
            Matrix3d m = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            Curve3d curve = Copy() as Curve3d;
            curve.Transform(m);
            Curve2d curve2d = Curve2dFactory.Convert3dCurveTo2d(curve, 1.0);
            bool result = curve2d.IsConvex();
            return result;
        }

        #endregion

        #region Offset

        /// <summary>
        /// Offsets with the default options.
        /// </summary>
        public List<Curve3d> Offset(double offsetDistance, Vector3d zAxis)
        {
            return Offset(offsetDistance, zAxis, new OffsetOptions());
        }

        /// <summary>
        /// Offsets the specified offset distance.
        /// </summary>
        /// <param name="offsetDistance">The offset distance.</param>
        /// <param name="zAxis">The z axis.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        public List<Curve3d> Offset(double offsetDistance, Vector3d zAxis, OffsetOptions options)
        {
            List<Curve3d> resultList = new List<Curve3d>();
            // Maps zAxis onto world Z. The inverse of this matrix, built below, brings the offset
            // results back.
            Matrix3d toPlaneAlignedMatrix = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);

            //使用副本 以免直接修改当前曲线
            Curve3d curveCopy;
            curveCopy = Copy() as Curve3d;
            curveCopy.Transform(toPlaneAlignedMatrix);

            Curve2d curve2d = Curve2dFactory.Convert3dCurveTo2d(curveCopy, 2);
            // Moves the 2d curve so its bounding-box minimum Z sits at 0. For example, a minimum Z
            // of 5 gives (0,0,-5), and the same shift is undone at 855.
            Vector3d offsetVector = -new Vector3d(0, 0, curve2d.BoundingBox.LowerLeftCorner.Z);
            curve2d.Transform(Matrix3d.Translate(offsetVector));

            // May return several curves, and each one is mapped back on its own.
            List<Curve2d> list = curve2d.Offset(offsetDistance, options);
            Matrix3d toWorldMatrix = new Matrix3d();
            // Inverts the rotation in place on a new matrix, giving the transform that returns
            // results to the caller's frame.
            toWorldMatrix.Invert(toPlaneAlignedMatrix);

            Curve3d offsetCurve3d;
            foreach (var item in list)
            {
                offsetCurve3d = Curve3dFactory.Convert2dCurveTo3d(item);
                offsetCurve3d.Transform(Matrix3d.Translate(-offsetVector));
                // The translation must be undone before the rotation, because it was applied after
                // the rotation on the way in.
                offsetCurve3d.Transform(toWorldMatrix);
                resultList.Add(offsetCurve3d);

            }
            return resultList;
        }

        /// <summary>
        /// Offsets the specified offset distance.
        /// </summary>
        /// <param name="offsetDistance">The offset distance.</param>
        /// <param name="zAxis">The z axis.</param>
        /// <param name="options">The options.</param>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public List<Curve3d> Offset(double offsetDistance, Vector3d zAxis, OffsetOptions options, ParameterRange range)
        {
            List<Curve3d> resultList = new List<Curve3d>();

            Curve3d resultCurve;

            //裁剪曲线
            var intr = this.ParameterRange.Clamp(range);
            // Clamp yields null when the requested range does not meet the active range. Nothing
            // is offset then, and an empty list comes back.
            if (intr == null)
                return resultList;//如果没交集 则 返回空列表

            // Each Trim pushes the current range onto the history and UnTrim pops it. Each copy is
            // therefore taken between a Trim and its UnTrim, leaving the active range as it was.
            Trim(intr.Value);

            Curve3d curve = TrimCopy() as Curve3d;
            UnTrim();

            // The trimmed copy is offset as a whole, using the unranged overload.
            List<Curve3d> offsetCurveList = curve.Offset(offsetDistance, zAxis, options);


            // The untouched part from the active start up to the range start becomes the first
            // segment of the result.
            Trim(new ParameterRange(this.ParameterRange.Start, intr.Value.Start));
            Curve3d start = TrimCopy() as Curve3d;
            UnTrim();


            PolyCurve3d offsetCurve;
            offsetCurve = new PolyCurve3d(start);
            List<Curve3d> closedCurveList;
            closedCurveList = new List<Curve3d>();
            foreach (Curve3d item in offsetCurveList)
            {
                // Open offsets are spliced between the untouched pieces. A control point at the
                // offset's start precedes each one, and one at this curve's point at the range end
                // follows it. Closed offsets are kept apart.
                if (item.IsOpen())
                {
                    offsetCurve.AddControlPointLast(item.GetStartPoint());
                    offsetCurve.AddSegmentLast(item);
                    offsetCurve.AddControlPointLast(this.Position(intr.Value.End));
                }
                else
                {
                    closedCurveList.Add(item);
                }
            }


            // The untouched tail runs from the range end to the active end and closes the spliced
            // result.
            Trim(new ParameterRange(intr.Value.End, this.ParameterRange.End));
            Curve3d end = TrimCopy() as Curve3d;
            UnTrim();


            offsetCurve.AddSegmentLast(end);
            resultCurve = offsetCurve;

            // The spliced curve is always first in the list, with any closed offsets after it.
            resultList.Add(resultCurve);
            resultList.AddRange(closedCurveList);

            return resultList;


        }

        /// <summary>
        /// Offsets the specified offset distance.
        /// </summary>
        /// <param name="offsetDistance">The offset distance.</param>
        /// <param name="zAxis">The z axis.</param>
        /// <param name="options">The options.</param>
        /// <param name="rangeList">The range list.</param>
        /// <returns></returns>
        public List<Curve3d> Offset(double offsetDistance, Vector3d zAxis, OffsetOptions options, List<ParameterRange> rangeList)
        {
            List<Curve3d> curveList = new List<Curve3d>();
            // Sorting by start makes overlapping ranges adjacent, so one backward pass can merge
            // them.
            rangeList.Sort(delegate(ParameterRange r1, ParameterRange r2)
            {
                return r1.Start.CompareTo(r2.Start);
            });

            // For a closed curve, the end parameter is handed to IsOverlapping. For an open curve
            // it stays null.
            double? endClosed2 = default(double?);
            if (this.IsClosed())
            {
                endClosed2 = this.ParameterRange.End;
            }

            // Walks adjacent pairs from the end and merges each pair that IsOverlapping reports.
            // For example, [0,2],[1,3],[5,6] becomes [0,3],[5,6], because index 1 is removed and
            // index 0 takes the larger end.
            for (var i = rangeList.Count - 1; (i - 1) >= 0; i--)
            {
                var j = i - 1;

                ParameterRange prange1 = rangeList[i];
                ParameterRange prange2 = rangeList[j];
                if (prange2.IsOverlapping(prange1, endClosed2))
                {
                    //remove index i
                    rangeList.RemoveAt(i);
                    rangeList[j] = new ParameterRange(prange2.Start, System.Math.Max(prange2.End, prange1.End));
                }
            }



            // Ranges are applied from the largest start downward.
            rangeList.Reverse();

            List<Curve3d> clozedList = new List<Curve3d>();
            // Each ranged offset runs on the open curve produced by the previous one, starting
            // from a copy of this curve.
            Curve3d nextCurve = Copy() as Curve3d;

            foreach (var item in rangeList)
            {
                //先偏移
                List<Curve3d> result = nextCurve.Offset(offsetDistance, zAxis, options, item);

                //遍历偏移的结果
                foreach (Curve3d item1 in result)
                {
                    // If a step yields more than one open curve, only the last one is carried
                    // forward.
                    if (item1.IsOpen())
                    {
                        nextCurve = item1;
                    }
                    else
                    {
                        clozedList.Add(item1);
                    }
                }

            }

            // The last open result is first in the list, followed by every closed offset gathered
            // along the way.
            curveList.Add(nextCurve);
            curveList.AddRange(clozedList);

            return curveList;
        }

        #endregion

        public List<Point3d> GetInnerCornerPoints(Angle minInnerCornerAngle, Vector3d zAxis)
        {
            List<Point3d> resultList = new List<Point3d>();

            List<Point3d> pointList = null;

            // Two rotations are built: one into the plane frame, and the reverse one to map found
            // corners back.
            Matrix3d toPlaneAlignedMatrix = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            Matrix3d toWorldMatrix = Matrix3d.Rotate(Vector3d.Zaxis, zAxis);
            Curve3d curveCopy = TransformCopy(toPlaneAlignedMatrix) as Curve3d;
            Curve2d curve2d = Curve2dFactory.Convert3dCurveTo2d(curveCopy, 2);
            // Forces clockwise order before sampling, so that a left or right turn has a fixed
            // meaning relative to the boundary.
            bool clockWise = curve2d.IsClockwise();
            if (!clockWise)
            {
                pointList = curve2d.ReverseCopy().PointApproximate(1.0);
            }
            else
            {
                pointList = curve2d.PointApproximate(1.0);
            }

            bool isClosed = curve2d.IsClosed();
            int preIndex;
            // Stops before the last sample, so that sample is never tested as a corner.
            for (int i = 0; i < pointList.Count - 1; i++)
            {

                int nextIndex = i + 1;
                if (i == 0)
                {
                    // An open curve has no predecessor for its first sample, so that sample is
                    // skipped.
                    if (!isClosed)
                        continue;
                    // For a closed curve, the first sample's predecessor is the second-to-last
                    // sample, which treats the last sample as a repeat of the first.
                    preIndex = pointList.Count - 2;
                }
                else
                {
                    preIndex = i - 1;
                }
                Point3d prePoint = pointList[preIndex];
                Point3d curPoint = pointList[i];
                Point3d nextPoint = pointList[nextIndex];

                Vector3d prvec = curPoint - prePoint;
                Vector3d nxtvec = nextPoint - curPoint;

                Angle diffAngle = prvec.AngleXY(nxtvec);
                // A corner is kept only when the path turns left at it and the turn angle exceeds
                // minInnerCornerAngle.
                var left = Predicates.LeftOf(prePoint, curPoint, nextPoint);
                if (left && diffAngle > minInnerCornerAngle)
                {
                    // Corners are found in the rotated frame and returned in the caller's frame.
                    Point3d p3d = toWorldMatrix * pointList[i];
                    resultList.Add(p3d);
                }
            }


            return resultList;
        }


        public List<Point3d> GetOuterCornerPoints(Angle minOuterCornerAngle, Vector3d zAxis)
        {
            List<Point3d> resultList = new List<Point3d>();

            List<Point3d> pointList = null;

            Matrix3d toPlaneAlignedMatrix = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            Matrix3d toWorldMatrix = Matrix3d.Rotate(Vector3d.Zaxis, zAxis);
            Curve3d curveCopy = TransformCopy(toPlaneAlignedMatrix) as Curve3d;
            Curve2d curve2d = Curve2dFactory.Convert3dCurveTo2d(curveCopy, 2);
            bool clockWise = curve2d.IsClockwise();
            if (!clockWise)
            {
                pointList = curve2d.ReverseCopy().PointApproximate(1.0);
            }
            else
            {
                pointList = curve2d.PointApproximate(1.0);
            }

            bool isClosed = curve2d.IsClosed();

            int preIndex;
            for (int i = 0; i < pointList.Count - 1; i++)
            {

                int nextIndex = i + 1;
                if (i == 0)
                {
                    if (!isClosed)
                        continue;
                    preIndex = pointList.Count - 2;
                }
                else
                {
                    preIndex = i - 1;
                }
                Point3d prePoint = pointList[preIndex];
                Point3d curPoint = pointList[i];
                Point3d nextPoint = pointList[nextIndex];

                Vector3d prvec = curPoint - prePoint;
                Vector3d nxtvec = nextPoint - curPoint;

                Angle diffAngle = prvec.AngleXY(nxtvec);
                // Mirrors GetInnerCornerPoints with RightOf in place of LeftOf. The variable named
                // left holds the right-turn result.
                var left = Predicates.RightOf(prePoint, curPoint, nextPoint);
                if (left && diffAngle > minOuterCornerAngle)
                {
                    Point3d p3d = toWorldMatrix * pointList[i];
                    resultList.Add(p3d);
                }
            }


            return resultList;
        }

        #region new add
        public CurveCurveIntersectResult Intersect(Curve3d curve, Vector3d zAxis)
        {
            // The intersection points are left in the order Intersection3d produces.
            return Intersect(curve, zAxis,false);
        }

        public CurveCurveIntersectResult Intersect(Curve3d curve, Vector3d zAxis, bool sort)
        {
            var result = Operation.Intersect.Intersection3d.IntersectCurveCurve(this, curve, zAxis);

            // Orders points by their parameter on this curve, ascending.
            Comparison<IntersectPoint> cpr = delegate(IntersectPoint ic1, IntersectPoint ic2)
            {

                return ic1.Curve1Parameter.CompareTo(ic2.Curve1Parameter);
            };
            // The sorting is applied to result in place before it is returned.
            if (sort)
                result.SortPoints(cpr);
            return result;
        }
        #endregion

    }


}
