using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.DelayCtrl.Logic;
using Xunit;

namespace ALControl.Tests
{
    // FlowView, DelayCtrl, DynamicsCtrl and FaderCtrl are WPF controls and
    // cannot run under Mono. Their data objects bound to entities (DelayObj, InputSelectorObj,
    // MatrixObj) cannot be built or driven here either: they need the library's entities, whose
    // creation and setters reach WPF's Application, and DelayObj binds through WpfLib's
    // BindNotifyChanged (Mono's PropertyChangedEventManager is not implemented). What runs here is
    // the delay control's conversion between taps and the time/distance its panel shows and edits.
    // It reads the library's application settings, so it shares the library's collection.
    [Collection("MainControlProcessor")]
    public class ControlsBTests
    {
        [Fact]
        public void DelayTaps_ConvertToTimeAndDistance_AndEnteredValuesComeBackAsTaps()
        {
            var app = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
            AppDelayConfig delayConfig = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig;
            int originalTemperature = delayConfig.DelayTemperature;
            try
            {
                // At 20 °C sound travels 331.5 + 0.61 × 20 = 343.7 m/s.
                delayConfig.DelayTemperature = 20000;

                // 48 taps are 1 ms at the device's 48 kHz: 0.3437 m, and 0.3437 / 0.3048 = 1.127625 ft.
                Assert.Equal(1.0, DelayHelper.GetDelayValue(48, DELAYUNIT.ms), 9);
                Assert.Equal(0.3437, DelayHelper.GetDelayValue(48, DELAYUNIT.meters), 9);
                Assert.Equal(1.127625, DelayHelper.GetDelayValue(48, DELAYUNIT.feet), 6);

                // A value entered in the panel's dialog goes back to the nearest tap, held in 0..max:
                // 34.37 m is 0.1 s, 4800 taps.
                Assert.Equal(4800, DelayHelper.GetDelayPos(34.37, DELAYUNIT.meters, app.DelayMax));
                double fInches = DelayHelper.GetDelayValue(4801, DELAYUNIT.inches);
                Assert.Equal(4801, DelayHelper.GetDelayPos(fInches, DELAYUNIT.inches, app.DelayMax));
                Assert.Equal(app.DelayMax, DelayHelper.GetDelayPos(1e6, DELAYUNIT.ms, app.DelayMax));
                Assert.Equal(0, DelayHelper.GetDelayPos(-1.0, DELAYUNIT.meters, app.DelayMax));
            }
            finally
            {
                delayConfig.DelayTemperature = originalTemperature;
            }
        }
    }
}
