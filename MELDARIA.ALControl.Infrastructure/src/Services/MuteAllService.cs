/*
 * A single-instance WCF service that passes a remote Shutdown call on to whoever subscribed to
 * ApplicationShutdown.
 */
using System;
using System.ServiceModel;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.Infrastructure.Services
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed class MuteAllService : IMuteAllService
    {
        public event Action ApplicationShutdown
        {
            add
            {
                this.applicationShutdown += value;
            }

            remove
            {
                this.applicationShutdown -= value;
            }
        }

        public void Shutdown()
        {
            // The delegate starts as an empty lambda that no caller can remove, so it is never
            // null. Shutdown works with no subscribers and runs the subscribers in the order they
            // were added.
            this.applicationShutdown();
        }

        /// <summary>
        /// アプリケーションの終了要求を通知するデリゲートです。
        /// </summary>
        private Action applicationShutdown = () => { };
    }
}
