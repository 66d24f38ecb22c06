using System.Collections.Generic;

using BelleRex.Geometry.Controls;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Curves of the library drawn with one DrawState.
    /// </summary>
    public class GeometryDrawable : Drawable
    {
        private List<Curve.Curve> curves = new List<Curve.Curve>();
        private DrawState drawState = new DrawState();

        public List<Curve.Curve> Curves { get => curves; }
        public DrawState DrawState { get => drawState; }

        public GeometryDrawable(params Curve.Curve[] curves)
        {
            this.curves.AddRange(curves);
        }

        /// <summary>
        /// Hands each curve to the drawer under this DrawState, then puts the drawer's
        /// own state back.
        /// </summary>
        public override void Draw(IDrawer draw)
        {
            DrawState savedDrawState = draw.DrawState;
            draw.DrawState = drawState;
            foreach (Curve.Curve curve in curves)
                draw.DrawCurve(curve);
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
