/*
 * Records one intersection result: a curve together with two parameter ranges, one on each of the
 * two intersected curves, which SwapCurves can exchange. Instances serialize through
 * ISerializable. The protected constructor reads back the same three keys that GetObjectData
 * writes. SortCriteria is held only in memory, since GetObjectData writes just the curve and the
 * two ranges.
 */
using System;
using System.Runtime.Serialization;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    [Serializable]
    public class IntersectCurve : ISerializable
    {
        Curve.Curve curve;
        ParameterRange curve1ParamRange;
        ParameterRange curve2ParamRange;
        /// <summary>
        /// Ordering key set by callers through SortCriteria; it stays 0 until assigned.
        /// </summary>
        double sortCritera;

        public IntersectCurve(Curve.Curve curve, ParameterRange cp1,
            ParameterRange cp2)
        {
            this.curve = curve;
            this.curve1ParamRange = cp1;
            this.curve2ParamRange = cp2;
        }

        /// <summary>
        /// Deserialization constructor; the key strings must match those used in GetObjectData, or
        /// GetValue fails when reading.
        /// </summary>
        protected IntersectCurve(SerializationInfo info, StreamingContext context)
        {
            curve = (Curve.Curve)info.GetValue("Curve", typeof(Curve.Curve));
            curve1ParamRange = (ParameterRange)info.GetValue("Curve1ParamRange",
                typeof(ParameterRange));
            curve2ParamRange = (ParameterRange)info.GetValue("Curve2ParamRange",
                typeof(ParameterRange));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Curve", curve, typeof(Curve.Curve));
            info.AddValue("Curve1ParamRange", curve1ParamRange,
                typeof(ParameterRange));
            info.AddValue("Curve2ParamRange", curve2ParamRange,
                typeof(ParameterRange));
        }

        public Curve.Curve Curve
        {
            get { return curve; }
        }

        public ParameterRange Curve1ParameterRange
        {
            get { return curve1ParamRange; }
        }

        public ParameterRange Curve2ParameterRange
        {
            get { return curve2ParamRange; }
        }

        public double SortCriteria
        {
            get { return sortCritera; }
            set { sortCritera = value; }
        }

        /// <summary>
        /// Exchanges only the two parameter ranges. The intersection curve itself is kept, so the
        /// ranges again line up with the two curves once the caller treats them in the opposite
        /// order.
        /// </summary>
        public void SwapCurves()
        {
            Util.Swap<ParameterRange>(ref curve1ParamRange, ref curve2ParamRange);
        }

        public override string ToString()
        {
            string s = string.Format("IntersectCurve({0}, {1})",
                curve1ParamRange,
                curve2ParamRange);
            return s;
        }

    }
}
