using System;
using System.Runtime.Serialization;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    /// <summary>
    /// Defines an intersections between Curve objects.
    /// </summary>
    [Serializable]
    public class IntersectPoint : ISerializable
    {
        #region Private Members

        private Point3d point;          //Intersection point.
        private double curve1Param;     //Parameter on first curve.
        private double curve2Param;     //Parameter on second curve.
        private IntersectType type;     //Type of intersection.
        private bool isEndPoint;        //If the intersection is at an end point of a curve.
        private double sortCritera;     //A value used in sorting curve parameters.

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p">Intersection point.</param>
        /// <param name="cp1">Parameter on first curve.</param>
        /// <param name="cp2">Parameter on second curve.</param>
        public IntersectPoint(Point3d p, double cp1, double cp2)
        {
            // The parameters are stored as given; nothing checks that they lie in either curve's
            // parameter range.
            point = p;
            curve1Param = cp1;
            curve2Param = cp2;
            isEndPoint = false;
            // The intersection type is left at the enum default until AnalyzeType or a result's
            // AnalyzePoint sets it.
            sortCritera = 0.0;
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// Protected constructor for deserialization.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected IntersectPoint(SerializationInfo info, StreamingContext context)
        {
            // The sort criterion is not among the serialized values, so a deserialized point
            // always has it at 0.0.
            point = (Point3d)info.GetValue("Point", typeof(Point3d));
            curve1Param = info.GetDouble("Curve1Param");
            curve2Param = info.GetDouble("Curve2Param");
            type = (IntersectType)info.GetValue("IntersectType", typeof(IntersectType));
            isEndPoint = info.GetBoolean("IsEndPoint");
        }

        /// <summary>
        /// Serializes object.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Point", point, typeof(Point3d));
            info.AddValue("Curve1Param", curve1Param);
            info.AddValue("Curve2Param", curve2Param);
            info.AddValue("IntersectType", type, typeof(IntersectType));
            info.AddValue("IsEndPoint", isEndPoint);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets intersection point.
        /// </summary>
        public Point3d Point
        {
            get
            {
                return point;
            }
        }

        /// <summary>
        /// Gets curve1 parameter.
        /// </summary>
        public double Curve1Parameter
        {
            get
            {
                return curve1Param;
            }
        }

        /// <summary>
        /// Gets curve2 parameter.
        /// </summary>
        public double Curve2Parameter
        {
            get
            {
                return curve2Param;
            }
        }

        /// <summary>
        /// Gets intersect type.
        /// </summary>
        public IntersectType IntersectType
        {
            get
            {
                return type;
            }

            internal set
            {
                type = value;
            }
        }
        
        /// <summary>
        /// Gets is intersect point an end point of one of the curves.
        /// </summary>
        public bool IsEndPoint
        {
            get
            {
                return isEndPoint;
            }

            internal set
            {
                isEndPoint = value;
            }
        }

        /// <summary>
        /// The sort criteria.
        /// </summary>
        internal double SortCriteria
        {
            get
            {
                return sortCritera;
            }

            set
            {
                sortCritera = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Analyzes the type of intersect point.
        /// </summary>
        /// <param name="result">Result container.</param>
        internal void AnalyzeType(CurveCurveIntersectResult result)
        {
            // A null result leaves the type and the end-point flag unchanged.
            if (result != null)
            {
                Vector3d tan1 = result.Curve1.Direction(curve1Param);
                Vector3d tan2 = result.Curve2.Direction(curve2Param);

                // Flipping the first tangent when the dot product is negative makes opposite
                // directions compare like equal ones, so curves meeting head-on still count as
                // tangential.
                double dot = tan1.DotXY(tan2);
                if (dot < 0.0)
                {
                    tan1 = -tan1;
                }

                if (tan1.IsParallelXY(tan2))
                {
                    type = IntersectType.Tangential;
                }
                else
                {
                    type = IntersectType.Transversal;
                }

                //See if this intersection point is an end point of one of the curves.
                isEndPoint = false;
                // A point counts as an end point only when it is close to an end of an open curve;
                // a closed curve's start and end are not treated as ends.
                if (result.Curve1.GetStartPoint().AreCloseXY(point) || result.Curve1.GetEndPoint().AreCloseXY(
                    point))
                {
                    if (result.Curve1.IsOpen())
                    {
                        isEndPoint = true;
                    }
                }

                // This check is not an else branch, so either curve alone is enough to set the
                // flag.
                if (result.Curve2.GetStartPoint().AreCloseXY(point) || result.Curve2.GetEndPoint().AreCloseXY(
                    point))
                {
                    if (result.Curve2.IsOpen())
                    {
                        isEndPoint = true;
                    }
                }
            }
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Swaps curve1 and curve2 parameters.
        /// </summary>
        public void SwapCurves()
        {
            // Only the parameters are swapped; the point, type and end-point flag describe both
            // curves equally and stay as they are.
            Util.Swap(ref curve1Param, ref curve2Param);
        }
        
        /// <summary>
        /// Provides a text representation.
        /// </summary>
        /// <returns>Text string.</returns>
        public override string ToString()
        {
            string t = isEndPoint ? "e" : "i";
            string s = string.Format("IntersectPoint({0}, {1}, {2}, {3}, {4})", point.ToString(), curve1Param,
                curve2Param, type, t);
            
            return s;
        }

        #endregion
    }
}
