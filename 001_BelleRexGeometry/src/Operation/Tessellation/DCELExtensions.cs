/*
 * Classifies the vertex at a half-edge's origin as start, split, end, merge or regular by
 * comparing it with its previous and next vertices along the face cycle. The comparison orders
 * points by Y, breaking ties by X, after rounding both coordinates to four decimals. It also adds
 * stack helpers to a list of half-edges, with the end of the list acting as the top.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Tessellation
{
  public static class DCELExtensions
  {
    

    /// <summary>
    /// Both neighbours below gives Start when the angle from the previous-vertex vector to the
    /// next-vertex vector about Z is under 180 degrees, and Split otherwise. Both above gives End
    /// or Merge in the same way. Mixed cases stay Regular.
    /// </summary>
    public static VertexType VertexType(this DCELHalfEdge halfEdge)
    {
      // Looking from the point of view of the reader
      VertexType vertexType = Tessellation.VertexType.Regular;
      Vector3d vLeft = halfEdge.Prev.Origin.Point - halfEdge.Origin.Point;
      Vector3d vRight = halfEdge.Next.Origin.Point - halfEdge.Origin.Point;
      Angle angle = vLeft.Angle(vRight, false, Vector3d.Zaxis);
      bool v0Below = IsBelow(halfEdge.Prev, halfEdge);
      bool v1Below = IsBelow(halfEdge.Next, halfEdge);
      bool v0Above = IsAbove(halfEdge.Prev, halfEdge);
      bool v1Above = IsAbove(halfEdge.Next, halfEdge);

      if (v0Below && v1Below)
      {
        if (angle < Angle.Degrees180)
        {
          vertexType = Tessellation.VertexType.Start;
        }
        else
        {
          vertexType = Tessellation.VertexType.Split;
        }
      }
      else if (v0Above && v1Above)
      {
        if (angle < Angle.Degrees180)
        {
          vertexType = Tessellation.VertexType.End;
        }
        else
        {
          vertexType = Tessellation.VertexType.Merge;
        }
      }
      return vertexType;
    }

    /// <summary>
    /// Lower Y means below, and on equal Y the larger X counts as below, so (2,1) is below (1,1).
    /// Rounding to four decimals makes values such as 1.00001 and 1.0 tie.
    /// </summary>
    public static bool IsBelow(DCELHalfEdge p, DCELHalfEdge q)
    {
      Point3d p1 = new Point3d(System.Math.Round(p.Origin.Point.X, 4), System.Math.Round(p.Origin.Point.Y, 4));
      Point3d q1 = new Point3d(System.Math.Round(q.Origin.Point.X, 4), System.Math.Round(q.Origin.Point.Y, 4));
      return p1.Y < q1.Y || p1.Y == q1.Y && p1.X > q1.X;
    }

    /// <summary>
    /// Mirror of IsBelow: (1,1) is above (2,1). Neither holds only when the rounded points
    /// coincide.
    /// </summary>
    public static bool IsAbove(DCELHalfEdge p, DCELHalfEdge q)
    {
      Point3d p1 = new Point3d(System.Math.Round(p.Origin.Point.X, 4), System.Math.Round(p.Origin.Point.Y, 4));
      Point3d q1 = new Point3d(System.Math.Round(q.Origin.Point.X, 4), System.Math.Round(q.Origin.Point.Y, 4));
      return p1.Y > q1.Y || p1.Y == q1.Y && p1.X < q1.X;
    }

    public static DCELHalfEdge Peek(this List<DCELHalfEdge> list)
    {
      if (list.IsEmpty())
        return null;
      return list[list.Count - 1];
    }

    /// <summary>
    /// Callers must ensure the list is non-empty; Peek's null return does not stop the RemoveAt
    /// call.
    /// </summary>
    public static DCELHalfEdge Pop(this List<DCELHalfEdge> list)
    {
      DCELHalfEdge top = list.Peek();
      list.RemoveAt(list.Count - 1);
      return top;
    }

    public static void Push(this List<DCELHalfEdge> list, DCELHalfEdge value)
    {
      list.Add(value);
    }

    public static bool IsEmpty(this List<DCELHalfEdge> list)
    {
      return list.Count == 0;
    }
  }
}
