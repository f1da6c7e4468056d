using System;
using System.Reflection;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleControl.ViewModels;
using MELDARIA.ALControl.ModuleTree;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using Xunit;

namespace ALControl.Tests
{
    /// <summary>
    /// ALControlModuleControl and ALControlModuleTree under Mono. Their views are WPF, and most of their view models work on the
    /// stack and speaker entities, which need WPF here (the entities raise their changes through WpfUtility, which reads
    /// System.Windows.Application) or PresentationCore (Visibility, CommandManager): the tree's delete/clone/rename
    /// handlers, the panel switching, the DSP and mixer-routing screens, status and CobraNet screens are joined in
    /// XAML only. Tested here are the dialogs' jobs that end in the library: the stack and speaker name checks of the
    /// tree's rename/clone dialogs, and the steering unit setting. The view models' lifecycle steps that a view's
    /// Loaded/closing would run are called directly.
    /// </summary>
    [Collection("MainControlProcessor")]
    public class ModulesTests : IDisposable
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The other tests of the collection find the default project again.
        public void Dispose()
        {
            NewProject();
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

        // Adds a stack to the project parameters as AddNewStack does (the stack entities need WPF).
        static ushort AddStack(string name)
        {
            ProjectParameter project = Project.Parameter;
            CircleInformation circle = project.CircleManager.GetDefaultCircle();
            var stack = new StackInformation { _id = project.StackManager.GetStackId(), _name = name, _circle = circle._id };
            project.StackManager.ListAdd(stack);
            circle.AddStack(stack);
            return stack._id;
        }

        static object CreateTreeDialog(string name, params object[] args)
        {
            Type type = typeof(TreeModule).Assembly.GetType("MELDARIA.ALControl.ModuleTree.ViewModels." + name, true);
            return Activator.CreateInstance(type, Members, null, args, null);
        }

        static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property, Members).SetValue(target, value, null);
        }

        static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property, Members).GetValue(target, null);
        }

        static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, Members, null, Type.EmptyTypes, null).Invoke(target, null);
        }

        [Fact]
        public void StackNameDialog_RefusesAnotherStacksName_AndAnEmptyOne()
        {
            NewProject();
            AddStack("Left");
            ushort right = AddStack("Right");

            // Renaming "Right": its own name is allowed, the other stack's name is not.
            object rename = CreateTreeDialog("EditStackNameDialogViewModel", right);
            Set(rename, "Name", "Right");
            Assert.True((bool)Get(rename, "IsOkEnabled"));
            Assert.False((bool)Get(rename, "HasError"));
            Set(rename, "Name", "Left");
            Assert.False((bool)Get(rename, "IsOkEnabled"));
            Assert.Equal(MessageResources.ErrorStackNameDuplicated, ((System.ComponentModel.IDataErrorInfo)rename)["Name"]);
            Set(rename, "Name", "");
            Assert.False((bool)Get(rename, "IsOkEnabled"));
            Assert.True((bool)Get(rename, "HasError"));

            // Cloning (no stack id yet): every existing name is taken.
            object clone = CreateTreeDialog("EditStackNameDialogViewModel", (ushort)0);
            Set(clone, "Name", "Right");
            Assert.False((bool)Get(clone, "IsOkEnabled"));
            Set(clone, "Name", "Right (1)");
            Assert.True((bool)Get(clone, "IsOkEnabled"));
        }

        [Fact]
        public void SpeakerNameDialog_RefusesTheNameOfAnotherSpeakerOfTheStack()
        {
            // The tree passes the names of the stack's other speakers.
            object dialog = CreateTreeDialog("EditSpeakerNameDialogViewModel", "Left", new[] { "L1", "L3" });
            Set(dialog, "Name", "L3");
            Assert.False((bool)Get(dialog, "IsOkEnabled"));
            Assert.Equal(MessageResources.ErrorSpeakerNameDuplicated, ((System.ComponentModel.IDataErrorInfo)dialog)["Name"]);
            Set(dialog, "Name", "L2");
            Assert.True((bool)Get(dialog, "IsOkEnabled"));
            Set(dialog, "Name", "");
            Assert.False((bool)Get(dialog, "IsOkEnabled"));
        }

        [Fact]
        public void SteeringSettingDialog_KeepsTheUnitOnlyAfterOk_AndTheDelayUnitFollows()
        {
            AppParameter app = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
            SteeringDistanceUnit originalSteering = app.SteeringParameter.Unit;
            DELAYUNIT originalDelay = app.DelayConfig.DelayUnit;
            try
            {
                app.SteeringParameter.Unit = SteeringDistanceUnit.Meter;
                app.DelayConfig.DelayUnit = DELAYUNIT.meters;

                // Closed without OK: the setting stays.
                var dialog = new SteeringSettingDialogViewModel();
                Call(dialog, "OnLoaded");
                Assert.Equal(SteeringDistanceUnit.Meter, dialog.DistanceUnit);
                dialog.DistanceUnit = SteeringDistanceUnit.Feet;
                Call(dialog, "OnUnloaded");
                Assert.Equal(SteeringDistanceUnit.Meter, app.SteeringParameter.Unit);

                // OK: the unit is stored, and a delay shown in meters changes to feet with it.
                Call(dialog, "OnLoaded");
                dialog.DistanceUnit = SteeringDistanceUnit.Feet;
                dialog.OnOk();
                Call(dialog, "OnUnloaded");
                Assert.Equal(SteeringDistanceUnit.Feet, app.SteeringParameter.Unit);
                Assert.Equal(DELAYUNIT.feet, app.DelayConfig.DelayUnit);
            }
            finally
            {
                app.SteeringParameter.Unit = originalSteering;
                app.DelayConfig.DelayUnit = originalDelay;
                MainControlProcessor.GetInstance().Interface.GetApplicationEntity().Export();
            }
        }
    }
}
