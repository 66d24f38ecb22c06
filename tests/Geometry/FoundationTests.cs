/*
 * Exercises the library's own collections and number helpers: a comparer-driven red-black tree, a
 * binary priority queue, a circular linked list, interval arithmetic and tolerance comparisons.
 * Each test builds its object, fills it, and checks order, neighbours, enclosure or tolerance
 * outcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry;
using BelleRex.Geometry.Collections;
using BelleRex.Geometry.Math;
using Xunit;

namespace Tests.Geometry
{
  public class FoundationTests
  {
    [Fact]
    public void RedBlackTreeKeepsKeysOrderedAndFindsNeighbours ()
    {
      var tree = new RedBlackTree<int> ((a, b) => a.CompareTo (b));
      foreach (int i in new[] { 5, 1, 9, 3, 7 })
        tree.Add (i);

      // Enumeration walks the keys in comparer order, whatever the order of insertion.
      Assert.Equal (new[] { 1, 3, 5, 7, 9 }, tree.ToArray ());
      Assert.True (tree.Contains (7));
      // GetNext and GetPrevious accept a key that is not stored: 6 falls between 5 and 7. Past the
      // largest key, GetNext gives null.
      Assert.Equal (7, tree.GetNext (6).Key);
      Assert.Equal (5, tree.GetPrevious (6).Key);
      Assert.Null (tree.GetNext (10));

      Assert.True (tree.Remove (5));
      Assert.False (tree.Contains (5));
      Assert.Equal (new[] { 1, 3, 7, 9 }, tree.ToArray ());

      var small = new RedBlackTree<int> ((a, b) => a.CompareTo (b)) { 1, 3, 5 };
      var array = new int[5];
      // Copying starts at index 2, so the first two slots keep their default zeros.
      small.CopyTo (array, 2);
      Assert.Equal (new[] { 0, 0, 1, 3, 5 }, array);
      var list = new List<int> { 100, 200 };
      list.AddRange (small);
      Assert.Equal (new[] { 100, 200, 1, 3, 5 }, list);
    }

    [Fact]
    public void BinaryPriorityQueuePopsLargestFirst ()
    {
      IPriorityQueue<int> queue = new BinaryPriorityQueue<int> ((a, b) => a.CompareTo (b));
      foreach (int i in new[] { 5, 1, 9, 3 })
        queue.Push (i);

      // With an ascending comparer the queue pops the largest element first. Peek leaves it in
      // place, as the four pops below show.
      Assert.Equal (9, queue.Peek ());
      var popped = new List<int> ();
      while (queue.Count > 0)
        popped.Add (queue.Pop ());
      Assert.Equal (new[] { 9, 5, 3, 1 }, popped);
    }

    [Fact]
    public void CircularListWrapsAroundAndSplits ()
    {
      var list = new CircularList<string> (new[] { "a", "b", "c" });
      CircularListNode<string> a = list.Find ("a");
      // Wraparound: the last node's Next is the first node, and the first node's Previous is the
      // last.
      Assert.Same (a, list.Find ("c").Next);
      Assert.Same (list.Find ("c"), a.Previous);

      list.AddAfter (a, "x");
      Assert.Equal (new[] { "a", "x", "b", "c" }, list.ToArray ());
      Assert.True (list.Remove ("x"));

      // Splitting at a and c leaves both ends in this list and moves the node between them, b,
      // into the returned list.
      CircularList<string> other = list.Split (a, list.Find ("c"));
      Assert.Equal (new[] { "a", "c" }, list.ToArray ());
      Assert.Equal (new[] { "b" }, other.ToArray ());
    }

    [Fact]
    public void IntervalArithmeticEnclosesTheExactValue ()
    {
      // 2^-52 is the gap between 1.0 and the next larger double.
      Assert.Equal (System.Math.Pow (2, -52), BelleRex.Geometry.Math.UnitInLastPlace.GetULP (1.0));

      // The endpoint products are 8, -2, -12 and 3, so the exact range is [-12, 8]; the checks
      // allow for outward rounding.
      Interval product = new Interval (-2, 3) * new Interval (-4, 1);
      Assert.True (product.Low <= -12 && product.High >= 8);

      Interval sum = new Interval (0.1) + new Interval (0.2);
      // 0.1 + 0.2 in doubles is 0.30000000000000004, yet the interval still contains the double
      // nearest 0.3.
      Assert.True (sum.InRange (0.3));

      Interval diff = new Interval (0.1) * new Interval (0.2) - new Interval (0.02);
      // The interval straddles zero, so neither strict comparison holds.
      Assert.False (diff < Interval.Zero);
      Assert.False (diff > Interval.Zero);
      Assert.True (diff.AroundZero ());

      // Division by an interval that contains zero returns null.
      Assert.Null (new Interval (1, 2) / new Interval (-1, 4));
      Assert.Null (new Interval (1, 2) / new Interval (-1, 1));
    }

    [Fact]
    public void ToleranceComparisonsUseTheirEpsilon ()
    {
      var tolerance = new Tolerance ();
      Assert.Equal (0.01, tolerance.ModelThreshold);
      // With the 0.01 threshold, 1.005 is 0.005 away and close, while 1.02 is 0.02 away and not.
      // GreaterThan needs a gap beyond the threshold.
      Assert.True (tolerance.ModelSpace.AreClose (1, 1.005));
      Assert.False (tolerance.ModelSpace.AreClose (1, 1.02));
      Assert.True (tolerance.ModelSpace.GreaterThan (1.02, 1));
      Assert.False (tolerance.ModelSpace.GreaterThan (1.005, 1));
      Assert.True (tolerance.ModelSpace.LessThanOrClose (1.005, 1));
      // DoubleToInt rounds halves away from zero, unlike Math.Round's default, which gives 2 for
      // 2.5.
      Assert.Equal (-3, tolerance.ModelSpace.DoubleToInt (-2.5));
      Assert.Equal (3, tolerance.ModelSpace.DoubleToInt (2.5));

      var space = new ToleranceSpace (-0.1);
      // A negative epsilon is kept as its absolute value.
      Assert.Equal (0.1, space.Epsilon);
    }
  }
}
