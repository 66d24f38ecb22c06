/*
 * Holds a 4x4 double matrix in mat[row, column] that acts on column vectors: translation sits in
 * column 3, and multiplying a point takes each row's dot product with (x, y, z, 1), then divides
 * by the fourth row's result. Make* methods overwrite the receiver in place, and the static
 * factory of the same name creates a zero-filled matrix and calls the Make* method, so callers
 * choose between mutating and allocating forms. Rotations are built from axes, angles,
 * quaternions, vector pairs or three basis vectors, and can be read back as a quaternion or as
 * Euler angle triples. Projection builders use the glOrtho/glFrustum layouts, and each has a Get*
 * method that recovers its parameters. Inversion uses Gauss-Jordan elimination in general and a
 * cofactor path when the bottom row is exactly 0,0,0,1.
 */
using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>Implementation class for Matrix3d</summary>
	[Serializable]
	public class Matrix3d : ICloneable
	{
		/// <summary>
		/// Element storage indexed [row, column]. Each instance owns its own array, and a new
		/// Matrix3d starts all zero, not identity, so every factory below must fill every element
		/// it relies on.
		/// </summary>
		private double[,] mat = new double[4, 4];
		#region ctor.
		/// <summary>
		/// Leaves all sixteen elements zero; call MakeIdentity or a Make* method before using the
		/// result as a transform.
		/// </summary>
		public Matrix3d() { }
		/// <summary>
		/// Arguments come in reading order: mRC is row R, column C, so m03, m13 and m23 form the
		/// translation column.
		/// </summary>
		public Matrix3d
			(
			double m00, double m01, double m02, double m03,
			double m10, double m11, double m12, double m13,
			double m20, double m21, double m22, double m23,
			double m30, double m31, double m32, double m33
			)
		{
			SetRow(0, m00, m01, m02, m03);
			SetRow(1, m10, m11, m12, m13);
			SetRow(2, m20, m21, m22, m23);
			SetRow(3, m30, m31, m32, m33);
		}
		/// <summary>
		/// Selects how a flat 16-element array maps onto the matrix: RowMajor reads consecutive
		/// groups of four as rows, ColumnMajor reads them as columns.
		/// </summary>
		public enum RowColumnOrder { ColumnMajor, RowMajor };
		/// <summary>
		/// An array shorter than 16 is ignored and the matrix stays all zero; elements past index
		/// 15 are never read. values must not be null, because GetLength is called on it.
		/// </summary>
		public Matrix3d(double[] values, RowColumnOrder order)
		{
			if (values.GetLength(0) >= 16)
			{
				if (order == RowColumnOrder.RowMajor)
				{
					for (int i = 0; i < 4; i++)
					{
						// j is the start of the i-th group of four; for example, i = 2 copies
						// values[8..11] into row 2.
						int j = i * 4;
						this.mat[i, 0] = values[j + 0];
						this.mat[i, 1] = values[j + 1];
						this.mat[i, 2] = values[j + 2];
						this.mat[i, 3] = values[j + 3];
					}
				}
				else
				{
					for (int i = 0; i < 4; i++)
					{
						// In ColumnMajor order the same group of four fills column i, so
						// values[12..14] land in mat[0..2, 3], the translation column.
						int j = i * 4;
						this.mat[0, i] = values[j + 0];
						this.mat[1, i] = values[j + 1];
						this.mat[2, i] = values[j + 2];
						this.mat[3, i] = values[j + 3];
					}
				}
			}
		}
		/// <summary>
		/// Copies element by element, so later changes to either matrix do not affect the other. A
		/// null source leaves this matrix all zero instead of throwing.
		/// </summary>
		public Matrix3d(Matrix3d m)
		{
			if (m == null) return;
			SetRow(0, m.mat[0, 0], m.mat[0, 1], m.mat[0, 2], m.mat[0, 3]);
			SetRow(1, m.mat[1, 0], m.mat[1, 1], m.mat[1, 2], m.mat[1, 3]);
			SetRow(2, m.mat[2, 0], m.mat[2, 1], m.mat[2, 2], m.mat[2, 3]);
			SetRow(3, m.mat[3, 0], m.mat[3, 1], m.mat[3, 2], m.mat[3, 3]);
		}
		/// <summary>
		/// MakeRotate sets identity first, so the fourth row and column come out as 0,0,0,1 and
		/// only the 3x3 block carries the quaternion's rotation.
		/// </summary>
		public Matrix3d(Quaternion q)
		{
			MakeRotate(q);
		}
		#endregion
		#region 標準のアクセサ
		/// <summary>
		/// this[r,c]; r：行番号（row）0〜3。c：列番号（col）0〜3。４行４列のため4x4行列となる。
		/// </summary>
		/// <param name="r"></param>
		/// <param name="c"></param>
		/// <returns></returns>
		public double this[int r, int c]
		{
			// No range check beyond the array's own: r or c outside 0..3 throws
			// IndexOutOfRangeException.
			get { return this.mat[r, c]; }
			set { this.mat[r, c] = value; }
		}
		/// <param name="m00"></param>
		/// <param name="m01"></param>
		/// <param name="m02"></param>
		/// <param name="m03"></param>
		/// <param name="m10"></param>
		/// <param name="m11"></param>
		/// <param name="m12"></param>
		/// <param name="m13"></param>
		/// <param name="m20"></param>
		/// <param name="m21"></param>
		/// <param name="m22"></param>
		/// <param name="m23"></param>
		/// <param name="m30"></param>
		/// <param name="m31"></param>
		/// <param name="m32"></param>
		/// <param name="m33"></param>
		public void Set
			(
			double m00, double m01, double m02, double m03,
			double m10, double m11, double m12, double m13,
			double m20, double m21, double m22, double m23,
			double m30, double m31, double m32, double m33
			)
		{
			SetRow(0, m00, m01, m02, m03);
			SetRow(1, m10, m11, m12, m13);
			SetRow(2, m20, m21, m22, m23);
			SetRow(3, m30, m31, m32, m33);
		}
		/// <summary>
		/// Same layout rules as the array constructor, except that an array under 16 elements
		/// leaves the current contents unchanged rather than zero.
		/// </summary>
		public void Set(double[] values, RowColumnOrder order)
		{
			if (values.GetLength(0) >= 16)
			{
				if (order == RowColumnOrder.RowMajor)
				{
					for (int i = 0; i < 4; i++)
					{
						int j = i * 4;
						this.mat[i, 0] = values[j + 0];
						this.mat[i, 1] = values[j + 1];
						this.mat[i, 2] = values[j + 2];
						this.mat[i, 3] = values[j + 3];
					}
				}
				else
				{
					for (int i = 0; i < 4; i++)
					{
						int j = i * 4;
						this.mat[0, i] = values[j + 0];
						this.mat[1, i] = values[j + 1];
						this.mat[2, i] = values[j + 2];
						this.mat[3, i] = values[j + 3];
					}
				}
			}
		}
		/// <summary>
		/// Mirror image of Set(values, order): calling Get(order) and then Set(values, order) with
		/// the same order reproduces the matrix.
		/// </summary>
		public double[] Get(RowColumnOrder order)
		{
			double[] Values = new double[16];
			if (order == RowColumnOrder.RowMajor)
			{
				for (int i = 0; i < 4; i++)
				{
					int j = i * 4;
					Values[j + 0] = this.mat[i, 0];
					Values[j + 1] = this.mat[i, 1];
					Values[j + 2] = this.mat[i, 2];
					Values[j + 3] = this.mat[i, 3];
				}
			}
			else
			{
				// ColumnMajor output lists column 0 first, so the translation appears at indices
				// 12, 13 and 14.
				for (int i = 0; i < 4; i++)
				{
					int j = i * 4;
					Values[j + 0] = this.mat[0, i];
					Values[j + 1] = this.mat[1, i];
					Values[j + 2] = this.mat[2, i];
					Values[j + 3] = this.mat[3, i];
				}
			}
			return Values;
		}
		/// <param name="m"></param>
		public void Set(Matrix3d m)
		{
			// Unlike the copy constructor, this overload reads m.mat directly, so a null argument
			// throws instead of being skipped.
			SetRow(0, m.mat[0, 0], m.mat[0, 1], m.mat[0, 2], m.mat[0, 3]);
			SetRow(1, m.mat[1, 0], m.mat[1, 1], m.mat[1, 2], m.mat[1, 3]);
			SetRow(2, m.mat[2, 0], m.mat[2, 1], m.mat[2, 2], m.mat[2, 3]);
			SetRow(3, m.mat[3, 0], m.mat[3, 1], m.mat[3, 2], m.mat[3, 3]);
		}
		/// <summary>Set row elements.</summary>
		/// <param name="row"></param>
		/// <param name="a0"></param>
		/// <param name="a1"></param>
		/// <param name="a2"></param>
		/// <param name="a3"></param>
		public void SetRow(int row, double a0, double a1, double a2, double a3)
		{
			// row must be 0..3. All four columns are written, so filling a whole matrix takes one
			// call per row, as MakeIdentity and the other builders do.
			mat[row, 0] = a0;
			mat[row, 1] = a1;
			mat[row, 2] = a2;
			mat[row, 3] = a3;
		}
		/// <param name="row"></param>
		/// <param name="a"></param>
		public void SetRow(int row, Vector4d a)
		{
			mat[row, 0] = a.X;
			mat[row, 1] = a.Y;
			mat[row, 2] = a.Z;
			mat[row, 3] = a.W;
		}
		/// <param name="row"></param>
		/// <param name="a"></param>
		public void SetRow(int row, Vector3d a)
		{
			// The Vector3d overload writes columns 0..2 only and leaves column 3 of that row (the
			// translation entry for rows 0..2) untouched.
			mat[row, 0] = a.X;
			mat[row, 1] = a.Y;
			mat[row, 2] = a.Z;
		}
		/// <param name="row"></param>
		/// <returns></returns>
		public Vector4d GetRow(int row)
		{
			// Returns a new vector built from the four values, so editing it does not write back
			// into the matrix.
			Vector4d ret = new Vector4d
				(
				mat[row, 0],
				mat[row, 1],
				mat[row, 2],
				mat[row, 3]
				);
			return ret;
		}
		/// <param name="col"></param>
		/// <param name="a0"></param>
		/// <param name="a1"></param>
		/// <param name="a2"></param>
		/// <param name="a3"></param>
		public void SetColumn(int col, double a0, double a1, double a2, double a3)
		{
			// Column counterpart of SetRow; for example, SetColumn(3, tx, ty, tz, 1) sets the
			// translation together with a unit w.
			mat[0, col] = a0;
			mat[1, col] = a1;
			mat[2, col] = a2;
			mat[3, col] = a3;
		}
		/// <param name="col"></param>
		/// <param name="a"></param>
		public void SetColumn(int col, Vector4d a)
		{
			mat[0, col] = a.X;
			mat[1, col] = a.Y;
			mat[2, col] = a.Z;
			mat[3, col] = a.W;
		}
		/// <param name="col"></param>
		/// <param name="a"></param>
		public void SetColumn(int col, Vector3d a)
		{
			// Writes rows 0..2 only, so mat[3, col] keeps its previous value; SetColumn(3, v)
			// therefore sets a translation without touching mat[3,3].
			mat[0, col] = a.X;
			mat[1, col] = a.Y;
			mat[2, col] = a.Z;
		}
		/// <param name="col"></param>
		/// <returns></returns>
		public Vector4d GetColumn(int col)
		{
			Vector4d ret = new Vector4d
				(
				mat[0, col],
				mat[1, col],
				mat[2, col],
				mat[3, col]
				);
			return ret;
		}
		/// <param name="tx"></param>
		/// <param name="ty"></param>
		/// <param name="tz"></param>
		public void SetTranslate(double tx, double ty, double tz)
		{
			// Only the translation column changes; the 3x3 block and the bottom row keep their
			// values, unlike MakeTranslate, which rebuilds the whole matrix.
			mat[0, 3] = tx;
			mat[1, 3] = ty;
			mat[2, 3] = tz;
		}
		/// <param name="v"></param>
		public void SetTranslate(Vector3d v)
		{
			SetTranslate(v.X, v.Y, v.Z);
		}
		/// <returns></returns>
		public Vector3d GetTranslate()
		{
			// Reads column 3 back from where SetTranslate and MakeTranslate store it.
			Vector3d ret = new Vector3d(mat[0, 3], mat[1, 3], mat[2, 3]);
			return ret;
		}
		public void MakeIdentity()
		{
			// Overwrites every element, so it also clears any projection row or translation left
			// from earlier use.
			SetRow(0, 1, 0, 0, 0);
			SetRow(1, 0, 1, 0, 0);
			SetRow(2, 0, 0, 1, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <returns></returns>
		public static Matrix3d Identity()
		{
			// new Matrix3d() is all zero, hence the explicit MakeIdentity.
			Matrix3d ret = new Matrix3d();
			ret.MakeIdentity();
			return ret;
		}
		/// <param name="v"></param>
		public void MakeScale(Vector3d v)
		{
			MakeScale(v.X, v.Y, v.Z);
		}
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="sz"></param>
		public void MakeScale(double sx, double sy, double sz)
		{
			// Scale factors go on the diagonal, and the translation column is reset to zero, so
			// any earlier translation is lost.
			SetRow(0, sx, 0, 0, 0);
			SetRow(1, 0, sy, 0, 0);
			SetRow(2, 0, 0, sz, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="uniformScale"></param>
		public void MakeScale(double uniformScale)
		{
			SetRow(0, uniformScale, 0, 0, 0);
			SetRow(1, 0, uniformScale, 0, 0);
			SetRow(2, 0, 0, uniformScale, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <returns></returns>
		public Vector3d GetScale()
		{
			// Each scale is the length of one row of the 3x3 block: after MakeScale(2, 3, 4) the
			// rows are (2,0,0), (0,3,0) and (0,0,4), giving (2, 3, 4). Lengths are never negative,
			// so a mirrored axis reports a positive scale.
			Vector3d v0 = new Vector3d(mat[0, 0], mat[0, 1], mat[0, 2]);
			Vector3d v1 = new Vector3d(mat[1, 0], mat[1, 1], mat[1, 2]);
			Vector3d v2 = new Vector3d(mat[2, 0], mat[2, 1], mat[2, 2]);
			return new Vector3d(v0.Length(), v1.Length(), v2.Length());
		}
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="sz"></param>
		/// <returns></returns>
		public static Matrix3d Scale(double sx, double sy, double sz)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeScale(sx, sy, sz);
			return ret;
		}
		/// <param name="v"></param>
		/// <returns></returns>
		public static Matrix3d Scale(Vector3d v)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeScale(v.X, v.Y, v.Z);
			return ret;
		}
		/// <param name="uniformScale"></param>
		/// <returns></returns>
		public static Matrix3d Scale(double uniformScale)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeScale(uniformScale);
			return ret;
		}
		/// <param name="v"></param>
		public void MakeTranslate(Vector3d v)
		{
			MakeTranslate(v.X, v.Y, v.Z);
		}
		/// <param name="tx"></param>
		/// <param name="ty"></param>
		/// <param name="tz"></param>
		public void MakeTranslate(double tx, double ty, double tz)
		{
			// Identity 3x3 block with (tx, ty, tz) in column 3, so a point (x, y, z) maps to
			// (x+tx, y+ty, z+tz) while directions are unaffected.
			SetRow(0, 1, 0, 0, tx);
			SetRow(1, 0, 1, 0, ty);
			SetRow(2, 0, 0, 1, tz);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="tx"></param>
		/// <param name="ty"></param>
		/// <param name="tz"></param>
		/// <returns></returns>
		public static Matrix3d Translate(double tx, double ty, double tz = 0)
		{
			// tz defaults to 0, so Translate(tx, ty) gives a shift within the XY plane.
			Matrix3d ret = new Matrix3d();
			ret.MakeTranslate(tx, ty, tz);
			return ret;
		}
		/// <param name="v"></param>
		/// <returns></returns>
		public static Matrix3d Translate(Vector3d v)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeTranslate(v.X, v.Y, v.Z);
			return ret;
		}
		/// <param name="q"></param>
		public void SetRotate(Quaternion q)
		{
			// len is the squared length. A quaternion that is neither unit nor zero is first
			// divided by its length; for example, (0,0,0,2) with LengthSq 4 becomes (0,0,0,1). A
			// zero quaternion passes through unchanged and yields an identity 3x3 block.
			double len = q.LengthSq();
			if (len != 1 && len != 0) q /= System.Math.Sqrt(len);
			// Doubled products are computed once: X2 = 2x, XX2 = 2x², WZ2 = 2wz and so on, as the
			// unit-quaternion rotation matrix needs them.
			double X2, Y2, Z2, XX2, XY2, XZ2, YY2, YZ2, ZZ2, WX2, WY2, WZ2;
			X2 = q.X + q.X;
			Y2 = q.Y + q.Y;
			Z2 = q.Z + q.Z;
			XX2 = q.X * X2;
			XY2 = q.X * Y2;
			XZ2 = q.X * Z2;
			YY2 = q.Y * Y2;
			YZ2 = q.Y * Z2;
			ZZ2 = q.Z * Z2;
			WX2 = q.W * X2;
			WY2 = q.W * Y2;
			WZ2 = q.W * Z2;
			// Only the upper-left 3x3 block is written; translation and the bottom row keep their
			// old values, which is why both MakeRotate overloads set identity first. For q = (0,
			// 0, sin 45°, cos 45°), a 90° turn about Z, mat[1,0] = 2wz = 1 and mat[0,1] = -1, so
			// (1,0,0) maps to (0,1,0).
			mat[0, 0] = 1.0 - (YY2 + ZZ2);
			mat[1, 0] = XY2 + WZ2;
			mat[2, 0] = XZ2 - WY2;
			mat[0, 1] = XY2 - WZ2;
			mat[1, 1] = 1.0 - (XX2 + ZZ2);
			mat[2, 1] = YZ2 + WX2;
			mat[0, 2] = XZ2 + WY2;
			mat[1, 2] = YZ2 - WX2;
			mat[2, 2] = 1.0 - (XX2 + YY2);
		}
		/// <returns></returns>
		public Quaternion GetRotate()
		{
			double x, y, z, w;
			// Reads a quaternion from the 3x3 block, treated as a pure rotation. A positive trace
			// is solved through w; otherwise the branch follows the largest diagonal element,
			// which keeps the square root argument and the divisor s well away from zero.
			double trace = mat[0, 0] + mat[1, 1] + mat[2, 2];
			if (trace > 0)
			{
				// Identity example: trace 3 gives s = 0.5 / 2 = 0.25, w = 0.25 / 0.25 = 1 and x =
				// y = z = 0.
				double s = 0.5 / System.Math.Sqrt(trace + 1.0);
				w = 0.25 / s;
				x = (mat[2, 1] - mat[1, 2]) * s;
				y = (mat[0, 2] - mat[2, 0]) * s;
				z = (mat[1, 0] - mat[0, 1]) * s;
			}
			else if ((mat[0, 0] > mat[1, 1]) && (mat[0, 0] > mat[2, 2]))
			{
				// Case where x is the largest component: a 180° turn about X has diagonal (1, -1,
				// -1) and trace -1, so s = 2·√4 = 4, x = 1, and w = y = z = 0.
				double s = 2.0 * System.Math.Sqrt(1.0 + mat[0, 0] - mat[1, 1] - mat[2, 2]);
				w = (mat[2, 1] - mat[1, 2]) / s;
				x = 0.25 * s;
				y = (mat[0, 1] + mat[1, 0]) / s;
				z = (mat[0, 2] + mat[2, 0]) / s;
			}
			else if (mat[1, 1] > mat[2, 2])
			{
				double s = 2.0 * System.Math.Sqrt(1.0 + mat[1, 1] - mat[0, 0] - mat[2, 2]);
				w = (mat[0, 2] - mat[2, 0]) / s;
				x = (mat[0, 1] + mat[1, 0]) / s;
				y = 0.25 * s;
				z = (mat[1, 2] + mat[2, 1]) / s;
			}
			else
			{
				double s = 2.0 * System.Math.Sqrt(1.0 + mat[2, 2] - mat[0, 0] - mat[1, 1]);
				w = (mat[1, 0] - mat[0, 1]) / s;
				x = (mat[0, 2] + mat[2, 0]) / s;
				y = (mat[1, 2] + mat[2, 1]) / s;
				z = 0.25 * s;
			}
			// q and -q give the same rotation; the branch taken decides which of the two comes
			// back (w is positive in the trace branch, and the largest of x, y, z is positive in
			// the others).
			return new Quaternion(x, y, z, w);
		}
		/// <param name="angle"></param>
		public void MakeRotateX(Angle angle)
		{
			// Right-handed rotation of column vectors about X, with the angle converted by
			// InRadians. At 90°, c = 0 and s = 1, so (0,1,0) maps to (0,0,1).
			double a = angle.InRadians;
			double c = System.Math.Cos(a);
			double s = System.Math.Sin(a);
			SetRow(0, 1, 0, 0, 0);
			SetRow(1, 0, c, -s, 0);
			SetRow(2, 0, s, c, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="angle"></param>
		/// <returns></returns>
		public static Matrix3d RotateX(Angle angle)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotateX(angle);
			return ret;
		}
		/// <param name="angle"></param>
		public void MakeRotateY(Angle angle)
		{
			double a = angle.InRadians;
			double c = System.Math.Cos(a);
			double s = System.Math.Sin(a);
			// The sign pattern puts +s at [0,2] and -s at [2,0], so a 90° turn maps (0,0,1) to
			// (1,0,0).
			SetRow(0, c, 0, s, 0);
			SetRow(1, 0, 1, 0, 0);
			SetRow(2, -s, 0, c, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="angle"></param>
		/// <returns></returns>
		public static Matrix3d RotateY(Angle angle)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotateY(angle);
			return ret;
		}
		/// <param name="angle"></param>
		public void MakeRotateZ(Angle angle)
		{
			double a = angle.InRadians;
			double c = System.Math.Cos(a);
			double s = System.Math.Sin(a);
			// At 90°, column 0 becomes (0,1,0), so (1,0,0) maps to (0,1,0).
			SetRow(0, c, -s, 0, 0);
			SetRow(1, s, c, 0, 0);
			SetRow(2, 0, 0, 1, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="angle"></param>
		/// <returns></returns>
		public static Matrix3d RotateZ(Angle angle)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotateZ(angle);
			return ret;
		}
		/// <summary>
		/// Creates rotation of angle "a" about "axis"
		/// </summary>
		/// <param name="axis"></param>
		/// <param name="angle"></param>
		public void MakeRotate(Vector3d axis, Angle angle)
		{
			// axis is normalized before use, so any nonzero length gives the same rotation. The
			// rows are the axis-angle rotation formula in matrix form, with t = 1 - cos.
			axis.Normalize();
			double a = angle.InRadians;
			double c = System.Math.Cos(a);
			double s = System.Math.Sin(a);
			double t = 1.0 - c;
			double x = axis.X;
			double y = axis.Y;
			double z = axis.Z;
			// Check: axis (0,0,1) gives x = y = 0 and z = 1, and the rows reduce to those of
			// MakeRotateZ, including c + t = 1 at [2,2].
			SetRow(0, c + x * x * t, x * y * t - z * s, x * z * t + y * s, 0.0);
			SetRow(1, x * y * t + z * s, c + y * y * t, y * z * t - x * s, 0.0);
			SetRow(2, x * z * t - y * s, y * z * t + x * s, c + z * z * t, 0.0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="axis"></param>
		/// <param name="angle"></param>
		/// <returns></returns>
		public static Matrix3d Rotate(Vector3d axis, Angle angle)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotate(axis, angle);
			return ret;
		}
		/// <summary>
		/// 2つの方向ベクトル間の回転
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		public void MakeRotate(Vector3d from, Vector3d to)
		{
			// MakeIdentity clears the translation column and bottom row, which SetRotate does not
			// touch; the rotation taking from to to comes from Quaternion.MakeRotate.
			MakeIdentity();
			Quaternion quat = default(Quaternion);
			quat.MakeRotate(from, to);
			SetRotate(quat);
		}
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static Matrix3d Rotate(Vector3d from, Vector3d to)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotate(from, to);
			return ret;
		}
		/// <summary>
		/// 2つの方向ベクトル間の回転（から、へ）
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="fromUp"></param>
		/// <param name="toUp"></param>
		/// <returns></returns>
		public static Matrix3d Rotate(Vector3d from, Vector3d to, Vector3d fromUp, Vector3d toUp)
		{
			// Works in two stages: ret turns from onto to, then a twist about to matches the up
			// vectors. If from is parallel to fromUp, the up vector gives no twist to measure, and
			// ret is returned alone.
			Matrix3d ret = new Matrix3d();
			ret.MakeRotate(from, to);

			if (from.IsParallel(fromUp))
			{
				return ret;
			}

			// Each up vector is passed through Plane.Project with a plane built from its own
			// forward direction and the origin, so only the part that can be turned about that
			// direction is compared.
			Plane fromPlane = new Plane(from, new Point3d());
			Vector3d t0 = fromPlane.Project(fromUp);
			Plane toPlane = new Plane(to, new Point3d());
			Vector3d t1 = toPlane.Project(toUp);

			// ret carries t0 into the target frame, so t0 and t1 can be compared around the to
			// axis.
			t0 = ret * t0;

			Matrix3d postRotate = new Matrix3d();
			// When (t0 × t1)·to is negative, the angle is negated, so the twist about to turns t0
			// toward t1 in the right direction.
			Angle angleFinal = t0.Angle(t1);
			if ((t0.Cross(t1).Dot(to)) < 0) { angleFinal = -angleFinal; }

			postRotate.MakeRotate(to, angleFinal);
			// postRotate * ret applies ret first and the twist second, because vectors are
			// multiplied on the right.
			return postRotate * ret;
		}
		/// <summary>
		/// クォータニオンから回転行列へ
		/// </summary>
		/// <param name="quat"></param>
		public void MakeRotate(Quaternion quat)
		{
			// Identity first, because SetRotate leaves the translation column and bottom row as
			// they were.
			MakeIdentity();
			SetRotate(quat);
		}
		/// <param name="quat"></param>
		/// <returns></returns>
		public static Matrix3d Rotate(Quaternion quat)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotate(quat);
			return ret;
		}
		/// <summary>
		/// ３方向ベクトルから回転行列へ
		/// </summary>
		/// <param name="xaxis"></param>
		/// <param name="yaxis"></param>
		/// <param name="zaxis"></param>
		public void MakeRotate(Vector3d xaxis, Vector3d yaxis, Vector3d zaxis)
		{
			// The three vectors become the columns of the 3x3 block, so the matrix maps (1,0,0) to
			// xaxis, (0,1,0) to yaxis and (0,0,1) to zaxis. No normalization or orthogonality
			// check is done.
			SetRow(0, xaxis.X, yaxis.X, zaxis.X, 0);
			SetRow(1, xaxis.Y, yaxis.Y, zaxis.Y, 0);
			SetRow(2, xaxis.Z, yaxis.Z, zaxis.Z, 0);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="xaxis"></param>
		/// <param name="yaxis"></param>
		/// <param name="zaxis"></param>
		/// <returns></returns>
		public static Matrix3d Rotate(Vector3d xaxis, Vector3d yaxis, Vector3d zaxis)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeRotate(xaxis, yaxis, zaxis);
			return ret;
		}
		/// <param name="firstAxisRotation">第1回転軸</param>
		/// <param name="secondAxisRotation">第2回転軸</param>
		/// <param name="thirdAxisRotation">第3回転軸</param>
		/// <param name="firstAxisAlign">第1合わせ方向</param>
		/// <param name="secondAxisAlign">第2合わせ方向</param>
		/// <param name="thirdAxisAlign">第3合わせ方向</param>
		/// <param name="firstAngle">回転角</param>
		/// <param name="secondAngle">回転角</param>
		/// <param name="thirdAngle">回転角</param>
		public static void RotateDecomposition(
				Vector3d firstAxisRotation,
				Vector3d secondAxisRotation,
				Vector3d thirdAxisRotation,
				Vector3d firstAxisAlign,
				Vector3d secondAxisAlign,
				Vector3d thirdAxisAlign,
				out Angle firstAngle,
				out Angle secondAngle,
				out Angle thirdAngle)
		{
			// Forwards with minimizeAngles = false, so the shifts of the angles toward the ±180°
			// range in the main overload are skipped.
			RotateDecomposition
			(
			firstAxisRotation, secondAxisRotation, thirdAxisRotation,
			firstAxisAlign, secondAxisAlign, thirdAxisAlign,
			out firstAngle,
			out secondAngle,
			out thirdAngle,
			false
			);
		}
		/// <summary>
		/// Solves the three angles one after another. Each step measures an angle between two
		/// vectors, replaces a with 360° - a when their cross product points against the axis being
		/// turned about, and rotates the axes by the result before the next step. Whether
		/// secondAxisAlign or firstAxisAlign is zero selects which alignment vector drives the
		/// first and third angles.
		/// </summary>
		public static void RotateDecomposition(
				Vector3d firstAxisRotation,
				Vector3d secondAxisRotation,
				Vector3d thirdAxisRotation,
				Vector3d firstAxisAlign,
				Vector3d secondAxisAlign,
				Vector3d thirdAxisAlign,
				out Angle firstAngle,
				out Angle secondAngle,
				out Angle thirdAngle,
				bool minimizeAngles)
		{
			// Zero defaults are what the caller gets for any angle whose branch finds no usable
			// vector, for example when both firstAxisAlign and secondAxisAlign are zero.
			firstAngle = Angle.Degrees0;
			secondAngle = Angle.Degrees0;
			thirdAngle = Angle.Degrees0;

			// All six inputs are normalized, so the angle and cross-product tests below compare
			// directions only.
			firstAxisRotation.Normalize();
			secondAxisRotation.Normalize();
			thirdAxisRotation.Normalize();
			firstAxisAlign.Normalize();
			secondAxisAlign.Normalize();
			thirdAxisAlign.Normalize();

			//first angle
			Vector3d rotatedFirstAxisAlign = thirdAxisAlign.Cross(firstAxisRotation);
			// rotatedFirstAxisAlign = thirdAxisAlign × firstAxisRotation is perpendicular to both,
			// and the first angle is measured from secondAxisRotation to it. When it is near zero,
			// thirdAxisAlign is parallel to the first axis, and the other alignment vectors are
			// used instead.
			if (rotatedFirstAxisAlign.AreClose(Vector3d.Zero))
			{
				if (!secondAxisAlign.IsEqual(Vector3d.Zero))
				{
					// secondAxisAlign projected with a plane built from the first axis and the
					// origin becomes the target direction for secondAxisRotation.
					Plane plane = new Plane(firstAxisRotation, new Point3d());
					Vector3d newSecondVec = plane.Project(secondAxisAlign);
					firstAngle = secondAxisRotation.Angle(newSecondVec);

					if (!secondAxisRotation.Cross(newSecondVec).AreClose(Vector3d.Zero))
					{
						Vector3d crossVec = secondAxisRotation.Cross(newSecondVec);
						if (crossVec.Dot(firstAxisRotation) < 0)
						{
							// Turns the angle into a full-circle value when the cross product
							// points against firstAxisRotation; for example, 90° becomes 270°.
							firstAngle = Angle.Degrees360 - firstAngle;
						}
					}

				}
				else if (!firstAxisAlign.IsEqual(Vector3d.Zero))
				{
					Plane plane = new Plane(firstAxisRotation, new Point3d());
					Vector3d newFirstVec = plane.Project(firstAxisAlign);
					// With only firstAxisAlign available, the reference is firstAxisRotation ×
					// secondAxisRotation, a direction perpendicular to both axes, and it is
					// compared with the projected firstAxisAlign.
					Vector3d firstSecCross = firstAxisRotation.Cross(secondAxisRotation);
					firstAngle = firstSecCross.Angle(newFirstVec);

					if (!firstSecCross.Cross(newFirstVec).AreClose(Vector3d.Zero))
					{
						Vector3d crossVec = firstSecCross.Cross(newFirstVec);
						if (crossVec.Dot(firstAxisRotation) < 0)
						{
							firstAngle = Angle.Degrees360 - firstAngle;
						}
					}
				}
			}
			else
			{
				firstAngle = secondAxisRotation.Angle(rotatedFirstAxisAlign);

				// Parallel or opposite vectors (0° or 180°) have no cross-product direction, so
				// the angle is kept as measured.
				if (secondAxisRotation.Cross(rotatedFirstAxisAlign).AreClose(Vector3d.Zero))
				{
					//no need to do anything   
				}
				else
				{
					Vector3d crossVec = secondAxisRotation.Cross(rotatedFirstAxisAlign);
					if (crossVec.Dot(firstAxisRotation) < 0)
					{
						firstAngle = Angle.Degrees360 - firstAngle;
					}
				}

				// Angles strictly between 90° and 270° are reduced by 180°, for example 200° to
				// 20°, which picks the opposite perpendicular direction and keeps the turn small.
				if (minimizeAngles && firstAngle > Angle.Degrees90 && firstAngle < Angle.Degrees270)
				{
					firstAngle = firstAngle - Angle.Degrees180;
				}
				if (!secondAxisAlign.IsEqual(Vector3d.Zero))
				{
					// Checks the chosen angle against secondAxisAlign: if the rotated second axis
					// ends up parallel to it but pointing the other way, the angle is shifted by
					// 180°.
					Matrix3d tempMatrix = Rotate(firstAxisRotation, firstAngle);
					Vector3d firstRotatedSecondAxis = tempMatrix * secondAxisRotation;
					if (firstRotatedSecondAxis.IsParallel(secondAxisAlign) &&
						firstRotatedSecondAxis.Dot(secondAxisAlign) < 0)
					{
						firstAngle = firstAngle - Angle.Degrees180;
					}
				}
			}

			// With minimizeAngles set, anything above 180° is moved down by 360°; for example,
			// 270° becomes -90°.
			if (minimizeAngles && firstAngle > Angle.Degrees180)
			{
				firstAngle = firstAngle - Angle.Degrees360;
			}

			// The first rotation is applied to the other two axes, so secondAngle is measured
			// about the already rotated second axis.
			Matrix3d firstRotation = Rotate(firstAxisRotation, firstAngle);
			Vector3d firstRotSecAxis = firstRotation * secondAxisRotation;
			Vector3d firstRotThirAxis = firstRotation * thirdAxisRotation;

			//second angle
			secondAngle = firstRotThirAxis.Angle(thirdAxisAlign);
			// secondAngle brings the rotated third axis onto thirdAxisAlign; its direction is
			// taken from the cross product checked against the rotated second axis, the axis it
			// turns about.
			if (!firstRotThirAxis.Cross(thirdAxisAlign).AreClose(Vector3d.Zero))
			{
				Vector3d crossVec = firstRotThirAxis.Cross(thirdAxisAlign);
				if (crossVec.Dot(firstRotSecAxis) < 0)
				{
					secondAngle = Angle.Degrees360 - secondAngle;
				}
			}

			// Same reduction above 180° as for the first angle.
			if (minimizeAngles && secondAngle > Angle.Degrees180)
			{
				secondAngle = secondAngle - Angle.Degrees360;
			}

			//third angle
			if (!firstAxisAlign.IsEqual(Vector3d.Zero))
			{
				// preMatrix turns about the original secondAxisRotation and is applied before
				// firstRotation, which equals turning about the already rotated second axis. The
				// third angle then turns the rotated first axis toward firstAxisAlign projected
				// with a plane built from the rotated third axis.
				Matrix3d preMatrix = Rotate(secondAxisRotation, secondAngle);
				Vector3d firstRotFirAxis = firstRotation * preMatrix * firstAxisRotation;
				Vector3d firstRotThirAxis2 = firstRotation * preMatrix * thirdAxisRotation;

				Plane plane = new Plane(firstRotThirAxis2, new Point3d());
				Vector3d newFirstRotFirAxis = plane.Project(firstAxisAlign);
				// If firstAxisAlign is parallel to the rotated third axis, its projection vanishes
				// and thirdAngle stays 0.
				if (!newFirstRotFirAxis.AreClose(Vector3d.Zero))
				{
					newFirstRotFirAxis.Normalize();
					thirdAngle = firstRotFirAxis.Angle(newFirstRotFirAxis);

					if (!firstRotFirAxis.Cross(newFirstRotFirAxis).AreClose(Vector3d.Zero))
					{
						Vector3d crossVec = firstRotFirAxis.Cross(newFirstRotFirAxis);
						if (crossVec.Dot(firstRotThirAxis2) < 0)
						{
							thirdAngle = Angle.Degrees360 - thirdAngle;
						}
					}
				}
			}
			else if (!secondAxisAlign.IsEqual(Vector3d.Zero))
			{
				// Used when firstAxisAlign is zero: the same construction, with the second axis
				// and secondAxisAlign in place of the first axis and firstAxisAlign.
				Matrix3d firstSecondRotation = Rotate(secondAxisRotation, secondAngle);
				Vector3d firstRotateSecAxis = firstRotation * firstSecondRotation * secondAxisRotation;
				Vector3d firstRotThirAxis2 = firstRotation * firstSecondRotation * thirdAxisRotation;

				Plane plane = new Plane(firstRotThirAxis2, new Point3d());
				Vector3d newFirstRotSecAxis = plane.Project(secondAxisAlign);
				if (!newFirstRotSecAxis.AreClose(Vector3d.Zero))
				{
					newFirstRotSecAxis.Normalize();
					thirdAngle = firstRotateSecAxis.Angle(newFirstRotSecAxis);

					if (!firstRotateSecAxis.Cross(newFirstRotSecAxis).AreClose(Vector3d.Zero))
					{
						if (firstRotateSecAxis.Cross(newFirstRotSecAxis).Dot(firstRotThirAxis2) < 0)
						{
							thirdAngle = Angle.Degrees360 - thirdAngle;
						}
					}
				}
			}

			// With minimizeAngles set, thirdAngle ends at or below 180°.
			if (minimizeAngles && thirdAngle > Angle.Degrees180)
			{
				thirdAngle = thirdAngle - Angle.Degrees360;
			}
		}

		/// <param name="xAlignment"></param>
		/// <param name="zAlignment"></param>
		/// <param name="xAngle"></param>
		/// <param name="yAngle"></param>
		/// <param name="zAngle"></param>
		public static void RotateDecompositionXYZ(Vector3d xAlignment, Vector3d zAlignment,
			out Angle xAngle,
			out Angle yAngle,
			out Angle zAngle)
		{
			// Uses the world X, Y and Z axes as rotation axes, xAlignment as the first alignment
			// vector, a zero second one and zAlignment as the third, so the first and third angles
			// fall back on xAlignment; minimizeAngles is false.
			RotateDecomposition(
				Vector3d.Xaxis, Vector3d.Yaxis, Vector3d.Zaxis,
				xAlignment, Vector3d.Zero, zAlignment,
				out xAngle, out yAngle, out zAngle);
		}
		//XYZ, XZY, YXZ, YZX, ZXY, ZYX
		public void FactorRotationAsXYZ(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			// Reads Euler angles from a 3x3 block equal to Rx·Ry·Rz in the MakeRotateX/Y/Z
			// convention, where mat[0,2] = sin θy. Asin gives -90°..90°, so the inner branch is
			// the regular case and the others cover gimbal lock, where only one combined angle is
			// determined and thetaZ is set to 0. For MakeRotateY(30°), mat[0,2] = 0.5 gives thetaY
			// = 30° and both Atan2 terms give 0.
			thetaY = Angle.FromRadians(System.Math.Asin(this.mat[0, 2]));
			if (thetaY < Angle.Degrees90)
			{
				if (thetaY > -Angle.Degrees90)
				{
					thetaX = Angle.FromRadians(System.Math.Atan2(-this.mat[1, 2], this.mat[2, 2]));
					thetaZ = Angle.FromRadians(System.Math.Atan2(-this.mat[0, 1], this.mat[0, 0]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaX = -Angle.FromRadians(System.Math.Atan2(this.mat[1, 0], this.mat[1, 1]));
					thetaZ = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaX = Angle.FromRadians(System.Math.Atan2(this.mat[1, 0], this.mat[1, 1]));
				thetaZ = Angle.Degrees0;
			}
		}
		/// <summary>
		/// Same three-branch scheme: θz comes from Asin(-mat[0,1]), and the degenerate branches put
		/// the whole turn into thetaX with thetaY set to 0.
		/// </summary>
		public void FactorRotationAsXZY(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			thetaZ = Angle.FromRadians(System.Math.Asin(-this.mat[0, 1]));
			if (thetaZ < Angle.Degrees90)
			{
				if (thetaZ > -Angle.Degrees90)
				{
					thetaX = Angle.FromRadians(System.Math.Atan2(this.mat[2, 1], this.mat[1, 1]));
					thetaY = Angle.FromRadians(System.Math.Atan2(this.mat[0, 2], this.mat[0, 0]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaX = -Angle.FromRadians(System.Math.Atan2(this.mat[2, 0], this.mat[2, 2]));
					thetaY = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaX = Angle.FromRadians(System.Math.Atan2(this.mat[2, 0], this.mat[2, 2]));
				thetaY = Angle.Degrees0;
			}
		}
		/// <summary>
		/// Same scheme with θx from Asin(-mat[1,2]); the degenerate branches put the turn into
		/// thetaY and set thetaZ to 0.
		/// </summary>
		public void FactorRotationAsYXZ(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			thetaX = Angle.FromRadians(System.Math.Asin(-this.mat[1, 2]));
			if (thetaX < Angle.Degrees90)
			{
				if (thetaX > -Angle.Degrees90)
				{
					thetaY = Angle.FromRadians(System.Math.Atan2(this.mat[0, 2], this.mat[2, 2]));
					thetaZ = Angle.FromRadians(System.Math.Atan2(this.mat[1, 0], this.mat[1, 1]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaY = -Angle.FromRadians(System.Math.Atan2(this.mat[0, 1], this.mat[0, 0]));
					thetaZ = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaY = Angle.FromRadians(System.Math.Atan2(this.mat[0, 1], this.mat[0, 0]));
				thetaZ = Angle.Degrees0;
			}
		}
		/// <summary>
		/// Same scheme with θz from Asin(mat[1,0]); the degenerate branches put the turn into
		/// thetaY and set thetaX to 0.
		/// </summary>
		public void FactorRotationAsYZX(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			thetaZ = Angle.FromRadians(System.Math.Asin(this.mat[1, 0]));
			if (thetaZ < Angle.Degrees90)
			{
				if (thetaZ > -Angle.Degrees90)
				{
					thetaY = Angle.FromRadians(System.Math.Atan2(-this.mat[2, 0], this.mat[0, 0]));
					thetaX = Angle.FromRadians(System.Math.Atan2(-this.mat[1, 2], this.mat[1, 1]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaY = -Angle.FromRadians(System.Math.Atan2(this.mat[2, 1], this.mat[2, 2]));
					thetaX = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaY = Angle.FromRadians(System.Math.Atan2(this.mat[2, 1], this.mat[2, 2]));
				thetaX = Angle.Degrees0;
			}
		}
		/// <summary>
		/// Same scheme with θx from Asin(mat[2,1]); the degenerate branches put the turn into
		/// thetaZ and set thetaY to 0.
		/// </summary>
		public void FactorRotationAsZXY(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			thetaX = Angle.FromRadians(System.Math.Asin(this.mat[2, 1]));
			if (thetaX < Angle.Degrees90)
			{
				if (thetaX > -Angle.Degrees90)
				{
					thetaZ = Angle.FromRadians(System.Math.Atan2(-this.mat[0, 1], this.mat[1, 1]));
					thetaY = Angle.FromRadians(System.Math.Atan2(-this.mat[2, 0], this.mat[2, 2]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaZ = -Angle.FromRadians(System.Math.Atan2(this.mat[0, 2], this.mat[0, 0]));
					thetaY = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaZ = Angle.FromRadians(System.Math.Atan2(this.mat[0, 2], this.mat[0, 0]));
				thetaY = Angle.Degrees0;
			}
		}
		/// <summary>
		/// For Rz·Ry·Rx, mat[2,0] = -sin θy, mat[1,0]/mat[0,0] give θz and mat[2,1]/mat[2,2] give
		/// θx, each pair sharing a cos θy factor that Atan2 cancels. The degenerate branches set
		/// thetaX to 0.
		/// </summary>
		public void FactorRotationAsZYX(out Angle thetaX, out Angle thetaY, out Angle thetaZ)
		{
			thetaY = Angle.FromRadians(System.Math.Asin(-this.mat[2, 0]));
			if (thetaY < Angle.Degrees90)
			{
				if (thetaY > -Angle.Degrees90)
				{
					thetaZ = Angle.FromRadians(System.Math.Atan2(this.mat[1, 0], this.mat[0, 0]));
					thetaX = Angle.FromRadians(System.Math.Atan2(this.mat[2, 1], this.mat[2, 2]));
				}
				else
				{
					// WARNING.  Not a unique solution.
					thetaZ = Angle.FromRadians(System.Math.Atan2(-this.mat[0, 1], -this.mat[0, 2]));
					thetaX = Angle.Degrees0;
				}
			}
			else
			{
				// WARNING.  Not a unique solution.
				thetaZ = Angle.FromRadians(System.Math.Atan2(-this.mat[0, 1], this.mat[0, 2]));
				thetaX = Angle.Degrees0;
			}
		}
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		public void MakeMirrorOnXYPlane(Point3d p1, Point3d p2)
		{
			// Builds the static mirror and copies it in; Set(Matrix3d) overwrites all sixteen
			// elements.
			Set(MirrorOnXYPlane(p1, p2));
		}
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static Matrix3d MirrorOnXYPlane(Point3d p1, Point3d p2)
		{
			p1.ProjectOntoXY();
			p2.ProjectOntoXY();
			Angle ang = (p2 - p1).AngleOnUnitCircleXY();
			Vector3d x = Point3d.Origin - p1;
			// Read right to left as applied to a point: Translate(x) with x = origin - p1 moves p1
			// to the origin, RotateZ(-ang) turns the line through p1 and p2 onto the X axis,
			// Scale(1, -1, 1) flips Y, and the last two factors undo the rotation and translation.
			// Z passes through unchanged, because the Z translations cancel.
			Matrix3d mat = Matrix3d.Translate(-x)
			 * Matrix3d.RotateZ(ang)
			 * Matrix3d.Scale(1, -1, 1)
			 * Matrix3d.RotateZ(-ang)
			 * Matrix3d.Translate(x);

			return mat;
		}
		#endregion
		#region 行列の演算
		/// <param name="m"></param>
		/// <param name="s"></param>
		/// <returns></returns>
		public static Matrix3d operator *(double s, Matrix3d m)
		{
			// Scales all sixteen elements, bottom row included, so for a transform with mat[3,3] =
			// 1, 2 * m also doubles w; operator * with a Point3d then divides it back out and
			// returns the same point.
			Matrix3d ret = new Matrix3d
				(
				s * m.mat[0, 0], s * m.mat[0, 1], s * m.mat[0, 2], s * m.mat[0, 3],
				s * m.mat[1, 0], s * m.mat[1, 1], s * m.mat[1, 2], s * m.mat[1, 3],
				s * m.mat[2, 0], s * m.mat[2, 1], s * m.mat[2, 2], s * m.mat[2, 3],
				s * m.mat[3, 0], s * m.mat[3, 1], s * m.mat[3, 2], s * m.mat[3, 3]
				);
			return ret;
		}
		/// <param name="m"></param>
		/// <param name="s"></param>
		/// <returns></returns>
		public static Matrix3d operator *(Matrix3d m, double s)
		{
			Matrix3d ret = s * m;
			return ret;
		}
		/// <param name="m"></param>
		/// <param name="s"></param>
		/// <returns></returns>
		public static Matrix3d operator /(Matrix3d m, double s)
		{
			// Multiplies by the reciprocal, so s = 0 gives infinite or NaN elements, as double
			// division does, rather than an exception.
			double d = 1.0 / s;
			Matrix3d ret = d * m;
			return ret;
		}
		/// <param name="m1"></param>
		/// <param name="m2"></param>
		/// <returns></returns>
		public static Matrix3d operator +(Matrix3d m1, Matrix3d m2)
		{
			Matrix3d ret = new Matrix3d();
			for (int r = 0; r < 4; r++)
			{
				ret.mat[r, 0] = m1.mat[r, 0] + m2.mat[r, 0];
				ret.mat[r, 1] = m1.mat[r, 1] + m2.mat[r, 1];
				ret.mat[r, 2] = m1.mat[r, 2] + m2.mat[r, 2];
				ret.mat[r, 3] = m1.mat[r, 3] + m2.mat[r, 3];
			}
			return ret;
		}
		/// <param name="m1"></param>
		/// <param name="m2"></param>
		/// <returns></returns>
		public static Matrix3d operator -(Matrix3d m1, Matrix3d m2)
		{
			Matrix3d ret = new Matrix3d();
			for (int r = 0; r < 4; r++)
			{
				ret.mat[r, 0] = m1.mat[r, 0] - m2.mat[r, 0];
				ret.mat[r, 1] = m1.mat[r, 1] - m2.mat[r, 1];
				ret.mat[r, 2] = m1.mat[r, 2] - m2.mat[r, 2];
				ret.mat[r, 3] = m1.mat[r, 3] - m2.mat[r, 3];
			}
			return ret;
		}
		/// <param name="m1"></param>
		/// <param name="m2"></param>
		/// <returns></returns>
		public static Matrix3d operator *(Matrix3d m1, Matrix3d m2)
		{
			// Entry (r, c) is row r of m1 dotted with column c of m2, so (m1 * m2) * v equals m1 *
			// (m2 * v), and m2 acts first.
			Matrix3d ret = new Matrix3d();

			ret.mat[0, 0] = InnerProduct(m1, m2, 0, 0);
			ret.mat[0, 1] = InnerProduct(m1, m2, 0, 1);
			ret.mat[0, 2] = InnerProduct(m1, m2, 0, 2);
			ret.mat[0, 3] = InnerProduct(m1, m2, 0, 3);

			ret.mat[1, 0] = InnerProduct(m1, m2, 1, 0);
			ret.mat[1, 1] = InnerProduct(m1, m2, 1, 1);
			ret.mat[1, 2] = InnerProduct(m1, m2, 1, 2);
			ret.mat[1, 3] = InnerProduct(m1, m2, 1, 3);

			ret.mat[2, 0] = InnerProduct(m1, m2, 2, 0);
			ret.mat[2, 1] = InnerProduct(m1, m2, 2, 1);
			ret.mat[2, 2] = InnerProduct(m1, m2, 2, 2);
			ret.mat[2, 3] = InnerProduct(m1, m2, 2, 3);

			ret.mat[3, 0] = InnerProduct(m1, m2, 3, 0);
			ret.mat[3, 1] = InnerProduct(m1, m2, 3, 1);
			ret.mat[3, 2] = InnerProduct(m1, m2, 3, 2);
			ret.mat[3, 3] = InnerProduct(m1, m2, 3, 3);

			return ret;
		}
		/// <param name="m1"></param>
		/// <param name="m2"></param>
		public void Multiply(Matrix3d m1, Matrix3d m2)
		{
			// When this is also an operand, the in-place PostMultiply or PreMultiply path runs,
			// because the direct loop below would read elements it has already overwritten.
			if (m1 == this)
			{
				PostMultiply(m2);
				return;
			}
			else if (m2 == this)
			{
				PreMultiply(m1);
				return;
			}

			mat[0, 0] = InnerProduct(m1, m2, 0, 0);
			mat[0, 1] = InnerProduct(m1, m2, 0, 1);
			mat[0, 2] = InnerProduct(m1, m2, 0, 2);
			mat[0, 3] = InnerProduct(m1, m2, 0, 3);

			mat[1, 0] = InnerProduct(m1, m2, 1, 0);
			mat[1, 1] = InnerProduct(m1, m2, 1, 1);
			mat[1, 2] = InnerProduct(m1, m2, 1, 2);
			mat[1, 3] = InnerProduct(m1, m2, 1, 3);

			mat[2, 0] = InnerProduct(m1, m2, 2, 0);
			mat[2, 1] = InnerProduct(m1, m2, 2, 1);
			mat[2, 2] = InnerProduct(m1, m2, 2, 2);
			mat[2, 3] = InnerProduct(m1, m2, 2, 3);

			mat[3, 0] = InnerProduct(m1, m2, 3, 0);
			mat[3, 1] = InnerProduct(m1, m2, 3, 1);
			mat[3, 2] = InnerProduct(m1, m2, 3, 2);
			mat[3, 3] = InnerProduct(m1, m2, 3, 3);
		}
		/// <param name="other"></param>
		public void PreMultiply(Matrix3d other)
		{
			// Computes this = other * this. Each result column depends only on the same column of
			// this, so all four entries are computed before SetColumn writes them. If other is
			// this, it is copied first, since its rows would otherwise change during the loop.
			if ((object)other == (object)this)
			{
				other = new Matrix3d(this);
			}
			for (int colNum = 0; colNum < 4; ++colNum)
			{
				double tmp0, tmp1, tmp2, tmp3;
				tmp0 = InnerProduct(other, this, 0, colNum);
				tmp1 = InnerProduct(other, this, 1, colNum);
				tmp2 = InnerProduct(other, this, 2, colNum);
				tmp3 = InnerProduct(other, this, 3, colNum);
				SetColumn(colNum, tmp0, tmp1, tmp2, tmp3);
			}
		}
		/// <param name="other"></param>
		public void PostMultiply(Matrix3d other)
		{
			// Computes this = this * other row by row; each result row depends only on the same
			// row of this, which is why the four temporaries are filled before SetRow. A
			// self-product copies other first.
			if ((object)other == (object)this)
			{
				other = new Matrix3d(this);
			}
			for (int rowNum = 0; rowNum < 4; ++rowNum)
			{
				double tmp0, tmp1, tmp2, tmp3;
				tmp0 = InnerProduct(this, other, rowNum, 0);
				tmp1 = InnerProduct(this, other, rowNum, 1);
				tmp2 = InnerProduct(this, other, rowNum, 2);
				tmp3 = InnerProduct(this, other, rowNum, 3);
				SetRow(rowNum, tmp0, tmp1, tmp2, tmp3);
			}
		}
		/// <param name="m"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		public static Vector3d operator *(Matrix3d m, Vector3d v)
		{
			// Vectors are treated as directions: only the 3x3 block applies, so translation never
			// moves them.
			Vector3d ret = Matrix3d.Transform3x3(m, v);
			return ret;
		}
		/// <param name="m"></param>
		/// <param name="p"></param>
		/// <returns></returns>
		public static Point3d operator *(Matrix3d m, Point3d p)
		{
			// Treats p as (x, y, z, 1) and divides by the resulting w. For affine matrices w is 1,
			// and for projection matrices this is the perspective divide; a w of zero gives
			// infinite or NaN coordinates.
			double invW = 1.0 / (m.mat[3, 0] * p.X + m.mat[3, 1] * p.Y + m.mat[3, 2] * p.Z + m.mat[3, 3]);
			return new Point3d
				(
				(m.mat[0, 0] * p.X + m.mat[0, 1] * p.Y + m.mat[0, 2] * p.Z + m.mat[0, 3]) * invW,
				(m.mat[1, 0] * p.X + m.mat[1, 1] * p.Y + m.mat[1, 2] * p.Z + m.mat[1, 3]) * invW,
				(m.mat[2, 0] * p.X + m.mat[2, 1] * p.Y + m.mat[2, 2] * p.Z + m.mat[2, 3]) * invW
				);
		}
		/// <param name="m"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		public static Vector4d operator *(Matrix3d m, Vector4d v)
		{
			// Full 4x4 product with no divide; w is returned as computed.
			return new Vector4d
				(
				m.mat[0, 0] * v.X + m.mat[0, 1] * v.Y + m.mat[0, 2] * v.Z + m.mat[0, 3] * v.W,
				m.mat[1, 0] * v.X + m.mat[1, 1] * v.Y + m.mat[1, 2] * v.Z + m.mat[1, 3] * v.W,
				m.mat[2, 0] * v.X + m.mat[2, 1] * v.Y + m.mat[2, 2] * v.Z + m.mat[2, 3] * v.W,
				m.mat[3, 0] * v.X + m.mat[3, 1] * v.Y + m.mat[3, 2] * v.Z + m.mat[3, 3] * v.W
				);
		}
		/// <param name="m"></param>
		/// <param name="p"></param>
		/// <returns></returns>
		public static Point4d operator *(Matrix3d m, Point4d p)
		{
			return new Point4d
				(
				m.mat[0, 0] * p.X + m.mat[0, 1] * p.Y + m.mat[0, 2] * p.Z + m.mat[0, 3] * p.W,
				m.mat[1, 0] * p.X + m.mat[1, 1] * p.Y + m.mat[1, 2] * p.Z + m.mat[1, 3] * p.W,
				m.mat[2, 0] * p.X + m.mat[2, 1] * p.Y + m.mat[2, 2] * p.Z + m.mat[2, 3] * p.W,
				m.mat[3, 0] * p.X + m.mat[3, 1] * p.Y + m.mat[3, 2] * p.Z + m.mat[3, 3] * p.W
				);
		}
		/// <param name="m"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		public static Vector3d Transform3x3(Matrix3d m, Vector3d v)
		{
			return new Vector3d
				(
				m.mat[0, 0] * v.X + m.mat[0, 1] * v.Y + m.mat[0, 2] * v.Z,
				m.mat[1, 0] * v.X + m.mat[1, 1] * v.Y + m.mat[1, 2] * v.Z,
				m.mat[2, 0] * v.X + m.mat[2, 1] * v.Y + m.mat[2, 2] * v.Z
				);
		}
		/// <param name="m"></param>
		/// <param name="p"></param>
		/// <returns></returns>
		public static Point3d Transform3x3(Matrix3d m, Point3d p)
		{
			// Point overload that also ignores translation and w, applying the 3x3 block only.
			return new Point3d
				(
				m.mat[0, 0] * p.X + m.mat[0, 1] * p.Y + m.mat[0, 2] * p.Z,
				m.mat[1, 0] * p.X + m.mat[1, 1] * p.Y + m.mat[1, 2] * p.Z,
				m.mat[2, 0] * p.X + m.mat[2, 1] * p.Y + m.mat[2, 2] * p.Z
				);
		}
		/// <param name="m"></param>
		/// <returns></returns>
		private bool Invert4x4(Matrix3d m)
		{
			// Gauss-Jordan elimination with full pivoting, done in place on a copy of m. Each of
			// four passes takes the largest remaining element as pivot, moves it onto the diagonal
			// by a row swap and clears its column; the recorded swaps are undone as column swaps
			// at the end. Returns false on a zero pivot or a pivot column chosen twice, with this
			// left partly changed.
			if ((object)this == (object)m)
			{
				// When inverting into itself, the source is copied first, because this is
				// overwritten just below.
				Matrix3d temp = new Matrix3d(m);
				return Invert4x4(temp);
			}

			SetRow(0, m.mat[0, 0], m.mat[0, 1], m.mat[0, 2], m.mat[0, 3]);
			SetRow(1, m.mat[1, 0], m.mat[1, 1], m.mat[1, 2], m.mat[1, 3]);
			SetRow(2, m.mat[2, 0], m.mat[2, 1], m.mat[2, 2], m.mat[2, 3]);
			SetRow(3, m.mat[3, 0], m.mat[3, 1], m.mat[3, 2], m.mat[3, 3]);

			int[] indxc = new int[4];	//index columns marks
			int[] indxr = new int[4];	//index rows marks
			int[] ipiv = new int[4];	//mark pivots
			int i, j, k, l, ll;
			int icol = 0;
			int irow = 0;
			//Gauss Jordan elimination
			for (j = 0; j < 4; j++) ipiv[j] = 0;
			double big, dum, pinv;
			for (i = 0; i < 4; i++)
			{
				// big is reset on each pass. The >= comparison means an all-zero remaining block
				// still yields a pivot, which the zero check below then rejects.
				big = 0;
				for (j = 0; j < 4; j++)
				{
					// ipiv counts how often each column was used as a pivot; only columns still at
					// 0 are searched, and a count above 1 ends the inversion with false.
					if (ipiv[j] != 1)
					{
						for (k = 0; k < 4; k++)
						{
							if (ipiv[k] == 0)
							{
								if (System.Math.Abs(mat[j, k]) >= big)
								{
									big = System.Math.Abs(mat[j, k]);
									irow = j;
									icol = k;
								}
							}
							else if (ipiv[k] > 1) return false;
						}
					}
				}

				++(ipiv[icol]);

				// Moves the pivot row to index icol, so the pivot sits on the diagonal.
				if (irow != icol)
				{
					for (l = 0; l < 4; l++) Util.Swap(ref mat[irow, l], ref mat[icol, l]);
				}

				// Records this pass's row and column, so the swap can be undone on the columns
				// after elimination.
				indxr[i] = irow;
				indxc[i] = icol;

				if (mat[icol, icol] == 0.0) return false;

				// The pivot entry is set to 1 before the row is scaled, so afterwards it holds
				// 1/pivot, the matching entry of the inverse. This in-place step avoids keeping a
				// separate identity matrix.
				pinv = 1.0 / mat[icol, icol];
				mat[icol, icol] = 1.0;
				for (l = 0; l < 4; l++) mat[icol, l] *= pinv;
				for (ll = 0; ll < 4; ll++)
				{
					if (ll != icol)
					{
						// Same step for the other rows: the pivot column entry is cleared before
						// the subtraction, leaving -dum/pivot there, as the inverse requires.
						dum = mat[ll, icol];
						mat[ll, icol] = 0.0;
						for (l = 0; l < 4; l++) mat[ll, l] -= mat[icol, l] * dum;
					}
				}
			}

			// Undoes the row interchanges as column interchanges in reverse order, which the
			// in-place method needs to finish the inverse.
			for (int lx = 4; lx > 0; lx--)
			{
				if (indxr[lx - 1] != indxc[lx - 1])
				{
					for (k = 0; k < 4; k++) Util.Swap(ref mat[k, indxr[lx - 1]], ref mat[k, indxc[lx - 1]]);
				}
			}
			return true;
		}
		/// <param name="m"></param>
		/// <returns></returns>
		private bool Invert4x3(Matrix3d m)
		{
			// Inverse for matrices with bottom row 0,0,0,1: the 3x3 block is inverted by cofactors
			// divided by the determinant, and the translation is mapped through the result.
			if ((object)this == (object)m)
			{
				Matrix3d tm = new Matrix3d(m);
				return Invert4x3(tm);
			}
			double m00 = m.mat[0, 0], m01 = m.mat[0, 1], m02 = m.mat[0, 2],
			m10 = m.mat[1, 0], m11 = m.mat[1, 1], m12 = m.mat[1, 2],
			m20 = m.mat[2, 0], m21 = m.mat[2, 1], m22 = m.mat[2, 2];

			// Row 0 of the adjugate; the determinant then follows by expanding along column 0 with
			// these three cofactors.
			mat[0, 0] = m11 * m22 - m12 * m21;
			mat[0, 1] = m02 * m21 - m01 * m22;
			mat[0, 2] = m01 * m12 - m02 * m11;

			// det = m00·C00 + m10·C01 + m20·C02. An exactly zero determinant returns false, with
			// row 0 already overwritten.
			double det = m00 * mat[0, 0] + m10 * mat[0, 1] + m20 * mat[0, 2];
			if (det == 0.0) return false;
			double invDet = 1.0 / det;
			// m00, m10 and m20 are pre-scaled by 1/det. Each remaining cofactor has exactly one
			// such factor in every product, so it comes out already divided by det.
			m00 *= invDet; m10 *= invDet; m20 *= invDet;
			mat[0, 0] *= invDet;
			mat[0, 1] *= invDet;
			mat[0, 2] *= invDet;

			mat[1, 0] = m12 * m20 - m10 * m22;
			mat[1, 1] = m00 * m22 - m02 * m20;
			mat[1, 2] = m02 * m10 - m00 * m12;

			mat[2, 0] = m10 * m21 - m11 * m20;
			mat[2, 1] = m01 * m20 - m00 * m21;
			mat[2, 2] = m00 * m11 - m01 * m10;

			// The inverse of an affine matrix keeps the 0,0,0,1 bottom row.
			mat[3, 0] = 0.0;
			mat[3, 1] = 0.0;
			mat[3, 2] = 0.0;
			mat[3, 3] = 1.0;

			double tx = m.mat[3, 3];
			double v = tx - 1;
			if (v * v > 1e-6)	//not valid for orthographic projection
			{
				Matrix3d tmat = new Matrix3d();

				this.mat[0, 3] = 
				this.mat[1, 3] =
				this.mat[2, 3] = 0.0;

				//compute translation
				double tx0 = m.mat[3, 0];
				double tx1 = m.mat[3, 1];
				double tx2 = m.mat[3, 2];

				double x = this.mat[0, 0] * tx0 + this.mat[1, 0] * tx1 + this.mat[2, 0] * tx2;
				double y = this.mat[0, 1] * tx0 + this.mat[1, 1] * tx1 + this.mat[2, 1] * tx2;
				double z = this.mat[0, 2] * tx0 + this.mat[1, 2] * tx1 + this.mat[2, 2] * tx2;

				double p0, p1, p2, f; 
				p0 = m.mat[0, 3]; p1 = m.mat[1, 3]; p2 = m.mat[2, 3];
				f = 1.0 / (tx - (p0 * x + p1 * y + p2 * z));
				p0 *= f; p1 *= f; p2 *= f;

				tmat.mat[0, 0] = 1.0 + p0 * x;
				tmat.mat[1, 0] = p1 * x;
				tmat.mat[2, 0] = p2 * x;
				tmat.mat[3, 0] = -x * f;
				tmat.mat[0, 1] = p0 * y;
				tmat.mat[1, 1] = 1.0 + p1 * y;
				tmat.mat[2, 1] = p2 * y;
				tmat.mat[3, 1] = -y * f;
				tmat.mat[0, 2] = p0 * z;
				tmat.mat[1, 2] = p1 * z;
				tmat.mat[2, 2] = 1.0 + p2 * z;
				tmat.mat[3, 2] = -z * f;
				tmat.mat[0, 3] = -p0;
				tmat.mat[1, 3] = -p1;
				tmat.mat[2, 3] = -p2;
				tmat.mat[3, 3] = f;

				PostMultiply(tmat);
			}
			else	//if orthographic, then m[3][3] == 1
			{
				// The inverse translation is -(A⁻¹·t), where A⁻¹ is the 3x3 block just computed;
				// for example, a pure translation by (1, 2, 3) inverts to (-1, -2, -3).
				double tx0 = m.mat[0, 3];
				double tx1 = m.mat[1, 3];
				double tx2 = m.mat[2, 3];

				mat[0, 3] = -(mat[0, 0] * tx0 + mat[0, 1] * tx1 + mat[0, 2] * tx2);
				mat[1, 3] = -(mat[1, 0] * tx0 + mat[1, 1] * tx1 + mat[1, 2] * tx2);
				mat[2, 3] = -(mat[2, 0] * tx0 + mat[2, 1] * tx1 + mat[2, 2] * tx2);
			}
			return true;
		}
		/// <param name="m"></param>
		/// <returns></returns>
		public bool Invert(Matrix3d m)
		{
			// The comparisons are exact, so a bottom row that differs from 0,0,0,1 by any rounding
			// goes through the general Gauss-Jordan path.
			bool mIsAffine =
			(
				m.mat[3, 0] == (double)(0) && 
				m.mat[3, 1] == (double)(0) && 
				m.mat[3, 2] == (double)(0) && 
				m.mat[3, 3] == (double)(1)
			);

			if (!mIsAffine) return Invert4x4(m);
			else return Invert4x3(m);
		}
		/// <returns></returns>
		public bool Invert()
		{
			// Inverts in place; both paths copy this first when source and target are the same
			// object.
			return Invert(this);
		}
		public void Transpose()
		{
			Util.Swap(ref mat[0, 1], ref mat[1, 0]);
			Util.Swap(ref mat[0, 2], ref mat[2, 0]);
			Util.Swap(ref mat[0, 3], ref mat[3, 0]);
			Util.Swap(ref mat[1, 2], ref mat[2, 1]);
			Util.Swap(ref mat[1, 3], ref mat[3, 1]);
			Util.Swap(ref mat[2, 3], ref mat[3, 2]);
		}
		/// <param name="m"></param>
		/// <returns></returns>
		public static Matrix3d Transpose(Matrix3d m)
		{
			Matrix3d ret = new Matrix3d(m);
			ret.Transpose();
			return ret;
		}
		public void Transpose3x3()
		{
			// Swaps within the 3x3 block only; for a rotation block this gives its inverse, while
			// the translation column stays where it was.
			Util.Swap(ref mat[0, 1], ref mat[1, 0]);
			Util.Swap(ref mat[0, 2], ref mat[2, 0]);
			Util.Swap(ref mat[1, 2], ref mat[2, 1]);
		}
		/// <param name="m"></param>
		/// <returns></returns>
		public static Matrix3d Transpose3x3(Matrix3d m)
		{
			Matrix3d ret = new Matrix3d(m);
			ret.Transpose3x3();
			return ret;
		}
		/// <param name="m"></param>
		public void OrthoNormalize(Matrix3d m)
		{
			// Gram-Schmidt on the columns of m's 3x3 block: b is y minus its part along x, c is z
			// minus its parts along x and b, and all three are then normalized, so column 0 keeps
			// its direction. The translation column and bottom row are copied from m unchanged.
			Vector3d x = new Vector3d(m.mat[0, 0], m.mat[1, 0], m.mat[2, 0]);
			Vector3d y = new Vector3d(m.mat[0, 1], m.mat[1, 1], m.mat[2, 1]);
			Vector3d z = new Vector3d(m.mat[0, 2], m.mat[1, 2], m.mat[2, 2]);
			Vector3d a = x;

			double lenSqX = a.LengthSq();
			Vector3d b = y - y * a / lenSqX * a;
			double lenSqY = b.LengthSq();

			Vector3d c = z - z * a / lenSqX * a - z * b / lenSqY * b;

			a.Normalize();
			b.Normalize();
			c.Normalize();

			mat[0, 0] = a.X; mat[1, 0] = a.Y; mat[2, 0] = a.Z;
			mat[0, 1] = b.X; mat[1, 1] = b.Y; mat[2, 1] = b.Z;
			mat[0, 2] = c.X; mat[1, 2] = c.Y; mat[2, 2] = c.Z;

			mat[0, 3] = m.mat[0, 3];
			mat[1, 3] = m.mat[1, 3];
			mat[2, 3] = m.mat[2, 3];

			mat[3, 0] = m.mat[3, 0];
			mat[3, 1] = m.mat[3, 1];
			mat[3, 2] = m.mat[3, 2];
			mat[3, 3] = m.mat[3, 3];
		}
		/// <returns></returns>
		public bool IsOrthogonal()
		{
			Vector3d x, y, z;
			x = new Vector3d(mat[0, 0], mat[1, 0], mat[2, 0]);
			y = new Vector3d(mat[0, 1], mat[1, 1], mat[2, 1]);
			z = new Vector3d(mat[0, 2], mat[1, 2], mat[2, 2]);

			// x * y here is a dot product of two columns; each pair must be within 1e-6 of
			// perpendicular.
			double dotXY = System.Math.Abs(x * y);
			double dotXZ = System.Math.Abs(x * z);
			double dotYZ = System.Math.Abs(y * z);

			bool isOrtho = dotXY < 1e-6 && dotXZ < 1e-6 && dotYZ < 1e-6;
			return isOrtho;
		}
		/// <returns></returns>
		public bool IsOrthonormal()
		{
			Vector3d x, y, z;
			x = new Vector3d(mat[0, 0], mat[1, 0], mat[2, 0]);
			y = new Vector3d(mat[0, 1], mat[1, 1], mat[2, 1]);
			z = new Vector3d(mat[0, 2], mat[1, 2], mat[2, 2]);

			double dotXY = System.Math.Abs(x * y);
			double dotXZ = System.Math.Abs(x * z);
			double dotYZ = System.Math.Abs(y * z);

			bool isOrtho = dotXY < 1e-6 && dotXZ < 1e-6 && dotYZ < 1e-6;

			// The squared lengths must lie within 1e-6 of 1, which is roughly 5e-7 in length.
			double lenSqX = x.LengthSq();
			double lenSqY = y.LengthSq();
			double lenSqZ = z.LengthSq();

			bool isNormal =
				System.Math.Abs(lenSqX - 1) < 1e-6 &&
				System.Math.Abs(lenSqY - 1) < 1e-6 &&
				System.Math.Abs(lenSqZ - 1) < 1e-6 ;

			if (!isOrtho) return false;
			else return isNormal;
		}
		/// <returns></returns>
		public double Determinant()
		{
			// Laplace expansion by complementary minors: a..f are the 2x2 minors of rows 0 and 1,
			// g..l those of rows 2 and 3, and det sums their signed products. For the diagonal (2,
			// 3, 4, 1), a = 6 and l = 4 while the other terms vanish, giving 24.
			double a = mat[0, 0] * mat[1, 1] - mat[1, 0] * mat[0, 1];
			double b = mat[0, 0] * mat[1, 2] - mat[1, 0] * mat[0, 2];
			double c = mat[0, 0] * mat[1, 3] - mat[1, 0] * mat[0, 3];
			double d = mat[0, 1] * mat[1, 2] - mat[1, 1] * mat[0, 2];
			double e = mat[0, 1] * mat[1, 3] - mat[1, 1] * mat[0, 3];
			double f = mat[0, 2] * mat[1, 3] - mat[1, 2] * mat[0, 3];
			double g = mat[2, 0] * mat[3, 1] - mat[3, 0] * mat[2, 1];
			double h = mat[2, 0] * mat[3, 2] - mat[3, 0] * mat[2, 2];
			double i = mat[2, 0] * mat[3, 3] - mat[3, 0] * mat[2, 3];
			double j = mat[2, 1] * mat[3, 2] - mat[3, 1] * mat[2, 2];
			double k = mat[2, 1] * mat[3, 3] - mat[3, 1] * mat[2, 3];
			double l = mat[2, 2] * mat[3, 3] - mat[3, 2] * mat[2, 3];
			double det = a * l - b * k + c * j + d * i - e * h + f * g;
			return det;
		}
		#endregion
		#region Frustum, Orthographic and Perspective Projection.
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		public void MakeOrtho(double left, double right, double bottom, double top, double zNear, double zFar)
		{
			// Maps left..right and bottom..top to -1..1, and eye-space z = -zNear..-zFar to -1..1
			// (the -2 flips the view axis). For left = -2 and right = 2 the x scale is 0.5 and tx
			// = 0; equal bounds divide by zero.
			double tx = -(right + left) / (right - left);
			double ty = -(top + bottom) / (top - bottom);
			double tz = -(zFar + zNear) / (zFar - zNear);
			SetRow(0, 2 / (right - left), 0, 0, tx);
			SetRow(1, 0, 2 / (top - bottom), 0, ty);
			SetRow(2, 0, 0, -2 / (zFar - zNear), tz);
			SetRow(3, 0, 0, 0, 1);
		}
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public static Matrix3d Ortho(double left, double right, double bottom, double top, double zNear, double zFar)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeOrtho(left, right, bottom, top, zNear, zFar);
			return ret;
		}
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public bool GetOrtho(ref double left, ref double right, ref double bottom, ref double top, ref double zNear, ref double zFar)
		{
			// Accepts only an affine bottom row, then inverts the MakeOrtho formulas: mat[0,0] =
			// 0.5 with mat[0,3] = 0 gives left = -2 and right = 2. On false, the ref values are
			// left unchanged.
			if (mat[3, 0] != 0.0 || mat[3, 1] != 0.0 || mat[3, 2] != 0.0 || mat[3, 3] != 1.0)
				return false;

			zNear = (mat[2, 3] + 1.0) / mat[2, 2];
			zFar = (mat[2, 3] - 1.0) / mat[2, 2];
			left = -(1.0 + mat[0, 3]) / mat[0, 0];
			right = (1.0 - mat[0, 3]) / mat[0, 0];
			bottom = -(1.0 + mat[1, 3]) / mat[1, 1];
			top = (1.0 - mat[1, 3]) / mat[1, 1];
			return true;	//GL_OK
		}
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		public void MakeFrustum(double left, double right, double bottom, double top, double zNear, double zFar)
		{
			// Off-centre perspective: A and B shift the centre for asymmetric windows, C and D map
			// eye-space z into -1..1 after the divide, and the bottom row makes w = -z. For zNear
			// = 1 and zFar = 3, C = -2 and D = -3; a point at z = -1 gets z' = 2 - 3 = -1 with w =
			// 1, giving -1.
			double A = (right + left) / (right - left);
			double B = (top + bottom) / (top - bottom);
			double C = -(zFar + zNear) / (zFar - zNear);
			double D = (-2 * zFar * zNear) / (zFar - zNear);
			SetRow(0, 2 * zNear / (right - left), 0, A, 0);
			SetRow(1, 0, 2 * zNear / (top - bottom), B, 0);
			SetRow(2, 0, 0, C, D);
			SetRow(3, 0, 0, -1, 0);
		}
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public static Matrix3d Frustum(double left, double right, double bottom, double top, double zNear, double zFar)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeFrustum(left, right, bottom, top, zNear, zFar);
			return ret;
		}
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public bool GetFrustum(ref double left, ref double right, ref double bottom, ref double top, ref double zNear, ref double zFar)
		{
			// Recognizes only the exact bottom row MakeFrustum writes, then solves C and D for the
			// depths: with C = -2 and D = -3, zNear = -3 / -3 = 1 and zFar = -3 / -1 = 3.
			if (mat[3, 0] != 0.0 || mat[3, 1] != 0.0 || mat[3, 2] != -1.0 || mat[3, 3] != 0.0)
			{
				return false;
			}
			zNear = mat[2, 3] / (mat[2, 2] - 1.0);
			zFar = mat[2, 3] / (1.0 + mat[2, 2]);
			left = zNear * (mat[0, 2] - 1.0) / mat[0, 0];
			right = zNear * (1.0 + mat[0, 2]) / mat[0, 0];
			top = zNear * (1.0 + mat[1, 2]) / mat[1, 1];
			bottom = zNear * (mat[1, 2] - 1.0) / mat[1, 1];
			return true;	//GL_OK
		}
		/// <param name="fovy"></param>
		/// <param name="aspectRatio"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		public void MakePerspective(double fovy, double aspectRatio, double zNear, double zFar)
		{
			// fovy is the full vertical angle in degrees, halved for the tangent; top = tan·zNear,
			// and aspectRatio widens it horizontally. For fovy = 90, aspect 2 and zNear 1, top = 1
			// and right = 2.
			double range = System.Math.Tan(Angle.DegreeToRadian(fovy * 0.5));
			double ar = range * aspectRatio * zNear;
			double left = -ar;
			double right = ar;
			double ud = range * zNear;
			double bottom = -ud;
			double top = ud;
			MakeFrustum(left, right, bottom, top, zNear, zFar);
		}
		/// <param name="fovy"></param>
		/// <param name="aspectRatio"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public static Matrix3d Perspective(double fovy, double aspectRatio, double zNear, double zFar)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakePerspective(fovy, aspectRatio, zNear, zFar);
			return ret;
		}
		/// <param name="fovy"></param>
		/// <param name="aspectRatio"></param>
		/// <param name="zNear"></param>
		/// <param name="zFar"></param>
		/// <returns></returns>
		public bool GetPerspective(ref double fovy, ref double aspectRatio, ref double zNear, ref double zFar)
		{
			double xmin = 0.0;
			double xmax = 0.0;
			double ymin = 0.0;
			double ymax = 0.0;
			if (GetFrustum(ref xmin, ref xmax, ref ymin, ref ymax, ref zNear, ref zFar))
			{
				// The vertical angle is the angle above the axis minus the angle below it, and the
				// aspect ratio is width over height; the example above gives 45° - (-45°) = 90°
				// and 4 / 2 = 2.
				fovy = Angle.RadianToDegree(System.Math.Atan(ymax / zNear) - System.Math.Atan(ymin / zNear));
				aspectRatio = (xmax - xmin) / (ymax - ymin);
				return true;
			}
			else return false;
		}
		#endregion
		/// <param name="eye"></param>
		/// <param name="target"></param>
		/// <param name="up"></param>
		public void MakeLookAt(Point3d eye, Point3d target, Vector3d up)
		{
			// Builds a view matrix: f is the normalized direction from eye to target, u comes from
			// f ^ up and s from u ^ f, and rows 0..2 hold u, s and -f, so the viewing direction
			// maps onto -Z.
			Vector3d f = target - eye;
			f.Normalize();
			Vector3d u = f ^ up;
			u.Normalize();
			Vector3d s = u ^ f;
			s.Normalize();
			SetRow(0, u[0], u[1], u[2], 0);
			SetRow(1, s[0], s[1], s[2], 0);
			SetRow(2, -f[0], -f[1], -f[2], 0);
			SetRow(3, 0, 0, 0, 1);
			// PostMultiply puts the translation on the right, so a point is first shifted by -eye
			// and then rotated, which sends eye to the origin.
			PostMultiply(Translate(-eye.X, -eye.Y, -eye.Z));
		}
		/// <param name="eye"></param>
		/// <param name="target"></param>
		/// <param name="up"></param>
		/// <returns></returns>
		public static Matrix3d LookAt(Point3d eye, Point3d target, Vector3d up)
		{
			Matrix3d ret = new Matrix3d();
			ret.MakeLookAt(eye, target, up);
			return ret;
		}
		/// <param name="eye"></param>
		/// <param name="target"></param>
		/// <param name="up"></param>
		/// <param name="lookDistance"></param>
		public void GetLookAt(ref Point3d eye, ref Point3d target, ref Vector3d up, double lookDistance)
		{
			// Inverts the view matrix to recover the camera: the origin maps back to eye, +Y to up
			// (a direction, since vector products skip translation), and -Z, normalized and scaled
			// by lookDistance, gives target.
			Matrix3d invMv= new Matrix3d();
			invMv.Invert(this);
			eye= invMv * Point3d.Origin;
			up = invMv * Vector3d.Yaxis;
			Vector3d tmp = (invMv * new Vector3d(0,0,-1));
			tmp.Normalize();
			target = eye + lookDistance * tmp;
		}
		/// <param name="m1"></param>
		/// <param name="m2"></param>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		private static double InnerProduct(Matrix3d m1, Matrix3d m2, int row, int col)
		{
			// Row row of m1 dotted with column col of m2; this single entry is what every product
			// method above is built from.
			return
				m1.mat[row, 0] * m2.mat[0, col] +
				m1.mat[row, 1] * m2.mat[1, col] +
				m1.mat[row, 2] * m2.mat[2, col] +
				m1.mat[row, 3] * m2.mat[3, col];
		}

		// マトリックスの比較
		/// <summary>Equals them.</summary>
		public override bool Equals(object obj)
		{
			// Delegates to operator ==, so two distinct matrices with identical elements compare
			// equal.
			if (obj == null) return false;
			if (obj is Matrix3d)
			{
				Matrix3d m = obj as Matrix3d;
				return this == m;
			}
			return false;
		}
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator ==(Matrix3d lhs, Matrix3d rhs)
		{
			// Two nulls are equal and one null is not; the object casts compare references without
			// calling this operator again. Otherwise all sixteen elements must match exactly with
			// no tolerance, so values differing only by rounding compare unequal.
			if ((object)lhs == null) return ((object)rhs == null) ? true : false;
			if ((object)rhs == null) return false;
			if ((object)lhs == (object)rhs) return true;//timesaver         
			return
				lhs.mat[0, 0] == rhs.mat[0, 0] &&
				lhs.mat[0, 1] == rhs.mat[0, 1] &&
				lhs.mat[0, 2] == rhs.mat[0, 2] &&
				lhs.mat[0, 3] == rhs.mat[0, 3] &&

				lhs.mat[1, 0] == rhs.mat[1, 0] &&
				lhs.mat[1, 1] == rhs.mat[1, 1] &&
				lhs.mat[1, 2] == rhs.mat[1, 2] &&
				lhs.mat[1, 3] == rhs.mat[1, 3] &&

				lhs.mat[2, 0] == rhs.mat[2, 0] &&
				lhs.mat[2, 1] == rhs.mat[2, 1] &&
				lhs.mat[2, 2] == rhs.mat[2, 2] &&
				lhs.mat[2, 3] == rhs.mat[2, 3] &&

				lhs.mat[3, 0] == rhs.mat[3, 0] &&
				lhs.mat[3, 1] == rhs.mat[3, 1] &&
				lhs.mat[3, 2] == rhs.mat[3, 2] &&
				lhs.mat[3, 3] == rhs.mat[3, 3]
				;
		}
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator !=(Matrix3d lhs, Matrix3d rhs)
		{
			return !(lhs == rhs);
		}

		#region 複製

		//Cloner
		/// <returns></returns>
		public object Clone()
		{
			// Goes through the copy constructor, so the clone has its own element array.
			Matrix3d clone= new Matrix3d(this);
			return clone;
		}

		#endregion
	}
}
