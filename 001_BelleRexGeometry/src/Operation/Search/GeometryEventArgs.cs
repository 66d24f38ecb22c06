/*
 * Carries one read-only value of type T to event handlers, set once in the constructor.
 */
using System;

namespace BelleRex.Geometry.Operation.Search
{
    public class GeometryEventArgs<T> : EventArgs
    {
        private T _Value;

        public T Value
        {
            get
            {
                return _Value;
            }
        }

        public GeometryEventArgs(T value)
        {
            this._Value = value;
        }
    }
}
