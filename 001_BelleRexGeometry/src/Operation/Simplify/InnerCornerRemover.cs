using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Collections;
using BelleRex.Geometry.Operation.Tessellation;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Operation.Simplify
{
	public class InnerCornerRemover
	{
		int _NumRemovedPoints = 0;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public InnerCornerRemover()
		{ }

		/// <summary>
		/// Removes inner corners.  This method converts the curve into a polycurve and returns
		/// the simplified polycurve.  This method can not be used if a pure curve type is required.
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="minInnerCornerAngle"></param>
		/// <param name="zAxis"></param>
		/// <returns></returns>
		public PolyCurve3d RemoveInnerCorners( Curve3d curve, Math.Angle minInnerCornerAngle, Vector3d zAxis )
		{
			// Works on a point approximation, so the result is always a polyline even for true
			// curves.
			List<Point3d> simple = RemoveInnerCorners( curve.PointApproximate(), minInnerCornerAngle, zAxis, curve.IsClosed() );
			PolyCurve3d simpleCurve = new PolyCurve3d( simple );
			
			return simpleCurve;
		}

		/// <summary>
		/// </summary>
		/// <param name="points"></param>
		/// <param name="minInnerCornerAngle"></param>
		/// <param name="zAxis"></param>
		/// <param name="closed"></param>
		/// <returns></returns>
		public List<Point3d> RemoveInnerCorners( List<Point3d> points, Math.Angle minInnerCornerAngle, Vector3d zAxis, bool closed )
		{
			if ( points == null ) return null;
			// Fewer than three points have no corner to test; a copy is returned so callers never
			// share the input list.
			if ( points.Count < 3 ) return new List<Point3d>( points );

			points = new List<Point3d>( points ); // don't modify input data

			List<Point3d> simplified = null;

			// Run different version of algorithm based on wheter the curve is closed or not.
			if ( closed )
			{
				int lastIndex = points.Count - 1;
				// A duplicated closing point would form a zero-length edge, so it is dropped
				// before the ring is processed and restored afterwards.
				if ( points[ 0 ].AreClose( points[ lastIndex ] ) )
				{
					points.RemoveAt( lastIndex );
				}
				
				simplified = RemoveInnerCornersFromPolygon( points, minInnerCornerAngle, zAxis );
				if ( simplified != null && simplified.Count > 0 )
				{
					// Re-closes the ring by repeating the first remaining point, even if the
					// original had no duplicate end point.
					simplified.Add( simplified[ 0 ] ); // re-adds the last point that was removed on entry.
				}
			}
			else
			{
				simplified = RemoveInnerCornersFromPolyCurve( points, minInnerCornerAngle, zAxis );
			}

			return simplified;
		}
		
		List<Point3d> RemoveInnerCornersFromPolygon( List<Point3d> points, Math.Angle minInnerCornerAngle, Vector3d zAxis )
		{
			// Points are rotated so zAxis becomes Z; the XY angle and left-of test then measure
			// turning in the plane normal to zAxis.
			Matrix3d world2local = Matrix3d.Rotate( zAxis, Vector3d.Zaxis );
			Matrix3d local2world = Matrix3d.Rotate( Vector3d.Zaxis, zAxis );

			// CircularList to make indexing easy with wrap arround.
			CircularList<Point3d> localPoints = new CircularList<Point3d>();
			foreach ( Point3d point in points )
			{
				localPoints.AddLast( world2local * point );
			}

			// Iterate all points removing inner corners as necessary.
			CircularListNode<Point3d> current = localPoints.First;
			CircularListNode<Point3d> first = current;
			bool hasWrapped = false;
			while ( !hasWrapped )
			{
				int numRemoved = 0;
				bool bWrapped;
				do
				{
					Point3d pointPrev = current.Previous.Value;
					Point3d pointCurr = current.Value;
					Point3d pointNext = current.Next.Value;

					Vector3d vPrev = pointCurr - pointPrev;
					Vector3d vNext = pointNext - pointCurr;
					// Turning angle between the edges: 0 for a straight run, growing as the corner
					// sharpens.
					Math.Angle angle = vPrev.AngleXY( vNext );

					bWrapped = true;

					// A left turn at pointCurr counts as an inner corner; this assumes the winding
					// direction the caller uses.
					bool concave = Predicates.LeftOf( pointPrev, pointCurr, pointNext );
					if ( concave && angle > minInnerCornerAngle )
					{
						// remove the inner corner from the polygon.
						CircularListNode<Point3d> prev = current.Previous;

						// If the sweep's stop marker is removed, it moves back one node and
						// bWrapped stays false so the loop cannot end on the removed node.
						if ( current == first )
						{
							first = prev;
							bWrapped = false;
						}
						
						localPoints.Remove( current );
						// Stepping back re-tests the previous point, whose next neighbour has just
						// changed.
						current = prev;
						++numRemoved;
						++_NumRemovedPoints;
					}
					else
					{
						current = current.Next;
					}
				}
				while ( !bWrapped || current != first );

				// Full sweeps repeat until one removes nothing, since each removal can create a
				// new sharp corner.
				hasWrapped = numRemoved == 0; // done removing
			}

			List<Point3d> newPoints = new List<Point3d>( localPoints.Count );
			foreach ( Point3d point in localPoints )
			{
				newPoints.Add( local2world * point );
			}

			return newPoints;
		}

		List<Point3d> RemoveInnerCornersFromPolyCurve( List<Point3d> points, Math.Angle minInnerCornerAngle, Vector3d zAxis )
		{
			Matrix3d world2local = Matrix3d.Rotate( zAxis, Vector3d.Zaxis );
			Matrix3d local2world = Matrix3d.Rotate( Vector3d.Zaxis, zAxis );

			LinkedList<Point3d> localPoints = new LinkedList<Point3d>();
			foreach ( Point3d point in points )
			{
				localPoints.AddLast( world2local * point );
			}

			// Iterate all points removing inner corners as necessary.
			LinkedListNode<Point3d> current = localPoints.First;
			
			while ( current != null && current.Next != null ) // stop at end
			{
				// The first and last points of an open curve are fixed; only interior points may
				// be removed.
				if ( current.Previous == null ) // Never remove the first point
				{
					current = current.Next;
					continue;
				}

				Point3d pointPrev = current.Previous.Value;
				Point3d pointCurr = current.Value;
				Point3d pointNext = current.Next.Value;

				Vector3d vPrev = pointCurr - pointPrev;
				Vector3d vNext = pointNext - pointCurr;
				Math.Angle angle = vPrev.AngleXY( vNext );

				bool concave = Predicates.LeftOf( pointPrev, pointCurr, pointNext );
				if ( concave && angle > minInnerCornerAngle )
				{
					// remove the inner corner from the polycurve.
					LinkedListNode<Point3d> prev = current.Previous;

					localPoints.Remove( current );
					// Step back so the previous point is re-tested with its new neighbour; no
					// outer repeat is needed.
					current = prev;
					++_NumRemovedPoints;
				}
				else
				{
					current = current.Next;
				}
			}

			List<Point3d> newPoints = new List<Point3d>( localPoints.Count );
			foreach ( Point3d point in localPoints )
			{
				newPoints.Add( local2world * point );
			}

			return newPoints;
		}

		#region Properties

		public int NumRemovedPoints
		{
			get { return _NumRemovedPoints; }
		}

		#endregion
	}
}
