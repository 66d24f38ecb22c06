/*
 * Pairs two curves, set once through the constructor and read back through Curve1 and Curve2; the
 * protected constructor leaves both null.
 */
namespace BelleRex.Geometry
{
    public class SplitResult
    {
        Curve.Curve curve1;
        Curve.Curve curve2;

        protected SplitResult()
        {
        }

        public SplitResult(Curve.Curve curve1, Curve.Curve curve2)
        {
            this.curve1 = curve1;
            this.curve2 = curve2;

        }

        public Curve.Curve Curve1
        {
            get { return curve1; }
        }

        public Curve.Curve Curve2
        {
            get { return curve2; }
        }

    }
}
