/*
 * Keeps one shared TrimFactory in a static field, mapping each curve to a TrimHistory.
 * GetCurveTrimHistory returns the stored history, or creates, stores and returns a new one, so
 * each curve key has at most one history. Keys are matched by the curve's Equals and GetHashCode.
 * A TrimHistory holds its curve and a list of parameter ranges.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry
{
    public class TrimFactory
    {        
        private static TrimFactory _Istance = new TrimFactory();
        public static TrimFactory Instance { get { return _Istance; } }

        private Dictionary<Curve.Curve, TrimHistory> curveTrims = new Dictionary<BelleRex.Geometry.Curve.Curve, TrimHistory>();

        private TrimHistory GetCurveTrimHistory(Curve.Curve curve)
        {
            TrimHistory trim = null;
            if (curveTrims.ContainsKey(curve))
            {
                trim = curveTrims[curve];
            }
            else
            {
                trim = new TrimHistory(curve);
                curveTrims.Add(curve, trim);
            }
            return trim;
        }

        public Curve.Curve TrimCurve(Curve.Curve curve, ParameterRange newRange)
        {
            return null;


        }
    }

    public class TrimHistory
    {
        private Curve.Curve curve;
        private List<ParameterRange> history = new List<ParameterRange>();
        public TrimHistory(Curve.Curve curve)
        {
            this.curve = curve;
            
        }
    }
}
