/*
 * Holds a list of 2D faces; Faces returns that same list, so callers edit it in place.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Obsolete
{
    public class Domain
    {
        List<Face2d> faceList = new List<Face2d>();

        public List<Face2d> Faces { get { return faceList; } }
    }
}
