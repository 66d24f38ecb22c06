using System;
using System.Collections.Generic;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Tessellation
{
	public class CurveTessellator
	{
		/// <summary>
		/// If true, tessellate line only in xy plane as opposed to xyz.  Note that
		/// clients must then add the z value after the line has been tesselated.
		/// </summary>
		public bool KeepLinesSimple { get; set; }

		public CurveTessellator()
		{ }

		public List<Point3d> Tessellate( Curve3d curve, int numPoints )
		{
			if ( curve == null ) return null;

			double length = curve.Length();

			// Determine parameter increment based desired number of points.
			double parameterIncrement = 0;
			// Zero or negative counts become a single point at the parameter start.
			if ( numPoints <= 1 )
			{
				numPoints = 1;
				parameterIncrement = 0;
			}
			else
			{
				ParameterRange range = curve.ParameterRange;
				// Dividing by numPoints-1 makes the last point land on the parameter end; e.g.
				// range 0..1 with 5 points gives step 0.25.
				parameterIncrement = range.Length() / ( numPoints - 1 );
			}

			// Create points
			List<Point3d> points = new List<Point3d>(numPoints);
			double curveParameter = curve.ParameterRange.Start;
			for ( int i = 0; i < numPoints; ++i )
			{
				points.Add( curve.Position( curveParameter + ( i * parameterIncrement ) ) );
			}

			return points;
		}
		
		/// <summary>
		/// Finds the points along this curve based on a maximum curve length.  The curve is
		/// divided into equal parametric intervals, with enough points that no interval
		/// exceeds the given length.
		/// </summary>
		/// <param name="maxDeltaLength">The largest change in curve length allowed for 
		/// each evaluated point.  This guarantees that the evaluated curve points will 
		/// be at most as long as this value, or shorter.</param>
		/// <returns></returns>
		public List<Point3d> Tessellate( Curve3d curve, double maxDeltaLength )
		{
			double length = curve.Length();
			// Spacing is equal in parameter, not in length, so the bound holds only when parameter
			// tracks arc length. E.g. length 10, max 3: floor(3.33)+1 = 4 parts, 5 points. A zero
			// max gives infinity, whose int cast is undefined.
			int numParts = (int)System.Math.Floor( length / System.Math.Abs(maxDeltaLength) ) + 1;
			int numPoints = numParts + 1; // this is at least 2
			return Tessellate( curve, numPoints );
		}

	}
}
