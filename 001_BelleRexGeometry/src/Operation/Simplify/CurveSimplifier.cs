using System;
using System.Collections.Generic;
using System.Linq;

using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Collections;
using BelleRex.Geometry.Operation.Distance;

namespace BelleRex.Geometry.Operation.Simplify
{
	/// <summary>
	/// The purpose of a curve simplifier is to replace a curve or
	/// polycurve with a curve with the fewest number of geometric objects.
	/// This is achieved by combining consequtive objects into a single object.
	/// </summary>
	public class CurveSimplifier
	{
		/// <summary>
		/// This parameter is used to discard small objects/segments.  This is typically 
		/// measured as Length() (or Area for curves).  Set to zero to disable.
		/// </summary>
		public double MinSegmentLength { get; set; }

		/// <summary>
		/// This parameter is used to discard segments that are close to being linear.
		/// Measured as distance from a segment to a line.  Set to zero to 
		/// disable.
		/// </summary>
		public double MinDistanceFromLine { get; set; }

		/// <summary>
		/// The total number of segments that are removed in order, from start to end.
		/// </summary>
		public int SegmentsRemoved { get; set; }

		/// <summary>
		/// If true, then keep the start point of a closed curve the same.  If false,
		/// add or change some segments in order to try and remove the start point of the
		/// polycurve.  This could still have undesirable results since the smallest segment
		/// could actually be the correct start segment.
		/// </summary>
		public bool KeepStartOnClosedCurve { get; set; }

		// --------------------------------------------------------
		//                     Constructors
		// --------------------------------------------------------

		/// <summary>
		/// Initializes fields using active tolerance.
		/// </summary>
		public CurveSimplifier()
		{
			MinSegmentLength = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
			MinDistanceFromLine = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
			SegmentsRemoved = 0;
			KeepStartOnClosedCurve = false;
		}

		/// <summary>
		/// </summary>
		/// <param name="minSegmentLength"></param>
		/// <param name="minDistanceFromLine"></param>
		public CurveSimplifier( double minSegmentLength, double minDistanceFromLine )
		{
			MinSegmentLength = minSegmentLength;
			MinDistanceFromLine = minDistanceFromLine;
			SegmentsRemoved = 0;
			KeepStartOnClosedCurve = false;
		}

		// --------------------------------------------------------
		//                        Methods
		// --------------------------------------------------------

		/// <summary>
		/// Simplifies a 2D polycurve based on the CurveSimplifiers current settings.
		/// </summary>
		/// <param name="polyCurve"></param>
		/// <param name="curveMap">The returned mapping from the original polycurve
		/// to the simplified polycurve.  This map can be used to match curves after
		/// simplification.  The map is never null.</param>
		/// <returns></returns>
		public PolyCurve2d Simplify( PolyCurve2d polyCurve, out CurveSimplifierMap curveMap )
		{
			// The map is built from the original input and the result, so it reflects every merge
			// made below.
			PolyCurve2d simple = Simplify( polyCurve );
			curveMap = new CurveSimplifierMap( polyCurve, simple );
			return simple;
		}

		/// <summary>
		/// Simplifies a 2D polycurve based on the CurveSimplifiers current settings.
		/// </summary>
		/// <param name="polyCurve"></param>
		/// <returns></returns>
		public PolyCurve2d Simplify( PolyCurve2d polyCurve )
		{
			SegmentsRemoved = 0;
			// Provisional start point; replaced further down if the closing merge moves the first
			// segment's start.
			PolyCurve2d simple = new PolyCurve2d( polyCurve.GetStartPoint() );

			bool isClosed = polyCurve.IsClosed();
			int numSegments = polyCurve.AllCurveSegments.Count;

			// List of new segments
			List<Curve2d> newSegs = new List<Curve2d>();

			// Copy the segments
			for ( int i = 0; i < numSegments; ++i )
			{
				// Working on copies lets segments be replaced and removed without changing the
				// input polycurve.
				Curve2d segToCopy = polyCurve.GetCurveSegmentCopy( i );
				newSegs.Add( segToCopy );
			}

			// Iterate all sequential pairs of curve segments.
			for ( int i = 0; i < newSegs.Count-1; ++i )
			{
				// Since i never exceeds Count-2, iNext is always i+1 and the modulo never wraps
				// here.
				int iNext = ( i + 1 ) % numSegments;
				Curve2d curr = newSegs[i];
				Curve2d next = newSegs[iNext];

				// Check for two segments that can potentially be simplified into one
				if ( curr is Line2d && next is Line2d )
				{
					// A short line is absorbed into the following line, so the merged line keeps
					// the short one's start point.
					if ( curr.Length() < MinSegmentLength )
					{
						Point3d p1 = curr.GetStartPoint();
						Point3d p2 = next.GetEndPoint();
						// The merged line is stored at iNext and the current slot removed; --i
						// then re-tests the merged line against its new neighbour.
						newSegs[iNext] = new Line2d( p1, p2 );
						newSegs.RemoveAt( i );
						--i;
						++SegmentsRemoved;
					}
					else
					{
						Point3d p1 = curr.GetStartPoint();
						Point3d p2 = next.GetEndPoint();
						// Tests how far the shared joint lies from the chord start-to-end; e.g.
						// points (0,0),(5,0.001),(10,0) give 0.001, which merges when the limit is
						// larger.
						double distanceToLine = Distance2d.DistancePointToLineXY( p1, p2, curr.GetEndPoint() );
						if ( distanceToLine < MinDistanceFromLine )
						{
							newSegs[iNext] = new Line2d( p1, p2 );
							newSegs.RemoveAt( i );
							--i;
							++SegmentsRemoved;
						}

					}
				}
			}

			// Only for closed polycurves, check the junctions between the first and
			//   last segment
			if ( isClosed && !KeepStartOnClosedCurve )
			{
				// Indexing [0] assumes at least one segment; an empty closed polycurve would throw
				// here.
				Curve2d first = newSegs[0];
				Curve2d last = newSegs[newSegs.Count-1];
				bool removedFromEnd = false;

				if ( first is Line2d && last is Line2d )
				{
					if ( last.Length() < MinSegmentLength )
					{
						Point3d p1 = last.GetStartPoint();
						Point3d p2 = first.GetEndPoint();
						// The last segment wraps into the first, so the first segment now begins
						// where the old last one began.
						newSegs[0] = new Line2d( p1, p2 );
						newSegs.RemoveAt( newSegs.Count - 1 );
						removedFromEnd = true;
						++SegmentsRemoved;
					}
					else
					{
						Point3d p1 = last.GetStartPoint();
						Point3d p2 = first.GetEndPoint();
						double distanceToLine = Distance2d.DistancePointToLineXY( p1, p2, last.GetEndPoint() );
						if ( distanceToLine < MinDistanceFromLine )
						{
							newSegs[0] = new Line2d( p1, p2 );
							newSegs.RemoveAt( newSegs.Count - 1 );
							removedFromEnd = true;
							++SegmentsRemoved;
						}
					}
				}

				if ( removedFromEnd && newSegs.Count > 0 )
				{
					// The closing merge changed where the first segment starts, so the result
					// restarts at that point to stay connected.
					simple = new PolyCurve2d( newSegs.First().GetStartPoint() );
				}
			}

			foreach ( var currSeg in newSegs )
			{
				simple.AddSegmentLast( currSeg );
			}

			return simple;
		}

		/// <summary>
		/// Simplifies a 3D polycurve based on the CurveSimplifiers current settings.
		/// </summary>
		/// <param name="polyCurve"></param>
		/// <param name="curveMap">The returned mapping from the original polycurve
		/// to the simplified polycurve.  This map can be used to match curves after
		/// simplification.  The map is never null.</param>
		/// <returns></returns>
		public PolyCurve3d Simplify( PolyCurve3d polyCurve, out CurveSimplifierMap curveMap )
		{
			PolyCurve3d simple = Simplify( polyCurve );
			curveMap = new CurveSimplifierMap( polyCurve, simple );
			return simple;
		}

		/// <summary>
		/// Simplifies a polycurve based on the CurveSimplifiers current settings.
		/// </summary>
		/// <param name="polyCurve"></param>
		/// <returns></returns>
		public PolyCurve3d Simplify( PolyCurve3d polyCurve )
		{
			SegmentsRemoved = 0;
			PolyCurve3d simple = new PolyCurve3d( polyCurve.GetStartPoint() );

			bool isClosed = polyCurve.IsClosed();
			int numSegments = polyCurve.AllCurveSegments.Count;
			
			// List of new segments
			List<Curve3d> newSegs = new List<Curve3d>();

			// Copy the segments
			for ( int i = 0; i < numSegments; ++i )
			{
				Curve3d segToCopy = polyCurve.GetCurveSegmentCopy( i );
				newSegs.Add( segToCopy );
			}
			
			// Iterate all sequential pairs of curve segments.
			for ( int i = 0; i < newSegs.Count-1; ++i )
			{
				// As in the 2D version, iNext is always i+1 inside this loop.
				int iNext = ( i + 1 ) % numSegments;
				Curve3d curr = newSegs[ i ];
				Curve3d next = newSegs[iNext];

				// Check for two segments that can potentially be simplified into one
				if ( curr is Line3d && next is Line3d )
				{
					// Same rules as the 2D overload, but distance is measured in full 3D rather
					// than in the XY plane.
					if ( curr.Length() < MinSegmentLength )
					{
						Point3d p1 = curr.GetStartPoint();
						Point3d p2 = next.GetEndPoint();
						newSegs[iNext] = new Line3d( p1, p2 );
						newSegs.RemoveAt( i );
						--i;
						++SegmentsRemoved;
					}
					else 
					{
						Point3d p1 = curr.GetStartPoint();
						Point3d p2 = next.GetEndPoint();
						DistanceResult dist = Distance3d.DistancePointToLine( p1, p2, curr.GetEndPoint() );
						double distanceToLine = dist.Distance;
						if ( distanceToLine < MinDistanceFromLine )
						{
							newSegs[iNext] = new Line3d( p1, p2 );
							newSegs.RemoveAt( i );
							--i;
							++SegmentsRemoved;
						}

					}
				}
			}
			
			// Only for closed polycurves, check the junctions between the first and
			//   last segment
			if ( isClosed && !KeepStartOnClosedCurve )
			{
				Curve3d first = newSegs[0];
				Curve3d last = newSegs[newSegs.Count-1];
				bool removedFromEnd = false;

				if ( first is Line3d && last is Line3d )
				{
					if ( last.Length() < MinSegmentLength )
					{
						Point3d p1 = last.GetStartPoint();
						Point3d p2 = first.GetEndPoint();
						newSegs[0] = new Line3d( p1, p2 );
						newSegs.RemoveAt( newSegs.Count - 1 );
						removedFromEnd = true;
						++SegmentsRemoved;
					}
					else
					{
						Point3d p1 = last.GetStartPoint();
						Point3d p2 = first.GetEndPoint();
						DistanceResult dist = Distance3d.DistancePointToLine( p1, p2, last.GetEndPoint() );
						double distanceToLine = dist.Distance;
						if ( distanceToLine < MinDistanceFromLine )
						{
							newSegs[0] = new Line3d( p1, p2 );
							newSegs.RemoveAt( newSegs.Count - 1 );
							removedFromEnd = true;
							++SegmentsRemoved;
						}
					}
				}

				if ( removedFromEnd && newSegs.Count > 0 )
				{
					simple = new PolyCurve3d( newSegs.First().GetStartPoint() );
				}
			}

			foreach ( var currSeg in newSegs )
			{
				simple.AddSegmentLast( currSeg );
			}

			return simple;
		}

		/// <summary>
		/// Simplifies a list of points based on the CurveSimplifiers current settings.
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		public List<Point3d> Simplify( List<Point3d> points )
		{
			SegmentsRemoved = 0;

			List<Point3d> simple = new List<Point3d>( points.Count );

			// Create first point in list
			int size = points.Count;
			// This check does not help: Last() below requires a non-empty list anyway.
			if ( size > 0 )
			{
				simple.Add( points[ 0 ] );
			}

			// Endpoints are never tested; only interior points p2 are candidates for removal.
			for ( int i = 1; i < size - 1; ++i )
			{
				Point3d p1 = points[ i - 1 ];
				Point3d p2 = points[ i ];
				Point3d p3 = points[ i + 1 ];

				// New point seg - remove middle point
				if ( p1.Distance( p2 ) < MinSegmentLength )
				{
					++SegmentsRemoved;
					// Dropping p2 appends p3, and ++i skips past p3, so p3 is never itself a
					// middle candidate; at most every other point is removed per pass.
					simple.Add( p3 );
					++i;
					continue;
				}
				else // Measure perpendicular from middle point to line(p1, p3)
				{
					DistanceResult dist = Distance3d.DistancePointToLine( p1, p3, p2 );
					double distanceToLine = dist.Distance;

					if ( distanceToLine < MinDistanceFromLine )
					{
						++SegmentsRemoved;
						simple.Add( p3 );
						++i;
						continue;
					}
					else
					{
						simple.Add( p2 );

						// On the last interior point, the final point would otherwise never be
						// appended.
						if ( i == size - 2 )
						{
							simple.Add( p3 );
						}
					}
				}
			}

			// The list must end on its original last point, closed or not; the check avoids adding
			// it twice.
			Point3d last = points.Last();
			if ( !last.Equals( simple.Last() ) )
			{
				simple.Add( points.Last() );
			}

			// Only for closed polycurves, check the junctions between the first and
			//   last segment
			if ( simple.Count > 0 )
			{
				// Needs more than four entries (first repeated as last) so that removing the seam
				// still leaves a closed shape.
				if ( simple.First().Equals( simple.Last() ) && simple.Count > 4 && !KeepStartOnClosedCurve )
				{
					Point3d p1 = simple[ simple.Count - 2 ];
					Point3d p2 = simple[ 0 ];
					Point3d p3 = simple[ 1 ];

					// p2 is the seam point; p1 is the point before the repeated closing point and
					// p3 the one after the start.
					DistanceResult dist = Distance3d.DistancePointToLine( p1, p3, p2 );
					double distanceToLine = dist.Distance;
					if ( distanceToLine < MinDistanceFromLine )
					{
						++SegmentsRemoved;
						// Both copies of the seam point go, and the new first point is repeated at
						// the end so the result stays closed.
						simple.RemoveAt( 0 );
						simple.RemoveAt( simple.Count - 1 );
						simple.Add( simple[ 0 ] );
					}
				}
			}

			return simple;
		}
	}


}
