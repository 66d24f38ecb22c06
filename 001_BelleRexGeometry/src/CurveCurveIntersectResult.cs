using System;
using System.Runtime.Serialization;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    /// <summary>
    /// A container for the result of intersecting two geometric objects.
    /// </summary>
    [Serializable]
    public class CurveCurveIntersectResult : IntersectResult, ISerializable
    {
        #region Private Members

        private Curve.Curve curve1;     //First curve.
        private Curve.Curve curve2;     //Second curve.

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="curve1">First curve.</param>
        /// <param name="curve2">Second curve.</param>
        public CurveCurveIntersectResult(Curve.Curve curve1, Curve.Curve curve2)
            : base()
        {
            this.curve1 = curve1;
            this.curve2 = curve2;
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// Protected constructor for deserialization.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected CurveCurveIntersectResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base data is read first by the base constructor, so these keys must not clash
            // with the base class's keys.
            curve1 = (Curve.Curve)info.GetValue("Curve1", typeof(Curve.Curve));
            curve2 = (Curve.Curve)info.GetValue("Curve2", typeof(Curve.Curve));
        }

        /// <summary>
        /// Serializes object.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Curve1", curve1, typeof(Curve.Curve));
            info.AddValue("Curve2", curve2, typeof(Curve.Curve));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets curve1.
        /// </summary>
        public Curve.Curve Curve1
        {
            get
            {
                return curve1;
            }
        }

        /// <summary>
        /// Gets ccurve2.
        /// </summary>
        public Curve.Curve Curve2
        {
            get
            {
                return curve2;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Swaps order of curves.
        /// </summary>
        public override void SwapCurves()
        {
            // The curves are swapped first and then the base swaps its own data, which presumably
            // includes each point's parameters, so the parameters keep matching their curves.
            Util.Swap(ref curve1, ref curve2);

            base.SwapCurves();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Analyzes intersect point.
        /// </summary>
        /// <param name="intsecPoint">Intersection point.</param>
        protected override void AnalyzePoint(IntersectPoint intsecPoint)
        {
            // Both curves must be non-null here; the parameters are read against curve1 and curve2
            // in their current order.
            Vector3d tan1 = curve1.Direction(intsecPoint.Curve1Parameter);
            Vector3d tan2 = curve2.Direction(intsecPoint.Curve2Parameter);

            double dot = tan1.DotXY(tan2);
            // Reversing one tangent when they point apart makes the parallel test ignore
            // orientation.
            if (dot < 0.0)
            {
                tan1 = -tan1;
            }

            if (tan1.IsParallelXY(tan2))
            {
                intsecPoint.IntersectType = IntersectType.Tangential;
            }
            else
            {
                intsecPoint.IntersectType = IntersectType.Transversal;
            }

            //See if this intersection point is an end point of one of the curves.
            Point3d p = intsecPoint.Point;
            
            intsecPoint.IsEndPoint = false;

            // End-point detection uses only XY closeness, so points that differ only in Z count as
            // matching.
            if (curve1.GetStartPoint().AreCloseXY(p) || curve1.GetEndPoint().AreCloseXY(p))
            {
                if (curve1.IsOpen())
                {
                    intsecPoint.IsEndPoint = true;
                }
            }

            if (curve2.GetStartPoint().AreCloseXY(p) || curve2.GetEndPoint().AreCloseXY(p))
            {
                if (curve2.IsOpen())
                {
                    intsecPoint.IsEndPoint = true;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Provides a text representation.
        /// </summary>
        /// <returns>Text string.</returns>
        public override string ToString()
        {
            string s = string.Format("CurveCurveIntersectResult(Points={0},Curves={1})", _Points.Count, _Curves.Count);
            return s;
        }

        #endregion
    }
}
