/*
 * Adapts a System.Drawing.Graphics to IGDIDrawerGraphics by passing each call and property
 * straight to the one Graphics given at construction, with no checks, conversions or state of its
 * own. The wrapper never disposes that Graphics, so whoever created it keeps owning it and must
 * keep it alive while this object is in use.
 */
namespace BelleRex.Geometry.Controls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Hands every IGDIDrawerGraphics call on to a System.Drawing.Graphics.
    /// </summary>
    public class GDIDrawerGraphics : IGDIDrawerGraphics
    {
        private Graphics _Graphics;

        /// <summary>
        /// Exposes the wrapped Graphics for callers that need members the interface does not list.
        /// </summary>
        public Graphics Graphics
        {
            get { return _Graphics; }
        }

        public GDIDrawerGraphics(Graphics graphics)
        {
            _Graphics = graphics;
        }

        public RectangleF VisibleClipBounds
        {
            get { return _Graphics.VisibleClipBounds; }
        }

        public Matrix Transform
        {
            // System.Drawing returns a copy here, so changing the returned Matrix has no effect
            // until it is assigned back through the setter.
            get { return _Graphics.Transform; }
            set { _Graphics.Transform = value; }
        }

        public SmoothingMode SmoothingMode
        {
            set { _Graphics.SmoothingMode = value; }
        }

        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            _Graphics.DrawLine(pen, pt1, pt2);
        }

        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
            _Graphics.DrawArc(pen, rect, startAngle, sweepAngle);
        }

        public void DrawLines(Pen pen, PointF[] points)
        {
            _Graphics.DrawLines(pen, points);
        }

        public void FillEllipse(Brush brush, float x, float y, float width, float height)
        {
            _Graphics.FillEllipse(brush, x, y, width, height);
        }

        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
            _Graphics.DrawEllipse(pen, x, y, width, height);
        }

        public void ResetClip()
        {
            _Graphics.ResetClip();
        }

        public void SetClip(RectangleF rect)
        {
            _Graphics.SetClip(rect);
        }

        /// <summary>
        /// The rectangle overload replaces the clip, but this one merges the path with the current
        /// clip by combineMode; ResetClip goes back to an unlimited clip.
        /// </summary>
        public void SetClip(GraphicsPath path, CombineMode combineMode)
        {
            _Graphics.SetClip(path, combineMode);
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            _Graphics.FillPath(brush, path);
        }

        public void DrawPath(Pen pen, GraphicsPath path)
        {
            _Graphics.DrawPath(pen, path);
        }

        public SizeF MeasureString(string text, Font font)
        {
            return _Graphics.MeasureString(text, font);
        }

        /// <summary>
        /// GDI+ prepends these transforms by default, so the one called last acts first on drawn
        /// points: scaling by 2 and then translating by (10,0) moves a point at x=0 to x=20.
        /// </summary>
        public void ScaleTransform(float sx, float sy)
        {
            _Graphics.ScaleTransform(sx, sy);
        }

        public void TranslateTransform(float dx, float dy)
        {
            _Graphics.TranslateTransform(dx, dy);
        }

        /// <summary>
        /// The angle is in degrees, clockwise on screen because the y axis points down.
        /// </summary>
        public void RotateTransform(float angle)
        {
            _Graphics.RotateTransform(angle);
        }

        public void DrawString(string s, Font font, Brush brush, PointF point)
        {
            _Graphics.DrawString(s, font, brush, point);
        }
    }
}
