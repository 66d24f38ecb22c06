/*
 * Wraps one curve as a brute-force search entry, storing a copy of the curve, a bounding box built
 * from its corners, whether it is closed, and the objects it stands for. DistanceTo and
 * GetClosestPoint project a query point onto the curve and cache the first sorted projection in
 * ClosestPoint. Only DistanceTo also records the distance in PrevClose.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Search.BruteForce
{
	public class BruteForceValue
	{
		private List<object> _References = new List<object>();

		/// <summary>
		/// Starts at double.MaxValue, the same value DistanceTo stores when the curve yields no
		/// projection.
		/// </summary>
		private double _PrevClose = double.MaxValue;

		public bool IsClosed
		{
			get;
			set;
		}

		public Curve2d Curve
		{
			get;
			set;
		}

		public BoundingBox2d BoundingBox
		{
			get;
			set;
		}

		public List<object> References => _References;

		public SearchValue SearchValue
		{
			get;
			set;
		}

		public double PrevClose
		{
			get
			{
				return _PrevClose;
			}
			set
			{
				_PrevClose = value;
			}
		}

		public Point3d ClosestPoint
		{
			get;
			set;
		}

		public BruteForceValue(Curve2d curve, object reference)
		{
			Curve = (curve.Copy() as Curve2d);
			_References.Add(reference);
			BoundingBox = new BoundingBox2d(Curve.BoundingBox.LowerLeftCorner, Curve.BoundingBox.UpperRightCorner);
			IsClosed = Curve.IsClosed();
			ClosestPoint = Point3d.Undefined;
		}

		public BruteForceValue(Curve2d curve, List<object> references)
		{
			Curve = (curve.Copy() as Curve2d);
			_References.AddRange(references);
			BoundingBox = new BoundingBox2d(Curve.BoundingBox.LowerLeftCorner, Curve.BoundingBox.UpperRightCorner);
			IsClosed = Curve.IsClosed();
			ClosestPoint = Point3d.Undefined;
		}

		/// <summary>
		/// Takes the first projection after sorting against the reference and measures its XY
		/// distance. With no projections it returns double.MaxValue and sets ClosestPoint to
		/// Point3d.Undefined.
		/// </summary>
		public double DistanceTo(Point3d reference)
		{
			ProjectResult projectResult = Curve.Project(reference);
			projectResult.Sort(reference);
			if (projectResult.ProjectPoints.Count > 0)
			{
				ClosestPoint = projectResult.ProjectPoints[0].Point;
				_PrevClose = reference.DistanceXY(ClosestPoint);
			}
			else
			{
				_PrevClose = double.MaxValue;
				ClosestPoint = Point3d.Undefined;
			}
			return _PrevClose;
		}

		public Point3d GetClosestPoint(Point3d reference)
		{
			ProjectResult projectResult = Curve.Project(reference);
			projectResult.Sort(reference);
			if (projectResult.ProjectPoints.Count > 0)
			{
				ClosestPoint = projectResult.ProjectPoints[0].Point;
			}
			else
			{
				ClosestPoint = Point3d.Undefined;
			}
			return ClosestPoint;
		}
	}
}
