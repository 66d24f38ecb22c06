using System.Collections.Generic;

using BelleRex.Geometry.Controls;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Curves and faces of the library drawn with one DrawState.
    /// </summary>
    public class GeometryDrawable : Drawable
    {
        private List<Curve.Curve> curves = new List<Curve.Curve>();
        private List<Face2d> faces = new List<Face2d>();
        private DrawState drawState = new DrawState();

        public List<Curve.Curve> Curves { get => curves; }
        public List<Face2d> Faces { get => faces; }
        public DrawState DrawState { get => drawState; set => drawState = value; }

        public GeometryDrawable(params Curve.Curve[] curves)
        {
            this.curves.AddRange(curves);
        }

        /// <summary>
        /// Hands each curve and face to the drawer under this DrawState, then puts the drawer's
        /// own state back.
        /// </summary>
        public override void Draw(IDrawer draw)
        {
            DrawState savedDrawState = draw.DrawState;
            draw.DrawState = drawState;
            foreach (Curve.Curve curve in curves)
                draw.DrawCurve(curve);
            foreach (Face2d face in faces)
                draw.DrawFace(face);
            draw.DrawState = savedDrawState;
        }

        public override BoundingBox3d GetBoundingBox()
        {
            return GetBoundingBox(Matrix3d.Identity());
        }

        public override BoundingBox3d GetBoundingBox(Matrix3d transform)
        {
            BoundingBoxCollector collector = new BoundingBoxCollector();
            collector.Transform = transform;
            Draw(collector);
            return collector.BoundingBox ?? BoundingBox3d.Undefined;
        }
    }
}
