using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.DelayCtrl.Logic;
using Xunit;

namespace ALControl.Tests
{
    // 002+016 FlowView, 005 DelayCtrl, 015 DynamicsCtrl and 019 FaderCtrl are WPF controls and
    // cannot run under Mono. Their data objects bound to entities (DelayObj, InputSelectorObj,
    // MatrixObj) cannot be built or driven here either: they need the library's entities, whose
    // creation and setters reach WPF's Application, and DelayObj binds through 020's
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
            double fSoundVelocity = 331.5 + 0.61 * app.DelayCentigradeTemperature;

            // 48 taps are 1 ms at the device's 48 kHz; distance is what sound covers in that time.
            Assert.Equal(1.0, DelayHelper.GetDelayValue(48, DELAYUNIT.ms), 9);
            Assert.Equal(fSoundVelocity / 1000.0, DelayHelper.GetDelayValue(48, DELAYUNIT.meters), 9);
            Assert.Equal(fSoundVelocity / 1000.0 / 0.3048, DelayHelper.GetDelayValue(48, DELAYUNIT.feet), 9);

            // A value entered in the panel's dialog goes back to the nearest tap, held in 0..max.
            double fInches = DelayHelper.GetDelayValue(4801, DELAYUNIT.inches);
            Assert.Equal(4801, DelayHelper.GetDelayPos(fInches, DELAYUNIT.inches, app.DelayMax));
            Assert.Equal(app.DelayMax, DelayHelper.GetDelayPos(1e6, DELAYUNIT.ms, app.DelayMax));
            Assert.Equal(0, DelayHelper.GetDelayPos(-1.0, DELAYUNIT.meters, app.DelayMax));
        }
    }
}
