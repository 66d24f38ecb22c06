/*
 * Shared base for surfaces made by carrying _ProfileCurve along _SweepCurve. Derived classes
 * supply the end frames, the per-u Orientation and the count-based SweepPoint. The step-based
 * overload here only turns a spacing into a sample count.
 */
using System;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public abstract class SweepSurfaceBase : Surface
    {
        protected Curve3d                   _ProfileCurve;              // Profile Curve is piped along
        protected Curve3d                   _SweepCurve;                // Curve this surface is to be sweep along

        public abstract Matrix3d            StartOrientationMatrix { get; set;  }
        public abstract Matrix3d            EndOrientationMatrix { get; set;  }

        public Curve3d SweepCurve
        {
            get { return _SweepCurve; }
        }

        public Curve3d ProfileCurve
        {
            get { return _ProfileCurve; }
        }

        public abstract Curve3d SweepPoint(Point3d p, int numPoints);

        public Curve3d SweepPoint(Point3d p, double sampleStep)
        {
            // Samples at about sampleStep spacing, with both ends included. For example, length 10
            // and step 3 give ceil(3.33) + 1 = 5 samples.
            int numSamples = (int)System.Math.Ceiling(_SweepCurve.Length() / sampleStep )+1;
            return SweepPoint(p, numSamples);
        }

        public abstract Matrix3d Orientation(double u, double v);
    }
}
