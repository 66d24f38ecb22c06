namespace BelleRex.Geometry
{
    /// <summary>
    /// Where a projected point lies: perpendicular on a segment, at a curve end, or at a kink of a poly curve.
    /// </summary>
    public enum ProjectionType
    {
        Normal,
        EndPoint,
        SingularPoint
    }
}
