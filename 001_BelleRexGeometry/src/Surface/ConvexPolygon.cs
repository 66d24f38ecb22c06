/*
 * Builds the convex hull of a roughly planar 3D point list. The points are projected onto a plane
 * through the first point with the averaged normal, then moved into XY with that point at the
 * origin. They are hulled in 2D and mapped back by the inverse transform. The plane is not
 * serialized, and an empty list fails at pointList[0].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.ConvexHull;

namespace BelleRex.Geometry.Surface
{
	[Serializable]
	public class ConvexPolygon
	{
		List<Point3d> points;
		[NonSerialized]
		Plane plane;

		public ConvexPolygon(List<Point3d> pointList)
		{
			Vector3d normal = Trigonometry.ComputeAverageSurfaceNormalForPolygon(pointList);

			plane = new Plane(normal, pointList[0]);

			List<Point3d> projPoints = plane.Project(pointList);

			Point3d p = projPoints[0];

			Matrix3d toXY = Matrix3d.Rotate(plane.Normal, Vector3d.Zaxis);

			Point3d p1 = toXY * p;
			Matrix3d t = Matrix3d.Translate(Point3d.Origin - p1) * toXY;
			int i;
			for (i = 0; i < projPoints.Count; ++i)
			{
				projPoints[i] = t * projPoints[i];

			}
			

			List<Point3d> convexhullPoints =
				BelleRex.Geometry.Operation.ConvexHull.ConvexHull2d.ComputeHull(projPoints);

			Matrix3d ti = new Matrix3d();
			ti.Invert(t);

			points = new List<Point3d>(convexhullPoints.Count);

			for (i = 0; i < convexhullPoints.Count; ++i)
				points.Add(ti * convexhullPoints[i]);

		}

	}

}
