using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using TransactionManager = MELDARIA.ALControl.Infrastructure.Common.TransactionManager;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace ALControl.Tests
{
    /// <summary>
    /// ALControlInfrastructure under Mono. ModelFacade's jobs that end in the entities and the logs (create project, add stack, save,
    /// steering) change them through WpfLib's WpfUtility on the UI thread, which no Application runs here
    /// (tests/PresentationFramework), so they are not tested here; nor are the converters, which implement WPF's
    /// IValueConverter (PresentationFramework).
    /// </summary>
    [Collection("MainControlProcessor")]
    public class InfrastructureTests
    {
        public InfrastructureTests()
        {
            EventAggregatorLocator.Use();
            ModelFacade.StartNotification();
        }

        /// <summary>
        /// Raises the library engine's event as its jobs do, for the handlers ModelFacade.StartNotification added (the
        /// jobs that raise it need Prepare, which cannot run here).
        /// </summary>
        static void RaiseForModelFacade(string engineEvent, params object[] args)
        {
            object engine = MainControlProcessor.GetInstance().Interface;
            var handlers = (Delegate)engine.GetType().GetField(engineEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine);
            foreach (Delegate handler in handlers.GetInvocationList().Where(item => item.Method.DeclaringType == typeof(ModelFacade)))
            {
                handler.DynamicInvoke(args);
            }
        }

        [Fact]
        public void TransactionStartAndCompletionReachTransactionChangedSubscribers()
        {
            var exporting = ALControlLibIF.TransactionTypeENUM.ProjectExporting;
            var changes = new List<TransactionChangedPayload>();
            Action<TransactionChangedPayload> onChanged = payload => { lock (changes) changes.Add(payload); };
            Service.GetEvent<TransactionChangedEvent>().Subscribe(onChanged, ThreadOption.PublisherThread, true, null);
            try
            {
                RaiseForModelFacade("TransactionStart", 0xFFFE0001u, (uint)exporting);
                lock (changes) Assert.Equal(exporting, changes.Last().CurrentType);
                Assert.Contains(exporting, TransactionManager.Instance.TransactionList);

                RaiseForModelFacade("TransactionComplete", 0xFFFE0001u, (uint)exporting, 0);
                lock (changes)
                {
                    Assert.Equal(2, changes.Count);
                    Assert.Equal(exporting, changes.Last().PreviousType);
                    Assert.NotEqual(exporting, changes.Last().CurrentType);
                }
                Assert.DoesNotContain(exporting, TransactionManager.Instance.TransactionList);
            }
            finally
            {
                Service.GetEvent<TransactionChangedEvent>().Unsubscribe(onChanged);
            }
        }

        [Fact]
        public void TopPriorityRanksListedTypesFirstThenTheLibrarysTypes()
        {
            // Other tests of the collection may leave library transactions pending; none of them is a listed type.
            var manager = TransactionManager.Instance;
            manager.Register(0xFFFF0001, ALControlLibIF.TransactionTypeENUM.SimulationStop);
            manager.Register(0xFFFF0002, ALControlLibIF.TransactionTypeENUM.LogExporting);
            manager.Register(0xFFFF0003, ALControlLibIF.TransactionTypeENUM.EQSetting);
            manager.Register(0xFFFF0004, ALControlLibIF.TransactionTypeENUM.EQSetting);
            Assert.Equal(1, manager.TransactionList.Count(type => type == ALControlLibIF.TransactionTypeENUM.EQSetting));

            Assert.Equal(ALControlLibIF.TransactionTypeENUM.EQSetting, manager.TopPriorityTransactionType);
            manager.Unregister(0xFFFF0003);
            manager.Unregister(0xFFFF0004);
            Assert.Equal(ALControlLibIF.TransactionTypeENUM.SimulationStop, manager.TopPriorityTransactionType);
            manager.Unregister(0xFFFF0001);
            // The library's own types are in no priority list, and a pending one is still reported.
            Assert.Contains(manager.TopPriorityTransactionType, manager.TransactionList);
            manager.Unregister(0xFFFF0002);
            Assert.DoesNotContain(ALControlLibIF.TransactionTypeENUM.LogExporting, manager.TransactionList);
        }

        [Fact]
        public void EveryResourceNameTheDesignersReadIsEmbedded()
        {
            foreach (Type designer in new[] { typeof(UIResources), typeof(MessageResources), typeof(Resources) })
            {
                foreach (PropertyInfo property in designer.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)))
                {
                    Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), designer.Name + "." + property.Name);
                }
            }
            Assert.Equal("Delete Main?", string.Format(MessageResources.InfoConfirmRemove, "Main"));
            Assert.Equal("RegionContentInner", Resources.RegionContentInner);
        }
    }
}
