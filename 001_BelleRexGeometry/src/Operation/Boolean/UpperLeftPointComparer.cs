using System.Collections.Generic;
using BelleRex.Geometry.Math.Rational;

namespace BelleRex.Geometry.Operation.Boolean
{
	/// <summary>
	/// Orders points by descending Y, then ascending X, so the upper-left point comes first.
	/// </summary>
	public struct UpperLeftPointComparer : IComparer<Point2>
	{
		public int Compare(Point2 a, Point2 b)
		{
			int match = -1;

			// Sort in descending order by y
			if (a.Y > b.Y)
				match = -1;
			else if (a.Y < b.Y)
				match = 1;
			else if (a.Y == b.Y)
			{
				match = 0;

				// Sort in ascending order by x

				if (a.X < b.X)
					match = -1;
				else if (a.X > b.X)
					match = 1;
			}

			return match;
		}
	}
}
