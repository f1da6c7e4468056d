/*
 * Gives static, lazily resolved access to the Prism event aggregator and region manager. Each one
 * is fetched from ServiceLocator.Current on first use and cached in a static field. The locator
 * must therefore be set up before the first access, and later calls reuse the same instance.
 * GetEvent is a shorthand that goes through the cached aggregator.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using CommonServiceLocator;

namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// Serviceの公開情報
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// EventAggregator
        /// </summary>
        private static IEventAggregator _eventAggregator;

        /// <summary>
        /// RegionManager .
        /// </summary>
        private static IRegionManager _regionManager;


        /// <summary>
        /// EventAggregatorを取得します .
        /// </summary>
        public static IEventAggregator EventAggregator
        {
            get
            {
                // ここで初期化 .
                if (_eventAggregator == null)
                {
                    // Later calls return this cached instance, even if the locator is replaced
                    // afterwards.
                    _eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
                }

                return _eventAggregator;
            }
        }

        /// <summary>
        /// <see cref="IRegionManager"/> を取得します .
        /// End-User の要求に従って、配置される親の Region が エクスポートされたViewの Viewに挿入されます .
        /// </summary>
        public static IRegionManager RegionManager
        {
            get
            {
                if (_regionManager == null)
                {
                    // Resolved on first access only, with the same caching rule as the aggregator.
                    _regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
                }
                return _regionManager;
            }
        }

        /// <summary>
        /// EventAggregatorのGetEvent
        /// </summary>
        public static TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new()
        {
            // Goes through the property, so the first GetEvent call also triggers the aggregator
            // lookup.
            return EventAggregator.GetEvent<TEventType>();
        }
    }
}
