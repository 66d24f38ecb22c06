/*
 * Holds a segment between two exact rational points. Its bounding box is rebuilt whenever the
 * constructor or a setter changes an endpoint.
 */
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.Rational
{
	public class Line2
	{
		private Point2 p0 = new Point2();
		private Point2 p1 = new Point2();

		public Point2 P0 { get { return p0; } set { if(p0 != value) { p0 = value; UpdateBoundingBox(); } } }

		public Point2 P1 { get { return p1; } set { if(p1 != value) { p1 = value; UpdateBoundingBox(); } } }

		public BoundingBox2 BoundingBox { get; set; }

		public Line2(Point2 p0, Point2 p1)
		{
			this.p0 = p0;
			this.p1 = p1;

			UpdateBoundingBox();
		}

		public bool Degenerate()
		{
			return p0 == p1;
		}

		public BigNum LengthSq()
		{
			var lengthSq = (p1 - p0).LengthSq();

			return lengthSq;
		}

		public Vector2 Direction()
		{
			return p1 - p0;
		}

		public void Reverse()
		{
			// The box needs no rebuild, since it is built from per-axis minima and maxima.
			var temp = p0;

			p0 = p1;
			p1 = temp;
		}

		public Point2 Interpolate(BigNum t)
		{
			// t = 0 gives P0, t = 1 gives P1, and t = 1/2 gives the exact midpoint.
			var pix = p0.X + t * (p1.X - p0.X);
			var piy = p0.Y + t * (p1.Y - p0.Y);

			return new Point2(pix, piy);
		}

		public void UpdateBoundingBox()
		{
			BoundingBox = new BoundingBox2(p0, p1);
		}
	}
}
