namespace BelleRex.Geometry
{
    using System;
    using BelleRex.Geometry.Math;

    /// <summary>
    /// Represents the u and v parameter ranges of a surface.
    /// </summary>
    [Serializable]
    public struct ParameterRange2d
    {
        private ParameterRange _uRange;
        private ParameterRange _vRange;

        /// <summary>
        /// Gets the sweep parameter range.
        /// </summary>
        public ParameterRange URange
        {
            get { return _uRange; }
            set { _uRange = value; }
        }

        /// <summary>
        /// Gets the profile parameter range.
        /// </summary>
        public ParameterRange VRange
        {
            get { return _vRange; }
            set { _vRange = value; }
        }

        public ParameterRange2d(double u, double v)
        {
            _uRange = new ParameterRange(u);
            _vRange = new ParameterRange(v);
        }

        public ParameterRange2d(double uStart, double uEnd, double vStart, double vEnd)
        {
            _uRange = new ParameterRange(uStart, uEnd);
            _vRange = new ParameterRange(vStart, vEnd);
        }

        public ParameterRange2d(ParameterRange uRange, ParameterRange vRange)
        {
            _uRange = uRange;
            _vRange = vRange;
        }
        
        /// <summary>
        /// Returns whether both parameter ranges are valid AND the range shall 
        /// allow to go forwards only.
        /// </summary>
        public bool IsValid()
        {
            // Both ranges must pass IsValid(false).
            bool isValidSoFar = _uRange.IsValid(false) && _vRange.IsValid(false);
            return isValidSoFar;
        }

        /// <summary>
        /// Determines whether the parameter t is inside the parameter 
        /// range of the sweep curve AND the profile curve.
        /// </summary>
        public bool InRange(double u, double v)
        {
            bool inRangeSoFar = _uRange.InRange(u) && _vRange.InRange(v);
            return inRangeSoFar;
        }

        /// <summary>
        /// Overlap needs both the u ranges and the v ranges to overlap.
        /// </summary>
        public bool IsOverlapping(ParameterRange2d range)
        {
            bool isOverlapping = _uRange.IsOverlapping(range._uRange) && _vRange.IsOverlapping(range._vRange);
            return isOverlapping;
        }
    }
}
