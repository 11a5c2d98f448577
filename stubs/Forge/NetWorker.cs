// Replacement for the Forge networking library (BeardedManStudios.Network): NetWorker, one end of a
// game session over TCP. A host listens and hands out player ids 1, 2, ...; a client connects to it
// and gets its id from the host. Every event and every custom read runs on the Unity main thread
// (through MainThreadManager); the sockets are served by background threads.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BeardedManStudios.Network.Unity;
using UnityEngine;

namespace BeardedManStudios.Network
{
    public class NetWorker
    {
        public delegate void BasicEvent();

        public delegate void StringResponseEvent(string response);

        public delegate void PlayerConnectionEvent(NetworkingPlayer player);

        private const byte FrameWelcome = 1;
        private const byte FrameRefused = 2;
        private const byte FrameCustom = 3;
        private const int ConnectTimeoutMs = 10000;

        private readonly Dictionary<string, Action<NetworkingPlayer, NetworkingStream>> _readEvents =
            new Dictionary<string, Action<NetworkingPlayer, NetworkingStream>>();
        private readonly List<Connection> _clients = new List<Connection>();
        private readonly CancellationTokenSource _connectCancel = new CancellationTokenSource();
        private TcpListener _listener;
        private Connection _server;
        private ulong _nextNetworkId = 1;
        private int _maxPlayers;
        private volatile bool _closed;
        private volatile bool _welcomed;

        /// <summary>Fired when the host is listening, or when a client has its id from the host.</summary>
        public event BasicEvent connected;

        /// <summary>Fired on a client whose connection could not be made or was refused.</summary>
        public event BasicEvent disconnected;

        /// <summary>Fired on the host when a client has joined (it is in Players by then).</summary>
        public event PlayerConnectionEvent playerConnected;

        /// <summary>Fired on the host when a client has left (it is out of Players by then).</summary>
        public event PlayerConnectionEvent playerDisconnected;

        /// <summary>Fired on a client when the host has gone away.</summary>
        public event StringResponseEvent serverDisconnected;

        internal NetWorker(ushort port, bool isServer)
        {
            Port = port;
            IsServer = isServer;
            Players = new List<NetworkingPlayer>();
        }

        public bool IsServer { get; private set; }

        public bool Connected { get; private set; }

        /// <summary>The port hosted on, or the host's port that a client asked for.</summary>
        public ushort Port { get; private set; }

        /// <summary>This end's player: id 0 on the host; a client's is set just before connected fires.</summary>
        public NetworkingPlayer Me { get; private set; }

        /// <summary>On the host, the connected clients; empty on a client.</summary>
        public List<NetworkingPlayer> Players { get; private set; }

        /// <summary>The number of connected clients.</summary>
        public ulong ServerPlayerCounter
        {
            get { return (ulong)Players.Count; }
        }

        /// <summary>Kept but not used: no bandwidth is measured.</summary>
        public bool TrackBandwidth { get; set; }

        /// <summary>Does nothing: every message goes to every receiver.</summary>
        public void MakeProximityBased(float distance)
        {
        }

        /// <summary>Sets the reader of a named channel; it runs on the main thread for each message.</summary>
        public void AddCustomDataReadEvent(string id, Action<NetworkingPlayer, NetworkingStream> callback)
        {
            lock (_readEvents)
            {
                _readEvents[id] = callback;
            }
        }

        internal void StartHost(int maxPlayers)
        {
            _maxPlayers = maxPlayers;
            _listener = new TcpListener(IPAddress.Any, Port);
            _listener.Start();
            Me = new NetworkingPlayer(0);
            Connected = true;
            var thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Name = "Forge accept " + Port;
            thread.Start();
            Post(() =>
            {
                connected?.Invoke();
            });
        }

        internal void StartClient(IPAddress address)
        {
            _server = new Connection(OnClientFrame, OnServerLost);
            Task.Run(async () =>
            {
                var tcp = new TcpClient(address.AddressFamily);
                try
                {
                    using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(_connectCancel.Token))
                    {
                        timeout.CancelAfter(ConnectTimeoutMs);
                        await tcp.ConnectAsync(address, Port, timeout.Token);
                    }
                }
                catch (Exception)
                {
                    tcp.Close();
                    _server.Fail();
                    return;
                }
                _server.Attach(tcp);
            });
        }

        /// <summary>A client whose address could not even be read: fails as a connect that failed.</summary>
        internal void FailClient()
        {
            Post(() =>
            {
                Networking.Unregister(this);
                disconnected?.Invoke();
            });
        }

        /// <summary>Sends a custom message; see Networking.WriteCustom.</summary>
        internal void WriteCustom(string id, byte[] payload, NetworkReceivers receivers)
        {
            if (_closed)
            {
                return;
            }
            byte[] body = CustomFrame(id, receivers, Me == null ? 0UL : Me.NetworkId, payload);
            if (!IsServer)
            {
                _server.Send(body);
                return;
            }
            if (receivers == NetworkReceivers.Others)
            {
                foreach (Connection client in ClientsSnapshot())
                {
                    client.Send(body);
                }
            }
        }

        /// <summary>Closes this end (Networking.Disconnect); no events follow for it.</summary>
        internal void Close()
        {
            _closed = true;
            Connected = false;
            if (IsServer)
            {
                _listener.Stop();
                foreach (Connection client in ClientsSnapshot())
                {
                    client.Close();
                }
                lock (_clients)
                {
                    _clients.Clear();
                }
                Players.Clear();
            }
            else
            {
                _connectCancel.Cancel();
                _server.Close();
            }
        }

        /// <summary>Hands an action to the main thread, where it runs unless this end was closed meanwhile.</summary>
        private void Post(Action action)
        {
            MainThreadManager.Run(() =>
            {
                if (!_closed)
                {
                    action();
                }
            });
        }

        private void Deliver(string id, NetworkingPlayer sender, byte[] payload)
        {
            Action<NetworkingPlayer, NetworkingStream> callback;
            lock (_readEvents)
            {
                _readEvents.TryGetValue(id, out callback);
            }
            if (callback != null)
            {
                callback(sender, new NetworkingStream(payload));
            }
        }

        private List<Connection> ClientsSnapshot()
        {
            lock (_clients)
            {
                return new List<Connection>(_clients);
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Accept(tcp);
            }
        }

        private void Accept(TcpClient tcp)
        {
            var connection = new Connection(OnHostFrame, OnClientLost);
            NetworkingPlayer player = null;
            lock (_clients)
            {
                if (_closed)
                {
                    tcp.Close();
                    return;
                }
                if (_clients.Count < _maxPlayers)
                {
                    player = new NetworkingPlayer(_nextNetworkId++);
                    connection.Player = player;
                    connection.Send(WelcomeFrame(player.NetworkId));
                    _clients.Add(connection);
                }
            }
            if (player == null)
            {
                connection.Send(RefusedFrame("The server is full"));
                connection.Attach(tcp);
                connection.Close();
                return;
            }
            Post(() =>
            {
                Players.Add(player);
                playerConnected?.Invoke(player);
            });
            connection.Attach(tcp);
        }

        private void OnHostFrame(Connection connection, byte[] body)
        {
            NetworkingPlayer sender = connection.Player;
            if (sender == null || body.Length == 0 || body[0] != FrameCustom)
            {
                return;
            }
            ReadCustomFrame(body, out string id, out NetworkReceivers receivers, out byte[] payload);
            if (receivers == NetworkReceivers.Others)
            {
                byte[] relayed = CustomFrame(id, receivers, sender.NetworkId, payload);
                foreach (Connection client in ClientsSnapshot())
                {
                    if (client != connection)
                    {
                        client.Send(relayed);
                    }
                }
            }
            Post(() => Deliver(id, sender, payload));
        }

        private void OnClientLost(Connection connection)
        {
            bool removed;
            lock (_clients)
            {
                removed = _clients.Remove(connection);
            }
            NetworkingPlayer player = connection.Player;
            if (!removed || player == null)
            {
                return;
            }
            Post(() =>
            {
                Players.Remove(player);
                playerDisconnected?.Invoke(player);
            });
        }

        private void OnClientFrame(Connection connection, byte[] body)
        {
            if (body.Length == 0)
            {
                return;
            }
            switch (body[0])
            {
                case FrameWelcome:
                    ulong networkId = BinaryPrimitives.ReadUInt64LittleEndian(body.AsSpan(1, 8));
                    _welcomed = true;
                    Post(() =>
                    {
                        Me = new NetworkingPlayer(networkId);
                        Connected = true;
                        connected?.Invoke();
                    });
                    break;
                case FrameRefused:
                    int offset = 1;
                    string reason = ReadString(body, ref offset);
                    Post(() => Debug.LogWarning("The server refused the connection: " + reason));
                    break;
                case FrameCustom:
                    ReadCustomFrame(body, out string id, out NetworkReceivers _, out byte[] payload);
                    Post(() => Deliver(id, null, payload));
                    break;
            }
        }

        private void OnServerLost(Connection connection)
        {
            if (_welcomed)
            {
                Post(() =>
                {
                    Connected = false;
                    Networking.Unregister(this);
                    serverDisconnected?.Invoke("The server closed the connection");
                });
            }
            else
            {
                Post(() =>
                {
                    Networking.Unregister(this);
                    disconnected?.Invoke();
                });
            }
        }

        // Frames: [byte kind] then, for Welcome, [uint64 id]; for Refused, [string reason]; for Custom,
        // [string channel][byte receivers][uint64 sender id][payload to the end]. Strings here are
        // int32 byte count + UTF-8.

        private static byte[] WelcomeFrame(ulong networkId)
        {
            var body = new byte[9];
            body[0] = FrameWelcome;
            BinaryPrimitives.WriteUInt64LittleEndian(body.AsSpan(1), networkId);
            return body;
        }

        private static byte[] RefusedFrame(string reason)
        {
            byte[] text = Encoding.UTF8.GetBytes(reason);
            var body = new byte[5 + text.Length];
            body[0] = FrameRefused;
            BinaryPrimitives.WriteInt32LittleEndian(body.AsSpan(1), text.Length);
            Buffer.BlockCopy(text, 0, body, 5, text.Length);
            return body;
        }

        private static byte[] CustomFrame(string id, NetworkReceivers receivers, ulong senderId, byte[] payload)
        {
            byte[] channel = Encoding.UTF8.GetBytes(id);
            var body = new byte[1 + 4 + channel.Length + 1 + 8 + payload.Length];
            int offset = 0;
            body[offset++] = FrameCustom;
            BinaryPrimitives.WriteInt32LittleEndian(body.AsSpan(offset), channel.Length);
            offset += 4;
            Buffer.BlockCopy(channel, 0, body, offset, channel.Length);
            offset += channel.Length;
            body[offset++] = (byte)receivers;
            BinaryPrimitives.WriteUInt64LittleEndian(body.AsSpan(offset), senderId);
            offset += 8;
            Buffer.BlockCopy(payload, 0, body, offset, payload.Length);
            return body;
        }

        private static void ReadCustomFrame(byte[] body, out string id, out NetworkReceivers receivers, out byte[] payload)
        {
            int offset = 1;
            id = ReadString(body, ref offset);
            receivers = (NetworkReceivers)body[offset++];
            offset += 8;
            if (offset > body.Length)
            {
                throw new InvalidDataException("A custom frame is too short.");
            }
            payload = new byte[body.Length - offset];
            Buffer.BlockCopy(body, offset, payload, 0, payload.Length);
        }

        private static string ReadString(byte[] body, ref int offset)
        {
            int length = BinaryPrimitives.ReadInt32LittleEndian(body.AsSpan(offset, 4));
            offset += 4;
            if (length < 0 || offset + length > body.Length)
            {
                throw new InvalidDataException("A frame string runs past the frame.");
            }
            string text = Encoding.UTF8.GetString(body, offset, length);
            offset += length;
            return text;
        }
    }

    /// <summary>A player of the session, known by the id that the host gave it (the host is 0).</summary>
    public class NetworkingPlayer
    {
        internal NetworkingPlayer(ulong networkId)
        {
            NetworkId = networkId;
        }

        public ulong NetworkId { get; private set; }
    }

    /// <summary>
    /// Forge's UDP NetWorker, here only so that the game's type check compiles: this replacement
    /// carries every protocol over TCP, so no NetWorker is ever one and the fields do nothing.
    /// </summary>
    public class CrossPlatformUDP : NetWorker
    {
        public float packetDropSimulationChance;
        public int networkLatencySimulationTime;

        private CrossPlatformUDP() : base(0, false)
        {
        }
    }
}
