/*
 * Implements the drawing interface without drawing anything, instead collecting one 3D bounding
 * box around everything passed to its draw calls. Each draw method takes the shape's own box (or
 * builds one from points) and hands it to MergeBox, which applies the current Transform and unions
 * it into the nullable BoundingBox. Text calls add nothing. Because the matrix is read at merge
 * time, set Transform before the shapes it should affect are drawn.
 */
namespace BelleRex.Geometry.Controls
{
    using BelleRex.Geometry.Math;
    using BelleRex.Geometry.Draw;
    using BelleRex.Geometry.Curve;
    using BelleRex.Geometry.Surface;
    using System.Drawing;

    public class BoundingBoxCollector : IDrawer
    {
        /// <summary>
        /// Stays null until the first shape is merged; setting it back to null starts a fresh
        /// collection.
        /// </summary>
        public BoundingBox3d? BoundingBox { get; set; }
        /// <summary>
        /// Read by MergeBox on every call, so a new value affects only shapes drawn afterwards.
        /// </summary>
        public Matrix3d Transform
        {
            get
            {
                return this._Transform;
            }
            set
            {
                this._Transform = value;
            }
        }

        public DrawState DrawState
        {
            get
            {
                return this._DrawState;
            }
            set
            {
                this._DrawState = value;
            }
        }

        public Camera Camera
        {
            get
            {
                // A new default Camera is returned on each read; nothing is kept.
                return new Camera();
            }
        }

        public void DrawLine(Line2d line)
        {
            this.MergeBox(line.BoundingBox);
        }

        public void DrawLine(Line3d line)
        {
            this.MergeBox(line.BoundingBox);
        }

        public void DrawArc(Arc2d arc)
        {
            this.MergeBox(arc.BoundingBox);
        }

        public void DrawArc(Arc3d arc)
        {
            this.MergeBox(arc.BoundingBox);
        }

        public void DrawPolyCurve(PolyCurve2d polyCurve)
        {
            this.MergeBox(polyCurve.BoundingBox);
        }

        public void DrawPolyCurve(PolyCurve3d polyCurve)
        {
            this.MergeBox(polyCurve.BoundingBox);
        }

        public void DrawCurve(BelleRex.Geometry.Curve.Curve curve)
        {
            this.MergeBox(curve.BoundingBox);
        }

        public void DrawCurve(Curve2d curve)
        {
            // Only this overload skips a null argument.
            if (curve != null)
            {
                this.MergeBox(curve.BoundingBox);
            }
        }

        public void DrawCurve(Curve3d curve)
        {
            this.MergeBox(curve.BoundingBox);
        }

        public void DrawPoint(Point3d point, float size)
        {
            // The size argument is ignored, so a point adds a box containing just that point.
            this.MergeBox(new BoundingBox3d(point));
        }

        public void DrawFace(Face2d face)
        {
            // A face contributes the box of its contour.
            this.MergeBox(face.Contour.BoundingBox);
        }

        public void DrawSimplePolygon(SimplePolygon polygon)
        {
            this.MergeBox(new BoundingBox3d(polygon.Points));
        }

        public void DrawBoundingBox(BoundingBox3d box)
        {
            this.MergeBox(box);
        }

        /// <summary>
        /// Text adds nothing to the collected box.
        /// </summary>
        public void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign align)
        {
        }

        public void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign alignHor, TextAlignV alignVert)
        {
        }

        /// <summary>
        /// Applies the current Transform to the incoming box, then either stores it as the first
        /// box or merges it into the collected one.
        /// </summary>
        private void MergeBox(BoundingBox3d box)
        {
            box.Transform(this.Transform);
            if(this.BoundingBox != null)
            {
                // Value hands back a copy of the struct, so the merge is done on a local and
                // written back; merging without the write-back would leave BoundingBox unchanged.
                BoundingBox3d first = this.BoundingBox.Value;
                first.Merge(box);
                this.BoundingBox = new BoundingBox3d?(first);
            }
            else
            {
                this.BoundingBox = new BoundingBox3d?(box);
            }
        }

        private DrawState _DrawState = new DrawState();
        /// <summary>
        /// Starts as the identity matrix until a caller sets another.
        /// </summary>
        private Matrix3d _Transform = Matrix3d.Identity();
    }
}
