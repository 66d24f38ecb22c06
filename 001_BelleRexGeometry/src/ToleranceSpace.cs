/*
 * Compares doubles within a non-negative epsilon, 0.001 unless set otherwise. It offers fuzzy
 * equality, fuzzy ordering, zero and one tests, and rounding to int.
 */
using System;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
	public class ToleranceSpace
	{
        public double Epsilon
        {
            set
            {
                // The absolute value is stored so that the < epsilon tests work; an input of -0.01
                // becomes 0.01.
                epsilon = System.Math.Abs(value);
            }
            get
            {
                return epsilon;
            }
        }
        private double epsilon = 0.001;

		public ToleranceSpace(double epsilon)
		{
			Epsilon = epsilon;
		}

		public bool AreClose(double value1, double value2)
		{
			// Exact equality returns early, so with an epsilon of 0 equal values still count as
			// close.
			if(value1 == value2)
				return true;

			return System.Math.Abs(value1 - value2) < epsilon;
		}

		public int DoubleToInt(double val)
		{
			// Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3.
			if(0 >= val)
				return((int)(val - .5));
			else
				return((int)(val + .5));
		}

		public bool GreaterThan(double value, double limit)
		{
			// Must exceed the limit by at least epsilon: with 0.001, 1.0005 is not greater than 1.
			return(value > limit && !AreClose(value,limit));
		}

		public bool GreaterThanOrClose(double value, double limit)
		{
			return(value > limit || AreClose(value,limit));
		}
		public bool IsBetweenZeroAndOne(double val)
		{
			return GreaterThanOrClose(val,0) && LessThanOrClose(val,1);
		}

		public bool IsOne(double value)
		{
			return System.Math.Abs(value - 1) < epsilon;
		}

		public bool IsZero(double value)
		{
			return System.Math.Abs(value) < epsilon;
		}

		public bool IsNotZero(double value)
		{
			return (!IsZero(value));
		}

		public bool LessThan(double value, double limit)
		{
			return (value < limit && !AreClose(value,limit));
		}

		public bool LessThanOrClose(double value, double limit)
		{
			return (value < limit || AreClose(value,limit));
		}
	}
}
