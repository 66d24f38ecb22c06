using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// An object that hands its geometry to an <see cref="IDrawer"/>.
    /// </summary>
    public interface IDrawable
    {
        void Draw(IDrawer draw);
        BoundingBox3d GetBoundingBox();
        BoundingBox3d GetBoundingBox(Matrix3d transform);
    }
}
