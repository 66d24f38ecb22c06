/*
 * Maps parameters and parameter ranges on an original curve to the matching parameters on its
 * simplified version. Both curves are copied at construction. The ends of the original map
 * directly to the ends of the simplified curve; an interior parameter is turned into a position on
 * the original and then looked up as a parameter on the simplified curve.
 */
using System;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Operation.Simplify
{
    public class CurveSimplifierMap
    {
        public Curve.Curve Original { get; set; }
        public Curve.Curve Simplified { get; set; }

        public CurveSimplifierMap(Curve.Curve original, Curve.Curve simplified)
        {
            Original   = original.Copy();
            Simplified = simplified.Copy();
        }

        /// <summary>
        /// Returns NaN for a parameter outside the original's range. Checking the ends first maps
        /// them exactly, without a position lookup.
        /// </summary>
        public double GetParameter(double originalParameter)
        {
            double parameter = Double.NaN;

            if (Original.ParameterRange.IsAtStart(originalParameter))
            {
                parameter = Simplified.ParameterRange.Start;
            }
            else if (Original.ParameterRange.IsAtEnd(originalParameter))
            {
                parameter = Simplified.ParameterRange.End;

            }
            else if (Original.ParameterRange.InRange(originalParameter))
            { 
                parameter = Simplified.Parameter(Original.Position(originalParameter)); 
            }
            
            return parameter;
        }

        /// <summary>
        /// Returns a default ParameterRange when either bound lies outside the original's range.
        /// For a closed original, the original's end parameter is passed to InRange as a second
        /// argument.
        /// </summary>
        public ParameterRange GetParameterRange(ParameterRange originalParameterRange)
        {
            ParameterRange parameterRange = new ParameterRange();

            Double? checkOriginalPar = null;

            if(Original.IsClosed())
            {
                checkOriginalPar = Original.ParameterRange.End;
            }

            //überprüfen des Bereichs innerhalb der Grenzen
            if(Original.ParameterRange.InRange(originalParameterRange.Start, checkOriginalPar) && 
                Original.ParameterRange.InRange(originalParameterRange.End, checkOriginalPar))
            {

                // Each bound is mapped on its own, so a range starting at the original's end maps
                // to a range starting at the simplified end.
                if (Original.ParameterRange.IsAtStart(originalParameterRange.Start))
                {
                    parameterRange.Start = Simplified.ParameterRange.Start;
                }
                else if (Original.ParameterRange.IsAtEnd(originalParameterRange.Start))
                {
                    parameterRange.Start = Simplified.ParameterRange.End;
                }
                else
                {
                    parameterRange.Start = Simplified.Parameter(Original.Position(originalParameterRange.Start));                  
                }

                if (Original.ParameterRange.IsAtStart(originalParameterRange.End))
                {
                    parameterRange.End = Simplified.ParameterRange.Start;
                }
                else if (Original.ParameterRange.IsAtEnd(originalParameterRange.End))
                {
                    parameterRange.End = Simplified.ParameterRange.End;
                }
                else
                {
                    parameterRange.End = Simplified.Parameter(Original.Position(originalParameterRange.End));    
                }
            }
          

            return parameterRange;
        }
    }
}
