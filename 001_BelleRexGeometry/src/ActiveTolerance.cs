/*
 * Holds one process-wide Tolerance instance in a static property that any caller may replace.
 */
namespace BelleRex.Geometry
{
    public class ActiveTolerance
    {
        private static Tolerance tolerance = new Tolerance();
        public static Tolerance Tolerance
        {
            get { return ActiveTolerance.tolerance; }
            set { ActiveTolerance.tolerance = value; }
        }
    }
}
