using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using PointInsidePolygon = BelleRex.Geometry.Math.Rational.PointInsidePolygon;
using Predicates = BelleRex.Geometry.Math.Rational.Predicates;
using N = Microsoft.FSharp.Math.BigNum;

namespace BelleRex.Geometry.Operation.Boolean
{
	/// <summary>
	/// 2 dimensional polyline with rational coordinates
	/// </summary>
	public class PolyLine2
	{
		//--------------------------------------------------------------------------------
		//
		//  Public Properties
		//
		//--------------------------------------------------------------------------------

		/// <summary>
		/// PolyLine composed of Point and optional Arc
		/// </summary>
		public List<PolyLineSeg2> Points { get; set; }

		/// <summary>
		/// Kept up to date by Add and InsertAfter. After Reverse or direct edits to Points,
		/// UpdateBoundingBox must be called to refresh it.
		/// </summary>
		public BoundingBox2 BoundingBox { get; set; }

		/// <summary>
		/// Orientation is computed lazily. Every mutator must clear clockwiseComputed, or
		/// IsClockwise returns a stale value.
		/// </summary>
		private bool clockwiseComputed = false;
		private bool isClockwise = true;
		public bool IsClockwise
		{
			get
			{
				if (! clockwiseComputed) { ComputeClockwise(); }
				return isClockwise;
			}
		}

		//--------------------------------------------------------------------------------
		//
		//  Constructors
		//
		//--------------------------------------------------------------------------------

		protected PolyLine2() { }

		public PolyLine2(Point2 start)
		{
			Points = new List<PolyLineSeg2>();
			Add(start);
		}

		public PolyLine2(Point2 start, Point2 end)
		{
			Points = new List<PolyLineSeg2>();
			Add(start);
			Add(end);
		}

		/// <summary>
		/// Initialize with a collection of points that can be line entry or middle of arc
		/// </summary>
		public PolyLine2(IEnumerable<Point2> pointCollection)
		{
			IEnumerator<Point2> enu = pointCollection.GetEnumerator();
			if (!enu.MoveNext())
			{
				throw new Exception("PolyCurve2d: Point collection cannot be empty!");
			}
			Points = new List<PolyLineSeg2>();
			Point2 p;
			p = enu.Current;
			Add(p);
			while (enu.MoveNext())
			{
				p = enu.Current;
				Add(p);
			}
		}

		/// <summary>
		/// Create a copy
		/// </summary>
		public PolyLine2(PolyLine2 poly)
		{
			this.Points = new List<PolyLineSeg2>(poly.Points.Count);
			PolyLineSeg2 pseg;

			foreach (PolyLineSeg2 seg in poly.Points)
			{
				pseg = seg.Copy();
				pseg.Owner = this;
				Points.Add(pseg);
			}

			// BoundingBox2 is a struct, so the copy takes the source's box by value; the two do
			// not share it.
			this.BoundingBox = poly.BoundingBox;
			this.clockwiseComputed = false;
		}

		/// <summary>
		/// A point equal to the last one is skipped, so there are never zero-length edges between
		/// consecutive points.
		/// </summary>
		public void Add(Point2 p)
		{
			int last = Points.Count;
			PolyLineSeg2 seg;

			if (last > 0)
			{
				//if there are points already, simply append the Point object
				if (Points[last - 1].Point != p)
				{
					seg = new PolyLineSeg2(p);
					seg.Owner = this;
					Points.Add(seg);
					// Assumes the first point already created BoundingBox. A polyline built with
					// the protected constructor has a null box here.
					BoundingBox.Merge(p);
				}
			}
			else
			{
				//otherwise no points yet; append the Point and start the bounding box
				seg = new PolyLineSeg2(p);
				seg.Owner = this;
				Points.Add(seg);
				BoundingBox = new BoundingBox2(p);
			}
			clockwiseComputed = false;
		}

		/// <summary>
		/// Only the first occurrence of seg by reference is used. Inserting the seg's own point is
		/// a no-op, which avoids a zero-length edge.
		/// </summary>
		public void InsertAfter(PolyLineSeg2 seg, Point2 p)
		{
			if (seg.Point == p) { return; }
			int i = Points.FindIndex(delegate(PolyLineSeg2 s) { return s == seg; });
			if (-1 != i)
			{
				int j = i + 1;
				seg = new PolyLineSeg2(p);
				seg.Owner = this;
				if (j >= Points.Count)
				{
					Points.Add(seg);
				}
				else
				{
					Points.Insert(j, seg);
				}

				BoundingBox.Merge(p);
			}
			clockwiseComputed = false;
		}

		/// <summary>
		/// Returns the index of the edge's start vertex for (p1,p2) in either direction. For a
		/// closed chain, index last-1 is the wrap-around edge ending at the repeated start.
		/// </summary>
		public int FindEdge(Point2 p1, Point2 p2)
		{
			int i = Points.FindIndex(delegate(PolyLineSeg2 seg) { return seg.Point == p1; });
			int last = Points.Count;
			if (last < 2) { return -1; }

			bool isClosed = IsClosed();
			// If p1 is absent, i is -1 and this checks Points[0] against p2. For last < 2 the
			// method already returned.
			if (i < last - 1 && Points[i + 1].Point == p2) { return i; }

			int j = i - 1;
			if (0 == i)
			{
				// Note: i and j, as the index of p1 and p2 respectively, are the edge of (p1, p2)

				// 1. if this curve is closed, it's p2, i.e., the closing vertex, might locate just before p1
				if (isClosed)
				{
					j = last - 2;// the last only holds the duplicate copy of the first, to close it
				}
				// 2. Otherwise, we cannot have the edge of (p1, p2)
			}
			if (j >= 0 && Points[j].Point == p2)
			{
				return j;
			}

			return -1;
		}

		/// <summary>
		/// Closed means the first and last points are equal. A single-point chain counts as closed.
		/// </summary>
		public bool IsClosed()
		{
			return Points[0].Point == Points[Points.Count - 1].Point;
		}

		/// <summary>
		/// Appending the first point goes through Add, so the closing vertex is skipped if the last
		/// point already equals it.
		/// </summary>
		public void Close()
		{
			if (IsClosed()) { return; }
			Add(Points[0].Point);
		}

		private void ComputeClockwise()
		{
			isClockwise = true;

			// An open chain defaults to clockwise.
			if (IsClosed()) // Cannot compute otherwise
			{
				// Sum (x2-x1)*(y2+y1) for all edges
				// If >0 clock wise; otherwise, counter-clock wise

				N area = N.Zero;
				for (int i = 0; i < Points.Count - 1; ++i)
				{
					Point2 p1 = Points[i].Point;
					Point2 p2 = Points[i + 1].Point;

					//area += p1^p2
					area += p1.X * p2.Y - p2.X * p1.Y;
				}

				// A zero-area (degenerate) ring is reported as clockwise.
				isClockwise = area <= N.Zero;
			}
			clockwiseComputed = true;
		}

		/// <summary>
		/// Check if point p is inside, on border, or outside the curve which should better
		/// close it before calling this function.
		/// </summary>
		public bool IsPointInside(Point2 p, out bool onBorder)
		{
			bool isIn = false;
			onBorder = false;
			if (IsClosed())
			{
				List<Point2> contour = Points.ConvertAll<Point2>(delegate(PolyLineSeg2 seg) { return seg.Point; });

				// The test expects the ring without its repeated closing vertex.
				contour.RemoveAt(contour.Count - 1);

				PointInsidePolygon.Codes res = PointInsidePolygon.IsPointInsidePolygon(contour, p);
				onBorder = res == PointInsidePolygon.Codes.Edge || res == PointInsidePolygon.Codes.Vertex;
				// Border counts as inside. Callers that must tell them apart read onBorder.
				isIn = res == PointInsidePolygon.Codes.Inside ? true : onBorder;
			}
			return isIn;
		}

		public bool IsLineInInside(Line2 line, out bool onBorder)
		{
			bool isIn = false;
			onBorder = false;
			if (IsClosed())
			{
				List<Point2> contour = Points.ConvertAll<Point2>(delegate(PolyLineSeg2 seg) { return seg.Point; });

				contour.RemoveAt(contour.Count - 1);

				// The cone test below assumes clockwise order, so counter-clockwise holes are
				// reversed locally.
				if (!IsClockwise)
				{
					contour.Reverse();
				}

				PointInsidePolygon.Codes res0, res1;
				res0 = PointInsidePolygon.IsPointInsidePolygon(contour, line.P0);
				res1 = PointInsidePolygon.IsPointInsidePolygon(contour, line.P1);
				if (PointInsidePolygon.Codes.Outside == res0 || PointInsidePolygon.Codes.Outside == res1) { return false; }

				if (PointInsidePolygon.Codes.Inside == res0 || PointInsidePolygon.Codes.Inside == res1) { return true; }
				// Both ends on vertices: either the segment is an existing edge, which sets
				// onBorder, or a chord whose inside-ness depends on the cone at P0.
				if (PointInsidePolygon.Codes.Vertex== res0 && PointInsidePolygon.Codes.Vertex == res1)
				{
					isIn = true;
					int e = FindEdge(line.P0, line.P1);
					if (e != -1)
					{
						onBorder = true;
					}
					else
					{
						int i = contour.FindIndex(delegate(Point2 p) {return p == line.P0; });
						// Check if the chord is in the cone bounded by P0's prev and next
						int i_next = (i + 1) % contour.Count;
						int i_prev = (i + contour.Count - 1) % contour.Count;
						isIn = Predicates.InCone(contour[i_next], contour[i], contour[i_prev], line.P1);
					}
					return isIn;
				}
				// An end on an edge, not a vertex: the segment lies inside, along the border or
				// outside as its midpoint does.
				PointInsidePolygon.Codes resMid = PointInsidePolygon.IsPointInsidePolygon(contour, line.Interpolate(N.One / N.FromInt(2)));
				onBorder = PointInsidePolygon.Codes.Edge == resMid || PointInsidePolygon.Codes.Vertex == resMid;
				return PointInsidePolygon.Codes.Outside != resMid;
			}
			return isIn;
		}

		public void Reverse()
		{
			Points.Reverse();
			clockwiseComputed = false;
		}

		public PolyLine2 Copy()
		{
			PolyLine2 theCopy = new PolyLine2(this);
			return theCopy;
		}

		public void UpdateBoundingBox()
		{
			if (Points.Count > 0)
			{
				BoundingBox = new BoundingBox2(Points[0].Point);

				for (int i = 1; i < Points.Count; ++i)
				{
					BoundingBox.Merge(Points[i].Point);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (PolyLineSeg2 seg in Points)
			{
				sb.Append(seg.ToString() + " ");
			}
			return sb.ToString();
		}
	}
}
