using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation.Distance;

namespace BelleRex.Geometry.Operation.StraightSkeleton
{
	/// <summary>
	///		Edge
	/// </summary>
	public class Edge
	{
		private Vertex v1;
		private Vertex v2;

		public Vertex V1
		{
			get { return v1; }
		}

		public Vertex V2
		{
			get { return v2; }
		}
	
		public Edge(Vertex v1, Vertex v2)
		{
			this.v1 = v1;
			this.v2 = v2;
		}

		/// <summary>
		///		A normalized XY direction vector from V1 to V2
		/// </summary>
		/// <returns>Normalized direction vector in the XY-plane</returns>
		public Vector3d Direction()
		{
			// Z is dropped before normalizing, so the direction is the edge as seen in XY.
			Vector3d vec = v2.Point - v1.Point;
			vec.ProjectOntoXY();
			vec.Normalize();
			return vec;
		}

		/// <summary>
		///		Calculates the normal vector.
		/// </summary>
		/// <returns>A normalized normal vector</returns>
		public Vector3d Normal()
		{
			Vector3d vec = Direction();
			// Turning counterclockwise puts the normal on the left of the V1 to V2 direction.
			vec.MakeOrthogonalCCWXY();
			return vec;
		}

		/// <summary>
		///		Calculates the distance between the edge and a point
		/// </summary>
		/// <remarks>
		///		No check is made whether p is located perpendicular to the edge
		/// </remarks>
		/// <param name="p">Point</param>
		/// <returns>Distance to infinite edge line</returns>
		public double Distance(Point3d p)
		{
			// Measures to the infinite line, so points beyond V1 or V2 still get a perpendicular
			// distance.
			return Distance2d.DistancePointToInfiniteLineXY(v1.Point, v2.Point, p);
		}

		/// <summary>
		///		Bisector vector between this and another edge
		/// </summary>
		/// <returns>Bisector as unit vector</returns>
		public Vector3d BisectorEdge(Edge edge)
		{
			Vector3d vec1 = this.Direction();
			Vector3d vec2 = edge.Direction();
			// The sum of the unit directions halves their angle; opposite directions sum to zero
			// and cannot be normalized.
			Vector3d bisector = Vector3d.Normalize(vec1 + vec2);

			return bisector;
		}

		public Line2d CreateLine(double extendStart, double extendEnd)
		{
			Vector3d dir = Direction();
			// Each end is pushed out along the edge direction, so negative values shorten the
			// line.
			Line2d line = new Line2d(v1.Point - dir * extendStart, v2.Point + dir * extendEnd);

			return line;
		}
	}
}
