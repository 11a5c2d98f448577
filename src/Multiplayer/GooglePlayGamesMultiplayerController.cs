/*
 * Connects the game to Google Play Games real-time multiplayer. It signs the player in, opens or
 * accepts an invitation room with exactly one opponent, and receives the room callbacks as the
 * RealTimeMultiplayerListener. Outgoing state is packed into small byte messages: byte 0 is
 * ProtocolVersion, byte 1 is a type letter ('U', 'A', 'D', 'H' or 'J'), and the message is
 * broadcast to all participants. Incoming messages are checked by letter and exact length,
 * decoded, and passed to UpdateListener; 'J' messages are instead decrypted and handed to
 * GameManager's JsonMessagesManager. SetupMultiplayerGame must fill MyParticipantId and
 * GPlayNameToCommon before peer messages arrive, and the 'U', 'A', 'D' and 'H' senders do nothing
 * until OnRoomConnected succeeds.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;
using Assets.Scripts.WorkWithFiles;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Multiplayer {
    public class GooglePlayGamesMultiplayerController : RealTimeMultiplayerListener {
        /// <summary>
        /// A minimum and maximum of 1 make every room a two-player match: the local player plus
        /// exactly one opponent.
        /// </summary>
        private const uint MinimumOpponents = 1;
        private const uint MaximumOpponents = 1;
        private const uint GameVariation = 0;
        private const byte ProtocolVersion = 1;
        private const int WorldItemMessageLength = 4 + 2 + 24;
        private const int RemoveWorldItemMessageLength = 4 + 2;
        /// <summary>
        /// 6 bytes: version, type 'A', then one Int32 animation type at offset 2.
        /// </summary>
        private const int AnimationMessageLength = 4 + 2;
        /// <summary>
        /// 10 bytes: version, type 'D', then the action type at offset 2 and the target object id
        /// at offset 6, both Int32.
        /// </summary>
        private const int ActionMessageLength = 4 + 2 + 4;
        /// <summary>
        /// 26 bytes: version and type bytes, then position x, y, z and rotation x, y, z as 4-byte
        /// floats at offsets 2, 6, 10, 14, 18 and 22.
        /// </summary>
        private const int UpdateMessageLength = 2 + 6 * 4;
        /// <summary>
        /// Only the version and 'H' bytes; the type letter alone carries the meaning.
        /// </summary>
        private const int HostInfoMessageLength = 2;

        public MPLobbyListener LobbyListener;
        public MPUpdateListener UpdateListener;

        /// <summary>
        /// Set by SetupMultiplayerGame. OnRealTimeMessageReceived drops messages whose sender
        /// equals this id, so until it is set nothing is filtered out as the player's own.
        /// </summary>
        public string MyParticipantId;
        /// <summary>
        /// Maps a Play Games participant id to the id returned by
        /// MainMultiplayerController.RegisterPlayerAndGetId. Every sender of an incoming message
        /// needs an entry here, because the indexer throws KeyNotFoundException for an unknown id.
        /// </summary>
        public Dictionary<string, string> GPlayNameToCommon = new Dictionary<string, string>();

        /// <summary>
        /// Invoked with true after a successful room connection, once
        /// UpdateListener.SetupMultiplayerGame has run.
        /// </summary>
        public Action<bool> OnRoomConnectedAction;

        /// <summary>
        /// True from a successful OnRoomConnected until OnLeftRoom; the 'U', 'A', 'D' and 'H' send
        /// methods return early while it is false.
        /// </summary>
        public bool LocalMpGameWasStarted;

        private List<byte> _worldItemMessage;
        private List<byte> _removeWorldItemMessage;
        /// <summary>
        /// Send buffers reused on every call: each Send method clears its list and refills it. The
        /// capacity set in the constructor equals the fixed message length, so refilling does not
        /// grow the list.
        /// </summary>
        private List<byte> _animationMessage;
        private List<byte> _actionMessage;
        private List<byte> _updateMessage;
        private List<byte> _hostInfoMessage;
        /// <summary>
        /// Rebuilt on each call in SendEncryptedJsonMessage, because the length of the encrypted
        /// text varies.
        /// </summary>
        private List<byte> _jsonMessage;

        private GameManager _gameManager;

        public GooglePlayGamesMultiplayerController(GameManager gameManager) {
            _gameManager = gameManager;
            _updateMessage = new List<byte>(UpdateMessageLength);
            _animationMessage = new List<byte>(AnimationMessageLength);
            _actionMessage = new List<byte>(ActionMessageLength);
            _worldItemMessage = new List<byte>(WorldItemMessageLength);
            _removeWorldItemMessage = new List<byte>(RemoveWorldItemMessageLength);
            _hostInfoMessage = new List<byte>(HostInfoMessageLength);
        }

        public void TrySilentSignIn() {
            // Authenticates only when the player is not already signed in. The second argument,
            // true, asks Play Games for a silent sign-in without UI, and the callback only logs
            // the outcome.
            if (!PlayGamesPlatform.Instance.localUser.authenticated) {
                PlayGamesPlatform.Instance.Authenticate(success => {
                    if (success) {
                        Debug.Log("Silently signed in! Welcome " + PlayGamesPlatform.Instance.localUser.userName);
                    }
                    else {
                        Debug.Log("Oh... we're not signed in.");
                    }
                }, true);
            }
            else {
                Debug.Log("We're already signed in");
            }
        }

        public void SignOut() {
            PlayGamesPlatform.Instance.SignOut();
        }

        public bool IsAuthenticated() {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }

        public void StartFriendsInvitation() {
            // Shows the Play Games invitation screen; passing this registers the controller for
            // the room callbacks.
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(
                MinimumOpponents, MaximumOpponents, GameVariation, this);
        }

        public void AcceptFriendInvite() {
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }

        public List<Participant> GetAllPlayers() {
            return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
        }

        public string GetMyParticipantId() {
            Participant me = PlayGamesPlatform.Instance.RealTime.GetSelf();
            return me.ParticipantId;
        }

        /// <summary>
        /// Sends one status line to the Unity log, to the on-screen ConsoleLogger, and to the lobby
        /// UI when LobbyListener is set.
        /// </summary>
        private void ShowMpStatus(string message) {
            Debug.Log(message);
            ConsoleLogger.Instance.ShowLogText(message);

            if (LobbyListener != null) {
                LobbyListener.SetLobbyStatusMessage(message);
            }
        }

        #region Implementation of RealTimeMultiplayerListener

        public void OnRoomSetupProgress(float percent) {
            ShowMpStatus("We are " + percent + "% done with setup");
        }

        public void OnRoomConnected(bool success) {
            if (success) {
                ShowMpStatus("We are connected to the room!");

                // Set before UpdateListener.SetupMultiplayerGame runs, so the Send methods already
                // work during that setup.
                LocalMpGameWasStarted = true;

                if (UpdateListener != null) {
                    UpdateListener.SetupMultiplayerGame();
                }
                else {
                    ShowMpStatus("UpdateListener is null.");
                }

                if (OnRoomConnectedAction != null)
                    OnRoomConnectedAction.Invoke(true);
            }
            else {
                ShowMpStatus("Uh-oh. Encountered some error connecting to the room.");
            }
        }

        public void OnLeftRoom() {
            ShowMpStatus("We have left the room. We should probably perform some clean-up tasks.");
            // Closes the gate, so later 'U', 'A', 'D' and 'H' sends return without sending.
            LocalMpGameWasStarted = false;
        }

        public void OnParticipantLeft(Participant participant) {
            ShowMpStatus("Player " + participant.ParticipantId + " has left.");
        }

        public void OnPeersConnected(string[] participantIds) {
            foreach (string participantId in participantIds) {
                ShowMpStatus("Player " + participantId + " has joined.");
            }
        }

        public void OnPeersDisconnected(string[] participantIds) {
            foreach (string participantId in participantIds) {
                ShowMpStatus("Player " + participantId + " has left.");
            }
        }

        /// <summary>
        /// Dispatches on the type letter in byte 1; byte 0 is not inspected. Each fixed-size type
        /// is accepted only at its exact length, so a shorter or longer packet matches no branch
        /// and is ignored.
        /// </summary>
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {
            // Skips messages the local player sent.
            if (MyParticipantId == senderId) {
                return;
            }

            // The version and type bytes must be present before byte 1 can be read.
            if (data == null || data.Length < 2) {
                return;
            }

            // The sender is looked up before the type is checked, so even a message that is later
            // ignored throws here if the sender has no mapping.
            string commonSenderId = GPlayNameToCommon[senderId];

            char messageType = (char)data[1];
            if (messageType == 'U' && data.Length == UpdateMessageLength) {
                // Each float is read with BitConverter in the platform's byte order, the same
                // order SendMyUpdate used to write it.
                float posX = BitConverter.ToSingle(data, 2);
                float posY = BitConverter.ToSingle(data, 6);
                float posZ = BitConverter.ToSingle(data, 10);
                float rotX = BitConverter.ToSingle(data, 14);
                float rotY = BitConverter.ToSingle(data, 18);
                float rotZ = BitConverter.ToSingle(data, 22);

                if (UpdateListener != null) {
                    UpdateListener.UpdateReceived(commonSenderId, posX, posY, posZ, rotX, rotY, rotZ);
                }
            }
            else if (messageType == 'A' && data.Length == AnimationMessageLength) {
                int animationType = BitConverter.ToInt32(data, 2);

                Debug.Log("Player " + commonSenderId + " using animation:" + animationType);

                if (UpdateListener != null) {
                    UpdateListener.AnimationUpdateReceived(commonSenderId, animationType);
                }
            }
            else if (messageType == 'D' && data.Length == ActionMessageLength) {
                int actionType = BitConverter.ToInt32(data, 2);
                int targetObjectId = BitConverter.ToInt32(data, 6);

                Debug.Log("Player " + commonSenderId + " making action:" + actionType + " on object: " +
                          targetObjectId);

                if (UpdateListener != null) {
                    UpdateListener.ActionUpdateReceived(commonSenderId, actionType, targetObjectId);
                }
            }
            else if (messageType == 'H' && data.Length == HostInfoMessageLength) {
                if (UpdateListener != null) {
                    UpdateListener.HostInfoReceived(commonSenderId);
                }
            }
            else if (messageType == 'J' && data.Length >= 6) {
                int stringLength = BitConverter.ToInt32(data, 2);
                // Rejects a negative count, or one that needs more bytes than the packet holds.
                // For example, a 16-byte packet holds at most (16 - 6) / 2 = 5 chars.
                if (stringLength < 0 || stringLength > (data.Length - 6) / 2) {
                    return;
                }

                string jsonMessage = string.Empty;
                // Rebuilds the encrypted text char by char from offset 6, mirroring the send loop.
                for (int i = 0; i < stringLength; i++) {
                    jsonMessage += BitConverter.ToChar(data, 6 + 2 * i);
                }

                // The text returned by AES.Decrypt goes to JsonMessagesManager, which routes it by
                // its MessageType field.
                string result = AES.Decrypt(jsonMessage, "");

                _gameManager.JsonMessagesManager.JsonMessageReceived(result);
            }
        }

        #endregion

        /// <summary>
        /// Position and rotation are sent unreliably (first argument false), so a dropped packet is
        /// not resent.
        /// </summary>
        public void SendMyUpdate(Vector3 position, Vector3 rotation) {
            if (!LocalMpGameWasStarted)
                return;

            // Clear keeps the list's capacity, so the 26-byte buffer is reused without
            // reallocation.
            _updateMessage.Clear();
            _updateMessage.Add(ProtocolVersion);
            _updateMessage.Add((byte)'U');

            _updateMessage.AddRange(BitConverter.GetBytes(position.x));
            _updateMessage.AddRange(BitConverter.GetBytes(position.y));
            _updateMessage.AddRange(BitConverter.GetBytes(position.z));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.x));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.y));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.z));

            // ToArray copies the bytes, so the next call can clear the buffer without touching the
            // array being sent.
            byte[] messageToSend = _updateMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        public void SendMyAnimationUpdate(int animationType) {
            if (!LocalMpGameWasStarted)
                return;

            _animationMessage.Clear();
            _animationMessage.Add(ProtocolVersion);
            _animationMessage.Add((byte)'A');

            _animationMessage.AddRange(BitConverter.GetBytes(animationType));

            byte[] messageToSend = _animationMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        public void SendMyActionUpdate(int actionType, int targetObjectId) {
            if (!LocalMpGameWasStarted)
                return;

            _actionMessage.Clear();
            _actionMessage.Add(ProtocolVersion);
            _actionMessage.Add((byte)'D');

            _actionMessage.AddRange(BitConverter.GetBytes(actionType));
            _actionMessage.AddRange(BitConverter.GetBytes(targetObjectId));

            byte[] messageToSend = _actionMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        public void SendImHostInfo() {
            if (!LocalMpGameWasStarted)
                return;

            _hostInfoMessage.Clear();
            _hostInfoMessage.Add(ProtocolVersion);
            _hostInfoMessage.Add((byte)'H');

            byte[] messageToSend = _hostInfoMessage.ToArray();

            // Host info is sent reliably (true), so the library retransmits it if it is lost.
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messageToSend);
        }

        /// <summary>
        /// Unlike the other Send methods, this one has no LocalMpGameWasStarted check and always
        /// sends reliably.
        /// </summary>
        public void SendEncryptedJsonMessage(string jsonText) {
            string encoded = AES.Encrypt(jsonText, "ENCRYPTION_KEY_PLACEHOLDER");
            int stringLength = encoded.Length;

            // Capacity example: a 10-char encrypted string needs 2 + 4 + 10 * 2 = 26 bytes.
            _jsonMessage = new List<byte>(2 + 4 + stringLength * 2);
            _jsonMessage.Add(ProtocolVersion);
            _jsonMessage.Add((byte)'J');

            // The length field is the char count, not the byte count; the receiver doubles it when
            // checking the size.
            _jsonMessage.AddRange(BitConverter.GetBytes(stringLength));

            for (int i = 0; i < stringLength; i++) {
                // BitConverter.GetBytes(char) yields two bytes per char, in the platform's byte
                // order.
                _jsonMessage.AddRange(BitConverter.GetBytes(encoded[i]));
            }

            byte[] messageToSend = _jsonMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messageToSend);

            ConsoleLogger.Instance.ShowLogText("Message Json send");
        }

        /// <summary>
        /// Records the local id and gives each other connected participant a new common id; the
        /// local player is not registered here. This must run before any peer message is received,
        /// because OnRealTimeMessageReceived looks every sender up in GPlayNameToCommon.
        /// </summary>
        public void SetupMultiplayerGame() {
            MyParticipantId = GetMyParticipantId();

            List<Participant> allPlayers = GetAllPlayers();
            for (int i = 0; i < allPlayers.Count; i++) {
                string participantId = allPlayers[i].ParticipantId;
                if (participantId != MyParticipantId) {
                    // Indexer assignment overwrites an existing entry, so a repeated call runs
                    // RegisterPlayerAndGetId again and replaces the old mapping.
                    GPlayNameToCommon[participantId] = _gameManager.MainMultiplayerController.RegisterPlayerAndGetId(null);
                }
            }
        }
    }
}
