namespace BelleRex.Geometry
{
    /// <summary>
    /// Kind of an intersection point: the curves touch (parallel tangents) or cross.
    /// </summary>
    public enum IntersectType
    {
        Transversal,
        Tangential
    }
}
