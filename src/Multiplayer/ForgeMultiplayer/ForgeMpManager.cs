/*
 * Unity component that hosts or joins a networked session and passes game traffic between the
 * socket and MainMultiplayerController. Init has to run before StartServer or StartClient, because
 * their connection handlers call into that controller. Both methods create Socket, register
 * handlers for five named custom channels, hook the player connect and disconnect events, and then
 * call Go, which calls OnConnected once the socket is connected. Every player's network id is
 * mapped in PlayerCommonIds to an id issued by the controller, and the player update handlers use
 * this map to route data. Each outgoing payload starts with ProtocolVersion, and every receive
 * handler drops packets whose version differs.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Multiplayer;
using BeardedManStudios.Network;
using System;
using System.Collections.Generic;
using UnityEngine;
using BMSByte = BeardedManStudios.Network.BMSByte;
using CrossPlatformUDP = BeardedManStudios.Network.CrossPlatformUDP;
using BeardedManStudios.Network.Unity;
using Assets.Scripts.UI;
using NetworkingPlayer = BeardedManStudios.Network.NetworkingPlayer;
using Networking = BeardedManStudios.Network.Networking;
using NetworkReceivers = BeardedManStudios.Network.NetworkReceivers;
using NetworkingStream = BeardedManStudios.Network.NetworkingStream;
using ObjectMapper = BeardedManStudios.Network.ObjectMapper;

namespace Assets.Scripts.Multiplayer.ForgeMultiplayer
{
    public class ForgeMpManager : MonoBehaviour
    {
        /// <summary>
        /// The game version for this protocol, you can have different
        /// clients version and allow only those with the other version
        /// to connect
        /// </summary>
        public int ProtocolVersion = 1;

        /// <summary>
        /// The IP address of the host/NetWorker
        /// </summary>
        public string host = "127.0.0.1";


        /// <summary>
        /// The IP of the master server that this client will use
        /// </summary>
        public string masterServerIp = string.Empty;

        /// <summary>
        /// The port to connect to or host on
        /// </summary>
        public int port = 15937;

        /// <summary>
        /// If the sockets should be updates using proximity updates
        /// </summary>
        public bool proximityBasedUpdates;

        /// <summary>
        /// The socket connection for this example
        /// </summary>
        public NetWorker Socket;

        /// <summary>
        /// The type of transportation to use (TCP vs UDP)
        /// </summary>
        public Networking.TransportationProtocolType protocolType = Networking.TransportationProtocolType.UDP;

        /// <summary>
        /// The number of players the server is expecting in addition to the host.
        /// For example if you want a two player game with one being a host, set this to 1.
        /// </summary>
        public int playerCount = 31;

        /// <summary>
        /// The packet drop simulation chance to use for testing
        /// </summary>
        public float packetDropSimulationChance;

        /// <summary>
        /// The network latency simulation time to use for testing
        /// </summary>
        public int networkLatencySimulationTime;

        /// <summary>
        /// The name of the scene that should be loaded upon finalization of Quick Server Start
        /// </summary>
        public string sceneName = "Game";

        /// <summary>
        /// <para>The name of the scene that should be loaded upon finalization of ForgePickServer or ForgeBrowserServer</para>
        /// <para>By Default: ForgeQuickServerBrowser</para>
        /// </summary>
        public string serverBrowserScene = "ForgeQuickServerBrowser";

        /// <summary>
        /// Use STUN for NAT hole punching
        /// </summary>
        public bool useNatHolePunching;

        /// <summary>
        /// Passed to MakeProximityBased in Go, and only when proximityBasedUpdates is set.
        /// </summary>
        public float proximityDistance = 5;

        /// <summary>
        /// Copied to Socket.TrackBandwidth in StartServer only.
        /// </summary>
        public bool showBandwidth;

        /// <summary>
        /// Every send method replaces this with a new buffer before filling it, so the buffer from
        /// one send does not carry over into the next.
        /// </summary>
        private BMSByte _messageToSend;
        /// <summary>
        /// Invoked with true from OnConnected.
        /// </summary>
        public System.Action<bool> OnConnectedCallback;
        /// <summary>
        /// Invoked only after the new player's common id is stored, so handlers can already look it
        /// up in PlayerCommonIds.
        /// </summary>
        public System.Action<NetworkingPlayer> OnNewPlayerConnected;
        /// <summary>
        /// Invoked through MainThreadManager after a packet's messages are appended to
        /// IncomingMessages.
        /// </summary>
        public System.Action OnMessageReceivedCallback;

        private GameManager _gameManager;
        private MainMultiplayerController _mainMultiplayerController;

        /// <summary>
        /// This class only appends to the list; it never removes entries.
        /// </summary>
        public List<string> IncomingMessages = new List<string>();

        /// <summary>
        /// Keyed by network id; the value is the id returned by RegisterPlayerAndGetId. Receive
        /// handlers and OnOtherPlayerDisconnected read it to translate a sender into the
        /// controller's id.
        /// </summary>
        public Dictionary<ulong, string> PlayerCommonIds = new Dictionary<ulong, string>();

        /// <summary>
        /// Must be called before connecting, since the connection handlers use
        /// _mainMultiplayerController.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _mainMultiplayerController = _gameManager.MainMultiplayerController;
        }
        // Use this for initialization
        void Awake()
        {
            // Sets the master server address before any hosting or connecting can take place.
            ForgeMasterServer.SetIp(masterServerIp);
        }

        /// <summary>
        /// True on the three Metro player platforms; passed to Host, Connect and LanDiscovery.
        /// </summary>
        bool IsWinRT
        {
            get { return (Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64) || Application.platform == RuntimePlatform.MetroPlayerX86; }
        }

        public void Start()
        {
        }

        /// <summary>
        /// Reports the socket's port and current player count to the master server.
        /// </summary>
        private void UpdatePlayerCount(NetworkingPlayer player)
        {
            ForgeMasterServer.UpdateServer(masterServerIp, Socket.Port, Socket.Players.Count);
        }

        public void StartServer()
        {
            // By the field's definition playerCount excludes the host, so the default of 31 allows
            // 32 players in all.
            Socket = Networking.Host((ushort)port, this.protocolType, this.playerCount, IsWinRT, null, false, true, this.useNatHolePunching);

            this.Socket.TrackBandwidth = this.showBandwidth;
            // Channel names must match the strings that the send methods pass to WriteCustom;
            // StartClient registers the same five.
            this.Socket.AddCustomDataReadEvent("ForgeMpManagerListener", this.MessageFromNetworkReceived);
            Socket.AddCustomDataReadEvent("UR", UpdateReceived);
            Socket.AddCustomDataReadEvent("AUR", AnimationUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalUR", AnimalUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalAUR", AnimalAnimationUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalDamaged", AnimalDamagedReceived);

            // This will be zero unless the transport is UDP
            if (Socket is CrossPlatformUDP)
            {
                (Socket as CrossPlatformUDP).packetDropSimulationChance = this.packetDropSimulationChance;
                (Socket as CrossPlatformUDP).networkLatencySimulationTime = this.networkLatencySimulationTime;
            }

            // Registration happens only when a master server address is set, and it waits until
            // the socket reports connected.
            if (!string.IsNullOrEmpty(masterServerIp))
            {
                Socket.connected += () =>
                {
                    ForgeMasterServer.RegisterServer(masterServerIp, (ushort)this.port, this.playerCount, "My Awesome Game Name", "Deathmatch", "Thank you for your support!", string.Empty, this.sceneName);
                };
            }

            // On the host, each joining client gets a common id before OnNewPlayerConnected runs.
            Socket.playerConnected += (networkingPlayer) =>
            {
                var id = _mainMultiplayerController.RegisterPlayerAndGetId(networkingPlayer);
                PlayerCommonIds[networkingPlayer.NetworkId] = id;
                if (this.OnNewPlayerConnected != null)
                    this.OnNewPlayerConnected(networkingPlayer);
            };

            Socket.playerDisconnected += (networkingPlayer) =>
            {
                this.OnOtherPlayerDisconnected(networkingPlayer);
            };

            this.Go();
        }

        public void ServerBrowser()
        {

        }

        public void StartClient(string serverIp = null)
        {
            // If serverIp is given it replaces host; when both are empty the method logs and
            // returns before any socket exists.
            if (string.IsNullOrEmpty(host.Trim()) && string.IsNullOrEmpty(serverIp))
            {
                Debug.Log("No ip address provided to connect to");
                return;
            }
            if (!string.IsNullOrEmpty(serverIp))
            {
                host = serverIp;
            }

            // World info is cleared before the new socket is created.
            _mainMultiplayerController.ClearWorldInfo();
            Socket = Networking.Connect(host, (ushort)this.port, this.protocolType, IsWinRT, this.useNatHolePunching);
            Socket.AddCustomDataReadEvent("ForgeMpManagerListener", this.MessageFromNetworkReceived);

            Socket.AddCustomDataReadEvent("UR", UpdateReceived);
            Socket.AddCustomDataReadEvent("AUR", AnimationUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalUR", AnimalUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalAUR", AnimalAnimationUpdateReceived);
            Socket.AddCustomDataReadEvent("AnimalDamaged", AnimalDamagedReceived);
            // Every player already listed is registered, and then Socket.Me, so all of them have
            // common ids and later updates from them pass the PlayerCommonIds check.
            Socket.connected += () =>
            {
                string id = string.Empty;
                foreach (var networkingPlayer in Socket.Players)
                {
                    id = _mainMultiplayerController.RegisterPlayerAndGetId(networkingPlayer);
                    PlayerCommonIds[networkingPlayer.NetworkId] = id;
                    Debug.LogError(networkingPlayer.NetworkId);
                }
                id = _mainMultiplayerController.RegisterPlayerAndGetId(Socket.Me);
                PlayerCommonIds[Socket.Me.NetworkId] = id;
                Debug.LogError("Connected to: " + Socket.Me.NetworkId);
            };


            // I register to the player connected event in order to
            // know the players who join the game after me
            Socket.playerConnected += (networkingPlayer) =>
            {
                var id = _mainMultiplayerController.RegisterPlayerAndGetId(networkingPlayer);
                PlayerCommonIds[networkingPlayer.NetworkId] = id;
                if (this.OnNewPlayerConnected != null)
                    this.OnNewPlayerConnected(networkingPlayer);
            };

            // I register to the player disconnected event in order to
            // detect when my opponement leave the game
            Socket.playerDisconnected += (networkingPlayer) =>
            {
                this.OnOtherPlayerDisconnected(networkingPlayer);
            };

            // The controller's handler runs through MainThreadManager, while the handler for the
            // disconnected event below calls the controller directly. Go adds a second
            // serverDisconnected handler that logs the reason.
            Socket.serverDisconnected += message =>
            {
                MainThreadManager.Run(_mainMultiplayerController.OnServerDisconnected);
                Debug.LogError("Server was disconnected");
            };

            Socket.disconnected += () =>
            {
                _mainMultiplayerController.Disconnect();
                Debug.LogError("Cannot connect to server");
            };

            this.Go();
        }

        /// <summary>
        /// Connects to the loopback address on the configured port and registers no channel
        /// handlers, so custom messages on this socket are not processed.
        /// </summary>
        public void TCPLocal()
        {
            Socket = Networking.Connect("127.0.0.1", (ushort)this.port, this.protocolType, IsWinRT, this.useNatHolePunching);
            this.Go();
        }

        public void StartClientLan()
        {
            // LanDiscovery returns null when no server answers, and then no socket is created.
            var ip = Networking.LanDiscovery((ushort)port, 5000, this.protocolType, IsWinRT);
            if (ip == null)
            {
                Debug.Log("No server found on LAN");
                return;
            }

            // Like TCPLocal, this registers no channel handlers.
            Socket = Networking.Connect(ip.Address.ToString(), (ushort)ip.Port, this.protocolType, IsWinRT, this.useNatHolePunching);

            this.Go();
        }

        /// <summary>
        /// Called last by every connect path, after the handlers are attached.
        /// </summary>
        private void Go()
        {
            if (proximityBasedUpdates)
                Socket.MakeProximityBased(proximityDistance);

            Socket.serverDisconnected += reason =>
            {
                MainThreadManager.Run(() =>
                {
                    Debug.Log("The server kicked you for reason: " + reason);
                });
            };

            // If the NetWorker is already connected this instant invoke the event
            if (Socket.Connected)
                MainThreadManager.Run(OnConnected);
            else
                Socket.connected += OnConnected;
        }

        /// <summary>
        /// Unsubscribing first makes the callback run only once per socket.
        /// </summary>
        private void OnConnected()
        {
            Socket.connected -= OnConnected;
            if (OnConnectedCallback != null)
                OnConnectedCallback(true);
            ConsoleLogger.Instance.ShowLogText("Client connected");
        }

        private void OnOtherPlayerDisconnected(NetworkingPlayer player)
        {
            _mainMultiplayerController.RemoveOpponent(PlayerCommonIds[player.NetworkId]);
        }

        /// <summary>
        /// Returns the socket's own server player counter, not the size of PlayerCommonIds.
        /// </summary>
        public ulong GetPlayersCount()
        {
            return Socket.ServerPlayerCounter;
        }

        /// <summary>
        /// Does nothing unless connected; the connection is closed by the socket's port.
        /// </summary>
        public void Disconnect()
        {
            if (Socket.Connected)
            {
                Networking.Disconnect(Socket.Port);
            }
        }

        /// <summary>
        /// Payload is version, "J", a count of 1 and the message, the same header as the packed
        /// form; for example, Serialize("{}", 1, "J") maps [1, "J", 1, "{}"].
        /// </summary>
        public void SendMpMessage(string message)
        {
            Networking.WriteCustom("ForgeMpManagerListener",
                Socket,
                Serialize(message, ProtocolVersion, "J"),
                true,
                NetworkReceivers.Others);
        }

        /// <summary>
        /// The header is version, "J" and the message count; each message then follows as a
        /// four-byte length from BitConverter (machine byte order) and its UTF-8 bytes. Two
        /// messages give a count of 2 followed by two length-and-bytes blocks.
        /// </summary>
        public void SendMpMessagePacked(List<string> messages)
        {
            // Send serialized json message
            Networking.WriteCustom("ForgeMpManagerListener",
                Socket,
                SerializePacked(messages, ProtocolVersion, "J"),
                true,
                NetworkReceivers.Others);
        }

        static NetWorker.BasicEvent _connectedHandler;

        static NetWorker.StringResponseEvent _serverDisconnectedHandler;

        /// <summary>
        /// Serializes a json message
        /// </summary>
        /// <param name="jsonMessage">Json message</param>
        /// <param name="protocolVersion">The version of the application</param>
        /// <param name="messageType">   Type of the message: J = Json    </param>
        private BMSByte Serialize(string jsonMessage, int protocolVersion, string messageType)
        {
            _messageToSend = new BMSByte();
            return ObjectMapper.MapBytes(_messageToSend, new object[] { protocolVersion, messageType, 1, jsonMessage });
        }

        private BMSByte SerializePacked(List<string> jsonMessages, int protocolVersion, string messageType)
        {
            _messageToSend = new BMSByte();
            _messageToSend = ObjectMapper.MapBytes(_messageToSend, new object[] { protocolVersion, messageType, jsonMessages.Count });
            foreach (var jsonMessage in jsonMessages)
            {
                _messageToSend.Append(System.BitConverter.GetBytes(jsonMessage.Length));
                _messageToSend.Append(System.Text.Encoding.UTF8.GetBytes(jsonMessage));
            }
            return _messageToSend;
        }

        /// <summary>
        /// Version and type are read first, and the method returns on a version mismatch before it
        /// reads further. For "J" it reads the count, then that many strings, and then raises the
        /// callback once per packet. Any other type is ignored.
        /// </summary>
        private void MessageFromNetworkReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            var version = ObjectMapper.Map<int>(stream);
            var messageType = ObjectMapper.Map<string>(stream);

            if (version != ProtocolVersion) return;

            if (messageType == "J")
            {
                var messagesCount = ObjectMapper.Map<int>(stream);
                for (int i = 0; i < messagesCount; i++)
                {
                    var jsonMessage = ObjectMapper.Map<string>(stream);
                    IncomingMessages.Add(jsonMessage);
                }

                if (this.OnMessageReceivedCallback != null)
                {
                    MainThreadManager.Run(this.OnMessageReceivedCallback);
                }
            }
        }

        public void SendMyUpdate(Vector3 position, Vector3 rotation)
        {
            // Skipped when there is no socket, or on a client whose local player is not yet
            // assigned.
            if (this.Socket == null || (!this.Socket.IsServer && this.Socket.Me == null))
                return;
            _messageToSend = new BMSByte();
            // Write order (version, position, rotation) must match the read order in
            // UpdateReceived.
            ObjectMapper.MapBytes(_messageToSend, new object[] { ProtocolVersion, position, rotation});
            Networking.WriteCustom("UR", this.Socket, _messageToSend, true, NetworkReceivers.Others);
        }

        private void UpdateReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            // A null sender is treated as the local player.
            if (sender == null)
                sender = Socket.Me;

            if (sender == null)
                return;

            // Packets from players without a common id are dropped, so the lookup below cannot
            // fail.
            if (!PlayerCommonIds.ContainsKey(sender.NetworkId))
                return;

            var version = ObjectMapper.Map<int>(stream);
            if (version != ProtocolVersion)
                return;

            var position = ObjectMapper.Map<Vector3>(stream);
            var rotation = ObjectMapper.Map<Vector3>(stream);

            // Position and rotation are passed to the controller as six separate floats.
            _mainMultiplayerController.UpdateReceived(PlayerCommonIds[sender.NetworkId], position.x, position.y, position.z, rotation.x, rotation.y, rotation.z);

        }

        /// <summary>
        /// Uses the same guard as SendMyUpdate; the payload is version and then animation type.
        /// </summary>
        public void SendMyAnimationUpdate(int animationType)
        {
            if (this.Socket == null || (!this.Socket.IsServer && this.Socket.Me == null))
                return;
            _messageToSend = new BMSByte();
            ObjectMapper.MapBytes(_messageToSend, new object[] { ProtocolVersion, animationType});
            Networking.WriteCustom("AUR", this.Socket, _messageToSend, true, NetworkReceivers.Others);
        }

        private void AnimationUpdateReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            if (sender == null)
                sender = Socket.Me;

            if (sender == null)
                return;

            // As in UpdateReceived, only registered senders are processed.
            if (!PlayerCommonIds.ContainsKey(sender.NetworkId))
                return;

            var version = ObjectMapper.Map<int>(stream);
            if (version != ProtocolVersion)
                return;

            var animationType = ObjectMapper.Map<int>(stream);

            _mainMultiplayerController.AnimationUpdateReceived(PlayerCommonIds[sender.NetworkId], animationType);
        }

        /// <summary>
        /// Payload is version, position, rotation and animalId; every call also writes a line to
        /// the console log.
        /// </summary>
        public void SendAnimalUpdate(Vector3 position, Vector3 rotation, int animalId)
        {
            ConsoleLogger.Instance.ShowLogText("SendAnimalUpdate");
            _messageToSend = new BMSByte();
            ObjectMapper.MapBytes(_messageToSend, new object[] { ProtocolVersion, position, rotation,animalId });
            Networking.WriteCustom("AnimalUR", this.Socket, _messageToSend, true, NetworkReceivers.Others);
        }

        /// <summary>
        /// No sender check is made here; the animal is identified only by the animalId in the
        /// payload, read last just as it was written.
        /// </summary>
        private void AnimalUpdateReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            var version = ObjectMapper.Map<int>(stream);
            if (version != ProtocolVersion)
                return;

            var position = ObjectMapper.Map<Vector3>(stream);
            var rotation = ObjectMapper.Map<Vector3>(stream);
            var animalId = ObjectMapper.Map<int>(stream);
            _mainMultiplayerController.AnimalUpdateReceived(position, rotation, animalId);
        }


        /// <summary>
        /// Payload is version, animation id and animal id, in that order.
        /// </summary>
        public void SendAnimalAnimationUpdate(int animationId,int animalId)
        {
            ConsoleLogger.Instance.ShowLogText("SendAnimalANimUpdate");
            _messageToSend = new BMSByte();
            ObjectMapper.MapBytes(_messageToSend, new object[] { ProtocolVersion, animationId, animalId });
            Networking.WriteCustom("AnimalAUR", this.Socket, _messageToSend, true, NetworkReceivers.Others);
        }

        private void AnimalAnimationUpdateReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            var version = ObjectMapper.Map<int>(stream);
            if (version != ProtocolVersion)
                return;


            // Read order mirrors SendAnimalAnimationUpdate: animation id first, then animal id.
            var animationId = ObjectMapper.Map<int>(stream);
            var animalId = ObjectMapper.Map<int>(stream);

            _mainMultiplayerController.AnimalAnimationUpdateReceived(animationId,animalId);
        }

        public void SendAnimalDamaged(int damagePoints, int animalId)
        {
            ConsoleLogger.Instance.ShowLogText("SendAnimalDamaged");
            _messageToSend = new BMSByte();
            ObjectMapper.MapBytes(_messageToSend, new object[] { ProtocolVersion, damagePoints, animalId });
            // Sent only to the server, unlike the other channels, which go to all other players.
            Networking.WriteCustom("AnimalDamaged", this.Socket, _messageToSend, true, NetworkReceivers.Server);
        }

        /// <summary>
        /// Reads damage points and then animal id, mirroring SendAnimalDamaged.
        /// </summary>
        private void AnimalDamagedReceived(NetworkingPlayer sender, NetworkingStream stream)
        {
            var version = ObjectMapper.Map<int>(stream);
            if (version != ProtocolVersion)
                return;

            var damagePoints = ObjectMapper.Map<int>(stream);
            var animalId = ObjectMapper.Map<int>(stream);
            _mainMultiplayerController.AnimalDamageReceived(damagePoints, animalId);
        }
    }
}
