/*
 * Models a rational-coordinate polygon as one outer contour kept closed and clockwise, plus holes
 * kept closed and counterclockwise. The containment tests ask the outer contour first and then the
 * holes. SplitEdge inserts a point into whichever rings contain a given edge. AreaOfContour is
 * cached: the constructors and SetOuterContour recompute it, but SplitEdge does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using BelleRex.Geometry.Surface;
using N = Microsoft.FSharp.Math.BigNum;

namespace BelleRex.Geometry.Operation.Boolean
{
	/// <summary>
	/// Polygon with optional holes.
	/// </summary>
	public class PolygonWHoles
	{
		/// <summary>
		/// Outer boundary of Polygon
		/// </summary>
		public PolyLine2 Contour { get; set; }
		/// <summary>
		/// Holes
		/// </summary>
		public List<PolyLine2> Holes { get; set; }
		public BoundingBox2 BoundingBox { get; set; }

		public N AreaOfContour { get; set; }

		public PolygonWHoles(PolyLine2 contour)
		{
			Holes = new List<PolyLine2>();

			SetOuterContour(contour);
			// The box is rebuilt from every point of the normalized contour. Because BoundingBox2
			// is a struct, the polygon gets its own value.
			Contour.UpdateBoundingBox();
			BoundingBox = Contour.BoundingBox;
			AreaOfContour = ComputeAreaOfContour();
		}

		public PolygonWHoles(PolygonWHoles poly)
		{
			Holes = new List<PolyLine2>();
			this.Contour = poly.Contour.Copy();
			PolyLine2 pline;
			foreach (PolyLine2 h in poly.Holes)
			{
				pline = h.Copy();
				if (null != pline)
				{
					Holes.Add(pline);
				}
			}
			AreaOfContour = ComputeAreaOfContour();
		}

		public void SetOuterContour(PolyLine2 contour)
		{
			// A null contour is ignored, and the previous Contour and area stay as they were.
			if ( null == contour) { return; }

			// Ensure it's closed
			if (!contour.IsClosed())
			{
				// Only an open contour is closed, and on a copy, so the caller's polyline stays
				// open. A contour that is already closed is used itself and may be reversed in
				// place below.
				PolyLine2 the_contour = contour.Copy();
				the_contour.Close();
				contour = the_contour;
			}

			// Ensure it's clockwise
			if (!contour.IsClockwise)
			{
				contour.Reverse();
			}

			Contour = contour;
			AreaOfContour = ComputeAreaOfContour();
		}

		private N ComputeAreaOfContour()
		{
			N area = N.Zero;
			// Applies the shoelace formula. The duplicated closing point makes the last pair the
			// closing edge. For the square (0,0),(0,1),(1,1),(1,0),(0,0) the terms are 0, 1, 1 and
			// 0, so the sum is 2 and the area is 1. Abs removes the sign that comes from
			// orientation.
			for (int i = 0; i < Contour.Points.Count - 1; ++i)
			{
				Point2 p1 = Contour.Points[i].Point;
				Point2 p2 = Contour.Points[i + 1].Point;

				//area += p2^p1
				area += p2.X * p1.Y - p1.X * p2.Y;
			}

			return N.Abs(area / N.FromInt(2));
		}

		public void AddHoleContour(PolyLine2 contour)
		{
			// Mirrors SetOuterContour: null is ignored, and an open hole is closed on a copy. The
			// orientation is made counterclockwise instead.
			if (null == contour) { return; }

			// Close it
			if (!contour.IsClosed())
			{
				PolyLine2 the_contour = contour.Copy();
				the_contour.Close();
				contour = the_contour;
			}

			// Ensure it's counter-clockwise
			if (contour.IsClockwise)
			{
				contour.Reverse();
			}

			Holes.Add(contour);
		}

		public bool IsPointInPolygon(Point2 p, out bool onBorder)
		{
			onBorder = false;
			if (null == Contour) { return false; }

			bool isIn = false;
			// A point inside or on the outer contour is rejected by the first hole that holds it
			// or has it on its border. A point on a hole border therefore returns false with
			// onBorder set.
			if (Contour.IsPointInside(p, out onBorder))
			{
				isIn = true;
				bool ob = false;
				foreach (PolyLine2 h in Holes)
				{
					ob = false;
					if (null != h && h.IsPointInside(p, out ob))
					{
						onBorder = onBorder ? true : ob;
						isIn = false;
						break;
					}
				}
			}

			return isIn;
		}

		public bool IsLineInPolygon(Line2 line, out bool onBorder)
		{
			onBorder = false;
			if (null == Contour) { return false; }

			bool isIn = false;

			if (Contour.IsLineInInside(line, out onBorder))
			{
				// A segment running along the outer border returns at once, and holes are not
				// checked. Otherwise the first hole that holds the segment decides: along its
				// border counts as inside and on the border, and strictly within it counts as
				// outside.
				if (onBorder) { return true; }
				isIn = true;
				bool ob = false;

				foreach (PolyLine2 h in Holes)
				{
					if (null != h && (h.IsLineInInside(line, out ob)))
					{
						if (ob)
						{
							onBorder = true;
							return true;
						}
						else
						{
							isIn = false;
							break;
						}
					}
				}
			}
			return isIn;
		}

		public bool IsCurveInsideOuterBoundary(PolyLine2 curve)
		{
			if (null == Contour || curve == null) { return false; }

			List<Point2> points = curve.Points.ConvertAll<Point2>(delegate(PolyLineSeg2 seg) { return seg.Point; });

			if (points[0] == points[points.Count - 1])
			{
				points.RemoveAt(points.Count - 1);
			}

			int numPointsIn = 0;
			bool isOnBorder = false;
			foreach (Point2 p in points)
			{
				if (Contour.IsPointInside(p, out isOnBorder))
				{
					numPointsIn++;
				}
			}

			// Counts the curve as inside when more than 51% of its distinct points are inside or
			// on the outer contour. Holes are ignored. For example, 3 of 5 gives true, while 1 of
			// 2 gives false. A one-point curve leaves no points, and 0/0 is NaN, so the result is
			// false.
			return (double)numPointsIn / points.Count > 0.51;
		}

		public void SplitEdge(Point2 p1, Point2 p2, Point2 p)
		{
			// FindEdge returns the index of the edge's first vertex in list order, whichever of p1
			// or p2 that is, so inserting after it places p between them. The holes are searched
			// only when the outer contour lacks the edge, and every hole that has the edge gets p.
			int i = Contour.FindEdge(p1, p2);
			if (-1 == i)
			{
				foreach (PolyLine2 h in Holes)
				{
					i = h.FindEdge(p1, p2);
					if (-1 != i)
					{
						PolyLineSeg2 seg = h.Points[i];
						h.InsertAfter(seg, p);
					}
				}
			}
			else
			{
				PolyLineSeg2 seg = Contour.Points[i];
				Contour.InsertAfter(seg, p);
			}
		}

		public PolygonWHoles Copy()
		{
			return new PolygonWHoles(this);
		}

	}
}
