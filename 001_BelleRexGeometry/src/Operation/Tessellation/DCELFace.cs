/*
 * Represents a face of a half-edge structure, with one outer boundary cycle and a list of inner
 * cycles, each reached through a starting half-edge and its Next links. The centroid and quadtree
 * value are cached. QuadValue rebuilds both only while Dirty is set, which starts true, so callers
 * must set Dirty after changing the boundary. Triangle tests assume an outer cycle of exactly
 * three edges, and the bounding box is refreshed only when RecalculateBoundingBox is called.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Search.Quadtree;

namespace BelleRex.Geometry.Operation.Tessellation
{
  public class DCELFace
  {

    /// <summary>
    /// Stays Undefined until RecalculateCentroid runs, whether called directly or through
    /// QuadValue.
    /// </summary>
    Point3d _Centroid = Point3d.Undefined;

    QuadValue _QuadValue;

    public object Data { get; set; }
    public BoundingBox2d BoundingBox { get; set; }

    public DCELHalfEdge OuterComponent { get; set; }
    public List<DCELHalfEdge> InnerComponents { get; set; }

    public Point3d Centroid
    {
      get 
      {
        return _Centroid;
      }
    }

    public QuadValue QuadValue
    {
      get 
      {
        // On the first read, or after Dirty is set, the centroid is recomputed and a new QuadValue
        // keyed by it replaces the old one.
        if (Dirty)
        {
          RecalculateCentroid();
          _QuadValue = new QuadValue(_Centroid, this);
          Dirty = false;
        }
        return _QuadValue; 
      }
    }

    public bool Dirty { get; set; }

    /// <summary>
    /// True when three Next steps return to the starting edge, i.e. the outer cycle has exactly
    /// three edges.
    /// </summary>
    public bool IsTriangular
    {
      get 
      {
        if (OuterComponent == null)
          return false;
        else
          return OuterComponent == OuterComponent.Next.Next.Next;
      }
    }

    public DCELFace()
    {
      OuterComponent = null;
      InnerComponents = new List<DCELHalfEdge>();
      Dirty = true;
    }

    /// <summary>
    /// Triangles whose longest edge is under minMaxLen, or whose area is under minArea, are never
    /// ugly. Otherwise a triangle is ugly if any corner angle, taken between an edge vector and the
    /// negated following one, is below uglyAngle.
    /// </summary>
    public bool IsUglyTriangle(Angle uglyAngle, double minMaxLen, double minArea)
    {
      if (IsTriangular)
      {
        var e0 = OuterComponent;
        var e1 = e0.Next;
        var e2 = e1.Next;
        Vector3d v0 = e0.Origin.Point - e1.Origin.Point;
        Vector3d v1 = e1.Origin.Point - e2.Origin.Point;
        Vector3d v2 = e2.Origin.Point - e0.Origin.Point;
        Angle a0 = v0.AngleXY(-v1);
        Angle a1 = v1.AngleXY(-v2);
        Angle a2 = v2.AngleXY(-v0);
        double maxlen = System.Math.Max(v0.Length(), System.Math.Max(v1.Length(), v2.Length()));
        // Area is half the length of the cross product of two edge vectors.
        if (maxlen < minMaxLen || 0.5 * v0.Cross(-v1).Length() < minArea)
          return false;
        else if (a0 < uglyAngle || a1 < uglyAngle || a2 < uglyAngle)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Walks the outer cycle once, repeats the first point to close the ring, and reverses the
    /// order before computing the centroid. A cycle A,B,C becomes A,C,B,A. Without an outer cycle
    /// the centroid becomes Undefined.
    /// </summary>
    public void RecalculateCentroid()
    {
      if (OuterComponent != null)
      {
        var pnts = new List<Point3d>();
        DCELHalfEdge e = OuterComponent.Next;
        pnts.Add(OuterComponent.Origin.Point);
        while (e != OuterComponent)
        {
          pnts.Add(e.Origin.Point);
          e = e.Next;
        }
        pnts.Add(OuterComponent.Origin.Point);
        pnts.Reverse();
        _Centroid = Algorithms.Centroid(pnts);
      }
      else
      {
        _Centroid = Point3d.Undefined;
      }
    }

    public bool IsUglyTriangle(Angle uglyAngle)
    {
      if (IsTriangular)
      {
        var e0 = OuterComponent;
        var e1 = e0.Next;
        var e2 = e1.Next;
        Vector3d v0 = e0.Origin.Point - e1.Origin.Point;
        Vector3d v1 = e1.Origin.Point - e2.Origin.Point;
        Vector3d v2 = e2.Origin.Point - e0.Origin.Point;
        Angle a0 = v0.AngleXY(-v1);
        Angle a1 = v1.AngleXY(-v2);
        Angle a2 = v2.AngleXY(-v0);
        if (a0 < uglyAngle || a1 < uglyAngle || a2 < uglyAngle)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Triangles use barycentric coordinates s and t relative to the third vertex, with st as the
    /// remaining weight. A point equal to that vertex gives s=t=0 and st=1, so it returns false
    /// with onBorder true.
    /// </summary>
    public bool IsPointInside(Point3d point, out bool onBorder)
    {
      onBorder = false;
      if (OuterComponent == null)
      {
        return false;
      }
      if (IsTriangular)
      {
        var a = OuterComponent.Origin.Point - OuterComponent.Next.Next.Origin.Point;
        var b = OuterComponent.Next.Origin.Point - OuterComponent.Next.Next.Origin.Point;
        // D is twice the signed area; a magnitude within 1e-5 marks a degenerate triangle, which
        // contains nothing.
        var D = a.X * b.Y - a.Y * b.X;
        var threshold = 0.00001;
        if (D - threshold > 0.0 || D + threshold < 0.0)
        {
          var a0 = point - OuterComponent.Next.Next.Origin.Point;
          var s = (b.Y * a0.X - b.X * a0.Y) / D;
          var t = (a.X * a0.Y - a.Y * a0.X) / D;
          var st = 1.0 - s - t;
          // The point counts as strictly inside only when all three weights exceed the threshold.
          if (s - threshold > 0.0 && t - threshold > 0.0 && st - threshold > 0.0)
          {
            return true;
          }
          else
          {
            onBorder = ((s + threshold >= 0.0 && t + threshold >= 0.0 && st + threshold >= 0.0));
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      else
      {
        // Other faces build a closed point list from the outer cycle and defer to the polycurve's
        // own containment and border test.
        List<Point3d> pnts = new List<Point3d>();
        DCELHalfEdge e = OuterComponent;
        pnts.Add(e.Origin.Point);
        bool b = true;
        while (b || e != OuterComponent)
        {
          b = false;
          pnts.Add(e.Origin.Point);
          e = e.Next;
        }
        pnts.Add(e.Origin.Point);
        var c = PolyCurveFactory.CreatePolyCurve2dFromPoints(pnts);
        return c.IsPointInside(point, out onBorder);
      }
    }

    /// <summary>
    /// Uses the outer cycle when present, otherwise every inner cycle; a face with neither gets an
    /// all-zero box. Extremes are narrowed to float and passed maximum first.
    /// </summary>
    public void RecalculateBoundingBox()
    {
      double maxX = double.MinValue, minX = double.MaxValue, maxY = double.MinValue, minY = double.MaxValue;
      if (OuterComponent != null)
      {
        var e = OuterComponent;
        bool b = true;
        // The flag lets the first pass run even though e starts equal to the stop edge.
        while (b || e != OuterComponent)
        {
          b = false;
          maxX = System.Math.Max(e.Origin.Point.X, maxX);
          minX = System.Math.Min(e.Origin.Point.X, minX);
          maxY = System.Math.Max(e.Origin.Point.Y, maxY);
          minY = System.Math.Min(e.Origin.Point.Y, minY);
          e = e.Next;
        }
        BoundingBox = new BoundingBox2d((float) maxX, (float) maxY, (float) minX, (float) minY);
      }
      else if (InnerComponents.Count > 0)
      {
        foreach (var c in InnerComponents)
        {
          var e = c;
          bool b = true;
          while (b || e != c)
          {
            b = false;
            maxX = System.Math.Max(e.Origin.Point.X, maxX);
            minX = System.Math.Min(e.Origin.Point.X, minX);
            maxY = System.Math.Max(e.Origin.Point.Y, maxY);
            minY = System.Math.Min(e.Origin.Point.Y, minY);
            e = e.Next;
          }
        }
        BoundingBox = new BoundingBox2d((float)maxX, (float)maxY, (float)minX, (float)minY);
      }
      else
        BoundingBox = new BoundingBox2d(0f, 0f, 0f, 0f);
    }
  }
}
