/*
 * Walks a RedBlackTree in ascending key order, counting steps against the tree's Count. The first
 * step descends from the root to the leftmost node, and each later step asks the tree for the
 * in-order next node.
 */
using System;
using System.Collections.Generic;

namespace BelleRex.Geometry.Collections
{
    public class RedBlackItemEnumerator<T> : IEnumerator<T>
    {
        private RedBlackTree<T> _Tree;
        private RedBlackItem<T> _CurrentRedBlackItem;
        private T _Current;
        private int _Index;

        public RedBlackItemEnumerator(RedBlackTree<T> tree)
        {
            _Tree = tree;
            _Current = default(T);
            _CurrentRedBlackItem = null;
            _Index = -1;
        }

        #region IEnumerator<T> Members

        public T Current
        {
            get
            {
                return _Current;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _Tree = null;
            _Current = default(T);
            _CurrentRedBlackItem = null;
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public bool MoveNext()
        {
            // Stopping at Count makes an empty tree return false before its sentinel root is
            // touched.
            if (++_Index < _Tree.Count)
            {
                // Index 0 is the first element. It is reached the same way again after Reset,
                // which only rewinds the counter.
                if (_Index <= 0)
                {
                    RedBlackItem<T> temp = _Tree.Root;
                    while (!temp.Left.Nil)
                    {
                        temp = temp.Left;
                    }

                    _CurrentRedBlackItem = temp;
                    _Current = _CurrentRedBlackItem.Key;
                }
                else
                {
                    // Example: with keys 10, 20 and 30 the steps yield 10 from the left descent,
                    // then 20 and 30 from TraverseNext.
                    _CurrentRedBlackItem = _Tree.TraverseNext(_CurrentRedBlackItem);
                    _Current = _CurrentRedBlackItem.Key;
                }

                return true;
            }

            return false;
        }

        public void Reset()
        {
            _Index = -1;
        }

        #endregion
    }
}
