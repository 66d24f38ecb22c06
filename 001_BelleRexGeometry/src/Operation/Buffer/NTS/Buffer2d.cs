/*
 * Offsets a Face2d or Curve2d in the plane. The shape is converted to a NetTopologySuite polygon
 * or line string, buffered with parameters derived from BufferOptions, and the result is converted
 * back into a Face2d. The public Buffer overloads build or default the options and then call the
 * private ComputeBuffer. When that returns null, they retry once on a copy rotated by a random
 * angle about Z, rotating any result back. After that they retry up to five times with the
 * distance raised by 1e-10, 1e-9, 1e-8, 1e-7 and 1e-6. Null input yields null, and the class holds
 * no fields, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Convert;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;
using NetTopologySuite.Coordinates.Simple;
using GisSharpBlog.NetTopologySuite.Geometries;
using GeoAPI.Geometries;
using GeoAPI.Operations.Buffer;

namespace BelleRex.Geometry.Operation.Buffer.NTS
{
    /// <summary>
    /// Static entry points only; every call builds its own geometry factory and converter.
    /// </summary>
    public class Buffer2d
    {
        /// <summary>
        /// Buffer operation. Compute surfaces parallel to the input face2d, using the parameters
        /// specified in the buffer options.
        /// </summary>
        /// <param name="face">Face to offset.</param>
        /// <param name="distance">Distance of offset.</param>
        /// <param name="samplesStepForArcs">Sampling step for evaluating arcs.</param>
        /// <param name="roundedCorners">Set this parameter to true if the corners of the face2d should be rounded.</param>
        /// <returns>The new face.</returns>
        public static Face2d Buffer(Face2d face, double distance, double samplesStepForArcs, bool roundedCorners)
        {
            // Fresh options from the two flags; a mitre limit of 1e10 is so large that mitre joins
            // are practically never clipped, so sharp corners stay sharp even at very acute
            // angles.
            BufferOptions options = new BufferOptions();
            options.SampleStepForArcs = samplesStepForArcs;
            options.MitreLimit = 1e10;

            // One flag drives both settings: true gives round corners and round ends, false gives
            // sharp (mitre) corners and square ends.
            if (roundedCorners)
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Round;
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
            }
            else
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp;
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Square;
            }

            // Goes through the options overload so the rotation and distance retries also apply
            // here.
            return Buffer(face, distance, options);
        }

        /// <summary>
        /// Buffer operation. Compute surfaces parallel to the input face2d, using the parameters
        /// specified in the buffer options.
        /// </summary>
        /// <param name="face">Face to offset.</param>
        /// <param name="distance">Distance of offset.</param>
        /// <param name="bufferOptions">Options for the buffer operation.</param>
        /// <returns>The new face.</returns>
        public static Face2d Buffer(Face2d face, double distance, BufferOptions bufferOptions)
        {
            // A null face short-circuits to null without attempting any retry.
            if (face == null)
            {
                return null;
            }

            if (bufferOptions == null)
            {
                // Null options fall back to BufferOptions.Default, so callers may pass null.
                bufferOptions = BufferOptions.Default;
            }

            // First try to create the buffer with the specified parameters.
            Face2d resultingBuffer = ComputeBuffer(face, distance, bufferOptions);

            // If the buffer could not be computed, try.
            if (resultingBuffer == null)
            {
                // Second try rotating the input face
                Random rnd = new Random(DateTime.Now.Millisecond);
                // The angle is drawn from [0, 360) degrees with a seed taken from the current
                // millisecond, so the rotation differs between runs and a retry result is not
                // reproducible.
                Angle angle = Angle.FromDegrees(rnd.NextDouble() * 360.0);
                // TransformCopy leaves the caller's face untouched; only the rotated copy is
                // buffered.
                resultingBuffer = ComputeBuffer(face.TransformCopy(Matrix3d.RotateZ(angle)), distance, bufferOptions);

                if (resultingBuffer != null)
                {
                    // Rotating by -angle restores the original orientation; a rotation about Z
                    // preserves distances, so the offset width is unchanged.
                    resultingBuffer.Transform(Matrix3d.RotateZ(-angle));
                }

                if (resultingBuffer == null)
                {
                    // This ladder works on the original, unrotated face. Each pass multiplies the
                    // increment by ten, so the distances tried are distance+1e-10, +1e-9, +1e-8,
                    // +1e-7 and +1e-6, stopping at the first non-null result.
                    double dist = 0.0000000001;
                    for (int count = 0, nCounts = 5; count < nCounts; count++)
                    {
                        double newDistance = distance + dist;

                        resultingBuffer = ComputeBuffer(face, newDistance, bufferOptions);

                        if (resultingBuffer != null)
                        {
                            break;
                        }

                        dist *= 10;
                    }
                }

            }

            // Null when the first attempt, the rotated attempt and all five nudged distances have
            // each failed.
            return resultingBuffer;
        }

        /// <summary>
        /// Buffer operation. Compute surfaces parallel to the input curve2d, using the parameters
        /// specified in the buffer options.
        /// </summary>
        /// <param name="curve">Curve to offset.</param>
        /// <param name="distance">Distance of offset.</param>
        /// <param name="samplesStepForArcs">Sampling step for evaluating arcs.</param>
        /// <param name="roundedCorners">Set this parameter to true if the corners of the face2d should be rounded.</param>
        /// <param name="roundedEnd">Set this parameter to null if the ends of the curve should not be buffered. Use true
        /// if the ends should be rounded and false otherwise.</param>
        /// <returns>The new face.</returns>
        public static Face2d Buffer(Curve2d curve, double distance, double samplesStepForArcs, bool roundedCorners, bool? roundedEnd)
        {
            // Built like the face overload, except that end caps are chosen separately from
            // corners, because an open curve has two free ends.
            BufferOptions options = new BufferOptions();
            options.SampleStepForArcs = samplesStepForArcs;
            options.MitreLimit = 1e+10;

            if (roundedCorners)
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Round;
            }
            else
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp;
            }

            // A null roundedEnd maps to None, which ComputeBuffer turns into a flat NTS cap. False
            // gives Square and true gives Round.
            options.EndGeometryType = BufferOptions.EndGeometryTypes.None;
            if (roundedEnd.HasValue)
            {
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Square;

                if (roundedEnd.Value)
                {
                    options.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
                }
            }

            // Delegates to the options overload so the same retry sequence runs for curves.
            return Buffer(curve, distance, options);
        }

        /// <summary>
        /// Buffer operation. Compute surfaces parallel to the input curve2d, using the parameters
        /// specified in the buffer options.
        /// </summary>
        /// <param name="curve">Curve to offset.</param>
        /// <param name="distance">Distance of offset.</param>
        /// <param name="bufferOptions">Options for the buffer operation.</param>
        /// <returns>The new face.</returns>
        public static Face2d Buffer(Curve2d curve, double distance, BufferOptions bufferOptions)
        {
            // A null curve returns null immediately, with no retries.
            if (curve == null)
            {
                return null;
            }

            if (bufferOptions == null)
            {
                bufferOptions = BufferOptions.Default;
            }

            // First try to create the buffer with the specified parameters.
            Face2d resultingBuffer = ComputeBuffer(curve, distance, bufferOptions);

            // If the buffer could not be computed, try.
            if (resultingBuffer == null)
            {
                // Second try rotating the input curve
                Random rnd = new Random(DateTime.Now.Millisecond);
                Angle angle = Angle.FromDegrees(rnd.NextDouble() * 360.0);
                // If the transformed copy is not a Curve2d, the `as` cast yields null and
                // ComputeBuffer returns null, so control moves on to the distance ladder.
                resultingBuffer = ComputeBuffer(curve.TransformCopy(Matrix3d.RotateZ(angle)) as Curve2d, distance, bufferOptions);

                if (resultingBuffer != null)
                {
                    // Undoes the random rotation so the buffer lines up with the original curve.
                    resultingBuffer.Transform(Matrix3d.RotateZ(-angle));
                }

                // Final solution: try with different distances
                if (resultingBuffer == null)
                {
                    // Same ladder as for faces: increments of 1e-10 up to 1e-6, applied to the
                    // original curve.
                    double dist = 0.0000000001;
                    for (int count = 0, nCounts = 5; count < nCounts; count++)
                    {
                        double newDistance = distance + dist;

                        resultingBuffer = ComputeBuffer(curve, newDistance, bufferOptions);

                        if (resultingBuffer != null)
                        {
                            break;
                        }

                        dist *= 10;
                    }
                }

            }

            // Null only when every attempt produced no polygon.
            return resultingBuffer;

        }

        /// <summary>
        /// Builds the same options as the public curve overload but calls ComputeBuffer directly,
        /// so no rotation or distance retries happen.
        /// </summary>
        private static Face2d ComputeBuffer(Curve2d curve, double distance,
            double samplesStepForArcs, bool roundedCorners, bool? roundedEnd)
        {
            BufferOptions options = new BufferOptions();
            options.SampleStepForArcs = samplesStepForArcs;
            options.MitreLimit = 1e+10;

            if (roundedCorners)
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Round;
            }
            else
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp;
            }

            options.EndGeometryType = BufferOptions.EndGeometryTypes.None;
            if (roundedEnd.HasValue)
            {
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Square;

                if (roundedEnd.Value)
                {
                    options.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
                }
            }

            return ComputeBuffer(curve, distance, options);
        }

        /// <summary>
        /// Core curve buffering: sample the curve into a line string, buffer it in NTS and turn the
        /// polygon result into a Face2d.
        /// </summary>
        private static Face2d ComputeBuffer(Curve2d curve, double distance, BufferOptions bufferOptions)
        {
            if (curve == null)
            {
                return null;
            }

            if (bufferOptions == null)
            {
                bufferOptions = BufferOptions.Default;
            }

            // A new factory and converter are built per call, so nothing is shared between
            // buffers.
            var geometryFactory = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> converter = new NTSGeometryConverter<Coordinate>(geometryFactory);

            Face2d resultingBuffer = null;

            // Unfortunately in NTS the buffer function only works with positive values so we need to use positive values
            distance = System.Math.Abs(distance);

            // Round is the fallback when the corner type is none of Sharp, Bevel or Round.
            var joinStyle = BufferParameters.BufferJoinStyle.Round;
            switch (bufferOptions.CornerGeometryType)
            {
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp:
                    joinStyle = BufferParameters.BufferJoinStyle.Mitre;
                    break;
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Bevel:
                    joinStyle = BufferParameters.BufferJoinStyle.Bevel;
                    break;
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Round:
                    joinStyle = BufferParameters.BufferJoinStyle.Round;
                    break;
            }

            // Round is also the fallback cap when the end type matches none of the three cases.
            var endCapStyle = BufferParameters.BufferEndCapStyle.Round;
            switch (bufferOptions.EndGeometryType)
            {
                case BufferOptions.EndGeometryTypes.None:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Flat;
                    break;
                case BufferOptions.EndGeometryTypes.Square:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Square;
                    break;
                case BufferOptions.EndGeometryTypes.Round:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Round;
                    break;
            }

            // NTS needs segments per quarter circle; these are derived so that each chord of a
            // quarter arc (length distance·π/2) is about one sampling step long. For example,
            // distance 10 and step 1 give 15.7, truncated to 15, plus 1, so 16. With a step of
            // zero or less the default of 2 is kept, and 2 is also the minimum.
            int quadSegments = 2;
            if (bufferOptions.SampleStepForArcs > 0.0)
            {
                quadSegments = 1 + (int)(distance * System.Math.PI / 2.0 / bufferOptions.SampleStepForArcs);
                quadSegments = System.Math.Max(2, quadSegments);
            }

            // Passed to NTS unchanged; it matters only for mitre joins.
            double mitreLimit = bufferOptions.MitreLimit;

            BufferParameters parameters = new BufferParameters(quadSegments, endCapStyle, joinStyle, mitreLimit);

            // Arcs are sampled with the same step used for the rounded joins; if the curve cannot
            // be converted, null is returned.
            ILineString lineString = converter.Curve2dToLineString(curve, bufferOptions.SampleStepForArcs);
            if (lineString == null)
            {
                return null;
            }

            // The distance here is already non-negative, so a negative request gives the same band
            // as its absolute value.
            IGeometry bufferGeometry = lineString.Buffer(distance, parameters);

            // A single polygon converts directly; any other geometry type that is not a collection
            // leaves the result null.
            if (bufferGeometry is IPolygon)
            {
                IPolygon polygon = (bufferGeometry as IPolygon);
                resultingBuffer = converter.PolygonToFace2d(polygon);
            }
            else if (bufferGeometry is IGeometryCollection)
            {
                // For a multi-part result, only polygon members are kept, and members whose
                // conversion returns null are dropped.
                List<Face2d> listPolygons = new List<Face2d>();

                IGeometryCollection geometryCollection = (bufferGeometry as IGeometryCollection);
                foreach (IGeometry geo in geometryCollection)
                {
                    if (geo is IPolygon)
                    {
                        var polygon = (geo as IPolygon);
                        var face = converter.PolygonToFace2d(polygon);
                        if (face != null)
                        {
                            listPolygons.Add(face);
                        }
                    }
                }

                // Sorts by area in descending order so index 0 is the largest piece; all smaller
                // pieces are discarded.
                listPolygons.Sort((a, b) => { return -(a.ComputeFaceArea().CompareTo(b.ComputeFaceArea())); });

                // An empty list leaves the result null, which makes the public overloads try
                // again.
                if (listPolygons.Count > 0)
                {
                    resultingBuffer = listPolygons[0];
                }
            }

            return resultingBuffer;
        }

        /// <summary>
        /// Bool-flag wrapper mirroring the public face overload, but without retries.
        /// </summary>
        private static Face2d ComputeBuffer(Face2d face, double distance, double samplesStepForArcs, bool rounded)
        {
            BufferOptions options = new BufferOptions();
            options.SampleStepForArcs = samplesStepForArcs;
            options.MitreLimit = 1e+10;

            if (rounded)
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Round;
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
            }
            else
            {
                options.CornerGeometryType = Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp;
                options.EndGeometryType = BufferOptions.EndGeometryTypes.Square;
            }

            return ComputeBuffer(face, distance, options);
        }

        /// <summary>
        /// Core face buffering; a face without a contour cannot be converted, so it returns null.
        /// </summary>
        private static Face2d ComputeBuffer(Face2d face, double distance, BufferOptions bufferOptions)
        {
            if (face == null || face.Contour == null)
            {
                return null;
            }

            if (bufferOptions == null)
            {
                bufferOptions = BufferOptions.Default;
            }

            var geometryFactory = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> converter = new NTSGeometryConverter<Coordinate>(geometryFactory);

            // The arc sampling depends only on the size of the offset, so it uses the absolute distance
            double absDistance = System.Math.Abs(distance);

            // Stays null unless NTS yields at least one convertible polygon.
            Face2d resultingBuffer = null;

            // Same corner mapping as the curve path, with Round as the fallback.
            var joinStyle = BufferParameters.BufferJoinStyle.Round;
            switch (bufferOptions.CornerGeometryType)
            {
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Sharp:
                    joinStyle = BufferParameters.BufferJoinStyle.Mitre;
                    break;
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Bevel:
                    joinStyle = BufferParameters.BufferJoinStyle.Bevel;
                    break;
                case Operation.Buffer.BufferOptions.CornerGeometryTypes.Round:
                    joinStyle = BufferParameters.BufferJoinStyle.Round;
                    break;
            }

            // For a closed polygon the cap style is passed along but has no free ends to shape.
            var endCapStyle = BufferParameters.BufferEndCapStyle.Round;
            switch (bufferOptions.EndGeometryType)
            {
                case BufferOptions.EndGeometryTypes.None:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Flat;
                    break;
                case BufferOptions.EndGeometryTypes.Square:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Square;
                    break;
                case BufferOptions.EndGeometryTypes.Round:
                    endCapStyle = BufferParameters.BufferEndCapStyle.Round;
                    break;
            }

            // Same quarter-circle formula as for curves, using the absolute distance so that a
            // negative offset still gets a positive segment count.
            int quadSegments = 2;
            if (bufferOptions.SampleStepForArcs > 0.0)
            {
                quadSegments = 1 + (int)(absDistance * System.Math.PI / 2.0 / bufferOptions.SampleStepForArcs);
                quadSegments = System.Math.Max(2, quadSegments);
            }

            double mitreLimit = bufferOptions.MitreLimit;

            BufferParameters parameters = new BufferParameters(quadSegments, endCapStyle, joinStyle, mitreLimit);

            // Arcs on the face boundary are sampled with the same step as the joins.
            IPolygon polygon = converter.Face2dToPolygon(face, bufferOptions.SampleStepForArcs);

            if (polygon == null)
            {
                return null;
            }

            // Unlike the curve path, the signed distance is passed through. A negative value
            // shrinks the polygon in NTS, which can split it into several pieces or leave nothing.
            IGeometry bufferGeometry = polygon.Buffer(distance, parameters);

            if (bufferGeometry is IPolygon)
            {
                IPolygon resultPolygon = (bufferGeometry as IPolygon);
                resultingBuffer = converter.PolygonToFace2d(resultPolygon);
            }
            else if (bufferGeometry is IGeometryCollection)
            {
                // Collects every polygon piece, for example the parts left after a negative offset
                // splits a narrow face.
                List<Face2d> listPolygons = new List<Face2d>();

                var geometryCollection = (bufferGeometry as IGeometryCollection);
                foreach (IGeometry geo in geometryCollection)
                {
                    if (geo is IPolygon)
                    {
                        var resultPolygon = (geo as IPolygon);
                        var face2D = converter.PolygonToFace2d(resultPolygon);

                        if (face2D != null)
                        {
                            listPolygons.Add(face2D);
                        }
                    }
                }
                // Obtain Largest polygon
                listPolygons.Sort((a, b) => { return -(a.ComputeFaceArea().CompareTo(b.ComputeFaceArea())); });
                // Keeps only the largest piece after the descending area sort; an empty list
                // leaves null for the retry logic.
                if (listPolygons.Count > 0)
                {
                    resultingBuffer = listPolygons[0];
                }
            }

            // Null when NTS produced no usable polygon.
            return resultingBuffer;
        }
    }
}
