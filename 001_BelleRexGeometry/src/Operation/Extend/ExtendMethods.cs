namespace BelleRex.Geometry.Operation.Extend
{
    /// <summary>
    /// How a curve is extended: by a straight tangent piece or by continuing its curvature.
    /// </summary>
    public enum ExtendMethods
    {
        Tangent,
        Curvature
    }
}
