using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.ConvexHull
{
    /// <summary>
    /// Computes the 3d convex hull.
    /// </summary>
    public class ConvexHull3d
    {

    }
}
