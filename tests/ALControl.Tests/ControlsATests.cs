using MELDARIA.EQCtrl;
using Xunit;

namespace ALControl.Tests
{
    // EQCtrl, XoverCtrl, MeterPanel and LegacyControls are WPF controls and cannot run
    // under Mono. GraphMinMax (EQCtrl) is the one piece holding logic of its own below the screen:
    // the graph's level range and grid step that the scale dialog and spin buttons step.
    // It reads the library's application settings, so it shares the library's collection.
    [Collection("MainControlProcessor")]
    public class ControlsATests
    {
        [Fact]
        public void Lowering_the_top_stops_one_grid_step_above_the_bottom()
        {
            var gmm = new GraphMinMax();   // Amplitude: -18..18 dB, step 3

            while (gmm.FuncYRange(YRangeCommand.DEC_TOP)) { }

            Assert.Equal(new Range(-18.0, -15.0), gmm.Vert);
            Assert.False(gmm.FuncYRange(YRangeCommand.DEC_TOP));
        }

        [Fact]
        public void Switching_the_graph_type_takes_that_types_range_and_step()
        {
            var gmm = new GraphMinMax();

            gmm.GraphType = GraphTypeMode.Phase;

            Assert.Equal(new Range(-180.0, 180.0), gmm.Vert);
            Assert.Equal(30.0, gmm.StepY);
            gmm.GraphType = GraphTypeMode.Amplitude;
            Assert.Equal(new Range(-18.0, 18.0), gmm.Vert);
        }
    }
}
