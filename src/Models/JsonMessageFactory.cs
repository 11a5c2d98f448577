/*
 * Converts between live game objects and multiplayer message objects, in both directions.
 * BuildMessage takes a message-type string and a typed collection of scene objects. It copies
 * their global ids, world positions and Euler rotations into per-object command lists.
 * BuildMessageFromJson reads the "MessageType" key of an already parsed JSON dictionary and
 * rebuilds the matching message class from loosely typed values using Convert calls. Init must run
 * before BuildMessage handles "JM_CreateConstructions", because that branch reaches the
 * construction manager through the stored GameManager. Both methods return null for a message type
 * they do not recognise.
 */
#region

using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using UnityEngine;

#endregion

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Holds no message state between calls; each call builds and returns a fresh message object,
    /// typed as object, which the caller must cast to the class named by the type string.
    /// </summary>
    public class JsonMessageFactory
    {
        /// <summary>
        /// Set only by Init and read only in the "JM_CreateConstructions" branch of BuildMessage.
        /// </summary>
        private GameManager _gameManager;

        /// <summary>
        /// Stores the game manager reference. If BuildMessage builds a non-empty
        /// "JM_CreateConstructions" message before this runs, it dereferences a null field and
        /// throws.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Picks a branch by exact, case-sensitive comparison of messageType and casts data with
        /// "as", so data of the wrong type becomes null. The world item, interactive item and
        /// resource spawner branches then throw in their foreach, while the construction branches
        /// substitute an empty list. additionalData, when given, becomes the message's
        /// CurrentFreeId, and "JM_CreateAnimals" ignores both data and additionalData.
        /// </summary>
        public object BuildMessage(string messageType, object data, object additionalData = null)
        {
            if (messageType == "JM_CreateWorldItem")
            {
                var items = data as List<WorldItem>;
                var message = new JM_CreateWorldItem();
                message.Items = new List<WorldItemCreateCommand>();

                foreach (var worldItem in items)
                {
                    var createCommand = new WorldItemCreateCommand();
                    createCommand.ItemId = worldItem.ItemType;
                    createCommand.ItemAmount = worldItem.Amount;

                    // Positions are world-space. Rotations are sent as Unity Euler angles in
                    // degrees, which come back in the 0 to 360 range, so a yaw of -90 is sent as
                    // 270.
                    var position = worldItem.gameObject.transform.position;
                    var rotation = worldItem.gameObject.transform.rotation;
                    createCommand.PosX = position.x;
                    createCommand.PosY = position.y;
                    createCommand.PosZ = position.z;
                    createCommand.RotX = rotation.eulerAngles.x;
                    createCommand.RotY = rotation.eulerAngles.y;
                    createCommand.RotZ = rotation.eulerAngles.z;
                    createCommand.GlobalItemId = worldItem.GlobalId;

                    message.Items.Add(createCommand);
                }
                // When no free id is passed, CurrentFreeId keeps its default value.
                if (additionalData != null)
                {
                    // Convert.ToInt32 accepts a boxed int, a long or a numeric string such as
                    // "42". A double is rounded to the nearest integer, with halves going to the
                    // even one, so 3.7 becomes 4 and 2.5 becomes 2.
                    message.CurrentFreeId = Convert.ToInt32(additionalData);
                }

                return message;
            }

            // Removal sends only the GlobalId of each item, so the receiver has to locate objects
            // by that id alone.
            if (messageType == "JM_RemoveWorldItem")
            {
                var items = data as List<WorldItem>;
                var message = new JM_RemoveWorldItem();

                message.ItemIds = new List<int>();
                foreach (var worldItem in items)
                {
                    message.ItemIds.Add(worldItem.GlobalId);
                }
                return message;
            }

            if (messageType == "JM_CreateInteractiveItem")
            {
                // Each key is the interactive object in the scene, and each value is the item it
                // was made from. The value's Name becomes the ItemId, so this id is text rather
                // than a number.
                var items = data as Dictionary<IBaseInteractive, ItemBase>;
                var message = new JM_CreateInteractiveItem();
                message.Items = new List<InteractiveItemCreateCommand>();

                foreach (var item in items)
                {
                    var createCommand = new InteractiveItemCreateCommand();
                    createCommand.ItemId = item.Value.Name;
                    createCommand.GlobalItemId = item.Key.GlobalId;

                    var baseInteractive = item.Key;
                    // The transform is taken from MainGameObject, not from the interactive object
                    // itself.
                    var gameObject = baseInteractive.MainGameObject;
                    var position = gameObject.transform.position;
                    var rotation = gameObject.transform.rotation;
                    createCommand.PosX = position.x;
                    createCommand.PosY = position.y;
                    createCommand.PosZ = position.z;
                    createCommand.RotX = rotation.eulerAngles.x;
                    createCommand.RotY = rotation.eulerAngles.y;
                    createCommand.RotZ = rotation.eulerAngles.z;

                    message.Items.Add(createCommand);
                }
                if (additionalData != null)
                {
                    message.CurrentFreeId = Convert.ToInt32(additionalData);
                }
                return message;
            }

            if (messageType == "JM_RemoveInteractiveItem")
            {
                // Unlike the create branch, this one expects a plain list of interactive objects,
                // not a dictionary.
                var items = data as List<IBaseInteractive>;
                var message = new JM_RemoveInteractiveItem();

                message.ItemIds = new List<int>();
                foreach (var interactiveItem in items)
                {
                    message.ItemIds.Add(interactiveItem.GlobalId);
                }
                return message;

            }

            if (messageType == "JM_CreateConstructions")
            {
                // A null or mistyped data argument yields a message with an empty Constructions
                // list instead of an exception.
                var items = data as List<ConstructionSquare>;
                if (items == null)
                {
                    items = new List<ConstructionSquare>();
                }
                // Runs PrepareToSave on every square before any of them is copied. It uses the
                // construction that SqToContrLink maps to that square, and the dictionary indexer
                // throws KeyNotFoundException if a square has no entry.
                foreach (var item in items)
                {
                    item.PrepareToSave(_gameManager.ConstructionManager.SqToContrLink[item]);
                }

                var message = new JM_CreateConstructions();
                message.Constructions = new List<ConstructionSquareCreateCommand>();

                // This second pass reads FoundationItemId, Height and StagesList only after all
                // squares have been prepared above, so the two loops must stay in this order.
                foreach (var item in items)
                {
                    var createCommand = new ConstructionSquareCreateCommand();

                    createCommand.FoundationItemId = item.FoundationItemId;
                    // Squares are addressed by the grid pair PosX/PosZ rather than by a global id.
                    // That pair is all the destroy message carries.
                    createCommand.PosX = item.PosX;
                    createCommand.PosZ = item.PosZ;
                    createCommand.Height = item.Height;
                    createCommand.StagesList = item.StagesList;

                    message.Constructions.Add(createCommand);
                }

                return message;
            }

            if (messageType == "JM_DestroyConstructions")
            {
                // Only grid coordinates are sent, and no PrepareToSave is needed because nothing
                // beyond position is read.
                var items = data as List<ConstructionSquare>;
                if (items == null)
                {
                    items = new List<ConstructionSquare>();
                }

                var message = new JM_DestroyConstructions();
                message.Constructions = new List<ConstructionSquareDestroyCommand>();

                foreach (var item in items)
                {
                    var destroyCommand = new ConstructionSquareDestroyCommand();
                    destroyCommand.PosX = item.PosX;
                    destroyCommand.PosZ = item.PosZ;

                    message.Constructions.Add(destroyCommand);
                }

                return message;
            }

            // Takes a single square rather than a list. It is the only branch that returns null
            // for a mismatched data argument instead of building a message.
            if (messageType == "JM_CreateFoundation")
            {
                var item = data as ConstructionSquare;
                if (item == null) return null;

                return new JM_CreateFoundation
                {
                    PosX = item.PosX,
                    PosZ = item.PosZ,
                    Height = item.Height
                };
            }

            if (messageType == "JM_CreateConstructionPart")
            {
                // Create and destroy of construction parts share the ConstructionPartChangeCommand
                // type. They differ only in that destroy leaves ItemName unset.
                var items = data as List<ConstrPartChangedMessage>;
                if (items == null)
                {
                    items = new List<ConstrPartChangedMessage>();
                }

                var message = new JM_CreateConstructionPart();
                message.ConstructionParts = new List<ConstructionPartChangeCommand>();

                foreach (var item in items)
                {
                    var createCommand = new ConstructionPartChangeCommand();

                    createCommand.PosX = item.PosX;
                    createCommand.PosZ = item.PosZ;
                    createCommand.Stage = item.StageId;
                    // The ConstructionPart enum is sent as its underlying integer.
                    // BuildMessageFromJson reads it back as PartId without converting it to the
                    // enum.
                    createCommand.PartId = (int)item.ConstructionPart;
                    createCommand.ItemName = item.ItemName;

                    message.ConstructionParts.Add(createCommand);
                }

                return message;
            }

            if (messageType == "JM_DestroyConstructionPart")
            {
                var items = data as List<ConstrPartChangedMessage>;
                if (items == null)
                {
                    items = new List<ConstrPartChangedMessage>();
                }

                var message = new JM_DestroyConstructionPart();
                message.ConstructionParts = new List<ConstructionPartChangeCommand>();

                foreach (var item in items)
                {
                    var destroyCommand = new ConstructionPartChangeCommand();

                    destroyCommand.PosX = item.PosX;
                    destroyCommand.PosZ = item.PosZ;
                    destroyCommand.Stage = item.StageId;
                    destroyCommand.PartId = (int)item.ConstructionPart;

                    message.ConstructionParts.Add(destroyCommand);
                }

                return message;
            }

            if (messageType == "JM_CreateResourceSpawner")
            {
                var items = data as List<CraftResourceSpawner>;
                var message = new JM_CreateResourceSpawner();
                message.Items = new List<ResourceSpawnerCreateCommand>();

                // Each spawner carries its mining settings plus its transform. ResourceType is an
                // enum sent as an integer, like PartId above.
                foreach (var item in items)
                {
                    var tr = item.transform;
                    var createCommand = new ResourceSpawnerCreateCommand();
                    createCommand.Amount = item.Amount;
                    createCommand.GlobalItemId = item.GlobalId;
                    createCommand.MaxMinedAmount = item.MaxMinedAmount;
                    createCommand.MinMinedAmount = item.MinMinedAmount;
                    createCommand.PrefabName = item.PrefabName;
                    createCommand.ResourceType = (int)item.ResourceType;
                    createCommand.StepMining = item.StepMining;
                    createCommand.SelfDestroyWhenEmpty = item.SelfDestroyWhenEmpty;

                    createCommand.PosX = tr.position.x;
                    createCommand.PosY = tr.position.y;
                    createCommand.PosZ = tr.position.z;
                    createCommand.RotX = tr.rotation.eulerAngles.x;
                    createCommand.RotY = tr.rotation.eulerAngles.y;
                    createCommand.RotZ = tr.rotation.eulerAngles.z;

                    message.Items.Add(createCommand);
                }
                // Same optional free-id handling as the world item branch.
                if (additionalData != null)
                {
                    message.CurrentFreeId = Convert.ToInt32(additionalData);
                }

                return message;
            }

            if (messageType == "JM_RemoveResourceSpawner")
            {
                // Removal again sends only the GlobalId of each spawner.
                var items = data as List<CraftResourceSpawner>;
                var message = new JM_RemoveResourceSpawner();

                message.ItemIds = new List<int>();
                foreach (var resourceSpawner in items)
                {
                    message.ItemIds.Add(resourceSpawner.GlobalId);
                }
                return message;
            }

            if (messageType == "JM_CreateAnimals")
            {
                var message = new JM_CreateAnimals();
                message.Animals = new List<AnimalCreateCommand>();

                // Builds the whole animal list from the static MultiplayerWorld pool rather than
                // from the arguments. One message therefore describes every pooled animal at the
                // moment of the call.
                foreach (var animalEntry in MultiplayerWorld.WorldObjectsPool.AnimalsPool)
                {
                    var createCommand = new AnimalCreateCommand();

                    var animal = animalEntry.Value;

                    createCommand.GlobalAnimalId = animal.GlobalId;
                    // Each animal's Habitat must be non-null here, or reading HabitatId throws.
                    createCommand.HabitatId = animal.Habitat.HabitatId;
                    createCommand.PrefabName = animal.AnimalName;

                    var pos = animal.transform.position;
                    // Uses localEulerAngles, unlike the other branches. For an animal parented
                    // under another transform, the sent rotation is relative to that parent.
                    var rot = animal.transform.localEulerAngles;

                    createCommand.PosX = pos.x;
                    createCommand.PosY = pos.y;
                    createCommand.PosZ = pos.z;
                    createCommand.RotX = rot.x;
                    createCommand.RotY = rot.y;
                    createCommand.RotZ = rot.z;

                    message.Animals.Add(createCommand);
                }

                // The free id comes from the pool's FreeAnimalId, not from additionalData.
                message.CurrentFreeId = MultiplayerWorld.WorldObjectsPool.FreeAnimalId;
                return message;
            }
            // Reached for any messageType not matched above.
            return null;
        }

        /// <summary>
        /// Expects the structure a generic JSON parser produces: objects as Dictionary&lt;string,
        /// object&gt; and arrays as List&lt;object&gt;, with numbers arriving as long or double and
        /// converted with Convert calls. Every key read with the indexer is required, and a missing
        /// one throws KeyNotFoundException.
        /// </summary>
        public object BuildMessageFromJson(Dictionary<string, object> parsedJson)
        {
            // A missing or non-string "MessageType" gives null, which matches no branch, so the
            // method returns null.
            var messageType = parsedJson["MessageType"] as string;

            // Writes the message type to the Unity console at error level on every call.
            Debug.LogError(messageType);

            if (messageType == "JM_CreateWorldItem")
            {
                var message = new JM_CreateWorldItem();
                message.Items = new List<WorldItemCreateCommand>();

                // If "Items" is not a JSON array, the cast gives null and the foreach throws.
                var items = parsedJson["Items"] as List<object>;

                foreach (var item in items)
                {
                    var createCommand = new WorldItemCreateCommand();
                    var dic = item as Dictionary<string, object>;

                    // Incoming items must carry "Durability" or the indexer throws, even though
                    // BuildMessage leaves this field at its default on outgoing commands.
                    createCommand.Durability = Convert.ToInt32(dic["Durability"]);
                    createCommand.ItemId = Convert.ToString(dic["ItemId"]);
                    createCommand.GlobalItemId = Convert.ToInt32(dic["GlobalItemId"]);
                    createCommand.ItemAmount = Convert.ToInt32(dic["ItemAmount"]);

                    createCommand.PosX = Convert.ToSingle(dic["PosX"]);
                    createCommand.PosY = Convert.ToSingle(dic["PosY"]);
                    createCommand.PosZ = Convert.ToSingle(dic["PosZ"]);
                    createCommand.RotX = Convert.ToSingle(dic["RotX"]);
                    createCommand.RotY = Convert.ToSingle(dic["RotY"]);
                    createCommand.RotZ = Convert.ToSingle(dic["RotZ"]);

                    message.Items.Add(createCommand);
                }
                // On the receiving side CurrentFreeId is mandatory, although BuildMessage sets it
                // only when additionalData is supplied. A key present with a null value converts
                // to 0.
                message.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);

                return message;
            }

            if (messageType == "JM_RemoveWorldItem")
            {
                var message = new JM_RemoveWorldItem();
                message.ItemIds = new List<int>();

                // Each id is converted separately, so an array like [5, 7.0] gives 5 and 7.
                var itemIds = parsedJson["ItemIds"] as List<object>;

                foreach (var item in itemIds)
                {
                    message.ItemIds.Add(Convert.ToInt32(item));
                }
                return message;
            }

            if (messageType == "JM_CreateInteractiveItem")
            {
                var message = new JM_CreateInteractiveItem();
                message.Items = new List<InteractiveItemCreateCommand>();

                // Rebuilds the same fields BuildMessage writes for interactive items, with ItemId
                // kept as text.
                var items = parsedJson["Items"] as List<object>;

                foreach (var item in items)
                {
                    var createCommand = new InteractiveItemCreateCommand();
                    var dic = item as Dictionary<string, object>;
                    createCommand.ItemId = Convert.ToString(dic["ItemId"]);
                    createCommand.GlobalItemId = Convert.ToInt32(dic["GlobalItemId"]);

                    createCommand.PosX = Convert.ToSingle(dic["PosX"]);
                    createCommand.PosY = Convert.ToSingle(dic["PosY"]);
                    createCommand.PosZ = Convert.ToSingle(dic["PosZ"]);
                    createCommand.RotX = Convert.ToSingle(dic["RotX"]);
                    createCommand.RotY = Convert.ToSingle(dic["RotY"]);
                    createCommand.RotZ = Convert.ToSingle(dic["RotZ"]);

                    message.Items.Add(createCommand);
                }

                message.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);

                return message;
            }

            if (messageType == "JM_RemoveInteractiveItem")
            {
                var message = new JM_RemoveInteractiveItem();
                message.ItemIds = new List<int>();

                var itemIds = parsedJson["ItemIds"] as List<object>;

                foreach (var item in itemIds)
                {
                    message.ItemIds.Add(Convert.ToInt32(item));
                }
                return message;
            }

            if (messageType == "JM_CreateConstructions")
            {
                var message = new JM_CreateConstructions();
                message.Constructions = new List<ConstructionSquareCreateCommand>();

                // Each construction entry must include "StagesList" as an array, because it is
                // iterated without a null check.
                var items = parsedJson["Constructions"] as List<object>;

                foreach (var item in items)
                {
                    var dic = item as Dictionary<string, object>;
                    var createCommand = new ConstructionSquareCreateCommand();

                    // Grid coordinates are integers here, so a parsed double such as 4.0 becomes 4
                    // and 4.5 becomes 4 by round-half-to-even. Height stays a float.
                    createCommand.PosX = Convert.ToInt32(dic["PosX"]);
                    createCommand.PosZ = Convert.ToInt32(dic["PosZ"]);
                    createCommand.Height = Convert.ToSingle(dic["Height"]);
                    createCommand.FoundationItemId = Convert.ToString(dic["FoundationItemId"]);
                    createCommand.StagesList = new List<Dictionary<string, string>>();
                    // Each stage is flattened into a string-to-string map. Values are cast with
                    // "as string", so a non-string JSON value becomes null rather than its text.
                    // For example, {"Id": 2} yields a stage where "Id" maps to null.
                    var stagesList = dic["StagesList"] as List<object>;
                    foreach (var stageInfo in stagesList)
                    {
                        var parsedStage = stageInfo as Dictionary<string, object>;
                        var stage = new Dictionary<string, string>();
                        foreach (var stageEntry in parsedStage)
                        {
                            stage[stageEntry.Key] = stageEntry.Value as string;
                        }
                        createCommand.StagesList.Add(stage);
                    }

                    message.Constructions.Add(createCommand);
                }

                return message;
            }

            if (messageType == "JM_DestroyConstructions")
            {
                var message = new JM_DestroyConstructions();
                message.Constructions = new List<ConstructionSquareDestroyCommand>();
                // Only the PosX/PosZ pair is read for each destroyed square, mirroring what
                // BuildMessage sends.
                var items = parsedJson["Constructions"] as List<object>;

                foreach (var item in items)
                {
                    var dic = item as Dictionary<string, object>;
                    var destroyCommand = new ConstructionSquareDestroyCommand();
                    destroyCommand.PosX = Convert.ToInt32(dic["PosX"]);
                    destroyCommand.PosZ = Convert.ToInt32(dic["PosZ"]);

                    message.Constructions.Add(destroyCommand);
                }

                return message;
            }

            // The foundation fields sit at the top level of the JSON object, not inside a nested
            // list.
            if (messageType == "JM_CreateFoundation")
            {
                return new JM_CreateFoundation
                {
                    PosX = Convert.ToInt32(parsedJson["PosX"]),
                    PosZ = Convert.ToInt32(parsedJson["PosZ"]),
                    Height = Convert.ToSingle(parsedJson["Height"])
                };
            }

            if (messageType == "JM_CreateConstructionPart")
            {
                var message = new JM_CreateConstructionPart();
                message.ConstructionParts = new List<ConstructionPartChangeCommand>();
                var items = parsedJson["ConstructionParts"] as List<object>;

                foreach (var item in items)
                {
                    var dic = item as Dictionary<string, object>;
                    var constructionPartChangeCommand = new ConstructionPartChangeCommand();

                    constructionPartChangeCommand.PosX = Convert.ToInt32(dic["PosX"]);
                    constructionPartChangeCommand.PosZ = Convert.ToInt32(dic["PosZ"]);
                    // PartId stays an integer here; mapping it back to the ConstructionPart enum
                    // is left to whoever consumes the message.
                    constructionPartChangeCommand.PartId = Convert.ToInt32(dic["PartId"]);
                    constructionPartChangeCommand.Stage = Convert.ToInt32(dic["Stage"]);
                    constructionPartChangeCommand.ItemName = Convert.ToString(dic["ItemName"]);

                    message.ConstructionParts.Add(constructionPartChangeCommand);
                }

                return message;
            }

            // ItemName is not read for destroyed parts, so it keeps its default, matching the
            // outgoing side.
            if (messageType == "JM_DestroyConstructionPart")
            {
                var message = new JM_DestroyConstructionPart();
                message.ConstructionParts = new List<ConstructionPartChangeCommand>();
                var items = parsedJson["ConstructionParts"] as List<object>;

                foreach (var item in items)
                {
                    var dic = item as Dictionary<string, object>;
                    var constructionPartChangeCommand = new ConstructionPartChangeCommand();

                    constructionPartChangeCommand.PosX = Convert.ToInt32(dic["PosX"]);
                    constructionPartChangeCommand.PosZ = Convert.ToInt32(dic["PosZ"]);
                    constructionPartChangeCommand.PartId = Convert.ToInt32(dic["PartId"]);
                    constructionPartChangeCommand.Stage = Convert.ToInt32(dic["Stage"]);

                    message.ConstructionParts.Add(constructionPartChangeCommand);
                }

                return message;
            }

            if (messageType == "JM_CreateResourceSpawner")
            {
                var message = new JM_CreateResourceSpawner();
                message.Items = new List<ResourceSpawnerCreateCommand>();

                // The spawner fields are read in a different order from BuildMessage, but all of
                // the same keys are required.
                var items = parsedJson["Items"] as List<object>;

                foreach (var item in items)
                {
                    var createCommand = new ResourceSpawnerCreateCommand();
                    var dic = item as Dictionary<string, object>;
                    createCommand.PosX = Convert.ToSingle(dic["PosX"]);
                    createCommand.PosY = Convert.ToSingle(dic["PosY"]);
                    createCommand.PosZ = Convert.ToSingle(dic["PosZ"]);
                    createCommand.RotX = Convert.ToSingle(dic["RotX"]);
                    createCommand.RotY = Convert.ToSingle(dic["RotY"]);
                    createCommand.RotZ = Convert.ToSingle(dic["RotZ"]);
                    createCommand.PrefabName = Convert.ToString(dic["PrefabName"]);
                    createCommand.Amount = Convert.ToInt32(dic["Amount"]);
                    createCommand.GlobalItemId = Convert.ToInt32(dic["GlobalItemId"]);
                    createCommand.MaxMinedAmount = Convert.ToInt32(dic["MaxMinedAmount"]);
                    createCommand.MinMinedAmount = Convert.ToInt32(dic["MinMinedAmount"]);
                    createCommand.ResourceType = Convert.ToInt32(dic["ResourceType"]);
                    // Convert.ToBoolean accepts a JSON bool, the strings "True" or "False" in any
                    // case, or a number, where any non-zero value gives true.
                    createCommand.StepMining = Convert.ToBoolean(dic["StepMining"]);
                    createCommand.SelfDestroyWhenEmpty = Convert.ToBoolean(dic["SelfDestroyWhenEmpty"]);


                    message.Items.Add(createCommand);
                }

                message.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);

                return message;
            }

            if (messageType == "JM_RemoveResourceSpawner")
            {
                var message = new JM_RemoveResourceSpawner();
                message.ItemIds = new List<int>();

                var itemIds = parsedJson["ItemIds"] as List<object>;

                foreach (var item in itemIds)
                {
                    message.ItemIds.Add(Convert.ToInt32(item));
                }
                return message;
            }

            if (messageType == "JM_CreateAnimals")
            {
                // Rebuilds the full animal snapshot, including the pool's free id in
                // CurrentFreeId.
                var message = new JM_CreateAnimals();
                message.Animals = new List<AnimalCreateCommand>();

                var animals = parsedJson["Animals"] as List<object>;

                foreach (var animal in animals)
                {
                    var createCommand = new AnimalCreateCommand();
                    var dic = animal as Dictionary<string, object>;
                    createCommand.PosX = Convert.ToSingle(dic["PosX"]);
                    createCommand.PosY = Convert.ToSingle(dic["PosY"]);
                    createCommand.PosZ = Convert.ToSingle(dic["PosZ"]);
                    createCommand.RotX = Convert.ToSingle(dic["RotX"]);
                    createCommand.RotY = Convert.ToSingle(dic["RotY"]);
                    createCommand.RotZ = Convert.ToSingle(dic["RotZ"]);
                    createCommand.PrefabName = Convert.ToString(dic["PrefabName"]);
                    createCommand.GlobalAnimalId = Convert.ToInt32(dic["GlobalAnimalId"]);
                    // HabitatId is read as an integer to match the value BuildMessage took from
                    // the animal's habitat.
                    createCommand.HabitatId = Convert.ToInt32(dic["HabitatId"]);


                    message.Animals.Add(createCommand);
                }

                message.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);

                return message;
            }


            // Unrecognised message types fall through to null, as in BuildMessage.
            return null;
        }
    }
}
