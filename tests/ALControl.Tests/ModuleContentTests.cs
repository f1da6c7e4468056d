using System;
using System.Collections.Generic;
using System.Reflection;
using Livet.Commands;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.MeterPanel;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace ALControl.Tests
{
    /// <summary>
    /// ALControlModuleContent's view models under Mono. The views (and ContentViewModel, whose box-button handler names the
    /// view types) need WPF, and the view model lifecycle runs from the view's Loaded/navigation through ViewModelBase's
    /// ViewLoaded, which reads System.Windows.Application: so the tests call the lifecycle steps it would run
    /// (SubscribeEvents, then OnLoaded) themselves. The beam steering simulation needs stack entities (WPF), so only its
    /// copy/paste requests are tested here.
    /// </summary>
    [Collection("MainControlProcessor")]
    public class ModuleContentTests
    {
        public ModuleContentTests()
        {
            EventAggregatorLocator.Use();
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object CreateViewModel(string name)
        {
            Type type = typeof(ContentModule).Assembly.GetType("MELDARIA.ALControl.ModuleContent.ViewModels." + name, true);
            return Activator.CreateInstance(type, true);
        }

        static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, Members, null, Type.EmptyTypes, null).Invoke(target, null);
        }

        static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property, Members).GetValue(target, null);
        }

        [Fact]
        public void MixOutMeterTab_RequestsTheKeyTheMixerRoutingViewAnswers_AndShowsTheLevelsItSends()
        {
            var levels = new[] { new LevelStatus("MixOut1", 0, -60), new LevelStatus("MixOut2", 0, -60) };
            // The mixer-routing view (ALControlModuleControl) stores its mix-out meters under RequestViewType.MixOutMeterView and answers
            // a request for that key with MixOutMeterViewResponseEvent.
            Action<RequestPayload> mixerRouting = request =>
            {
                if (request.ViewType == RequestViewType.MixOutMeterView)
                {
                    Service.GetEvent<MixOutMeterViewResponseEvent>().Publish(
                        new BoxButtonSelectedPayload<LevelStatus>(null, BoxButtonType.MixOutMeter, levels));
                }
            };
            Service.GetEvent<RequestEvent>().Subscribe(mixerRouting, ThreadOption.PublisherThread, true, null);
            object tab = CreateViewModel("MixOutMeterViewModel");
            try
            {
                Call(tab, "SubscribeEvents");
                Call(tab, "OnLoaded");

                Assert.Equal(levels, (LevelStatus[])Get(tab, "LevelStatuses"));
            }
            finally
            {
                Call(tab, "UnsubscribeEvents");
                Service.GetEvent<RequestEvent>().Unsubscribe(mixerRouting);
            }
        }

        [Fact]
        public void BeamSteeringCopyAndPaste_SendTheTreeMenusForTheSelectedStacksSteering()
        {
            var menus = new List<SystemTreeMenu>();
            Action<SystemTreeMenu> tree = menus.Add;
            Service.GetEvent<SystemTreeMenuNotifiedEvent>().Subscribe(tree, ThreadOption.PublisherThread, true, null);
            try
            {
                object simulation = CreateViewModel("BeamSteeringSimulationViewModel");
                ((ViewModelCommand)Get(simulation, "CopyBeamSteeringParametersCommand")).Execute();
                ((ViewModelCommand)Get(simulation, "PasteBeamSteeringParametersCommand")).Execute();

                // The system tree copies and pastes the selected stack's steering for these two menus.
                Assert.Equal(new List<SystemTreeMenu> { SystemTreeMenu.CopySelectedStack, SystemTreeMenu.PasteSelectedStack }, menus);
            }
            finally
            {
                Service.GetEvent<SystemTreeMenuNotifiedEvent>().Unsubscribe(tree);
            }
        }

        [Fact]
        public void DockButton_FloatsTheContentArea_AndOnlyTheDockedHeightIsKeptForDockingAgain()
        {
            object content = CreateViewModel("ContentViewModel");
            Call(content, "SubscribeEvents");
            try
            {
                content.GetType().GetProperty("Height").SetValue(content, 500.0, null);
                Call(content, "OnDockingButtonClick");
                Assert.Equal(ContentViewLayout.Floating, (ContentViewLayout)Get(content, "Layout"));

                // Resizing the floating area leaves the docked height as it was.
                content.GetType().GetProperty("Height").SetValue(content, 200.0, null);
                Assert.Equal(500.0, Config.DockingHeight);

                Call(content, "OnDockingButtonClick");
                Assert.Equal(ContentViewLayout.Docking, (ContentViewLayout)Get(content, "Layout"));
                Assert.Equal(500.0, (double)Get(content, "Height"));
            }
            finally
            {
                Call(content, "UnsubscribeEvents");
                Config.IsContentViewFloating = false;
                Config.DockingHeight = 350;
            }
        }
    }
}
