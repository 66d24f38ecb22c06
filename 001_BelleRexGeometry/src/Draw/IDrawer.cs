/*
 * Lets drawables such as GeometryDrawable pass 2D and 3D curves, points, faces, polygons, boxes
 * and text to any drawing back end, which applies Transform and the current DrawState.
 */
using System.Drawing;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Draws geometry under Transform with the current DrawState.
    /// </summary>
    public interface IDrawer
    {
        Matrix3d Transform { get; set; }
        /// <summary>
        /// GeometryDrawable swaps its own state in here before drawing and puts the old one back
        /// afterwards.
        /// </summary>
        DrawState DrawState { get; set; }
        Camera Camera { get; }

        void DrawLine(Line2d line);
        void DrawLine(Line3d line);
        void DrawArc(Arc2d arc);
        void DrawArc(Arc3d arc);
        void DrawPolyCurve(PolyCurve2d polyCurve);
        void DrawPolyCurve(PolyCurve3d polyCurve);
        /// <summary>
        /// GeometryDrawable calls this overload, which takes the base curve type, for every curve
        /// it holds.
        /// </summary>
        void DrawCurve(Curve.Curve curve);
        void DrawCurve(Curve2d curve);
        void DrawCurve(Curve3d curve);
        void DrawPoint(Point3d point, float size);
        void DrawFace(Face2d face);
        void DrawSimplePolygon(SimplePolygon polygon);
        void DrawBoundingBox(BoundingBox3d box);
        void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign align);
        void DrawText(string text, Font font, Point3d pos, Vector3d dir, TextAlign alignHor, TextAlignV alignVert);
    }
}
