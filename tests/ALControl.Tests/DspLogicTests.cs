using System.Collections.Generic;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.EQCtrl.Logic;
using Xunit;

namespace ALControl.Tests
{
    // The DSP logic parts (EQCtrlLogic, DynamicsCtrlLogic, FaderCtrlLogic, D2KData) where they run under Mono. Their
    // entity-bound objects (EQPointObj, EQChnlObj, XoverChnlObj, FaderObj, CompLevelerObj,
    // AutomixObj) cannot be built here: their constructors bind to the entity through WpfLib's
    // BindNotifyChanged, and Mono's PropertyChangedEventManager throws NotImplementedException;
    // entity setters also reach WPF's Application, and EQSettings needs PresentationCore.
    // So these tests drive the curve, table and meter objects those screens are built on.
    // They read the library's application limits, so they share its collection.
    [Collection("MainControlProcessor")]
    public class DspLogicTests
    {
        static COEF Coef(FILTERKIND filter, double dFreq, double dGain, double dQ)
        {
            var eqCoef = new EQCoef();
            eqCoef.Calc(new EQParam { fkFilter = filter, nFilterMode = 1, dFreq = dFreq, dGain = dGain, dQValue = dQ, dAlpha = 1.0 });
            COEF result = null;
            eqCoef.Apply((coef, n) => result = coef);
            return result;
        }

        [Fact]
        public void EqPointChange_MovesTheAmplitudeCurve()
        {
            // As EQChnlObj does for a point change: the old coefficients out, the new ones in.
            var fqQuals = new FqQuals();
            var boost = Coef(FILTERKIND.PEQ, 1000.0, 6.0, 1.414);
            fqQuals.Add(boost, 0);
            fqQuals.NotifyPropertyChanged();
            Assert.InRange(fqQuals.GetAmplitude(1000.0), 5.9, 6.1);
            Assert.InRange(fqQuals.GetAmplitude(20.0), -0.1, 0.1);

            fqQuals.Sub(boost, 0);
            fqQuals.Add(Coef(FILTERKIND.PEQ, 1000.0, -6.0, 1.414), 0);
            fqQuals.NotifyPropertyChanged();
            Assert.InRange(fqQuals.GetAmplitude(1000.0), -6.1, -5.9);
            Assert.InRange(fqQuals.GetAmplitude(20000.0), -0.1, 0.1);

            // A horn EQ gain below one half-decibel step, as a stored 0.2 dB, leaves the band flat.
            var horn = new EQCoef();
            horn.Calc(new EQParam { fkFilter = FILTERKIND.HornEQ, nFilterMode = 1, dFreq = 20000.0, dGain = 0.2, dQValue = 1.0, dAlpha = 1.0 });
            Assert.True(horn.IsThrough());
        }

        [Fact]
        public void Crossover_LowAndHighPassCrossAtTheirCutoff()
        {
            var lowPass = new FqQuals();
            lowPass.Add(Coef(FILTERKIND.LPF12, 1000.0, 0.0, 0.707107), 0);
            lowPass.NotifyPropertyChanged();
            var highPass = new FqQuals();
            highPass.Add(Coef(FILTERKIND.HPF12, 1000.0, 0.0, 0.707107), 0);
            highPass.NotifyPropertyChanged();

            Assert.True(highPass.GetAmplitude(100.0) < -30.0);
            Assert.InRange(highPass.GetAmplitude(10000.0), -0.2, 0.2);
            Assert.InRange(lowPass.GetCrossFreq(highPass, 0, 240), 950.0, 1050.0);
        }

        [Fact]
        public void FaderPosition_AndGain_RoundTripThroughTheTable()
        {
            int nPrevPos = -1;
            for (int nGain = -700; nGain <= 100; nGain++)
            {
                int nPos = FaderPositionTable.ToPos(nGain);
                Assert.True(nPos > nPrevPos);
                Assert.Equal(nGain, FaderPositionTable.ToGain(nPos));
                nPrevPos = nPos;
            }
            // The stored drop value sits at the bottom; a position between entries gives the lower gain.
            Assert.Equal(0, FaderPositionTable.ToPos(-2048));
            Assert.Equal(4095, FaderPositionTable.ToPos(100));
            Assert.Equal(-700, FaderPositionTable.ToRealGain(-2048));
            Assert.Equal(-1, FaderPositionTable.ToGain(FaderPositionTable.ToPos(0) - 1));
            // The meter table too: 27 lies between the positions of gains 32 (26) and 33 (28).
            Assert.Equal(32, MeterPositionTable.ToGain(27));
        }

        [Fact]
        public void GateStatus_RaisesCloseOnItsOwn_AndLevelsOnceAsOneStatus()
        {
            var gate = new GateStatusObj();
            var raised = new List<string>();
            gate.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            gate.Update(-20, -6, true);
            Assert.Equal(new[] { "GateClose", "GateStatus" }, raised);
            Assert.True(gate.GateClose);
            Assert.Equal(1UL, gate.GateStatus);

            raised.Clear();
            gate.Update(-20, -6, true);
            Assert.Empty(raised);
        }

        [Fact]
        public void CompressorMeter_PostLevelsFollowTheReduction_DownToTheFloor()
        {
            var meter = new CompRDStatusNewObj(new CompLevelerObj(null, ControlEntityBase.ControlType.Comp));

            meter.Update(-20, -25, -10);
            Assert.Equal(-30, meter.PostPeakLevel);
            Assert.Equal(-35, meter.PostRMSLevel);
            Assert.Equal(-10, meter.Reduction);

            meter.Update(-20, -25, -45);
            Assert.Equal(-50, meter.PostPeakLevel);
            Assert.Equal(-50, meter.PostRMSLevel);
            Assert.Equal(2UL, meter.CompStatus);
        }

        [Fact]
        public void EqRounding_AndStepping_FollowTheFrequencyTable()
        {
            Assert.Equal(1230.0, EQFunc.RoundFreq(1234.0, EQFunc.FREQRESOLUTION.FR_3CL));
            Assert.Equal(1200.0, EQFunc.RoundFreq(1234.0, EQFunc.FREQRESOLUTION.FR_2CL));
            Assert.Equal(1030.0, EQFunc.IncFreq(1000.0, true));
            Assert.Equal(1300.0, EQFunc.IncFreq(1000.0, false));
            Assert.Equal(975.0, EQFunc.DecFreq(1000.0));
            Assert.Equal(21.2, EQFunc.IncFreq(20.0, true, 100.0));
            Assert.Equal(20000.0, EQFunc.IncFreq(20000.0));
            Assert.Equal(20.0, EQFunc.DecFreq(20.0));

            Assert.Equal(0.5, EQFunc.RoundGain(0.3, 0.5));
            Assert.Equal(0.5, EQFunc.IncGain(0.3, 0.5));
            Assert.Equal(-1.0, EQFunc.DecGain(-0.5, 0.5));

            Assert.Equal("63.0", EQPointObj.GetFreqText(63.04));
            Assert.Equal("1.25k", EQPointObj.GetFreqText(1249.0));
            Assert.Equal("12.5k Hz", EQPointObj.GetFreqText(12520.0, true));
        }
    }
}
