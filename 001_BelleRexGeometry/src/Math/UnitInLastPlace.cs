/*
 * Gives a positive power-of-two step for a double from its exponent bits alone; sign and mantissa
 * are masked off, so x and -x give the same result.
 */
using System;

namespace BelleRex.Geometry.Math
{
    public class UnitInLastPlace
    {
        public static double GetULP(double x)
        {
            ulong shiftedBits = 0;
            var allBits = (ulong)BitConverter.DoubleToInt64Bits(x);

            const ulong exponentMask = 0x7FF0000000000000;
            var allbitsExp = allBits & exponentMask;

            const ulong toCheck = 0x0340000000000000;
            // Larger exponents give a normal result by lowering the exponent field. Otherwise one
            // low bit is set, so exponent field 3 sets bit 2.
            if (allbitsExp > toCheck)
                shiftedBits = allbitsExp - toCheck;
            else
            {
                // Zero and subnormals (exponent field 0) have the smallest step, bit 0.
                var shiftInBits = (ushort)(allbitsExp == 0 ? 0 : (allbitsExp >> 52) - 1);
                shiftedBits |= 1UL << shiftInBits;
            }
            var result = BitConverter.Int64BitsToDouble((long)shiftedBits);
            return result;
        }
    }
}
