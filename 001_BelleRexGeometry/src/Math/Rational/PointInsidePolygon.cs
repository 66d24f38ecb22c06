/*
 * Classifies a rational point against a polygon given as a vertex list, returning Vertex, Edge,
 * Inside or Outside from two ray-crossing counts; an empty list yields Outside.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.Rational
{
    public class PointInsidePolygon
    {
        public enum Codes
        {
            Outside,
            Inside,
            Edge,
            Vertex
        }

        public static Codes IsPointInsidePolygon(List<Point2> points, Point2 q)
        {
            int rc = 0;
            int lc = 0;
            bool right = false;
            bool left = false;


            int qty = points.Count;
            for (int i = 0; i < qty; i++)
            {
                Point2 a = points[i];

                if (a == q)
                    return Codes.Vertex;

                // b is the previous vertex, so each pass tests edge b→a and index 0 pairs with the
                // last vertex.
                Point2 b = points[(i + qty - 1) % qty]; // previous a[i-1] modulo

                // Either flag being true implies a.Y ≠ b.Y, so the division below never divides by
                // zero.
                right = (a.Y > q.Y) != (b.Y > q.Y);
                left = (a.Y < q.Y) != (b.Y < q.Y);

                if (right || left)
                {
                    // x is where edge b→a meets the line y = q.Y; rc counts crossings right of q,
                    // lc those left of q.
                    BigNum x = b.X + (q.Y - b.Y) * (a.X - b.X) / (a.Y - b.Y);
                    if (right && x > q.X) rc++;
                    if (left && x < q.X) lc++;
                }
            }

            // Different parities mean q lies on an edge: for square (0,0),(2,0),(2,2),(0,2) and q
            // = (2,1), the edge at x=2 adds to neither count and the edge at x=0 adds to lc, so
            // rc=0, lc=1 gives Edge.
            if ((rc & 1) != (lc & 1))
                return Codes.Edge;
            else if ((rc & 1) == 1)
                return Codes.Inside;

            return Codes.Outside;
        }
    }
}
