/*
 * Builds a sweep surface whose cross sections are recomputed from a wrapped OrientedSweepSurface.
 * Position, tangent and normal queries are answered from the resulting UniformCurveSurface, while
 * the orientation matrices still come from the wrapped surface. Each build rotates working copies
 * of the sweep by the transpose of the up-direction rotation, computes one section polyline per
 * orientation, turns those into the UniformCurveSurface, maps that back and copies its parameter
 * range into paramRange2d. With Bézier configs, InitSurfaceWithBezier fits the sweep to one arc
 * and shapes each profile point's height along it with a curve from GetBezierCurve. Otherwise
 * InitSurface cuts per-point rail curves with lines across the sweep and tilts each section from
 * slope differences between the outer rails and the centre. Setting OrientedSweepSurface or
 * UpDirection reruns the build that BezierDefined selects, whereas Transform moves the built
 * surface without rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation;

using NPack.Interfaces;

using GeoAPI.Geometries;

namespace BelleRex.Geometry.Surface
{
	using Math = System.Math;

	public class VerticalizedOrientedSweepSurface : SweepSurfaceBase
	{
		/// <summary>
		/// Built from the profile and oriented sweep curve of the surface given to a constructor;
		/// every build starts from it, and the orientation members delegate to it.
		/// </summary>
		private OrientedSweepSurface _OrientedSweepSurface;
		/// <summary>
		/// Result of the last completed build, read by Position, the tangents, Normal and the point
		/// sweeps. If a build returns early during construction, this field is never assigned and
		/// stays null.
		/// </summary>
		private UniformCurveSurface _UniformCurveSurface;
		/// <summary>
		/// Default used by the constructor that takes no up direction.
		/// </summary>
		private Vector3d _UpDirection = Vector3d.Zaxis;
		/// <summary>
		/// When set, the matching end of each section takes the centreline slope instead of its own
		/// width's slope (Bézier build), or adds the rail slope difference at that end
		/// (InitSurface).
		/// </summary>
		private bool _StartStraightCompensation;
		private bool _EndStraightCompensation;
		/// <summary>
		/// The value -1 means the height is measured from the profile in GetProfileHeight; any
		/// other value is used as given, so a real height of -1 cannot be passed in.
		/// </summary>
		private double _ProfileHeightSource = -1;

		public bool StartStraightCompensation
		{
			get
			{
				return _StartStraightCompensation;
			}
			set
			{
				_StartStraightCompensation = value;
			}
		}
		public bool EndStraightCompensation
		{
			get
			{
				return _EndStraightCompensation;
			}
			set
			{
				_EndStraightCompensation = value;
			}
		}

		public BezierArcConfig BezierArcConfigSmaller { get; set; }
		public BezierArcConfig BezierArcConfigLarger { get; set; }
		/// <summary>
		/// Chooses which build the setters run; the constructors fix it according to whether Bézier
		/// configs were passed.
		/// </summary>
		public bool BezierDefined { get; set; }
		/// <summary>
		/// Builds at once with InitSurfaceWithBezier, which casts the sweep curve to PolyCurve3d,
		/// so the curve must be one.
		/// </summary>
		public VerticalizedOrientedSweepSurface(OrientedSweepSurface sweepSurface, Vector3d upDirection, BezierArcConfig smallerConfig, BezierArcConfig largerConfig, bool startStraightCompensation = true, bool endStraightCompensation = true, double profileHeight = -1)
		{
			BezierArcConfigSmaller = smallerConfig;
			BezierArcConfigLarger = largerConfig;
			_OrientedSweepSurface = new OrientedSweepSurface(sweepSurface.ProfileCurve, sweepSurface.OrientedSweepCurve);
			_ProfileCurve = _OrientedSweepSurface.ProfileCurve;
			_SweepCurve = _OrientedSweepSurface.SweepCurve;

			_UpDirection = upDirection;
			_StartStraightCompensation = startStraightCompensation;
			_EndStraightCompensation = endStraightCompensation;
			_ProfileHeightSource = profileHeight;
			BezierDefined = true;
			InitSurfaceWithBezier(_UpDirection);
		}
		/// <summary>
		/// Same as the constructor above, with the Z axis as up direction.
		/// </summary>
		public VerticalizedOrientedSweepSurface(OrientedSweepSurface sweepSurface, BezierArcConfig smallerConfig, BezierArcConfig largerConfig, bool startStraightCompensation = true, bool endStraightCompensation = true, double profileHeight = -1) : this(sweepSurface, Vector3d.Zaxis, smallerConfig, largerConfig, startStraightCompensation, endStraightCompensation, profileHeight) { }
		/// <summary>
		/// Builds with InitSurface; the Bézier configs stay unset and the profile height is always
		/// measured.
		/// </summary>
		public VerticalizedOrientedSweepSurface(OrientedSweepSurface sweepSurface, Vector3d upDirection, bool startStraightCompensation = true, bool endStraightCompensation = true)
		{
			_OrientedSweepSurface = new OrientedSweepSurface(sweepSurface.ProfileCurve, sweepSurface.OrientedSweepCurve);
			_ProfileCurve = _OrientedSweepSurface.ProfileCurve;
			_SweepCurve = _OrientedSweepSurface.SweepCurve;

			_UpDirection = upDirection;
			_StartStraightCompensation = startStraightCompensation;
			_EndStraightCompensation = endStraightCompensation;
			BezierDefined = false;
			InitSurface(_UpDirection);
		}
		/// <summary>
		/// Leaves the up direction at its Z-axis default.
		/// </summary>
		public VerticalizedOrientedSweepSurface(OrientedSweepSurface sweepSurface, bool startStraightCompensation = true, bool endStraightCompensation = true)
		{
			_OrientedSweepSurface = new OrientedSweepSurface(sweepSurface.ProfileCurve, sweepSurface.OrientedSweepCurve);
			_ProfileCurve = _OrientedSweepSurface.ProfileCurve;
			_SweepCurve = _OrientedSweepSurface.SweepCurve;

			_StartStraightCompensation = startStraightCompensation;
			_EndStraightCompensation = endStraightCompensation;
			BezierDefined = false;
			InitSurface(_UpDirection);
		}
		/// <summary>
		/// Takes over the wrapped surface, the built sections and the parameter range with their
		/// own Copy and assignment, so no build runs and the copy starts from the same sections.
		/// </summary>
		public VerticalizedOrientedSweepSurface(VerticalizedOrientedSweepSurface sweepSurface)
		{
			_OrientedSweepSurface = sweepSurface._OrientedSweepSurface.Copy() as OrientedSweepSurface;
			_ProfileCurve = _OrientedSweepSurface.ProfileCurve;
			_SweepCurve = _OrientedSweepSurface.SweepCurve;
			_UniformCurveSurface = sweepSurface._UniformCurveSurface.Copy() as UniformCurveSurface;
			_UpDirection = sweepSurface.UpDirection;
			_StartStraightCompensation = sweepSurface._StartStraightCompensation;
			_EndStraightCompensation = sweepSurface._EndStraightCompensation;
			BezierArcConfigLarger = sweepSurface.BezierArcConfigLarger;
			BezierArcConfigSmaller = sweepSurface.BezierArcConfigSmaller;
			BezierDefined = sweepSurface.BezierDefined;
			_ProfileHeightSource = sweepSurface._ProfileHeightSource;
			paramRange2d = sweepSurface.paramRange2d;
		}
		public OrientedSweepSurface OrientedSweepSurface
		{
			get
			{
				return _OrientedSweepSurface;
			}
			set
			{
				// Replacing the wrapped surface refreshes the base curve fields before the rebuild
				// reads them.
				_OrientedSweepSurface = value;
				_ProfileCurve = _OrientedSweepSurface.ProfileCurve;
				_SweepCurve = _OrientedSweepSurface.SweepCurve;
				if (BezierDefined)
					InitSurfaceWithBezier(_UpDirection);
				else
					InitSurface(_UpDirection);
			}
		}
		public UniformCurveSurface UniformCurveSurface
		{
			get
			{
				return _UniformCurveSurface;
			}
		}
		public Vector3d UpDirection
		{
			get
			{
				return _UpDirection;
			}
			set
			{
				// Both builds work in the frame this direction defines, so any change rebuilds the
				// sections.
				_UpDirection = value;
				if (BezierDefined)
					InitSurfaceWithBezier(_UpDirection);
				else
					InitSurface(_UpDirection);
			}
		}
		/// <summary>
		/// Sections follow one circular arc fitted to the flattened sweep vertices. For each
		/// profile point, a Bézier-shaped height curve is built over that point's own arc length
		/// and sampled at each orientation's share of the run. The point is then placed on the arc,
		/// with the straight grade added back through the section origin.
		/// </summary>
		public void InitSurfaceWithBezier(Vector3d upDirection)
		{
			// Transposing a rotation gives its inverse; the work below happens in that frame, and
			// the same matrix, transposed again at the end, maps the result back.
			Matrix3d orientMatrix = Matrix3d.Rotate(Vector3d.Zaxis, upDirection);
			orientMatrix.Transpose();

			// Only the section count is read from orientSweepSurface here; all sampled curves come
			// from sweepOrientSweepSurface.
			OrientedSweepSurface orientSweepSurface = new OrientedSweepSurface(_OrientedSweepSurface.ProfileCurve, _OrientedSweepSurface.OrientedSweepCurve);
			OrientedSweepSurface sweepOrientSweepSurface = new OrientedSweepSurface(_OrientedSweepSurface.ProfileCurve, _OrientedSweepSurface.OrientedSweepCurve);

			orientSweepSurface.Transform(orientMatrix);
			sweepOrientSweepSurface.Transform(orientMatrix);

			double radius = 0.0;
			double len = 0.0;
			double height = 0.0;

			// The cast throws if the sweep curve is not a PolyCurve3d. Vertices are flattened to Z
			// = 0 so the arc fit sees only the plan view; n segments give n + 1 points.
			PolyCurve3d sweepPolyCurve = (PolyCurve3d)sweepOrientSweepSurface.SweepCurve;
			List<Point3d> sweepPoints = new List<Point3d>();
			for (int i = 0; i < sweepPolyCurve.AllCurveSegments.Count; i++)
			{
				Point3d segmentPoint = sweepPolyCurve.AllCurveSegments[i].GetStartPoint();
				segmentPoint.Z = 0;
				sweepPoints.Add(segmentPoint);
				if (i == sweepPolyCurve.AllCurveSegments.Count - 1)
				{
					segmentPoint = sweepPolyCurve.AllCurveSegments[i].GetEndPoint();
					segmentPoint.Z = 0;
					sweepPoints.Add(segmentPoint);
				}
			}
			ArcLineSegmentFactory segmentFactory = new ArcLineSegmentFactory();
			segmentFactory.RadiusTolerance = 0.01;
			List<Curve2d> segments = segmentFactory.IdentifySegments(sweepPoints);
			Point3d arcCenter = Point3d.Undefined;
			bool arcFound = false;
			bool arcClockwise = false;
			// If the factory reports several arcs, the centre and direction of the last one win.
			foreach (Curve2d segment in segments)
			{
				Arc2d arc = segment as Arc2d;
				if (arc != null)
				{
					arcFound = true;
					arcCenter = arc.CenterPoint;
					arcClockwise = arc.Clockwise;
				}
			}
			// Without an arc the method returns before assigning _UniformCurveSurface or the
			// parameter range, so the previous result stays in place.
			if (!arcFound)
			{
				return;
			}

			// The fitted arc runs from the first segment's start to the last segment's end around
			// that centre, so it spans every identified segment, straight ones included.
			Arc2d sweepArc = new Arc2d(segments[0].GetStartPoint(), segments[segments.Count - 1].GetEndPoint(), arcCenter, arcClockwise);
			List<Point3d> profilePoints = sweepOrientSweepSurface.ProfileCurve.PointApproximate(0.25);
			if (profilePoints.Count == 0)
			{
				return;
			}
			// Either the height passed to the constructor or the profile's measured Y extent.
			double profileHeight = GetProfileHeight();

			double startZ = sweepOrientSweepSurface.SweepCurve.GetStartPoint().Z;
			double endZ = sweepOrientSweepSurface.SweepCurve.GetEndPoint().Z;
			// The height is the unsigned total rise between the sweep ends; the descent case is
			// handled later. Example: a rise of 2 over an arc length of 20 gives an elevation of
			// atan(0.1) ≈ 5.71°.
			height = Math.Abs(endZ - startZ);
			radius = sweepArc.Radius;
			len = sweepArc.Length();
			Angle elevationAngle = Angle.FromRadians(Math.Atan(height / len));
			Angle sweepAngle = sweepArc.SweepAngle;

			List<double> arcLengthList = new List<double>();
			List<double> elevationList = new List<double>();
			List<PolyCurve2d> bezierCurveList = new List<PolyCurve2d>();
			for (int i = 0; i < profilePoints.Count; i++)
			{
				// Points with positive X take the smaller config on a clockwise arc and the larger
				// one on a counter-clockwise arc; points with negative X take the other config. X
				// = 0 counts as negative.
				BezierArcConfig config;
				if (sweepArc.Clockwise)
				{
					config = profilePoints[i].X > 0 ? BezierArcConfigSmaller : BezierArcConfigLarger;
				}
				else
				{
					config = profilePoints[i].X > 0 ? BezierArcConfigLarger : BezierArcConfigSmaller;
				}
				// widthPos and pointRadius both express the point's distance from the arc centre,
				// so on a clockwise arc positive X lies inside. Example: radius 50 and X = 2 give
				// 52 counter-clockwise and 48 clockwise.
				double widthPos = profilePoints[i].X;
				if (sweepArc.Clockwise) widthPos = -widthPos;
				double pointRadius = radius;
				if (sweepArc.Clockwise)
				{
					pointRadius = pointRadius - profilePoints[i].X;
				}
				else
				{
					pointRadius = pointRadius + profilePoints[i].X;
				}
				// Arc length at the point's radius. Example: 52 over a 90° sweep gives 52·π/2 ≈
				// 81.68, so with a rise of 2 the point's own grade is atan(2/81.68) ≈ 1.40°.
				double arcLength = pointRadius * Math.PI / 180.0 * sweepAngle.InDegrees;
				double elevation = Math.Atan(height / arcLength);
				// The curve uses the centreline grade and radius with no centre offset. The
				// point's Y is its height position within the profile and widthPos its offset from
				// the centre.
				PolyCurve2d bezierCurve = GetBezierCurve(elevationAngle, sweepAngle.InDegrees, radius, profileHeight, _StartStraightCompensation, _EndStraightCompensation, 0,
					profilePoints[i].Y, widthPos, config.StartPerpHorizontalLength, config.StartTanLen, config.StartTanWeight,
					config.EndPerpHorizontalLength, config.EndTanLen, config.EndTanWeight, config.UseOffset);
				bezierCurveList.Add(bezierCurve);
				arcLengthList.Add(arcLength);
				elevationList.Add(elevation);
			}

			// There is one section per orientation; ratio = i/(count−1) needs at least two
			// orientations.
			int sectionCount = orientSweepSurface.OrientedSweepCurve.Count;
			double baseZ = sweepOrientSweepSurface.SweepCurve.GetStartPoint().Z;
			List<PolyCurve3d> orientedProfileCurve = new List<PolyCurve3d>();
			for (int i = 0; i < sectionCount; i++)
			{
				double ratio = (double)i / (sectionCount - 1);
				double distance = ratio * len;
				// tan(atan(height/len))·ratio·len equals height·ratio, so the section origin
				// climbs linearly, and it falls instead when the sweep descends.
				double rise = Math.Tan(elevationAngle.InRadians) * distance;
				if (endZ - startZ < 0) rise = -rise;
				// Sections start as the flat profile; points whose curve is not hit keep their
				// profile Y.
				List<Point3d> sectionPoints = new List<Point3d>(profilePoints);
				for (int j = 0; j < profilePoints.Count; j++)
				{
					double arcLength = arcLengthList[j];
					double position = ratio * arcLength;
					// Descending sweeps read each curve from its far end, mirroring the run
					// position.
					if (endZ - startZ < 0) position = (1 - ratio) * arcLength;
					Line2d verticalLine = new Line2d(new Point3d(position, 0), Vector3d.Yaxis, 10);
					verticalLine.LineExtend = CurveExend.CurveExtendBoth;
					CurveCurveIntersectResult intersectResult = bezierCurveList[j].Intersect(verticalLine, true);
					if (intersectResult.IntersectPoints.Count > 0)
					{
						Point3d intersectPoint = intersectResult.IntersectPoints[0].Point;
						// Subtracting the straight grade tan(elevation)·position leaves only the
						// curve's deviation from that grade. The section origin's rise adds the
						// grade back.
						double baseHeight = Math.Tan(elevationList[j]) * position;
						sectionPoints[j] = new Point3d(sectionPoints[j].X, intersectPoint.Y - baseHeight, sectionPoints[j].Z);
					}
				}
				// The section is turned so it follows the arc tangent: rotation is the unsigned
				// angle from the Y axis, signed by the direction in which the tangent turns about
				// Z.
				Vector3d tangent = sweepArc.Tangent(ratio);
				Angle rotation = Vector3d.Yaxis.Angle(tangent);
				if (Vector3d.Yaxis.Cross(tangent).Dot(Vector3d.Zaxis) < 0) rotation = -rotation;
				Matrix3d rotateX = Matrix3d.RotateX(Angle.Degrees90);
				Matrix3d rotateY = Matrix3d.RotateY(rotation);
				Point3d sectionOrigin = sweepArc.Position(ratio);
				sectionOrigin.Z = baseZ + rise;
				// With placement applied to points, the rightmost factor acts first. Points are
				// rotated about Y, then by 90° about X, then moved to the arc point at the
				// section's grade height.
				Matrix3d placement = Matrix3d.Translate(sectionOrigin.X, sectionOrigin.Y, sectionOrigin.Z) * rotateX * rotateY;
				for (int j = 0; j < profilePoints.Count; j++)
				{
					sectionPoints[j] = placement * sectionPoints[j];
				}
				orientedProfileCurve.Add(new PolyCurve3d(sectionPoints));
			}
			// Sections were built in the inverse frame, so the transposed matrix restores the
			// caller's frame before the parameter range is copied.
			_UniformCurveSurface = new UniformCurveSurface(orientedProfileCurve);
			orientMatrix.Transpose();
			_UniformCurveSurface.Transform(orientMatrix);
			paramRange2d.URange = _UniformCurveSurface.ParameterRange.URange;
			paramRange2d.VRange = _UniformCurveSurface.ParameterRange.VRange;
		}

		/// <summary>
		/// Measures how the grade differs between the centre and the two outer rails (at ±uMax) of
		/// the oriented sweep, and turns those differences into a tilt for each station. Each
		/// section is then built by cutting one rail per profile sample with a line across the
		/// projected sweep.
		/// </summary>
		public void InitSurface(Vector3d upDirection)
		{
			Matrix3d orientMatrix = Matrix3d.Rotate(Vector3d.Zaxis, upDirection);
			orientMatrix.Transpose();

			// orientSweepSurface is extended at its ends below and supplies the rails.
			// sweepOrientSweepSurface stays unextended and supplies the stations and the plan
			// centreline the sections sit on.
			var orientSweepSurface = new OrientedSweepSurface(_OrientedSweepSurface.ProfileCurve, _OrientedSweepSurface.OrientedSweepCurve);
			var sweepOrientSweepSurface = new OrientedSweepSurface(_OrientedSweepSurface.ProfileCurve, _OrientedSweepSurface.OrientedSweepCurve);

			orientSweepSurface.Transform(orientMatrix);
			sweepOrientSweepSurface.Transform(orientMatrix);
			var profile = orientSweepSurface.ProfileCurve;
			var points1 = sweepOrientSweepSurface.ProfileCurve.PointApproximate(0.1);
			var startMat = orientSweepSurface.StartOrientationMatrix;
			var endMat = orientSweepSurface.EndOrientationMatrix;
			// The start and end planes take as normal the horizontal part of each end frame's Z
			// axis (negated at the end) and pass through the frame origin. They stay fixed while
			// the surface is extended below.
			var startOrientUp = startMat * Vector3d.Zaxis;
			startOrientUp = Vector3d.Normalize(startOrientUp - startOrientUp.Dot(Vector3d.Zaxis) * Vector3d.Zaxis);// make sure it is normalized by zero out up component first.
			var startPlane = new Plane(startOrientUp, startMat * Point3d.Origin);
			var endOrientUp = endMat * -Vector3d.Zaxis;
			endOrientUp = Vector3d.Normalize(endOrientUp - endOrientUp.Dot(Vector3d.Zaxis) * Vector3d.Zaxis);// make sure it is normalized by zero out up component first.
			var endPlane = new Plane(endOrientUp, endMat * Point3d.Origin);
			var a = points1;
			var uMax = a[0].X;
			var uMin = a[0].X;
			var vMax = a[0].Y;
			var vMin = a[0].Y;
			foreach (Point3d p in a)
			{
				if (p.Y > vMax) vMax = p.Y;
				if (vMin > p.Y) vMin = p.Y;
				if (p.X > uMax) uMax = p.X;
				if (uMin > p.X) uMin = p.X;
			}
			// The width is made symmetric: X in [-3, 5] gives uMin = -5 and uMax = 5.
			uMax = Math.Max(Math.Abs(uMax), Math.Abs(uMin));
			uMin = -uMax;
			Point3d profileOffsetPointLeft = new Point3d(uMin, 0);
			Point3d profileOffsetPointCenter = new Point3d(0, 0);
			Point3d profileOffsetPointRight = new Point3d(uMax, 0);
			List<Point3d> leftList = new List<Point3d>();
			List<Point3d> centerList = new List<Point3d>();
			List<Point3d> rightList = new List<Point3d>();
			List<Angle> anglel1List = new List<Angle>();
			List<Angle> angler1List = new List<Angle>();
			List<Angle> anglec1List = new List<Angle>();
			double len1 = 0;
			double len2 = 0;
			double len3 = 0;
			List<double> len1List = new List<double>();
			List<double> len3List = new List<double>();
			List<double> len2List = new List<double>();
			// Three rails are placed by each orientation matrix: the centre and the two outer
			// edges at ±uMax.
			for (int i = 0; i < orientSweepSurface.OrientedSweepCurve.Count; i++)
			{
				leftList.Add(orientSweepSurface.OrientedSweepCurve[i] * profileOffsetPointLeft);
				centerList.Add(orientSweepSurface.OrientedSweepCurve[i] * profileOffsetPointCenter);
				rightList.Add(orientSweepSurface.OrientedSweepCurve[i] * profileOffsetPointRight);
			}
			// len1, len2 and len3 are the plan lengths of the centre, the uMin rail and the uMax
			// rail. len2List and len3List instead sum the longer and the shorter edge step at each
			// station, so neither list need follow one rail.
			for (int i = 0; i < orientSweepSurface.OrientedSweepCurve.Count; i++)
			{
				if (i > 0)
				{
					len1 += centerList[i - 1].DistanceXY(centerList[i]);
					len2 += leftList[i - 1].DistanceXY(leftList[i]);
					len3 += rightList[i - 1].DistanceXY(rightList[i]);
					len3List.Add(len3List[i - 1] + Math.Min(rightList[i - 1].DistanceXY(rightList[i]), leftList[i - 1].DistanceXY(leftList[i])));
					len2List.Add(len2List[i - 1] + Math.Max(rightList[i - 1].DistanceXY(rightList[i]), leftList[i - 1].DistanceXY(leftList[i])));
					len1List.Add(len1List[i - 1] + centerList[i - 1].DistanceXY(centerList[i]));
				}
				else
				{
					len1List.Add(0);
					len3List.Add(0);
					len2List.Add(0);
				}

				// Each station's slope angle is that of the vector (plan run, rise): a forward
				// difference at the first station, backward at the last, and central over both
				// neighbours between them. Longer-side values go to anglel1List and shorter-side
				// values to angler1List. Station 1 is read when i = 0, so at least two
				// orientations are needed.
				if (i == 0)
				{
					double height1 = Math.Abs((centerList[1] - centerList[0]).Z);
					double maxValue = Math.Max(rightList[1].DistanceXY(rightList[0]), leftList[1].DistanceXY(leftList[0]));
					double minValue = Math.Min(rightList[1].DistanceXY(rightList[0]), leftList[1].DistanceXY(leftList[0]));
					double value2 = centerList[1].DistanceXY(centerList[0]);
					Vector3d leftRatio = new Vector3d(maxValue, height1);
					Vector3d rightRatio = new Vector3d(minValue, height1);
					Vector3d centerRatio = new Vector3d(value2, height1);
					anglel1List.Add(leftRatio.AngleOnUnitCircleXY());
					angler1List.Add(rightRatio.AngleOnUnitCircleXY());
					anglec1List.Add(centerRatio.AngleOnUnitCircleXY());
				}
				else if (i == orientSweepSurface.OrientedSweepCurve.Count - 1)
				{
					double height1 = Math.Abs((centerList[centerList.Count - 1] - centerList[centerList.Count - 2]).Z);
					double minValue = Math.Min(rightList[rightList.Count - 1].DistanceXY(rightList[rightList.Count - 2]), leftList[leftList.Count - 1].DistanceXY(leftList[leftList.Count - 2]));
					double maxValue = Math.Max(rightList[rightList.Count - 1].DistanceXY(rightList[rightList.Count - 2]), leftList[leftList.Count - 1].DistanceXY(leftList[leftList.Count - 2]));
					double value2 = centerList[centerList.Count - 1].DistanceXY(centerList[centerList.Count - 2]);
					Vector3d leftRatio = new Vector3d(maxValue, height1);
					Vector3d rightRatio = new Vector3d(minValue, height1);
					Vector3d centerRatio = new Vector3d(value2, height1);
					anglel1List.Add(leftRatio.AngleOnUnitCircleXY());
					angler1List.Add(rightRatio.AngleOnUnitCircleXY());
					anglec1List.Add(centerRatio.AngleOnUnitCircleXY());
				}
				else
				{
					double height1 = Math.Abs((centerList[i + 1] - centerList[i - 1]).Z);
					double leftSum = leftList[i - 1].DistanceXY(leftList[i])
						+ leftList[i + 1].DistanceXY(leftList[i]);
					double rightSum = rightList[i - 1].DistanceXY(rightList[i])
						+ rightList[i + 1].DistanceXY(rightList[i]);
					double value2 = centerList[i - 1].DistanceXY(centerList[i])
						+ centerList[i + 1].DistanceXY(centerList[i]);
					double maxSum = Math.Max(leftSum, rightSum);
					double minSum = Math.Min(leftSum, rightSum);
					Vector3d leftRatio = new Vector3d(maxSum, height1);
					Vector3d rightRatio = new Vector3d(minSum, height1);
					Vector3d centerRatio = new Vector3d(value2, height1);
					anglel1List.Add(leftRatio.AngleOnUnitCircleXY());
					angler1List.Add(rightRatio.AngleOnUnitCircleXY());
					anglec1List.Add(centerRatio.AngleOnUnitCircleXY());
				}
			}
			double deltaY = 0;
			double deltaN = 0;
			double deltaM = 0;
			double deltaX = 0;


			// The midpoint and half difference let the cosine blend below run from the start angle
			// to the end angle. Example: 4° and 6° give a middle of 5 and a half difference of −1.
			double startLeftDegrees = anglel1List[0].InDegrees;
			double endLeftDegrees = anglel1List[anglel1List.Count - 1].InDegrees;
			double middleLeftDegrees = (startLeftDegrees + endLeftDegrees) / 2;
			double halfLeftDegreesDifference = startLeftDegrees - middleLeftDegrees;
			double startRightDegrees = angler1List[0].InDegrees;
			double endRightDegrees = angler1List[angler1List.Count - 1].InDegrees;
			double middleRightDegrees = (startRightDegrees + endRightDegrees) / 2;
			double halfRightDegreesDifference = startRightDegrees - middleRightDegrees;


			// deltaY and deltaN are Y components of direction vectors for the angle that AngleXY
			// reports between the longer-side or shorter-side slope and the centre slope at the
			// start. deltaM and deltaX do the same at the end. Without compensation they stay 0.
			if (StartStraightCompensation)
			{
				Vector3d vector3D;
				vector3D = new Vector3d(anglel1List[0]);
				vector3D = new Vector3d(vector3D.AngleXY(new Vector3d(anglec1List[0])));
				deltaY = vector3D.Y;
				vector3D = new Vector3d(angler1List[0]);
				vector3D = new Vector3d(vector3D.AngleXY(new Vector3d(anglec1List[0])));
				deltaN = -vector3D.Y;
			}
			if (EndStraightCompensation)
			{
				Vector3d vector3D;
				vector3D = new Vector3d(anglel1List[anglel1List.Count - 1]);
				vector3D = new Vector3d(vector3D.AngleXY(new Vector3d(anglec1List[anglec1List.Count - 1])));
				deltaM = vector3D.Y;
				vector3D = new Vector3d(angler1List[angler1List.Count - 1]);
				vector3D = new Vector3d(vector3D.AngleXY(new Vector3d(anglec1List[anglec1List.Count - 1])));
				deltaX = -vector3D.Y;
			}
			List<Point3d> l1 = new List<Point3d>();
			List<Point3d> l2 = new List<Point3d>();
			int LeftRightNum = 50;
			// theta covers [0, 2π] in 50 samples, the last exactly 2π. The pieces join
			// continuously: 0 at theta 0, deltaY at π/2, −deltaM at 3π/2, and 0 again at 2π. At
			// 3π/2, −(deltaY+deltaM)/2 + (deltaY−deltaM)/2 = −deltaM. With both compensations off,
			// both curves are flat at 0.
			for (int sb = 0; sb < LeftRightNum; sb++)
			{
				double theta = 2 * Math.PI * sb / (LeftRightNum - 1);
				double leftHeight = 0;
				double rightHeight = 0;
				if (theta <= Math.PI * 0.5)
				{
					leftHeight = deltaY * Math.Sin(theta);
					rightHeight = deltaN * Math.Sin(theta);
				}
				else if (theta > Math.PI * 0.5 && theta <= Math.PI * 1.5)
				{
					leftHeight = (deltaY + deltaM) * 0.5 * Math.Sin(theta) + (deltaY - deltaM) * 0.5;
					rightHeight = (deltaN + deltaX) * 0.5 * Math.Sin(theta) + (deltaN - deltaX) * 0.5;
				}
				else
				{
					leftHeight = deltaM * Math.Sin(theta);
					rightHeight = deltaX * Math.Sin(theta);
				}
				l1.Add(new Point3d(theta, leftHeight));
				l2.Add(new Point3d(theta, rightHeight));
			}
			PolyCurve2d leftOffsetCurve = new PolyCurve2d(l1);
			PolyCurve2d rightOffsetCurve = new PolyCurve2d(l2);
			// a1 and b2 are the top and bottom of the profile's height range on its centreline.
			double lr = Math.Max(Math.Abs(vMax), Math.Abs(vMin));
			Point3d a1 = new Point3d(0, lr);
			Point3d b2 = new Point3d(0, -lr);
			bool v1 = true;
			// Repeats until both points lie on the non-negative side of the fixed start plane.
			// Each point is carried along the projected sweep from the start frame origin by its
			// signed plan offset. Each pass extends the start by the larger distance, and the
			// curve is projected again because ExtendStart changes it.
			while (v1)
			{
				Curve2d lineProjectOntoXY = Curve2dFactory.ProjectCurve3dOntoXY(orientSweepSurface.SweepCurve, 1);
				Point3d o1 = orientSweepSurface.StartOrientationMatrix * a1;
				Point3d o2 = orientSweepSurface.StartOrientationMatrix * b2;
				Point3d c4 = orientSweepSurface.StartOrientationMatrix * Point3d.Origin;
				Vector3d n1 = o1 - c4;
				Vector3d n2 = o2 - c4;
				c4.Z = 0;
				double d1 = n1.LengthXY();
				double sign = n1.Dot(lineProjectOntoXY.Tangent(lineProjectOntoXY.Parameter(c4))) > 0 ? 1 : -1;
				d1 = d1 * sign;
				o1 = lineProjectOntoXY.MoveByDistance(c4, d1);
				d1 = n2.LengthXY();
				sign = n2.Dot(lineProjectOntoXY.Tangent(lineProjectOntoXY.Parameter(c4))) > 0 ? 1 : -1;
				d1 = d1 * sign;
				o2 = lineProjectOntoXY.MoveByDistance(c4, d1);
				double dp1 = startPlane.SignedDistance(o1);
				double dp2 = startPlane.SignedDistance(o2);
				bool b5 = dp1 >= 0;
				bool b3 = dp2 >= 0;
				v1 = !b5 || !b3;
				if (v1)
				{
					double ed = Math.Max(Math.Abs(dp1), Math.Abs(dp2));
					orientSweepSurface.ExtendStart(ed);
				}
			}
			bool v2 = true;
			// Same test at the end, against the end plane and the end frame, extending the end.
			while (v2)
			{
				Curve2d lineProjectOntoXY = Curve2dFactory.ProjectCurve3dOntoXY(orientSweepSurface.SweepCurve, 1);
				Point3d o1 = orientSweepSurface.EndOrientationMatrix * a1;
				Point3d o2 = orientSweepSurface.EndOrientationMatrix * b2;
				Point3d c = orientSweepSurface.EndOrientationMatrix * Point3d.Origin;
				Vector3d n1 = o1 - c;
				Vector3d n2 = o2 - c;
				c.Z = 0;
				double d1 = n1.LengthXY();
				double sign = n1.Dot(lineProjectOntoXY.Tangent(lineProjectOntoXY.Parameter(c))) > 0 ? 1 : -1;
				d1 = d1 * sign;
				o1 = lineProjectOntoXY.MoveByDistance(c, d1);
				d1 = n2.LengthXY();
				sign = n2.Dot(lineProjectOntoXY.Tangent(lineProjectOntoXY.Parameter(c))) > 0 ? 1 : -1;
				d1 = d1 * sign;
				o2 = lineProjectOntoXY.MoveByDistance(c, d1);
				double dp1 = endPlane.SignedDistance(o1);
				double dp2 = endPlane.SignedDistance(o2);
				bool b5 = dp1 >= 0;
				bool b3 = dp2 >= 0;
				v2 = !b5 || !b3;
				if (v2)
				{
					double ed = Math.Max(Math.Abs(dp1), Math.Abs(dp2));
					orientSweepSurface.ExtendEnd(ed);
				}
			}
			// Plan centreline of the unextended sweep; the as cast yields null if the projection
			// is not a PolyCurve2d.
			var lineProjectOnXY = Curve2dFactory.ProjectCurve3dOntoXY(sweepOrientSweepSurface.SweepCurve, 1) as PolyCurve2d;
			List<double> profileParameters = sweepOrientSweepSurface.ProfileCurve.Approximate(0.25);
			List<Curve3d> boundaryCurveList = new List<Curve3d>();
			List<Curve2d> boundarycurve2DList = new List<Curve2d>();
			List<Point3d> boundaryApproximatepointList = new List<Point3d>();
			List<double> boundaryInterParaList = new List<double>();
			List<Vector3d> orientNormalVectorList = new List<Vector3d>();
			List<double> orientationSweepCurveParameterList = new List<double>();
			List<Point3d> allSweepOrientPolyPointsList = new List<Point3d>();
			Curve2d orientSweepCurve2d = Curve2dFactory.ProjectCurve3dOntoXY(orientSweepSurface.SweepCurve, 1);
			// For each orientation of the extended sweep, this records the parameter of its origin
			// on the plan centreline and the tangent there, which is stored in
			// orientNormalVectorList.
			for (int i = 0; i < orientSweepSurface.OrientedSweepCurve.Count; i++)
			{
				Point3d p = orientSweepSurface.OrientedSweepCurve[i] * Point3d.Origin;
				p.Z = 0;
				double param = orientSweepCurve2d.Parameter(p);
				orientationSweepCurveParameterList.Add(param);
				orientNormalVectorList.Add(orientSweepCurve2d.Tangent(param));
			}

			for (int i = 0; i != profileParameters.Count; ++i)
			{
				double parameter = profileParameters[i];
				Point3d boundaryApproximatePoint = profile.Position(parameter);
				boundaryApproximatepointList.Add(boundaryApproximatePoint);
				// With X cleared, the oriented point lies at the profile point's height on the
				// centreline. The width is applied later from boundaryApproximatepointList[j].X.
				boundaryApproximatePoint.X = 0;
				// Transform in Orientation.
				List<Point3d> boundarySweepPointList = new List<Point3d>();
				for (int j = 0; j < orientSweepSurface.OrientedSweepCurve.Count; ++j)
				{
					// The point's plan offset from the frame origin, signed by the tangent, is
					// walked along the plan centreline from the origin's parameter, and its Z is
					// kept. Each rail therefore lies on the centreline in plan, at the heights the
					// frames give that profile point.
					Point3d point = orientSweepSurface.OrientedSweepCurve[j] * boundaryApproximatePoint;
					Point3d sweepOrigin = orientSweepSurface.OrientedSweepCurve[j] * Point3d.Origin;
					Vector3d diff = point - sweepOrigin;
					sweepOrigin.Z = 0;
					double z = point.Z;
					double num14 = diff.LengthXY();
					double sign = diff.Dot(orientNormalVectorList[j]) > 0 ? 1 : -1;
					num14 *= sign;
					point = orientSweepCurve2d.MoveByDistance(orientationSweepCurveParameterList[j], num14);
					point.Z = z;
					boundarySweepPointList.Add(point);
				}
				allSweepOrientPolyPointsList.AddRange(boundarySweepPointList);
				Curve3d sweepOrientPolyCurve = new PolyCurve3d(boundarySweepPointList);
				Curve2d projectOnXYCurve = Curve2dFactory.ProjectCurve3dOntoXY(sweepOrientPolyCurve, 0.1);
				boundaryCurveList.Add(sweepOrientPolyCurve);
				boundarycurve2DList.Add(projectOnXYCurve);
				// Start parameter for the first intersection search on each rail; it is updated
				// per station, so later searches continue from the previous hit.
				boundaryInterParaList.Add(0);
			}
			double profileOffsetValue = 0;
			Vector3d orientDirection = Vector3d.Zero;
			// The value RotatingCalipers returns for all rail points is raised to at least twice
			// the profile width (uMax 5 gives 20). It becomes the half-length of each cutting
			// line, so the line spans the rails.
			Algorithms.RotatingCalipers(allSweepOrientPolyPointsList, out orientDirection, out profileOffsetValue);
			profileOffsetValue = Math.Max(profileOffsetValue, (uMax - uMin) * 2);
			List<PolyCurve3d> orientedProfileCurve = new List<PolyCurve3d>();
			for (int i = 0; i < sweepOrientSweepSurface.OrientedSweepCurve.Count; i++)
			{
				List<Point3d> lst = new List<Point3d>();

				double k = i;
				// When the plan projection keeps the 3D segment count, station i is read at
				// parameter i; otherwise i/(n−1) is interpolated over the projection's parameter
				// range.
				if (lineProjectOnXY.AllCurveSegments.Count != ((PolyCurve3d)sweepOrientSweepSurface.SweepCurve).AllCurveSegments.Count)
				{
					double pa = i * 1.0 / (sweepOrientSweepSurface.OrientedSweepCurve.Count - 1);
					k = lineProjectOnXY.ParameterRange.Interpolate(pa);
				}
				// The run along the centre rail so far, mapped onto [0, 2π]; halfway along gives
				// π.
				double elevation = 2 * Math.PI * len1List[i] / len1List[len1List.Count - 1];
				// |middle·cos(elevation/2) + half| moves from the start angle at 0 to the end
				// angle at 2π. With 4° and 6°: 0 gives 4, π gives 1, and 2π gives |−5−1| = 6.
				double factor = Math.Abs(middleLeftDegrees * Math.Cos(elevation / 2) + halfLeftDegreesDifference);
				Vector3d rotateVector = new Vector3d(Angle.Degrees90 - Angle.FromDegrees(factor));
				// The line through (elevation, 0) at 90° minus that angle is cut with the offset
				// curve. The distance to the hit, signed by the hit's Y and scaled by the
				// longer-side length over 2π, becomes a length, negated when the uMax rail is
				// shorter.
				Line2d rectangleLine = new Line2d(new Point3d(elevation, 0), rotateVector, 10);
				rectangleLine.LineExtend = CurveExend.CurveExtendBoth;
				CurveCurveIntersectResult intersectResult = leftOffsetCurve.Intersect(rectangleLine);
				double leftExtend = 0;
				if (intersectResult.IntersectPoints.Count > 0)
				{
					Vector3d vectorDifference = new Point3d(elevation, 0) - intersectResult.IntersectPoints[0].Point;
					double absValue = vectorDifference.Length();
					double sign = (intersectResult.IntersectPoints[0].Point.Y > 0 ? 1 : -1);
					leftExtend = absValue * sign;
					leftExtend = leftExtend * len2List[len2List.Count - 1] / (2 * Math.PI);
					if (len3 < len2) leftExtend = -leftExtend;
				}

				factor = Math.Abs(middleRightDegrees * Math.Cos(elevation / 2) + halfRightDegreesDifference);
				rotateVector = new Vector3d(Angle.Degrees90 - Angle.FromDegrees(factor));
				rectangleLine = new Line2d(new Point3d(elevation, 0), rotateVector, 10);
				rectangleLine.LineExtend = CurveExend.CurveExtendBoth;
				intersectResult = rightOffsetCurve.Intersect(rectangleLine);
				double rightExtend = 0;
				if (intersectResult.IntersectPoints.Count > 0)
				{
					Vector3d vectorDifference = new Point3d(elevation, 0) - intersectResult.IntersectPoints[0].Point;
					double absValue = vectorDifference.Length();
					double sign = (intersectResult.IntersectPoints[0].Point.Y > 0 ? 1 : -1);
					rightExtend = absValue * sign;
					rightExtend = rightExtend * len3List[len3List.Count - 1] / (2 * Math.PI);
					if (len3 > len2) rightExtend = -rightExtend;
				}

				// At a vertex the two one-sided tangents are turned 90° counter-clockwise and
				// summed, giving the negated bisector across the sweep.
				lineProjectOnXY.GetTangentsAtPoint(k, out var tangent1, out var tangent2);
				tangent1.MakeOrthogonalCCWXY();
				tangent2.MakeOrthogonalCCWXY();
				var resultTangent = -(tangent1 + tangent2);
				resultTangent.Normalize();
				// End stations use the frame's −X axis, flattened, instead; it is flipped so it
				// points against the plan curve's normal.
				if (i == 0)
				{
					resultTangent = sweepOrientSweepSurface.OrientedSweepCurve[0] * -Vector3d.Xaxis;
					resultTangent = Vector3d.Normalize(resultTangent - resultTangent.Dot(Vector3d.Zaxis) * Vector3d.Zaxis);
					var normalTangent = lineProjectOnXY.Normal(k);
					if (normalTangent.Dot(resultTangent) > 0) resultTangent = -resultTangent;
				}
				else if (i == sweepOrientSweepSurface.OrientedSweepCurve.Count - 1)
				{
					resultTangent = sweepOrientSweepSurface.OrientedSweepCurve[sweepOrientSweepSurface.OrientedSweepCurve.Count - 1] * -Vector3d.Xaxis;
					resultTangent = Vector3d.Normalize(resultTangent - resultTangent.Dot(Vector3d.Zaxis) * Vector3d.Zaxis);
					var normalTangent = lineProjectOnXY.Normal(k);
					if (normalTangent.Dot(resultTangent) > 0) resultTangent = -resultTangent;
				}

				var point = lineProjectOnXY.Position(k);
				var line3d = new Line3d(point - resultTangent * profileOffsetValue, point + resultTangent * profileOffsetValue);

				var line2d = new Line2d(line3d.P1, line3d.P2);

				// Each rail is intersected from its last hit onward. The section point sits at the
				// rail's height on the centreline, moved sideways by the profile point's X. A
				// missed rail stops the loop, and the count check below then drops this station.
				for (int j = 0; j < profileParameters.Count; j++)
				{
					Curve3d curve = boundaryCurveList[j];
					Curve2d curve2D = boundarycurve2DList[j];
					CurveCurveIntersectResult result = Intersection2d.IntersectFirstPolyCurveLine(curve2D as PolyCurve2d, line2d, boundaryInterParaList[j]);
					if (result.IntersectPoints.Count <= 0)
					{
						break;
					}

					boundaryInterParaList[j] = result.IntersectPoints[0].Curve1Parameter;
					Point3d startPoint = point;
					startPoint.Z = curve.Position(result.IntersectPoints[0].Curve1Parameter).Z;
					lst.Add(startPoint + resultTangent * boundaryApproximatepointList[j].X);
				}

				Matrix3d moveOut = Matrix3d.Translate(-point.X, -point.Y, -point.Z);
				Matrix3d moveBack = Matrix3d.Translate(point.X, point.Y, point.Z);
				// Adds −leftExtend/uMax·X to Z, tilting the section across its width; the
				// translations around this step do not change that Z shift. Example: leftExtend
				// 0.2 and uMax 5 lower X = 5 by 0.2, raise X = −5 by 0.2, and leave X = 0
				// unchanged.
				for (int j = 0; j < lst.Count; j++)
				{
					Point3d p1 = moveOut * lst[j];
					Point3d p2 = boundaryApproximatepointList[j];

					double heightValue = p2.X;
					double angle = -leftExtend / uMax * heightValue;
					p1.Z = p1.Z + angle;
					lst[j] = moveBack * p1;
				}
				if (profileParameters.Count == lst.Count)
					orientedProfileCurve.Add(new PolyCurve3d(lst));
			}
			_UniformCurveSurface = new UniformCurveSurface(orientedProfileCurve);
			orientMatrix.Transpose();
			_UniformCurveSurface.Transform(orientMatrix);
			paramRange2d.URange = _UniformCurveSurface.ParameterRange.URange;
			paramRange2d.VRange = _UniformCurveSurface.ParameterRange.VRange;
		}

		/// <summary>
		/// Y extent of the profile sampled at 0.25; Y from −0.3 to 0.5 gives 0.8, and an empty
		/// sample gives 0.
		/// </summary>
		public static double GetProfileHeight(Curve3d profile)
		{
			var points = profile.PointApproximate(0.25);
			if (points.Count == 0) return 0;
			double maxX = points[0].X;
			double minX = points[0].X;
			double maxY = points[0].Y;
			double minY = points[0].Y;
			for (int i = 1; i < points.Count; i++)
			{
				maxX = Math.Max(maxX, points[i].X);
				minX = Math.Min(minX, points[i].X);
				maxY = Math.Max(maxY, points[i].Y);
				minY = Math.Min(minY, points[i].Y);
			}
			return Math.Abs(maxY - minY);
		}
		public double GetProfileHeight()
		{
			// The value −1 marks "measure it"; any other stored value wins.
			if (_ProfileHeightSource == -1)
			{
				return GetProfileHeight(ProfileCurve);
			}
			else
			{
				return _ProfileHeightSource;
			}
		}
		/// <summary>
		/// Frames come from the wrapped surface, which the builds never extend because they work on
		/// their own copies; setting the frames is refused.
		/// </summary>
		public override Matrix3d StartOrientationMatrix
		{
			get
			{
				return _OrientedSweepSurface.StartOrientationMatrix;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		public override Matrix3d EndOrientationMatrix
		{
			get
			{
				return _OrientedSweepSurface.EndOrientationMatrix;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Sweeps a single point. A surface is built with p as its whole profile, the same oriented
		/// sweep curve and this surface's settings, and its U sweep at 0 with numPoints points is
		/// returned. The Bézier route passes this profile's height instead of the one-point
		/// profile's own height.
		/// </summary>
		public override Curve3d SweepPoint(Point3d p, int numPoints)
		{
			VerticalizedOrientedSweepSurface os;
			if (BezierDefined)
			{
				os = new VerticalizedOrientedSweepSurface(
					new OrientedSweepSurface(new PolyCurve3d(p), OrientedSweepSurface.OrientedSweepCurve), _UpDirection, BezierArcConfigSmaller, BezierArcConfigLarger, StartStraightCompensation, EndStraightCompensation, GetProfileHeight()
				);
			}
			else
			{
				os = new VerticalizedOrientedSweepSurface(
					new OrientedSweepSurface(new PolyCurve3d(p), OrientedSweepSurface.OrientedSweepCurve), _UpDirection, StartStraightCompensation, EndStraightCompensation
			 );
			}
			return os._UniformCurveSurface.SweepPointU(0, numPoints);
		}
		/// <summary>
		/// Always takes the Bézier route, whatever BezierDefined says, and asks for one point per
		/// orientation.
		/// </summary>
		public Curve3d SweepPointMax(Point3d p)
		{
			VerticalizedOrientedSweepSurface os = new VerticalizedOrientedSweepSurface(
				new OrientedSweepSurface(new PolyCurve3d(p), OrientedSweepSurface.OrientedSweepCurve), _UpDirection, BezierArcConfigSmaller, BezierArcConfigLarger, StartStraightCompensation, EndStraightCompensation, GetProfileHeight()
			);
			return os._UniformCurveSurface.SweepPointU(0, OrientedSweepSurface.OrientedSweepCurve.Count);
		}
		/// <summary>
		/// Orientation comes from the wrapped surface, not from the built sections.
		/// </summary>
		public override Matrix3d Orientation(double u, double v)
		{
			return _OrientedSweepSurface.Orientation(u, v);
		}
		public override void SetDefaultParameterRange()
		{
			paramRange2d = new ParameterRange2d(0, 1, 0, 1);
		}
		public override Point3d Position(double u, double v)
		{
			// Position and the derivatives below read the built sections, so they need a completed
			// build.
			return _UniformCurveSurface.Position(u, v);
		}
		public override Vector3d TangentU(double u, double v)
		{
			return _UniformCurveSurface.TangentU(u, v);
		}
		public override Vector3d TangentV(double u, double v)
		{
			return _UniformCurveSurface.TangentV(u, v);
		}
		public override Vector3d Normal(double u, double v)
		{
			return _UniformCurveSurface.Normal(u, v);
		}
		public override Surface Offset(double offsetDistance)
		{
			// The offset surface is rebuilt without Bézier settings and with both compensations
			// on, keeping the up direction.
			return new VerticalizedOrientedSweepSurface(_OrientedSweepSurface.Offset(offsetDistance) as OrientedSweepSurface, _UpDirection, true, true);
		}
		public override void Transform(Matrix3d m)
		{
			// Moves the built sections along with the wrapped surface instead of rebuilding them;
			// among the base curve fields, only _SweepCurve is refreshed.
			_OrientedSweepSurface.Transform(m);
			_SweepCurve = _OrientedSweepSurface.SweepCurve;
			_UpDirection = m * _UpDirection;
			_UniformCurveSurface.Transform(m);
		}
		public override Surface Copy()
		{
			return new VerticalizedOrientedSweepSurface(this);
		}

		/// <summary>
		/// Works in a plane with x along the run and y upward, and builds the height curve for one
		/// profile point. A band of thickness dHeight climbs over the point's arc length, and its
		/// centre curve is a weighted Bézier eased between the end slopes, with straight lead
		/// lines. The curve is offset or rebuilt at dHeightPos and returned with x = 0 at the
		/// band's left edge and y = 0 at that edge's mid-height.
		/// </summary>
		private static PolyCurve2d GetBezierCurve(Angle dElevAng, double dSweepAng, double dCenterRadius,
			double dHeight, bool bStraightCompensationStart, bool bStraightCompensationEnd,
			double dCenterOffset, double dHeightPos, double dWidthPos,
			double dStartFactorPerpHori, double dStartTanLen, double dStartTanWeight,
			double dEndFactorPerpHori, double dEndTanLen, double dEndTanWeight, bool bUseOffsetFromCenter)
		{
			dCenterRadius += dCenterOffset;
			double L = dCenterRadius * Math.PI / 180.0 * dSweepAng; // Arc length
			double Ht = Math.Tan(dElevAng.InRadians) * L;
			// R1 and L1 are the radius and arc length at this width, and the same rise Ht over L1
			// gives the point's own slope f1. Example: radius 50, a 90° sweep and rise 5 give L ≈
			// 78.54 and a centre slope of ≈3.64°; widthPos 2 gives L1 ≈ 81.68 and f1 ≈ 3.50°.
			double R1 = dCenterRadius + dWidthPos;
			R1 -= dCenterOffset; // Get back to original profile. The previous calculation is for actual height pos.
			double L1 = R1 * Math.PI / 180.0 * dSweepAng;
			Angle f1 = Angle.FromRadians(Math.Atan(Ht / L1));
			// For straight
			Angle fStart = (bStraightCompensationStart == false) ? f1 : dElevAng; // straight
			Angle fEnd = (bStraightCompensationEnd == false) ? f1 : dElevAng;

			List<Point3d> pts0 = new List<Point3d>();
			// The second lead-in point, at a run of 0.1·L when the angle vector is unit length,
			// becomes the band's top-left corner ptsO[0].
			pts0.Add(Point3d.Origin + Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians) - new Vector3d(fStart) * dHeight * Math.Tan(fStart.InRadians));
			pts0.Add(pts0[0] + 0.1 * new Vector3d(fStart) * L / Math.Cos(fStart.InRadians) + new Vector3d(fStart) * dHeight * Math.Tan(fStart.InRadians));
			pts0.Add(pts0[1] - Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians));
			pts0.Add(Point3d.Origin);

			List<Point3d> ptsO = new List<Point3d>();
			ptsO.Add(pts0[1]);
			// ptsO holds the band's top-left, top-right, bottom-right and bottom-left corners.
			// Each vertical edge is dHeight/cos(f) tall, the vertical extent of a band dHeight
			// thick across slope f. The edge midpoints are joined by the f1 chord, which has run
			// L1 and rise Ht.
			ptsO.Add(ptsO[0] - Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians) * 0.5 + new Vector3d(f1) * L1 / Math.Cos(f1.InRadians) + Vector3d.Yaxis * dHeight / Math.Cos(fEnd.InRadians) * 0.5);
			ptsO.Add(ptsO[1] - Vector3d.Yaxis * dHeight / Math.Cos(fEnd.InRadians));
			ptsO.Add(ptsO[0] - Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians));

			// hStart and hEnd set how far the Bézier ends are pulled in from the edge midpoints
			// along the end slopes; a factor of 0 puts the ends on the midpoints.
			double hStart = dHeight * Math.Sin(Math.Abs(fStart.InRadians)) * dStartFactorPerpHori;
			double hEnd = dHeight * Math.Sin(Math.Abs(fEnd.InRadians)) * dEndFactorPerpHori;

			Point3d pp0 = ptsO[0] - Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians) * 0.5 + new Vector3d(fStart) * hStart / Math.Cos(fStart.InRadians) * 0.5;
			Point3d pp1 = ptsO[1] - Vector3d.Yaxis * dHeight / Math.Cos(fEnd.InRadians) * 0.5 - new Vector3d(fEnd) * hEnd / Math.Cos(fEnd.InRadians) * 0.5;
			double LBezier = pp0.Distance(pp1); // Use straight distance
			Vector3d startVector = pp1 - pp0;
			Angle startAngle = startVector.AngleOnUnitCircleXY();
			// Handle lengths are half the chord, shortened by the cosine of the angle between each
			// end slope and the chord, then scaled by the config's tangent length; the weights go
			// to the control points.
			double lenBezierStart = LBezier / 2 * Math.Cos(Math.Abs(fStart.InRadians - startAngle.InRadians));
			double lenBezierEnd = LBezier / 2 * Math.Cos(Math.Abs(fEnd.InRadians - startAngle.InRadians));
			Point3d bezP1 = pp0 + new Vector3d(fStart) * lenBezierStart * dStartTanLen;
			Point3d bezP2 = pp1 - new Vector3d(fEnd) * lenBezierEnd * dEndTanLen;
			BezierCurve3d bezierCurve = new BezierCurve3d();
			bezierCurve.P1 = pp0;
			bezierCurve.P2 = pp1;
			bezierCurve.AddControlPoint(bezP1, dStartTanWeight);
			bezierCurve.AddControlPoint(bezP2, dEndTanWeight);

			double h1Start = dHeight * Math.Sin(Math.Abs(fStart.InRadians)) * (1 - dStartFactorPerpHori) * 0.5; // It will expand below center.
			double h1End = dHeight * Math.Sin(Math.Abs(fEnd.InRadians)) * (1 - dEndFactorPerpHori) * 0.5; // It will expand below center.
			// Straight lead lines continue the Bézier along the end slopes. When a side's factor,
			// tangent length and weight are all 0, that line follows f1 instead, with length
			// tan(f1)·dHeight/2. lineStart is reversed so the polycurve runs from start to end.
			Line3d lineStart = new Line3d(bezierCurve.P1, -new Vector3d(fStart), hStart / Math.Cos(fStart.InRadians) + h1Start / Math.Cos(fStart.InRadians));
			if (dStartFactorPerpHori == 0 && dStartTanLen == 0 && dStartTanWeight == 0)
			{
				lineStart = new Line3d(bezierCurve.P1, -new Vector3d(f1), Math.Tan(f1.InRadians) * (dHeight / 2));
			}
			lineStart.Reverse();
			Line3d lineEnd = new Line3d(bezierCurve.P2, new Vector3d(fEnd), hEnd / Math.Cos(fEnd.InRadians) + h1End / Math.Cos(fEnd.InRadians));
			if (dEndFactorPerpHori == 0 && dEndTanLen == 0 && dEndTanWeight == 0)
			{
				lineEnd = new Line3d(bezierCurve.P2, new Vector3d(f1), Math.Tan(f1.InRadians) * (dHeight / 2));
			}
			PolyCurve3d polyCurve = new PolyCurve3d(lineStart);
			polyCurve.AddSegmentLast(bezierCurve);
			polyCurve.AddSegmentLast(lineEnd);

			// The polyline is offset by dHeightPos; if that yields several curves the shortest is
			// kept, and if it yields none the unoffset points are used.
			List<Curve3d> polyCurveFinals = new PolyCurve3d(polyCurve.PointApproximateWithMaxDifference(0.01)).Offset(dHeightPos, Vector3d.Zaxis);
			Comparison<Curve3d> comparison = (c1, c2) => (c1.Length() < c2.Length()) ? -1 : ((c1.Length() > c2.Length()) ? 1 : 0);
			List<Point3d> pts;
			if (polyCurveFinals.Count > 0)
			{
				polyCurveFinals.Sort(comparison);
				pts = polyCurveFinals[0].PointApproximate(1);
			}
			else
			{
				pts = polyCurve.PointApproximateWithMaxDifference(0.01);
			}
			PolyCurve2d offsetProfileCurve = new PolyCurve2d(pts);
			// The extended left and right band edges trim the curve to the band's run.
			Line2d extendStartLine2 = new Line2d(ptsO[0], ptsO[3]);
			extendStartLine2.LineExtend = CurveExend.CurveExtendBoth;
			Line2d extendEndLine2 = new Line2d(ptsO[1], ptsO[2]);
			extendEndLine2.LineExtend = CurveExend.CurveExtendBoth;
			CurveCurveIntersectResult res = offsetProfileCurve.Intersect(extendStartLine2);
			if (res.IntersectPoints.Count > 0)
			{
				offsetProfileCurve.Trim(-res.IntersectPoints[0].Curve1Parameter, 0); // Use negative trim.
				offsetProfileCurve = offsetProfileCurve.TrimCopy() as PolyCurve2d;
			}
			res = offsetProfileCurve.Intersect(extendEndLine2);
			if (res.IntersectPoints.Count > 0)
			{
				offsetProfileCurve.Trim(0, res.IntersectPoints[0].Curve1Parameter - offsetProfileCurve.ParameterRange.End); // Use negative trim.
				offsetProfileCurve = offsetProfileCurve.TrimCopy() as PolyCurve2d;
			}

			if (!bUseOffsetFromCenter) // Just move to dWidthPos
			{
				// This branch replaces the trimmed offset curve with a new Bézier between the band
				// edges, hpos below the top edge, with the end pulls split by hLeftRightRatio.
				// Example: dHeight 1 and dHeightPos 0.25 give hpos 0.25 and ratio 0.25; dHeightPos
				// 0 gives the mid-height, 0.5. A negative elevation flips the ratio.
				double hpos = dHeight / 2 - dHeightPos;
				double hLeftRightRatio = hpos / dHeight;
				if (dElevAng < Angle.Degrees0) hLeftRightRatio = 1 - hLeftRightRatio;

				Point3d retPos1 = ptsO[0] - Vector3d.Yaxis * hpos / Math.Cos(fStart.InRadians) + new Vector3d(fStart) * hStart / Math.Cos(fStart.InRadians) * hLeftRightRatio;
				Point3d retPos2 = ptsO[1] - Vector3d.Yaxis * hpos / Math.Cos(fEnd.InRadians) - new Vector3d(fEnd) * hEnd / Math.Cos(fEnd.InRadians) * (1 - hLeftRightRatio);

				double LBezier1 = retPos1.Distance(retPos2);
				Vector3d startVector1 = retPos2 - retPos1;
				Angle startAngle1 = startVector1.AngleOnUnitCircleXY();
				double lenBezierStart1 = LBezier1 / 2 * Math.Cos(Math.Abs(fStart.InRadians - startAngle1.InRadians));
				double lenBezierEnd1 = LBezier1 / 2 * Math.Cos(Math.Abs(fEnd.InRadians - startAngle1.InRadians));
				Point3d bezP11 = retPos1 + new Vector3d(fStart) * lenBezierStart1 * dStartTanLen;
				Point3d bezP21 = retPos2 - new Vector3d(fEnd) * lenBezierEnd1 * dEndTanLen;
				BezierCurve3d bezierCurve1 = new BezierCurve3d();
				bezierCurve1.P1 = retPos1;
				bezierCurve1.P2 = retPos2;
				bezierCurve1.AddControlPoint(bezP11, dStartTanWeight);
				bezierCurve1.AddControlPoint(bezP21, dEndTanWeight);

				List<Point3d> l = bezierCurve1.PointApproximateWithMaxDifference(0.01);
				Point3d r1 = ptsO[0] - Vector3d.Yaxis * hpos / Math.Cos(fStart.InRadians);
				Point3d r2 = ptsO[1] - Vector3d.Yaxis * hpos / Math.Cos(fEnd.InRadians);
				// The edge points themselves are added so the curve spans the whole run between
				// the edges.
				l.Insert(0, r1);
				l.Add(r2);
				offsetProfileCurve = new PolyCurve2d(l);
			}
			else // Shift in direction of (elevation + 90 deg).
			{
				// Target end points lie on the edges, dHeightPos above mid-height. If an end
				// misses its target by more than 0.01 in plan, the curve is sheared: with the
				// other end moved to x = 0, row 1 becomes (s, 1, 0, 0), adding s·x to y. The fixed
				// end stays put, and the far end shifts by exactly its miss in Y.
				Point3d heightPos1 = ptsO[0] - Vector3d.Yaxis * (dHeight / Math.Cos(fStart.InRadians) * 0.5 - dHeightPos / Math.Cos(fStart.InRadians));
				Point3d heightPos2 = ptsO[1] - Vector3d.Yaxis * (dHeight / Math.Cos(fEnd.InRadians) * 0.5 - dHeightPos / Math.Cos(fEnd.InRadians));
				double distt = heightPos1.DistanceXY(offsetProfileCurve.GetStartPoint());
				if (distt > 0.01)
				{
					Point3d p = offsetProfileCurve.GetStartPoint();
					Point3d p1 = offsetProfileCurve.GetEndPoint();
					offsetProfileCurve.Transform(Matrix3d.Translate(-new Vector3d(p1)));
					Matrix3d m = Matrix3d.Identity();
					m.SetRow(1, -(heightPos1.Y - p.Y) / (offsetProfileCurve.GetEndPoint().X - offsetProfileCurve.GetStartPoint().X), 1, 0, 0);
					offsetProfileCurve.Transform(m);
					offsetProfileCurve.Transform(Matrix3d.Translate(new Vector3d(p1)));
				}
				distt = heightPos2.DistanceXY(offsetProfileCurve.GetEndPoint());
				if (distt > 0.01)
				{
					Point3d p = offsetProfileCurve.GetEndPoint();
					Point3d p1 = offsetProfileCurve.GetStartPoint();
					offsetProfileCurve.Transform(Matrix3d.Translate(-new Vector3d(p1)));
					Matrix3d m = Matrix3d.Identity();
					m.SetRow(1, -(heightPos2.Y - p.Y) / (offsetProfileCurve.GetEndPoint().X - offsetProfileCurve.GetStartPoint().X), 1, 0, 0);
					offsetProfileCurve.Transform(m);
					offsetProfileCurve.Transform(Matrix3d.Translate(new Vector3d(p1)));
				}
			}

			// Moves the curve so it starts at x = 0 and the left edge's mid-height sits at y = 0.
			// This matches the caller's vertical cuts at ratio·arcLength and its subtraction of
			// the grade.
			Point3d pOffset = ptsO[0] - Vector3d.Yaxis * dHeight / Math.Cos(fStart.InRadians) * 0.5;
			offsetProfileCurve.Transform(Matrix3d.Translate(-offsetProfileCurve.GetStartPoint().X, -pOffset.Y, 0));
			return offsetProfileCurve;
		}
	}
}
