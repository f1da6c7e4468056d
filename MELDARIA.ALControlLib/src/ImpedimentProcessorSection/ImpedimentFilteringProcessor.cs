/*
 * Decides whether an impediment event should be saved to the log by matching its numeric code
 * against the per-kind flags of an ImpedimentFilteringParameter.
 */
using System;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.Entities;
namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    public sealed class ImpedimentFilteringProcessor
    {
        /// <summary>
        /// Get Is Save Imp Log
        /// </summary>
        public static bool CheckImpLogFilter(UInt16 impediment, ImpedimentFilteringParameter filter)
        {
            // A missing filter means nothing is logged; the method returns false instead of
            // throwing.
            if (filter == null) return false;
            // _saveLog acts as a master switch: when it is zero, every impediment code returns
            // false whatever the per-kind flags hold.
            if (filter._saveLog != 0)
            {
                // Codes 1 to 7 each map to exactly one flag. Impediment 3 with _saveLog and _vcc
                // both nonzero returns true, while impediment 3 with _vcc zero returns false.
                if ((impediment == 1) && (filter._temperature != 0))
                {
                    return true;
                }
                else if ((impediment == 2) && (filter._overCurrent != 0))
                {
                    return true;
                }
                else if ((impediment == 3) && (filter._vcc != 0))
                {
                    return true;
                }
                else if ((impediment == 4) && (filter._cobranetDsp != 0))
                {
                    return true;
                }
                else if ((impediment == 5) && (filter._controlDsp != 0))
                {
                    return true;
                }
                else if ((impediment == 6) && (filter._faultIn != 0))
                {
                    return true;
                }
                else if ((impediment == 7) && (filter._network != 0))
                {
                    return true;
                }
                // Reached when the code lies outside 1 to 7, or when the flag matching it is zero.
                return false;
            }
            else
            {
                return false;
            }
        }
    }
}
