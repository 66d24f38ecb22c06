/*
 * Static helpers for planar geometry that keep no shared state between calls. RotatingCalipers
 * takes the convex hull of the input points and turns two antiparallel calipers around it,
 * measuring at each step the distance from one caliper's hull edge to the opposite anchor vertex.
 * It keeps the smallest distance and its direction. Centroid(Curve2d) hands the curve to
 * NetTopologySuite and reads back the centroid of a polygon or line string. Centroid(List) applies
 * the shoelace centroid formula and falls back to a vertex average when the area is zero.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Convert;
using GeoAPI.Geometries;
using GeoAPI.Coordinates;
using NetTopologySuite.Coordinates.Simple;
using GisSharpBlog.NetTopologySuite.Geometries;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Operation.ConvexHull;
using BelleRex.Geometry.Operation;

namespace BelleRex.Geometry.Operation
{

    /// <summary>
    /// 全局算法实现
    /// </summary>
    public class Algorithms
    {
        /// <summary>
        /// Rotating Calipers算法实现
        /// </summary>
        /// <param name="aPntIn">Points</param>
        /// <param name="minWidthDirection">minimum width direction</param>
        /// <param name="minWidth">minimum width</param>
        public static void RotatingCalipers(List<Point3d> aPntIn, out Vector3d minWidthDirection, out double minWidth)
        {
            // Defaults apply to the out values when fewer than three points are given.
            minWidthDirection = Vector3d.Zero;
            minWidth = 0.0;
            if (aPntIn.Count < 3)
            {
                return;
            }

            List<Point3d> aPts = ConvexHull2d.ComputeHull(aPntIn);

            //构建凸包的包象限线
            int minY = 0, maxY = 0;
            double maxWidth, rotateAngle = 0.0, cw;
            // minWidth and maxWidth briefly hold the lowest and highest Y. Strict comparisons keep
            // the first index on ties.
            maxWidth = aPts[0].Y;
            minWidth = aPts[0].Y;
            for (int i = 0; i < aPts.Count; i++)
            {
                if (maxWidth < aPts[i].Y)
                {
                    maxWidth = aPts[i].Y;
                    maxY = i;
                }

                if (minWidth > aPts[i].Y)
                {
                    minWidth = aPts[i].Y;
                    minY = i;
                }
            }

            // -1 means no width has been measured yet, as tested below. A hull of under three
            // points therefore returns -1.
            minWidth = -1;
            // The caliper anchored at the lowest vertex starts along -X and the one at the highest
            // along +X.
            Vector3d UpDir = new Vector3d(-1.0, 0.0);
            Vector3d DownDir = new Vector3d(1.0, 0.0);
            int pointCount = aPts.Count;
            if (aPts.Count < 3)
            {
                return;
            }

            // Each pass adds the smaller caliper turn, so the loop ends once the total rotation
            // passes 180 degrees.
            while (rotateAngle <= 180.0)
            {
                //计算顶边和底边的单位化向量方向
                Vector3d upEdge = new Vector3d(
                    aPts[(minY + 1) % pointCount].X - aPts[minY % pointCount].X,
                    aPts[(minY + 1) % pointCount].Y - aPts[minY % pointCount].Y);

                Vector3d downEdge = new Vector3d(
                    aPts[(maxY + 1) % pointCount].X - aPts[maxY % pointCount].X,
                    aPts[(maxY + 1) % pointCount].Y - aPts[maxY % pointCount].Y);

                Angle upDownAngle = upEdge.Angle(UpDir);
                double upAngle = upDownAngle.InDegrees;
                double downAngle = downEdge.Angle(DownDir).InDegrees;

                //按两边夹角的较小角旋转
                Matrix3d m3d = Matrix3d.RotateZ(Angle.FromDegrees(-System.Math.Min(upAngle, downAngle)));
                UpDir = m3d * UpDir;
                DownDir = m3d * DownDir;

                //计算长度，更新最小宽度
                if (upAngle < downAngle)
                {
                    Point3d p0 = aPts[minY % pointCount];
                    Point3d p1 = p0;
                    // p1 lies 1000 edge vectors along the edge, which gives the line a finite
                    // second point.
                    p1 = p1 + upEdge * 1000.0;
                    Point3d projectPnt = aPts[minY % pointCount];
                    Line3d upLine = new Line3d(p0, p1);
                    ProjectResult v = upLine.Project(aPts[maxY % pointCount]);
                    // If the projection yields no point, cw falls back to the distance between the
                    // two anchors.
                    if (v.ProjectPoints.Count > 0)
                    {
                        projectPnt = v.ProjectPoints[0].Point;
                    }
                    cw = (projectPnt - aPts[maxY % pointCount]).Length();
                    ++minY;
                }
                else
                {
                    // The same measurement is mirrored for the other caliper. Equal angles also
                    // come here.
                    Point3d p0 = aPts[maxY % pointCount];
                    Point3d p1 = p0;
                    p1 = p1 + downEdge * 1000.0;
                    Line3d upLine = new Line3d(p0, p1);
                    Point3d projectPnt = aPts[maxY % pointCount];
                    ProjectResult v = upLine.Project(aPts[minY % pointCount]);
                    if (v.ProjectPoints.Count > 0)
                    {
                        projectPnt = v.ProjectPoints[0].Point;
                    }
                    cw = (projectPnt - aPts[minY % pointCount]).Length();
                    ++maxY;
                }

                if (minWidth == -1 || minWidth > cw)
                {
                    minWidth = cw;
                    // The direction stored is the rotated caliper at the highest-Y anchor.
                    minWidthDirection = DownDir;
                }

                rotateAngle += System.Math.Min(upAngle, downAngle);
            }
        }

        /// <summary>
        /// 求质心
        /// </summary>
        /// <param name="curve">曲线；封闭时按面计算，否则按线计算</param>
        public static Point3d Centroid(Curve2d curve)
        {
            IGeometryFactory<Coordinate> _geomFactory = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            var converter = new NTSGeometryConverter<Coordinate>(_geomFactory);
            IGeometry aGeo = null;
            // A closed curve becomes a polygon and yields an area centroid. An open one becomes a
            // line string and yields a length-weighted centroid.
            if (curve.IsClosed())
                aGeo = converter.Face2dToPolygon(new Face2d(PolyCurveFactory.CreatePolyCurve(curve)), 1.0);
            else
                aGeo = converter.Curve2dToLineString(curve, 1.0);
            IPoint centroid = aGeo.Centroid;
            // Only X and Y are carried over, so Z is dropped.
            var cen = new Point3d(centroid[Ordinates.X], centroid[Ordinates.Y]);
            return cen;
        }

        /// <summary>
        /// compute centroid of a points
        /// </summary>
        /// <param name="points">points</param>
        /// <returns>output</returns>
        public static Point3d Centroid(List<Point3d> points)
        {
            double A = 0.0;
            double Cx = 0.0;
            double Cy = 0.0;

            // Only pairs (i, i+1) are summed, so the closing edge counts only if the last point
            // repeats the first. The Count-1 average below relies on the same layout.
            for (int i = 0; i < points.Count - 1; ++i)
            {
                Point3d p = points[i];
                Point3d q = points[i + 1];
                Cx += (p.X + q.X) * (p.X * q.Y - q.X * p.Y);
                Cy += (p.Y + q.Y) * (p.X * q.Y - q.X * p.Y);
                A += p.X * q.Y - q.X * p.Y;
            }

            // Zero area, such as collinear points, falls back to the mean of all points except the
            // last.
            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(A))
            {
                Cx = Cy = 0.0;
                for (int i = 0; i < points.Count - 1; ++i)
                {
                    Cx += points[i].X;
                    Cy += points[i].Y;
                }

                Cx /= (points.Count - 1.0);
                Cy /= (points.Count - 1.0);
            }
            else
            {
                // Signed area cancels the winding sign. For the unit square closed back to (0,0),
                // A=2/2=1 and Cx=3/6=0.5, and likewise Cy.
                A /= 2.0;
                Cx /= (6.0 * A);
                Cy /= (6.0 * A);
            }

            return new Point3d(Cx, Cy);
        }
    }
}
