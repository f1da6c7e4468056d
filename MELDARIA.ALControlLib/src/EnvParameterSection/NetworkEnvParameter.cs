/*
 * Keeps this machine's IPv4 addresses in a list that UpdateLocalIP rebuilds on demand and that
 * Collection exposes read-only.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace MELDARIA.ALControlLib.EnvParameterSection
{
    public sealed class NetworkEnvParameter
    {
        public ReadOnlyCollection<IPAddress> Collection { get; private set; }
        /// <summary>
        /// Field initializers run before the constructor body, so the wrapped list already exists
        /// here.
        /// </summary>
        public NetworkEnvParameter()
        {
            Collection = new ReadOnlyObservableCollection<IPAddress>(_localIpList);
        }
        private readonly object _syncLocalIpList = new object();
        private readonly ObservableCollection<IPAddress> _localIpList = new ObservableCollection<IPAddress>();

        public void Clear()
        {
            lock (_syncLocalIpList)
            {
                ClearCollection();
            }
        }

        /// <summary>
        /// Clears first, so an empty host name leaves the list empty. Only InterNetwork addresses
        /// are kept, which means IPv4 only.
        /// </summary>
        public void UpdateLocalIP()
        {
            lock (_syncLocalIpList)
            {
                ClearCollection();

                string localHost = Dns.GetHostName();
                if (localHost.Length <= 0)
                {
                    return;
                }

                IPAddress[] ipAdr = Dns.GetHostAddresses(localHost);
                foreach (IPAddress ip in ipAdr.Where((ip) => ip.AddressFamily == AddressFamily.InterNetwork))
                {
                    _localIpList.Add(ip);
                }
            }
        }

        /// <summary>
        /// Takes the same lock Clear and UpdateLocalIP already hold; Monitor locks are re-entrant
        /// on the same thread, so this nesting does not block.
        /// </summary>
        private void ClearCollection()
        {
            lock (_syncLocalIpList)
            {
                _localIpList.Clear();
            }
        }
    }
}
