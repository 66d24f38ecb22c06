/*
 * Offsets 2D curves and faces by a signed distance. Single segments are handled directly: a line
 * is shifted along its normal, and an arc keeps its center while its radius grows or shrinks.
 * OffsetCurveSegment chooses between these two by runtime type. Faces and whole curves are instead
 * passed to Buffer2d after OffsetOptions are translated into BufferOptions, and both paths use the
 * same mapping of end and corner styles. Null inputs give null rather than an exception, except
 * for an unsupported segment type, which throws.
 */
using System;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Convert;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Buffer;
using BelleRex.Geometry.Operation.Buffer.NTS;

using NetTopologySuite.Coordinates.Simple;
using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;


namespace BelleRex.Geometry.Operation.Offset.NTS
{
    public class Offset2d
    {
        #region Methods for Curve2d
        public static Line2d OffsetLine(Line2d line, double offsetDistance)
        {
            return OffsetLine(line, offsetDistance, OffsetOptions.Default);
        }
            
        public static Line2d OffsetLine(Line2d line, double offsetDistance, OffsetOptions options)
        {
            //   start --->---------->--->  end
            // newStart---new-  >-  -  >--newEnd
            //
            if (line == null)
                return null;

            // The normal is taken once at parameter 0 and applied to both ends, so the result
            // stays parallel to the input with the same length. For example, if the normal is
            // (0,1), a distance of 2 moves (0,0)-(10,0) to (0,2)-(10,2), and a negative distance
            // shifts the line to the other side.
            Vector3d n = line.Normal(0);

            Point3d newStart = line.GetStartPoint() + offsetDistance * n;
            Point3d newEnd = line.GetEndPoint() + offsetDistance * n;

            Line2d newLine = new Line2d(newStart, newEnd);

            return newLine;
        }

        public static Arc2d OffsetArc(Arc2d arc, double offsetDistance)
        {
            return OffsetArc(arc, offsetDistance, OffsetOptions.Default);
        }
        
        public static Arc2d OffsetArc(Arc2d arc, double offsetDistance, OffsetOptions options)
        {
            
            if (arc == null)
                return null;

            // The sign flip makes the radius change depend on direction: with radius 5 and
            // distance 2, a clockwise arc gets radius 7 and a counterclockwise one gets radius 3.
            double realOffsetDistance = arc.Clockwise ? offsetDistance : -offsetDistance;
            double newRadius = arc.Radius + realOffsetDistance;

            Arc2d newArc = null;

            // A radius that is not above zero within model-space tolerance yields null. For
            // example, a counterclockwise arc of radius 5 offset by 6 gives -1, and no arc is
            // returned.
            if (ActiveTolerance.Tolerance.ModelSpace.GreaterThan(newRadius, 0.0))
            {

                // Endpoints move along the normals at the ends of the parameter range, and the
                // original center is reused, so the new arc is concentric with the input.
                Point3d newStart = arc.GetStartPoint() + offsetDistance * arc.Normal(arc.ParameterRange.Start);
                Point3d newEnd = arc.GetEndPoint() + offsetDistance * arc.Normal(arc.ParameterRange.End);
                newArc = new Arc2d(newStart, newEnd, arc.CenterPoint, arc.Clockwise);
            }

            return newArc;
        }

        public static Curve2d OffsetCurveSegment(Curve2d segment, double offsetDistance, OffsetOptions options)
        {
            if (segment == null)
                return null;

            Curve2d newSegment = null;

            // Line2d is checked before Arc2d, and any other Curve2d subtype throws below instead
            // of returning null. A collapsed arc still yields null from OffsetArc, so callers get
            // null both for null input and for collapse.
            if (segment is Line2d)
            {
                newSegment = OffsetLine(segment as Line2d, offsetDistance, options);
            }
            else if (segment is Arc2d)
            {
                newSegment = OffsetArc(segment as Arc2d, offsetDistance, options);

            }
            else
            {
                throw new Exception("Not a valid curve segment!");
            }

            return newSegment;

        }

        #endregion

        #region Methods for Face2d
        /// <summary>
        /// Returns null for a null face or a face without a contour. Otherwise the result wraps the
        /// original face and holds whatever Buffer2d returns in OffsetFace.
        /// </summary>
        public static OffsetResult2d OffsetFace(Face2d face, double offsetDistance, OffsetOptions options)
        {
            if (face == null)  return null;
            if (face.Contour == null) return null;

            // Set Default Options if Options is Null
            if (options == null)
            {
                options = OffsetOptions.Default;
            }

            // Only the sample step, mitre limit, end style and right-turn corner style are copied.
            // Any enum value not matched in the switches leaves the setting made by the
            // BufferOptions constructor in place.
            BufferOptions bufferOptions = new BufferOptions();
            
            bufferOptions.SampleStepForArcs = options.SampleStepForArcs;
            bufferOptions.MitreLimit = options.MitreLimit;


            switch (options.EndGeometryType)
            {
                case OffsetOptions.EndGeometryTypes.None:
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.None;
                    break;
                case OffsetOptions.EndGeometryTypes.Flat:
                    // Flat ends map to the buffer's Square end type, and below, Flat corners map
                    // to Bevel.
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.Square;
                    break;
                case OffsetOptions.EndGeometryTypes.Round:
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
                    break;
                default:
                    break;
            }

            // Only the right-turn corner style is read here, so it decides the buffer's corner
            // type for every corner.
            switch (options.RightTurnCornerGeometryType)
            {
                case OffsetOptions.CornerGeometryTypes.Sharp:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Sharp;
                    break;
                case OffsetOptions.CornerGeometryTypes.Flat:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Bevel;
                    break;
                case OffsetOptions.CornerGeometryTypes.Round:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Round;
                    break;

                default:
                    break;
            }

            Face2d offsetFace = Buffer2d.Buffer(face, offsetDistance, bufferOptions);

            return new OffsetResult2d(face) { OffsetFace = offsetFace };
        }
        
        /// <summary>
        /// Uses the same option mapping as OffsetFace, but the curve is buffered into a Face2d that
        /// is returned directly rather than wrapped in an OffsetResult2d. A null curve gives null,
        /// and a null options object falls back to the defaults.
        /// </summary>
        public static Face2d BuildOffsetFaceForCurve(Curve2d curve, double offsetDistance, OffsetOptions options)
        {
            if (curve == null)
                return null;

            // Set Default Options if Options is Null
            if (options == null)
            {
                options = OffsetOptions.Default;
            }

            BufferOptions bufferOptions = new BufferOptions();

            bufferOptions.SampleStepForArcs = options.SampleStepForArcs;
            bufferOptions.MitreLimit = options.MitreLimit;


            switch (options.EndGeometryType)
            {
                case OffsetOptions.EndGeometryTypes.None:
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.None;
                    break;
                case OffsetOptions.EndGeometryTypes.Flat:
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.Square;
                    break;
                case OffsetOptions.EndGeometryTypes.Round:
                    bufferOptions.EndGeometryType = BufferOptions.EndGeometryTypes.Round;
                    break;
                default:
                    break;
            }

            switch (options.RightTurnCornerGeometryType)
            {
                case OffsetOptions.CornerGeometryTypes.Sharp:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Sharp;
                    break;
                case OffsetOptions.CornerGeometryTypes.Flat:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Bevel;
                    break;
                case OffsetOptions.CornerGeometryTypes.Round:
                    bufferOptions.CornerGeometryType = BufferOptions.CornerGeometryTypes.Round;
                    break;

                default:
                    break;
            }

            Face2d offsetFace = Buffer2d.Buffer(curve, offsetDistance, bufferOptions);

            return offsetFace;
        }
        

        #endregion
    }
}
