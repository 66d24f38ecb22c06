/*
 * Computes the Minkowski sum of two Face2d regions by converting both to NetTopologySuite
 * polygons, running MinkowskiOp on them and converting the outcome back. The second face is tried
 * unrotated first, then under a fixed series of tiny rotations about Z. The loop stops at the
 * first attempt where both conversions succeed and no exception is thrown. Convolution line
 * strings and resulting polygons are gathered into one MinkowskiSumResult2d, and
 * AddGeometryToResult walks nested collections so that each polygon at any depth becomes a face.
 */
using System;
using System.Collections.Generic;

using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Convert;

using NetTopologySuite.Coordinates.Simple;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;

namespace BelleRex.Geometry.Operation.MinkowskiSum.NTS
{
    public class MinkowskiSum2d
    {
        #region Public Methods
        /// <summary>
        /// Returns an empty result, not null, when all eleven attempts fail. On a retry the sum is
        /// built from the rotated copy of face2, so it differs from the exact input by that
        /// rotation.
        /// </summary>
        public static MinkowskiSumResult2d MinkowskiSum(Face2d face1, Face2d face2)
        {
            // One factory and converter serve every attempt, so the line strings created from
            // convolution sequences and the converted polygons use the same coordinate type.
            IGeometryFactory<Coordinate> gf = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gf);

            MinkowskiSumResult2d result = new MinkowskiSumResult2d();
            bool added = false;

            // Order matters: identity comes first, then rotations of growing size with alternating
            // sign, from 1e-6 up to 1e-4 degrees.
            Matrix3d[] rotMats = new Matrix3d[]
            {
                Matrix3d.Identity(),
                
                //Small angle (degree!!)
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(1e-6)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(2e-6)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(-1e-6)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(-2e-6)),

                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(1e-5)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(2e-5)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(-1e-5)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(-2e-5)),

                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(1e-4)),
                Matrix3d.RotateZ(BelleRex.Geometry.Math.Angle.FromDegrees(-1e-4))
            };

            int i = 0;
            while (!added && i < rotMats.Length)
            {
                Matrix3d rot = rotMats[i];
                // face1 is only copied and face2 alone is rotated, so each attempt changes only
                // the relative orientation of the pair.
                Face2d f1 = face1.Copy();
                Face2d f2 = face2.TransformCopy(rot);

                try
                {
                    //Convert to netTopolotySuite surface
                    //For this version all faces are convert to NTS 2d faces, e.i. z = 0
                    IPolygon<Coordinate> p1 = convertNTS.Face2dToPolygon(f1, 1.0);
                    // If either conversion returns null, nothing is added and the next rotation is
                    // tried.
                    IPolygon<Coordinate> p2 = convertNTS.Face2dToPolygon(f2, 1.0);

                    //If success convert
                    if (p1 != null && p2 != null)
                    {
                        //Step1: Compute the Minkowski Sum
                        MinkowskiOp<Coordinate> op = new MinkowskiOp<Coordinate>();
                        IGeometry sumPolygons = op.Compute(p1, p2);
                        // Convolution curves are added before the polygons, so if converting the
                        // sum throws, the curves from that attempt remain in the result while the
                        // loop moves on to the next rotation.
                        foreach (ICoordinateSequence<Coordinate> sequence in op.ConvolveResults)
                        {
                            result.ConvolveCurves.Add(convertNTS.LineStringToCurve2d(gf.CreateLineString(sequence)));
                        }

                        AddGeometryToResult(result, sumPolygons, convertNTS);

                        // Setting added ends the while loop; i is not advanced on success.
                        added = true;
                    }
                    else
                    {
                        i++;
                    }
                }
                catch (Exception)
                {
                    added = false;
                    // The index moves on an exception or a failed conversion, so each rotation is
                    // tried at most once.
                    i++;
                }
            }

            return result;
        }

        /// <summary>
        /// Recurses through geometry collections, such as multipolygons, and adds each polygon
        /// converted to a Face2d. Other geometry kinds are skipped, and a null geometry or a null
        /// converted face adds nothing.
        /// </summary>
        private static void AddGeometryToResult(MinkowskiSumResult2d result, IGeometry geometry, NTSGeometryConverter<Coordinate> convertNTS)
        {
            if (geometry == null)
            {
                return;
            }

            if (geometry is IGeometryCollection)
            {
                IGeometryCollection multiGeometry = (IGeometryCollection)geometry;

                foreach (IGeometry geom in (IEnumerable<IGeometry>)multiGeometry)
                {
                    AddGeometryToResult(result, geom, convertNTS);
                }
            }
            else if (geometry is IPolygon)
            {
                IPolygon polygon = (IPolygon)geometry;
                Face2d face = convertNTS.PolygonToFace2d(polygon);
                if (face != null)
                {
                    result.FaceList.Add(face);
                }
            }
        }
        #endregion
    }
}
