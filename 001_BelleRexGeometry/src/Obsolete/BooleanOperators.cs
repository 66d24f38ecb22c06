namespace BelleRex.Geometry.Obsolete
{
    /// <summary>
    /// Boolean operations on faces: And = intersection, Or = union, Sub = difference.
    /// </summary>
    public enum BooleanOperators
    {
        And,
        Or,
        Sub
    }
}
