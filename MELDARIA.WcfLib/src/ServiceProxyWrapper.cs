/*
 * Ties a WCF client proxy's shutdown to disposal of this wrapper: disposing closes a healthy
 * channel gracefully, aborts a faulted one, and if closing throws, traces the error and aborts
 * instead.
 */
using System;
using System.ServiceModel;
using MELDARIA.CommonLib.Base;
using MELDARIA.CommonLib.Diagnostics.Tracing;
using MELDARIA.CommonLib.Linq;

namespace MELDARIA.WcfLib
{
    public class ServiceProxyWrapper<TProxy> : DisposableBase
        where TProxy : ICommunicationObject, new()
    {
        public TProxy Proxy
        {
            get
            {
                ThrowExceptionIfDisposed();
                return _proxy;
            }
        }
        private readonly TProxy _proxy = default(TProxy);

        public ServiceProxyWrapper(TProxy proxy)
        {
            _proxy = proxy;
        }

        protected override void DisposeManagedResources()
        {
            Close(Proxy);
            base.DisposeManagedResources();
        }

        protected void Close(ICommunicationObject target)
        {
            if (target == null) return;

            try
            {
                // Calling Close on a faulted channel throws, so a faulted channel goes straight to
                // Abort.
                if (target.State != CommunicationState.Faulted)
                    target.Close();
                else
                    target.Abort();
            }
            catch (Exception exception)
            {
                var message = exception.ToTraceText();
                LogTrace.Error(message);
                // Abort still tears the channel down after a failed Close, so the exception is not
                // rethrown.
                target.Abort();
            }
        }
    }
}
