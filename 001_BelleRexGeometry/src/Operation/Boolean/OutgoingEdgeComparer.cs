/*
 * Orders the outgoing half-edges of a vertex by the side and turn they take relative to the
 * incoming edge's direction, always putting the twin of that incoming edge last.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math.Rational;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Operation.Boolean
{
    public class OutgoingEdgeComparer : IComparer<HalfEdge>
    {
        public Vector2 DefaultInDirection { get; set; }

        public HalfEdge InEdge { get; set; }

        public OutgoingEdgeComparer(HalfEdge inEdge)
        {
            InEdge = inEdge;
            // With no incoming edge, as on the first step of a walk, the reference direction is
            // (0,-1).
            DefaultInDirection = new Vector2(0, -1);
        }

        public int Compare(HalfEdge e1, HalfEdge e2)
        {
            //The edge leading back along the incoming edge is always sorted last
            if (InEdge != null && InEdge.TwinEdge == e1)
                return 1;

            if (InEdge != null && InEdge.TwinEdge == e2)
                return -1;

            Vector2 dir1 = e1.Direction;
            Vector2 dir2 = e2.Direction;
            Vector2 inDir = InEdge != null ? InEdge.Direction : DefaultInDirection;

            // Dot products with the reference direction tell forward from backward when an edge is
            // collinear with it.
            BigNum dot1 = inDir * dir1;
            BigNum dot2 = inDir * dir2;

            // Edges with Orientation 1 relative to the reference direction sort before those with
            // -1.
            int side1 = Predicates.Orientation(inDir, dir1);
            int side2 = Predicates.Orientation(inDir, dir2);

            if (side1 == 1 && side2 == -1)
                return -1;

            if (side1 == -1 && side2 == 1)
                return 1;

            // Among collinear edges, those pointing against the reference (negative dot) come
            // first, then the smaller |dot|: dots -2 and 3 give -1, and dots 1 and 4 also give -1.
            if (side1 == 0 && side2 == 0)
            {
                //Both edges are collinear with the incoming direction
                if (dot1 < BigNum.Zero && dot2 > BigNum.Zero)
                    return -1;

                if (dot1 > BigNum.Zero && dot2 < BigNum.Zero)
                    return 1;

                if (BigNum.Abs(dot1) < BigNum.Abs(dot2))
                    return -1;

                if (BigNum.Abs(dot1) > BigNum.Abs(dot2))
                    return 1;

                return 0;
            }

            // Otherwise, including when only one edge is collinear, a positive Orientation of dir1
            // to dir2 puts e1 after e2.
            int turn = Predicates.Orientation(dir1, dir2);

            if (turn > 0)
                return 1;

            if (turn < 0)
                return -1;

            //Same direction: the shorter edge comes first
            BigNum length1 = dir1.LengthSq();
            BigNum length2 = dir2.LengthSq();

            if (length1 < length2)
                return -1;

            if (length1 > length2)
                return 1;

            return 0;
        }
    }
}
