/*
 * Renders a Viewer's camera frame onto a GDI+ Graphics. Paint rebuilds the world-to-pixel matrix
 * and installs it as the Graphics transform, then draws an optional grid, optional axes and each
 * drawable whose bounding box overlaps the camera's view box. Resize must run before painting
 * gives a centred, Y-up picture, because it sets the camera viewport and the flip-and-centre
 * matrix that UpdateWorldProjMatrix appends last. The GDIDrawer shares the surface's Transform and
 * receives the Graphics on every Paint call.
 */
namespace BelleRex.Geometry.Controls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using BelleRex.Geometry.Draw;
    using BelleRex.Geometry.Math;
    using BelleRex.Geometry;
    using BelleRex.Geometry.Curve;

    public class GDISurface
    {
        private Viewer _Viewer = new Viewer();
        private GDIDrawer _Draw;

        private bool _CoordinateAxis = true;
        private bool _CoordinateGrid = true;

        /// <summary>
        /// Device part of the mapping: flips Y so world up is screen up and moves the origin to the
        /// surface centre; it stays identity until Resize is called.
        /// </summary>
        private Matrix _TransformMatrix = new Matrix();
        /// <summary>
        /// Full world-to-pixel matrix, rebuilt by UpdateWorldProjMatrix on every Paint; the getter
        /// hands out this same object, not a copy.
        /// </summary>
        private Matrix _WorldProjMatrix = new Matrix();

        public Viewer Viewer
        {
            get { return _Viewer; }
        }

        public bool CoordinateAxis
        {
            get { return _CoordinateAxis; }
            set { _CoordinateAxis = value; }
        }

        public bool CoordinateGrid
        {
            get { return _CoordinateGrid; }
            set { _CoordinateGrid = value; }
        }

        public Matrix WorldProjMatrix
        {
            get { return _WorldProjMatrix; }
        }

        public Matrix3d Transform
        {
            // Stored on the drawer, so culling in Paint and the axis calculation both read the
            // drawer's transform.
            get { return _Draw.Transform; }
            set { _Draw.Transform = value; }
        }

        public Color BackColor { get; set; }

        // constructor
        public GDISurface()
        {
            _Draw = new GDIDrawer(this);
        }

        // paint the current viewer frame
        public void Paint(Graphics g, Rectangle clipRectangle)
        {
            // Rebuilt first so that camera moves and zooms made since the last paint take effect
            // in this frame.
            UpdateWorldProjMatrix();

            g.Clear(BackColor);

            g.PageUnit = GraphicsUnit.Pixel;
            g.Transform = _WorldProjMatrix;

            // The drawer draws to the Graphics it was last given, so it must be set before any
            // drawing below.
            _Draw.Graphics = g;

            if (_Viewer != null)
            {
                // Computed once per paint and used only to cull drawables.
                BoundingBox3d viewBox = _Viewer.Camera.GetViewBoxIntoWorld();

                if (_CoordinateGrid)
                    DrawCoordinateGrid(_Draw);

                if (_CoordinateAxis)
                    DrawCoordinateAxes(_Draw);

                foreach (IDrawable curDrawable in _Viewer.DrawableList)
                {
                    // Each box is taken under the current Transform, and drawables whose box does
                    // not overlap the view box in X and Y are skipped.
                    BoundingBox3d drawableBoundingBox = curDrawable.GetBoundingBox(Transform);
                    if (viewBox.IsOverlappingXY(drawableBoundingBox))
                        curDrawable.Draw(_Draw);
                }
            }
        }

        public void Resize(System.Drawing.Size newSize)
        {
            Size surfaceSize = newSize;

            if (_Viewer != null) {
                _Viewer.Camera.Viewport = new Viewport(surfaceSize.Width, surfaceSize.Height);
            }

            // Reset first because Scale and Translate accumulate; the flip is applied before the
            // shift, so a point (x, y) becomes (x + cx, cy - y).
            _TransformMatrix.Reset();
            _TransformMatrix.Scale(1.0f, -1.0f);

            // Integer division: an 801 by 600 surface centres at (400, 300).
            Point newCenter = new Point(surfaceSize.Width / 2, surfaceSize.Height / 2);
            _TransformMatrix.Translate(newCenter.X, newCenter.Y, MatrixOrder.Append);
        }

        public void UpdateWorldProjMatrix()
        {
            // Order is subtract camera position, scale by zoom, then flip and centre. For a camera
            // at (100, 50), zoom 2 and an 800 by 600 surface, world (110, 60) becomes (10, 10),
            // then (20, 20), then (20, -20), then pixel (420, 280).
            _WorldProjMatrix.Reset();

            // add 2D transformations to the document 
            // such as translation and/or scale
            if (_Viewer != null)
            {
                _WorldProjMatrix.Translate((float)-_Viewer.Camera.Position.X,
                                           (float)-_Viewer.Camera.Position.Y,
                                           MatrixOrder.Append);

                float zoom = (float)_Viewer.Camera.ScaleFactor;

                _WorldProjMatrix.Scale(zoom, zoom, MatrixOrder.Append);
            }

            // Appended last so the Y flip and centring act on coordinates that are already
            // camera-relative and scaled.
            _WorldProjMatrix.Multiply(_TransformMatrix, MatrixOrder.Append);
        }

        private void DrawCoordinateGrid(IDrawer draw)
        {
            // The caller's draw state is saved here and put back at the end so the grid's colour
            // and pen do not carry over into later drawing.
            DrawState savedDrawState = draw.DrawState;

            // set special coordinate drawing state
            draw.DrawState = new DrawState();

            float interval = 50;
            float size = 2000;
            // 2000 / 50 gives 40 steps, so the loop draws 160 lines spaced 50 world units apart,
            // each reaching 2000 units from the origin in both directions.
            int numIntervals = (int)(size / interval);

            draw.DrawState.LineColor = Color.FromArgb(224, 224, 224);
            draw.DrawState.LineThickness = -1;
            draw.DrawState.DashPattern = null;

            // Starts at 1 so no grid line falls on the axes; each step adds a pair of horizontal
            // and a pair of vertical lines mirrored about the origin.
            for (int ii = 1; ii <= numIntervals; ii++)
            {
                // horizontal lines
                draw.DrawLine(new Line2d(new Point3d(-size, ii * interval),
                                       new Point3d( size, ii * interval)));

                draw.DrawLine(new Line2d(new Point3d(-size, -ii * interval),
                                       new Point3d( size, -ii * interval)));

                // vertical lines
                draw.DrawLine(new Line2d(new Point3d(ii * interval, -size),
                                       new Point3d(ii * interval,  size)));

                draw.DrawLine(new Line2d(new Point3d(-ii * interval, -size),
                                       new Point3d(-ii * interval,  size)));
            }

            // restore drawstate
            draw.DrawState = savedDrawState;
        }

        private void DrawCoordinateAxes(IDrawer draw)
        {
            DrawState savedDrawState = draw.DrawState;

            // set special coordinate drawing state
            draw.DrawState = new DrawState();

            BoundingBox3d viewBoxWorld = _Viewer.Camera.GetViewBoxIntoWorld();

            draw.DrawState.LineColor = Color.DarkGray;
            // Divided by ScaleFactor to offset the zoom that scales world-unit widths; at zoom 4
            // the thickness is 0.5.
            draw.DrawState.LineThickness = 2.0f / (float)_Viewer.Camera.ScaleFactor;
            draw.DrawState.DashPattern = null;

            // axis end points at the borders of the view box
            Point3d westEnd = new Point3d(viewBoxWorld.LowerLeftCorner.X, 0.0);
            Point3d eastEnd = new Point3d(viewBoxWorld.UpperRightCorner.X, 0.0);

            Point3d southEnd = new Point3d(0.0, viewBoxWorld.LowerLeftCorner.Y);
            Point3d northEnd = new Point3d(0.0, viewBoxWorld.UpperRightCorner.Y);

            // map screen units to 3d units
            Point3d temp = Transform * westEnd;
            temp.Y = temp.Z = 0.0;

            // The ratio compares the view box's left edge with its image under Transform. For a
            // Transform that scales X linearly, scaling the ends by it makes their images fall on
            // the box edges. A left edge at -400 under a Transform that doubles X gives temp.X of
            // -800 and a ratio of 0.5.
            double ratio = ((Point3d)viewBoxWorld.LowerLeftCorner).X / temp.X;

            westEnd.X *= ratio;
            eastEnd.X *= ratio;

            temp = Transform * southEnd;
            temp.X = temp.Z = 0.0;

            // Same correction on Y, comparing the bottom edge with the transformed south end.
            ratio = ((Point3d)viewBoxWorld.LowerLeftCorner).Y / temp.Y;

            southEnd.Y *= ratio;
            northEnd.Y *= ratio;

            // draw the x and y axis
            Line2d xAxis = new Line2d(westEnd, eastEnd);
            Line2d yAxis = new Line2d(southEnd, northEnd);

            draw.DrawLine(xAxis);
            draw.DrawLine(yAxis);

            // restore drawstate
            draw.DrawState = savedDrawState;
        }
    }
}
