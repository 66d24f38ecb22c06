/*
 * Names the subset of System.Drawing.Graphics members that drawing code needs, with the same
 * signatures, so any target implementing them can stand in for a Graphics; GDIDrawerGraphics is
 * the implementation that forwards them to a real one.
 */
namespace BelleRex.Geometry.Controls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// The calls GDIDrawer makes on a System.Drawing.Graphics, so it can draw onto other targets.
    /// </summary>
    public interface IGDIDrawerGraphics
    {
        RectangleF VisibleClipBounds { get; }
        /// <summary>
        /// Setting replaces the whole world transform rather than multiplying onto it.
        /// </summary>
        Matrix Transform { get; set; }
        /// <summary>
        /// Write-only: callers can set a smoothing mode but cannot read the current one back.
        /// </summary>
        SmoothingMode SmoothingMode { set; }

        void DrawLine(Pen pen, PointF pt1, PointF pt2);
        void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle);
        void DrawLines(Pen pen, PointF[] points);
        void FillEllipse(Brush brush, float x, float y, float width, float height);
        void DrawEllipse(Pen pen, float x, float y, float width, float height);
        void ResetClip();
        void SetClip(RectangleF rect);
        void SetClip(GraphicsPath path, CombineMode combineMode);
        void FillPath(Brush brush, GraphicsPath path);
        void DrawPath(Pen pen, GraphicsPath path);
        SizeF MeasureString(string text, Font font);
        void ScaleTransform(float sx, float sy);
        void TranslateTransform(float dx, float dy);
        void RotateTransform(float angle);
        void DrawString(string s, Font font, Brush brush, PointF point);
    }
}
