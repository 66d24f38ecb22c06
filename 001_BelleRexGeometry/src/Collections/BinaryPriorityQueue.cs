using System;
using System.Collections.Generic;

namespace BelleRex.Geometry.Collections
{
  /// <summary>
  /// Max-heap stored in a list: the item comparing largest sits at index 0, and each node compares
  /// no smaller than its children.
  /// </summary>
  public class BinaryPriorityQueue<T> : IPriorityQueue<T>
  {
    #region Constructors

    public BinaryPriorityQueue ()
    {
      this.Init (0, null, Comparer<T>.Default, null);
    }

    public BinaryPriorityQueue (IEnumerable<T> collection)
    {
      this.Init (0, collection, Comparer<T>.Default, null);
    }

    public BinaryPriorityQueue (int capacity)
    {
      this.Init (capacity, null, Comparer<T>.Default, null);
    }

    public BinaryPriorityQueue (IEnumerable<T> collection, IComparer<T> comparer)
    {
      this.Init (0, collection, comparer, null);
    }

    public BinaryPriorityQueue (IComparer<T> comparer)
    {
      this.Init (0, null, comparer, null);
    }

    public BinaryPriorityQueue (IEnumerable<T> collection, Comparison<T> comparison)
    {
      this.Init (0, collection, null, comparison);
    }

    public BinaryPriorityQueue (Comparison<T> comparison)
    {
      this.Init (0, null, null, comparison);
    }
    #endregion

    public void Clear ()
    {
      this.data.Clear ();
    }

    public int Count { get { return this.data.Count; } }

    public void Push (T item)
    {
      // Add the item to the very end of the data area-this breaks the ordering of the heap, so...
      this.data.Add (item);

      // Now swap it upwards until it reaches a spot where it is either larger than its parent
      // or has no parent (i.e.; it is the root, index == 0)
      int index = this.data.Count - 1;
      // corner case; only item in queue
      if (index == 0) return;
      // The parent of index i is (i - 1) >> 1, e.g. 5 -> 2 and 6 -> 2. The loop stops at the root
      // or once the parent is not smaller, so equal items never swap.
      while (index > 0 && this.Compare (((index - 1) >> 1), index) < 0)
      {
        //then swap
        int newIndex = (index - 1) >> 1;

        // Don't need to save anything since "item" hasn't been inserted yet
        this.data[index] = this.data[newIndex];
        this.data[newIndex] = item;

        // Keep going if we need to
        index = newIndex;
      }
    }

    public T Pop ()
    {
      int n = this.data.Count;
      if (n > 0)
      {
        // Save root item to return
        T saveItem = this.data[0];
        // Now replace root responsibilities by last node in array data
        this.data[0] = this.data[n - 1];
        // Now remove the last node
        this.data.RemoveAt(n - 1);
        n--;

        // If there are still items left, then sift down...
        if (n > 0) 
        {
          // SiftDown takes an inclusive last index, so after the decrement n - 1 is the last item
          // left.
          this.SiftDown(0, n - 1);
        }

        // Return the saved item
        return saveItem;
      }
      // Empty, throw
      throw new InvalidOperationException("Priority Queue is empty.");
    }

    public T Peek ()
    {
      if (this.data.Count > 0) 
      {
        return this.data[0];
      }
      throw new InvalidOperationException("Priority Queue is empty.");
    }

    #region Private members and functions
    private List<T> data;
    private IComparer<T> comparer = Comparer<T>.Default;
    private Comparison<T> comparison;

    private void Init (int capacity, IEnumerable<T> collection, IComparer<T> comparer, Comparison<T> comparison)
    {
      // The given comparer replaces the field default. The comparison constructors therefore leave
      // it null and Compare falls through to the delegate; a null comparer with no delegate uses
      // Comparer<T>.Default.
      this.comparer = comparer;
      this.comparison = comparison;

      if (collection == null)
      {
        // A negative capacity is clamped to 0 before reaching List, which would throw on it.
        this.data = new List<T>((capacity >= 0 ? capacity : 0));
      }
      // Stack it up and heapify
      else
      {
        this.data = new List<T>(collection);
        this.Heapify();
      }
    }

    private void Heapify()
    {
      int count = this.data.Count;
      if (count == 0)
      {
        return;
      }
      // Starts at the last node that has a child: for count 7, i runs 2, 1, 0, since indexes 3 to
      // 6 are leaves.
      for (int i = ((count/2) - 1); i >= 0; i--)
      {
        SiftDown(i, count - 1);
      }
    }    

    private void SiftDown(int start, int end)
    {
      // The children of root r are 2r+1 and 2r+2, e.g. 1 -> 3 and 4; end is the inclusive last
      // index.
      for (int root = start; (root*2 + 1) <= end; )
      {
        // Cal left child
        int child = (root*2 + 1);
        // Is there a right child larger than the left one?
        if (child < end && this.Compare(child, child + 1) < 0) 
        {
          // child < end guarantees the right child exists; on equal children the left one is kept.
          child++; // switch child node to right node
        }

        // Ties stop the sift: a root equal to its larger child stays where it is.
        if (this.Compare(root, child) >= 0) 
        { 
          break;  // Done; we're larger than both children
        }

        // If we haven't exited, then our child was larger, so we need to swap the
        // child and the root
        T t = this.data[root];
        this.data[root] = this.data[child];
        this.data[child] = t;

        // Awesome, now go and check the next level down
        root = child;
      }
    }


    // Support both a comparer and a delegate
    private int Compare(int i1, int i2)
    {
      int result = 0;
      if (this.comparer != null)
      {
        result = this.comparer.Compare(this.data[i1], this.data[i2]);
      }
      else if (this.comparison != null)
      {
        result = this.comparison(this.data[i1], this.data[i2]);
      }
      else
      {
        result = Comparer<T>.Default.Compare(this.data[i1], this.data[i2]);
      }

      return result;
    }
    #endregion

    #region Enumerator routines

    /// <summary>
    /// Yields items in heap layout order, not priority order; only the first item is sure to be the
    /// largest.
    /// </summary>
    public System.Collections.Generic.IEnumerator<T> GetEnumerator() 
    {
      return (IEnumerator<T>)data.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
    {
      return (System.Collections.IEnumerator)data.GetEnumerator();
    }
    #endregion

  }
}
