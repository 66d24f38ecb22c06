/*
 * Classifies an integer point against a polygon given as a vertex list, returning outside, inside,
 * on an edge or on a vertex. The last vertex connects back to the first. Crossings of the line y =
 * q.Y are counted twice, once to the right of q and once to the left, each with its own half-open
 * rule for vertices lying exactly on that line. When both parities agree they decide inside or
 * outside; when they differ, q lies on an edge. An empty list skips the loop and returns Outside.
 */
using System;
using System.Collections.Generic;

namespace BelleRex.Geometry.Math.LongInt
{
    public class PointInsidePolygon
    {
        public enum Codes
        {
            Outside = 0,
            Inside,
            Edge,
            Vertex
        }

        public static Codes IsPointInsidePolygon(List<Point2> points, Point2 q)
        {
            int polySides = points.Count;
            int crossingsLess = 0;
            int crossingsMore = 0;
            bool crossingLess = false;
            bool crossingMore = false;

            for (int i = 0; i < polySides; ++i)
            {
                Point2 p = points[i];
                // An exact vertex match returns at once, before any crossing is counted.
                if (p == q)
                {
                    return Codes.Vertex;
                }

                // For i = 0 this wraps to the last vertex, which closes the polygon.
                Point2 pPrev = points[(i + polySides - 1) % polySides];

                // crossingLess counts a vertex at q.Y as below the line, and crossingMore counts
                // it as above, so each rule sees a vertex on the line from one side only.
                crossingLess = (p.Y > q.Y) != (pPrev.Y > q.Y);
                crossingMore = (p.Y < q.Y) != (pPrev.Y < q.Y);
                if (crossingLess || crossingMore)
                {
                    // This is the x where the edge meets y = q.Y. The edge straddles that line, so
                    // p.Y differs from pPrev.Y and the divisor is never zero.
                    double x = pPrev.X + (double)(q.Y - pPrev.Y) * (double)(p.X - pPrev.X) / (p.Y - pPrev.Y);
                    if (crossingLess && x > q.X)
                    {
                        crossingsLess++;
                    }
                    if (crossingMore && x < q.X)
                    {
                        crossingsMore++;
                    }
                }
            }
            // if (less + more) is odd, edge
            // if less/more is odd, inside
            // both even, outside.
            if ((crossingsLess & 1) != (crossingsMore & 1))
            {
                return Codes.Edge;
            }
            else if ((crossingsLess & 1) == 1)
            {
                return Codes.Inside;
            }
            else
            {
                return Codes.Outside;
            }
        }

    }
}
