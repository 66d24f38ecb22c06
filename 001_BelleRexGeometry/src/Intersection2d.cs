namespace BelleRex.Geometry
{
  using System;
  using System.Diagnostics.Contracts;
  using System.Linq;

  using BelleRex.Geometry.Curve;
  using BelleRex.Geometry.Math;
  using BelleRex.Geometry.Operation.Distance;

  public class Intersection2d
  {
    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method". (Note: the curve2 should never be a polycurve.)
    /// </summary>
    /// <param name="curve1"></param>
    /// <param name="curve2"></param>
    /// <param name="startParam1"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstCurveCurve(
      Curve2d curve1,
      Curve2d curve2,
      double startParam1)
    {
      // A null argument gives a null result, not an empty one.
      CurveCurveIntersectResult result = null;

      if (curve1 == null || curve2 == null)
      {
        return result;
      }

      if (curve1 is Line2d)
      {
        if (curve2 is Line2d)
        {
          // The first hit before the start parameter is dropped. The second point that the
          // line-line call can return is left alone.
          result = IntersectLineLine(curve1 as Line2d, curve2 as Line2d);
          // truncate the first points not being greater than startParamLine
          if (result.IntersectPoints.Count > 0 && result.IntersectPoints[0].Curve1Parameter < startParam1)
          {
            result.IntersectPoints.RemoveAt(0);
          }
        }
        else if (curve2 is Arc2d)
        {
          // Line-arc can return two points. They are put in ascending line-parameter order before
          // one of them is dropped.
          result = IntersectLineArc(curve1 as Line2d, curve2 as Arc2d);
          // guarantee the intersection points are in ascending order in the line parameter range
          if (result.IntersectPoints.Count > 1)
          {
            if (result.IntersectPoints[0].Curve1Parameter > result.IntersectPoints[1].Curve1Parameter)
            {
              result.IntersectPoints.Reverse();
            }

            // keep the first point not lying before startParamLine, and drop the other one
            if (result.IntersectPoints[0].Curve1Parameter < startParam1)
            {
              result.IntersectPoints.RemoveAt(0);
            }
            else
            {
              result.IntersectPoints.RemoveAt(1);
            }
          }
          // truncate the first points not being greater than startParamLine
          if (result.IntersectPoints.Count > 0 && result.IntersectPoints[0].Curve1Parameter < startParam1)
          {
            result.IntersectPoints.RemoveAt(0);
          }
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectFirstLinePolyCurve(
            curve1 as Line2d,
            curve2 as PolyCurve2d,
            startParam1);
        }
        else
        {
          // Only lines, arcs and polycurves are supported. Any other curve type throws.
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else if (curve1 is Arc2d)
      {
        if (curve2 is Line2d)
        {
          result = IntersectLineArc(curve2 as Line2d, curve1 as Arc2d);
          // SwapCurves makes Curve1 the arc, so the start parameter is compared with arc
          // parameters.
          result.SwapCurves();

          // guarantee the intersection points are in ascending order in the arc parameter range
          if (result.IntersectPoints.Count > 1)
          {
            if (result.IntersectPoints[0].Curve1Parameter > result.IntersectPoints[1].Curve1Parameter)
            {
              result.IntersectPoints.Reverse();
            }

            // keep the first point not lying before startParamArc, and drop the other one
            if (result.IntersectPoints[0].Curve1Parameter < startParam1)
            {
              result.IntersectPoints.RemoveAt(0);
            }
            else
            {
              result.IntersectPoints.RemoveAt(1);
            }
          }
          // truncate the first points not being greater than startParamArc
          if (result.IntersectPoints.Count > 0 && result.IntersectPoints[0].Curve1Parameter < startParam1)
          {
            result.IntersectPoints.RemoveAt(0);
          }
        }
        else if (curve2 is Arc2d)
        {
          result = IntersectArcArc(curve1 as Arc2d, curve2 as Arc2d);
          // guarantee the intersection points are in ascending order in the arc parameter range
          if (result.IntersectPoints.Count > 1)
          {
            if (result.IntersectPoints[0].Curve1Parameter > result.IntersectPoints[1].Curve1Parameter)
            {
              result.IntersectPoints.Reverse();
            }

            // keep the first point not lying before startParamArc, and drop the other one
            if (result.IntersectPoints[0].Curve1Parameter < startParam1)
            {
              result.IntersectPoints.RemoveAt(0);
            }
            else
            {
              result.IntersectPoints.RemoveAt(1);
            }
          }
          // truncate the first points not being greater than startParamLine
          if (result.IntersectPoints.Count > 0 && result.IntersectPoints[0].Curve1Parameter < startParam1)
          {
            result.IntersectPoints.RemoveAt(0);
          }
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectFirstArcPolyCurve(
            curve1 as Arc2d,
            curve2 as PolyCurve2d,
            startParam1);
        }
        else
        {
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else if (curve1 is PolyCurve2d)
      {
        if (curve2 is Line2d)
        {
          result = IntersectFirstPolyCurveLine(
            curve1 as PolyCurve2d,
            curve2 as Line2d,
            startParam1);
        }
        else if (curve2 is Arc2d)
        {
          result = IntersectFirstPolyCurveArc(
            curve1 as PolyCurve2d,
            curve2 as Arc2d,
            startParam1);
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectFirstPolyCurvePolyCurve(
            curve1 as PolyCurve2d,
            curve2 as PolyCurve2d,
            startParam1);
        }
        else
        {
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else
      {
        throw new Exception("No other curve intersection implemented!");
      }

      return result;
    }

    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method". Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="polyCurve"></param>
    /// <param name="line"></param>
    /// <param name="startParamPolycurve"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstPolyCurveLine(
      PolyCurve2d polyCurve,
      Line2d line,
      double startParamPolycurve)
    {
      if (line == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(polyCurve, line);

      // The padded boxes not overlapping means nothing can meet, so an empty result is returned
      // without testing any segments.
      bool isBoundingBoxesOverlap = line.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      // A trimmed polycurve exposes only its kept segments as copies. An untrimmed one is walked
      // through its own segment list directly.
      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      // The search starts at the segment that holds the start parameter, so earlier segments are
      // never tested. A trimmed polycurve counts its kept segments from the first one in range.
      for (int i = polyCurve.GetSegmentIndex(startParamPolycurve) - polyCurve.GetSegmentIndex(polyCurve.ParameterRange.Start); i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          // Segments are taken in chain order, so the first accepted hit is the first along the
          // polycurve. This relies on each segment's own hits being in ascending order, which is
          // why the arc case reverses its pair below.
          localResult = IntersectLineLine((polyCurveSegment as Line2d), line);
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectLineArc(line, (polyCurveSegment as Arc2d));
          // SwapCurves makes Curve1Parameter refer to the segment and Curve2Parameter to the line.
          localResult.SwapCurves();
          // guarantee the intersection points are in ascending order in the arc parameter range
          if (localResult.IntersectPoints.Count > 1)
          {
            if (localResult.IntersectPoints[0].Curve1Parameter > localResult.IntersectPoints[1].Curve1Parameter)
            {
              localResult.IntersectPoints.Reverse();
            }
          }
        }

        if (localResult != null && localResult.IntersectPoints.Count > 0)
        {
          for (int j = 0; j < localResult.IntersectPoints.Count; j++)
          {
            IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

            // Neighbouring segments share end points, so a hit at a joint arrives twice. Points
            // within tolerance of an earlier hit are skipped.
            bool pointAlreadyIntersected =
              result.IntersectPoints.Exists(p => p.Point.AreCloseXY(localIntersectPoint.Point));
            // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed                              
            double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);
            // Only hits at or after the start parameter on the polycurve count. The first one ends
            // the search.
            if (!pointAlreadyIntersected && polyCurveParameterNormalized >= startParamPolycurve)
            {
              IntersectPoint intersectPoint = new IntersectPoint(
                localIntersectPoint.Point,
                polyCurveParameterNormalized,
                localIntersectPoint.Curve2Parameter);
              result.Add(intersectPoint);

              // Terminate the search since we have found the first intersection point
              return result;
            }
          }
        }
      }

      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = line.Parameter(p);
        if (line.InRangeExtended(parameter))
        {
          // The empty polycurve has no extent, so 0.0 is used as its parameter.
          IntersectPoint ip = new IntersectPoint(p, 0.0, parameter);
          result.Add(ip);
        }
      }

      return result;
    }

    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method". 
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="line"></param>
    /// <param name="polyCurve"></param>
    /// <param name="startParamLine"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstLinePolyCurve(
      Line2d line,
      PolyCurve2d polyCurve,
      double startParamLine)
    {
      if (line == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(line, polyCurve);

      bool isBoundingBoxesOverlap = line.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      // Here the start parameter applies to the line, so every segment is tested. The hits are
      // sorted by line parameter, and all but the first are dropped at the end.
      for (int i = 0; i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLineLine(line, (polyCurveSegment as Line2d));
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectLineArc(line, (polyCurveSegment as Arc2d));
        }

        if (localResult != null && localResult.IntersectPoints.Count > 0)
        {
          for (int j = 0; j < localResult.IntersectPoints.Count; j++)
          {
            IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

            bool pointAlreadyIntersected =
              result.IntersectPoints.Exists(p => p.Point.AreCloseXY(localIntersectPoint.Point));
            // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed                              
            if (!pointAlreadyIntersected && localIntersectPoint.Curve1Parameter >= startParamLine)
            {
              double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);
              IntersectPoint newIntersectPoint = new IntersectPoint(
                localIntersectPoint.Point,
                localIntersectPoint.Curve1Parameter,
                polyCurveParameterNormalized);
              result.Add(newIntersectPoint);
            }
          }
        }
      }

      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = line.Parameter(p);
        if (line.InRangeExtended(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, parameter, 0.0);
          result.Add(ip);
        }
      }

      // Sort the intersection points by hit distance from the first point on the line
      Comparison<IntersectPoint> intersectionPointLess = (IntersectPoint ic1, IntersectPoint ic2) =>
        ic1.Curve1Parameter.CompareTo(ic2.Curve1Parameter);

      result.SortPoints(intersectionPointLess);

      // After sorting, only the hit nearest the line's start parameter is kept.
      while (result.IntersectPoints.Count > 1)
      {
        result.IntersectPoints.RemoveAt(1);
      }

      return result;
    }

    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method"
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="polyCurve"></param>
    /// <param name="arc"></param>
    /// <param name="startParamPolyCurve"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstPolyCurveArc(
      PolyCurve2d polyCurve,
      Arc2d arc,
      double startParamPolyCurve)
    {
      if (arc == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(polyCurve, arc);

      bool isBoundingBoxesOverlap = arc.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      // The search starts at the segment holding the start parameter and returns the first hit at
      // or after it along the polycurve. A trimmed polycurve counts its kept segments from the
      // first one in range.
      for (int i = polyCurve.GetSegmentIndex(startParamPolyCurve) - polyCurve.GetSegmentIndex(polyCurve.ParameterRange.Start); i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLineArc((polyCurveSegment as Line2d), arc);
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectArcArc(arc, (polyCurveSegment as Arc2d));
          // SwapCurves makes Curve1Parameter refer to the polycurve segment.
          localResult.SwapCurves();
        }

        if (localResult != null && localResult.IntersectPoints.Count > 0)
        {
          // guarantee the intersection points are in ascending order in the segment parameter range
          if (localResult.IntersectPoints.Count > 1)
          {
            if (localResult.IntersectPoints[0].Curve1Parameter > localResult.IntersectPoints[1].Curve1Parameter)
            {
              localResult.IntersectPoints.Reverse();
            }
          }

          for (int j = 0; j < localResult.IntersectPoints.Count; j++)
          {
            IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

            bool pointAlreadyIntersected =
              result.IntersectPoints.Exists(p => p.Point.IsEqualXY(localIntersectPoint.Point));
            // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed                              
            double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);

            if (!pointAlreadyIntersected && polyCurveParameterNormalized >= startParamPolyCurve)
            {
              IntersectPoint intersectPoint = new IntersectPoint(
                localIntersectPoint.Point,
                polyCurveParameterNormalized,
                localIntersectPoint.Curve2Parameter);
              result.Add(intersectPoint);

              // Terminate the search since we have found the first intersection point
              return result;
            }
          }
        }
      }
      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = arc.Parameter(p);
        if (arc.ParameterRange.InRange(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, 0.0, parameter);
          result.Add(ip);
        }
      }

      // Sort the intersection points by hit distance from the first point on the arc
      Comparison<IntersectPoint> intersectionPointLess = (IntersectPoint ic1, IntersectPoint ic2) =>
        ic1.Curve1Parameter.CompareTo(ic2.Curve1Parameter);

      result.SortPoints(intersectionPointLess);

      while (result.IntersectPoints.Count > 1)
      {
        result.IntersectPoints.RemoveAt(1);
      }

      return result;
    }

    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method".
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="arc"></param>
    /// <param name="polyCurve"></param>
    /// <param name="startParamArc"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstArcPolyCurve(
      Arc2d arc,
      PolyCurve2d polyCurve,
      double startParamArc)
    {
      if (arc == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(arc, polyCurve);

      bool isBoundingBoxesOverlap = arc.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      // The start parameter applies to the arc, so all segments are tested. The hits are sorted by
      // arc parameter, and only the first is kept.
      for (int i = 0; i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLineArc((polyCurveSegment as Line2d), arc);
          // SwapCurves makes Curve1Parameter the arc parameter, matching what the arc-arc case
          // returns.
          localResult.SwapCurves();
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectArcArc(arc, (polyCurveSegment as Arc2d));
        }

        if (localResult != null && localResult.IntersectPoints.Count > 0)
        {
          for (int j = 0; j < localResult.IntersectPoints.Count; j++)
          {
            IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

            bool pointAlreadyIntersected =
              result.IntersectPoints.Exists(p => p.Point.IsEqualXY(localIntersectPoint.Point));
            // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed            
            if (!pointAlreadyIntersected && localIntersectPoint.Curve1Parameter >= startParamArc)
            {
              double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);
              IntersectPoint intersectPoint = new IntersectPoint(
                localIntersectPoint.Point,
                localIntersectPoint.Curve1Parameter,
                polyCurveParameterNormalized);
              result.Add(intersectPoint);
            }
          }
        }
      }

      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = arc.Parameter(p);
        if (arc.ParameterRange.InRange(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, parameter, 0.0);
          result.Add(ip);
        }
      }

      // Sort the intersection points by hit distance from the first point on the arc
      Comparison<IntersectPoint> intersectionPointLess = (IntersectPoint ic1, IntersectPoint ic2) =>
        ic1.Curve1Parameter.CompareTo(ic2.Curve1Parameter);

      result.SortPoints(intersectionPointLess);

      while (result.IntersectPoints.Count > 1)
      {
        result.IntersectPoints.RemoveAt(1);
      }

      return result;
    }

    /// <summary>
    /// Find the first curve intersection point using the "Pure Primitive Method".
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="polyCurve1"></param>
    /// <param name="polyCurve2"></param>
    /// <param name="startParamPolyCurve1"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectFirstPolyCurvePolyCurve(
      PolyCurve2d polyCurve1,
      PolyCurve2d polyCurve2,
      double startParamPolyCurve1)
    {
      if (polyCurve1 == null || polyCurve2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(polyCurve1, polyCurve2);

      bool isBoundingBoxesOverlap =
        polyCurve1.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve2.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }
      bool isPolyCurveTrimmed = polyCurve1.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve1.GetSegmentCount() : polyCurve1.AllCurveSegments.Count;
      // Each remaining segment of polyCurve1 is intersected with the whole of polyCurve2. A trimmed
      // polyCurve1 counts its kept segments from the first one in range.
      for (int i = polyCurve1.GetSegmentIndex(startParamPolyCurve1) - polyCurve1.GetSegmentIndex(polyCurve1.ParameterRange.Start); i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve1.GetCurveSegmentCopy(i) : polyCurve1.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLinePolyCurve((polyCurveSegment as Line2d), polyCurve2);
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectArcPolyCurve((polyCurveSegment as Arc2d), polyCurve2);
        }

        if (localResult != null)
        {
          // If there are some intersection points
          if (localResult.IntersectPoints.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectPoints.Count; j++)
            {
              IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

              bool pointAlreadyIntersected =
                result.IntersectPoints.Exists(p => p.Point.AreCloseXY(localIntersectPoint.Point));
              // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed            
              double polyCurveParameterNormalized = polyCurve1.Parameter(localIntersectPoint.Point);

              if (!pointAlreadyIntersected && polyCurveParameterNormalized >= startParamPolyCurve1)
              {
                // The second parameter is taken as Curve2Parameter because the segment was passed
                // first to the segment-versus-polycurve call.
                IntersectPoint intersectPoint = new IntersectPoint(
                  localIntersectPoint.Point,
                  polyCurveParameterNormalized,
                  localIntersectPoint.Curve2Parameter);
                result.Add(intersectPoint);
              }
            }
          }

          // If there are some intersections curves
          if (localResult.IntersectCurves.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectCurves.Count; j++)
            {
              IntersectCurve localCurve = localResult.IntersectCurves[j];

              // This assumes the curve returned by the function is trimmed to not include the tested part of the
              // polycurve which has already been intersected by previous segments. I think this could break.
              double localCurveStart = polyCurve1.Parameter(localCurve.Curve.GetStartPoint());
              double localCurveEnd = polyCurve1.Parameter(localCurve.Curve.GetEndPoint());
              // The overlap piece's ends are relocated on the whole polyCurve1, so its range is in
              // chain parameters rather than segment parameters.
              ParameterRange poly1ParamtersLocal = new ParameterRange(localCurveStart, localCurveEnd);

              IntersectCurve intersectCurve =
                new IntersectCurve(
                localCurve.Curve,
                poly1ParamtersLocal,
                localCurve.Curve2ParameterRange);
              result.Add(intersectCurve);
            }
          }
        }
      }

      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve1.GetStartPoint();
        double parameter = polyCurve2.Parameter(p);
        if (polyCurve2.ParameterRange.InRange(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, 0.0, parameter);
          result.Add(ip);
        }
      }

      // Overlap pieces from consecutive segments that meet end to start are joined into one
      // chained curve.
      MergeCoincidentCurveSegmentsIntoPolyCurve(result);
      return result;
    }

    /// <summary>
    /// This version assumes the actual curve is a portion of the polycurve, which it may not be.  
    /// This is meant to merge the results of curve-curve or curve-polycurve intersecitons.
    /// </summary>
    /// <param name="result"></param>
    private static void MergeCoincidentCurveSegmentsIntoPolyCurve(CurveCurveIntersectResult result)
    {
      // Only neighbouring entries are compared, so overlap pieces must already be in order along
      // the curves. i is not advanced after a merge, so the merged piece can absorb further pieces
      // that follow it.
      for (int i = 0; i < result.IntersectCurves.Count - 1;)
      {
        IntersectCurve sourceCurve = result.IntersectCurves[i];
        IntersectCurve targetCurve = result.IntersectCurves[i + 1];

        double sourceCurveEnd = sourceCurve.Curve1ParameterRange.End;
        double targetCurveStart = targetCurve.Curve1ParameterRange.Start;

        double sourceCurveEnd2 = sourceCurve.Curve2ParameterRange.End;
        double targetCurveStart2 = targetCurve.Curve2ParameterRange.Start;

        bool sourceCurveEndAndTargetCurveStartAreSame = ActiveTolerance.Tolerance.ParameterSpace.AreClose(
          targetCurveStart,
          sourceCurveEnd);

        bool sourceCurveEndAndTargetCurveStartAreSame2 = ActiveTolerance.Tolerance.ParameterSpace.AreClose(
          targetCurveStart2,
          sourceCurveEnd2);

        // Two pieces are joined only when they meet end to start in both curves' parameters.
        // Pieces that touch on one curve only stay separate.
        if (sourceCurveEndAndTargetCurveStartAreSame && sourceCurveEndAndTargetCurveStartAreSame2)
        {
          BelleRex.Geometry.Curve.PolyCurve2d polyCurve;
          // When the source piece is already a polycurve from an earlier merge, the next piece is
          // appended to that same object rather than to a new chain.
          if (sourceCurve.Curve is BelleRex.Geometry.Curve.PolyCurve2d)
          {
            polyCurve = sourceCurve.Curve as BelleRex.Geometry.Curve.PolyCurve2d;
          }
          else
          {
            polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(sourceCurve.Curve as BelleRex.Geometry.Curve.Curve2d);
          }

          polyCurve.AddSegmentLast(targetCurve.Curve as BelleRex.Geometry.Curve.Curve2d);
          ParameterRange curve1NewParamRange =
            new ParameterRange(
              sourceCurve.Curve1ParameterRange.Start,
              targetCurve.Curve1ParameterRange.End);

          ParameterRange curve2NewParamRange =
            new ParameterRange(
              sourceCurve.Curve2ParameterRange.Start,
              targetCurve.Curve2ParameterRange.End);

          result.IntersectCurves[i] =
            new IntersectCurve(polyCurve, curve1NewParamRange, curve2NewParamRange);
          result.IntersectCurves.RemoveAt(i + 1);
        }
        else
        {
          i++;
        }
      }
    }

    /// <summary>
    /// Finds the intersection points between two input curves using the "Pure Primitive Method"
    /// </summary>
    /// <param name="curve1"></param>
    /// <param name="curve2"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    /// <remarks>I removed the "HitQueryMode Hit".  This test is not worth it to me.</remarks>
    public static CurveCurveIntersectResult IntersectCurveCurve(
      Curve2d curve1,
      Curve2d curve2)
    {
      CurveCurveIntersectResult result = null;

      if (curve1 == null || curve2 == null)
      {
        return result;
      }

      if (curve1 is Line2d)
      {
        if (curve2 is Line2d)
        {
          result = IntersectLineLine(curve1 as Line2d, curve2 as Line2d);
        }
        else if (curve2 is Arc2d)
        {
          result = IntersectLineArc(curve1 as Line2d, curve2 as Arc2d);
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectLinePolyCurve(
            curve1 as Line2d,
            curve2 as PolyCurve2d);
        }
        else
        {
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else if (curve1 is Arc2d)
      {
        if (curve2 is Line2d)
        {
          result = IntersectLineArc(curve2 as Line2d, curve1 as Arc2d);
          // SwapCurves restores the argument order, so Curve1 parameters always refer to curve1 as
          // passed.
          result.SwapCurves();
        }
        else if (curve2 is Arc2d)
        {
          result = IntersectArcArc(curve1 as Arc2d, curve2 as Arc2d);
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectArcPolyCurve(
            curve1 as Arc2d,
            curve2 as PolyCurve2d);
        }
        else
        {
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else if (curve1 is PolyCurve2d)
      {
        if (curve2 is Line2d)
        {
          result = IntersectLinePolyCurve(
            curve2 as Line2d,
            curve1 as PolyCurve2d);
          result.SwapCurves();
        }
        else if (curve2 is Arc2d)
        {
          result = IntersectArcPolyCurve(
            curve2 as Arc2d,
            curve1 as PolyCurve2d);
          result.SwapCurves();
        }
        else if (curve2 is PolyCurve2d)
        {
          result = IntersectPolyCurvePolyCurve(
            curve1 as PolyCurve2d,
            curve2 as PolyCurve2d);
        }
        else
        {
          throw new Exception("No other curve intersection implemented!");
        }
      }
      else
      {
        throw new Exception("No other curve intersection implemented!");
      }

      return result;
    }

    /// <summary>
    ///   Gets the intersections between when two 2d arcs when they intersect
    /// </summary>
    /// <param name="arc1">1st arc being used in the intersection</param>
    /// <param name="arc2">2nd arc being used in the intersection</param>
    /// <returns>Information about the points intersecting.</returns>
    public static CurveCurveIntersectResult IntersectArcArc(Arc2d arc1, Arc2d arc2)
    {
      if (arc1 == null || arc2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(arc1, arc2);

      bool isBoundingBoxesOverlap = arc1.BoundingBoxWithTolerance.IsOverlappingXY(arc2.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      Point3d c1 = arc1.CenterPoint;
      Point3d c2 = arc2.CenterPoint;
      double r1 = arc1.Radius;
      double r2 = arc2.Radius;

      // Concentric circles cross nowhere unless they have the same radius. With equal radii, they
      // share whole stretches of arc, which are handled as overlap curves.
      if (c1.AreCloseXY(c2))
      {
        if (ActiveTolerance.Tolerance.ModelSpace.AreClose(r1, r2))
        {
          return IntersectCoincidentArcs(arc1, arc2);
        }

        // can't intersect - return emtpy result
        return result;
      }

      Vector3d center = (c2 - c1);
      center.ProjectOntoXY();

      double centerLenSq = center.LengthSq();
      double centerLen = System.Math.Sqrt(centerLenSq);
      double sumRadius = arc1.Radius + arc2.Radius;
      // Centers farther apart than the sum of the radii, beyond tolerance, cannot meet.
      if (ActiveTolerance.Tolerance.ModelSpace.GreaterThan(centerLen, sumRadius))
      {
        // can't intersect - return emtpy result
        return result;
      }

      // Used here to compute two intersection circles.  We need to call these
      // circles to keep the correct orientation because we need to find both
      // of the intersection points.

      // r12 = (r1^2 - r2^2 + d^2) / 2*d
      double r12 = ((r1 * r1) - (r2 * r2) + centerLenSq) / (2.0 * centerLen);

      // h^2 = r1^2 - r12^2
      double h2 = (r1 * r1) - (r12 * r12);

      // h^2 can be negative
      double h = 0.0;
      if (h2 > 0.0)
      {
        // h^2 is not too close to zero
        h = System.Math.Sqrt(h2);
      }

      // Tolerance check
      if (ActiveTolerance.Tolerance.ModelSpace.IsZero(2 * h))
      {
        h = 0.0;
      }

      // This is the foot of the chord on the center line. The two crossing points lie h either
      // side of it, perpendicular to the center line.
      Point3d cr0 = c1 + (r12 / centerLen) * center;

      // These are the perpendicular offsets, built as (dy, dx) * h/d. In the example, i1 = (3, -4)
      // and i2 = (3, 4).
      double xIntersect = (h / centerLen) * (c2.Y - c1.Y);
      double yIntersect = (h / centerLen) * (c2.X - c1.X);

      Point3d i1 = new Point3d(cr0.X + xIntersect, cr0.Y - yIntersect);
      Point3d i2 = new Point3d(cr0.X - xIntersect, cr0.Y + yIntersect);

      // Work out if this is a tangent intersection.
      bool tangent = false;
      // Crossing points within tolerance of each other count as one tangent point, so only one
      // point is reported.
      if (i1.AreCloseXY(i2))
      {
        tangent = true;
        i1 = i1.MidPoint(i2);
      }

      // Get the parameter
      double parameter1 = arc1.Parameter(i1);
      double parameter2 = arc2.Parameter(i1);

      // Parameter checks
      bool isParameterValueInBound1 = arc1.ParameterRange.InRange(parameter1);
      bool isParameterValueInBound2 = arc2.ParameterRange.InRange(parameter2);

      Point3d position1 = arc1.Position(parameter1);
      Point3d position2 = arc2.Position(parameter2);
      bool isPositionClose1 = position1.AreCloseXY(arc1.GetStartPoint()) || position1.AreCloseXY(arc1.GetEndPoint());
      bool isPositionClose2 = position2.AreCloseXY(arc2.GetStartPoint()) || position2.AreCloseXY(arc2.GetEndPoint());

      // A crossing point on the full circles is kept only if it lies on both arcs. A parameter
      // whose point sits on an arc end is clamped to that end, so joints get exact parameters.
      if (arc1.ParameterRange.InRange(parameter1) && arc2.ParameterRange.InRange(parameter2))
      {
        if (isPositionClose1)
        {
          parameter1 = arc1.ParameterRange.Clamp(parameter1);
        }

        if (isPositionClose2)
        {
          parameter2 = arc2.ParameterRange.Clamp(parameter2);
        }

        IntersectPoint intersectPoint = new IntersectPoint(i1, parameter1, parameter2);
        result.Add(intersectPoint);
      }

      // If it is tangent, we don't add the second point.
      if (!tangent)
      {
        // Get the parameter
        double parameter11 = arc1.Parameter(i2);
        double parameter21 = arc2.Parameter(i2);

        // Parameter checks
        isParameterValueInBound1 = arc1.ParameterRange.InRange(parameter11);
        isParameterValueInBound2 = arc2.ParameterRange.InRange(parameter21);

        position1 = arc1.Position(parameter11);
        position2 = arc2.Position(parameter21);
        isPositionClose1 = position1.AreCloseXY(arc1.GetStartPoint()) || position1.AreCloseXY(arc1.GetEndPoint());
        isPositionClose2 = position2.AreCloseXY(arc2.GetStartPoint()) || position2.AreCloseXY(arc2.GetEndPoint());

        if (arc1.ParameterRange.InRange(parameter11) && arc2.ParameterRange.InRange(parameter21))
        {
          if (isPositionClose1)
          {
            parameter11 = arc1.ParameterRange.Clamp(parameter11);
          }

          if (isPositionClose2)
          {
            parameter21 = arc2.ParameterRange.Clamp(parameter21);
          }

          IntersectPoint intersectPoint = new IntersectPoint(i2, parameter11, parameter21);
          result.Add(intersectPoint);
        }
      }

      return result;
    }

    /// <summary>
    ///   Intersect coincident arcs.
    /// </summary>
    /// <param name="arc1">1st arc being used in the intersection</param>
    /// <param name="arc2">2nd arc being used in the intersection</param>
    /// <returns>Information about the points intersecting.</returns>
    private static CurveCurveIntersectResult IntersectCoincidentArcs(Arc2d arc1, Arc2d arc2)
    {
      if (arc1 == null || arc2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(arc1, arc2);

      if (arc1.CenterPoint.AreCloseXY(arc2.CenterPoint) &&
        ActiveTolerance.Tolerance.ModelSpace.AreClose(arc1.Radius, arc2.Radius))
      {
        // check for direction
        bool reversed = false;
        // A copy of arc2 is reversed when the directions differ. This lets all parameter
        // comparisons run in arc1's direction without altering the caller's arc2.
        Arc2d arc2t = arc2.Copy() as Arc2d;
        if (arc1.Clockwise != arc2.Clockwise)
        {
          // reverse the direction probably.
          arc2t.Reverse();
          reversed = true;
        }

        Point3d startPoint = arc1.GetStartPoint();
        Point3d endPoint = arc1.GetEndPoint();
        Point3d startPoint2 = arc2t.GetStartPoint();
        Point3d endPoint2 = arc2t.GetEndPoint();

        // These are arc2's end points located on arc1, and arc1's end points located on arc2 and
        // on its reversed copy. They are what classify the four overlap cases below.
        double startParam = arc1.Parameter(startPoint2);
        double endParam = arc1.Parameter(endPoint2);
        double startParam2 = arc2.Parameter(startPoint);
        double endParam2 = arc2.Parameter(endPoint);
        double startParam3 = arc2t.Parameter(startPoint);
        double endParam3 = arc2t.Parameter(endPoint);

        // Both ends of arc2 lie on arc1, so arc2 lies within arc1.
        if (arc1.ParameterRange.InRange(startParam) && arc1.ParameterRange.InRange(endParam))
        {
          // arc2
          if (startParam < endParam)
          {
            ParameterRange curve1ParamRange = new ParameterRange(startParam, endParam);
            ParameterRange curve2ParamRange = new ParameterRange(arc2t.ParameterRange.Start, arc2t.ParameterRange.End);

            // arc1 is trimmed only long enough for TrimCopy to produce the overlap piece, then
            // restored by UnTrim. TrimCopy must come before UnTrim, and the caller's arc1 is left
            // untrimmed on return.
            arc1.Trim(curve1ParamRange);
            IntersectCurve intersectCurve = new IntersectCurve(
              arc1.TrimCopy() as Curve2d,
              curve1ParamRange,
              curve2ParamRange);
            result.Add(intersectCurve);
            arc1.UnTrim();
          }
          else
          {
            // The ends are in reversed order, so arc2 runs past arc1's end and wraps around to its
            // start. The overlap is then two pieces: arc1's start up to arc2's end, and arc2's
            // start up to arc1's end.
            ParameterRange curve1ParamRange = new ParameterRange(arc1.ParameterRange.Start, endParam);
            ParameterRange curve2ParamRange = new ParameterRange(startParam3, arc2t.ParameterRange.End);

            // With a reversed copy, the range is expressed in the original arc2 parameters, so the
            // result refers to arc2 as the caller passed it.
            if (reversed)
            {
              curve2ParamRange = new ParameterRange(arc2.ParameterRange.Start, startParam2);
            }

            arc1.Trim(curve1ParamRange);
            IntersectCurve intersectCurve = new IntersectCurve(
              arc1.TrimCopy() as Curve2d,
              curve1ParamRange,
              curve2ParamRange);
            result.Add(intersectCurve);
            arc1.UnTrim();

            curve1ParamRange = new ParameterRange(startParam, arc1.ParameterRange.End);
            curve2ParamRange = new ParameterRange(arc2t.ParameterRange.Start, endParam3);

            if (reversed)
            {
              curve2ParamRange = new ParameterRange(endParam2, arc2.ParameterRange.End);
            }

            arc1.Trim(curve1ParamRange);
            intersectCurve = new IntersectCurve(
              arc1.TrimCopy() as Curve2d,
              curve1ParamRange,
              curve2ParamRange);
            result.Add(intersectCurve);
            arc1.UnTrim();
          }
        }
        else if (arc2t.ParameterRange.InRange(startParam3) && arc2t.ParameterRange.InRange(endParam3))
        {
          // arc2
          ParameterRange curve1ParamRange = new ParameterRange(arc1.ParameterRange.Start, arc1.ParameterRange.End);
          ParameterRange curve2ParamRange = new ParameterRange(startParam3, endParam3);

          if (reversed)
          {
            curve2ParamRange = new ParameterRange(startParam2, endParam2);
          }

          arc1.Trim(curve1ParamRange);
          IntersectCurve intersectCurve = new IntersectCurve(
            arc1.TrimCopy() as Curve2d,
            curve1ParamRange,
            curve2ParamRange);
          result.Add(intersectCurve);
          arc1.UnTrim();
        }
        else if (arc1.ParameterRange.InRange(startParam) && arc2t.ParameterRange.InRange(endParam3))
        {
          // arc2
          ParameterRange curve1ParamRange = new ParameterRange(startParam, arc1.ParameterRange.End);
          ParameterRange curve2ParamRange = new ParameterRange(arc2t.ParameterRange.Start, endParam3);

          if (reversed)
          {
            curve2ParamRange = new ParameterRange(endParam2, arc2.ParameterRange.End);
          }

          arc1.Trim(curve1ParamRange);
          IntersectCurve intersectCurve = new IntersectCurve(
            arc1.TrimCopy() as Curve2d,
            curve1ParamRange,
            curve2ParamRange);
          result.Add(intersectCurve);
          arc1.UnTrim();
        }
        else if (arc1.ParameterRange.InRange(endParam) && arc2t.ParameterRange.InRange(startParam3))
        {
          // arc2
          ParameterRange curve1ParamRange = new ParameterRange(arc1.ParameterRange.Start, endParam);
          ParameterRange curve2ParamRange = new ParameterRange(startParam3, arc2t.ParameterRange.End);

          if (reversed)
          {
            curve2ParamRange = new ParameterRange(arc2.ParameterRange.Start, startParam2);
          }

          arc1.Trim(curve1ParamRange);
          IntersectCurve intersectCurve = new IntersectCurve(
            arc1.TrimCopy() as Curve2d,
            curve1ParamRange,
            curve2ParamRange);
          result.Add(intersectCurve);
          arc1.UnTrim();
        }
      }

      return result;
    }

    /// <summary>
    /// Find the curve intersection points using the "Pure Primitive Method".
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="line"></param>
    /// <param name="polyCurve"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectLinePolyCurve(
      Line2d line,
      PolyCurve2d polyCurve)
    {
      if (line == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(line, polyCurve);

      bool isBoundingBoxesOverlap = line.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      for (int i = 0; i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLineLine(line, (polyCurveSegment as Line2d));
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectLineArc(line, (polyCurveSegment as Arc2d));
        }

        if (localResult != null)
        {
          // If there are some intersection points
          if (localResult.IntersectPoints.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectPoints.Count; j++)
            {
              IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

              bool pointAlreadyIntersected =
                result.IntersectPoints.Exists(p => p.Point.AreCloseXY(localIntersectPoint.Point));

              if (!pointAlreadyIntersected)
              {
                // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed
                double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);
                IntersectPoint intersectPoint = new IntersectPoint(
                  localIntersectPoint.Point,
                  localIntersectPoint.Curve1Parameter,
                  polyCurveParameterNormalized);
                result.Add(intersectPoint);
              }
            }
          }

          // If there are some intersections curves
          if (localResult.IntersectCurves.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectCurves.Count; j++)
            {
              IntersectCurve localCurve = localResult.IntersectCurves[j];

              // Overlap ranges on the polycurve are taken from the piece's end points located on
              // the whole chain.
              double localCurveStart = polyCurve.Parameter(localCurve.Curve.GetStartPoint());
              double localCurveEnd = polyCurve.Parameter(localCurve.Curve.GetEndPoint());
              ParameterRange polyCurveParamRange = new ParameterRange(localCurveStart, localCurveEnd);

              IntersectCurve intersectCurve =
                new IntersectCurve(
                localCurve.Curve,
                localCurve.Curve1ParameterRange,
                polyCurveParamRange);
              result.Add(intersectCurve);
            }
          }
        }
      }

      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = line.Parameter(p);
        if (line.InRangeExtended(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, parameter, 0.0);
          result.Add(ip);
        }
      }

      // Overlaps coming from consecutive segments are joined where they meet end to start in both
      // parameters.
      MergeCoincidentCurveSegmentsIntoPolyCurve(result);
      return result;
    }

    /// <summary>
    /// Find the curve intersection points using the "Pure Primitive Method".
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="arc"></param>
    /// <param name="polyCurve"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectArcPolyCurve(
      Arc2d arc,
      PolyCurve2d polyCurve)
    {
      if (arc == null || polyCurve == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(arc, polyCurve);

      bool isBoundingBoxesOverlap = arc.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
      for (int i = 0; i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          localResult = IntersectLineArc((Line2d)polyCurveSegment, arc);
          // SwapCurves makes Curve1 the arc, matching the arc-arc branch.
          localResult.SwapCurves();
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectArcArc(arc, (Arc2d)polyCurveSegment);
        }

        if (localResult != null)
        {
          // If there are some intersection points
          if (localResult.IntersectPoints.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectPoints.Count; j++)
            {
              IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];

              bool pointAlreadyIntersected =
                result.IntersectPoints.Exists(p => p.Point.IsEqualXY(localIntersectPoint.Point));

              if (!pointAlreadyIntersected)
              {
                // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed
                double polyCurveParameterNormalized = polyCurve.Parameter(localIntersectPoint.Point);
                IntersectPoint intersectPoint = new IntersectPoint(
                  localIntersectPoint.Point,
                  localIntersectPoint.Curve1Parameter,
                  polyCurveParameterNormalized);
                result.Add(intersectPoint);
              }
            }
          }

          // If there are some intersections curves
          if (localResult.IntersectCurves.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectCurves.Count; j++)
            {
              IntersectCurve localCurve = localResult.IntersectCurves[j];

              double localCurveStart = polyCurve.Parameter(localCurve.Curve.GetStartPoint());
              double localCurveEnd = polyCurve.Parameter(localCurve.Curve.GetEndPoint());
              ParameterRange polyCurveParamRange = new ParameterRange(localCurveStart, localCurveEnd);

              IntersectCurve intersectCurve =
                new IntersectCurve(
                localCurve.Curve,
                localCurve.Curve1ParameterRange,
                polyCurveParamRange);
              result.Add(intersectCurve);
            }
          }
        }
      }

      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        Point3d p = polyCurve.GetStartPoint();
        double parameter = arc.Parameter(p);
        if (arc.ParameterRange.InRange(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, parameter, 0.0);
          result.Add(ip);
        }
      }

      MergeCoincidentCurveSegmentsIntoPolyCurve(result);
      return result;
    }

    /// <summary>
    /// Find the curve intersection points using the "Pure Primitive Method".
    /// Only the polycurve is trimmed being used in the intersection.
    /// </summary>
    /// <param name="polyCurve1"></param>
    /// <param name="polyCurve2"></param>
    /// <returns>the results are stored in:  CurveCurveIntersectResult.IntersectPoints.</returns>
    public static CurveCurveIntersectResult IntersectPolyCurvePolyCurve(
      PolyCurve2d polyCurve1,
      PolyCurve2d polyCurve2)
    {
      if (polyCurve1 == null || polyCurve2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(polyCurve1, polyCurve2);

      bool isBoundingBoxesOverlap =
        polyCurve1.BoundingBoxWithTolerance.IsOverlappingXY(polyCurve2.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      bool isPolyCurveTrimmed = polyCurve1.IsTrimmed();
      int numSegments = isPolyCurveTrimmed ? polyCurve1.GetSegmentCount() : polyCurve1.AllCurveSegments.Count;
      for (int i = 0; i < numSegments; i++)
      {
        CurveCurveIntersectResult localResult = null;

        Curve2d polyCurveSegment = isPolyCurveTrimmed ? polyCurve1.GetCurveSegmentCopy(i) : polyCurve1.AllCurveSegments[i];

        if (polyCurveSegment is Line2d)
        {
          // Each segment of polyCurve1 is tested against all of polyCurve2. Each hit is then
          // relocated to a parameter on polyCurve1.
          localResult = IntersectLinePolyCurve((polyCurveSegment as Line2d), polyCurve2);
        }
        else if (polyCurveSegment is Arc2d)
        {
          localResult = IntersectArcPolyCurve((polyCurveSegment as Arc2d), polyCurve2);
        }

        if (localResult != null)
        {
          // if there are some intersection points
          if (localResult.IntersectPoints.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectPoints.Count; j++)
            {
              IntersectPoint localIntersectPoint = localResult.IntersectPoints[j];
              bool pointAlreadyIntersected =
                result.IntersectPoints.Exists(p => p.Point.AreCloseXY(localIntersectPoint.Point));

              if (!pointAlreadyIntersected)
              {
                // note: the parameter in the returned polycurve will NOT be normalized as it is not trimmed
                double polyCurveParameterNormalized = polyCurve1.Parameter(localIntersectPoint.Point);
                IntersectPoint intersectPoint = new IntersectPoint(
                  localIntersectPoint.Point,
                  polyCurveParameterNormalized,
                  localIntersectPoint.Curve2Parameter);
                result.Add(intersectPoint);
              }
            }
          }

          // If there are some intersections curves
          if (localResult.IntersectCurves.Count > 0)
          {
            for (int j = 0; j < localResult.IntersectCurves.Count; j++)
            {
              IntersectCurve localCurve = localResult.IntersectCurves[j];

              double localCurveStart = polyCurve1.Parameter(localCurve.Curve.GetStartPoint());
              double localCurveEnd = polyCurve1.Parameter(localCurve.Curve.GetEndPoint());
              ParameterRange polyCurveParamRange = new ParameterRange(localCurveStart, localCurveEnd);

              IntersectCurve intersectCurve =
                new IntersectCurve(
                localCurve.Curve,
                polyCurveParamRange,
                localCurve.Curve2ParameterRange);
              result.Add(intersectCurve);
            }
          }
        }
      }
      // a polycurve can be empty which is how we represent zero-length curves at the model geometry level
      if (numSegments == 0)
      {
        // An empty polyCurve1 stands for a zero-length curve. Its start point counts as a hit if
        // it lies on polyCurve2.
        Point3d p = polyCurve1.GetStartPoint();
        double parameter = polyCurve2.Parameter(p);
        if (polyCurve2.ParameterRange.InRange(parameter))
        {
          IntersectPoint ip = new IntersectPoint(p, 0.0, parameter);
          result.Add(ip);
        }
      }

      MergeCoincidentCurveSegmentsIntoPolyCurve(result);
      return result;
    }

    /// <summary>
    ///   Finds the intersection points of a polycurve when the polycurve is self-intersecting.
    /// </summary>
    /// <param name="polyCurve">Input polycurve</param>
    /// <returns>a CurveCurveIntersectResult containing the intersection points.</returns>
    public static CurveCurveIntersectResult SelfIntersectPolyCurve(PolyCurve2d polyCurve)
    {
      if (polyCurve == null)
      {
        return null;
      }

      // Both sides of the result refer to the same polycurve. Each point carries the two chain
      // parameters at which the chain meets itself.
      CurveCurveIntersectResult result = new CurveCurveIntersectResult(polyCurve, polyCurve);

      bool closed = polyCurve.IsClosed();

      int numCurve = polyCurve.AllCurveSegments.Count;
      for (int i = 0; i < numCurve; i++)
      {
        BelleRex.Geometry.Curve.Curve2d thisCurve = polyCurve.AllCurveSegments[i];
        // Each unordered pair of segments is tested once, and a segment is never tested against
        // itself.
        for (int j = i + 1; j < numCurve; j++)
        {
          // Check if the point is the endpoint for i and start point for i + 1.  If it is,
          // we should feed it in a separate intersection, because it will be at the same coordinate
          // and the parameters will pass.
          bool cmp = (i + 1 == j);

          BelleRex.Geometry.Curve.Curve2d otherCurve = polyCurve.AllCurveSegments[j];

          CurveCurveIntersectResult intersect = IntersectCurveCurve(thisCurve, otherCurve);

          // Inputs are closed curves.
          // 
          // The algorithm here is that we assume these are 2 closed curves
          // that each intersect a line at 2 points.  If these curves intersect
          // each other, then one of the intersection points will be both a
          // start point and an end point for both the curves.  In this case, we
          // want to remove it since we can just feed the points through with the
          // other parameters.
          for (int x = 0; x < intersect.IntersectPoints.Count; x++)
          {
            IntersectPoint intersectPoint = intersect.IntersectPoints[x];

            bool thisStart = false;
            bool thisEnd = false;
            bool otherStart = false;
            bool otherEnd = false;

            bool storeValue = true;

            if (intersectPoint.IsEndPoint)
            {
              thisStart = intersectPoint.Point.AreCloseXY(thisCurve.GetStartPoint());
              thisEnd = intersectPoint.Point.AreCloseXY(thisCurve.GetEndPoint());
              otherStart = intersectPoint.Point.AreCloseXY(otherCurve.GetStartPoint());
              otherEnd = intersectPoint.Point.AreCloseXY(otherCurve.GetEndPoint());

              // Check if the input curves match.
              // Safety.  With a line, if the curves are closed, the first and
              // last points will be the same.
              if (thisEnd && otherStart && cmp)
              {
                if ((thisStart == false) && (otherEnd == false))
                {
                  // Not store points that are closed and also
                  // don't correctly double-back on themselves.
                  storeValue = false;
                }
              }
            }

            if (storeValue == true)
            {
              // Self-intersection parameters are expressed as the segment index plus the
              // normalized local parameter, so segment k spans [k, k+1]. Example: a hit a quarter
              // of the way along segment 2 gives 2.25.
              double thisParam = (double)i + thisCurve.ParameterRange.Normalize(intersectPoint.Curve1Parameter);
              double otherParam = (double)j + otherCurve.ParameterRange.Normalize(intersectPoint.Curve2Parameter);

              if (polyCurve.ParameterRange.InRange(thisParam) &&
                 polyCurve.ParameterRange.InRange(otherParam))
              {
                bool isStartOrEnd =
                  intersectPoint.Point.AreCloseXY(polyCurve.GetStartPoint()) ||
                  intersectPoint.Point.AreCloseXY(polyCurve.GetEndPoint());

                // A vertex lying on another segment is met by both segments at that vertex, with
                // the same parameters, so it is reported once.
                bool alreadyFound = result.IntersectPoints.Exists(p =>
                  ActiveTolerance.Tolerance.ParameterSpace.AreClose(p.Curve1Parameter, thisParam) &&
                  ActiveTolerance.Tolerance.ParameterSpace.AreClose(p.Curve2Parameter, otherParam));

                // On a closed chain, the point where the start meets the end is the closing joint,
                // not a crossing, so it is not reported.
                if ((closed == false || isStartOrEnd == false) && !alreadyFound)
                {
                  result.Add(new IntersectPoint(intersectPoint.Point, thisParam, otherParam));
                }
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    ///   Gets the intersections between when two 2d lines when they intersect
    /// </summary>
    /// <param name="line1"> 1st line being used in the intersection </param>
    /// <param name="line2"> 2ng line being used in the intersection </param>
    /// <returns>Information about the points intersecting.</returns>
    public static CurveCurveIntersectResult IntersectLineLine(Line2d line1, Line2d line2)
    {
      if (line1 == null || line2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(line1, line2);

      bool isBoundingBoxesOverlap = line1.BoundingBoxWithTolerance.IsOverlappingXY(line2.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      Point3d startPoint1 = line1.GetStartPoint();
      Point3d endPoint1 = line1.GetEndPoint();
      Point3d startPoint2 = line2.GetStartPoint();
      Point3d endPoint2 = line2.GetEndPoint();

      bool isStartEndPointEqual1 = startPoint1.AreCloseXY(endPoint1);
      bool isStartEndPointEqual2 = startPoint2.AreCloseXY(endPoint2);
      Point3d linemidpoint1 = startPoint1.MidPoint(endPoint1);
      Point3d linemidpoint2 = startPoint2.MidPoint(endPoint2);

      // Zero-length lines are treated as points. Two such points meet if they are within
      // tolerance, and each is given the middle of its line's range as its parameter.
      if (isStartEndPointEqual1 && isStartEndPointEqual2)
      {
        // both line is a point
        if (linemidpoint1.AreCloseXY(linemidpoint2))
        {
          Point3d itsp = linemidpoint1.MidPoint(linemidpoint2);
          IntersectPoint intersectPoint =
            new IntersectPoint(
            itsp,
            line1.ParameterRange.Middle(),
            line2.ParameterRange.Middle());
          result.Add(intersectPoint);
        }

        return result;
      }
      else if (isStartEndPointEqual1 && !isStartEndPointEqual2)
      {
        // this line is a point
        double itsparam2 = line2.Parameter(linemidpoint1);
        if (line2.InRangeExtended(itsparam2))
        {
          IntersectPoint intersectPoint =
            new IntersectPoint(
              linemidpoint1,
              line1.ParameterRange.Middle(),
              itsparam2);
          result.Add(intersectPoint);
        }

        return result;
      }
      else if (isStartEndPointEqual2 && !isStartEndPointEqual1)
      {
        // other line is a point
        double itsParam1 = line1.Parameter(linemidpoint2);
        if (line1.InRangeExtended(itsParam1))
        {
          IntersectPoint intersectPoint =
            new IntersectPoint(
            linemidpoint2,
            itsParam1,
            line2.ParameterRange.Middle());
          result.Add(intersectPoint);
        }

        return result;
      }

      // Parallel lines either never meet or share a stretch. Either case is resolved separately,
      // because the cross-product solution below would divide by zero.
      if (line1.IsParallel(line2))
      {
        result = IntersectParallelLines(line1, line2);
        return result;
      }

      // Reference: https://github.com/libigl/libigl/blob/
      // 543698f06d6ac4227666f0061ce57f2d61c1a5c1/include/igl/segment_segment_intersect.cpp

      double t11 = line1.P2.X - line1.P1.X;
      double t12 = line1.P2.Y - line1.P1.Y;
      double t21 = line2.P2.X - line2.P1.X;
      double t22 = line2.P2.Y - line2.P1.Y;

      // This is the parameter on line2 from the 2D cross-product solution of P1a + t*da = P1b +
      // u*db. The denominator is the cross product of the two directions. It is nonzero here
      // because parallel lines were sent elsewhere above. Example: line1 (0,0)-(2,0) and line2
      // (1,-1)-(1,1) give u2 = -2 / -4 = 0.5.
      double u2 = ((line2.P1.Y - line1.P1.Y) * t11 - t12 * (line2.P1.X - line1.P1.X)) / (t12 * t21 - t11 * t22);

      double t1;
      // t1 is solved from the larger-magnitude component of line1's direction, to avoid dividing
      // by a near-zero extent. In the example, t1 = (1 + 0) / 2 = 0.5.
      if (System.Math.Abs(t11) >= System.Math.Abs(t12))
      {
        t1 = (line2.P1.X - line1.P1.X + u2 * t21)/ t11;
      }
      else
      {
        t1 = (line2.P1.Y - line1.P1.Y + u2 * t22) / t12;
      }

      bool line1ParamValid = line1.InRangeExtended(t1);
      bool line2ParamValid = line2.InRangeExtended(u2);
      bool bothValid = line1ParamValid && line2ParamValid;

      Point3d t1p = line1.Position(t1);
      Point3d t2p = line2.Position(u2);
      bool t1InTol = t1p.AreCloseXY(line1.GetStartPoint()) || t1p.AreCloseXY(line1.GetEndPoint());
      bool u2InTol = t2p.AreCloseXY(line2.GetStartPoint()) || t2p.AreCloseXY(line2.GetEndPoint());

      // A hit is accepted when both parameters are valid, or when an invalid one is only off
      // because its point is within tolerance of an end, which is then clamped. This keeps hits at
      // shared joints between chained segments.
      if (bothValid || (line1ParamValid && u2InTol) || (line2ParamValid && t1InTol) || (t1InTol && u2InTol))
      {
        if (t1InTol)
        {
          t1 = line1.ParameterRange.Clamp(t1);
        }

        if (u2InTol)
        {
          u2 = line2.ParameterRange.Clamp(u2);
        }

        // part of the lines overlap, generate the standard intersection
        Point3d itsp = line1.Position(t1).MidPoint(line2.Position(u2));
        IntersectPoint intersectPoint = new IntersectPoint(itsp, t1, u2);
        result.Add(intersectPoint);
      }

      return result;
    }

    /// <summary>
    ///   Gets the intersections between two parallel 2d lines.
    /// </summary>
    /// <param name="line1"> 1st line being used in the intersection </param>
    /// <param name="line2"> 2nd line being used in the intersection </param>
    /// <returns>Information about the points intersecting.</returns>
    /// <remarks>These both assume validation has been checked on the inputs</remarks>
    private static CurveCurveIntersectResult IntersectParallelLines(Line2d line1, Line2d line2)
    {
      if (line1 == null || line2 == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(line1, line2);

      if (line1.IsParallel(line2))
      {
        // Check if these lines are overlapping
        double closestDist1 = Distance2d.DistancePointToInfiniteLineXY(
            line1.P1,
            line1.P2,
            line2.P1);

        double closestDist2 = Distance2d.DistancePointToInfiniteLineXY(
          line1.P1,
          line1.P2,
          line2.P2);

        // are the lines overlapping?
        // for every possible way we don't want to add the intersect, return the result
        // before (this includes multiple points and strictly parallel cases)
        if (ActiveTolerance.Tolerance.ModelSpace.IsZero(closestDist1) && ActiveTolerance.Tolerance.ModelSpace.IsZero(closestDist2))
        {
          // yes!
          // work out the intersection overlap

          Point3d line1Start = line1.GetStartPoint();
          Point3d line1End = line1.GetEndPoint();
          Point3d line2Start = line2.GetStartPoint();
          Point3d line2End = line2.GetEndPoint();

          // Each line's end points are located in the other line's parameters. Which of them fall
          // in range determines how the two lines overlap.
          double parameter1StartInLine2 = line1.Parameter(line2Start);
          double parameter1EndInLine2 = line1.Parameter(line2End);
          double parameter2StartInLine1 = line2.Parameter(line1Start);
          double parameter2EndInLine1 = line2.Parameter(line1End);

          bool region1To1Start = line1.ParameterRange.InRange(parameter1StartInLine2);
          bool region1To1End = line1.ParameterRange.InRange(parameter1EndInLine2);
          bool region2To2Start = line2.ParameterRange.InRange(parameter2StartInLine1);
          bool region2To2End = line2.ParameterRange.InRange(parameter2EndInLine1);

          // special cases where the start IS another line's start
          if (!region2To2Start && !region1To1Start && line1Start.AreCloseXY(line2Start))
          {
            region1To1Start = true;
            region2To2Start = true;
            parameter1StartInLine2 = line1.ParameterRange.Start;
            parameter2StartInLine1 = line2.ParameterRange.Start;
          }

          // special cases where the end IS another line's end
          if (!region2To2End && !region1To1End && line1End.AreCloseXY(line2End))
          {
            region1To1End = true;
            region2To2End = true;
            parameter1EndInLine2 = line1.ParameterRange.End;
            parameter2EndInLine1 = line2.ParameterRange.End;
          }

          // region1 in region2
          if (region1To1Start)
          {
            if (region1To1End)
            {
              // normal order
              // --------------------line1------------------------
              //           --------------------line2--------------------
              //
              // revert order
              // --------------------line1------------------------
              //           --------------------line2------------------
              if (parameter1StartInLine2 > parameter1EndInLine2)
              {
                Util.Swap(ref parameter1StartInLine2, ref parameter1EndInLine2);
              }

              ParameterRange curve1Param =
                new ParameterRange(parameter1StartInLine2, parameter1EndInLine2);

              ParameterRange curve2Param =
                new ParameterRange(line2.ParameterRange.Start, line2.ParameterRange.End);

              // line1 is trimmed only to copy the overlap, then restored. Each branch returns, so
              // at most one overlap curve is produced for a pair of lines.
              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              // Only one is needed as since the lines are parallel, we cannot have two
              // virtual intersections or an actual one.

              return result;
            }
          }

          // line1 lies within line2, so the overlap is all of line1.
          if (region2To2Start)
          {
            // region2 in region1
            if (region2To2End)
            {
              // normal order
              //            --------------------line1-------------
              // --------------------line2------------------------
              //
              // revert order
              //            ------------------line1-------------
              // ----------------line2--------------------------
              if (parameter2StartInLine1 > parameter2EndInLine1)
              {
                Util.Swap(ref parameter2StartInLine1, ref parameter2EndInLine1);
              }

              ParameterRange curve1Param =
                new ParameterRange(line1.ParameterRange.Start, line1.ParameterRange.End);

              ParameterRange curve2Param =
                new ParameterRange(parameter2StartInLine1, parameter2EndInLine1);

              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              return result;
            }
          }

          // The remaining branches are partial overlaps. In each, one end of each line lies inside
          // the other, and the overlap runs between those two ends.
          if (region1To1Start)
          {
            // overlap start line2's start
            if (region2To2End)
            {
              ParameterRange curve1Param =
                new ParameterRange(parameter1StartInLine2, line1.ParameterRange.End);

              ParameterRange curve2Param =
                new ParameterRange(line2.ParameterRange.Start, parameter2EndInLine1);

              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              return result;
            }
          }

          if (region1To1Start)
          {
            // overlap end line2's start
            if (region2To2Start)
            {
              ParameterRange curve1Param =
                new ParameterRange(line1.ParameterRange.Start, parameter1StartInLine2);

              ParameterRange curve2Param =
                new ParameterRange(line2.ParameterRange.Start, parameter2StartInLine1);

              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              return result;
            }
          }

          if (region1To1End)
          {
            // overlap start line2's end
            if (region2To2End)
            {
              ParameterRange curve1Param =
                new ParameterRange(parameter1EndInLine2, line1.ParameterRange.End);

              ParameterRange curve2Param =
                new ParameterRange(parameter2EndInLine1, line2.ParameterRange.End);

              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              return result;
            }
          }

          if (region1To1End)
          {
            // overlap end line2's end
            if (region2To2Start)
            {
              ParameterRange curve1Param =
                new ParameterRange(line1.ParameterRange.Start, parameter1EndInLine2);

              ParameterRange curve2Param =
                new ParameterRange(parameter2StartInLine1, line2.ParameterRange.End);

              line1.Trim(curve1Param);
              result.Add(
                new IntersectCurve(line1.TrimCopy() as Curve2d, curve1Param, curve2Param));
              line1.UnTrim();

              return result;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    ///   Gets the intersections between a 2d line and 2d arc when they intersect
    /// </summary>
    /// <param name="line">Line being used in the intersection</param>
    /// <param name="arc">Arc being used in the intersection</param>
    /// <returns>Information about the points intersecting.</returns>
    public static CurveCurveIntersectResult IntersectLineArc(Line2d line, Arc2d arc)
    {
      if (line == null || arc == null)
      {
        return null;
      }

      CurveCurveIntersectResult result = new CurveCurveIntersectResult(line, arc);

      bool isBoundingBoxesOverlap = line.BoundingBoxWithTolerance.IsOverlappingXY(arc.BoundingBoxWithTolerance);
      if (!isBoundingBoxesOverlap)
      {
        return result;
      }

      Point3d startPoint = line.GetStartPoint();
      Point3d endPoint = line.GetEndPoint();
      bool isStartEndPointEqual = startPoint.AreCloseXY(endPoint);
      Point3d linemidpoint = startPoint.MidPoint(endPoint);

      // A line whose ends are within tolerance is treated as a point. It hits the arc only if its
      // projection onto the arc falls in the arc's parameter range.
      if (isStartEndPointEqual)
      {
        // this line is a point
        double itsarcparam = arc.Parameter(linemidpoint);
        if (arc.ParameterRange.InRange(itsarcparam))
        {
          IntersectPoint intersectPoint =
            new IntersectPoint(
            linemidpoint,
            line.ParameterRange.Middle(),
            itsarcparam);
          result.Add(intersectPoint);
        }

        return result;
      }

      // This uses the half-angle form of the circle. A point on the circle is written as center +
      // r * ((1 - t^2) / (1 + t^2), 2t / (1 + t^2)), where t = tan(theta / 2). Substituting it
      // into the line gives the quadratic a*t^2 + b*t + c = 0, built below. l and m are the x and
      // y extents of the line from P1 to P2.
      double l = line.P2.X - line.P1.X;
      double m = line.P2.Y - line.P1.Y;
      double rad = arc.Radius;

      double a;
      double b;
      double c;
      // When the line is closer to horizontal (|m| <= |l|), the code divides by l and works with y
      // as a function of x. Otherwise it divides by m. This keeps the slope ratio at most 1 in
      // size, so a nearly vertical or nearly horizontal line never divides by a tiny extent.
      if (100 * System.Math.Abs(m) <= 100 * System.Math.Abs(l))
      {
        a = (arc.CenterPoint.X - line.P1.X - rad) * (m / l) - (arc.CenterPoint.Y - line.P1.Y);
        b = -2 * rad;
        c = (arc.CenterPoint.X - line.P1.X + rad) * (m / l) - (arc.CenterPoint.Y - line.P1.Y);
      }
      else
      {
        a = (arc.CenterPoint.Y - line.P1.Y) * (l / m) + rad - (arc.CenterPoint.X - line.P1.X);
        b = 2 * rad * (l / m);
        c = (arc.CenterPoint.Y - line.P1.Y) * (l / m) - rad - (arc.CenterPoint.X - line.P1.X);
      }

      // This is the discriminant of the half-angle quadratic. When it is negative, the infinite
      // line misses the circle and no point is added.
      double det = (b * b) - (4.0 * a * c);

      // The matrix may check out to be small negative values, move this to zero and check.
      // Original validation used the greater than or zero function
      if (System.Math.Abs(det) < 1.0E-6)
      {
        det = 0.0;
      }

      double t1;
      double t2;
      if (det >= 0.0)
      {
        // Check for zero in A since that indicates the line is perpendicular to
        // the axis of the line.
        if (System.Math.Abs(a) > 1e-6)
        {
          // Calculate the square root
          double sqrtdet = System.Math.Sqrt(det) / (2.0 * a);

          // Check for inf.
          // Reference: borland bug N - 14370
          if (System.Math.Abs(sqrtdet) < 1e-6)
          {
            sqrtdet = 0.0;
          }

          // After this division, the roots are -b/(2a) +/- sqrt(det)/(2a). Both sqrtdet and b now
          // already carry the 1/(2a) factor.
          b = b / (2.0 * a);
          t1 = (-b) + sqrtdet;
          t2 = (-b) - sqrtdet;
        }
        else
        {
          // With a near zero, the equation is linear and its root is -c/b.
          t1 = -c / b;
          if (System.Math.Abs(m) > System.Math.Abs(l) && System.Math.Abs(l) < 1e-6)
          {
            t1 = 1e16;
          }

          t2 = 1e16;
        }
      }
      else
      {
        return result;
      }

      double p1XorY;
      double p2XorY;
      if (100 * System.Math.Abs(m) <= 100 * System.Math.Abs(l))
      {
        // The x of the circle point, taken relative to P1 and divided by the x extent l, gives the
        // line parameter as a fraction from P1 toward P2. Example: center x = 5, r = 2 and t = 0
        // give x = 7. With P1.x = 0 and l = 10, the parameter is 0.7.
        p1XorY = (arc.CenterPoint.X - line.P1.X + rad * (1.0 - t1 * t1) / (1.0 + t1 * t1)) / l;
        p2XorY = (arc.CenterPoint.X - line.P1.X + rad * (1.0 - t2 * t2) / (1.0 + t2 * t2)) / l;
      }
      else
      {
        // This is the same idea using y and the y extent m. It is used for steep lines, where l
        // may be near zero.
        p1XorY = (arc.CenterPoint.Y - line.P1.Y + rad * (2.0 * t1 / (1.0 + t1 * t1))) / m;
        p2XorY = (arc.CenterPoint.Y - line.P1.Y + rad * (2.0 * t2 / (1.0 + t2 * t2))) / m;
      }

      // 2 * atan(t) recovers the circle angle in (-pi, pi). It is then wrapped into [0, 2pi) so it
      // can be compared with the start angle.
      Angle angT1 = Angle.FromRadians(2.0 * System.Math.Atan(t1));
      Angle angT2 = Angle.FromRadians(2.0 * System.Math.Atan(t2));

      if (angT1.IsNegative())
      {
        angT1 += Angle.Degrees360;
      }

      if (angT2.IsNegative())
      {
        angT2 += Angle.Degrees360;
      }

      // This is the angle of the arc's start point around the center. Sweep positions are measured
      // from here.
      Angle startAngle = new Angle(arc.P1 - arc.CenterPoint);

      new Angle(arc.P2 - arc.CenterPoint);

      // We want to limit the results to positive values
      if (arc.IsClockwise())
      {
        if (startAngle < angT1)
        {
          angT1 -= Angle.Degrees360;
        }

        if (startAngle < angT2)
        {
          angT2 -= Angle.Degrees360;
        }

        angT1 = startAngle - angT1;
        angT2 = startAngle - angT2;
      }
      else
      {
        // For a counterclockwise arc, each hit is lifted to or above the start angle, so the
        // difference is a non-negative sweep. Example: start 300 degrees, hit 20 degrees becomes
        // 380 degrees, a sweep of 80 degrees.
        if (startAngle > angT1)
        {
          angT1 += Angle.Degrees360;
        }

        if (startAngle > angT2)
        {
          angT2 += Angle.Degrees360;
        }

        angT1 -= startAngle;
        angT2 -= startAngle;
      }

      // The arc parameter is the swept angle as a fraction of the arc's untrimmed sweep, as in
      // Position. Example: a 90 degree arc hit 45 degrees from its start gives 0.5. Hits beyond
      // the sweep land outside the range and are tested below.
      double arcSpanParam1 = angT1 / arc.SweepAngle;
      double arcSpanParam2 = angT2 / arc.SweepAngle;
      Point3d point1 = line.Position(p1XorY);
      Point3d point2 = line.Position(p2XorY);
      bool virtualIntersection = false;
      // Two roots that land on the same point mean a tangent touch. They are merged into one point
      // at their average, and the second root is then skipped.
      if (point1.AreCloseXY(point2))
      {
        point1 = point1.MidPoint(point2);
        p1XorY = (p1XorY + p2XorY) / 2;
        arcSpanParam1 = (arcSpanParam1 + arcSpanParam2) / 2;
        virtualIntersection = true;
      }

      // line1ParamValid and arc2ParamValid test whether each curve's parameter lies within that
      // curve's accepted range. t1InTol and u2InTol test whether the hit point lies within
      // tolerance of that curve's start or end point.
      bool line1ParamValid = line.InRangeExtended(p1XorY);
      bool arc2ParamValid = arc.ParameterRange.InRange(arcSpanParam1);
      bool bothValid = line1ParamValid && arc2ParamValid;

      Point3d t1p = line.Position(p1XorY);
      Point3d t2p = arc.Position(arcSpanParam1);
      bool t1InTol = t1p.AreCloseXY(line.GetStartPoint()) || t1p.AreCloseXY(line.GetEndPoint());
      bool u2InTol = t2p.AreCloseXY(arc.GetStartPoint()) || t2p.AreCloseXY(arc.GetEndPoint());

      // A hit is accepted when both parameters are in range, or when an out-of-range parameter is
      // only outside because its point lies within tolerance of an end point. In the second case
      // the parameter is clamped to the exact end, so joints meet on exact parameters.
      if (bothValid || (line1ParamValid && u2InTol) || (arc2ParamValid && t1InTol) || (t1InTol && u2InTol))
      {
        if (t1InTol)
        {
          p1XorY = line.ParameterRange.Clamp(p1XorY);
        }

        if (u2InTol)
        {
          arcSpanParam1 = arc.ParameterRange.Clamp(arcSpanParam1);
        }

        // part of the lines overlap, generate the standard intersection
        IntersectPoint intersectPoint = new IntersectPoint(point1, p1XorY, arcSpanParam1);
        result.Add(intersectPoint);
      }

      // The same acceptance test is repeated for the second root.
      line1ParamValid = line.InRangeExtended(p2XorY);
      arc2ParamValid = arc.ParameterRange.InRange(arcSpanParam2);
      bothValid = line1ParamValid && arc2ParamValid;

      Point3d tt2p = line.Position(p2XorY);
      Point3d tt22p = arc.Position(arcSpanParam2);
      bool tt2InTol = tt2p.AreCloseXY(line.GetStartPoint()) || tt2p.AreCloseXY(line.GetEndPoint());
      bool tu2InTol = tt22p.AreCloseXY(arc.GetStartPoint()) || tt22p.AreCloseXY(arc.GetEndPoint());

      // The second root is considered only when the two roots were not merged as a tangent.
      // Otherwise the same touching point would be reported twice.
      if (!virtualIntersection)
      {
        if (bothValid || (line1ParamValid && tu2InTol) || (arc2ParamValid && tt2InTol) || (tt2InTol && tu2InTol))
        {
          if (tt2InTol)
          {
            p2XorY = line.ParameterRange.Clamp(p2XorY);
          }

          if (tu2InTol)
          {
            arcSpanParam2 = arc.ParameterRange.Clamp(arcSpanParam2);
          }

          // part of the lines overlap, generate the standard intersection
          IntersectPoint intersectPoint = new IntersectPoint(point2, p2XorY, arcSpanParam2);
          result.Add(intersectPoint);
        }
      }

      return result;
    }
  }
}
