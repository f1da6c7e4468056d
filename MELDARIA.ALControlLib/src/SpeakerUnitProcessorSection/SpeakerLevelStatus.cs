/*
 * Holds one level value per speaker signal point in a flat Status array, and maps an area number
 * plus a 1-based channel to a slot in that array. GetIndex adds the channel's distance from the
 * area's first channel to the area's start slot from LevelAreaOffsetENUM. The constructor sizes
 * the array and zeroes every slot.
 */
using System.Xml.Serialization;

using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    public sealed class SpeakerLevelStatus
    {
        /// <summary>
        /// This nested Constant hides Common.Constant inside this class, which is why the array
        /// size is written as Common.Constant.SYS_SPK_LEVEL_NUM.
        /// </summary>
        internal static class Constant
        {
            public const int INVALID_INDEX = (-1);

            public const byte ANALOG_INPUT_CH_MIN = 1;
            public const byte ANALOG_INPUT_CH_MAX = 2;

            public const byte COBRA_INPUT_CH_MIN = 1;
            public const byte COBRA_INPUT_CH_MAX = 4;

            public const byte PROCESSOR_INPUT_CH_MIN = 1;
            public const byte PROCESSOR_INPUT_CH_MAX = 1;

            public const byte PROCESSOR_OUTPUT_CH_MIN = 1;
            public const byte PROCESSOR_OUTPUT_CH_MAX = 1;

            public const byte OUTPUT_CH_MIN = 1;
            public const byte OUTPUT_CH_MAX = 8;

            public const byte COBRA_OUTPUT_CH_MIN = 1;
            public const byte COBRA_OUTPUT_CH_MAX = 2;

            public const byte MATRIX_OUTPUT_CH_MIN = 1;
            public const byte MATRIX_OUTPUT_CH_MAX = 2;
        }

        /// <summary>
        /// Start slot of each area; with the channel counts in Constant, the areas fill slots 0 to
        /// 19 without gaps: 0–1, 2–5, 6–7, 8, 9, 10–17 and 18–19.
        /// </summary>
        internal enum LevelAreaOffsetENUM
        {
            AnalogInput = 0,
            CobraNetInput = 2,
            MatrixOutput = 6,
            ProcessorInput = 8,
            ProcessorOutput = 9,
            Output = 10,
            CobraNetOutput = 18,

        }

        public struct LevelStatusTAG
        {
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _level;
        }

        /// <summary>
        /// Only the reference is private to set; callers can still write the elements through it.
        /// </summary>
        public LevelStatusTAG[] Status { get; private set; }

        public SpeakerLevelStatus()
        {
            this.Status = new LevelStatusTAG[Common.Constant.SYS_SPK_LEVEL_NUM];
            this.SetDefault();
        }

        /// <summary>
        /// Areas 0 to 6 select analog input, CobraNet input, matrix output, processor input,
        /// processor output, output and CobraNet output, in that order; any other area, or a
        /// channel outside the area's range, returns -1, which callers must check before indexing
        /// Status.
        /// </summary>
        public int GetIndex(byte area, byte ch)
        {
            int index = Constant.INVALID_INDEX;
            switch (area)
            {
                case 0:
                    {
                        if ((ch >= Constant.ANALOG_INPUT_CH_MIN) && (ch <= Constant.ANALOG_INPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.AnalogInput) + (ch - Constant.ANALOG_INPUT_CH_MIN);
                        }
                    }
                    break;
                case 1:
                    {
                        if ((ch >= Constant.COBRA_INPUT_CH_MIN) && (ch <= Constant.COBRA_INPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.CobraNetInput) + (ch - Constant.COBRA_INPUT_CH_MIN);
                        }
                    }
                    break;
                case 2:
                    {
                        if ((ch >= Constant.MATRIX_OUTPUT_CH_MIN) && (ch <= Constant.MATRIX_OUTPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.MatrixOutput) + (ch - Constant.MATRIX_OUTPUT_CH_MIN);
                        }
                    }
                    break;
                case 3:
                    {
                        if ((ch >= Constant.PROCESSOR_INPUT_CH_MIN) && (ch <= Constant.PROCESSOR_INPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.ProcessorInput) + (ch - Constant.PROCESSOR_INPUT_CH_MIN);
                        }
                    }
                    break;
                case 4:
                    {
                        if ((ch >= Constant.PROCESSOR_OUTPUT_CH_MIN) && (ch <= Constant.PROCESSOR_OUTPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.ProcessorOutput) + (ch - Constant.PROCESSOR_OUTPUT_CH_MIN);
                        }
                    }
                    break;
                case 5:
                    {
                        if ((ch >= Constant.OUTPUT_CH_MIN) && (ch <= Constant.OUTPUT_CH_MAX))
                        {
                            // Example: area 5, channel 3 gives 10 + (3 − 1) = 12; channel 9 fails
                            // the range test and leaves -1.
                            index = (int)(LevelAreaOffsetENUM.Output) + (ch - Constant.OUTPUT_CH_MIN);
                        }
                    }
                    break;
                case 6:
                    {
                        if ((ch >= Constant.COBRA_OUTPUT_CH_MIN) && (ch <= Constant.COBRA_OUTPUT_CH_MAX))
                        {
                            index = (int)(LevelAreaOffsetENUM.CobraNetOutput) + (ch - Constant.COBRA_OUTPUT_CH_MIN);
                        }
                    }
                    break;
                default:
                    break;
            }
            return index;
        }

        private void SetDefault()
        {

            // SYS_SPK_LEVEL_NUM, the array size in the constructor, must stay in step with the end
            // of the last offset area.
            for (int cnt = 0; cnt < Common.Constant.SYS_SPK_LEVEL_NUM; ++cnt)
            {
                // LevelStatusTAG is a struct and array elements are accessed as variables, so
                // these writes change the stored element, not a copy.
                this.Status[cnt]._level._arithmetricValue = 0f;
                this.Status[cnt]._level._rawValue = 0f;
            }
        }
    }
}
