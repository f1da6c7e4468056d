using System;

namespace MELDARIA.D2K.Data
{
    /// <summary>
    /// Gating Meter potistion to Gain position table
    /// </summary>
    public class MeterPositionTable
    {
        /// <summary>
        /// Must match the entry count of m_gain_to_position (81, gain steps 0 to 80). ToGain uses
        /// it for the top index.
        /// </summary>
        private static readonly int TABLE_SIZE;

        private static short[] m_gain_to_position;

        /// <summary>
        /// Values at or below the first entry give 0 and values at or above the last give 80.
        /// An exact match gives its lowest index: 28 gives 33, 38 gives 39 and 1 gives 1. A value
        /// between two entries gives the lower gain, so 27 gives 32.
        /// </summary>
        public static short ToGain(int nPos)
        {
            if (nPos <= m_gain_to_position[0]) { return 0; }
            if (nPos >= m_gain_to_position[TABLE_SIZE - 1]) { return Convert.ToInt16(TABLE_SIZE - 1); }

            short nTemp = Convert.ToInt16(nPos);
            for (int i = 0; i < TABLE_SIZE; i++)
            {
                if (m_gain_to_position[i] == nTemp) { return Convert.ToInt16(i); }
                if (m_gain_to_position[i] > nTemp) { return Convert.ToInt16(i - 1); }
            }

            return 0;
        }

        /// <summary>
        /// nGain must be 0 to 80 or the array index throws. For example, ToPos(33) is 28.
        /// </summary>
        public static short ToPos(int nGain)
        {
            return m_gain_to_position[nGain];
        }


        static MeterPositionTable()
        {
            TABLE_SIZE = 81;
            CreateTable();
        }

        private static void CreateTable()
        {
            m_gain_to_position = new Int16[] {
			     0,  1,  1,  2,  3,  4,  5,  6,  7,  7,
                  8,  9, 10, 10, 11, 12, 13, 14, 15, 15,
                 16, 17, 18, 18, 19, 20, 21, 22, 22, 23,
                 24, 25, 26, 28, 30, 31, 32, 33, 35, 38,
                 38, 39, 40, 41, 43, 44, 45, 47, 48, 49,
                 51, 52, 53, 55, 56, 57, 59, 60, 61, 63,
                 64, 65, 67, 68, 69, 71, 72, 73, 75, 76,
			     77, 79, 80, 81, 83, 84, 85, 87, 88, 92,
                 96
            };
        }
    }
}
