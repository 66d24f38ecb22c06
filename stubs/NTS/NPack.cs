// Stand-in for the NPack library of the old generic NetTopologySuite branch: only the interface
// that the geometry library's coordinate constraints name. The computation itself is done by the
// NetTopologySuite 2.6.0 package, which is not generic.
namespace NPack.Interfaces
{
  /// <summary>Marks a coordinate type that supports arithmetic with components of TComponent.</summary>
  public interface IComputable<TComponent, TComputable>
  {
  }
}
