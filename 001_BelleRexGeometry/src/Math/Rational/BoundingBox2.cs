/*
 * Keeps an axis-aligned rectangle in exact BigNum coordinates, built from one point, two points in
 * any order, another box or a point sequence, and grown by merging. The corners stay ordered
 * because each constructor and merge takes per-axis minima and maxima. BoundingBox2 is a struct,
 * so Merge changes only the copy it is called on. A box read from a property must be assigned
 * back.
 */
using Microsoft.FSharp.Math;
using System.Collections.Generic;

namespace BelleRex.Geometry.Math.Rational
{
	public struct BoundingBox2
	{
		public Point2 LowerLeftCorner { get; set; }	// x, y
		public Point2 UpperRightCorner { get; set; }	// x,y

		public BigNum SizeX { get { return UpperRightCorner.X - LowerLeftCorner.X; } }
		public BigNum SizeY { get { return UpperRightCorner.Y - LowerLeftCorner.Y; } }

		public BoundingBox2(Point2 p)
			: this()
		{
			LowerLeftCorner = p;
			UpperRightCorner = p;
		}

		public BoundingBox2(Point2 p1, Point2 p2)
			: this()
		{
			LowerLeftCorner = new Point2(Predicates.Min(p1.X, p2.X), Predicates.Min(p1.Y, p2.Y));
			UpperRightCorner = new Point2(Predicates.Max(p1.X, p2.X), Predicates.Max(p1.Y, p2.Y));
		}

		public BoundingBox2(BoundingBox2 box)
			: this()
		{
			LowerLeftCorner = box.LowerLeftCorner;
			UpperRightCorner = box.UpperRightCorner;
		}

		public BoundingBox2(IEnumerable<Point2> pointCollection)
			: this()
		{
			// The extrema are seeded from the first point.
			var minX = BigNum.Zero;
			var minY = BigNum.Zero;
			var maxX = BigNum.Zero;
			var maxY = BigNum.Zero;

			// compute the extrema of x and y
			var count = 0;

			foreach(var p in pointCollection)
			{
				// count == 0 lets the first point set all four extrema whatever the zero seeds
				// are. Without it, points that all lie at positive or at negative coordinates
				// would be pulled toward zero.
				if(count == 0 || p.X < minX)
				{
					minX = p.X;
				}

				if(count == 0 || p.Y < minY)
				{
					minY = p.Y;
				}

				if(count == 0 || p.X > maxX)
				{
					maxX = p.X;
				}

				if(count == 0 || p.Y > maxY)
				{
					maxY = p.Y;
				}

				count++;
			}

			if(count > 0)
			{
				LowerLeftCorner = new Point2(minX, minY);
				UpperRightCorner = new Point2(maxX, maxY);
			}
			else
			{
				// An empty sequence gives a degenerate box at the origin.
				LowerLeftCorner = UpperRightCorner = Point2.Origin;
			}
		}

		public void Merge(BoundingBox2 box)
		{
			var minx = Predicates.Min(LowerLeftCorner.X, box.LowerLeftCorner.X);
			var miny = Predicates.Min(LowerLeftCorner.Y, box.LowerLeftCorner.Y);

			var maxx = Predicates.Max(UpperRightCorner.X, box.UpperRightCorner.X);
			var maxy = Predicates.Max(UpperRightCorner.Y, box.UpperRightCorner.Y);

			LowerLeftCorner = new Point2(minx, miny);
			UpperRightCorner = new Point2(maxx, maxy);
		}

		public void Merge(Point2 p)
		{
			// Points already inside leave the box unchanged. The box (0,0)-(2,2) merged with
			// (3,-1) becomes (0,-1)-(3,2).
			if(!IsPointInside(p))
			{
				LowerLeftCorner = new Point2(Predicates.Min(LowerLeftCorner.X, p.X), Predicates.Min(LowerLeftCorner.Y, p.Y));
				UpperRightCorner = new Point2(Predicates.Max(UpperRightCorner.X, p.X), Predicates.Max(UpperRightCorner.Y, p.Y));
			}
		}

		public bool IsPointInside(Point2 p)
		{
			return (p.X >= LowerLeftCorner.X &&
				p.Y >= LowerLeftCorner.Y &&
				p.X <= UpperRightCorner.X &&
				p.Y <= UpperRightCorner.Y);
		}

		public bool IsOverlapping(BoundingBox2 box)
		{
			// The edges are compared inclusively, so boxes that only touch, such as (0,0)-(1,1)
			// and (1,0)-(2,1), count as overlapping.
			return !(LowerLeftCorner.X > box.UpperRightCorner.X ||
				UpperRightCorner.X < box.LowerLeftCorner.X ||
				LowerLeftCorner.Y > box.UpperRightCorner.Y ||
				UpperRightCorner.Y < box.LowerLeftCorner.Y);
		}
	}
}
