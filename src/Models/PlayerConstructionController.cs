/*
 * Places the construction item held in the active quickslot into the world, and keeps a preview
 * template and construction mode in step with where the player is looking. Both placement and
 * preview cast a ray up to 12 units from the centre of the main camera's view. A hit on a slot
 * whose type matches the item snaps a new part into that slot through the slot's parent
 * ConstructionStageController. A foundation item can instead be dropped at the hit point onto a
 * square from the ConstructionManager. Initialize must run before any other call, and UpdateState
 * moves the template first, then toggles construction mode on every registered foundation
 * controller.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class PlayerConstructionController : MonoBehaviour
    {
        /// <summary>
        /// Source of everything this controller reads and changes: the quickslot and inventory
        /// panels, the preview template, the hand contact point and the game manager; null until
        /// Initialize is called.
        /// </summary>
        private PlayerViewController _pvc;
        /// <summary>
        /// Tracks whether a template exists; CheckConstructionModeUpdate notifies foundations only
        /// when this value changes, so setting it directly means that notification is skipped.
        /// </summary>
        public bool IsConstructionMode { get; set; }

        public void Initialize(PlayerViewController pvc)
        {
            _pvc = pvc;
        }

        /// <summary>
        /// Returns true when one unit of the item was used and a part or foundation was spawned. It
        /// returns false when the active item is not a ConstructionItem, when the ray finds nothing
        /// within 12 units, or when neither the slot path nor the foundation path accepts the hit.
        /// </summary>
        public bool PlaceConstructionObject()
        {
            // Everything below relies on this check for its repeated casts to ConstructionItem.
            if (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item is ConstructionItem)
            {
                // The hand contact point is switched off here and switched back on before each of
                // the three returns.
                _pvc.HandWeaponContactPoint.gameObject.SetActive(false);
                // Viewport point (0.5, 0.5) is the middle of the main camera's view.
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 12))
                {
                    ConstructionObjectPlaceController constrObjPlaceController =
                        hit.collider.GetComponent<ConstructionObjectPlaceController>();
                    // The snap path needs a place controller on the hit collider and an exact
                    // match between the item's construction type and the slot's type; any other
                    // hit falls through to the foundation check below.
                    if (constrObjPlaceController != null &&
                        (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem).ConstructionType ==
                        constrObjPlaceController.ConstrObjType)
                    {
                        // The stage controller is read from the slot's parent object, so a slot
                        // collider must sit directly under the object that carries
                        // ConstructionStageController.
                        ConstructionStageController stageController =
                            constrObjPlaceController.gameObject.transform.parent.gameObject.GetComponent<ConstructionStageController>();
                        if (stageController.CanPlace(hit.collider as BoxCollider))
                        {
                            // The prefab is loaded from the Resources path the item names.
                            GameObject prefab = Resources.Load<GameObject>(
                                (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem).
                                    ConstructionPrefab);
                            // The part is spawned at the hit point, then moved onto the slot
                            // collider's position and rotation after it has been registered with
                            // the stage.
                            GameObject go = Instantiate(prefab, hit.point, Quaternion.identity);
                            var constPartMark = go.GetComponent<ConstructionPartMarker>();
                            // Attaches the door or window piece named by AdditionalItemPrefab
                            // before the part is registered; nothing is added when the part has no
                            // marker or the name is empty.
                            AddAdditionalConstrItem(constPartMark, (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem).AdditionalItemPrefab);
                            stageController.SetConstructionPart(go, hit.collider as BoxCollider, false);
                            go.transform.position = hit.collider.transform.position;
                            go.transform.localRotation = hit.collider.transform.localRotation;
                            // One unit is used, and both panels are refreshed so that the
                            // inventory and quickslot views show the new count.
                            _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
                            _pvc.Interface.InventoryPanel.Refresh();
                            _pvc.Interface.QuickslotsPanel.Refresh();
                            // When no item is left in the active slot after the refresh, the
                            // preview template is destroyed and the construction help buttons are
                            // hidden, which ends construction mode on the next UpdateState.
                            if (_pvc.Interface.QuickslotsPanel.ActiveSlot == null || _pvc.Interface.QuickslotsPanel.ActiveSlot.Item == null)
                            {
                                Destroy(_pvc.ConstructionTemplate);
                                _pvc.Interface.MainHud.EnableConstructionHelpButtons(false);
                            }
                            _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
                            return true;
                        }
                    }
                    // This is reached when no matching slot was hit or the stage refused the part.
                    // The busy check uses the hit point, whose square the foundation snaps into.
                    if ((_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem).ConstructionType ==
                        ConstructionObjectType.Foundation && !_pvc.GameManager.ConstructionManager.IsPlaceBusy(hit.point))
                    {
                        var item = _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem;

                        GameObject prefab = Resources.Load<GameObject>(
                                (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem).
                                    ConstructionPrefab);
                        GameObject go = Instantiate(prefab, hit.point, Quaternion.identity);
                        go.transform.position = hit.point;
                        // The new object has no parent, so its localPosition equals the hit point
                        // in world space. The point is snapped by GetConstrItemPos, y is floored,
                        // then raised by 2 and by the player's ConstructionHeightMod; for example,
                        // a snapped y of 3.7 with a mod of 0.5 gives 3 + 2 + 0.5 = 5.5.
                        var localPos = go.transform.localPosition;
                        localPos = ConstructionManager.GetConstrItemPos(item, localPos);
                        localPos.y = Mathf.FloorToInt(localPos.y);
                        localPos.y += 2f;
                        localPos.y += _pvc.ConstructionHeightMod;
                        go.transform.localPosition = localPos;
                        // PlaceFoundation gets the same adjusted position the object was moved to,
                        // so the square and the visible foundation share one position.
                        ConstructionSquare sq = _pvc.GameManager.ConstructionManager.PlaceFoundation(localPos);
                        var foundationController = go.GetComponent<ConstructionFoundationController>();
                        foundationController.Init(sq, _pvc.GameManager, item);
                        // EnableConstructionMode iterates SqToContrLink, so a foundation left out
                        // of this map would not follow construction mode changes.
                        _pvc.GameManager.ConstructionManager.SqToContrLink[sq] = foundationController;
                        foundationController.OnDestroyAction += _pvc.GameManager.ConstructionManager.RefreshMapConstructions;

                        // Sent only after Init and registration, once the controller has its
                        // square and item.
                        foundationController.SendCreateInMPMessage();

                        _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
                        _pvc.Interface.InventoryPanel.Refresh();
                        _pvc.Interface.QuickslotsPanel.Refresh();
                        if (_pvc.Interface.QuickslotsPanel.ActiveSlot == null || _pvc.Interface.QuickslotsPanel.ActiveSlot.Item == null)
                        {
                            Destroy(_pvc.ConstructionTemplate);
                            _pvc.Interface.MainHud.EnableConstructionHelpButtons(false);
                        }
                        _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
                        return true;
                    }
                }
            }
            // Reached on every failure path: the wrong item type, a ray that hits nothing, or a
            // hit that neither snaps into a slot nor allows a foundation.
            _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
            return false;
        }

        /// <summary>
        /// Attaches an extra object to a placer on a freshly spawned part. The door placer takes
        /// precedence, so when a part has both a door placer and a window placer, only the door
        /// placer gets the object.
        /// </summary>
        private void AddAdditionalConstrItem(ConstructionPartMarker constPartMark, string prefabName)
        {
            if (constPartMark == null || string.IsNullOrEmpty(prefabName))
                return;

            if (constPartMark.DoorPlacer != null &&
                !string.IsNullOrEmpty(prefabName))
            {
                GameObject prefab = Resources.Load<GameObject>(prefabName);
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                // Setting the parent keeps the world pose, so the local position and rotation are
                // reset afterwards to put the object exactly on the placer.
                go.transform.parent = constPartMark.DoorPlacer.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
            else if (constPartMark.WindowPlacer != null &&
                !string.IsNullOrEmpty(prefabName))
            {
                GameObject prefab = Resources.Load<GameObject>(prefabName);
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                go.transform.parent = constPartMark.WindowPlacer.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// Moves the preview template to where the held item would go. On terrain it uses the same
        /// snap, floor and height steps as foundation placement, and on a matching slot it copies
        /// the slot's pose. Any other hit, or no hit, sends it to DropObjectSpawnPlace. It does
        /// nothing unless a template exists and the previously selected item is a ConstructionItem.
        /// </summary>
        private void CheckConstructionTemplateUpdate()
        {
            if (_pvc.ConstructionTemplate != null && _pvc.PrevSelectedItem is ConstructionItem)
            {
                _pvc.HandWeaponContactPoint.gameObject.SetActive(false);
                var prevItem = _pvc.PrevSelectedItem as ConstructionItem;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 12))
                {
                    if (hit.collider is TerrainCollider)
                    {
                        _pvc.ConstructionTemplate.transform.position = hit.point;
                        var localPos = _pvc.ConstructionTemplate.transform.localPosition;
                        // These are the same snap, floor, +2 and height-mod steps used when a
                        // foundation is placed.
                        localPos = ConstructionManager.GetConstrItemPos(_pvc.PrevSelectedItem as ConstructionItem, localPos);
                        localPos.y = Mathf.FloorToInt(localPos.y);
                        localPos.y += 2f;
                        localPos.y += _pvc.ConstructionHeightMod;
                        _pvc.ConstructionTemplate.transform.localPosition = localPos;
                    }
                    else if (hit.collider is BoxCollider)
                    {
                        var constrObjPlaceController = hit.collider.GetComponent<ConstructionObjectPlaceController>();
                        if (constrObjPlaceController != null)
                        {
                            // A slot of a different type leaves the template where the last call
                            // put it, instead of sending it to DropObjectSpawnPlace.
                            if (prevItem.ConstructionType == constrObjPlaceController.ConstrObjType)
                            {
                                _pvc.ConstructionTemplate.transform.position = constrObjPlaceController.transform.position;
                                _pvc.ConstructionTemplate.transform.localRotation = constrObjPlaceController.transform.localRotation;
                            }
                        }
                        else
                        {
                            _pvc.ConstructionTemplate.transform.position = _pvc.DropObjectSpawnPlace.transform.position;
                        }
                    }
                    else
                    {
                        _pvc.ConstructionTemplate.transform.position = _pvc.DropObjectSpawnPlace.transform.position;
                    }
                }
                else
                {
                    _pvc.ConstructionTemplate.transform.position = _pvc.DropObjectSpawnPlace.transform.position;
                }
                _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Derives construction mode from whether a template exists and calls
        /// EnableConstructionMode only on a change, so foundations are not notified again on each
        /// call.
        /// </summary>
        private void CheckConstructionModeUpdate()
        {
            if (_pvc.ConstructionTemplate != null)
            {
                if (!IsConstructionMode)
                {
                    IsConstructionMode = true;
                    EnableConstructionMode(IsConstructionMode);
                }
            }
            else
            {
                if (IsConstructionMode)
                {
                    IsConstructionMode = false;
                    EnableConstructionMode(IsConstructionMode);
                }
            }
        }

        public void EnableConstructionMode(bool enableConstruction)
        {
            // Null entries are skipped; with Unity's overloaded equality, a destroyed controller
            // also compares equal to null here.
            foreach (ConstructionFoundationController contr in _pvc.GameManager.ConstructionManager.SqToContrLink.Values)
            {
                if (contr != null)
                {
                    contr.EnableConstructionMode(enableConstruction);
                }
            }
        }

        /// <summary>
        /// This class defines no Unity Update method, so its owner must call this to move the
        /// template and then bring construction mode in line with whether the template exists.
        /// </summary>
        public void UpdateState()
        {
            CheckConstructionTemplateUpdate();
            CheckConstructionModeUpdate();
        }
    }
}
