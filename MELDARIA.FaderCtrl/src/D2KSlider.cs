/*
 * Slider whose step commands move by gain, not by position: the position becomes a gain, the step
 * is added, and the gain maps back to a position. Maximize and minimize do nothing.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;

namespace MELDARIA.FaderCtrl
{
    public class D2KSlider : Slider
    {
        void ChangeSliderValue(int nStep)
        {
            int iGain = FaderObj.GetFaderGain((int)this.Value);
            // The step is added to the real gain from FaderPositionTable, not to the raw fader
            // gain, so large and small steps move 5 and 1 gain units.
            iGain = FaderPositionTable.ToRealGain(iGain);

            iGain += nStep;
            int iPos = FaderObj.GetFaderPos(iGain);
            this.Value = iPos;
        }

        protected override void OnIncreaseLarge()
        {
            ChangeSliderValue(5);
        }

        protected override void OnDecreaseLarge()
        {
            ChangeSliderValue(-5);
        }

        protected override void OnIncreaseSmall()
        {
            ChangeSliderValue(1);
        }

        protected override void OnDecreaseSmall()
        {
            ChangeSliderValue(-1);
        }

        protected override void OnMaximizeValue()
        {
        }

        protected override void OnMinimizeValue()
        {
        }
    }
}
