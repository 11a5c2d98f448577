/*
 * Keeps the list of building grid squares and turns them into scene objects: foundations,
 * per-stage walls, ceilings, stairs and door or window extras. World positions are snapped down to
 * multiples of SquareSize to find a square's origin. Server messages drive creation and removal.
 * Each handler finds squares in ConstructionSquares and reaches their foundation controller
 * through SqToContrLink. Init must run first, since controllers receive the stored GameManager.
 * RefreshMapConstructions, hooked to each controller's OnDestroyAction, prunes squares whose
 * IsDestroyed is set from both collections.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Main construction depot and singleton.
    /// </summary>
    public class ConstructionManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Init and passed to every foundation controller's Init. It is also read for
        /// Player.PlayerBuilded, so Init must run before CreateFoundation or
        /// RebuildMapConstructions.
        /// </summary>
        private GameManager _gameManager;

        /// <summary>
        /// Loaded on the first CreateFoundation call and reused after that. RebuildMapConstructions
        /// loads its foundation prefabs separately and does not touch this field.
        /// </summary>
        private GameObject _foundationPrefab; //special and pre-defined

        /// <summary>
        /// Grid step for all snapping here. Because it is public and static, changing it moves
        /// every square origin computed afterwards, including in the static GetConstrItemPos.
        /// </summary>
        public static float SquareSize = 4f; //double from default unity floor square size, (bigger one - cheaper)

        /// <summary>
        /// Intern list for construction squares retreived from any source (server)
        /// </summary>
        public List<ConstructionSquare> ConstructionSquares = new List<ConstructionSquare>();

        /// <summary>
        /// Maps each square object to the controller on its instantiated foundation. The part add
        /// and destroy methods index it directly, so they require an entry for the square they are
        /// given.
        /// </summary>
        public Dictionary<ConstructionSquare, ConstructionFoundationController> SqToContrLink = 
            new Dictionary<ConstructionSquare, ConstructionFoundationController>();

        /// <summary>
        /// Prefab cache keyed by item name rather than prefab path. RebuildMapConstructions and
        /// AddConstructionPart fill it on first use, so each part prefab is loaded from Resources
        /// once.
        /// </summary>
        public Dictionary<string, GameObject> ConstructionPrefabsDict =
            new Dictionary<string, GameObject>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Returns the world point where the item would sit: the sample's grid square origin plus
        /// whichever of the item's PositionsInBuildSquare offsets lies nearest the sample. Example
        /// with SquareSize 4: sample (5.3, 0, 2.1) snaps to origin (4, 0), giving relative (1.3, 0,
        /// 2.1). Of offsets (0,0,0) and (2,0,2), the second is nearer (0.71 vs 2.47), so the result
        /// is (6, 0, 2).
        /// </summary>
        public static Vector3 GetConstrItemPos(ConstructionItem item, Vector3 samplePos) 
        {
            float sqPosX = Mathf.Floor(samplePos.x);
            if (sqPosX >= 0)
            {
                // For non-negative values, 5 % 4 = 1, so 5 snaps down to 4.
                sqPosX = sqPosX - (sqPosX % SquareSize);
            }
            else
            {
                // C# % keeps the dividend's sign, so negatives need their own branch: -1.2 floors
                // to -2, -2 % 4 = -2, so the origin is -2 - (4 - 2) % 4 = -4, and -4 stays -4.
                sqPosX = sqPosX - (SquareSize-Mathf.Abs(sqPosX % SquareSize)) % SquareSize;
            }

            float sqPosZ = Mathf.Floor(samplePos.z);
            if (sqPosZ >= 0)
            {
                sqPosZ = sqPosZ - (sqPosZ % SquareSize);
            }
            else
            {
                sqPosZ = sqPosZ - (SquareSize - Mathf.Abs(sqPosZ % SquareSize)) % SquareSize;
            }

            // Height is kept as is, so the distance test below also counts the vertical gap
            // between samplePos.y and each offset's y.
            Vector3 relativePos = new Vector3(samplePos.x - sqPosX, samplePos.y, samplePos.z - sqPosZ);

            // An item without build offsets yields Vector3.zero, the world origin, rather than a
            // point near the sample.
            if (item.PositionsInBuildSquare == null || item.PositionsInBuildSquare.Count==0)
            {
                return Vector3.zero;
            }

            Vector3 bestRelativePos = item.PositionsInBuildSquare[0];
            float bestDistance = (relativePos - bestRelativePos).magnitude;
            // Strict less-than keeps the earliest offset when distances tie.
            foreach (Vector3 pos in item.PositionsInBuildSquare)
            {
                float distance = (relativePos - pos).magnitude;
                if (distance<bestDistance)
                {
                    bestDistance = distance;
                    bestRelativePos = pos;
                }
            }
            // Only x and z come from the chosen offset; y is the sample's own height.
            return new Vector3(sqPosX+bestRelativePos.x, samplePos.y, sqPosZ+bestRelativePos.z);
        }

        /// <summary>
        /// Reports whether any recorded square has the same snapped origin as samplePos. Height is
        /// ignored, so a square at any Height counts as occupying that column.
        /// </summary>
        public bool IsPlaceBusy(Vector3 samplePos)
        {
            float sqPosX = Mathf.Floor(samplePos.x);
            // Adding SquareSize before the second modulo folds negative remainders into the range
            // 0 to 3, so one formula handles both signs and agrees with GetConstrItemPos. For -2:
            // -2 % 4 = -2, plus 4 is 2, and 2 % 4 = 2, giving an origin of -4. For 5: (1 + 4) % 4
            // = 1, giving an origin of 4.
            sqPosX = sqPosX - (sqPosX % SquareSize + SquareSize) % SquareSize;
            float sqPosZ = Mathf.Floor(samplePos.z);
            sqPosZ = sqPosZ - (sqPosZ % SquareSize + SquareSize) % SquareSize;
            
            // With SquareSize 4 the origin is already a whole number, so the cast is exact;
            // squares are stored and compared by integer position.
            int intSqPosX = (int)sqPosX;
            int intSqPosZ = (int)sqPosZ;

            // Linear scan that stops at the first match.
            foreach (ConstructionSquare square in ConstructionSquares)
            {
                if (square.PosX==intSqPosX && square.PosZ==intSqPosZ)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Snaps pos the same way as IsPlaceBusy, records a new square at that origin with pos.y as
        /// its height, and returns it.
        /// </summary>
        public ConstructionSquare PlaceFoundation(Vector3 pos)
        {
            float sqPosX = Mathf.Floor(pos.x);
            sqPosX = sqPosX - (sqPosX%SquareSize + SquareSize)%SquareSize;
            float sqPosZ = Mathf.Floor(pos.z);
            sqPosZ = sqPosZ - (sqPosZ%SquareSize + SquareSize)%SquareSize;
            int intSqPosX = (int) sqPosX;
            int intSqPosZ = (int) sqPosZ;

            ConstructionSquare sq = new ConstructionSquare();
            sq.SetPosition(intSqPosX,intSqPosZ);
            sq.Height = pos.y;
            // Only the data record is added. No GameObject or SqToContrLink entry is created here,
            // and an existing square at the same origin is not checked for.
            ConstructionSquares.Add(sq);

            return sq;
        }

        /// <summary>
        /// Builds a foundation from a server message. It records the square with an empty stage
        /// list, instantiates the foundation prefab and registers its controller. The message
        /// coordinates are used as given, with no snapping.
        /// </summary>
        public void CreateFoundation(JM_CreateFoundation message)
        {
            if (message == null) return;

            // The foundation type is fixed to WoodFoundation here. Its ConstructionPrefab path and
            // first build offset decide what is spawned and where.
            WoodFoundation foundationItem = new WoodFoundation();
            if (_foundationPrefab==null)
            {
                string prefabName = foundationItem.ConstructionPrefab;
                _foundationPrefab = Resources.Load<GameObject>(prefabName);
            }

            ConstructionSquare square = new ConstructionSquare();
            square.SetPosition(message.PosX,message.PosZ);
            square.Height = message.Height;
            // Starts with no stages, unlike RebuildMapConstructions, which takes the stage list
            // from the message.
            square.StagesList = new List<Dictionary<string, string>>();
            ConstructionSquares.Add(square);

            GameObject newFoundationObject = Instantiate( _foundationPrefab, Vector3.zero, Quaternion.identity);
            SqToContrLink[square] = newFoundationObject.GetComponent<ConstructionFoundationController>();
            // Init runs before the destroy hook is attached. The hook lets RefreshMapConstructions
            // prune this square when the controller raises OnDestroyAction.
            SqToContrLink[square].Init(square, _gameManager, foundationItem);
            SqToContrLink[square].OnDestroyAction += RefreshMapConstructions;

            // Placed at the square origin plus the item's first build offset, at the message
            // height, so PositionsInBuildSquare must hold at least one entry.
            Vector3 posBase = new Vector3(square.PosX+foundationItem.PositionsInBuildSquare[0].x, square.Height, square.PosZ + foundationItem.PositionsInBuildSquare[0].z);
            newFoundationObject.transform.localPosition = posBase;
        }

        /// <summary>
        /// Creation of building parts/stages on client
        /// </summary>
        /// <param name="incomingInfo">Optional, for clients</param>
        public void RebuildMapConstructions(JM_CreateConstructions incomingInfo = null)
        {
            // With a message, the local list is replaced by the server's squares before spawning.
            // Without one, the squares already in ConstructionSquares are spawned.
            if (incomingInfo != null)
            {
                //client, renew constructions
                ConstructionSquares = new List<ConstructionSquare>();
                foreach (ConstructionSquareCreateCommand command in incomingInfo.Constructions)
                {
                    ConstructionSquare square = new ConstructionSquare();
                    square.SetPosition(command.PosX, command.PosZ);
                    square.Height = command.Height;
                    square.FoundationItemId = command.FoundationItemId;
                    square.StagesList = command.StagesList;
                    ConstructionSquares.Add(square);
                }

            }

            // A null list is reset to empty and nothing is spawned.
            if (ConstructionSquares==null)
            {
                ConstructionSquares = new List<ConstructionSquare>();
                return;
            }

            // Each square gets a fresh foundation object and controller, and any previous
            // SqToContrLink entry for the same square object is overwritten.
            foreach (ConstructionSquare sq in ConstructionSquares)
            {
                //search for prefabs in local depot, load otherwise
                ConstructionItem foundationItem = FactoryManager.ItemBaseFactory.GetItem(sq.FoundationItemId) as ConstructionItem;
                // Foundation prefabs are looked up by FoundationItemId through ItemBaseFactory and
                // loaded again for each square, not cached in ConstructionPrefabsDict.
                string prefabName = foundationItem.ConstructionPrefab;
                GameObject prefabFoundation = Resources.Load<GameObject>(prefabName);
                //Instantiate prefab
                GameObject sqObject = Instantiate(prefabFoundation, Vector3.zero, Quaternion.identity);
                SqToContrLink[sq] = sqObject.GetComponent<ConstructionFoundationController>();
                SqToContrLink[sq].Init(sq, _gameManager, foundationItem);
                SqToContrLink[sq].OnDestroyAction += RefreshMapConstructions;

                Vector3 posBase = new Vector3(sq.PosX + foundationItem.PositionsInBuildSquare[0].x, sq.Height, sq.PosZ + foundationItem.PositionsInBuildSquare[0].z);
                sqObject.transform.localPosition = posBase;

                // Index into the controller's StagesControllers, advanced once per entry in
                // StagesList.
                int currentStageId = 0;

                // Each stage dictionary is read with all six part keys, so every key must be
                // present, with an empty string meaning no part. Otherwise the indexer throws
                // KeyNotFoundException.
                foreach (Dictionary<string, string> dictOneStage in sq.StagesList)
                {
                    // Adds stage controllers on demand so stage N exists before its parts are
                    // placed; stages the controller already has are reused.
                    if (SqToContrLink[sq].StagesControllers.Count <= currentStageId)
                    {
                        SqToContrLink[sq].AddStage();
                    }

                    // Each part block below follows one pattern: look up the ConstructionItem by
                    // name, and load its prefab into the cache on first use. Then spawn it, store
                    // it on the stage, copy its slot collider's position and rotation, bind the
                    // marker and attach any door or window extra.
                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Lwall]))
                    {
                        string itemNameL = dictOneStage[ConstructionSquare.Lwall];
                        ConstructionItem itemL = FactoryManager.ItemHolderFactory.GetItem(itemNameL).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameL))
                        {
                            ConstructionPrefabsDict[itemNameL] = Resources.Load<GameObject>(itemL.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameL], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].LWall = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].LWallCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].LWallCollider.transform.localRotation;

                        // The marker links the spawned part back to this stage controller. It is
                        // also where AddAdditionalItem finds its door or window placer.
                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemL.AdditionalItemPrefab);
                    }

                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Rwall]))
                    {
                        string itemNameR = dictOneStage[ConstructionSquare.Rwall];
                        ConstructionItem itemR = FactoryManager.ItemHolderFactory.GetItem(itemNameR).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameR))
                        {
                            ConstructionPrefabsDict[itemNameR] = Resources.Load<GameObject>(itemR.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameR], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].RWall = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].RWallCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].RWallCollider.transform.localRotation;

                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemR.AdditionalItemPrefab);
                    }

                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Uwall]))
                    {
                        string itemNameU = dictOneStage[ConstructionSquare.Uwall];
                        ConstructionItem itemU = FactoryManager.ItemHolderFactory.GetItem(itemNameU).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameU))
                        {
                            ConstructionPrefabsDict[itemNameU] = Resources.Load<GameObject>(itemU.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameU], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].UWall = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].UWallCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].UWallCollider.transform.localRotation;

                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemU.AdditionalItemPrefab);
                    }

                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Dwall]))
                    {
                        string itemNameD = dictOneStage[ConstructionSquare.Dwall];
                        ConstructionItem itemD = FactoryManager.ItemHolderFactory.GetItem(itemNameD).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameD))
                        {
                            ConstructionPrefabsDict[itemNameD] = Resources.Load<GameObject>(itemD.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameD], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].DWall = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].DWallCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].DWallCollider.transform.localRotation;

                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemD.AdditionalItemPrefab);
                    }

                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Ceil]))
                    {
                        string itemNameCeil = dictOneStage[ConstructionSquare.Ceil];
                        ConstructionItem itemCeil = FactoryManager.ItemHolderFactory.GetItem(itemNameCeil).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameCeil))
                        {
                            ConstructionPrefabsDict[itemNameCeil] = Resources.Load<GameObject>(itemCeil.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameCeil], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].Ceiling = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].CeilingCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].CeilingCollider.transform.localRotation;

                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemCeil.AdditionalItemPrefab);
                    }

                    if (!string.IsNullOrEmpty(dictOneStage[ConstructionSquare.Stairs]))
                    {
                        string itemNameStairs = dictOneStage[ConstructionSquare.Stairs];
                        ConstructionItem itemStairs = FactoryManager.ItemHolderFactory.GetItem(itemNameStairs).Item as ConstructionItem;
                        if (!ConstructionPrefabsDict.ContainsKey(itemNameStairs))
                        {
                            ConstructionPrefabsDict[itemNameStairs] = Resources.Load<GameObject>(itemStairs.ConstructionPrefab);
                        }
                        sqObject = Instantiate(ConstructionPrefabsDict[itemNameStairs], Vector3.zero, Quaternion.identity);
                        SqToContrLink[sq].StagesControllers[currentStageId].Stairs = sqObject;
                        sqObject.transform.position = SqToContrLink[sq].StagesControllers[currentStageId].StairsCollider.transform.position;
                        sqObject.transform.localRotation = SqToContrLink[sq].StagesControllers[currentStageId].StairsCollider.transform.localRotation;

                        ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                        marker.Init(SqToContrLink[sq].StagesControllers[currentStageId]);
                        AddAdditionalItem(marker, itemStairs.AdditionalItemPrefab);
                    }

                    // Runs once per stage after all six parts are placed, so collider and
                    // top-stage state reflect the finished stage.
                    SqToContrLink[sq].StagesControllers[currentStageId].UpdateColliders();
                    SqToContrLink[sq].StagesControllers[currentStageId].CheckMaxStage();

                    currentStageId++;

                    // PlayerBuilded only grows. A square rebuilt with 3 stages raises it to at
                    // least 3, and later squares with fewer stages leave it unchanged.
                    if (currentStageId > _gameManager.Player.PlayerBuilded)
                        _gameManager.Player.PlayerBuilded = currentStageId;
                }

            }
        }

        /// <summary>
        /// Applies each server command in order. GetSquare returns null for an unknown origin, and
        /// SqToContrLink then throws on the null key, so every command must name a recorded square.
        /// </summary>
        public void AddConstructionPart(JM_CreateConstructionPart message)
        {
            foreach (ConstructionPartChangeCommand command in message.ConstructionParts)
            {
                ConstructionSquare sq = GetSquare(command.PosX, command.PosZ);
                // PartId is cast straight to ConstructionPartType, so its numbering must match
                // that enum.
                AddConstructionPart(sq,command.Stage, command.ItemName, (ConstructionPartType)command.PartId);            
            }
        }

        /// <summary>
        /// Spawns one part on an existing stage at its slot collider and hands it to the stage
        /// controller.
        /// </summary>
        public void AddConstructionPart(ConstructionSquare constSquare, int stageId, string itemName, ConstructionPartType partType)
        {
            //search for prefabs in local depot, load otherwise
            ConstructionItem itemConstr = FactoryManager.ItemHolderFactory.GetItem(itemName).Item as ConstructionItem;
            // The prefab is cached even when partType matches no case below and nothing gets
            // spawned.
            if (!ConstructionPrefabsDict.ContainsKey(itemName))
            {
                ConstructionPrefabsDict[itemName] = Resources.Load<GameObject>(itemConstr.ConstructionPrefab);
            }

            GameObject targetObject = null;
            // stageId must already exist in the controller's StagesControllers; this path does not
            // add stages as RebuildMapConstructions does.
            ConstructionStageController controller = SqToContrLink[constSquare].StagesControllers[stageId];
            switch (partType)
            {
                case ConstructionPartType.Ceiling:
                    targetObject = controller.CeilingCollider.gameObject;
                    break;
                case ConstructionPartType.DWall:
                    targetObject = controller.DWallCollider.gameObject;
                    break;
                case ConstructionPartType.UWall:
                    targetObject = controller.UWallCollider.gameObject;
                    break;
                case ConstructionPartType.RWall:
                    targetObject = controller.RWallCollider.gameObject;
                    break;
                case ConstructionPartType.LWall:
                    targetObject = controller.LWallCollider.gameObject;
                    break;
                case ConstructionPartType.Stairs:
                    targetObject = controller.StairsCollider.gameObject;
                    break;
            }
            // A part type without a case leaves targetObject null, and nothing more happens.
            if (targetObject!=null)
            {
                GameObject sqObject = Instantiate(ConstructionPrefabsDict[itemName], targetObject.transform.position, Quaternion.identity);
   
                ConstructionPartMarker marker = sqObject.GetComponent<ConstructionPartMarker>();
                BoxCollider targCollider = targetObject.GetComponent<BoxCollider>();

                //add additional items (door, window)
                AddAdditionalItem(marker, itemConstr.AdditionalItemPrefab);

                // Registration goes through SetConstructionPart with the slot's BoxCollider. The
                // rebuild path instead assigns the stage's part field directly and calls
                // marker.Init itself.
                controller.SetConstructionPart(sqObject, targCollider, true);

                // Position and rotation are set again after SetConstructionPart, so the part ends
                // up aligned with its slot whatever that call did to its transform.
                sqObject.transform.position = targetObject.transform.position;
                sqObject.transform.localRotation = targetObject.transform.localRotation;
            }
        }

        /// <summary>
        /// Mirrors the message form of AddConstructionPart: each command must name a recorded
        /// square and a PartId valid for ConstructionPartType.
        /// </summary>
        public void DestroyConstructionPart(JM_DestroyConstructionPart message)
        {
            foreach (ConstructionPartChangeCommand command in message.ConstructionParts)
            {
                ConstructionSquare sq = GetSquare(command.PosX, command.PosZ);
                DestroyConstructionPart(sq, command.Stage, (ConstructionPartType)command.PartId);            
            }
        }

        public void DestroyConstructionPart(ConstructionSquare constSquare, int stageId, ConstructionPartType partType)
        {
            // Removal of the part is left to the stage controller's ClearPart; this method only
            // locates the stage.
            ConstructionStageController controller = SqToContrLink[constSquare].StagesControllers[stageId];
            controller.ClearPart(partType);
        }

        /// <summary>
        /// Acts only when a message is given; a call with null does nothing.
        /// </summary>
        public void DestroyMapConstructions(JM_DestroyConstructions incomingInfo = null)
        {
            if (incomingInfo!=null)
            {
                //client
                foreach (ConstructionSquareDestroyCommand command in incomingInfo.Constructions)
                {
                    // Every square with matching x and z is cleared, not just the first. Squares
                    // are not removed from ConstructionSquares in this loop, which keeps the
                    // foreach valid; RefreshMapConstructions removes squares flagged IsDestroyed.
                    foreach (ConstructionSquare square in this.ConstructionSquares)
                    {
                        if (square.PosX==command.PosX && square.PosZ==command.PosZ)
                        {
                            // The controller is cleared before the square data, and the square
                            // must have a SqToContrLink entry.
                            SqToContrLink[square].Clear();
                            square.ClearDestroy();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Attaches the item's extra prefab under the marker's door or window placer. A door placer
        /// wins when both exist, and an empty prefabName adds nothing.
        /// </summary>
        private void AddAdditionalItem(ConstructionPartMarker constPartMark, string prefabName)
        {
            if (constPartMark.DoorPlacer!=null && !string.IsNullOrEmpty(prefabName))
            {
                // Loaded from Resources on each call rather than cached.
                GameObject additionObjectPrefab = Resources.Load<GameObject>(prefabName);
                GameObject additionObject = Instantiate( additionObjectPrefab, Vector3.zero, Quaternion.identity);
                // Parenting the extra, then zeroing its local position and rotation, makes it sit
                // exactly on the placer and move with it.
                additionObject.transform.parent = constPartMark.DoorPlacer.transform;
                additionObject.transform.localPosition=Vector3.zero;
                additionObject.transform.localRotation=Quaternion.identity;
            }
            else if (constPartMark.WindowPlacer!=null && !string.IsNullOrEmpty(prefabName))
            {
                GameObject additionObjectPrefab = Resources.Load<GameObject>(prefabName);
                GameObject additionObject = Instantiate( additionObjectPrefab, Vector3.zero, Quaternion.identity);
                additionObject.transform.parent = constPartMark.WindowPlacer.transform;
                additionObject.transform.localPosition=Vector3.zero;
                additionObject.transform.localRotation=Quaternion.identity;
            }
        }

        /// <summary>
        /// Removing destroyed construction squares from the list and their controllers from
        /// SqToContrLink
        /// </summary>
        public void RefreshMapConstructions()
        {
            // Squares are collected first and removed in a second pass, because removing from
            // ConstructionSquares inside its own foreach would throw InvalidOperationException.
            List<ConstructionSquare> toRemove = new List<ConstructionSquare>();
            foreach (ConstructionSquare square in ConstructionSquares)
            {
                if (square.IsDestroyed)
                {
                    toRemove.Add(square);
                }
            }

            foreach (ConstructionSquare square in toRemove)
            {
                ConstructionSquares.Remove(square);
                // Dropping the map entry as well keeps both collections in step.
                SqToContrLink.Remove(square);
            }
        }

        /// <summary>
        /// Linear search that returns the first square with that exact origin, or null when none
        /// matches. The coordinates must already be snapped.
        /// </summary>
        public ConstructionSquare GetSquare(int posX, int posZ)
        {
            foreach (ConstructionSquare sq in ConstructionSquares)
            {
                if (sq.PosX==posX && sq.PosZ==posZ)
                {
                    return sq;
                }
            }

            return null; 
        }
    }
}
