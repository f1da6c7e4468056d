/*
 * Pairs a minimum and maximum as a value type whose equality compares dMin, then dMax, exactly.
 * For example, new Range(0, 1) == new Range(0, 1.0) is true.
 */
using System;

namespace MELDARIA.DynamicsCtrl
{
    public struct Range
    {
        public Double dMin, dMax;

        public Range(Double min, Double max)
        {
            dMin = min;
            dMax = max;
        }

        public static Boolean operator ==(Range range1, Range range2)
        {
            if (range1.dMin != range2.dMin)
                return false;

            if (range1.dMax != range2.dMax)
                return false;

            return true;
        }

        public static Boolean operator !=(Range range1, Range range2)
        {
            return !(range1 == range2);
        }

        public override bool Equals(object obj)
        {
            // Unboxes obj as a Range, then checks the same two fields as ==.
            Range compRange = (Range)obj;

            if (dMin != compRange.dMin)
                return false;
            
            if (dMax != compRange.dMax)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Every Range gets the same code, so ranges that are equal also hash alike.
            return 0;
        }
    }
}
