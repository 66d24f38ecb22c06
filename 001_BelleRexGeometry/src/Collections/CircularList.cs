/*
 * Keeps items in a doubly linked ring of nodes in which the head's previous link is the tail.
 * Appending inserts after head.Previous, and prepending inserts before head and then moves head.
 * Each node records its owning list: inserts refuse nodes that already have an owner, and
 * anchor-based inserts and removal refuse nodes owned by another list. Removing or clearing resets
 * a node's links and owner so it can be added again. Count is updated by hand on every insert and
 * removal rather than by walking the ring.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelleRex.Geometry.Collections
{
  public class CircularList<T> : ICollection<T>, ICollection
  {
    /// <summary>
    /// First node, or null when the list is empty; head.previous is the last node, so the tail is
    /// reached without a separate field.
    /// </summary>
    private CircularListNode<T> head;
    /// <summary>
    /// Counts nodes; each insert, Remove, Clear and Split keeps it in step with the ring.
    /// </summary>
    private int count;

    public CircularListNode<T> First
    {
      get { return this.head; }
    }

    public int Count
    {
      get { return this.count; }
    }

    public CircularList()
    {
      this.head = null;
      this.count = 0;
    }

    /// <summary>
    /// Head and count keep their default null and 0, then each item is appended in enumeration
    /// order; a null collection makes the foreach throw.
    /// </summary>
    public CircularList(IEnumerable<T> collection)
    {
      foreach (T item in collection)
      {
        this.AddLast(item);
      }
    }

    /// <summary>
    /// Splices newNode between node and node.next. With ring A-&gt;B-&gt;A, AddAfter(A, N) gives
    /// A-&gt;N-&gt;B-&gt;A; with a single self-linked node A, N becomes its only neighbour, forming
    /// a two-node ring.
    /// </summary>
    public void AddAfter(CircularListNode<T> node, CircularListNode<T> newNode)
    {
      if (node == null) { throw new ArgumentNullException("node is null"); }
      if (!ReferenceEquals(node.owner, this)) { throw new InvalidOperationException("node does not belong to this list."); }

      if (newNode == null) { throw new ArgumentNullException("newNode is null"); }
      if (newNode.owner != null) { throw new InvalidOperationException("newNode belongs to another list."); }

      // The owner is set here so later calls accept newNode as an anchor and refuse to insert it
      // into another list.
      newNode.owner = this;

      // node.next must be read before it is overwritten, otherwise the old successor would be lost
      // and the ring broken.
      CircularListNode<T> nextNode = node.next;
      newNode.previous = node;
      newNode.next = nextNode;
      node.next = newNode;
      nextNode.previous = newNode;

      count++;
    }

    public CircularListNode<T> AddAfter(CircularListNode<T> node, T value)
    {
      CircularListNode<T> newNode = new CircularListNode<T>(value);
      this.AddAfter(node, newNode);
      return newNode;
    }

    /// <summary>
    /// Mirrors AddAfter: newNode goes between node.previous and node.
    /// </summary>
    public void AddBefore(CircularListNode<T> node, CircularListNode<T> newNode)
    {
      if (node == null) { throw new ArgumentNullException("node is null"); }
      if (!ReferenceEquals(node.owner, this)) { throw new InvalidOperationException("node does not belong to this list."); }

      if (newNode == null) { throw new ArgumentNullException("newNode is null"); }
      if (newNode.owner != null) { throw new InvalidOperationException("newNode belongs to another list."); }

      newNode.owner = this;

      CircularListNode<T> prevNode = node.previous;
      newNode.previous = prevNode;
      newNode.next = node;
      node.previous = newNode;
      prevNode.next = newNode;

      count++;
    }

    public CircularListNode<T> AddBefore(CircularListNode<T> node, T value)
    {
      CircularListNode<T> newNode = new CircularListNode<T>(value);
      this.AddBefore(node, newNode);
      return newNode;
    }

    /// <summary>
    /// On an empty list the node links to itself in both directions. Otherwise, inserting before
    /// head places it at the tail end of the ring, and moving head makes it first.
    /// </summary>
    public void AddFirst(CircularListNode<T> newNode)
    {
      if (newNode == null) { throw new ArgumentNullException("newNode is null"); }
      if (newNode.owner != null) { throw new InvalidOperationException("newNode belongs to another list."); }

      if (this.head == null)
      {
        this.head = newNode;
        newNode.previous = newNode;
        newNode.next = newNode;
        newNode.owner = this;

        count++;
      }
      else
      {
        this.AddBefore(head, newNode);
        head = newNode;
      }
    }

    public CircularListNode<T> AddFirst(T value)
    {
      CircularListNode<T> newNode = new CircularListNode<T>(value);
      this.AddFirst(newNode);
      return newNode;
    }

    /// <summary>
    /// Inserting after the current tail (head.Previous) leaves head unchanged and makes newNode the
    /// new head.previous.
    /// </summary>
    public void AddLast(CircularListNode<T> newNode)
    {
      if (newNode == null) { throw new ArgumentNullException("newNode is null"); }
      if (newNode.owner != null) { throw new InvalidOperationException("newNode belongs to another list."); }

      if (this.head == null)
      {
        this.head = newNode;
        newNode.previous = newNode;
        newNode.next = newNode;
        newNode.owner = this;

        count++;
      }
      else
      {
        this.AddAfter(head.Previous, newNode);
      }
    }

    public CircularListNode<T> AddLast(T value)
    {
      CircularListNode<T> newNode = new CircularListNode<T>(value);
      this.AddLast(newNode);
      return newNode;
    }

    /// <summary>
    /// Walks the ring exactly once from head, resetting every node so detached nodes keep no links
    /// back into this list.
    /// </summary>
    public void Clear()
    {
      if (this.head != null)
      {
        CircularListNode<T> current = this.head;
        do
        {
          // Next is read before Reset because Reset nulls the node's links.
          CircularListNode<T> next = current.Next;
          current.Reset();
          current = next;
        } while (!ReferenceEquals(current, head));
        this.head = null;
      }
      this.count = 0;
    }

    /// <summary>
    /// Linear scan from head that returns the first node whose value Equals the argument, or null
    /// after a full lap. A stored null value makes the Equals call throw.
    /// </summary>
    public CircularListNode<T> Find(T value)
    {
      if (this.head == null) { return null; }

      CircularListNode<T> node = null;
      CircularListNode<T> current = head;
      do
      {
        if (current.Value.Equals(value))
        {
          node = current;
          break;
        }
        current = current.Next;
      } while (!ReferenceEquals(current, head));

      return node;
    }

    /// <summary>
    /// When node is its own successor it is the only node, and the list becomes empty. If head is
    /// removed, head moves to its successor so First stays valid.
    /// </summary>
    public void Remove(CircularListNode<T> node)
    {
      if (this.head == null) { throw new InvalidOperationException("list is empty"); }
      if (node == null) { throw new ArgumentNullException("node is null"); }
      if (!ReferenceEquals(node.owner, this)) { throw new InvalidOperationException("node belongs to another list."); }

      CircularListNode<T> previous = node.previous;
      CircularListNode<T> next = node.next;

      // Are we the last node?
      if (ReferenceEquals(node, next)) 
      {
        head = null;
      }
      else
      {
        if (ReferenceEquals(node, head))
        {
          this.head = next;
        }
        previous.next = next;
        next.previous = previous;
      }

      // The detached node is reset so it can be inserted again.
      node.Reset();
      this.count--;
    }

    /// <summary>
    /// Removes only the first matching node found from head, and reports whether one was found.
    /// </summary>
    public bool Remove(T value)
    {
      bool retVal = false;
      CircularListNode<T> node = this.Find(value);
      if (node != null)
      {
        this.Remove(node);
        retVal = true;
      }
      return retVal;
    }

    public void RemoveFirst()
    {
      if (this.head == null) { throw new InvalidOperationException("list is empty"); }
      this.Remove(head);
    }

    /// <summary>
    /// Moves the nodes strictly between afterThisNode and beforeThisNode, walking forward, into a
    /// new list. For ring A B C D E, Split(A, D) returns B,C and leaves A D E with A linked to D.
    /// Passing the same node twice moves every other node out.
    /// </summary>
    public CircularList<T> Split(CircularListNode<T> afterThisNode, CircularListNode<T> beforeThisNode)
    {
      CircularList<T> otherList = new CircularList<T>();

      CircularListNode<T> current = afterThisNode.next;
      CircularListNode<T> temp;
      bool splitListContainsHead = false;

      while (!ReferenceEquals(current, beforeThisNode))
      {
        if (ReferenceEquals(current, head))
        {
          splitListContainsHead = true;
        }
        // Each value is copied into a fresh node in the new list. The old node is reset rather
        // than moved, so references to it no longer belong to either list.
        otherList.AddLast(current.Value);
        temp = current;
        current = current.next;
        temp.Reset();
        this.count--;
      }

      afterThisNode.next = beforeThisNode;
      beforeThisNode.previous = afterThisNode;

      // If the moved run included head, the first node that remains becomes head.
      if (splitListContainsHead)
      {
        this.head = beforeThisNode;
      }
      return otherList;
    }

    #region ICollection<T> Members

    /// <summary>
    /// Tracks the current node; null means either before the first element or after the last.
    /// Changes to the list during enumeration are not detected.
    /// </summary>
    public struct Enumerator : IEnumerator<T>, IEnumerator
    {
      private CircularListNode<T> current;
      private CircularList<T> list;

      internal Enumerator(CircularList<T> list)
      {
        this.current = null;
        this.list = list;
      }

      #region IEnumerator<T> Members

      T IEnumerator<T>.Current
      {
        get
        {
          if (this.current == null)
          {
            throw new InvalidOperationException("The enumerator is positioned before the first element of the collection or after the last element.");
          }
          return this.current.Value;
        }
      }

      #endregion

      #region IEnumerator Members

      object IEnumerator.Current
      {
        get
        {
          if (this.current == null)
          {
            throw new InvalidOperationException("The enumerator is positioned before the first element of the collection or after the last element.");
          }
          return this.current.Value;
        }
      }

      bool IEnumerator.MoveNext()
      {
        bool retVal = false;

        // The first MoveNext starts at First. On an empty list First is null, so it returns false
        // straight away.
        if (this.current == null)
        {
          this.current = list.First;
        }
        else if (this.current.next == this.list.First)
        {
          this.current = null;
        }
        else
        {
          this.current = this.current.next;
        }

        retVal = (this.current != null);
        return retVal;
      }

      void IEnumerator.Reset()
      {
        this.current = null;
      }

      #endregion

      #region IDisposable Members

      void IDisposable.Dispose()
      {
      }
      #endregion

    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return new Enumerator(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return new Enumerator(this);
    }

    void ICollection<T>.Add(T item)
    {
      this.AddLast(item);
    }

    bool ICollection<T>.Contains(T item)
    {
      CircularListNode<T> node = this.Find(item);
      return !ReferenceEquals(node, null);
    }

    /// <summary>
    /// Example: with an array of length 5 and arrayIndex 2 there is room for 3 items, so a 4-item
    /// list throws. An arrayIndex equal to the array length throws even when the list is empty.
    /// </summary>
    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
      if (array == null) { throw new ArgumentNullException("array is null."); }
      if (array.Rank != 1) { throw new ArgumentException("array is multidimensional."); }
      if (arrayIndex < 0) { throw new ArgumentOutOfRangeException("arrayIndex is less than 0."); }
      if (arrayIndex >= array.GetLength(0)) { throw new ArgumentException("arrayIndex is equal to or greater than the length of array."); }

      int destinationArrayLength = array.GetLength(0) - arrayIndex;
      if (this.count > destinationArrayLength)
      {
        throw new ArgumentException("The number of elements in this CircularList is greater than the available space from arrayIndex to the end of the destination array.");
      }
      
      int index = arrayIndex;

      foreach (T item in this)
      {
        array[index++] = item;
      }
    }

    bool System.Collections.Generic.ICollection<T>.IsReadOnly
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion

    #region ICollection Members

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool System.Collections.ICollection.IsSynchronized
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    object System.Collections.ICollection.SyncRoot
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion
  }

  /// <summary>
  /// Holds one value plus its links and owner; only code in this assembly can set the links and
  /// owner. A detached node has all three null.
  /// </summary>
  public sealed class CircularListNode<T>
  {
    private T value;
    internal CircularListNode<T> previous;
    internal CircularListNode<T> next;
    internal CircularList<T> owner;

    public CircularListNode(T value)
    {
      this.value = value;
      this.previous = null;
      this.next = null;
      this.owner = null;
    }

    /// <summary>
    /// Null while the node is detached.
    /// </summary>
    public CircularList<T> List
    {
      get { return this.owner; }
    }

    public CircularListNode<T> Next
    {
      get { return this.next; }
    }

    public CircularListNode<T> Previous
    {
      get { return this.previous; }
    }

    public T Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    /// <summary>
    /// Clears the owner and both links, so the list's insert checks accept the node again.
    /// </summary>
    internal void Reset()
    {
      this.owner = null;
      this.next = null;
      this.previous = null;
    }
  }
}
