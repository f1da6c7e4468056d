using System;
using System.IO;
using System.Linq;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;
using Xunit;

namespace ALControl.Tests
{
    // ALControlLib through MainControlProcessor.GetInstance(), below the entities.
    // No Application runs here (tests/PresentationFramework), so WpfUtility.BeginInvoke/Invoke drop
    // what these jobs do on the UI thread, and their results cannot be seen:
    // Prepare and CreateProject (entity clear), AddNewStack, BeginSaveProject(As)/BeginOpenProject
    // (operation log, ProjectCompleteCallback), saving speakers (PresetManager.Copy raises the
    // preset entities), copy/paste/clone and renaming (stack entities), LogProcessor.AddLog (its
    // search refresh) and the steering simulation's completion (stack entity).
    // The tests below start the project as CreateProject does (defaults plus the default circle),
    // add stacks (and speakers) to the project parameters as AddNewStack does and log entries to the
    // log manager as AddLog does.
    [Collection("MainControlProcessor")]
    public class ALControlLibTests : IDisposable
    {
        // The other tests of the collection find the default project again.
        public void Dispose()
        {
            NewProject();
        }

        static IMainControlProcessor Lib
        {
            get { return MainControlProcessor.GetInstance().Interface; }
        }

        static IProjectParameter Project
        {
            get { return MainControlProcessor.GetInstance().ProjectParameterInterface; }
        }

        static void NewProject()
        {
            Project.SetDefault();
            Project.Parameter.CircleManager.CreateDefaultCircle();
        }

        static StackInformation AddStack(string name)
        {
            ProjectParameter project = Project.Parameter;
            CircleInformation circle = project.CircleManager.GetDefaultCircle();
            var stack = new StackInformation { _id = project.StackManager.GetStackId(), _name = name, _circle = circle._id };
            project.StackManager.ListAdd(stack);
            circle.AddStack(stack);
            return stack;
        }

        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ALControlLibTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void Security_login_accepts_the_password_and_refuses_a_wrong_one()
        {
            NewProject();
            Lib.SetAuthorityPassword("d8admin");
            Lib.LogoutAdministrator();
            Assert.NotEqual(UserLevelType.Administrator, Lib.GetCurrentUserLevel());

            Assert.False(Lib.ChangeUser("wrong"));
            Assert.NotEqual(UserLevelType.Administrator, Lib.GetCurrentUserLevel());

            Assert.True(Lib.ChangeUser("d8admin"));
            Assert.Equal(UserLevelType.Administrator, Lib.GetCurrentUserLevel());
        }

        [Fact]
        public void A_saved_project_opens_again_with_its_stack_and_mixer_settings()
        {
            NewProject();
            StackInformation stack = AddStack("Main");
            RoutingConfigure routing = stack.RoutingManager.RoutingPresetManager.RoutingConfigure[0];
            routing.IsAdvancedMode = true;
            routing.RouteMixerConfigure.MixerFaderConfigure.Param[2]._fader = -120;   // input 3
            routing.RouteMixerConfigure.MixerFaderConfigure.Param[7]._fader = -60;    // output 2
            routing.RouteMixerConfigure.MixerAutoMixConfigure.Param[1]._filter = 1;
            stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraBundleConfigure.SetBundle(4, 300);
            string file = TempFile("stack.d8prj");
            Assert.True(Project.Export(file));

            NewProject();
            Assert.True(Project.Import(file));

            StackInformation read = Project.Parameter.StackManager.ListStackInformation.Single();
            Assert.Equal("Main", read._name);
            routing = read.RoutingManager.RoutingPresetManager.RoutingConfigure[0];
            Assert.True(routing.IsAdvancedMode);
            Assert.Equal(-120, routing.RouteMixerConfigure.MixerFaderConfigure.Param[2]._fader);
            Assert.Equal(-60, routing.RouteMixerConfigure.MixerFaderConfigure.Param[7]._fader);
            Assert.Equal(1, routing.RouteMixerConfigure.MixerAutoMixConfigure.Param[1]._filter);
            Assert.Equal(300, read.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraBundleConfigure.GetBundle(4));
        }

        [Fact]
        public void Preset_name_and_power_on_memory_are_kept_in_the_project_file()
        {
            NewProject();
            Lib.SetPresetName(3, "Live");
            Lib.SetPowerOnPresetNumber(3);
            string file = TempFile("presets.d8prj");
            Assert.True(Project.Export(file));

            NewProject();
            Assert.Equal(0, Lib.GetPowerOnPresetNumber());
            Assert.True(Project.Import(file));

            Assert.Equal(3, Lib.GetPowerOnPresetNumber());
            Assert.Equal("Live", Project.Parameter.CircleManager.GetDefaultCircle().PresetManager.GetPresetName(3));
        }

        [Fact]
        public void A_corrupt_project_file_is_refused_and_the_project_reset()
        {
            NewProject();
            Lib.SetPowerOnPresetNumber(5);
            string file = TempFile("corrupt.d8prj");
            Assert.True(Project.Export(file));
            byte[] content = File.ReadAllBytes(file);
            Array.Resize(ref content, content.Length / 2);
            File.WriteAllBytes(file, content);

            Assert.False(Project.Import(file));
            Assert.Equal(0, Lib.GetPowerOnPresetNumber());
        }

        [Fact]
        public void Renaming_refuses_a_stack_name_in_use_and_duplicate_speaker_names()
        {
            NewProject();
            ushort left = AddStack("Left")._id;
            ushort right = AddStack("Right")._id;

            // The rename dialog asks with its own stack id ignored.
            Assert.True(Lib.IsExistStackName("Right", left));
            Assert.False(Lib.IsExistStackName("Right", right));
            Assert.Equal("Left (1)", Lib.GetCloneStackName(left));

            // Speaker names of one stack: bits of the duplicated positions.
            Assert.Equal(0b101, Lib.CheckDuplicateName("L1", "L2", "L1"));
        }

        [Fact]
        public void Operation_log_search_finds_a_stack_entries_and_exports_them_as_csv()
        {
            NewProject();
            ILogProcessor log = MainControlProcessor.GetInstance().LogProcessorInterface;
            log.DeleteAllLog();
            // Entries as LogProcessor.AddLog stores them (its search refresh goes through WPF's dispatcher).
            foreach (ushort stack in new ushort[] { 1, 2, 1 })
            {
                log.Logs.AddLog(new LogInformation { _id = log.Logs.GetIdCounter(), _date = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now), _operation = 7, _stack = stack });
            }

            Assert.True(Lib.SearchOperationLog(new SearchLogFactor { KeyKind = 6, StackKey = 1 }));
            Assert.Equal(2, Lib.GetProjectEntity().OperationLog.Count);

            string file = TempFile("log.csv");
            Lib.BeginExportOperationLog(file);
            Lib.EndOperationLog();
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(LogInformation.HeaderString, lines[0]);
            Assert.Equal(3, lines.Length);
            Assert.All(lines.Skip(1), line => Assert.Equal("1", line.Split(',')[2]));
        }

        [Fact]
        public void Steering_simulation_computes_the_sound_pressure_map_of_a_stack()
        {
            // application.cfg and appsimulation.cfg (the speaker's directivity) beside ALControlLib.dll.
            Assert.True(MainControlProcessor.GetInstance().AppParameterInterface.Import());
            NewProject();
            StackInformation stack = AddStack("Main");
            ProjectParameter project = Project.Parameter;
            var speaker = new SpkInformation { _idx = project.SpkManager.GetSpeakerId(), _stack = stack._id, _circle = stack._circle, _name = "S1" };
            project.SpkManager.ListAdd(speaker);
            stack.AddSpeaker(speaker);

            Assert.True(Lib.BeginSteeringSimulation(stack._id));

            // The completion callback reaches the stack entity (WPF), so the result is read below it.
            var steering = MainControlProcessor.GetInstance().SteeringProcessorInterface;
            for (int i = 0; i < 600 && steering.CanSimulate(stack._id); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(steering.CanApply(stack._id));
            ushort[,] map = steering.GetSplMap(stack._id, stack.SteeringSimulationManager.WorkParameter.Frequency);
            Assert.Equal(800 * 305, map.Length);   // the map canvas of the simulation settings
            Assert.Contains(map.Cast<ushort>(), spl => spl > 0);

            // A space as wide as the blank behind it still has a scale: 800 px over 2000 mm.
            Assert.Equal(0.4, EnvProcessor.CalcPixelPerMilliMeter(800, 1000, 1000));
        }
    }
}
