namespace BelleRex.Geometry
{
    using System;

    /// <summary>
    /// Parameter range of a curve from Start to End. The bounds are kept as given, so a range
    /// may run backwards (End below Start). Tolerant tests use the parameter space of the
    /// active tolerance.
    /// </summary>
    [Serializable]
    public struct ParameterRange
    {
        private double _start;
        private double _end;

        public double Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public double End
        {
            get { return _end; }
            set { _end = value; }
        }

        public ParameterRange(double t)
        {
            _start = t;
            _end = t;
        }

        public ParameterRange(double start, double end)
        {
            _start = start;
            _end = end;
        }

        /// <summary>
        /// End - Start; negative for a reversed range.
        /// </summary>
        public double Length()
        {
            return _end - _start;
        }

        public double Middle()
        {
            return (_start + _end) / 2;
        }

        /// <summary>
        /// The parameter at fraction t, 0 at Start and 1 at End.
        /// </summary>
        public double Interpolate(double t)
        {
            return _start + t * (_end - _start);
        }

        /// <summary>
        /// The fraction of u, 0 at Start and 1 at End.
        /// </summary>
        public double Normalize(double u)
        {
            return (u - _start) / (_end - _start);
        }

        public bool IsValid(bool allowReversed)
        {
            bool finite = !double.IsNaN(_start) && !double.IsInfinity(_start) && !double.IsNaN(_end) && !double.IsInfinity(_end);
            return finite && (allowReversed || _start <= _end);
        }

        public bool IsAtStart(double u)
        {
            return ActiveTolerance.Tolerance.ParameterSpace.AreClose(u, _start);
        }

        public bool IsAtEnd(double u)
        {
            return ActiveTolerance.Tolerance.ParameterSpace.AreClose(u, _end);
        }

        /// <summary>
        /// Start &lt;= u &lt;= End, accepting u up to the parameter tolerance outside.
        /// </summary>
        public bool InRange(double u)
        {
            ToleranceSpace parameter = ActiveTolerance.Tolerance.ParameterSpace;
            return parameter.GreaterThanOrClose(u, _start) && parameter.LessThanOrClose(u, _end);
        }

        /// <summary>
        /// As InRange(u); with a modulus (the end of a closed curve) u may also lie one modulus
        /// beyond either side.
        /// </summary>
        public bool InRange(double u, double? modulus)
        {
            if (InRange(u))
            {
                return true;
            }
            return modulus.HasValue && (InRange(u - modulus.Value) || InRange(u + modulus.Value));
        }

        /// <summary>
        /// u clamped into [Start, End].
        /// </summary>
        public double Clamp(double u)
        {
            if (u < _start)
            {
                return _start;
            }
            if (u > _end)
            {
                return _end;
            }
            return u;
        }

        /// <summary>
        /// The part of range inside this one, or null when they do not meet.
        /// </summary>
        public ParameterRange? Clamp(ParameterRange range)
        {
            double start = System.Math.Max(_start, range._start);
            double end = System.Math.Min(_end, range._end);
            if (start > end)
            {
                return null;
            }
            return new ParameterRange(start, end);
        }

        /// <summary>
        /// Both ranges share at least one parameter, within the parameter tolerance.
        /// </summary>
        public bool IsOverlapping(ParameterRange range)
        {
            double start = System.Math.Max(System.Math.Min(_start, _end), System.Math.Min(range._start, range._end));
            double end = System.Math.Min(System.Math.Max(_start, _end), System.Math.Max(range._start, range._end));
            return ActiveTolerance.Tolerance.ParameterSpace.LessThanOrClose(start, end);
        }

        /// <summary>
        /// As IsOverlapping(range); with a modulus (the end of a closed curve) range is also
        /// tried shifted by one modulus to either side, across the seam.
        /// </summary>
        public bool IsOverlapping(ParameterRange range, double? modulus)
        {
            if (IsOverlapping(range))
            {
                return true;
            }
            return modulus.HasValue &&
                (IsOverlapping(new ParameterRange(range._start - modulus.Value, range._end - modulus.Value)) ||
                 IsOverlapping(new ParameterRange(range._start + modulus.Value, range._end + modulus.Value)));
        }

        /// <summary>
        /// Maps a poly-curve parameter t (segment index + fraction) onto the parameters after the
        /// segment k = floor(s) was split in two at s: the first half runs from k to k + 1, the
        /// second from k + 1 to k + 2, and later segments move up by one.
        /// </summary>
        public static double UpdateParameterIfSplitAt(double s, double t)
        {
            double k = System.Math.Floor(s);
            if (t <= k)
            {
                return t;
            }
            if (t <= s)
            {
                return k + (t - k) / (s - k);
            }
            if (t < k + 1)
            {
                return k + 1 + (t - s) / (k + 1 - s);
            }
            return t + 1;
        }
    }
}
