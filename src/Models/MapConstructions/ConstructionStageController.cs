/*
 * One floor of a foundation with six slots: up, down, left and right walls, ceiling and stairs.
 * Each slot pairs a placement BoxCollider with the GameObject of the piece placed there.
 * SetConstructionPart fills the slot chosen by the collider passed in and raises
 * OnPartCreatedAction, and PartWasDestroyed empties a slot and raises OnPartDestroyedAction;
 * passing incoming as true suppresses either event. The foundation subscribes to both events
 * before Init. A placement on the topmost floor makes the foundation add the next floor.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionStageController : MonoBehaviour
    {
        #region Public Fields

        /// <summary>
        /// Placement targets. The reference passed to SetConstructionPart or CanPlace is compared
        /// against these to pick a slot.
        /// </summary>
        public BoxCollider UWallCollider;
        public BoxCollider DWallCollider;
        public BoxCollider LWallCollider;
        public BoxCollider RWallCollider;
        public BoxCollider CeilingCollider;
        public BoxCollider StairsCollider;

        /// <summary>
        /// Placed pieces, null while a slot is empty; every collider toggle below checks these.
        /// </summary>
        public GameObject UWall;
        public GameObject DWall;
        public GameObject LWall;
        public GameObject RWall;
        public GameObject Ceiling;
        public GameObject Stairs;
        /// <summary>
        /// Index of this floor in the foundation's list, taken from CurrentMaxStage when AddStage
        /// creates it.
        /// </summary>
        public int StageId;
        public System.Action<ConstrPartChangedMessage> OnPartDestroyedAction;
        public System.Action<ConstrPartChangedMessage> OnPartCreatedAction;

        private ConstructionSquare _parentSquare;
        /// <summary>
        /// Last mode passed to UpdateConstructionMode. A slot emptied by PartWasDestroyed gets its
        /// collider back in this state.
        /// </summary>
        private bool _constructionMode;

        #endregion Public Fields

        #region Public Properties

        /// <summary>
        /// Used by CheckMaxStage to add floors and by pieces to reach the GameManager.
        /// </summary>
        public ConstructionFoundationController ParentFoundation { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Called by the foundation's AddStage after it has subscribed to both events.
        /// </summary>
        public void Init(ConstructionSquare parentSquare, int stageId, ConstructionFoundationController parentFoundation)
        {
            _parentSquare = parentSquare;
            ParentFoundation = parentFoundation;
            StageId = stageId;
        }

        /// <summary>
        /// The piece must carry a ConstructionPartMarker, which is read first for the item id. Each
        /// branch disables the matched collider, stores the piece, reports it unless incoming is
        /// set, and checks whether a new floor is needed. A collider from another stage matches no
        /// branch, yet the marker is still linked to this stage.
        /// </summary>
        public void SetConstructionPart(GameObject part, BoxCollider colliderToReplace, bool incoming = false)
        {
            var itemId = part.GetComponent<ConstructionPartMarker>().ConstructionItemId;

            if (colliderToReplace == UWallCollider)
            {
                UWallCollider.enabled = false;
                UWall = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.UWall,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            if (colliderToReplace == DWallCollider)
            {
                DWallCollider.enabled = false;
                DWall = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.DWall,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            if (colliderToReplace == LWallCollider)
            {
                LWallCollider.enabled = false;
                LWall = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.LWall,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            if (colliderToReplace == RWallCollider)
            {
                RWallCollider.enabled = false;
                RWall = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.RWall,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            if (colliderToReplace == CeilingCollider)
            {
                CeilingCollider.enabled = false;
                Ceiling = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.Ceiling,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            if (colliderToReplace == StairsCollider)
            {
                StairsCollider.enabled = false;
                Stairs = part;
                if (OnPartCreatedAction != null && !incoming)
                {
                    OnPartCreatedAction(
                        new ConstrPartChangedMessage()
                        {
                            ConstructionPart = ConstructionPartType.Stairs,
                            StageId = StageId,
                            ItemName = itemId
                        });
                }
                CheckMaxStage();
            }

            // Linking the marker last lets its later hits and SelfDestroy report back to this
            // stage.
            part.GetComponent<ConstructionPartMarker>().Init(this);
        }

        /// <summary>
        /// Adds a floor only when this stage is the topmost and holds at least one piece. With
        /// floors 0 and 1, a wall placed on floor 1 adds floor 2, while a wall on floor 0 adds
        /// nothing. Later placements on the same floor add nothing either, because by then it is no
        /// longer the topmost.
        /// </summary>
        public void CheckMaxStage()
        {
            if (UWall == null && DWall == null && LWall == null && RWall == null && Ceiling == null && Stairs == null)
                return;
            if (ParentFoundation.CurrentMaxStage == StageId)
            {
                ParentFoundation.AddStage();
            }
        }

        /// <summary>
        /// Only empty slots are toggled; occupied slots keep the collider that SetConstructionPart
        /// disabled.
        /// </summary>
        public void UpdateConstructionMode(bool enableColliders)
        {
            _constructionMode = enableColliders;
            if (UWall == null)
            {
                UWallCollider.enabled = enableColliders;
            }
            if (DWall == null)
            {
                DWallCollider.enabled = enableColliders;
            }
            if (LWall == null)
            {
                LWallCollider.enabled = enableColliders;
            }
            if (RWall == null)
            {
                RWallCollider.enabled = enableColliders;
            }
            if (Ceiling == null)
            {
                CeilingCollider.enabled = enableColliders;
            }
            if (Stairs == null)
            {
                StairsCollider.enabled = enableColliders;
            }
        }

        /// <summary>
        /// True only for one of this stage's own colliders that is currently enabled; any other
        /// collider gives false.
        /// </summary>
        public bool CanPlace(BoxCollider colliderToPlace)
        {
            if (colliderToPlace == UWallCollider && UWallCollider.enabled)
                return true;
            if (colliderToPlace == DWallCollider && DWallCollider.enabled)
                return true;
            if (colliderToPlace == LWallCollider && LWallCollider.enabled)
                return true;
            if (colliderToPlace == RWallCollider && RWallCollider.enabled)
                return true;
            if (colliderToPlace == CeilingCollider && CeilingCollider.enabled)
                return true;
            if (colliderToPlace == StairsCollider && StairsCollider.enabled)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike UpdateConstructionMode, this enables every empty slot whatever the construction
        /// mode is.
        /// </summary>
        public void UpdateColliders()
        {
            UWallCollider.enabled = UWall == null;
            DWallCollider.enabled = DWall == null;
            LWallCollider.enabled = LWall == null;
            RWallCollider.enabled = RWall == null;
            CeilingCollider.enabled = Ceiling == null;
            StairsCollider.enabled = Stairs == null;
        }

        /// <summary>
        /// Finds the slot holding this piece by GameObject; at most one slot is cleared, and a
        /// piece held by no slot changes nothing. The piece itself is not destroyed here, and
        /// destroy messages carry no ItemName.
        /// </summary>
        public void PartWasDestroyed(ConstructionPartMarker part, bool incoming = false)
        {
            if (UWall == part.gameObject)
            {
                UWall = null;
                UWallCollider.enabled = _constructionMode;

                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.UWall,
                        StageId = StageId
                    });
                }
            }
            else if (DWall == part.gameObject)
            {
                DWall = null;
                DWallCollider.enabled = _constructionMode;

                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.DWall,
                        StageId = StageId
                    });
                }
            }
            else if (LWall == part.gameObject)
            {
                LWall = null;
                LWallCollider.enabled = _constructionMode;

                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.LWall,
                        StageId = StageId
                    });
                }
            }
            else if (RWall == part.gameObject)
            {
                RWall = null;
                RWallCollider.enabled = _constructionMode;


                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.RWall,
                        StageId = StageId
                    });
                }
            }
            else if (Ceiling == part.gameObject)
            {
                Ceiling = null;
                CeilingCollider.enabled = _constructionMode;


                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.Ceiling,
                        StageId = StageId
                    });
                }
            }
            else if (Stairs == part.gameObject)
            {
                Stairs = null;
                StairsCollider.enabled = _constructionMode;


                if (OnPartDestroyedAction != null && !incoming)
                {
                    OnPartDestroyedAction(
                    new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.Stairs,
                        StageId = StageId
                    });
                }
            }
        }

        /// <summary>
        /// Each occupied slot is emptied first, which raises a destroy event because incoming stays
        /// false. The piece's SelfDestroy then refunds and removes it, and its own PartWasDestroyed
        /// call finds no matching slot. Last, the stage drops its square reference and destroys its
        /// own GameObject.
        /// </summary>
        public void FoundationDestroyed()
        {
            if (UWall != null)
            {
                var cpm = UWall.GetComponent<ConstructionPartMarker>();

                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            if (DWall != null)
            {
                var cpm = DWall.GetComponent<ConstructionPartMarker>();

                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            if (LWall != null)
            {
                var cpm = LWall.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            if (RWall != null)
            {
                var cpm = RWall.GetComponent<ConstructionPartMarker>();

                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            if (Ceiling != null)
            {
                var cpm = Ceiling.GetComponent<ConstructionPartMarker>();

                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            if (Stairs != null)
            {
                var cpm = Stairs.GetComponent<ConstructionPartMarker>();

                PartWasDestroyed(cpm);
                cpm.SelfDestroy();
            }

            _parentSquare = null;
            Destroy(gameObject);
        }

        private void DestroyChildObject(GameObject go)
        {
            Destroy(go);
        }

        /// <summary>
        /// Destroys the six collider components and any placed pieces without events, refunds or
        /// slot updates. Unity's boolean test skips those already null or destroyed.
        /// </summary>
        public void Clear()
        {
            if (UWallCollider)
            {
                Destroy(UWallCollider);
            }

            if (DWallCollider)
            {
                Destroy(DWallCollider);
            }

            if (LWallCollider)
            {
                Destroy(LWallCollider);
            }

            if (RWallCollider)
            {
                Destroy(RWallCollider);
            }

            if (CeilingCollider)
            {
                Destroy(CeilingCollider);
            }

            if (StairsCollider)
            {
                Destroy(StairsCollider);
            }

            if (UWall)
            {
                Destroy(UWall);
            }

            if (DWall)
            {
                Destroy(DWall);
            }

            if (LWall)
            {
                Destroy(LWall);
            }

            if (RWall)
            {
                Destroy(RWall);
            }

            if (Ceiling)
            {
                Destroy(Ceiling);
            }

            if (Stairs)
            {
                Destroy(Stairs);
            }
        }

        /// <summary>
        /// Removes one piece by slot type with incoming set. The slot empties without an event, the
        /// piece goes without a refund, and the colliders are reapplied for the current mode. An
        /// empty slot does nothing.
        /// </summary>
        public void ClearPart(ConstructionPartType partType)
        {
            GameObject part = null;
            if (partType == ConstructionPartType.UWall && UWall)
            {
                part = UWall;
            }
            if (partType == ConstructionPartType.DWall && DWall)
            {
                part = DWall;
            }
            if (partType == ConstructionPartType.LWall && LWall)
            {
                part = LWall;
            }
            if (partType == ConstructionPartType.RWall && RWall)
            {
                part = RWall;
            }
            if (partType == ConstructionPartType.Ceiling && Ceiling)
            {
                part = Ceiling;
            }
            if (partType == ConstructionPartType.Stairs && Stairs)
            {
                part = Stairs;
            }
            if (part)
            {
                var cpm = part.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(cpm, true);
                cpm.Clear();
                UpdateConstructionMode(_constructionMode);
            }
        }
        #endregion Public Methods
    }
}
