namespace BelleRex.Geometry.Operation.Tessellation
{
  /// <summary>
  /// Classes of polygon vertices in the monotone decomposition.
  /// </summary>
  public enum VertexType
  {
    Regular,
    Start,
    Split,
    End,
    Merge
  }
}
