/*
 * Triangulates a simple polygon by ear clipping. The constructor rotates a copy of the points so
 * the polygon's normal lies along Z. It then loads every vertex into a circular working list and,
 * separately, every vertex for which RightOf holds over its previous, current and next points into
 * a concave list. Triangulate removes ears from the working list, consumes it as it goes, and
 * rotates the points back before returning the mesh. The ear test checks only concave vertices for
 * containment.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Collections;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Operation.Tessellation
{
  public class SimplePolygonTriangulator
  {
    //Primitiven auf der Polygondefiniton ruft man die Primitiven im Kreis ist linearer Aufwand O(n)

    private CircularList<Vertex> _RestPolygon;

    //Liste von ConcaveVertices, da diese den aufwendigsten Punkt betrifft. Nur diese testen wir, die Convex Vertices sind im Kreis und von denen kann es nicht so viele geben.
    
    private CircularList<Vertex> _ConcaveVertices;

    /// <summary>
    /// Maps the polygon's normal onto Z; its inverse restores the original orientation at the end
    /// of Triangulate.
    /// </summary>
    private Matrix3d rotMat;

    private BelleRex.Geometry.Collections.CircularList<Vertex> vertices;

    private TriangleMesh mesh;
    public TriangleMesh TriangleMesh
    {
      get { return mesh; }
    }

    public SimplePolygonTriangulator(SimplePolygon poly)
    {
      rotMat = Matrix3d.Rotate(poly.Plane.Normal, Vector3d.Zaxis);
      // Texture coordinates are computed inside the mesh constructor, before this rotation is
      // applied.
      mesh = new TriangleMesh(poly.Points);
      mesh.Transform(rotMat);
      vertices = new CircularList<Vertex>();
      _ConcaveVertices = new CircularList<Vertex>();
      _RestPolygon = new CircularList<Vertex>();
      for (int i = 0; i < poly.Points.Count; i++)
      {
        Vertex v = new Vertex(i);
        // Neighbours wrap around, so vertex 0 is compared with the last and second points.
        if (Predicates.RightOf(mesh.Points[(i - 1 + mesh.Points.Count) % mesh.Points.Count], mesh.Points[i], mesh.Points[(i + 1) % mesh.Points.Count]))
        {
          CircularListNode<Vertex> concaveNode = new CircularListNode<Vertex>(v);
          _ConcaveVertices.AddLast(concaveNode);
          v.ConcaveNode = concaveNode;
        }
        else
        {
          v.ConcaveNode = null;
        }
        CircularListNode<Vertex> node = new CircularListNode<Vertex>(v);
        v.Node = node;
        _RestPolygon.AddLast(node);
      }
    }

    public TriangleMesh Triangulate()
    {
      // A polygon with fewer than three vertices yields null.
      if (_RestPolygon.Count < 3)
      {
        return null;
      }
      mesh.Triangles.Clear();
      // The model threshold is read here and written back before returning.
      double tolerance = ActiveTolerance.Tolerance.ModelThreshold;
      CircularListNode<Vertex> startNode = _RestPolygon.First;
      CircularListNode<Vertex> n = _RestPolygon.First.Next;
      // The scan starts after the first node and ends on reaching it, so the first node is never
      // clipped inside the loop and belongs to the final triangle.
      while (n != startNode)
      {
        if (IsEar(n.Value))
        {
          var prev = n.previous.Value;
          var next = n.Next.Value;
          Point3d w = mesh.Points[prev.Index];
          Point3d v = mesh.Points[n.Value.Index];
          Point3d u = mesh.Points[next.Index];
          
          // Zero-area ears produce no triangle but are still removed.
          if (System.Math.Abs(Trigonometry.TriangleArea(w, v, u)) > 0)
            mesh.Triangles.Add(new TriangleMesh.Triangle(n.Previous.Value.Index, n.Value.Index, n.Next.Value.Index));
          n = n.Next;

          // After advancing, n.Previous is the ear, so removing it makes the ear's two neighbours
          // adjacent.
          _RestPolygon.Remove(n.Previous);
          // Clipping changes the angles at both neighbours, so a concave neighbour that has become
          // convex leaves the concave list.
          if (n.Value.IsConcave && IsConvex(n.Value))
          {
            _ConcaveVertices.Remove(n.Value.ConcaveNode);
            n.Value.ConcaveNode = null;
          }
          if (n.Previous.Value.IsConcave && IsConvex(n.Previous.Value))
          {
            _ConcaveVertices.Remove(n.Previous.Value.ConcaveNode);
            n.Previous.Value.ConcaveNode = null;
          }
          // Stepping back rechecks the previous vertex, whose angle just changed, unless it is the
          // start node. For a convex square 0,1,2,3 this emits (0,1,2) and then (0,2,3).
          if (n.Previous != startNode)
            n = n.Previous;
        }
        else
        {
          n = n.Next;
        }
      }
      // The start node and its remaining neighbours form the last triangle, which is skipped if
      // any index repeats.
      if (n.Previous.Value.Index != n.Value.Index && n.Previous.Value.Index != n.Next.Value.Index && n.Value.Index != n.Next.Value.Index)
        mesh.Triangles.Add(new TriangleMesh.Triangle(n.Previous.Value.Index, n.Value.Index, n.Next.Value.Index));

      Matrix3d inv = new Matrix3d();
      inv.Invert(rotMat);
      mesh.Transform(inv);
      ActiveTolerance.Tolerance.ModelThreshold = tolerance;
      return mesh;
    }

    /// <summary>
    /// A vertex not in the concave list is taken as convex; a concave one is retested against its
    /// current neighbours.
    /// </summary>
    private bool IsConvex(Vertex middleVertex)
    {
      if (!middleVertex.IsConcave)
        return true;

      Vertex prev = middleVertex.Node.previous.Value;
      Vertex next = middleVertex.Node.Next.Value;
      Point3d p0 = mesh.Points[prev.Index];
      Point3d p1 = mesh.Points[middleVertex.Index];
      Point3d p2 = mesh.Points[next.Index];

      if (Predicates.RightOf(p0, p1, p2))
        return false;

      return true;
    }


    /// <summary>
    /// Concave vertices are never ears.
    /// </summary>
    private bool IsEar(Vertex middleVertex)
    {
      if (middleVertex.IsConcave)
        return false;
      // With no concave vertices left, every convex vertex is an ear.
      if (_ConcaveVertices.Count == 0)
        return true;

      Vertex prev = middleVertex.Node.previous.Value;
      Vertex nxt = middleVertex.Node.Next.Value;
      Point3d p0 = mesh.Points[prev.Index];
      Point3d p1 = mesh.Points[middleVertex.Index];
      Point3d p2 = mesh.Points[nxt.Index];
      double x0 = p0.X, y0 = p0.Y, x1 = p1.X, y1 = p1.Y, x2 = p2.X, y2 = p2.Y;
      Vector3d r0 = p2 - p0; // Vertex vectors
      Vector3d r1 = p1 - p0;
      double d0, d1, d2;
      d0 = r0.Dot(r0);
      d1 = r0.Dot(r1);
      d2 = r1.Dot(r1);
      CircularListNode<Vertex> npos = _ConcaveVertices.First;
      bool nbool = false;
      while (!nbool)
      {
        // The triangle's own corners are skipped. Each other concave vertex is expressed as p0 +
        // u(p2-p0) + v(p1-p0) using dot products.
        if (npos.Value != middleVertex.Node.previous.Value && npos.Value != middleVertex.Node.Next.Value)
        {
          Point3d pi = mesh.Points[npos.Value.Index];
          double xi = pi.X, yi = pi.Y;
          Vector3d ri = pi - p0;
          double di0, di1;
          di0 = r0.Dot(ri);
          di1 = r1.Dot(ri);
          double u, v, dinv;
          dinv = 1 / (d0 * d2 - d1 * d1);
          u = (d2 * di0 - d1 * di1) * dinv;
          v = (d0 * di1 - d1 * di0) * dinv;
          // Points on the triangle boundary count as inside, so they also reject the ear.
          if (u >= 0 && v >= 0 && (u + v) <= 1)
          { //if a concave point is inside the triangle the middle vertex is no ear.
            return false;
          }
        }
        npos = npos.Next;
        if (npos == _ConcaveVertices.First)
          nbool = true;
      }
      return true;
    }
    bool Diagonal(Vertex a, Vertex b)
    {
      return InCone(a, b) && InCone(b, a) && !IntersectWithOtherEdges(a.Node, b.Node);
    }

    /// <summary>
    /// Tests whether b lies within the angle at a formed by a's neighbours, with separate branches
    /// for convex and reflex corners.
    /// </summary>
    bool InCone(Vertex a, Vertex b)
    {
      Vertex a0 = a.Node.Previous.Value;
      Vertex a1 = a.Node.Next.Value;
      Point3d p0 = mesh.Points[a0.Index];
      Point3d p1 = mesh.Points[a.Index];
      Point3d p2 = mesh.Points[a1.Index];
      Point3d p = mesh.Points[b.Index];

      if (Predicates.LeftOrOn(p1, p2, p0))
      {
        return Predicates.LeftOf(p1, p, p0) && Predicates.LeftOf(p, p1, p2);
      }
      else
      {
        return !(Predicates.LeftOrOn(p1, p, p2) && Predicates.LeftOrOn(p, p1, p0));
      }
    }

    bool IntersectWithOtherEdges(CircularListNode<Vertex> a, CircularListNode<Vertex> b)
    {
      CircularListNode<Vertex> node = vertices.First;
      do
      {
        CircularListNode<Vertex> node1 = node.Next;
        if (node != a && node1 != a && node != b && node1 != b && Intersect(a.Value, b.Value, node.Value, node1.Value))
          return true;
        node = node.Next;
      } while (node != vertices.First);
      return false;
    }

    /// <summary>
    /// Segments meet if they cross properly or if any endpoint lies on the other segment.
    /// </summary>
    bool Intersect(Vertex a, Vertex b, Vertex c, Vertex d)
    {
      if (IntersectProp(a, b, c, d))
        return true;
      else if (Between(a, b, c) || Between(a, b, d) || Between(c, d, a) || Between(c, d, b))
        return true;
      return false;
    }

    /// <summary>
    /// True only when c is collinear with a and b and lies between them on the closed segment.
    /// </summary>
    bool Between(Vertex a, Vertex b, Vertex c)
    {
      Point3d a1 = mesh.Points[a.Index];
      Point3d b1 = mesh.Points[b.Index];
      Point3d c1 = mesh.Points[c.Index];

      if (!Predicates.Collinear(a1, b1, c1))
        return false;
      var dx = a1.X - b1.X;
      var dy = a1.Y - b1.Y;
      // The axis along which a and b differ more is compared, which keeps the test valid for
      // vertical segments.
      if (System.Math.Abs(dx) >= System.Math.Abs(dy))
        return (a1.X <= c1.X && c1.X <= b1.X) || (a1.X >= c1.X && c1.X >= b1.X);
      else
        return (a1.Y <= c1.Y && c1.Y <= b1.Y) || (a1.Y >= c1.Y && c1.Y >= b1.Y);
    }

    /// <summary>
    /// A proper crossing requires that no endpoint is collinear with the other segment.
    /// </summary>
    bool IntersectProp(Vertex a, Vertex b, Vertex c, Vertex d)
    {
      Point3d a1 = mesh.Points[a.Index];
      Point3d b1 = mesh.Points[b.Index];
      Point3d c1 = mesh.Points[c.Index];
      Point3d d1 = mesh.Points[d.Index];

      if (Predicates.Collinear(a1, b1, c1) ||
          Predicates.Collinear(a1, b1, d1) ||
          Predicates.Collinear(c1, d1, a1) ||
          Predicates.Collinear(c1, d1, b1))
        return false;

      bool
        p1p2d = Predicates.LeftOf(a1, b1, c1),
        p1p2q = Predicates.LeftOf(a1, b1, d1),
        p3p4p1 = Predicates.LeftOf(c1, d1, a1),
        p3p4p2 = Predicates.LeftOf(c1, d1, b1);
      // Each segment's endpoints must lie on opposite sides of the other segment's line.
      bool result = ((p1p2d ^ p1p2q) && (p3p4p1 ^ p3p4p2));
      return result;
    }

    /// <summary>
    /// represent vertex from polygon list
    /// </summary>
    class Vertex
    {
      public int Index { get; set; }

      public CircularListNode<Vertex> Node { get; set; }

      public bool IsEar { get; set; }    // represents the possibility to be an ear

      public bool IsConcave     // represents concave info, important for later checks.
      {
        get { return ConcaveNode != null; }
      }

      /// <summary>
      /// Being in the concave list is what makes a vertex concave; clearing this property makes it
      /// convex.
      /// </summary>
      public CircularListNode<Vertex> ConcaveNode { get; set; }

      /// <param name="idx">Index in der Polygon Definition</param>
      public Vertex(int idx)
      {
        this.Index = idx;
      }
    }
    
  }
}
