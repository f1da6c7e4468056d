/*
 * Plain value pair of a lower and an upper bound, used for the graph's horizontal and vertical
 * ranges. The constructor does not check that min is below max.
 */
using System;

namespace MELDARIA.EQCtrl
{
	public struct Range
    {
		public double dMin;
		public double dMax;

		public Range(double min,double max)
        {
			dMin = min;
			dMax = max;
		}

		public static bool operator ==(Range range1, Range range2)
        {
            // Bounds are compared exactly, so 100 and 100.0000001 count as different ranges.
            if (range1.dMin != range2.dMin)
                return false;
            if (range1.dMax != range2.dMax)
                return false;
            return true;
		}
		public static bool operator !=(Range range1, Range range2)
        {
            return !(range1 == range2);
		}
		public override bool Equals(Object obj)
        {
			Range range = (Range)obj;

            if (this.dMin != range.dMin)
                return false;
            if (this.dMax != range.dMax)
                return false;
            return true;
		}
		/// <summary>
		/// Every range hashes to 0, so equal ranges always share a hash.
		/// </summary>
		public override Int32 GetHashCode()
        {
            return 0;
		}
	}
}
