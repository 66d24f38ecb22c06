/*
 * Generic mutable holder for three values. The three-argument constructor first runs the empty
 * one, which sets defaults, then assigns each value.
 */
using BelleRex.Geometry.Math;
namespace exp2dae.Exp {
	public class Triple<T, U, F> {
		public T First { get; set; }
		public U Second { get; set; }
		public F Third { get; set; }
		public Triple() {
			this.First = default(T);
			this.Second = default(U);
			this.Third = default(F);
		}
		public Triple(T first, U second, F third) : this() {
			this.First = first;
			this.Second = second;
			this.Third = third;
		}
	}
}
