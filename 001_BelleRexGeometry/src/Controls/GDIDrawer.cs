/*
 * Renders the geometry library's lines, arcs, poly-curves, faces, polygons, boxes, points and text
 * onto a GDI+ drawing target reached through an IGDIDrawerGraphics wrapper. Each drawing method
 * calls ApplyDrawState, which copies the current DrawState into one shared pen, fill brush and
 * text brush and sets smoothing, so style changes take effect at the next call. Points are
 * multiplied by the Transform matrix and then reduced to float X and Y, dropping Z. Arcs go to
 * GDI+ as native arcs only while Transform equals identity; otherwise they are flattened into line
 * strips through Arc3d. The generic DrawCurve overloads dispatch by runtime type to the specific
 * methods, and poly-curves and faces reuse the same per-segment logic.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Draw;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Controls
{
    // An IDrawer using GDI+
    public class GDIDrawer : IDrawer, System.IDisposable
    {
        /// <summary>
        /// Drawing target; it stays null until Graphics or IGDIDrawerGraphics is assigned, so one
        /// of them must be set before any drawing or measuring call.
        /// </summary>
        private IGDIDrawerGraphics _G;
        /// <summary>
        /// Held only to reach the viewer's camera through the Camera property.
        /// </summary>
        private GDISurface _GdiSurface;

        /// <summary>
        /// The pen, fill brush and text brush are created once and re-coloured by ApplyDrawState on
        /// each draw rather than rebuilt; Dispose releases them.
        /// </summary>
        private Pen _Pen;
        private SolidBrush _Brush;
        private SolidBrush _TextBrush;

        /// <summary>
        /// Current style, read afresh by ApplyDrawState at every draw, so assigning a new DrawState
        /// or changing this one affects only later calls.
        /// </summary>
        private DrawState _DrawState;

        /// <summary>
        /// Applied to every point before it reaches GDI+, starting as identity; DrawText and
        /// TextBoundingBox place text without it.
        /// </summary>
        private Matrix3d _Transform;

        // Setter & getter for the surface that we draw on
        public Graphics Graphics
        {
            // Wraps the given GDI+ Graphics in a GDIDrawerGraphics, replacing any previous target.
            set
            {
                _G = new GDIDrawerGraphics(value);
            }

            get
            {
                // Only a GDIDrawerGraphics wrapper exposes its Graphics; a target set through
                // IGDIDrawerGraphics with another implementation yields null here.
                if (_G is GDIDrawerGraphics)
                {
                    return (_G as GDIDrawerGraphics).Graphics;
                }
                else
                {
                    return null;
                }
            }
        }

        public IGDIDrawerGraphics IGDIDrawerGraphics
        {
            // Lets a caller supply any IGDIDrawerGraphics implementation in place of a wrapped
            // Graphics.
            set
            {
                _G = value;
            }

            get
            {
                return _G;
            }
        }


        public DrawState DrawState
        {
            get
            {
                return _DrawState;
            }

            set
            {
                _DrawState = value;
            }
        }

        public Camera Camera
        {
            get
            {
                // Reads the camera through the surface's viewer on each access rather than caching
                // it.
                return _GdiSurface.Viewer.Camera;
            }
        }

        public Matrix3d Transform
        {
            get
            {
                return _Transform;
            }
            set
            {
                _Transform = value;
            }
        }

        /// <summary>
        /// The pen and brushes start from a default DrawState; ApplyDrawState overwrites their
        /// settings before anything is drawn. No drawing target is set here.
        /// </summary>
        public GDIDrawer(GDISurface surface)
        {
            _GdiSurface = surface;

            _DrawState = new DrawState();

            _Pen = new Pen(_DrawState.LineColor, _DrawState.LineThickness);
            _Brush = new SolidBrush(_DrawState.FillColor);
            _TextBrush = new SolidBrush(_DrawState.TextColor);

            _Transform = Matrix3d.Identity();
        }

        // Draw a 2D line
        public void DrawLine(Line2d line)
        {
            // A null line is ignored: nothing is drawn and no style is applied.
            if (line == null)
            {
                return;
            }
            // Transform maps the endpoints; after the product only X and Y are kept, cast to float
            // for GDI+.
            Point3d p1 = Transform * line.GetStartPoint();
            Point3d p2 = Transform * line.GetEndPoint();

            ApplyDrawState();
            _G.DrawLine(_Pen, new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));
        }

        // Draw a 3D line
        public void DrawLine(Line3d line)
        {
            if (line == null)
            {
                return;
            }
            // Same path as the 2D overload: Z survives the transform but is discarded when the
            // PointF values are built.
            Point3d p1 = Transform * line.GetStartPoint();
            Point3d p2 = Transform * line.GetEndPoint();

            ApplyDrawState();
            _G.DrawLine(_Pen, new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));
        }

        public void DrawArc(Arc2d arc)
        {
            if (arc == null)
            {
                return;
            }

            // The GDI+ sweep sign follows IsClockwise: counterclockwise arcs keep the sweep angle,
            // clockwise ones negate it. A clockwise arc starting at 30 degrees with a 90 degree
            // sweep becomes DrawArc(r, 30, -90).
            float sweep = 1.0f;

            if (arc.IsClockwise())
            {
                sweep = -1.0f;
            }

            // GDI+ cuts arcs from the ellipse inside a rectangle, so r is the bounding square of
            // the full circle: centre (5, 5) with radius 2 gives x 3, y 3, width 4, height 4.
            RectangleF r;
            Point3d P = arc.CenterPoint;
            r = new RectangleF((float)(P.X - (arc.Radius)), (float)(arc.CenterPoint.Y - (arc.Radius)),
                    (float)(2 * (arc.Radius)), (float)(2 * (arc.Radius)));

            ApplyDrawState();
            // r is built from untransformed coordinates, so the native arc only matches while
            // Transform is identity; any other matrix sends the arc through the Arc3d overload,
            // which transforms every sample point.
            if (Transform == Matrix3d.Identity())
            {
                _G.DrawArc(
                    _Pen,
                    r,
                    (float)(arc.GetStartAngle().InDegrees),
                    (sweep) * (float)(arc.GetArcSweepAngle().InDegrees)
                    );
                return;
            }
            else
            {
                DrawArc(new Arc3d(arc));
                return;
            }
        }

        public void DrawArc(Arc3d arc)
        {
            if (arc == null)
            {
                return;
            }

            // Approximate(2.0) supplies parameter values along the arc; each becomes a point
            // through Position and is mapped by Transform, so the arc is drawn as a polyline
            // whatever matrix is set.
            List<Point3d> PointList = arc.Approximate(2.0).ConvertAll<Point3d>(delegate(double u) { return Transform * arc.Position(u); });

            PointF[] pts = new PointF[PointList.Count];
            for (int i = 0; i < PointList.Count; i++)
            {
                pts[i] = new PointF((float)PointList[i].X, (float)PointList[i].Y);
            }

            ApplyDrawState();

            // Consecutive points are joined in a single DrawLines call, one stroke for the whole
            // arc.
            _G.DrawLines(_Pen, pts);
        }

        public void DrawPolyCurve(PolyCurve2d polyCurve)
        {
            if (polyCurve == null)
            {
                return;
            }
            // Style is applied once for the whole poly-curve; DrawPolyCurveSegment draws lines
            // without reapplying it.
            ApplyDrawState();

            int numSegments = polyCurve.GetSegmentCount();
            for (int i = 0; i < numSegments; i++)
            {
                // Segments are drawn one at a time; any that are neither Line2d nor Arc2d are
                // skipped by DrawPolyCurveSegment.
                Curve2d segment = polyCurve.GetCurveSegmentCopy(i);
                DrawPolyCurveSegment(segment);
            }
        }

        public void DrawPolyCurve(PolyCurve3d polyCurve)
        {
            if (polyCurve == null)
            {
                return;
            }
            ApplyDrawState();

            int numSegments = polyCurve.GetSegmentCount();
            for (int i = 0; i < numSegments; i++)
            {
                // Each segment goes to the 3D DrawPolyCurveSegment, which draws lines directly and
                // hands arcs to the Arc3d overload.
                Curve3d segment = polyCurve.GetCurveSegmentCopy(i);
                DrawPolyCurveSegment(segment);
            }
        }

        public void DrawCurve(Curve.Curve curve)
        {
            if (curve == null)
            {
                return;
            }

            // Dispatch on runtime type: the 2D and 3D families are told apart first, then each
            // concrete type goes to its own method; a curve matching none of them draws nothing.
            if (curve is Curve2d)
            {
                if (curve is Line2d)
                {
                    DrawLine(curve as Line2d);
                    return;
                }
                if (curve is Arc2d)
                {
                    DrawArc(curve as Arc2d);
                    return;
                }
                if (curve is PolyCurve2d)
                {
                    DrawPolyCurve(curve as PolyCurve2d);
                    return;
                }
            }
            else if (curve is Curve3d)
            {
                if (curve is Line3d)
                {
                    DrawLine(curve as Line3d);
                    return;
                }
                if (curve is Arc3d)
                {
                    DrawArc(curve as Arc3d);
                    return;
                }
                if (curve is PolyCurve3d)
                {
                    DrawPolyCurve(curve as PolyCurve3d);
                    return;
                }
            }
        }

        /// <summary>
        /// Same dispatch limited to 2D curves; subclasses not listed here are ignored.
        /// </summary>
        public void DrawCurve(Curve2d curve)
        {
            if (curve == null)
            {
                return;
            }

            if (curve is Line2d)
            {
                DrawLine(curve as Line2d);
                return;
            }
            if (curve is Arc2d)
            {
                DrawArc(curve as Arc2d);
                return;
            }
            if (curve is PolyCurve2d)
            {
                DrawPolyCurve(curve as PolyCurve2d);
                return;
            }
        }

        /// <summary>
        /// Same dispatch limited to 3D curves; subclasses not listed here are ignored.
        /// </summary>
        public void DrawCurve(Curve3d curve)
        {
            if (curve == null)
            {
                return;
            }

            if (curve is Line3d)
            {
                DrawLine(curve as Line3d);
                return;
            }
            if (curve is Arc3d)
            {
                DrawArc(curve as Arc3d);
                return;
            }
            if (curve is PolyCurve3d)
            {
                DrawPolyCurve(curve as PolyCurve3d);
                return;
            }
        }

        public void DrawPoint(Point3d point, float size)
        {
            ApplyDrawState();
            // Only the centre is transformed; size stays in GDI+ units and is not scaled by
            // Transform.
            point = Transform * point;
            // Fill and border are independent flags; fill is drawn first so the border lies on
            // top. The ellipse is centred on the point: centre (10, 20) with size 4 gives the
            // rectangle 8, 18, 4, 4.
            if ((_DrawState.DrawStyle & DrawStyle.Fill) == DrawStyle.Fill)
            {
                _G.FillEllipse(_Brush, (float)((point.X) - (size / 2)), (float)((point.Y) - (size / 2)), size, size);
            }
            if ((_DrawState.DrawStyle & DrawStyle.Border) == DrawStyle.Border)
            {
                _G.DrawEllipse(_Pen, (float)((point.X) - (size / 2)), (float)((point.Y) - (size / 2)), size, size);
            }
        }

        public void DrawFace(Face2d face)
        {
            ApplyDrawState();
            // Holes are removed by clipping rather than by subtracting them from the path: the
            // clip is reset, set to the visible bounds, each hole path is excluded, then the
            // contour is filled. Any clip the caller had set is lost, since the clip is reset
            // before and after.
            if ((_DrawState.DrawStyle & DrawStyle.Fill) == DrawStyle.Fill)
            {
                // Clear out existing clipping
                _G.ResetClip();

                // Define a clip rectangle over the visible view.
                RectangleF NewRect = _G.VisibleClipBounds;

                _G.SetClip(NewRect);

                // Exclude holes in the clip
                foreach (Curve2d holeCurve in face.Holes)
                {
                    // Hole paths come from MakeCurveIntoPath, so only poly-curves and closed arcs
                    // cut anything out.
                    GraphicsPath GP = MakeCurveIntoPath(holeCurve);
                    _G.SetClip(GP, System.Drawing.Drawing2D.CombineMode.Exclude);
                }

                // Fill the rest
                {
                    GraphicsPath GP = MakeCurveIntoPath(face.Contour);
                    _G.FillPath(_Brush, GP);
                    // Clearing the clip here keeps the excluded holes from hiding later drawing.
                    _G.ResetClip();
                }
            }

            // The outline is drawn after the fill so it stays visible over it; each part goes
            // through DrawCurve and so uses the current Transform.
            if ((_DrawState.DrawStyle & DrawStyle.Border) == DrawStyle.Border)
            {
                // A null contour is skipped for the border; in the fill branch it produces an
                // empty path and nothing is filled.
                if (face.Contour != null)
                {
                    DrawCurve((Curve2d)(face.Contour));
                }
                foreach (Curve2d holeCurve in face.Holes)
                {
                    DrawCurve(holeCurve);
                }
            }
        }

        public void DrawSimplePolygon(SimplePolygon polygon)
        {
            GraphicsPath gp = new GraphicsPath();
            // Adds the edge from point i to i + 1 for each consecutive pair; the edge back to the
            // first point comes from CloseFigure. For points A, B, C the loop adds A-B and B-C and
            // CloseFigure adds C-A. With fewer than two points the path stays empty.
            for (int i = 0; i < polygon.Points.Count - 1; i++)
            {
                Point3d p1 = Transform * polygon.Points[i];
                Point3d p2 = Transform * polygon.Points[(i + 1) % polygon.Points.Count];
                gp.AddLine(new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));
            }
            gp.CloseFigure();

            ApplyDrawState();
            // Fill and border use the same path, so they line up exactly.
            if ((_DrawState.DrawStyle & DrawStyle.Fill) == DrawStyle.Fill)
            {
                _G.FillPath(_Brush, gp);
            }
            if ((_DrawState.DrawStyle & DrawStyle.Border) == DrawStyle.Border)
            {
                _G.DrawPath(_Pen, gp);
            }
        }

        public void DrawBoundingBox(BoundingBox3d box)
        {
            // The box becomes a closed five-point poly-curve running lower-left, upper-left,
            // upper-right, lower-right and back to lower-left; only X and Y of the corners reach
            // the screen.
            ApplyDrawState();
            PolyCurve2d PC;
            PC = new PolyCurve2d(box.LowerLeftCorner);
            PC.AddControlPointLast(box.LowerLeftCorner + new Vector3d(0.0, box.SizeY));
            PC.AddControlPointLast(box.UpperRightCorner);
            PC.AddControlPointLast(box.UpperRightCorner + new Vector3d(0.0, -box.SizeY));
            PC.AddControlPointLast(box.LowerLeftCorner);
            // DrawPolyCurve applies Transform and the style, so the box follows the same matrix as
            // other geometry.
            DrawPolyCurve(PC);
        }

        /// <summary>
        /// Bottom vertical alignment is the default.
        /// </summary>
        public void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign align)
        {
            DrawText(text, font, pos, dir, align, TextAlignV.Bottom);
        }

        public void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign alignHor, TextAlignV alignVert)
        {
            ApplyDrawState();
            // Z is removed from the anchor and direction; only the angle of dir in the XY plane is
            // used.
            pos.ProjectOntoXY();
            dir.ProjectOntoXY();

            SizeF textSize = _G.MeasureString(text, font);

            float textWidth = 0;
            // Horizontal offset from the anchor: Left keeps 0, Center moves back by half the
            // width, Right by the full width.
            if (alignHor == TextAlign.Center)
            {
                textWidth = textSize.Width / 2.0f;
            }
            else if (alignHor == TextAlign.Right)
            {
                textWidth = textSize.Width;
            }

            float textHeight = 0;
            // Vertical offset: Bottom keeps 0, Middle uses half the height, Top the full height.
            if (alignVert == TextAlignV.Middle)
            {
                textHeight = textSize.Height / 2.0f;
            }
            else if (alignVert == TextAlignV.Top)
            {
                textHeight = textSize.Height;
            }

            // The graphics is mirrored in Y below, so the anchor's Y is negated here and y is set
            // to -pos.Y minus the text height; after the mirror the text covers pos.Y to pos.Y
            // plus its height, the same span TextBoundingBox uses.
            pos.Y = -pos.Y;
            float y = (float)pos.Y - textSize.Height;
            Angle angle = new Angle(dir);
            // The caller's transform is saved and restored at the end, since the following calls
            // change it.
            System.Drawing.Drawing2D.Matrix oldTransform = _G.Transform;

            // GDI+ prepends these by default, so points meet them in reverse order: first the
            // alignment shift, then a rotation by -angle about the anchor, then the Y mirror.
            // Rotating by -angle inside the mirrored space turns the text by +angle once mirrored.
            _G.ScaleTransform(1, -1);
            _G.TranslateTransform((float)pos.X, (float)pos.Y);
            _G.RotateTransform((float)(-angle.InDegrees));
            _G.TranslateTransform(-(float)pos.X, -(float)pos.Y);

            // In mirrored space +textHeight becomes a downward shift, so Middle and Top move the
            // text down by half or all of its height. For a 40 by 10 text centred both ways with
            // dir along X, the shift is 20 left and 5 down, putting the anchor at the text's
            // centre.
            _G.TranslateTransform(-textWidth, textHeight);

            // One glyph's size, scaled by the lengths of the transform's two axis vectors (first
            // and second matrix rows), estimates how large characters end up on the device.
            SizeF size = _G.MeasureString("O", font);

            Vector2d v;
            v = new Vector2d(_G.Transform.Elements[0], _G.Transform.Elements[1]);
            Vector2d w;
            w = new Vector2d(_G.Transform.Elements[2], _G.Transform.Elements[3]);

            double testx = (double)size.Width * v.Length();
            double testy = (double)size.Height * w.Length();

            // Text is drawn only if both estimates exceed 0.05, so text too small to see is
            // skipped; the transform is restored either way.
            if (System.Math.Abs(testx) > 0.05 && System.Math.Abs(testy) > 0.05)
            {
                _G.DrawString(text, font, _TextBrush, new PointF((float)pos.X, y));
            }

            _G.Transform = oldTransform;
        }

        public BoundingBox3d TextBoundingBox(string text, Font font, Point3d pos, Vector3d dir, TextAlign align)
        {
            return TextBoundingBox(text, font, pos, dir, align, TextAlignV.Bottom);
        }

        /// <summary>
        /// Computes the box text would occupy using the same alignment rules as DrawText, in
        /// drawing coordinates with Y up, so Middle and Top move the box down.
        /// </summary>
        public BoundingBox3d TextBoundingBox(string text, Font font, Point3d pos, Vector3d dir, TextAlign alignHor, TextAlignV alignVert)
        {
            // These offsets must stay identical to DrawText so the box matches where the text is
            // drawn.
            SizeF textSize = _G.MeasureString(text, font);

            float textWidth = 0;
            if (alignHor == TextAlign.Center)
            {
                textWidth = textSize.Width / 2.0f;
            }
            else if (alignHor == TextAlign.Right)
            {
                textWidth = textSize.Width;
            }

            float textHeight = 0;
            if (alignVert == TextAlignV.Middle)
            {
                textHeight = textSize.Height / 2.0f;
            }
            else if (alignVert == TextAlignV.Top)
            {
                textHeight = textSize.Height;
            }

            pos.ProjectOntoXY();
            dir.ProjectOntoXY();
            Angle angle = new Angle(dir);
            // v moves the anchor to the origin and back so the rotation turns the box about the
            // anchor.
            Vector3d v = pos - Point3d.Origin;

            // Unrotated box from the anchor, right by the text width and up by its height.
            PolyCurve2d pc = new PolyCurve2d(pos);
            pc.AddControlPointLast(new Point3d(pos.X, pos.Y + textSize.Height));
            pc.AddControlPointLast(new Point3d(pos.X + textSize.Width, pos.Y + textSize.Height));
            pc.AddControlPointLast(new Point3d(pos.X + textSize.Width, pos.Y));
            pc.AddControlPointLast(pos);
            // Applied right to left, as with Transform * point: first the alignment shift, then
            // rotation by angle about the anchor. With the anchor at (100, 50), a 40 by 10 text,
            // Right and Top alignment and dir along X, the corners (100, 50) to (140, 60) shift to
            // (60, 40) to (100, 50), so the anchor becomes the top-right corner.
            pc.Transform(
                Matrix3d.Translate(v) *
                Matrix3d.RotateZ(angle) *
                Matrix3d.Translate(-v) *
                Matrix3d.Translate(-textWidth, -textHeight)
                );

            // The result is the bounding box of the rotated outline.
            return pc.BoundingBox;
        }

        /// <summary>
        /// Draws one segment with the pen as already set up by the caller; segment types other than
        /// Line2d and Arc2d draw nothing.
        /// </summary>
        private void DrawPolyCurveSegment(Curve2d segment)
        {
            if (segment == null)
            {
                return;
            }

            if (segment is Line2d)
            {
                Line2d line = segment as Line2d;
                Point3d p1 = Transform * line.GetStartPoint();
                Point3d p2 = Transform * line.GetEndPoint();

                _G.DrawLine(_Pen, new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));
            }
            else if (segment is Arc2d)
            {
                Arc2d arc = segment as Arc2d;
                float sweep = 1.0f;

                if (arc.IsClockwise())
                {
                    sweep = -1.0f;
                }


                // Same choice as DrawArc(Arc2d): a native GDI+ arc from the bounding square while
                // Transform is identity, otherwise a transformed polyline through Arc3d, which
                // also reapplies the draw state.
                if (Transform == Matrix3d.Identity())
                {
                    RectangleF r;
                    Point3d P = arc.CenterPoint;
                    r = new RectangleF((float)(P.X - (arc.Radius)), (float)(arc.CenterPoint.Y - (arc.Radius)),
                            (float)(2 * (arc.Radius)), (float)(2 * (arc.Radius)));

                    _G.DrawArc(
                        _Pen,
                        r,
                        (float)(arc.GetStartAngle().InDegrees),
                        (sweep) * (float)(arc.GetArcSweepAngle().InDegrees)
                        );
                }
                else
                {
                    DrawArc(new Arc3d(arc));
                }
            }
        }

        /// <summary>
        /// 3D counterpart: lines are drawn directly with Transform applied, arcs go through the
        /// Arc3d overload, and other types draw nothing.
        /// </summary>
        private void DrawPolyCurveSegment(Curve3d segment)
        {
            if (segment == null)
            {
                return;
            }

            if (segment is Line3d)
            {
                Line3d line = segment as Line3d;
                Point3d p1 = Transform * line.GetStartPoint();
                Point3d p2 = Transform * line.GetEndPoint();

                _G.DrawLine(_Pen, new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));
            }
            else if (segment is Arc3d)
            {
                DrawArc(segment as Arc3d);
            }
        }

        /// <summary>
        /// Builds the path DrawFace uses for filling and for clipping out holes. A null curve
        /// returns an empty path. Poly-curve segments are appended to one figure, where GDI+ joins
        /// each new piece to the previous end point. A lone Arc2d contributes only when it is
        /// closed; any other curve type adds nothing. The figure is closed when the curve reports
        /// itself closed.
        /// </summary>
        private GraphicsPath MakeCurveIntoPath(Curve2d curve)
        {
            GraphicsPath gp = new GraphicsPath();

            if (curve == null)
            {
                return gp;
            }

            if (curve is PolyCurve2d)
            {
                PolyCurve2d PC = curve as PolyCurve2d;
                int NumSegs = PC.GetSegmentCount();

                for (int i = 0; i < NumSegs; i++)
                {
                    Curve2d segment = PC.GetCurveSegmentCopy(i);

                    if (segment is Line2d)
                    {
                        Line2d line = segment as Line2d;
                        Point3d p1 = Transform * line.GetStartPoint();
                        Point3d p2 = Transform * line.GetEndPoint();

                        gp.AddLine(new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y));

                    }
                    else if (segment is Arc2d)
                    {
                        {
                            Arc2d arc = segment as Arc2d;
                            // Same rule as when drawing: the native arc needs the identity
                            // transform, otherwise the arc is sampled and its transformed points
                            // joined by lines.
                            if (Transform == Matrix3d.Identity())
                            {
                                float sweep = 1.0f;

                                if (arc.IsClockwise())
                                {
                                    sweep = -1.0f;
                                }

                                RectangleF r;
                                Point3d P = arc.CenterPoint;
                                r = new RectangleF((float)(P.X - (arc.Radius)), (float)(arc.CenterPoint.Y - (arc.Radius)),
                                        (float)(2 * (arc.Radius)), (float)(2 * (arc.Radius)));

                                gp.AddArc(
                                    r,
                                    (float)(arc.GetStartAngle().InDegrees),
                                    (sweep) * (float)(arc.GetArcSweepAngle().InDegrees)
                                    );
                            }
                            else
                            {
                                List<Point3d> PointList = arc.Approximate(2.0).ConvertAll<Point3d>(delegate(double u) { return Transform * arc.Position(u); });
                                // Walks neighbouring pairs, so n sample points give n - 1 lines.
                                for (int k = 0; k < PointList.Count - 1; k++)
                                {
                                    gp.AddLine(new PointF((float)PointList[k].X, (float)PointList[k].Y),
                                                     new PointF((float)PointList[k + 1].X, (float)PointList[k + 1].Y));
                                }
                            }
                        }

                    }

                }
            }
            else if (curve is Arc2d)
            {
                Arc2d arc = curve as Arc2d;

                // Only a closed arc is turned into a path here; an open lone arc leaves the path
                // empty.
                if (arc.IsClosed())
                {
                    float sweep = 1.0f;

                    if (arc.IsClockwise())
                    {
                        sweep = -1.0f;
                    }

                    if (Transform == Matrix3d.Identity())
                    {
                        RectangleF r;
                        Point3d P = arc.CenterPoint;
                        r = new RectangleF((float)(P.X - (arc.Radius)), (float)(arc.CenterPoint.Y - (arc.Radius)),
                                (float)(2 * (arc.Radius)), (float)(2 * (arc.Radius)));

                        gp.AddArc(
                            r,
                            (float)(arc.GetStartAngle().InDegrees),
                            (sweep) * (float)(arc.GetArcSweepAngle().InDegrees)
                            );
                    }
                    else
                    {
                        List<Point3d> PointList = arc.Approximate(2.0).ConvertAll<Point3d>(delegate(double u) { return Transform * arc.Position(u); });
                        for (int k = 0; k < PointList.Count - 1; k++)
                        {
                            gp.AddLine(new PointF((float)PointList[k].X, (float)PointList[k].Y),
                                             new PointF((float)PointList[k + 1].X, (float)PointList[k + 1].Y));
                        }
                    }
                }
            }

            // curve cannot be null here because of the early return above.
            if (curve.IsClosed())
            {
                gp.CloseFigure();
            }
            return gp;
        }

        /// <summary>
        /// Copies the current DrawState onto the shared pen and brushes and sets smoothing on the
        /// target; each drawing method calls it first so every call sees the latest state.
        /// </summary>
        private void ApplyDrawState()
        {
            _Pen.Color = _DrawState.LineColor;
            _Pen.Width = _DrawState.LineThickness;
            _Brush.Color = _DrawState.FillColor;
            _TextBrush.Color = _DrawState.TextColor;

            // Dash pattern for lines
            float[] dashPattern = _DrawState.DashPattern;
            // A null pattern or one with fewer than two entries draws solid; otherwise GDI+ reads
            // the array as alternating dash and gap lengths, scaled by the pen width.
            if (dashPattern == null || dashPattern.GetLength(0) <= 1)
            {
                _Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            else
            {
                _Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                _Pen.DashPattern = dashPattern;
            }

            // Draw quality
            DrawState.DrawQualities quality = _DrawState.DrawQuality;
            // Normal turns smoothing off and High turns on anti-aliasing; any other value leaves
            // the target's current mode, which persists between calls.
            if (quality == DrawState.DrawQualities.Normal)
            {
                _G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            }
            else if (quality == DrawState.DrawQualities.High)
            {
                _G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }

            // Set start and end caps
            DrawState.LineCapping cap = _DrawState.StartCap;
            // Each LineCapping value maps to the GDI+ LineCap of the same name; a value outside
            // this list keeps the pen's previous start cap.
            if (cap == DrawState.LineCapping.Flat)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            }
            else if (cap == DrawState.LineCapping.Square)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
            }
            else if (cap == DrawState.LineCapping.Round)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            }
            else if (cap == DrawState.LineCapping.Triangle)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
            }
            else if (cap == DrawState.LineCapping.NoAnchor)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
            }
            else if (cap == DrawState.LineCapping.SquareAnchor)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.SquareAnchor;
            }
            else if (cap == DrawState.LineCapping.RoundAnchor)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
            }
            else if (cap == DrawState.LineCapping.DiamondAnchor)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.DiamondAnchor;
            }
            else if (cap == DrawState.LineCapping.ArrowAnchor)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            }
            else if (cap == DrawState.LineCapping.Custom)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.Custom;
            }
            else if (cap == DrawState.LineCapping.AnchorMask)
            {
                _Pen.StartCap = System.Drawing.Drawing2D.LineCap.AnchorMask;
            }


            // The end cap uses the same mapping; unmatched values keep the previous end cap.
            cap = _DrawState.EndCap;
            if (cap == DrawState.LineCapping.Flat)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            }
            else if (cap == DrawState.LineCapping.Square)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;
            }
            else if (cap == DrawState.LineCapping.Round)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            }
            else if (cap == DrawState.LineCapping.Triangle)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.Triangle;
            }
            else if (cap == DrawState.LineCapping.NoAnchor)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
            }
            else if (cap == DrawState.LineCapping.SquareAnchor)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.SquareAnchor;
            }
            else if (cap == DrawState.LineCapping.RoundAnchor)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
            }
            else if (cap == DrawState.LineCapping.DiamondAnchor)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.DiamondAnchor;
            }
            else if (cap == DrawState.LineCapping.ArrowAnchor)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            }
            else if (cap == DrawState.LineCapping.Custom)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
            }
            else if (cap == DrawState.LineCapping.AnchorMask)
            {
                _Pen.EndCap = System.Drawing.Drawing2D.LineCap.AnchorMask;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Releases only the pen and brushes; the drawing target in _G is not disposed here.
            _Pen.Dispose();
            _Brush.Dispose();
            _TextBrush.Dispose();
        }

        #endregion
    }
}
