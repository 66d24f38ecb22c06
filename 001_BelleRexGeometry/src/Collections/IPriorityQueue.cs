using System.Collections.Generic;

namespace BelleRex.Geometry.Collections
{
  /// <summary>
  /// A queue that hands out its items largest first.
  /// </summary>
  public interface IPriorityQueue<T> : IEnumerable<T>
  {
    int Count { get; }

    void Push (T item);

    T Pop ();

    T Peek ();
  }
}
