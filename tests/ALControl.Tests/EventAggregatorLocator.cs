using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;

namespace ALControl.Tests
{
    /// <summary>Stands in for the bootstrapper's MEF container: answers the event aggregator.</summary>
    sealed class EventAggregatorLocator : ServiceLocatorImplBase
    {
        readonly IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>Sets the locator once; ALControlInfrastructure's Service keeps the aggregator it first reads.</summary>
        public static void Use()
        {
            if (!ServiceLocator.IsLocationProviderSet)
            {
                var locator = new EventAggregatorLocator();
                ServiceLocator.SetLocatorProvider(() => locator);
            }
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _eventAggregator;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new object[] { _eventAggregator };
        }
    }
}
