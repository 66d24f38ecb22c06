/*
 * Groups four tolerance spaces (model, angle, parallel and parameter), each built from one epsilon
 * value. The Threshold properties read and write that space's Epsilon, so setting one updates the
 * stored space rather than replacing it.
 */
namespace BelleRex.Geometry
{
    public class Tolerance
    {
        private ToleranceSpace modelSpace;
        private ToleranceSpace angleSpace;
        private ToleranceSpace parallelSpace;
        private ToleranceSpace parameterSpace;

        /// <summary>
        /// The private setters go unused, since the constructor writes the fields directly, so no
        /// space is swapped after construction.
        /// </summary>
        public ToleranceSpace ModelSpace
        {
            get { return modelSpace; }
            private set { modelSpace = value; }
        }

        public ToleranceSpace AngleSpace
        {
            get { return angleSpace; }
            private set { angleSpace = value; }
        }

        public ToleranceSpace ParallelSpace
        {
            get { return parallelSpace; }
            private set { parallelSpace = value; }
        }

        public ToleranceSpace ParameterSpace
        {
            get { return parameterSpace; }
            private set { parameterSpace = value; }
        }

        /// <summary>
        /// Defaults: model, angle and parameter 1e-2, parallel 1e-6.
        /// </summary>
        public Tolerance() :
            this(1e-2, 1e-2, 1e-6, 1e-2)
        {
        }

        /// <summary>
        /// Arguments map to spaces in the order model, angle, parallel, parameter.
        /// </summary>
        public Tolerance(double model, double angle, double parallel, double parameter)
        {
            modelSpace = new ToleranceSpace(model);
            angleSpace = new ToleranceSpace(angle);
            parallelSpace = new ToleranceSpace(parallel);
            parameterSpace = new ToleranceSpace(parameter);
        }

        public double ModelThreshold
        {
            get { return modelSpace.Epsilon; }
            set { modelSpace.Epsilon = value; }
        }

        public double AngleThreshold
        {
            get { return angleSpace.Epsilon; }
            set { angleSpace.Epsilon = value; }
        }

        public double ParallelThreshold
        {
            get { return parallelSpace.Epsilon; }
            set { parallelSpace.Epsilon = value; }
        }

        public double ParameterThreshold
        {
            get { return parameterSpace.Epsilon; }
            set { parameterSpace.Epsilon = value; }
        }
    }
}
