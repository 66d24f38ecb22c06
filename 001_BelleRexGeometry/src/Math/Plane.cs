using System;
using System.Collections.Generic;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Plane through a point with a unit normal. Points on the normal side have a positive
	/// signed distance.
	/// </summary>
	[Serializable]
	public struct Plane
	{
		private Vector3d normal;
		private Point3d point;

		/// <summary>
		/// NaN normal and point.
		/// </summary>
		public static readonly Plane Undefined = new Plane(Vector3d.Undefined, Point3d.Undefined);
		public static readonly Plane XYPlane = new Plane(Vector3d.Zaxis, Point3d.Origin);

		public Vector3d Normal { get { return normal; } }

		/// <summary>
		/// The normal is scaled to unit length.
		/// </summary>
		public Plane(Vector3d normal, Point3d point)
		{
			normal.Normalize();
			this.normal = normal;
			this.point = point;
		}

		/// <summary>
		/// The plane through three points, normal (p2 - p1) x (p3 - p1); null when the points
		/// are collinear or coincide.
		/// </summary>
		public static Plane? From3Points(Point3d p1, Point3d p2, Point3d p3)
		{
			Vector3d n = (p2 - p1) ^ (p3 - p1);
			if (ActiveTolerance.Tolerance.ParallelSpace.IsZero(n.Length()))
			{
				return null;
			}
			return new Plane(n, p1);
		}

		public bool IsUndefined()
		{
			return normal.IsUndefined() || point.IsNan();
		}

		public double SignedDistance(Point3d p)
		{
			return (p - point).Dot(normal);
		}

		public double Distance(Point3d p)
		{
			return System.Math.Abs(SignedDistance(p));
		}

		/// <summary>
		/// On the plane within the model tolerance, else the side of the normal.
		/// </summary>
		public PointOnPlaneSide PointOnSide(Point3d p)
		{
			double d = SignedDistance(p);
			if (ActiveTolerance.Tolerance.ModelSpace.IsZero(d))
			{
				return PointOnPlaneSide.OnPlane;
			}
			return d < 0 ? PointOnPlaneSide.Below : PointOnPlaneSide.Above;
		}

		/// <summary>
		/// Foot of the perpendicular from p.
		/// </summary>
		public Point3d Project(Point3d p)
		{
			return p - SignedDistance(p) * normal;
		}

		/// <summary>
		/// Where the line p + t dir meets the plane, t of either sign.
		/// </summary>
		public Point3d Project(Point3d p, Vector3d dir)
		{
			return p - (SignedDistance(p) / dir.Dot(normal)) * dir;
		}

		public List<Point3d> Project(List<Point3d> points)
		{
			List<Point3d> projected = new List<Point3d>(points.Count);
			foreach (Point3d p in points)
			{
				projected.Add(Project(p));
			}
			return projected;
		}

		/// <summary>
		/// The part of v lying in the plane.
		/// </summary>
		public Vector3d Project(Vector3d v)
		{
			return v - v.Dot(normal) * normal;
		}

		public void ReversePlaneNormal()
		{
			normal = -normal;
		}

		/// <summary>
		/// Moves the point by m and turns the normal by its 3x3 block.
		/// </summary>
		public void Transform(Matrix3d m)
		{
			point = m * point;
			normal = m * normal;
			normal.Normalize();
		}
	}
}
