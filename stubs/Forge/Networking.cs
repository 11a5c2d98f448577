// Replacement for the Forge networking library (BeardedManStudios.Network): the static entry points
// (Networking: host, connect, disconnect, custom writes, the local address), the receivers of a
// custom write, and the master-server calls, which do nothing here. The NetWorkers are kept by port,
// several to a port when a host and a client of it run in one process.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BeardedManStudios.Network.Unity;

namespace BeardedManStudios.Network
{
    /// <summary>Who gets a custom write.</summary>
    public enum NetworkReceivers
    {
        /// <summary>Everyone but the sender: from the host, all clients; from a client, the host and the other clients.</summary>
        Others,

        /// <summary>The host only (a client's write); a host's own write with it goes nowhere.</summary>
        Server
    }

    public static class Networking
    {
        public enum TransportationProtocolType
        {
            UDP,
            TCP
        }

        private static readonly Dictionary<ushort, List<NetWorker>> _sockets = new Dictionary<ushort, List<NetWorker>>();

        /// <summary>
        /// Listens on the port (all local addresses) and returns the host's NetWorker, which fires
        /// connected on the main thread. TCP carries every protocol. Throws when the port is taken.
        /// The other parameters are accepted and not used.
        /// </summary>
        public static NetWorker Host(ushort port, TransportationProtocolType protocolType, int maxConnections, bool winRT = false, string overrideIP = null, bool allowWebplayerConnection = false, bool relayToAll = true, bool useNat = false)
        {
            MainThreadManager.Create();
            var netWorker = new NetWorker(port, true);
            netWorker.StartHost(maxConnections);
            Register(netWorker);
            return netWorker;
        }

        /// <summary>
        /// Starts connecting to the host at the address and port and returns at once. The client's
        /// NetWorker fires connected when the host has given it its id, or disconnected when the
        /// connection cannot be made. Its Port is the port asked for.
        /// </summary>
        public static NetWorker Connect(string ip, ushort port, TransportationProtocolType protocolType, bool winRT = false, bool useNat = false)
        {
            MainThreadManager.Create();
            var netWorker = new NetWorker(port, false);
            Register(netWorker);
            IPAddress address;
            if (TryParseAddress(ip, out address))
            {
                netWorker.StartClient(address);
            }
            else
            {
                netWorker.FailClient();
            }
            return netWorker;
        }

        /// <summary>No discovery: no server is ever found.</summary>
        public static IPEndPoint LanDiscovery(ushort port, int responseWindow = 1000, TransportationProtocolType protocolType = TransportationProtocolType.UDP, bool winRT = false)
        {
            return null;
        }

        /// <summary>Closes the NetWorker kept for the port (the latest, when there are several).</summary>
        public static void Disconnect(ushort port)
        {
            NetWorker netWorker;
            lock (_sockets)
            {
                List<NetWorker> list;
                if (!_sockets.TryGetValue(port, out list) || list.Count == 0)
                {
                    return;
                }
                netWorker = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                if (list.Count == 0)
                {
                    _sockets.Remove(port);
                }
            }
            netWorker.Close();
        }

        /// <summary>
        /// Sends the bytes on the named channel; they reach the receivers' read event for that id.
        /// Always reliable and in order.
        /// </summary>
        public static void WriteCustom(string id, NetWorker netWorker, BMSByte data, bool reliable, NetworkReceivers receivers)
        {
            if (netWorker == null)
            {
                return;
            }
            netWorker.WriteCustom(id, data.ToArray(), receivers);
        }

        /// <summary>This machine's LAN IPv4 address (one with a gateway first), or "127.0.0.1".</summary>
        public static string GetLocalIPAddress()
        {
            var candidates = new List<KeyValuePair<bool, IPAddress>>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                IPInterfaceProperties properties = nic.GetIPProperties();
                bool hasGateway = properties.GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork && !g.Address.Equals(IPAddress.Any));
                foreach (UnicastIPAddressInformation unicast in properties.UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(unicast.Address))
                    {
                        candidates.Add(new KeyValuePair<bool, IPAddress>(hasGateway, unicast.Address));
                    }
                }
            }
            KeyValuePair<bool, IPAddress> best = candidates.OrderByDescending(c => c.Key).FirstOrDefault();
            return best.Value != null ? best.Value.ToString() : "127.0.0.1";
        }

        /// <summary>
        /// A full address only: IPv4 as four dotted numbers ("1.2.3" is not read as 1.2.0.3), or IPv6.
        /// No name is looked up.
        /// </summary>
        private static bool TryParseAddress(string ip, out IPAddress address)
        {
            address = null;
            string text = (ip ?? string.Empty).Trim();
            if (!text.Contains(':') && text.Split('.').Length != 4)
            {
                return false;
            }
            return IPAddress.TryParse(text, out address);
        }

        internal static void Unregister(NetWorker netWorker)
        {
            lock (_sockets)
            {
                List<NetWorker> list;
                if (_sockets.TryGetValue(netWorker.Port, out list) && list.Remove(netWorker) && list.Count == 0)
                {
                    _sockets.Remove(netWorker.Port);
                }
            }
        }

        private static void Register(NetWorker netWorker)
        {
            lock (_sockets)
            {
                List<NetWorker> list;
                if (!_sockets.TryGetValue(netWorker.Port, out list))
                {
                    list = new List<NetWorker>();
                    _sockets[netWorker.Port] = list;
                }
                list.Add(netWorker);
            }
        }
    }

    /// <summary>Forge's master-server client: there is no master server here, so every call does nothing.</summary>
    public static class ForgeMasterServer
    {
        public static void SetIp(string ip)
        {
        }

        public static void RegisterServer(string ip, ushort port, int maxPlayers, string name, string gameType = "", string comment = "", string password = "", string sceneName = "")
        {
        }

        public static void UpdateServer(string ip, ushort port, int playerCount)
        {
        }
    }
}
