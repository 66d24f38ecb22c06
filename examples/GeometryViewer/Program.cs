/*
 * Builds a window that draws a line, an arc and a poly-curve in blue and, in red, a circle of
 * radius 4 at each point where the line meets the arc or the poly-curve. Key events of the form
 * and mouse events of the surface all go to one MouseKeyHandler, which holds the single registered
 * interaction. The view is also fitted to the drawings once, when the form is first shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelleRex.Geometry;
using BelleRex.Geometry.Controls;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Draw;
using BelleRex.Geometry.Math;

namespace GeometryViewer
{
    /// <summary>
    /// Shows a line, an arc, a poly-curve and their intersection points on a DrawSurface.
    /// Z zooms to all, Escape clears the pressed keys and buttons.
    /// </summary>
    public class ViewerForm : Form
    {
        private DrawSurface surface = new DrawSurface();
        private MouseKeyHandler mouseKeyHandler = new MouseKeyHandler();

        public ViewerForm()
        {
            Text = "Geometry viewer";
            ClientSize = new Size(800, 600);
            surface.Dock = DockStyle.Fill;
            surface.BackColor = Color.White;
            Controls.Add(surface);

            Line2d line = new Line2d(new Point3d(-100, -60), new Point3d(140, 100));
            Arc2d arc = new Arc2d(new Point3d(100, 0), new Point3d(20, -80), new Point3d(20, 0), false);
            PolyCurve2d polyCurve = new PolyCurve2d(new Point3d(-120, 80));
            polyCurve.AddControlPointLast(new Point3d(-40, 120));
            polyCurve.AddControlPointLast(new Point3d(40, 40), 0.5);
            polyCurve.AddControlPointLast(new Point3d(120, -100));

            GeometryDrawable curves = new GeometryDrawable(line, arc, polyCurve);
            curves.DrawState.LineColor = Color.Blue;
            surface.Viewer.AddDrawable(curves);

            // Each intersection point of the line with the arc and the poly-curve as a small circle.
            GeometryDrawable points = new GeometryDrawable();
            points.DrawState.LineColor = Color.Red;
            // Only the line is tested against the other two curves, so points where the arc meets
            // the poly-curve get no circle.
            foreach (Curve2d other in new Curve2d[] { arc, polyCurve })
                foreach (IntersectPoint ip in line.Intersect(other).IntersectPoints)
                    points.Curves.Add(new Arc2d(ip.Point, 4));
            surface.Viewer.AddDrawable(points);

            mouseKeyHandler.RegisterMouseKeyInteraction(new MouseKeyInteraction(Keys.Z,
                MouseKeyInteractionFireOn.PressedMouseKey, interaction => ZoomAll(), false));
            // KeyPreview makes the form receive key events before the focused child control, so
            // the handler sees Z even while the surface has focus.
            KeyPreview = true;
            KeyDown += (s, e) => mouseKeyHandler.HandleKeyDownEvent(e);
            KeyUp += (s, e) => mouseKeyHandler.HandleKeyUpEvent(e);
            surface.MouseDown += (s, e) => mouseKeyHandler.HandleMouseDownEvent(e);
            surface.MouseUp += (s, e) => mouseKeyHandler.HandleMouseUpEvent(e);
            surface.MouseMove += (s, e) => mouseKeyHandler.HandleMouseMoveEvent(e);
            surface.MouseWheel += (s, e) => mouseKeyHandler.HandleMouseWheelEvent(e);
            // Shown fires only once, the first time the form is displayed.
            Shown += (s, e) => ZoomAll();
        }

        private void ZoomAll()
        {
            surface.Viewer.ZoomAll();
            // Invalidate queues a repaint of the surface so the changed view is drawn.
            surface.Invalidate();
        }

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new ViewerForm());
        }
    }
}
