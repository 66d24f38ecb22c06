/*
 * Reads scaled 3D points from the attribute text and treats each separate group of three as its
 * own triangle. One normal per triangle is rebuilt after parsing and after each transform.
 */
using System;
using BelleRex.Geometry.Math;
using System.IO;
using System.Collections.Generic;
namespace exp2dae.Exp.Attributes {
	public class ExpAttributeTriangles : ExpAttributeGeometry {
		public ExpAttributeTriangles(string attributeContent) : base(attributeContent, AttributeType.Triangles) {
		}
		public ExpAttributeTriangles(ExpAttributeTriangles source) : base(source) {
		}
		public override void ParseContent() {
			Points = new List<Point3d>();
			// The first token is skipped before the coordinate triples are read.
			using (var reader = new TokenReader(new StringReader(AttributeContent), "=, \t\r\n", _NumFormat)) {
				reader.Next();
				while (reader.Peek() != null) {
					Point3d point = new Point3d();
					try {
						point.X = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
						point.Y = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
						point.Z = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
					}
					catch (System.Exception) {
						throw;
					}
					Points.Add(point);
				}
			}
			GenerateTriangles();
		}
		/// <summary>
		/// The point count must be a positive multiple of three. Seven points fail, so no triangles
		/// are built and any earlier lists remain.
		/// </summary>
		public override bool IsValid { get { return (Points.Count % 3) == 0 && Points.Count > 2; } }

		public void GenerateTriangles() {
			if (!IsValid)
				return;
			Normals = new List<Vector3d>();
			TriangleIndices = new List<Tuple<int, int>>();
			// Steps by three: six points give triangles (0,1,2) and (3,4,5) with normal indices 0
			// and 1.
			for (int i = 0; i + 2 < Points.Count; i += 3) {
				var p0 = Points[i];
				var p1 = Points[i + 1];
				var p2 = Points[i + 2];
				Normals.Add(Vector3d.Normalize((p1 - p0).Cross(p2 - p0)));
				TriangleIndices.Add(new Tuple<int, int>(i, Normals.Count - 1));
				TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
				TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));
			}
		}

		public override void Transform(Matrix3d matrix) {
			// Normals depend on positions, so they are rebuilt only after all points have moved.
			var list = new List<Point3d>();
			foreach (var point in Points) {
				list.Add(matrix * point);
			}
			Points = list;
			GenerateTriangles();
		}

		public override ExpAttribute Copy() {
			return new ExpAttributeTriangles(this);
		}
	}
}
