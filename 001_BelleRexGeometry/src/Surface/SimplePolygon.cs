/*
 * Holds a planar boundary. The given points are projected onto a plane through the first point
 * whose normal is the polygon's averaged surface normal, and that normal is then flipped if needed
 * to match the vertex order. The plane is not serialized, so construction, the Points setter and
 * deserialization all rebuild it and re-project the points through InitFromPointList. Containment
 * is tested by rotating the points and the query point onto the XY plane and handing them to
 * PointInsidePolygon.
 */
using System;
using System.Collections.Generic;

using NPack.Interfaces;

using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Surface
{
	/// <summary>
	/// A simple polygon represents a simple boundary of a surface with no holes.
	/// </summary>
	[Serializable]
	public class SimplePolygon
	{
		private List<Point3d> points;

		/// <summary>
		/// The boundary key point data of the polygon.
		/// </summary>
		public List<Point3d> Points
		{
			get { return points; }
			set
			{
				// Assigning replaces the stored list with projected copies of the new points and
				// recomputes the plane; the getter returns the stored list itself.
				InitFromPointList(value);
			}
		}

		[NonSerialized]
		private Plane plane;
		/// <summary>
		/// The surface plane.
		/// </summary>
		public Plane Plane
		{
			get { return plane; }
		}

		public SimplePolygon(List<Point3d> pointList)
		{
			if (pointList == null)
				throw new ArgumentNullException("pointList");
			InitFromPointList(pointList);
		}

		[System.Runtime.Serialization.OnDeserialized]
		internal void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// Restores the non-serialized plane, and the stored points are re-projected onto it.
			InitFromPointList(points);
		}

		private Plane InitPlane(List<Point3d> pointList)
		{
			if (pointList == null)
				throw new ArgumentNullException("pointList");
			if (pointList.Count < 3)
			{
				throw new InvalidOperationException("A simple polygon must have atleast 3 points.");
			}
			Vector3d surfaceNormal = Trigonometry.ComputeAverageSurfaceNormalForPolygon(pointList);
			return new Plane(surfaceNormal, pointList[0]);
		}

		private void InitFromPointList(List<Point3d> pointList)
		{
			plane = InitPlane(pointList);

			points = new List<Point3d>(pointList.Count);
			foreach (Point3d p in pointList)
			{
				points.Add(plane.Project(p));
			}

			// Rotation taking the plane normal onto the Z axis, so the orientation test below
			// works on X and Y only.
			Matrix3d transformCoordSys = Matrix3d.Rotate(plane.Normal, Vector3d.Zaxis);

			List<Point3d> transformedPoints = new List<Point3d>(points.Count);
			transformedPoints.Add(transformCoordSys * points[0]);

			int minYIdx = 0;
			double minYVal = transformedPoints[0].Y;
			for (int ii = 1; ii < points.Count; ++ii)
			{
				transformedPoints.Add(transformCoordSys * points[ii]);
				// Keeps the vertex with the greatest Y, and the first one on ties.
				if (minYVal < transformedPoints[ii].Y)
				{
					minYIdx = ii;
					minYVal = transformedPoints[ii].Y;
				}
			}
			int idxMinusOne = (((minYIdx - 1 + transformedPoints.Count) % transformedPoints.Count));
			Point3d leftOfMinimum = transformedPoints[idxMinusOne];
			Point3d minimum = transformedPoints[minYIdx];
			Point3d rightOfMinimum = transformedPoints[(minYIdx + 1) % transformedPoints.Count];

			bool isReversed = false;
			Line2d line = new Line2d(leftOfMinimum, rightOfMinimum);
			// If the chosen vertex and both its neighbours share one Y, orientation is read from X
			// order: a previous neighbour left of the next one means reversed. Otherwise
			// Predicates.RightOf decides from the three points.
			if (leftOfMinimum.Y == minimum.Y && minimum.Y == rightOfMinimum.Y)
			{
				/// order them so that they are in the valid sequence, hence
				Point3d temp = transformedPoints[((minYIdx - 1 + transformedPoints.Count) % transformedPoints.Count)];
				if (temp.X < transformedPoints[(minYIdx + 1) % transformedPoints.Count].X)
					isReversed = true;
			}
			else
				isReversed = Predicates.RightOf(leftOfMinimum, minimum, rightOfMinimum);
			// Only the normal is flipped; the point list keeps its given order.
			if (isReversed)
				plane.ReversePlaneNormal();
		}

		/// <summary>
		/// Checks whether a point lies within the polygon.
		/// </summary>
		/// <param name="p">Point to check in the interior of the polygon.</param>
		/// <returns>True if polygon contains point, else false.</returns>
		public bool IsPointInsidePolygon(Point3d p)
		{
			Point3d op = plane.Project(p);
			Matrix3d transformToXY = Matrix3d.Rotate(plane.Normal, Vector3d.Zaxis);
			Point3d q = (transformToXY * op);
			List<Point3d> listPoints = new List<Point3d>(points.Count);
			foreach (Point3d pp in points)
			{
				listPoints.Add(transformToXY * pp);
			}
			PointInsidePolygon.Codes code = PointInsidePolygon.IsPointInsidePolygon(listPoints, q);
			// Any code other than Outside counts as inside.
			return (code != PointInsidePolygon.Codes.Outside);
		}

		#region Transform methods
		public void Transform(Matrix3d m)
		{
			for (int ii = 0; ii < points.Count; ++ii)
				points[ii] = m * points[ii];
			// Points and plane are transformed together without re-running InitFromPointList.
			plane.Transform(m);
		}
		#endregion
	}
}
