namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Side of a point relative to a curve in the XY plane.
    /// </summary>
    public enum CurveSide
    {
        OnInvalidRange,
        On,
        Left,
        Right,
        Outside
    }
}
