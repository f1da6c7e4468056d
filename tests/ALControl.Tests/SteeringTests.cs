using System.Linq;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using Xunit;

namespace ALControl.Tests
{
    // Beam steering against the stand-in, with NetworkTests' units and helpers.
    public partial class NetworkTests
    {
        /// <summary>
        /// Apply to speakers: the simulation's filters are applied to the stack's speakers, then the
        /// engine's TransactionSteeringFilter sends each speaker one CONTROL_FILTER request for the
        /// steering filter (attr2 0, every unit).
        /// </summary>
        [Fact]
        public void AppliedSteeringFilterReachesTheUnit()
        {
            ushort device = Connect(Ip2);
            // application.cfg and appsimulation.cfg beside ALControlLib.dll.
            Assert.True(MainControlProcessor.GetInstance().AppParameterInterface.Import());
            SpkInformation speaker = LinkProjectSpeaker(device);
            CircleInformation circle = Project.CircleManager.GetDefaultCircle();
            var stack = new StackInformation { _id = Project.StackManager.GetStackId(), _name = "Main", _circle = circle._id };
            Project.StackManager.ListAdd(stack);
            circle.AddStack(stack);
            speaker._stack = stack._id;
            stack.AddSpeaker(speaker);
            try
            {
                var steering = MainControlProcessor.GetInstance().SteeringProcessorInterface;
                Assert.True(MainControlProcessor.GetInstance().Interface.BeginSteeringSimulation(stack._id));
                Assert.True(WaitFor(() => steering.CanApply(stack._id), 60));
                steering.Apply(stack._id);

                byte[] data;
                var attr = new ControlSpeakerParamTAG { attr1 = FunctionIndex("FUNC_SRD_08_STEERING_FILTER") };
                Assert.Equal(0, Control(device, "CONTROL_FILTER", attr, out data));

                // The unit's blocks read back as the library reads a download.
                byte[] blocks = StandIn(Ip2).FindBlock(FunctionIndex("FUNC_SRD_08_STEERING_FILTER"));
                Assert.NotNull(blocks);
                var back = new SpkConfigure();
                Assert.True(ControlParameterProcessor.ParseParameter(device, back, new RoutingConfigure(), new RoutingStaticConfigure(),
                    new StaticParameterManager(), new SteeringSimulationInformation(), 0, blocks.Length, blocks));
                var sent = speaker.SpkConfigure.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param;
                Assert.Contains(sent.SelectMany(unit => unit._fircoeff), coefficient => coefficient != 0f);
                for (int unit = 0; unit < 8; unit++)
                {
                    Assert.Equal(sent[unit]._fircoeff, back.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param[unit]._fircoeff);
                }

                // A copy, as a download works on, has its own coefficients.
                float first = sent[0]._fircoeff[0];
                back.SpkSteeringConfigure.SpkSteeringFilterConfigure.Copy(speaker.SpkConfigure.SpkSteeringConfigure.SpkSteeringFilterConfigure);
                back.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param[0]._fircoeff[0] = first + 1f;
                Assert.Equal(first, sent[0]._fircoeff[0]);
            }
            finally
            {
                Project.StackManager.ListRemove(stack);
                circle.RemoveStack(stack._id);
            }
        }
    }
}
