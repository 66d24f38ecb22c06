/*
 * Graph vertex holding a point and the half-edges that leave it. Visited is derived from those
 * edges rather than stored. SortOutGoingEdges reorders the edge list around an incoming direction
 * so that a face walk can pick the next edge after arriving at this vertex.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Obsolete
{
    public class Vertex
    {
        private Point3d p;
        private List<HalfEdge> outEdges = new List<HalfEdge>();

        public Point3d Point
        {
            get { return p; }
        }

        public List<HalfEdge> OutgoingEdges
        {
            get { return outEdges; }
        }

        public bool Visited
        {
            get { return this.IsVisited(); }
        }

        public Vertex(Point3d p)
        {
            this.p = p;
        }

        /// <summary>
        /// Returns true when no outgoing edge is unvisited, which includes a vertex with no
        /// outgoing edges.
        /// </summary>
        private bool IsVisited()
        {
            bool b = true;
            foreach (HalfEdge e in outEdges) {
                if (!e.Visited) {
                    b = false;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Orders outgoing edges relative to the incoming edge's end direction, or relative to -Y
        /// when inEdge is null. The edge running back along the incoming edge's twin curve always
        /// sorts last. Edges with orientation 1 against inDir come before those with -1. When both
        /// are collinear with inDir, one pointing backwards (negative dot product) comes first;
        /// otherwise the smaller absolute dot product wins. All remaining ties fall to the
        /// orientation of d1 against d2, then to the shorter XY length of the start direction.
        /// </summary>
        public void SortOutGoingEdges(HalfEdge inEdge)
        {
            Vector3d inDir = -Vector3d.Yaxis;
            if (inEdge != null) {
                inDir = inEdge.Curve.Direction(inEdge.Curve.ParameterRange.End);
            }
            Comparison<HalfEdge> f = delegate(HalfEdge e1, HalfEdge e2)
            {
                // Both tests assume inEdge has a TwinEdge set; the twin's curve is compared by
                // reference.
                if (inEdge != null && inEdge.TwinEdge.Curve == e1.Curve)
                    return 1;
                if (inEdge != null && inEdge.TwinEdge.Curve == e2.Curve)
                    return -1;

                Vector3d d1 = e1.Curve.Direction(e1.Curve.ParameterRange.Start);
                Vector3d d2 = e2.Curve.Direction(e2.Curve.ParameterRange.Start);

                double innerProduct1 = Vector3d.DotXY(inDir, d1);
                double innerProduct2 = Vector3d.DotXY(inDir, d2);

                int inBangle1 = Predicates.Orientation(inDir, d1);
                int inBangle2 = Predicates.Orientation(inDir, d2);

                if (inBangle1 == 1 && inBangle2 == -1)
                    return -1;

                if (inBangle1 == -1 && inBangle2 == 1)
                    return 1;

                if (inBangle1 == 0 && inBangle2 == 0) {
                    if (innerProduct1 < 0 && innerProduct2 > 0)
                        return -1;
                    if (innerProduct1 > 0 && innerProduct2 < 0)
                        return 1;
                    if (System.Math.Abs(innerProduct1) < System.Math.Abs(innerProduct2))
                        return -1;
                    if (System.Math.Abs(innerProduct1) > System.Math.Abs(innerProduct2))
                        return 1;
                    return 0;
                }

                // Covers mixed cases such as one direction collinear with inDir (orientation 0)
                // while the other is not.
                int dir = Predicates.Orientation(d1, d2);
                if (dir > 0)
                    return 1;
                if (dir < 0)
                    return -1;

                double s1 = d1.LengthXYSq();
                double s2 = d2.LengthXYSq();
                if (s1 < s2)
                    return -1;
                if (s1 > s2)
                    return 1;

                return 0;
            };
            this.OutgoingEdges.Sort(f);
        }

    }
}
