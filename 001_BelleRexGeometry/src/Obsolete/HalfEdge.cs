/*
 * Half-edge record for a planar face graph, built on a 2D curve with origin and destination
 * vertices, a twin link and the face on its right. Traversal code uses Visited and OnBorder as
 * scratch flags; Vertex reads Visited to decide whether all of its outgoing edges have been
 * walked. Equality is judged by the underlying curve alone.
 */
using System;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Obsolete
{
    public class HalfEdge
    {
        //*** co-edge class ***//
        private Curve2d curve;
        private Vertex origin;
        private Vertex dest;
        private HalfEdge twinEdge;
        private Face2d faceOnTheRight;
        private bool isTwin;
        /// <summary>
        /// Starts true, so every edge counts as a border edge until a caller clears the flag.
        /// </summary>
        private bool onBorder = true;
        /// <summary>
        /// Traversal mark; Vertex.Visited reports true only when this is set on all of that
        /// vertex's outgoing edges.
        /// </summary>
        private bool visited = false;

        public Curve2d Curve
        {
            get { return curve; }
        }

        public Vertex Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public Vertex Destination
        {
            get { return dest; }
            set { dest = value; }
        }

        public HalfEdge TwinEdge
        {
            get { return twinEdge; }
            set { twinEdge = value; }
        }

        public Face2d FaceOnTheRight
        {
            get { return faceOnTheRight; }
            set { faceOnTheRight = value; }
        }

        public bool IsTwin
        {
            get { return isTwin; }
            set { isTwin = value; }
        }

        public bool OnBorder
        {
            get { return onBorder; }
            set { onBorder = value; }
        }

        public bool Visited
        {
            get { return visited; }
            set { visited = value; }
        }

        /// <summary>
        /// Leaves curve null; a later Equals call on such an edge dereferences that null curve.
        /// </summary>
        protected HalfEdge()
        {}

        public HalfEdge(Curve2d curve)
        {
            this.curve = curve;
        }

        /// <summary>
        /// Two half-edges are equal when their curves are equal; vertices, twin and face are not
        /// compared.
        /// </summary>
        public bool Equals(HalfEdge other)
        {
            if (other == null)
                return false;

            bool b = true;
            b = curve.Equals(other.curve);
            return b;
        }

    }
}
