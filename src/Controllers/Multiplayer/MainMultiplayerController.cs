/*
 * Coordinates a multiplayer session over two transports chosen by MpType; Init selects Forge, so
 * the branches that run go through ForgeMpManager. Init must run before any other call: it creates
 * both transport controllers and subscribes to the Forge connect, new-player and message events.
 * Outgoing player, animal and world-state sends are routed by MpType, and most are held back on a
 * host with no players. Incoming updates reach opponent views keyed by generated player ids, or
 * animals in WorldObjectsPool. Opponents leave lazily: RemoveOpponent queues an id and Update
 * destroys it, while Disconnect tears everything down at once.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Multiplayer.ForgeMultiplayer;
using Assets.Scripts.UI;
using BeardedManStudios.Network;
using UnityEngine;
using Object = System.Object;


namespace Assets.Scripts.Controllers.Multiplayer
{
    /// <summary>
    /// Implementing MPUpdateListener is what lets Init register this object as GPlayMpController's
    /// UpdateListener.
    /// </summary>
    public class MainMultiplayerController : MonoBehaviour, MPUpdateListener
    {
        public GameManager GameManager { get; private set; }
        /// <summary>
        /// Default means offline, Host is set by StartServer and Connected by StartClient; IsOnline
        /// and IsCanSaveGame are both derived from this value.
        /// </summary>
        public MultiplayerControllerState MpState { get; private set; }
        public MultiplayerType MpType { get; private set; }
        public bool IsInitialized { get; private set; }

        public GooglePlayGamesMultiplayerController GPlayMpController { get; private set; }
        public ForgeMpManager ForgeMpManager { get; private set; }

        /// <summary>
        /// Maps ids of the form player_N to the opponent view created for each; the receive
        /// handlers check both that the key exists and that the stored value is not null.
        /// </summary>
        public Dictionary<string, OpponentViewController> OpponentScripts { get; private set; }

        /// <summary>
        /// Source of the generated ids; it only grows and is reset only by Init, so ids are not
        /// reused after Disconnect.
        /// </summary>
        private int _playerCount;
        /// <summary>
        /// Ids waiting to be destroyed in Update; RemoveOpponent keeps duplicates and unknown ids
        /// out of it.
        /// </summary>
        private List<string> _opponentsToRemove = new List<string>();

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            OpponentScripts = new Dictionary<string, OpponentViewController>();

            _playerCount = 0;
            MpState = MultiplayerControllerState.Default;
            // Forge is what every MpType check below selects after Init.
            MpType = MultiplayerType.Forge;

            GPlayMpController = new GooglePlayGamesMultiplayerController(GameManager);
            GPlayMpController.UpdateListener = this;

            // Added as a component on this controller's own GameObject, so it is destroyed
            // together with it.
            ForgeMpManager = gameObject.AddComponent<ForgeMpManager>();
            ForgeMpManager.Init(GameManager);
            ForgeMpManager.OnConnectedCallback += OnForgeMpConnected;
            ForgeMpManager.OnNewPlayerConnected += OnForgeMpUpdatePlayers;
            ForgeMpManager.OnMessageReceivedCallback += OnForgeMpMessageReceived;


            IsInitialized = true;
        }

        public void StartServer()
        {
            if(MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.StartServer();
                // Only the Forge transport can host; with any other MpType this call does nothing
                // and MpState stays as it was.
                MpState = MultiplayerControllerState.Host;
            }
        }

        /// <summary>
        /// The state becomes Connected as soon as the client is started, not when the connection
        /// succeeds. IsOnline is therefore true from this call onward, until the connect fails or
        /// the host is lost.
        /// </summary>
        public void StartClient(string serverIp = null)
        {
            if (MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.StartClient(serverIp);
                MpState = MultiplayerControllerState.Connected;
            }
        }

        public void Disconnect()
        {
            if(MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.Disconnect();
                MpState = MultiplayerControllerState.Default;
                // Opponents are destroyed immediately here, and the removal queue is emptied as
                // well, because Update indexes OpponentScripts by each queued id and would fail on
                // ids cleared from the dictionary.
                foreach (var opponent in OpponentScripts.Values)
                {
                    Destroy(opponent.gameObject);
                }
                OpponentScripts.Clear();
                _opponentsToRemove.Clear();
                ForgeMpManager.PlayerCommonIds.Clear();
            }
        }

        public string GetMyIpAdress()
        {
            if (MpType == MultiplayerType.Forge)
            {
                // The local address is returned only while this peer is the server; a client, or
                // any other MpType, gets the fixed text below.
                if(ForgeMpManager.Socket.IsServer)
                    return Networking.GetLocalIPAddress();
            }

            return "server wasnt created";
        }

        public bool IsOnline()
        {
            return MpState == MultiplayerControllerState.Host ||
                   MpState == MultiplayerControllerState.Connected;
        }

        public bool IsCanSaveGame()
        {
            // Saving is allowed offline and on the host, but not while Connected as a client.
            return MpState == MultiplayerControllerState.Default ||
                   MpState == MultiplayerControllerState.Host;
        }

        public void SendReliableJsonMessage(string originalJson)
        {
            if (MpType == MultiplayerType.GooglePlayGames)
            {
                GPlayMpController.SendEncryptedJsonMessage(originalJson);
            }

            if (MpType == MultiplayerType.Forge)
            {
                // Guard shared by most send methods: a client always sends, a host sends only when
                // at least one player is connected. Example: a host whose GetPlayersCount()
                // returns 0 skips the send, while a client sends with no player check at all.
                if (!ForgeMpManager.Socket.IsServer || ForgeMpManager.GetPlayersCount() > 0)
                {
                    ForgeMpManager.SendMpMessage(originalJson);
                }
            }
            // Logged whether or not anything was actually sent.
            Debug.LogWarning("Json message send");
        }

        public void SendReliableJsonMessagePacked(List<string> originalJsonMessages)
        {
            if (MpType == MultiplayerType.Forge)
            {
                if (!ForgeMpManager.Socket.IsServer || ForgeMpManager.GetPlayersCount() > 0)
                {
                    // Several JSON strings go out in one Forge send; for any other MpType this
                    // method only logs.
                    ForgeMpManager.SendMpMessagePacked(originalJsonMessages);
                }
            }
            Debug.LogWarning("Pcked Json message send");
        }

        /// <summary>
        /// Ids come solely from the counter. Example: after three registrations the ids are
        /// player_0, player_1 and player_2, and the next call returns player_3.
        /// </summary>
        public string RegisterPlayerAndGetId(NetworkingPlayer networkingPlayer = null)
        {
            var playerId = "player_" + _playerCount;
            // Each registration instantiates a fresh copy of the player's opponent prefab and
            // keeps its OpponentViewController.
            var op = Instantiate(GameManager.Player.OpponentPrefab).GetComponent<OpponentViewController>();
            OpponentScripts[playerId] = op;
            _playerCount++;
            ConsoleLogger.Instance.ShowLogText("player created: " + playerId);
            return playerId;
        }

        /// <summary>
        /// Only queues the id. The entry stays in OpponentScripts until the next Update, and
        /// unknown or already queued ids are ignored.
        /// </summary>
        public void RemoveOpponent(string playerId)
        {
            if (OpponentScripts.ContainsKey(playerId) && !_opponentsToRemove.Contains(playerId))
            {
                _opponentsToRemove.Add(playerId);
            }
        }

        public void OnServerDisconnected()
        {
            // State is reset before leaving for the menu, so IsOnline is already false for
            // anything that runs during the exit.
            MpState = MultiplayerControllerState.Default;
            GameManager.ExitToMainMenu();
        }

        public void HostInfoReceived(string senderId)
        {
        }

        public void SetupMultiplayerGame()
        {

        }

        /// <summary>
        /// Builds five JSON messages from the host's current world and sends them as one packed
        /// list; it is called on the host whenever a new player connects.
        /// </summary>
        private void SendWorldInformation()
        {
            // Send world items
            var wildItems = new List<WorldItem>(WorldObjectsPool.WorldItemsPool.Values);
            var jsonObjWild = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", wildItems);
            var jsonStrWild = fastJSON.JSON.Instance.ToJSON(jsonObjWild);

            // Send interactive items
            var interactiveItems = new Dictionary<IBaseInteractive, ItemBase>();
            foreach (var item in GameManager.GroundPlacedItemsController.PlacedItems)
            {
                var itemBase = FactoryManager.ItemBaseFactory.GetItem(item.Value);
                var interactiveObj = item.Key.GetComponent<IBaseInteractive>();
                // A placed item is included only when the factory resolves an item definition for
                // it and its object has an IBaseInteractive component; anything else is skipped
                // without notice.
                if (itemBase != null && interactiveObj != null)
                    interactiveItems.Add(interactiveObj, itemBase);
            }
            var jsonObjInteractive = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem", interactiveItems);
            var jsonStrInteractive = fastJSON.JSON.Instance.ToJSON(jsonObjInteractive);

            // Send resources spawners
            var resourceSpawners = new List<CraftResourceSpawner>(WorldObjectsPool.ResourceSpawnersPool.Values);
            var jsonSpawners = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateResourceSpawner", resourceSpawners);
            var jsonStrSpawners = fastJSON.JSON.Instance.ToJSON(jsonSpawners);

            // Send construction foundations
            var jsonConstructions = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateConstructions", GameManager.ConstructionManager.ConstructionSquares);
            var jsonConstructionsStr = fastJSON.JSON.Instance.ToJSON(jsonConstructions);

            // Send animals
            var jsonAnimal = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateAnimals", null);
            var jsonAnimalStr = fastJSON.JSON.Instance.ToJSON(jsonAnimal);

            // Send order is wild items, spawners, constructions, animals, then interactive items,
            // which differs from the order they were built in.
            SendReliableJsonMessagePacked(new List<string> { jsonStrWild, jsonStrSpawners,
                jsonConstructionsStr, jsonAnimalStr, jsonStrInteractive }); 
        }

        public void ReceiveWorldInformation()
        {

        }

        public void SendMyUpdate(Vector3 position, Vector3 eulerRotation)
        {
            if (MpType == MultiplayerType.Forge)
            {
                // Same host-needs-players guard as the JSON sends.
                if (!ForgeMpManager.Socket.IsServer || ForgeMpManager.GetPlayersCount() > 0)
                {
                    ForgeMpManager.SendMyUpdate(position, eulerRotation);
                }
            }
        }

        public void SendMyAnimationUpdate(int animType)
        {
            if (MpType == MultiplayerType.Forge)
            {
                if (!ForgeMpManager.Socket.IsServer || ForgeMpManager.GetPlayersCount() > 0)
                {
                    ForgeMpManager.SendMyAnimationUpdate(animType);
                }
            }
        }

        public void SendAnimalUpdate(Vector3 position, Vector3 eulerRotation, int animalId)
        {
            // Animal sends have no player-count guard, so a host with no players still passes them
            // to ForgeMpManager.
            if(MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.SendAnimalUpdate(position, eulerRotation, animalId);
            }
        }

        public void SendAnimalAnimationUpdate(int animationId, int animalId)
        {
            if(MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.SendAnimalAnimationUpdate(animationId, animalId);
            }
        }

        public void SendAnimalDamaged(int damage, int animalId)
        {
            if(MpType == MultiplayerType.Forge)
            {
                ForgeMpManager.SendAnimalDamaged(damage, animalId);
            }
        }

        public void UpdateReceived(string senderId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
        {
            // Updates are dropped while offline or for ids never registered; an id queued by
            // RemoveOpponent still receives updates until Update removes it.
            if (IsOnline() && OpponentScripts.ContainsKey(senderId))
            {
                var opponent = OpponentScripts[senderId];
                if (opponent != null)
                {
                    opponent.SetPlayerInformation(posX, posY, posZ, rotX, rotY, rotZ);
                }
            }
        }


        public void AnimationUpdateReceived(string senderId, int animationType)
        {
            if (IsOnline() && OpponentScripts.ContainsKey(senderId))
            {
                var opponent = OpponentScripts[senderId];
                if (opponent != null)
                {
                    opponent.SetPlayerAnimation(animationType);
                }
            }
        }

        public void ActionUpdateReceived(string senderId, int actionType, int targetObjectId)
        {
            if (IsOnline() && OpponentScripts.ContainsKey(senderId))
            {
                var opponent = OpponentScripts[senderId];
                if (opponent != null)
                {
                    opponent.SetPlayerAction(actionType, targetObjectId);
                }
            }
        }

        public void AnimalUpdateReceived(Vector3 position, Vector3 rotation, int animalId)
        {
            // Animal ids not present in the pool are ignored, as is everything while offline.
            if(IsOnline() && WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalObj = WorldObjectsPool.AnimalsPool[animalId];
                animalObj.SetPositionManually(position, rotation);
            }
        }

        public void AnimalAnimationUpdateReceived(int animation, int animalId)
        {
            if (IsOnline() && WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalObj = WorldObjectsPool.AnimalsPool[animalId];
                animalObj.SetAnimationManually(animation);
            }
        }

        public void AnimalDamageReceived(int damagePoints, int animalId)
        {
            if (IsOnline() && WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalObj = WorldObjectsPool.AnimalsPool[animalId];
                animalObj.OnDamageReceived(damagePoints);
            }
        }

        public void ClearWorldInfo()
        {
            // Pooled world objects are cleared first, then construction state.
            WorldObjectsPool.ClearWorld();
            ClearConstructions();
        }

        public void ClearConstructions()
        {
            // Each linked controller is cleared before ConstructionSquares is emptied;
            // SqToContrLink itself keeps its entries.
            foreach (var controller in GameManager.ConstructionManager.SqToContrLink.Values)
            {
                controller.Clear();
            }
            GameManager.ConstructionManager.ConstructionSquares.Clear();
        }

        private void OnForgeMpConnected(bool connected)
        {

        }

        private void OnForgeMpUpdatePlayers(NetworkingPlayer connectedPlayer)
        {
            Debug.LogWarning("Player connected");
            // Only the host reacts to a new connection, by sending the full world snapshot.
            if (ForgeMpManager.Socket.IsServer)
            {
                SendWorldInformation();
            }
        }

        private void OnForgeMpMessageReceived()
        {
            // The queue is copied and exactly those messages removed before any is handled, so
            // nothing alters the list being iterated, and messages added while handlers run stay
            // queued for a later callback.
            var allMessages = new List<string>(ForgeMpManager.IncomingMessages);
            foreach (var message in allMessages)
            {
                ForgeMpManager.IncomingMessages.Remove(message);
            }
            foreach (var message in allMessages)
            {
                GameManager.JsonMessagesManager.JsonMessageReceived(message);
            }
            ConsoleLogger.Instance.ShowLogText("received message");
        }

        void Update()
        {
            // Deferred removal runs once per frame. Each queued id must still be a key in
            // OpponentScripts, which RemoveOpponent ensures on entry and Disconnect keeps true by
            // clearing both together.
            if (_opponentsToRemove.Count > 0)
            {
                foreach (var opId in _opponentsToRemove)
                {
                    var opponentObject = OpponentScripts[opId].gameObject;
                    OpponentScripts.Remove(opId);
                    Destroy(opponentObject);
                }
                _opponentsToRemove.Clear();
            }
        }

    }
}
