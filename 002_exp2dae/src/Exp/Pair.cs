/*
 * Generic mutable holder for two values. The parameterless constructor leaves both at their type's
 * default.
 */
using BelleRex.Geometry.Math;
namespace exp2dae.Exp {
	public class Pair<T, U> {
		public T First { get; set; }
		public U Second { get; set; }
		public Pair() {
			this.First = default(T);
			this.Second = default(U);
		}
		public Pair(T first, U second) : this() {
			this.First = first;
			this.Second = second;
		}
	}
}
