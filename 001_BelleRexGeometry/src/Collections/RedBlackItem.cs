/*
 * A node of the red-black tree that holds a key, a color and links to its parent and children, and
 * that orders itself against other nodes by the Comparison it was built with. Empty positions are
 * not null but sentinel items whose Nil flag is set. Each real node starts with its own three
 * sentinels, not one shared sentinel.
 */
using System;

namespace BelleRex.Geometry.Collections
{
    public class RedBlackItem<T> : IComparable<RedBlackItem<T>>
    {
        public enum Color
        {
            Red,
            Black
        }

        private Comparison<T> _Comparison;
        private T _Key;
        private RedBlackItem<T> _Parent;
        private RedBlackItem<T> _Left;
        private RedBlackItem<T> _Right;

        /// <summary>
        /// Builds a red real node, the color a fresh insertion needs before the tree rebalances it.
        /// </summary>
        public RedBlackItem(T key, Comparison<T> comparison)
        {
            _Key = key;
            this.ItemColor = Color.Red;
            _Comparison = comparison;
            Nil = false;

            this.Left = new RedBlackItem<T>(comparison);
            this.Right = new RedBlackItem<T>(comparison);
            this.Parent = new RedBlackItem<T>(comparison);
        }

        /// <summary>
        /// Builds a black sentinel. Its Left and Right stay null, so code must check Nil before
        /// stepping through them.
        /// </summary>
        public RedBlackItem(Comparison<T> comparison)
        {
            _Key = default(T);
            this.ItemColor = Color.Black;
            _Comparison = comparison;
            Nil = true;
        }

        public bool Nil { get; set; }

        public Color ItemColor { get; set; }

        public RedBlackItem<T> Left
        {
            get
            {
                return _Left;
            }
            set
            {
                // Writes to a sentinel are ignored, so sentinels never gain children. Parent has
                // no such guard, because deletion hangs a sentinel under a real parent.
                if (!Nil)
                {
                    _Left = value;
                }
            }
        }

        public RedBlackItem<T> Right
        {
            get
            {
                return _Right;
            }
            set
            {
                if (!Nil)
                {
                    _Right = value;
                }
            }
        }

        public RedBlackItem<T> Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }

        public T Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        #region IComparable<RedBlackItem<T>> Members

        public int CompareTo(RedBlackItem<T> other)
        {
            return _Comparison(_Key, other.Key);
        }

        #endregion
    }
}
