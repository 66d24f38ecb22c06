using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using Microsoft.FSharp.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Operation.Boolean
{
    /// <summary>
    /// A half edge is encoded oriented clockwise meaning that the origin point and destination 
    /// is said to build a face rightFaces internal.
    /// </summary>
    public class HalfEdge
    {
        /// <summary>
        /// This SortedDictionary, during construction of a target or boolean resulting polygon contains all the faces
        /// to the right of this edge
        /// </summary>
        private SortedDictionary<Face, Face> facesOnTheRightSet = new SortedDictionary<Face, Face>();

        private Vertex origin;
        private Vertex dest;
        private HalfEdge twinEdge;
        /// <summary>
        /// The summary below says a twin edge is an internal edge whose right face is a model face,
        /// not the SliceFace.
        /// </summary>
        private bool isTwin;      // Indicates whether the edge is a part of the boundary of cutting polygon SliceFace.
        /// <summary>
        /// Edges start as on the border until they are marked otherwise.
        /// </summary>
        private bool onBorder = true;    // By Default if is placed on Border
        private bool visited = false;

        /// <summary>
        /// Returns if the edge shares a point with an edge on the border (border here reffers to the Face that this edge forms part of). The purpose is to indicate that special care must be taken when sorting this edge in the halfedeges set when getting facesOnTheRight
        /// </summary>
        public bool OnBorder
        {
            get { return onBorder; }
            set { onBorder = value; }
        }

        public Vertex Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }

        public Vertex Destination
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
            }
        }

        public HalfEdge TwinEdge
        {
            get
            {
                return twinEdge;
            }
            set
            {
                twinEdge = value;
            }
        }

        /// <summary>
        /// Gets the set of faces to the right of this edge.
        /// </summary>
        /// <value>The faces to the right of the edge.</value>
        public SortedDictionary<Face, Face> FacesOnTheRightSet
        {
            get { return facesOnTheRightSet; }
        }

        /// <summary>
        /// True if this edge is an internal edge i.e. if the FaceToTheRight is a Face of the model being sliced
        /// and not the SliceFace.
        /// </summary>
        /// <value><c>true</c> if this instance is twin; otherwise, <c>false</c>.</value>
        public bool IsTwin
        {
            get { return isTwin; }
            set { isTwin = value; }
        }


        /// <summary>
        /// Indicates if the edge has been visited
        /// </summary>
        public bool Visited
        {
            get
            {
                return visited;
            }
            set
            {
                visited = value;
            }
        }

        /// <summary>
        /// The vector from the edge origin to its destination.
        /// </summary>
        public Vector2 Direction
        {
            get
            {
                return dest.Point - origin.Point;
            }
        }


        /// <summary>
        /// Ctor
        /// </summary>
        public HalfEdge()
        {
        }


        /// <summary>
        /// True if this edge has at least one face to the right.
        /// </summary>
        public bool HasFacesToTheRight()
        {
            return facesOnTheRightSet.Count > 0;
        }

        /// <summary>
        /// True if the face of this edge is the argument face 
        /// </summary>
        /// <param name="face">Face to test. If the edge has no faces null should be passed</param>
        public bool HasFaceToTheRight(Face face)
        {
            bool res = false;
            if (face == null)
            {
                if (facesOnTheRightSet.Count == 0)
                    res = true;
            }
            else
            {
                res = facesOnTheRightSet.ContainsKey(face);
            }
            return res;
        }

        /// <summary>
        /// Adds a face as to the right of this edge
        /// </summary>
        /// <param name="face"></param>
        public void AddFaceToTheRight(Face face)
        {
            // Null faces and duplicates are ignored, so adding is idempotent.
            if (face == null)
                return;
            if (!facesOnTheRightSet.ContainsKey(face))
                facesOnTheRightSet.Add(face, face);
        }

        /// <summary>
        /// Add the faces to the right of the edge 
        /// </summary>
        /// <param name="edge"></param>
        public void AddFacesToTheRight(HalfEdge edge)
        {
            if (edge == null)
                return;
            foreach (var face in edge.FacesOnTheRightSet.Values)
            {
                this.AddFaceToTheRight(face);
            }
        }

        /// <summary>
        /// Add the faces to the right of the edge 
        /// </summary>
        /// <param name="faceList"></param>
        public void AddFacesToTheRight(IEnumerable<Face> faceList)
        {
            if (faceList == null)
                return;
            foreach (var face in faceList)
            {
                this.AddFaceToTheRight(face);
            }
        }

        /// <summary>
        /// Removes all faces and replaces with this face
        /// </summary>
        /// <param name="face"></param>
        public void SetFaceToTheRight(Face face)
        {
            this.RemoveFacesToTheRight();
            this.AddFaceToTheRight(face);
        }

        /// <summary>
        /// Removes all faces and replaces with the faces to the right of the given edge
        /// </summary>
        /// <param name="edge"></param>
        public void SetFacesToTheRight(HalfEdge edge)
        {
            this.RemoveFacesToTheRight();
            this.AddFacesToTheRight(edge);
        }

        /// <summary>
        /// Removes all faces and replaces with these faces
        /// </summary>
        /// <param name="faceList"></param>
        public void SetFacesToTheRight(IEnumerable<Face> faceList)
        {
            this.RemoveFacesToTheRight();
            this.AddFacesToTheRight(faceList);
        }

        /// <summary>
        /// Remove the face to the right 
        /// </summary>
        public void RemoveFaceToTheRight(Face face)
        {
            if (face == null)
                return;
            facesOnTheRightSet.Remove(face);
        }

        /// <summary>
        /// Remove the faces to the right 
        /// </summary>
        public void RemoveFacesToTheRight()
        {
            facesOnTheRightSet.Clear();
        }

        /// <summary>
        /// As LineEquals, but also the orientation has to match
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(HalfEdge other)
        {
            if (other == null)
                return false;
            bool equal = true;
            // Both endpoints are dereferenced, so both edges need Origin and Destination set.
            equal = dest.Point == other.dest.Point && origin.Point == other.origin.Point;
            return equal;
        }

    }

    public class Face : IComparable<Face>
    {
        // A face is encoded in clockwise order

        /// <summary>
        /// One of the half-edges of the face.
        /// </summary>
        public HalfEdge OuterComponent { get; set; }
        /// <summary>
        /// List of the half-edges on the interior of the face.
        /// These half edges has their origin at the right of the edge and the destination to the left...
        /// ... meaning that they belong to faces inside this face (this face being a gSBaseFace)
        /// </summary>
        public List<HalfEdge> InnerComponents { get; set; }

        public PolygonWHoles polygon { get; set; }


        public Face()
        {
            this.InnerComponents = new List<HalfEdge>();
        }

        /// <summary>
        /// The ordering exists only so faces can key a SortedDictionary. Two different faces with
        /// the same hash code compare as equal and collapse into one key.
        /// </summary>
        public int CompareTo(Face other)
        {
            return this.GetHashCode() - other.GetHashCode();
        }

    }

}
