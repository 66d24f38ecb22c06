/*
 * Holds one vertex of a PolyLine2: its point and the polyline that owns it. Copy is virtual, so
 * PolyLineArcSeg2 also copies its radius and direction.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using N = Microsoft.FSharp.Math.BigNum;


namespace BelleRex.Geometry.Operation.Boolean
{
	public class PolyLineSeg2
	{
		public PolyLine2 Owner { get; set; }
		public Point2 Point { get; set; }

		public PolyLineSeg2(Point2 p)
		{
			Point = p;
		}

		public PolyLineSeg2(PolyLineSeg2 ps)
		{
			this.Point = ps.Point;
			// The copy keeps the same Owner. PolyLine2's copy constructor reassigns it.
			this.Owner = ps.Owner;
		}

		public virtual PolyLineSeg2 Copy()
		{
			PolyLineSeg2 theCopy = new PolyLineSeg2(this);
			return theCopy;
		}

		public override string ToString()
		{
			return string.Format("{0},{1}", Point.X, Point.Y);
		}
	}
}
