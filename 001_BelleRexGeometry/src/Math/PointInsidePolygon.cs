/*
 * Classifies a point against a polygon in the XY plane, ignoring Z, by counting crossings of a
 * horizontal line through it, to its right and to its left.
 */
using System.Collections.Generic;

namespace BelleRex.Geometry.Math
{
	public class PointInsidePolygon
	{
		public enum Codes
		{
			Outside,
			Inside,
			Edge,
			Vertex
		};

		public static Codes IsPointInsidePolygon(List<Point3d> points, Point3d q)
		{
			var windingNumber = 0;
			var crossingNumber = 0;
			var u = false;
			var d = false;
			var n = points.Count;

			for(var i = 0; i < n; i++)
			{
				var p0 = points[i];

				if(p0.X == q.X && p0.Y == q.Y)
				{
					return Codes.Vertex;
				}

				var p1 = points[(i + n - 1) % n];

				u = (p0.Y > q.Y) != (p1.Y > q.Y);
				d = (p0.Y < q.Y) != (p1.Y < q.Y);

				if(u || d)
				{
					var t = p1.X + (double)(q.Y - p1.Y) * (double)(p0.X - p1.X) / (double)(p0.Y - p1.Y);

					if(u && t > q.X)
					{
						crossingNumber++;
					}

					if(d && t < q.X)
					{
						windingNumber++;
					}
				}
			}

			// Unequal parities mean q is on an edge. For the square (0,0),(2,0),(2,2),(0,2) and q
			// = (1,1), each side counts one crossing, so the result is Inside.
			if((crossingNumber & 1) != (windingNumber & 1))
			{
				return Codes.Edge;
			}

			if((crossingNumber & 1) == 1)
			{
				return Codes.Inside;
			}

			return Codes.Outside;
		}
	}
}
