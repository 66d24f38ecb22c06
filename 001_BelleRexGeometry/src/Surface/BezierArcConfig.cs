/*
 * Groups lengths and weights for the start and end of a Bezier arc, plus an offset flag, as a
 * mutable value type with no logic.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Surface
{
    public struct BezierArcConfig
    {
        public double StartPerpHorizontalLength { get; set; }
        public double EndPerpHorizontalLength { get; set; }
        public double StartTanLen { get; set; }
        public double EndTanLen { get; set; }
        public double StartTanWeight { get; set; }
        public double EndTanWeight { get; set; }
        public Boolean UseOffset { get; set; }
    }
}
