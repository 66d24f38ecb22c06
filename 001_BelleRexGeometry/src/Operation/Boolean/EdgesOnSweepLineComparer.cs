using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math.Rational;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Operation.Boolean
{
    /// <summary>
    /// The edge containing the leftmost end-point when the sweep line intersects are determined to be the lesser of
    /// the two when sorted.
    /// </summary>
    public class EdgesOnSweepLineComparer : IComparer<HalfEdge>
    {
        /// <summary>
        /// The sweep line starts at Y = 0 until SweepLineY is set.
        /// </summary>
        public EdgesOnSweepLineComparer()
        {
            this.SweepLineY = BigNum.FromInt(0);
        }

        public EdgesOnSweepLineComparer(BigNum sweepLineY)
        {
            this.SweepLineY = sweepLineY;
        }

        public BigNum SweepLineY { get; set; }

        public int Compare(HalfEdge a, HalfEdge b)
        {
            // The sweep segment runs from X = -1000 to 1000. The intersection call passes true,
            // which the notes below take to mean the line is treated as infinite.
            Line2 sweepLine = new Line2(new Point2(BigNum.FromInt(-1000), this.SweepLineY),
                new Point2(BigNum.FromInt(1000), this.SweepLineY));

            // To find out which edge is the leftmost edge at the sweep line we need to check the X component of the intersection
            // of each line with the sweep line: the smallest X value is then leftmost

            LineIntersect2 li1 = new LineIntersect2(sweepLine, new Line2(a.Origin.Point, a.Destination.Point));
            // An edge lying on the sweep line has no single crossing X, so its larger end X is
            // used as the key.
            li1.Intersect(true); // They must intersect since sweepline has an horizontal infinite length
            BigNum liX1;
            if (a.Origin.Point.Y == this.SweepLineY && a.Destination.Point.Y == this.SweepLineY)
            {
                // Must be the edge of a target face coinciding with the clipper edge - but we dont know which
                // is the leftmost - take that one with the rightmost corner - it will be the same for both targetEdge and clipEdge
                var left = a.Origin.Point;
                liX1 = Predicates.Max(left.X, a.Destination.Point.X);
            }
            else
                liX1 = li1.IntersectPoint.Value.X;

            LineIntersect2 li2 = new LineIntersect2(sweepLine, new Line2(b.Origin.Point, b.Destination.Point));
            li2.Intersect(true); // They must intersect since sweepline has an horizontal infinite length
            BigNum liX2;
            if (b.Origin.Point.Y == this.SweepLineY && b.Destination.Point.Y == this.SweepLineY)
            {
                // Must be the edge of a target face coinciding with the clipper edge - but wie dont know which
                // is the leftmost - take that one with the rightmost corner - it will be the same for both targetEdge and clipEdge
                var left = b.Origin.Point;
                liX2 = Predicates.Max(left.X, b.Destination.Point.X);
            }
            else
                liX2 = li2.IntersectPoint.Value.X;

            // A negative result means a meets the sweep line left of b. Exact rational numbers
            // make equal crossings compare as 0.
            return BigNum.Sign(liX1 - liX2);

        }
    }
}
