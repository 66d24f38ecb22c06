/*
 * Describes a flat rectangular patch by a corner, two unit direction vectors, a width and a
 * height. u and v each run 0..1 across one side. The axes are kept normalized, so sizes live only
 * in _Width and _Height, and Transform moves any change in axis length into them.
 */
using System;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public class RectangularSurface : Surface
    {
        Point3d _LowerLeftCorner = Point3d.Origin;
        Vector3d _XAxis = Vector3d.Xaxis;
        Vector3d _YAxis = Vector3d.Yaxis;
        double _Width;
        double _Height;

        public Point3d LowerLeftCorner
        {
            get { return _LowerLeftCorner; }
            set { _LowerLeftCorner = value; }
        }

        public Vector3d Xaxis
        {
            get { return _XAxis; }
            set { _XAxis = value; }
        }

        public Vector3d Yaxis
        {
            get { return _YAxis; }
            set { _YAxis = value; }
        }

        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        protected RectangularSurface()
        {
        }

        /// <summary>
        /// The axes are stored normalized. Perpendicularity is not enforced, so Normal and Offset
        /// use their cross product as given.
        /// </summary>
        public RectangularSurface(Point3d position, Vector3d xAxis, Vector3d yAxis, double width, double height)
        {
            _LowerLeftCorner = position;
            _XAxis = Vector3d.Normalize(xAxis);
            _YAxis = Vector3d.Normalize(yAxis);
            _Width = width;
            _Height = height;
            this.SetDefaultParameterRange();
        }

        public override void SetDefaultParameterRange()
        {
            this.paramRange2d = new ParameterRange2d(0.0, 1.0, 0.0, 1.0);
        }

        public override Point3d Position(double u, double v)
        {
            // u = 1 reaches the full width. For example, width 4, height 2, u 0.5 and v 1 give
            // corner + 2·X + 2·Y, the middle of the top edge.
            Point3d p = _LowerLeftCorner + _Width * u * _XAxis + _Height * v * _YAxis;
            return p;
        }

        public override Vector3d TangentU(double u, double v)
        {
            // Returns the unit axis whatever u and v are; the width is not folded in.
            return _XAxis;
        }

        public override Vector3d TangentV(double u, double v)
        {
            return _YAxis;
        }

        public override Vector3d Normal(double u, double v)
        {
            // Unit length only when the axes are perpendicular; Offset normalizes it.
            return _XAxis ^ _YAxis;
        }

        public override Surface Offset(double offsetDistance)
        {
            Vector3d lNormal = Vector3d.Normalize(_XAxis ^ _YAxis);
            Point3d p = _LowerLeftCorner + offsetDistance * lNormal;
            // The new surface gets the default parameter range.
            RectangularSurface pls = new RectangularSurface(p, _XAxis, _YAxis, _Width, _Height);
            return pls;
        }

        /// <summary>
        /// The axes pick up m's stretch, and their new lengths scale width and height before the
        /// axes are renormalized. For example, stretching x by 3 triples the width and leaves a
        /// unit X axis.
        /// </summary>
        public override void Transform(Matrix3d m)
        {
            _XAxis = m * _XAxis;
            _YAxis = m * _YAxis;
            _LowerLeftCorner = m * _LowerLeftCorner;

            double xMag = _XAxis.Length();
            double yMag = _YAxis.Length();

            _Width *= xMag;
            _Height *= yMag;
            _XAxis.Normalize();
            _YAxis.Normalize();
        }


        public override Surface Copy()
        {
            // The protected constructor plus initializer copies the fields as they are, including
            // the parameter range, without renormalizing.
            RectangularSurface ps = new RectangularSurface()
                                                  {
                                                      _LowerLeftCorner = _LowerLeftCorner,
                                                      _XAxis = _XAxis,
                                                      _YAxis = _YAxis,
                                                      _Width = _Width,
                                                      _Height = _Height,
                                                      paramRange2d = this.paramRange2d
                                                  };
            return ps;
        }

    }

}
