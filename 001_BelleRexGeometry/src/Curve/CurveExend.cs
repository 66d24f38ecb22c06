namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Which ends of a line are unbounded.
    /// </summary>
    public enum CurveExend
    {
        CurveExtendNone,
        CurveExtendStart,
        CurveExtendEnd,
        CurveExtendBoth
    }
}
