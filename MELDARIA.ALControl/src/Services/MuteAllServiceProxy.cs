/*
 * Provides IMuteAllService through a WCF channel built from the endpoint configuration named by
 * MuteAllService's full type name, and falls back to an in-process MuteAllService when the
 * endpoint cannot be reached. Disposing closes the channel, then runs the base wrapper's cleanup.
 */
using System;
using System.Windows.Interop;
using System.ServiceModel;
using System.Diagnostics;

using MELDARIA.WcfLib;

using MELDARIA.ALControl.Infrastructure.Services;
using MELDARIA.ALControl.Infrastructure.Models;

namespace MELDARIA.ALControl.Services
{
    internal sealed class MuteAllServiceProxy : ServiceProxyWrapper<ChannelFactory<IMuteAllService>>
    {
        internal IMuteAllService Service
        {
            get;
            private set;
        }

        internal MuteAllServiceProxy()
            : base(new ChannelFactory<IMuteAllService>(typeof(MuteAllService).FullName))
        {
            try
            {
                Service = Proxy.CreateChannel();
                var channel = Service as IClientChannel;
                System.Diagnostics.Trace.Assert(channel != null);
                
                channel.Open();
            }
            catch (EndpointNotFoundException)
            {
                Close(Service as IClientChannel);
                // Opening failed with EndpointNotFoundException, so the channel is closed and a
                // local instance is created by reflection to serve the same interface.
                Service = Activator.CreateInstance(typeof(MuteAllService)) as IMuteAllService;
            }
        }

        protected override void DisposeManagedResources()
        {
            Close(Service as IClientChannel);

            base.DisposeManagedResources();
        }
    }
}
