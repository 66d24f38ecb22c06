/*
 * Reads scaled 3D points from the attribute text and builds a triangle strip, where each run of
 * three consecutive points is one triangle. The triangles are rebuilt after parsing and after each
 * transform.
 */
using System;
using BelleRex.Geometry.Math;
using System.IO;
using System.Collections.Generic;
namespace exp2dae.Exp.Attributes {
	public class ExpAttributeTriangleStrip : ExpAttributeGeometry {
		public ExpAttributeTriangleStrip(string attributeContent) : base(attributeContent, AttributeType.TriangleStrip) {
		}
		public ExpAttributeTriangleStrip(ExpAttributeTriangleStrip source) : base(source) {
		}
		public override void ParseContent() {
			Points = new List<Point3d>();
			// The first token is skipped. The rest are read three at a time as X, Y and Z, each
			// scaled by the global scale.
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
		public override bool IsValid { get { return Points.Count > 2; } }

		public void GenerateTriangles() {
			// With fewer than three points, nothing is rebuilt and the earlier lists remain.
			if (!IsValid)
				return;
			Normals = new List<Vector3d>();
			TriangleIndices = new List<Tuple<int, int>>();
			// A strip of n points yields n minus 2 triangles, so five points give triangles
			// starting at points 0, 1 and 2.
			for (int i = 0; (i + 3) <= Points.Count; i++) {
				var p0 = Points[i];
				var p1 = Points[i + 1];
				var p2 = Points[i + 2];
				if ((i % 2) == 0) {
					Normals.Add(Vector3d.Normalize((p1 - p0).Cross(p2 - p0)));
					TriangleIndices.Add(new Tuple<int, int>(i, Normals.Count - 1));
					TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
					TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));
				}
				else {
					Normals.Add(-Vector3d.Normalize((p1 - p0).Cross(p2 - p0)));
					TriangleIndices.Add(new Tuple<int, int>(i, Normals.Count - 1));
					TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));
					TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
				}
			}
		}

		public override void Transform(Matrix3d matrix) {
			var list = new List<Point3d>();
			foreach (var point in Points) {
				list.Add(matrix * point);
			}
			Points = list;
			GenerateTriangles();
		}

		public override ExpAttribute Copy() {
			return new ExpAttributeTriangleStrip(this);
		}
	}
}
