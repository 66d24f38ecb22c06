// ======================================================================
// using directives
// ======================================================================
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation.Boolean;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// GDI+ drawing utility class.
    /// </summary>
    public class GDIDraw
    {

        /// <summary>
        /// Global switch read by DrawBoundingBox. It is off by default and affects every caller.
        /// </summary>
        public static bool drawBoundingBox = false;
        /// <summary>
        /// Global switch read by DrawDirectionArrow. It is off by default, so no arrows are drawn
        /// unless it is set.
        /// </summary>
        public static bool drawDirectionArrow = false;

        /// <summary>
        /// Outlines the XY extent of the box in red, using its lower-left corner and its X and Y
        /// sizes; Z is ignored. Nothing is drawn while drawBoundingBox is false.
        /// </summary>
        public static void DrawBoundingBox(Graphics g, BoundingBox3d box)
        {
            if (drawBoundingBox)
            {
                RectangleF r = new RectangleF((float)box.LowerLeftCorner.X, (float)box.LowerLeftCorner.Y, (float)box.SizeX, (float)box.SizeY);
                Pen p = new Pen(Color.Red, -1);
                g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            }
        }

        /// <summary>
        /// Draws the segment in XY between its start and end points, plus the optional box and an
        /// arrow at the middle of its parameter range. A null line draws nothing.
        /// </summary>
        public static void DrawLine(Graphics g, Line2d line, Color c)
        {
            if (line == null)
                return;

            DrawBoundingBox(g, line.BoundingBox);

            Point3d p0 = line.GetStartPoint();
            Point3d p1 = line.GetEndPoint();
            Pen p = new Pen(c, -1);
            g.DrawLine(p, new System.Drawing.PointF((float)(p0.X), (float)(p0.Y)),
                            new System.Drawing.PointF((float)(p1.X), (float)(p1.Y)));

            // The arrow position and tangent are evaluated even when arrows are off;
            // DrawDirectionArrow decides whether to draw.
            double u = line.ParameterRange.Middle();
            DrawDirectionArrow(g, line.Position(u), line.Tangent(u));
        }

        /// <summary>
        /// Draws an integer-coordinate line with no bounding box and no arrow.
        /// </summary>
        public static void DrawLine(Graphics g, Math.LongInt.Line2 line, Color lineColor)
        {
            if (line == null)
                return;
            Math.LongInt.Point2 p0 = line.P0;
            Math.LongInt.Point2 p1 = line.P1;
            Pen p = new Pen(lineColor, -1);
            // Dividing by (float)1 only converts each integer coordinate to float, with no
            // scaling.
            g.DrawLine(p, new System.Drawing.PointF(p0.X / (float)(1), p0.Y / (float)1),
                                  new System.Drawing.PointF(p1.X / (float)(1), p1.Y / (float)1));
        }


        // polyline
        public static void DrawPolyLine(Graphics g, PolyLine2 polyline, Color lineColor, Color pointColor)
        {
            System.Drawing.Pen p = new Pen(lineColor, -1);
            // Maps each polyline segment to its stored point so the whole polyline becomes one
            // PointF list.
            System.Converter<BelleRex.Geometry.Operation.Boolean.PolyLineSeg2, PointF> cu 
                 = seg => { return new PointF((float)seg.Point.GetX() / (float)1, (float)seg.Point.GetY() / (float)1); };

            List<PointF> pa = polyline.Points.ConvertAll(new System.Converter<BelleRex.Geometry.Operation.Boolean.PolyLineSeg2,
                                                        PointF>(cu));
            // Connects the points in list order.
            g.DrawLines(p, pa.ToArray());
            Brush b = new SolidBrush(pointColor);
            // The marker diameter is 0.5 world units, centred by subtracting half the size. For
            // example, the point (10, 4) gives an ellipse at (9.75, 3.75) of size 0.5.
            float defaultSize = 0.5f;
            foreach (PointF thePoint in pa)
            {
                g.FillEllipse(b, (float)(thePoint.X - defaultSize / 2), (float)(thePoint.Y - defaultSize / 2), defaultSize, defaultSize);
            }
        }



        // polygon with holes
        public static void DrawPolygonWithHoles(Graphics g, PolygonWHoles polygon, Color lineColor, Color pointColor, Color fillColor)
        {
            // The contour and every hole are drawn as outlines with the same colours.
            DrawPolyLine(g, polygon.Contour, lineColor, pointColor);
            foreach (PolyLine2 thePoly in polygon.Holes)
                DrawPolyLine(g, thePoly, lineColor, pointColor);
        }


        // point

        public static void DrawPoint(Graphics g, Math.LongInt.Point2 p, Color col)
        {
            Brush b = new SolidBrush(col);
            float defaultSize = 0.5f;
            // Integer point marker with a 0.5-unit diameter, centred on p.
            g.FillEllipse(b, (float)(p.X / (float)1 - defaultSize / 2), (float)(p.Y / (float)1 - defaultSize / 2), defaultSize, defaultSize);
        }

        public static void DrawArc(Graphics g, Arc2d arc, System.Drawing.Color c)
        {
            if (arc == null)
                return;

            DrawBoundingBox(g, arc.BoundingBox);

            float f = 1.0f;
            // Clockwise arcs pass a negated sweep to GDI+, and counterclockwise arcs pass it
            // unchanged.
            if (arc.IsClockwise())
                f = -1.0f;
            
            Pen p = new Pen(c, -1);
            Point3d center = arc.CenterPoint;
            // GDI+ draws an arc inside an ellipse bounding rectangle. Here it is a square of side
            // 2r centred on the arc centre; for example, centre (5, 5) and r = 2 give the
            // rectangle (3, 3, 4, 4).
            RectangleF bounds = new RectangleF((float)(center.X - arc.Radius),
                                                        (float)(center.Y - arc.Radius),
                                                        (float)(2 * arc.Radius),
                                                        (float)(2 * arc.Radius));
            // Angles are converted to degrees for GDI+.
            g.DrawArc(p, bounds, (float)arc.GetStartAngle().InDegrees, (float)(f * arc.GetArcSweepAngle().InDegrees));

            {
                double u = arc.ParameterRange.Middle();
                DrawDirectionArrow(g, arc.Position(u), arc.Tangent(u));
            }
        }

        /// <summary>
        /// Draws one segment only, with no box or arrow. Only Line2d and Arc2d produce output; any
        /// other segment type draws nothing.
        /// </summary>
        public static void DrawPolyCurveSegment(Graphics g, Curve2d segment, Color c)
        {
            if (segment == null)
                return;

            Pen p = new Pen(c, -1);
            if (segment is Line2d)
            {
                Line2d line = segment as Line2d;
                Point3d p0 = line.GetStartPoint();
                Point3d p1 = line.GetEndPoint();
                g.DrawLine(p, new PointF((float)(p0.X), (float)(p0.Y)),
                              new PointF((float)(p1.X), (float)(p1.Y)));
            }
            else if (segment is Arc2d)
            {
                Arc2d arc = segment as Arc2d;
                float f = 1.0f;
                if (arc.IsClockwise())
                    f = -1.0f;

                Point3d center = arc.CenterPoint;
                RectangleF bounds = new RectangleF((float)(center.X - arc.Radius),
                                                            (float)(arc.CenterPoint.Y - arc.Radius),
                                                            (float)(2 * arc.Radius),
                                                            (float)(2 * arc.Radius));
                g.DrawArc(p, bounds, (float)arc.GetStartAngle().InDegrees, (float)(f * arc.GetArcSweepAngle().InDegrees));

            }
        }

        public static void DrawPolyCurve(Graphics g, PolyCurve2d curve, Color c)
        {
            if (curve == null)
                return;

            // One box covers the whole curve, while each segment gets its own arrow at its
            // mid-parameter.
            DrawBoundingBox(g, curve.BoundingBox);

            int n = curve.GetSegmentCount();
            for (int i = 0; i < n; i++)
            {
                Curve2d seg = curve.GetCurveSegmentCopy(i);
                DrawPolyCurveSegment(g, seg, c);

                double u = seg.ParameterRange.Middle();
                DrawDirectionArrow(g, seg.Position(u), seg.Tangent(u));
            }
        }

        /// <summary>
        /// Dispatches on the runtime type to the matching drawing method. Curve types other than
        /// Line2d, Arc2d and PolyCurve2d draw nothing.
        /// </summary>
        public static void DrawCurve(Graphics g, Curve2d curve, Color c)
        {
            if (curve == null)
                return;

            if (curve is Line2d)
            {
                GDIDraw.DrawLine(g, curve as Line2d, c);
            }
            
            else if (curve is Arc2d)
            {
                GDIDraw.DrawArc(g, curve as Arc2d, c);
            }
            else if (curve is PolyCurve2d)
            {
                GDIDraw.DrawPolyCurve(g, curve as PolyCurve2d, c);
            }
        }

        /// <summary>
        /// Draws an open arrowhead as two gray strokes meeting at p and pointing along dir. The
        /// strokes reach back 4 units and spread 2 units to each side.
        /// </summary>
        public static void DrawDirectionArrow(Graphics g, Math.Point3d p, Math.Vector3d dir)
        {
            if( drawDirectionArrow == false)
                return;

            double scale = 4.0;
            dir.ProjectOntoXY();
            // Projecting onto XY and normalizing makes the arrow size independent of the tangent's
            // length and Z component.
            dir.Normalize();
            
            Math.Point3d p0 = p - (scale*dir);
            Math.Vector3d ortho = dir;
            ortho.MakeOrthogonalCCWXY();
            // Example: with p = (0, 0) and dir = (1, 0), p0 = (-4, 0); if the CCW orthogonal is
            // (0, 1), then p1 = (-4, 2) and p2 = (-4, -2).
            Math.Point3d p1 = p0 + (0.5 * scale * ortho);
            Math.Point3d p2 = p0 + (0.5 * scale * (-ortho));


            Pen pen = new Pen(Color.Gray, -1);
            g.DrawLine(pen, (float)(p1.X), (float)(p1.Y), (float)(p.X), (float)(p.Y));
            g.DrawLine(pen, (float)(p2.X), (float)(p2.Y), (float)(p.X), (float)(p.Y));
        }

        public static void DrawIntersectResult(Graphics g, CurveCurveIntersectResult result)
        {
            if (result == null)
                return;

            // Marks every intersection point in cyan.
            foreach (IntersectPoint iPoint in result.IntersectPoints)
            {
                DrawPoint(g, iPoint.Point, Color.Cyan);
            }
        }

        public static void DrawProjectResult(Graphics g, ProjectResult result)
        {
            if (result == null)
                return;
            foreach (ProjectPoint pPoint in result.ProjectPoints)
            {
                Color c = Color.Gray;

                // Projection points are gray by default, light gray for end points and dark gray
                // for singular points.
                if (pPoint.ProjectionType == ProjectionType.EndPoint)
                    c = Color.LightGray;
                if (pPoint.ProjectionType == ProjectionType.SingularPoint)
                    c = Color.DarkGray;
   
                DrawPoint(g, pPoint.Point, c);
            }
        }
        public static void DrawPoint(Graphics g, Math.Point3d p, Color col)
        {
            Brush b = new SolidBrush(col);
            // Marker with a 5-unit diameter centred on p; Z is ignored.
            float defaultSize = 5.0f;
            g.FillEllipse(b, (float)(p.X - defaultSize / 2.0), (float)(p.Y - defaultSize / 2.0), defaultSize, defaultSize);
        }

        #region curves

        

        /// <summary>
        /// Builds a GraphicsPath for the clipping and filling in DrawFace. A null curve gives an
        /// empty path. A PolyCurve2d contributes its line and arc segments in order, and a lone
        /// Arc2d is added only when it is closed. A lone Line2d, or any other curve type, adds no
        /// figure.
        /// </summary>
        public static GraphicsPath MakeCurveIntoPath(Curve2d curve)
        {
            GraphicsPath path = new GraphicsPath();

            if (curve == null)
                return path;

            if (curve is PolyCurve2d)
            {
                PolyCurve2d pc = curve as PolyCurve2d;
                int n = pc.GetSegmentCount();
                for (int i = 0; i < n; i++)
                {
                    Curve2d seg = pc.GetCurveSegmentCopy(i);
                    if (seg is Line2d)
                    {
                        Line2d line = seg as Line2d;
                        Point3d p0 = line.GetStartPoint();
                        Point3d p1 = line.GetEndPoint();
                        path.AddLine(new PointF((float)(p0.X), (float)(p0.Y)),
                                     new PointF((float)(p1.X), (float)(p1.Y)));
                    }
                    else if (seg is Arc2d)
                    {
                        Arc2d arc = seg as Arc2d;
                        float f = 1.0f;
                        if (arc.IsClockwise())
                            f = -1.0f;

                        Point3d center = arc.CenterPoint;
                        RectangleF bounds = new RectangleF((float)(center.X - arc.Radius),
                                                                    (float)(arc.CenterPoint.Y - arc.Radius),
                                                                    (float)(2 * arc.Radius),
                                                                    (float)(2 * arc.Radius));
                        path.AddArc(bounds, (float)arc.GetStartAngle().InDegrees, 
                                    (float)(f * arc.GetArcSweepAngle().InDegrees));

                    }
                }
            }
            else if (curve is Arc2d)
            {
                Arc2d arc = curve as Arc2d;
                if (arc.IsClosed())
                {
                    float f = 1.0f;
                    if (arc.IsClockwise())
                        f = -1.0f;


                    Point3d center = arc.CenterPoint;
                    RectangleF bounds = new RectangleF((float)(center.X - arc.Radius),
                                                                (float)(arc.CenterPoint.Y - arc.Radius),
                                                                (float)(2 * arc.Radius),
                                                                (float)(2 * arc.Radius));
                    path.AddArc(bounds, (float)arc.GetStartAngle().InDegrees,
                                (float)(f * arc.GetArcSweepAngle().InDegrees));
                }
            }

            // CloseFigure joins the last point back to the first, so filling and clipping treat
            // the outline as closed.
            if (curve.IsClosed())
            {
                path.CloseFigure();
            }

            return path;
        }

        public static void DrawFace(Graphics g, Face2d f, Color fillColor, Color borderCol)
        {
            // The clip is reset first so VisibleClipBounds gives the whole visible canvas, in world
            // coordinates, and not what an earlier face left behind.
            g.ResetClip();
            // calculate uncovered area
            RectangleF uncovered = g.VisibleClipBounds;

            // set clipping area
            g.SetClip(uncovered);

            foreach (Curve2d innerCurve in f.Holes)
            {
                GraphicsPath innerCurvePath = MakeCurveIntoPath(innerCurve);
                // Exclude removes each hole's region from the clip, so the later fill leaves the
                // holes empty.
                g.SetClip(innerCurvePath, CombineMode.Exclude);
            }


            {
                // An alpha of 64 out of 255 makes the fill translucent while keeping the RGB of
                // fillColor.
                Brush faceFillColor = new SolidBrush(Color.FromArgb(64, fillColor));
                GraphicsPath contourPath = MakeCurveIntoPath(f.Contour);
                g.FillPath(faceFillColor, contourPath);
                // The clip is reset before drawing outlines, because the hole borders lie in the
                // excluded regions and would otherwise be hidden.
                g.ResetClip();
                DrawCurve(g, f.Contour, borderCol);
                foreach (Curve2d innerCurve in f.Holes)
                {
                    DrawCurve(g, innerCurve, borderCol);
                }
            }
        }

        #endregion
    }
}
