namespace BelleRex.Geometry.Math
{
    /// <summary>
    /// Elements are stored as mat[row, col] and act on column vectors, with translation in column 2
    /// of rows 0 and 1. The parameterless constructor leaves all nine elements zero, not the
    /// identity. Each instance gets its own array from the field initializer.
    /// </summary>
    [System.Serializable]
    public class Matrix2d : System.ICloneable
    {
        // Assume OpenGL style -- vectors are columns
        double[,] mat = new double[3, 3];

        // Constructors
        public Matrix2d() { }
        public Matrix2d(double m00, double m01, double m02,
                        double m10, double m11, double m12,
                        double m20, double m21, double m22)
        {
            this.SetRow(0, m00, m01, m02);
            this.SetRow(1, m10, m11, m12);
            this.SetRow(2, m20, m21, m22);
        }

        /// <summary>
        /// The 2x2 part is given row by row, tx and ty go to column 2, and the bottom row is fixed
        /// at 0 0 1.
        /// </summary>
        public Matrix2d(double m00, double m01, double m10, double m11, double tx, double ty)
        {
            this.SetRow(0, m00, m01, tx);
            this.SetRow(1, m10, m11, ty);
            this.SetRow(2, 0, 0, 1);
        }

        public Matrix2d(Matrix2d m)
        {
            this.SetRow(0, m.mat[0, 0], m.mat[0, 1], m.mat[0, 2]);
            this.SetRow(1, m.mat[1, 0], m.mat[1, 1], m.mat[1, 2]);
            this.SetRow(2, m.mat[2, 0], m.mat[2, 1], m.mat[2, 2]);
        }

        // Indexer style access
        public double this[int r, int c]
        {
            // Indices outside 0..2 throw IndexOutOfRangeException from the array.
            get { return this.mat[r, c]; }
            set { this.mat[r, c] = value; }
        }

        // Assign value of the argument matrix to this matrix.
        public void Set(Matrix2d m)
        {
            this.SetRow(0, m.mat[0, 0], m.mat[0, 1], m.mat[0, 2]);
            this.SetRow(1, m.mat[1, 0], m.mat[1, 1], m.mat[1, 2]);
            this.SetRow(2, m.mat[2, 0], m.mat[2, 1], m.mat[2, 2]);
        }

        // Set the values of an arbitrary matrix
        public void Set(double m00, double m01, double m02,
                        double m10, double m11, double m12,
                        double m20, double m21, double m22)
        {
            this.SetRow(0, m00, m01, m02);
            this.SetRow(1, m10, m11, m12);
            this.SetRow(2, m20, m21, m22);
        }

        // Set elements of a row of the matrix
        public void SetRow(int row, double a0, double a1, double a2)
        {
            this.mat[row, 0] = a0;
            this.mat[row, 1] = a1;
            this.mat[row, 2] = a2;
        }
        public void SetRow(int row, Vector3d a)
        {
            this.mat[row, 0] = a.X;
            this.mat[row, 1] = a.Y;
            this.mat[row, 2] = a.Z;
        }
        /// <summary>
        /// Only columns 0 and 1 are written; column 2 of the row keeps its previous value.
        /// </summary>
        public void SetRow(int row, Vector2d a)
        {
            this.mat[row, 0] = a.X;
            this.mat[row, 1] = a.Y;
        }

        public Vector3d GetRow(int row)
        {
            Vector3d row_vector = new Vector3d(this.mat[row, 0], this.mat[row, 1], this.mat[row, 2]);
            return row_vector;
        }

        // Set elements of a column of the matrix
        public void SetColumn(int col, double a0, double a1, double a2)
        {
            this.mat[0, col] = a0;
            this.mat[1, col] = a1;
            this.mat[2, col] = a2;
        }
        public void SetColumn(int col, Vector3d a)
        {
            this.mat[0, col] = a.X;
            this.mat[1, col] = a.Y;
            this.mat[2, col] = a.Z;
        }
        /// <summary>
        /// Only rows 0 and 1 are written; row 2 of the column keeps its previous value.
        /// </summary>
        public void SetColumn(int col, Vector2d a)
        {
            this.mat[0, col] = a.X;
            this.mat[1, col] = a.Y;
        }
        public Vector3d GetColumn(int col)
        {
            Vector3d column_vector = new Vector3d(this.mat[0, col], this.mat[1, col], this.mat[2, col]);
            return column_vector;
        }

        // Getters and setters for translation stored in the HCT
        public void SetTranslate(double tx, double ty)
        {
            // Only the translation entries change, and the 2x2 part and the bottom row are left as
            // they are. This can therefore follow MakeRotate or MakeScale.
            this.mat[0, 2] = tx;
            this.mat[1, 2] = ty;
        }
        public void SetTranslate(Vector2d v)
        {
            this.SetTranslate(v.X, v.Y);
        }
        public Vector2d GetTranslate()
        {
            Vector2d t = new Vector2d(this.mat[0, 2], this.mat[1, 2]);
            return t;
        }

        #region Types of matrices and construction
        /// <summary>
        /// Change this matrix to an identity transform.
        /// </summary>
        public void MakeIdentity()
        {
            this.SetRow(0, 1, 0, 0);
            this.SetRow(1, 0, 1, 0);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Create an identity matrix.
        /// </summary>
        public static Matrix2d Identity()
        {
            Matrix2d m = new Matrix2d();
            m.MakeIdentity();
            return m;
        }

        /// <summary>
        /// Change this matrix to a scale transform.
        /// </summary>
        public void MakeScale(Vector2d v)
        {
            this.MakeScale(v.X, v.Y);
        }

        /// <summary>
        /// Change this matrix to a scale transform.
        /// </summary>
        public void MakeScale(double sx, double sy)
        {
            this.SetRow(0, sx, 0, 0);
            this.SetRow(1, 0, sy, 0);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Change this matrix to a uniform scale.
        /// </summary>
        public void MakeScale(double uniformScale)
        {
            this.SetRow(0, uniformScale, 0, 0);
            this.SetRow(1, 0, uniformScale, 0);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Create a scale matrix.
        /// </summary>
        public static Matrix2d Scale(double sx, double sy)
        {
            Matrix2d s = new Matrix2d();
            s.MakeScale(sx, sy);
            return s;
        }

        /// <summary>
        /// Create a scale matrix.
        /// </summary>
        public static Matrix2d Scale(Vector2d v)
        {
            Matrix2d s = new Matrix2d();
            s.MakeScale(v.X, v.Y);
            return s;
        }

        /// <summary>
        /// Create a uniform scale matrix.
        /// </summary>
        public static Matrix2d Scale(double uniformScale)
        {
            Matrix2d s = new Matrix2d();
            s.MakeScale(uniformScale);
            return s;
        }

        /// <summary>
        /// Change this matrix to a translation transform.
        /// </summary>
        public void MakeTranslate(Vector2d v)
        {
            this.MakeTranslate(v.X, v.Y);
        }

        /// <summary>
        /// Change this matrix to a translation transform.
        /// </summary>
        public void MakeTranslate(double tx, double ty)
        {
            this.SetRow(0, 1, 0, tx);
            this.SetRow(1, 0, 1, ty);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Create a translation matrix.
        /// </summary>
        public static Matrix2d Translate(double tx, double ty)
        {
            Matrix2d t = new Matrix2d();
            t.MakeTranslate(tx, ty);
            return t;
        }

        /// <summary>
        /// Create a translation matrix.
        /// </summary>
        public static Matrix2d Translate(Vector2d v)
        {
            Matrix2d t = new Matrix2d();
            t.MakeTranslate(v.X, v.Y);
            return t;
        }

        /// <summary>
        /// Change this matrix to a rotate transform that rotates objects a
        /// specified angle in counterclockwise direction.
        /// </summary>
        public void MakeRotate(Angle angle)
        {
            double a = angle.InRadians;
            double c = System.Math.Cos(a);
            double s = System.Math.Sin(a);
            // With column vectors this turns counterclockwise. Example: at 90 degrees, (1, 0) maps
            // to about (0, 1). The cosine of pi/2 is not exactly zero in double, so a small
            // residue remains.
            this.SetRow(0, c, -s, 0);
            this.SetRow(1, s, c, 0);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Create a rotation matrix that rotates objects a specified angle in
        /// counterclockwise direction.
        /// </summary>
        public static Matrix2d Rotate(Angle angle)
        {
            Matrix2d m = new Matrix2d();
            m.MakeRotate(angle);
            return m;
        }

        /// <summary>
        /// Change this matrix to a orthonormal coordinate system transform.  The
        /// supplied x and y axes get transformed to become the x and y axes in
        /// columns zero and one of the HCT.
        /// </summary>
        public void MakeRotate(Vector2d xaxis, Vector2d yaxis)
        {
            // The axes become columns 0 and 1 as given. They are neither normalized nor checked
            // for orthogonality, so non-unit or skewed axes produce scale or shear.
            this.SetRow(0, xaxis.X, yaxis.X, 0);
            this.SetRow(1, xaxis.Y, yaxis.Y, 0);
            this.SetRow(2, 0, 0, 1);
        }

        /// <summary>
        /// Create a orthonormal coordinate system transform.  The supplied x and
        /// y axes get transformed to become the x and y axes in columns zero and
        /// one of the HCT.
        /// </summary>
        public static Matrix2d Rotate(Vector2d xaxis, Vector2d yaxis)
        {
            Matrix2d m = new Matrix2d();
            m.MakeRotate(xaxis, yaxis);
            return m;
        }
        #endregion

        #region Multiplication of a matrix by a scalar
        // Multiplication of a matrix by a scalar
        public static Matrix2d operator *(double s, Matrix2d m)
        {
            Matrix2d ret = new Matrix2d(s * m[0, 0], s * m[0, 1], s * m[0, 2],
                                        s * m[1, 0], s * m[1, 1], s * m[1, 2],
                                        s * m[2, 0], s * m[2, 1], s * m[2, 2]);
            return ret;
        }

        // Multiplication of a matrix by a scalar
        public static Matrix2d operator *(Matrix2d m, double s)
        {
            Matrix2d ret = s * m;
            return ret;
        }

        // Division of a matrix by a scalar
        public static Matrix2d operator /(Matrix2d m, double s)
        {
            // This multiplies by the reciprocal. An s of zero gives infinite or NaN elements
            // instead of an exception.
            double invs = 1.0 / s;
            Matrix2d ret = invs * m;
            return ret;
        }
        #endregion

        #region Matrix addition and subtraction
        // Addition of two matrices
        public static Matrix2d operator +(Matrix2d m1, Matrix2d m2)
        {
            Matrix2d ret = new Matrix2d();
            for (int i = 0; i < 3; i++)
            {
                ret[i, 0] = m1[i, 0] + m2[i, 0];
                ret[i, 1] = m1[i, 1] + m2[i, 1];
                ret[i, 2] = m1[i, 2] + m2[i, 2];
            }
            return ret;
        }

        // Subtraction of two matrices
        public static Matrix2d operator -(Matrix2d m1, Matrix2d m2)
        {
            Matrix2d ret = new Matrix2d();
            for (int i = 0; i < 3; i++)
            {
                ret[i, 0] = m1[i, 0] - m2[i, 0];
                ret[i, 1] = m1[i, 1] - m2[i, 1];
                ret[i, 2] = m1[i, 2] - m2[i, 2];
            }
            return ret;
        }
        #endregion

        #region Multiplication of two matrices
        // Multiplication of two matrices
        public static Matrix2d operator *(Matrix2d m1, Matrix2d m2)
        {
            // With column vectors, m1 * m2 applies m2 first. Example: Translate(3, 0) * Scale(2)
            // sends the point (1, 0) to (2, 0) and then to (5, 0).
            Matrix2d ret = new Matrix2d();

            ret[0, 0] = Matrix2d.InnerProduct(m1, m2, 0, 0);
            ret[0, 1] = Matrix2d.InnerProduct(m1, m2, 0, 1);
            ret[0, 2] = Matrix2d.InnerProduct(m1, m2, 0, 2);

            ret[1, 0] = Matrix2d.InnerProduct(m1, m2, 1, 0);
            ret[1, 1] = Matrix2d.InnerProduct(m1, m2, 1, 1);
            ret[1, 2] = Matrix2d.InnerProduct(m1, m2, 1, 2);

            ret[2, 0] = Matrix2d.InnerProduct(m1, m2, 2, 0);
            ret[2, 1] = Matrix2d.InnerProduct(m1, m2, 2, 1);
            ret[2, 2] = Matrix2d.InnerProduct(m1, m2, 2, 2);
            return ret;
        }
        #endregion

        #region In-place matrix multiplication
        // In-place multiplication of two matrices
        public void Multiply(Matrix2d m1, Matrix2d m2)
        {
            // This == compares element values, not references. A distinct matrix with equal values
            // takes the same branch, which gives the same product because only values are read.
            if (m1 == this)
            {
                this.PostMultiply(m2);
                return;
            }
            if (m2 == this)
            {
                this.PreMultiply(m1);
                return;
            }
            this.mat[0, 0] = Matrix2d.InnerProduct(m1, m2, 0, 0);
            this.mat[0, 1] = Matrix2d.InnerProduct(m1, m2, 0, 1);
            this.mat[0, 2] = Matrix2d.InnerProduct(m1, m2, 0, 2);
            this.mat[1, 0] = Matrix2d.InnerProduct(m1, m2, 1, 0);
            this.mat[1, 1] = Matrix2d.InnerProduct(m1, m2, 1, 1);
            this.mat[1, 2] = Matrix2d.InnerProduct(m1, m2, 1, 2);
            this.mat[2, 0] = Matrix2d.InnerProduct(m1, m2, 2, 0);
            this.mat[2, 1] = Matrix2d.InnerProduct(m1, m2, 2, 1);
            this.mat[2, 2] = Matrix2d.InnerProduct(m1, m2, 2, 2);
        }

        // Premultiply an in-place matrix.
        public void PreMultiply(Matrix2d other)
        {
            if ((object)other == (object)this)
            {
                other = new Matrix2d(this);
            }
            {
                double a, b, c;
                for (int i = 0; i < 3; i++)
                {
                    // Column i of other * this reads only column i of this, so columns are written
                    // one at a time for the same reason.
                    a = Matrix2d.InnerProduct(other, this, 0, i);
                    b = Matrix2d.InnerProduct(other, this, 1, i);
                    c = Matrix2d.InnerProduct(other, this, 2, i);
                    this.SetColumn(i, a, b, c);
                }
            }
        }

        // Postmultiply an in-place matrix.
        public void PostMultiply(Matrix2d other)
        {
            if ((object)other == (object)this)
            {
                other = new Matrix2d(this);
            }
            {
                double a, b, c;
                for (int i = 0; i < 3; i++)
                {
                    // Row i of this * other reads only row i of this and all of other. Each row
                    // can therefore be overwritten as soon as it is computed without disturbing
                    // later rows.
                    a = Matrix2d.InnerProduct(this, other, i, 0);
                    b = Matrix2d.InnerProduct(this, other, i, 1);
                    c = Matrix2d.InnerProduct(this, other, i, 2);
                    this.SetRow(i, a, b, c);
                }
            }
        }
        #endregion

        #region Multiplication of matrix and point operations
        // Multiplication of a matrix and a vector (x,y,0).
        public static Vector2d operator *(Matrix2d m, Vector2d v)
        {
            // Vectors ignore column 2, so translation never moves a direction, and the bottom row
            // is not used either.
            Vector2d ret = Matrix2d.Transform2x2(m, v);
            return ret;
        }

        // Multiplication of a matrix and a point (x,y,1).
        public static Point2d operator *(Matrix2d m, Point2d p)
        {
            // The result is divided by the homogeneous w. For a matrix whose bottom row is 0 0 1,
            // w is 1. If w is zero, the double division yields infinite or NaN coordinates rather
            // than throwing. Example: Translate(3, 4) applied to (1, 2) gives (4, 6).
            double denom = 1 / (m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2]);
            Point2d ret = new Point2d(
                (m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2]) * denom,
                (m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2]) * denom);
            return ret;
        }

        // Multiplication of a matrix and a general vector.
        public static Vector3d operator *(Matrix2d m, Vector3d v)
        {
            Vector3d ret = new Vector3d(m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
                            m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
                            m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);

            return ret;
        }

        // Special matrix vector multiplication --- extremely fast
        public static Vector2d Transform2x2(Matrix2d m, Vector2d v)
        {
            Vector2d ret = new Vector2d(m[0, 0] * v.X + m[0, 1] * v.Y,
                                        m[1, 0] * v.X + m[1, 1] * v.Y);
            return ret;
        }

        // Special matrix vector multiplication --- extremely fast
        public static Point2d Transform2x2(Matrix2d m, Point2d p)
        {
            // Unlike operator * with a point, this drops the translation and the w division and
            // applies only the upper 2x2.
            Point2d ret = new Point2d(m[0, 0] * p.X + m[0, 1] * p.Y,
                                      m[1, 0] * p.X + m[1, 1] * p.Y);
            return ret;
        }
        #endregion

        #region Matrix inverse
        private bool Invert3x3(Matrix2d m)
        {
            // if *this and the matrix to compute the inverse of
            // are the same, then copy the matrix to a temporary
            // and compute the inverse from it
            if ((object)this == (object)m)
            {
                Matrix2d temp = new Matrix2d(m);
                return this.Invert3x3(temp);
            }

            double m00 = m.mat[0, 0], m01 = m.mat[0, 1], m02 = m.mat[0, 2];
            double m10 = m.mat[1, 0], m11 = m.mat[1, 1], m12 = m.mat[1, 2];
            double m20 = m.mat[2, 0], m21 = m.mat[2, 1], m22 = m.mat[2, 2];

            this.mat[0, 0] = m11 * m22 - m12 * m21;
            this.mat[0, 1] = m02 * m21 - m01 * m22;
            this.mat[0, 2] = m01 * m12 - m02 * m11;

            // The determinant is expanded down column 0. Row 0 of this matrix now holds the
            // cofactors of that column, so it is also the first row of the adjugate.
            double det = m00 * this.mat[0, 0] + m10 * this.mat[0, 1] + m20 * this.mat[0, 2];
            // Only an exact zero is rejected, so a nearly singular matrix still inverts, with very
            // large entries. When false is returned, row 0 already holds the unscaled cofactors
            // and rows 1 and 2 keep their previous values.
            if (det == 0)
            {
                return false;
            }
            double reciprocalDeterminant = 1 / det;

            // Each cofactor computed below uses exactly one of m00, m10 and m20. Scaling those
            // three once divides all six remaining entries by the determinant without a further
            // multiply per entry.
            m00 *= reciprocalDeterminant; m10 *= reciprocalDeterminant; m20 *= reciprocalDeterminant;
            this.mat[0, 0] *= reciprocalDeterminant; this.mat[0, 1] *= reciprocalDeterminant; this.mat[0, 2] *= reciprocalDeterminant;

            this.mat[1, 0] = m12 * m20 - m10 * m22;
            this.mat[1, 1] = m00 * m22 - m02 * m20;
            this.mat[1, 2] = m02 * m10 - m00 * m12;

            this.mat[2, 0] = m10 * m21 - m11 * m20;
            this.mat[2, 1] = m01 * m20 - m00 * m21;
            this.mat[2, 2] = m00 * m11 - m01 * m10;

            return true; // success
        }

        // Fill this matrix with the inverse of the supplied matrix.
        public bool Invert(Matrix2d m)
        {
            return Invert3x3(m);
        }

        // Invert this matrix.
        public bool Invert()
        {
            return Invert(this);
        }
        #endregion

        #region miscellaneous
        // As a transformation matrix, the transpose is not the operation you want.
        // Transposing mixes vectors and points.
        // The mat[0,2], mat[1,2], and mat[2,0], mat[2,1] values are not zeroed
        // after the transpose operation.  Use Transpose2x2() to transpose only
        // the upper 2x2.
        public void Transpose()
        {
            BelleRex.Geometry.Math.Util.Swap<double>(ref mat[0, 1], ref mat[1, 0]);
            BelleRex.Geometry.Math.Util.Swap<double>(ref mat[0, 2], ref mat[2, 0]);
            BelleRex.Geometry.Math.Util.Swap<double>(ref mat[1, 2], ref mat[2, 1]);
        }

        // Transpose the upper 2x2 only.
        public void Transpose2x2()
        {
            BelleRex.Geometry.Math.Util.Swap<double>(ref mat[0, 1], ref mat[1, 0]);
        }

        // Fill this matrix with the supplied matrix whose x and y axes are orthonormalized.
        public void OrthoNormalize(Matrix2d m)
        {
            Vector2d xAxis = new Vector2d(m.mat[0, 0], m.mat[1, 0]);
            Vector2d yAxis = new Vector2d(m.mat[0, 1], m.mat[1, 1]);

            Vector2d u1 = xAxis;
            double lenSqU1 = u1.LengthSq();
            // The projection divides by the squared length of the unnormalized x axis, so it must
            // be computed before u1 is normalized. Example: x = (2, 0) and y = (1, 1) give a
            // projection of (1, 0) and u2 = (0, 1). A zero x axis makes this zero divided by zero,
            // which yields NaN.
            Vector2d u2 = yAxis - (yAxis * u1 / lenSqU1) * u1;
            u1.Normalize();
            u2.Normalize();

            this.mat[0, 0] = u1.X;
            this.mat[1, 0] = u1.Y;

            this.mat[0, 1] = u2.X;
            this.mat[1, 1] = u2.Y;

            // Translation and the bottom row are copied unchanged; only columns 0 and 1 of the
            // upper 2x2 are replaced.
            this.mat[0, 2] = m.mat[0, 2];
            this.mat[1, 2] = m.mat[1, 2];

            this.mat[2, 0] = m.mat[2, 0];
            this.mat[2, 1] = m.mat[2, 1];
            this.mat[2, 2] = m.mat[2, 2];
        }

        public bool IsOrthogonal()
        {
            // do the test with a little slop factor
            Vector2d xAxis = new Vector2d(mat[0, 0], mat[1, 0]);
            Vector2d yAxis = new Vector2d(mat[0, 1], mat[1, 1]);
            // The tolerance is absolute on the dot product, so it tightens as the axes get longer.
            // Axes of length 1000 pass only if the cosine of their angle is below 1e-12.
            double ortho = System.Math.Abs(xAxis * yAxis);
            bool isOrthogonal = (ortho < 0.000001);
            return isOrthogonal;
        }

        public bool IsOrthonormal()
        {
            // do the test with a little slop factor
            Vector2d xAxis = new Vector2d(mat[0, 0], mat[1, 0]);
            Vector2d yAxis = new Vector2d(mat[0, 1], mat[1, 1]);
            double ortho = System.Math.Abs(xAxis * yAxis);
            bool isOrthogonal = (ortho < 0.000001);
            // Squared lengths are compared with 1, so an axis length within about 5e-7 of 1
            // passes. A reflection, whose determinant is -1, also counts as orthonormal.
            double xLen = xAxis.LengthSq();
            double yLen = yAxis.LengthSq();
            bool isOrthoNormal =
                ((System.Math.Abs(xLen - 1) < 0.000001) &&
                 (System.Math.Abs(yLen - 1) < 0.000001));

            return isOrthoNormal && isOrthogonal;
        }

        // Determinant of the full 3x3 matrix.
        public double Determinant()
        {
            // This expands along row 0, with a00, a10 and a20 as the cofactors of mat[0, 0],
            // mat[0, 1] and mat[0, 2]. With a bottom row of 0 0 1 it reduces to m00 * m11 - m01 *
            // m10, for example 6 for Scale(2, 3).
            double a00 = mat[1, 1] * mat[2, 2] - mat[2, 1] * mat[1, 2];
            double a10 = -1 * (mat[1, 0] * mat[2, 2] - mat[2, 0] * mat[1, 2]);
            double a20 = mat[1, 0] * mat[2, 1] - mat[2, 0] * mat[1, 1];
            double d = mat[0, 0] * a00 + mat[0, 1] * a10 + mat[0, 2] * a20;
            return d;
        }

        // This is used internally to speed the inline multiplication
        private static double InnerProduct(Matrix2d m1, Matrix2d m2, int row, int col)
        {
            double value = (m1[row, 0] * m2[0, col]) +
                           (m1[row, 1] * m2[1, col]) +
                           (m1[row, 2] * m2[2, col]);
            return value;
        }
        #endregion

        #region Equals override and Equality
        public override bool Equals(System.Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is Matrix2d)
            {
                Matrix2d mat = obj as Matrix2d;
                // This dispatches to the value-comparing operator == below.
                return this == mat;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // This override of the equality operator allows handling of null and transitivity correctly.
        public static bool operator ==(Matrix2d lhs, Matrix2d rhs)
        {
            if (((object)lhs) == null)
            {
                return ((object)rhs) == null;
            }
            if (((object)rhs) == null)
            {
                return false;
            }
            // The same reference returns true before any element is compared. A matrix holding NaN
            // therefore equals itself, while a value copy of it does not.
            if (((object)lhs) == (object)rhs)
            {
                return true;
            }
            // Elements are compared exactly, with no tolerance. Results of different but
            // mathematically equal computations can differ in the last bit.
            return (lhs.mat[0, 0] == rhs.mat[0, 0]) &&
                   (lhs.mat[0, 1] == rhs.mat[0, 1]) &&
                   (lhs.mat[0, 2] == rhs.mat[0, 2]) &&
                   (lhs.mat[1, 0] == rhs.mat[1, 0]) &&
                   (lhs.mat[1, 1] == rhs.mat[1, 1]) &&
                   (lhs.mat[1, 2] == rhs.mat[1, 2]) &&
                   (lhs.mat[2, 0] == rhs.mat[2, 0]) &&
                   (lhs.mat[2, 1] == rhs.mat[2, 1]) &&
                   (lhs.mat[2, 2] == rhs.mat[2, 2]);
        }

        public static bool operator !=(Matrix2d lhs, Matrix2d rhs)
        {
            return !(lhs == rhs);
        }
        #endregion

        #region ICloneable methods
        public object Clone()
        {
            // The copy constructor copies the nine values into the new instance's own array, so
            // the clone shares no storage with this matrix.
            Matrix2d mat = new Matrix2d(this);
            return mat;
        }
        #endregion
    }
}
