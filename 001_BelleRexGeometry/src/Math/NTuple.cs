/*
 * Stores a fixed-length sequence of doubles copied from arrays, other tuples, points or vectors,
 * and converts it to and from comma-separated text that always uses '.' as the decimal separator.
 * A tuple with no components keeps a null array, so Size reports 0 and ToArray returns null rather
 * than an empty array.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using NPack;
using NPack.Interfaces;

namespace BelleRex.Geometry.Math
{
	[Serializable] public class NTuple
	{
		private double[] items = null;

		public int Size { get { return items != null ? items.Length : 0; } }

		/// <summary>
		/// Any n below 1 leaves the array null, giving a tuple of size 0.
		/// </summary>
		public NTuple(int n) { if(n >= 1) { items = new double[n]; } }
		public NTuple(double a0) : this(new[] { a0 }) { }
		public NTuple(double a0, double a1) : this(new[] { a0, a1 }) { }
		public NTuple(double a0, double a1, double a2) : this(new[] { a0, a1, a2 }) { }
		public NTuple(double a0, double a1, double a2, double a3) : this(new[] { a0, a1, a2, a3 }) { }
		public NTuple(Point2d p) : this(p.X, p.Y) { }
		public NTuple(Point3d p) : this(p.X, p.Y, p.Z) { }
		public NTuple(Point4d p) : this(p.X, p.Y, p.Z, p.W) { }
		public NTuple(Vector2d v) : this(v.X, v.Y) { }
		public NTuple(Vector3d v) : this(v.X, v.Y, v.Z) { }
		public NTuple(Vector4d v) : this(v.X, v.Y, v.Z, v.W) { }

		public NTuple(double[] v)
		{
			if(v != null && v.Length > 0)
			{
				// The copy keeps later changes to the caller's array from reaching this tuple.
				items = v.ToArray();
			}
		}

		public NTuple(NTuple ntuple)
		{
			if(ntuple.Size >= 1)
			{
				items = ntuple.ToArray();
			}
		}

		public double this[int i]
		{
			get { return items[i]; }
			set { items[i] = value; }
		}

		public double[] ToArray()
		{
			double[] result = null;
			var size = Size;

			if(size >= 1)
			{
				result = items.ToArray();
			}

			return result;
		}

		public override string ToString()
		{
			var formatInfo = new NumberFormatInfo();

			formatInfo.NumberDecimalSeparator = ".";
			formatInfo.CurrencyDecimalSeparator = ".";

			var sb = new StringBuilder();

			for(var i = 0; i < items.Length; i++)
			{
				sb.Append(items[i].ToString(formatInfo));

				if(i < items.Length - 1)
				{
					sb.Append(",");
				}
			}

			return sb.ToString();
		}

		public static NTuple FromString(string str, int n)
		{
			var formatInfo = new NumberFormatInfo();

			formatInfo.NumberDecimalSeparator = ".";
			formatInfo.CurrencyDecimalSeparator = ".";

			// The text is split into at most n fields, so any surplus stays joined in the last
			// field and fails to parse. Unparsed or missing fields stay 0: "1.5,2,3" with n = 2
			// gives 1.5 and 0.
			var strArray = str.Split(new[] { ',' }, n);
			var array = new double[n];

			for(var i = 0; i < strArray.Length; i++)
			{
				double.TryParse(strArray[i], NumberStyles.Float, formatInfo, out array[i]);
			}

			return new NTuple(array);
		}
	}
}
