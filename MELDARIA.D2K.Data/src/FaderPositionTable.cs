using System;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.D2K.Data
{
    /// <summary>
    /// Fader position to Gain position table
    /// </summary>
    public class FaderPositionTable
    {
        /// <summary>
        /// Gains are in 0.1 dB. GAIN_MIN is one step below the application's fader minimum
        /// (-69.9 dB), the fader's bottom (-inf) position; GAIN_MAX is +10.0 dB.
        /// </summary>
        private const int GAIN_MIN = AppControlConfig.Constant.FADER_GAIN_MIN - 1;
        private const int GAIN_MAX = AppControlConfig.Constant.FADER_GAIN_MAX;

        /// <summary>
        /// Slider positions run from 0 to POS_MAX (the fader slider's Maximum).
        /// </summary>
        private const int POS_MAX = 4095;

        private static int[] m_gain_to_position;

        /// <summary>
        /// Gains outside the table are clamped, so the drop value (-2048) gives position 0.
        /// </summary>
        public static int ToPos(int nGain)
        {
            if (nGain < GAIN_MIN) { nGain = GAIN_MIN; }
            if (nGain > GAIN_MAX) { nGain = GAIN_MAX; }

            return m_gain_to_position[nGain - GAIN_MIN];
        }

        /// <summary>
        /// The highest gain whose position is at or below nPos, so a position between two entries
        /// gives the lower gain.
        /// </summary>
        public static int ToGain(int nPos)
        {
            if (nPos <= m_gain_to_position[0]) { return GAIN_MIN; }
            if (nPos >= m_gain_to_position[m_gain_to_position.Length - 1]) { return GAIN_MAX; }

            int nIndex = Array.BinarySearch(m_gain_to_position, nPos);
            if (nIndex < 0) { nIndex = ~nIndex - 1; }

            return nIndex + GAIN_MIN;
        }

        /// <summary>
        /// The gain the fader really takes for nGain: clamped to the table.
        /// </summary>
        public static int ToRealGain(int nGain)
        {
            return ToGain(ToPos(nGain));
        }

        static FaderPositionTable()
        {
            CreateTable();
        }

        /// <summary>
        /// Fader law: straight lines between these (gain, position) points, finer near 0 dB.
        /// </summary>
        private static void CreateTable()
        {
            int[,] tbCurve = {
                { GAIN_MIN,    0 },
                { -600,  256 },
                { -400, 1024 },
                { -200, 2048 },
                { -100, 2816 },
                {    0, 3584 },
                { GAIN_MAX, POS_MAX },
            };

            m_gain_to_position = new int[GAIN_MAX - GAIN_MIN + 1];
            for (int nGain = GAIN_MIN; nGain <= GAIN_MAX; nGain++)
            {
                int i = 0;
                while (nGain > tbCurve[i + 1, 0]) { i++; }

                double dRate = (double)(nGain - tbCurve[i, 0]) / (tbCurve[i + 1, 0] - tbCurve[i, 0]);
                m_gain_to_position[nGain - GAIN_MIN] =
                    Convert.ToInt32(tbCurve[i, 1] + dRate * (tbCurve[i + 1, 1] - tbCurve[i, 1]));
            }
        }
    }
}
