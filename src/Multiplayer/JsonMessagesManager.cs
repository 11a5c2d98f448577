/*
 * Routes decrypted JSON messages from peers to the game systems that apply them.
 * JsonMessageReceived parses the text with fastJSON into a dictionary and reads its MessageType
 * string. It then has FactoryManager.JsonMessageFactory build the matching JM_ object from that
 * same dictionary. The object goes to WorldObjectsCreator for world items, interactive items,
 * resource spawners and animals, or to ConstructionManager for constructions, foundations and
 * parts. Init must be called first, because every branch goes through the stored GameManager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Multiplayer.JsonMessages;
using fastJSON;
using UnityEngine;

namespace Assets.Scripts.Multiplayer {
    public class JsonMessagesManager : MonoBehaviour {
        private GameManager _gameManager;

        /// <summary>
        /// Stores the GameManager whose WorldObjectsCreator and ConstructionManager receive the
        /// messages. Until this runs, any recognised message throws NullReferenceException.
        /// </summary>
        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
        }

        public void JsonMessageReceived(string receivedJson) {
            // If the text parses to something other than a JSON object, the as cast yields null
            // and the next line throws. A missing MessageType key throws KeyNotFoundException.
            var dict = JSON.Instance.Parse(receivedJson) as System.Collections.Generic.Dictionary<string, object>;
            var messageType = dict["MessageType"] as string;

            // The checks are separate ifs rather than else-ifs, so every comparison runs. The
            // MessageType strings are distinct, so at most one branch fires, and an unknown type
            // matches none and is dropped.
            if (messageType == "JM_CreateWorldItem") {
                JM_CreateWorldItem messageObj = FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateWorldItem;
                _gameManager.WorldObjectsCreator.CreateWorldItemIncoming(messageObj);
            }
            if (messageType == "JM_RemoveWorldItem") {
                JM_RemoveWorldItem messageObj = FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_RemoveWorldItem;
                _gameManager.WorldObjectsCreator.RemoveWorldItemIncoming(messageObj);
            }
            if (messageType == "JM_CreateInteractiveItem") {
                JM_CreateInteractiveItem messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateInteractiveItem;
                _gameManager.WorldObjectsCreator.CreateGroundPlacementObjectIncoming(messageObj);
            }
            if (messageType == "JM_RemoveInteractiveItem") {
                JM_RemoveInteractiveItem messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_RemoveInteractiveItem;
                _gameManager.WorldObjectsCreator.RemoveGroundPlacementObjectIncoming(messageObj);
            }
            // Constructions, foundations and construction parts go to ConstructionManager; every
            // other handled type goes to WorldObjectsCreator.
            if (messageType == "JM_CreateConstructions") {
                JM_CreateConstructions messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateConstructions;
                _gameManager.ConstructionManager.RebuildMapConstructions(messageObj);
            }
            if (messageType == "JM_DestroyConstructions") {
                JM_DestroyConstructions messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_DestroyConstructions;
                _gameManager.ConstructionManager.DestroyMapConstructions(messageObj);
            }
            if (messageType == "JM_CreateFoundation") {
                JM_CreateFoundation messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateFoundation;
                _gameManager.ConstructionManager.CreateFoundation(messageObj);
            }
            if (messageType == "JM_CreateConstructionPart") {
                JM_CreateConstructionPart messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateConstructionPart;
                _gameManager.ConstructionManager.AddConstructionPart(messageObj);
            }
            if (messageType == "JM_DestroyConstructionPart") {
                JM_DestroyConstructionPart messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_DestroyConstructionPart;
                _gameManager.ConstructionManager.DestroyConstructionPart(messageObj);
            }
            if (messageType == "JM_CreateResourceSpawner") {
                JM_CreateResourceSpawner messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateResourceSpawner;
                _gameManager.WorldObjectsCreator.CreateResourceSpawnersIncoming(messageObj);
            }
            if (messageType == "JM_RemoveResourceSpawner") {
                JM_RemoveResourceSpawner messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_RemoveResourceSpawner;
                _gameManager.WorldObjectsCreator.RemoveResourceSpawnerIncoming(messageObj);
            }
            if (messageType == "JM_CreateAnimals") {
                JM_CreateAnimals messageObj =
                    FactoryManager.JsonMessageFactory.BuildMessageFromJson(dict) as JM_CreateAnimals;
                _gameManager.WorldObjectsCreator.CreateAnimalsIncoming(messageObj);
            }
        }
    }
}
