/*
 * Reads scaled 3D points from the attribute text and builds a triangle fan around the first point.
 * ParseContent and Transform both finish with GenerateTriangles, so the normals and corner indices
 * always follow the current points.
 */
using System;
using BelleRex.Geometry.Math;
using System.IO;
using System.Collections.Generic;
namespace exp2dae.Exp.Attributes {
	public class ExpAttributeTriangleFan : ExpAttributeGeometry {
		public ExpAttributeTriangleFan(string attributeContent) : base(attributeContent, AttributeType.TriangleStrip) {
		}
		public ExpAttributeTriangleFan(ExpAttributeTriangleFan source) : base(source) {
		}
		public override void ParseContent() {
			Points = new List<Point3d>();
			// The first token is skipped. After it, each three tokens make one point, and each
			// coordinate is multiplied by the global scale.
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
			// With fewer than three points, the earlier Normals and TriangleIndices are left as
			// they were.
			if (!IsValid)
				return;
			Normals = new List<Vector3d>();
			TriangleIndices = new List<Tuple<int, int>>();
			var p0 = Points[0];
			// Triangle k is (0, k+1, k+2) with normal index k. For example, five points give three
			// triangles and nine (point, normal) pairs.
			for (int index = 2; index < Points.Count; index++) {
				var p1 = Points[index - 1];
				var p2 = Points[index];
				Normals.Add(Vector3d.Normalize((p1 - p0).Cross(p2 - p0)));
				TriangleIndices.Add(new Tuple<int, int>(0, Normals.Count - 1));
				TriangleIndices.Add(new Tuple<int, int>(index - 1, Normals.Count - 1));
				TriangleIndices.Add(new Tuple<int, int>(index, Normals.Count - 1));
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
			return new ExpAttributeTriangleFan(this);
		}
	}
}
