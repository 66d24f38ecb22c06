/*
 * Keeps the working state for convolving two coordinate lists under one geometry factory: a start
 * coordinate with an index, a list of PointVec records, and a count. The constructor stores the
 * factory and then passes both lists, in order, to Init.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;
using NPack.Interfaces;
using GeoAPI.Coordinates;
using GisSharpBlog.NetTopologySuite.Algorithm;
using GisSharpBlog.NetTopologySuite.Noding;
using GeoAPI.DataStructures;

namespace BelleRex.Geometry.Operation.MinkowskiSum.NTS
{
    public partial class ConvolutionBuilder<TCoordinate>
        where TCoordinate : ICoordinate<TCoordinate>, IEquatable<TCoordinate>, IComparable<TCoordinate>,
                            IConvertible, IComputable<Double, TCoordinate>
    {
        private TCoordinate _StartPoint;
        private Int32 _StartIndex;
        private List<PointVec> _AllPoints;
        private Int32 _NumPointsInPrimary;
        private IGeometryFactory<TCoordinate> _GeoFactory;

        public ConvolutionBuilder(IGeometryFactory<TCoordinate> geoFactory, 
            List<TCoordinate> points1, 
            List<TCoordinate> points2)
        {
            _GeoFactory = geoFactory;
            // _GeoFactory is assigned first, so it is already set while Init runs.
            Init(points1, points2);
        }

        /// <summary>
        /// Mutable record of two coordinates, an integer Id and a Primary flag. The parameterless
        /// constructor leaves every property at its default, so each one must be set explicitly.
        /// </summary>
        private class PointVec
        {
            public TCoordinate Point
            { 
                get; 
                set;
            }

            public TCoordinate Vec 
            { 
                get;
                set; 
            }

            public Int32 Id
            { 
                get; 
                set;
            }

            public bool Primary
            { 
                get; 
                set;
            }

            public PointVec() { }
        }
    }
}
