/*
 * Keeps items sorted by a caller-supplied Comparison in a red-black tree and exposes them as an
 * ICollection. Add wraps the item in a new red node, inserts it by plain binary search, then
 * recolors and rotates upward. This keeps two rules: no red node has a red parent, and every
 * root-to-leaf path passes the same number of black nodes. Remove unlinks the matching node or its
 * successor and repairs colors when a black node left. Lookups, neighbour queries and enumeration
 * all descend from _Root and stop at sentinel items, and _Count changes only in Add, Remove and
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BelleRex.Geometry.Collections
{
    public class RedBlackTree<T> : ICollection<T>, IEnumerable<T>
    {
        /// <summary>
        /// Starts as a sentinel, so an empty tree has a Nil root rather than null.
        /// </summary>
        private RedBlackItem<T> _Root;
        private Comparison<T> _Comparison;

        public RedBlackItem<T> Root
        {
            get
            {
                return _Root;
            }
        }

        public RedBlackTree(Comparison<T> comparison)
        {
            _Root = new RedBlackItem<T>(comparison);
            _Comparison = comparison;
        }

        /// <summary>
        /// Equal keys descend to the right, so duplicates are kept rather than rejected.
        /// </summary>
        private void Insert(RedBlackItem<T> z)
        {
            // y trails one step behind x. It starts as a fresh sentinel, so on an empty tree z
            // gets a Nil parent and becomes the root.
            RedBlackItem<T> y = new RedBlackItem<T>(_Comparison);

            RedBlackItem<T> x = _Root;

            while (!x.Nil)
            {
                y = x;

                if (_Comparison(z.Key, x.Key) < 0)
                {
                    x = x.Left;
                }
                else
                {
                    x = x.Right;
                }
            }

            z.Parent = y;

            if (y.Nil)
            {
                _Root = z;
            }
            else
            {
                if (_Comparison(z.Key, y.Key) < 0)
                {
                    y.Left = z;
                }
                else
                {
                    y.Right = z;
                }
            }

            // Fresh sentinel leaves and the red color are set before repair, whatever z carried
            // in.
            z.Left = new RedBlackItem<T>(_Comparison);
            z.Right = new RedBlackItem<T>(_Comparison);
            z.ItemColor = RedBlackItem<T>.Color.Red;

            InsertFixUp(z);
        }

        private void InsertFixUp(RedBlackItem<T> z)
        {
            // Only a red node under a red parent breaks the rules, and the root's parent is a
            // sentinel, so the loop ends at the top. The root is kept black, so a red parent is
            // never the root and the grandparent read below always exists.
            while (!z.Parent.Nil && z.Parent.ItemColor == RedBlackItem<T>.Color.Red)
            {
                if (z.Parent == z.Parent.Parent.Left)
                {
                    RedBlackItem<T> y = z.Parent.Parent.Right;

                    // Red uncle: push the blackness down from the grandparent, then continue two
                    // levels up, since the grandparent may now clash with its own parent.
                    if (!y.Nil && y.ItemColor == RedBlackItem<T>.Color.Red)
                    {
                        z.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        y.ItemColor = RedBlackItem<T>.Color.Black;
                        z.Parent.Parent.ItemColor = RedBlackItem<T>.Color.Red;

                        z = z.Parent.Parent;
                    }
                    else
                    {
                        // Black uncle with z as an inner child: one rotation turns it into the
                        // outer case. A recolor and a rotation of the grandparent then end the
                        // loop.
                        if (z == z.Parent.Right)
                        {
                            z = z.Parent;
                            RotateLeft(z);
                        }
                        z.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        z.Parent.Parent.ItemColor = RedBlackItem<T>.Color.Red;
                        RotateRight(z.Parent.Parent);
                    }
                }
                else
                {
                    // Mirror of the branch above, with left and right exchanged.
                    RedBlackItem<T> y = z.Parent.Parent.Left;

                    if (!y.Nil && y.ItemColor == RedBlackItem<T>.Color.Red)
                    {
                        z.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        y.ItemColor = RedBlackItem<T>.Color.Black;
                        z.Parent.Parent.ItemColor = RedBlackItem<T>.Color.Red;

                        z = z.Parent.Parent;
                    }
                    else
                    {
                        if (z == z.Parent.Left)
                        {
                            z = z.Parent;
                            RotateRight(z);
                        }
                        z.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        z.Parent.Parent.ItemColor = RedBlackItem<T>.Color.Red;
                        RotateLeft(z.Parent.Parent);
                    }
                }
            }

            // The red-uncle case can leave the root red. Blackening it adds one black node to
            // every path equally, so no rule breaks.
            _Root.ItemColor = RedBlackItem<T>.Color.Black;
        }

        /// <summary>
        /// Lifts x's right child y into x's place and makes x y's left child, moving y's left
        /// subtree across to x. In-order key order is unchanged. x must have a real right child.
        /// </summary>
        private void RotateLeft(RedBlackItem<T> x)
        {
            RedBlackItem<T> y = x.Right;

            x.Right = y.Left;

            if (!y.Left.Nil)
            {
                y.Left.Parent = x;
            }

            y.Parent = x.Parent;

            // A Nil parent means x was the root, so the tree's root reference moves to y.
            if (x.Parent.Nil)
            {
                _Root = y;
            }
            else
            {
                if (x == x.Parent.Left)
                {
                    x.Parent.Left = y;
                }
                else
                {
                    x.Parent.Right = y;
                }
            }

            y.Left = x;
            x.Parent = y;
        }

        /// <summary>
        /// Mirror of RotateLeft: lifts x's left child and makes x its right child.
        /// </summary>
        private void RotateRight(RedBlackItem<T> x)
        {
            RedBlackItem<T> y = x.Left;

            x.Left = y.Right;

            if (!y.Right.Nil)
            {
                y.Right.Parent = x;
            }

            y.Parent = x.Parent;

            if (x.Parent.Nil)
            {
                _Root = y;
            }
            else
            {
                if (x == x.Parent.Right)
                {
                    x.Parent.Right = y;
                }
                else
                {
                    x.Parent.Left = y;
                }
            }

            y.Right = x;
            x.Parent = y;
        }

        /// <summary>
        /// A node with at most one real child is unlinked directly. Otherwise its successor, which
        /// has no left child, is unlinked and its key is moved into z, so z stays in place. Returns
        /// the node physically taken out.
        /// </summary>
        private RedBlackItem<T> Delete(RedBlackItem<T> z)
        {
            RedBlackItem<T> y = null;
            RedBlackItem<T> x = null;

            if (z.Left.Nil || z.Right.Nil)
            {
                y = z;
            }
            else
            {
                y = Successor(z);
            }

            if (!y.Left.Nil)
            {
                x = y.Left;
            }
            else
            {
                x = y.Right;
            }

            // Assigned even when x is a sentinel, which is why Parent accepts writes on Nil items:
            // DeleteFixUp climbs from x through this link.
            x.Parent = y.Parent;

            if (y.Parent.Nil)
            {
                _Root = x;
            }
            else
            {
                if (y == y.Parent.Left)
                {
                    y.Parent.Left = x;
                }
                else
                {
                    y.Parent.Right = x;
                }
            }

            if (y != z)
            {
                z.Key = y.Key;
            }

            // Removing a red node leaves black counts unchanged. Removing a black one leaves x's
            // paths one black node short.
            if (y.ItemColor == RedBlackItem<T>.Color.Black)
            {
                DeleteFixUp(x);
            }

            return y;
        }

        /// <summary>
        /// x carries an extra black. It is pushed up while x is black, or it is absorbed through
        /// the sibling w by recoloring and rotating. Setting x to the root ends the loop. Sentinels
        /// count as black here because they are built black.
        /// </summary>
        private void DeleteFixUp(RedBlackItem<T> x)
        {
            while (x != _Root && x.ItemColor == RedBlackItem<T>.Color.Black)
            {
                if (x == x.Parent.Left)
                {
                    RedBlackItem<T> w = x.Parent.Right;

                    // Red sibling: rotate so x gets a black sibling, then continue with the cases
                    // below.
                    if (w.ItemColor == RedBlackItem<T>.Color.Red)
                    {
                        w.ItemColor = RedBlackItem<T>.Color.Black;
                        x.Parent.ItemColor = RedBlackItem<T>.Color.Red;
                        RotateLeft(x.Parent);
                        w = x.Parent.Right;
                    }

                    // Both nephews black: turn w red to even the two sides and move the extra
                    // black up to the parent.
                    if (w.Left.ItemColor == RedBlackItem<T>.Color.Black && w.Right.ItemColor == RedBlackItem<T>.Color.Black)
                    {
                        w.ItemColor = RedBlackItem<T>.Color.Red;
                        x = x.Parent;
                    }
                    else
                    {
                        // Near nephew red and far nephew black: rotate at w so the far nephew
                        // becomes red, and the final case applies.
                        if (w.Right.ItemColor == RedBlackItem<T>.Color.Black)
                        {
                            w.Left.ItemColor = RedBlackItem<T>.Color.Black;
                            w.ItemColor = RedBlackItem<T>.Color.Red;
                            RotateRight(w);
                            w = x.Parent.Right;
                        }

                        // Final case: w takes the parent's color, the parent and the far nephew
                        // turn black, and a rotation at the parent absorbs the extra black.
                        w.ItemColor = x.Parent.ItemColor;
                        x.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        w.Right.ItemColor = RedBlackItem<T>.Color.Black;
                        RotateLeft(x.Parent);
                        x = _Root;
                    }
                }
                else
                {
                    // Mirror of the branch above, for x as a right child.
                    RedBlackItem<T> w = x.Parent.Left;

                    if (w.ItemColor == RedBlackItem<T>.Color.Red)
                    {
                        w.ItemColor = RedBlackItem<T>.Color.Black;
                        x.Parent.ItemColor = RedBlackItem<T>.Color.Red;
                        RotateRight(x.Parent);
                        w = x.Parent.Left;
                    }

                    if (w.Right.ItemColor == RedBlackItem<T>.Color.Black && w.Left.ItemColor == RedBlackItem<T>.Color.Black)
                    {
                        w.ItemColor = RedBlackItem<T>.Color.Red;
                        x = x.Parent;
                    }
                    else
                    {
                        if (w.Left.ItemColor == RedBlackItem<T>.Color.Black)
                        {
                            w.Right.ItemColor = RedBlackItem<T>.Color.Black;
                            w.ItemColor = RedBlackItem<T>.Color.Red;
                            RotateLeft(w);
                            w = x.Parent.Left;
                        }

                        w.ItemColor = x.Parent.ItemColor;
                        x.Parent.ItemColor = RedBlackItem<T>.Color.Black;
                        w.Left.ItemColor = RedBlackItem<T>.Color.Black;
                        RotateRight(x.Parent);
                        x = _Root;
                    }
                }
            }

            // If the loop stopped on a red x, making it black restores the missing black on its
            // paths.
            x.ItemColor = RedBlackItem<T>.Color.Black;
        }

        /// <summary>
        /// Returns the node with the greatest key not above item, or null when every key is
        /// greater. Example: with keys 10, 20 and 30, item 25 records 20 while stepping right and
        /// returns it, and item 5 returns null. An equal key is returned at once.
        /// </summary>
        public RedBlackItem<T> GetPrevious(T item)
        {
            RedBlackItem<T> compareTo = null;
            RedBlackItem<T> z = _Root;

            while (!z.Nil)
            {
                int compare = _Comparison(item, z.Key);

                if (compare > 0)
                {
                    compareTo = z;
                    z = z.Right;
                }
                else if (compare < 0)
                {
                    z = z.Left;
                }
                else
                {
                    compareTo = z;
                    break;
                }
            }

            return compareTo;
        }

        /// <summary>
        /// Mirror of GetPrevious: returns the smallest key not below item, or null. With keys 10,
        /// 20 and 30, item 25 returns 30 and item 35 returns null.
        /// </summary>
        public RedBlackItem<T> GetNext(T item)
        {
            RedBlackItem<T> compareTo = null;
            RedBlackItem<T> z = _Root;

            while (!z.Nil)
            {
                int compare = _Comparison(item, z.Key);

                if (compare > 0)
                {
                    z = z.Right;
                }
                else if (compare < 0)
                {
                    compareTo = z;
                    z = z.Left;
                }
                else
                {
                    compareTo = z;
                    break;
                }
            }

            return compareTo;
        }

        /// <summary>
        /// Finds the in-order next node. That is the leftmost node of the right subtree if there is
        /// one, else the first ancestor reached from its left side. Returns null for the last node,
        /// because the climb ends at the root's sentinel parent.
        /// </summary>
        public RedBlackItem<T> TraverseNext(RedBlackItem<T> item)
        {
            RedBlackItem<T> next = null;

            if (!item.Right.Nil)
            {
                next = Successor(item);
            }
            else
            {
                RedBlackItem<T> prevChild = item;

                for (RedBlackItem<T> itemParentNext = item.Parent;
                    !itemParentNext.Nil;
                    itemParentNext = itemParentNext.Parent)
                {
                    if (prevChild == itemParentNext.Left)
                    {
                        next = itemParentNext;
                        break;
                    }

                    prevChild = itemParentNext;
                }
            }

            return next;
        }

        /// <summary>
        /// Mirror of TraverseNext. Returns null for the first node.
        /// </summary>
        public RedBlackItem<T> TraversePrevious(RedBlackItem<T> item)
        {
            RedBlackItem<T> prev = null;

            if (!item.Left.Nil)
            {
                prev = Predecessor(item);
            }
            else
            {
                RedBlackItem<T> prevChild = item;

                for (RedBlackItem<T> itemParentPrev = item.Parent;
                    !itemParentPrev.Nil;
                    itemParentPrev = itemParentPrev.Parent)
                {
                    if (prevChild == itemParentPrev.Right)
                    {
                        prev = itemParentPrev;
                        break;
                    }

                    prevChild = itemParentPrev;
                }
            }

            return prev;
        }

        /// <summary>
        /// Returns the leftmost node of item's right subtree. When item has no right child it
        /// returns item itself, not an ancestor, so general in-order stepping uses TraverseNext
        /// instead.
        /// </summary>
        public RedBlackItem<T> Successor(RedBlackItem<T> item)
        {
            RedBlackItem<T> x = item;

            if (!item.Right.Nil)
            {
                x = item.Right;

                while (!x.Left.Nil)
                {
                    x = x.Left;
                }
            }

            return x;
        }

        /// <summary>
        /// Returns the rightmost node of the left subtree, or item itself when there is no left
        /// child.
        /// </summary>
        public RedBlackItem<T> Predecessor(RedBlackItem<T> item)
        {
            RedBlackItem<T> x = item;

            if (!item.Left.Nil)
            {
                x = item.Left;

                while (!x.Right.Nil)
                {
                    x = x.Right;
                }
            }

            return x;
        }

        /// <summary>
        /// Counts the black nodes down the left edge below item, not counting item itself or the
        /// sentinel leaf. A Nil item gives 0. Example: a black left child whose own left child is
        /// red, then Nil, gives 1.
        /// </summary>
        public int BlackDepth(RedBlackItem<T> item)
        {
            int depth = 0;

            if (!item.Nil)
            {
                item = item.Left;

                while (!item.Nil)
                {
                    if (item.ItemColor == RedBlackItem<T>.Color.Black)
                    {
                        depth++;
                    }

                    item = item.Left;
                }
            }

            return depth;
        }

        #region Collection Members

        private int _Count;

        /// <summary>
        /// Every call adds a node, so adding an equal key twice raises Count by two.
        /// </summary>
        public void Add(T item)
        {
            RedBlackItem<T> z = new RedBlackItem<T>(item, _Comparison);

            Insert(z);
            _Count++;
        }

        /// <summary>
        /// Returns the first node on the search path whose key compares equal, or a sentinel with
        /// Nil true when there is none; it never returns null.
        /// </summary>
        public RedBlackItem<T> GetRedBlackItem(T item)
        {
            RedBlackItem<T> result = _Root;
            while (!result.Nil)
            {
                int compare = _Comparison(item, result.Key);
                if (compare > 0)
                {
                    result = result.Right;
                }
                else if (compare < 0)
                {
                    result = result.Left;
                }
                else
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Drops the whole node graph at once by swapping in a new sentinel root.
        /// </summary>
        public void Clear()
        {
            _Root = new RedBlackItem<T>(_Comparison);
            _Count = 0;
        }

        public bool Contains(T item)
        {
            RedBlackItem<T> result = _Root;
            while (!result.Nil)
            {
                int compare = _Comparison(item, result.Key);
                if (compare > 0)
                {
                    result = result.Right;
                }
                else if (compare < 0)
                {
                    result = result.Left;
                }
                else
                {
                    break;
                }
            }

            if (!result.Nil)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws for a null array, a negative index, or too little room after arrayIndex, then
        /// writes the keys in ascending order.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException();
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (array.Length - arrayIndex < _Count)
            {
                throw new ArgumentException();
            }

            RedBlackItem<T> item = _Root;
            // On an empty tree this stops at the sentinel root, and the copy loop runs zero times.
            while (!item.Nil && !item.Left.Nil)
            {
                item = item.Left;
            }

            for (int i = 0; i < _Count; i++)
            {
                array[arrayIndex + i] = item.Key;

                item = TraverseNext(item);
            }
        }

        public int Count
        {
            get
            {
                return _Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes one node whose key compares equal, leaves any other duplicates, and reports
        /// whether one was found.
        /// </summary>
        public bool Remove(T item)
        {
            RedBlackItem<T> result = _Root;
            while (!result.Nil)
            {
                int compare = _Comparison(item, result.Key);
                if (compare > 0)
                {
                    result = result.Right;
                }
                else if (compare < 0)
                {
                    result = result.Left;
                }
                else
                {
                    break;
                }
            }

            if (!result.Nil)
            {
                // Delete may copy the successor's key into result and unlink the successor node
                // instead. A node obtained earlier, for example from GetRedBlackItem, can
                // therefore leave the tree even though its key was not the one removed.
                Delete(result);
                _Count--;

                return true;
            }

            return false;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return new RedBlackItemEnumerator<T>(this);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
