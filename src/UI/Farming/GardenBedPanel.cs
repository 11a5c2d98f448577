/*
 * Window that lists the player's seeds and plants them in a garden bed. Refresh binds a bed and
 * rebuilds the seed slots from the inventory. Clicking a slot plants that seed if the bed is
 * empty, takes one seed from the inventory and rebuilds the slots. Update runs each frame: it
 * shows the plant view only while something grows, and the harvest button only once growth has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Farming;
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.UI.Farming
{
    public class GardenBedPanel : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject SeedSlotPrefab;
        public GameObject HarvestButton;

        public UIGrid SeedSlotsGrid;

        public CurrentPlantView PlantView;

        GardenBedController _gardenBed;

        List<SeedSlotView> _seedSlots;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(HarvestButton).onClick += OnHarvestClicked;
        }

        /// <summary>
        /// Must be called with a bed before the window is used, because the click handlers read
        /// _gardenBed.
        /// </summary>
        public void Refresh(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;
            PlantView.Init(gardenBed);
            RefreshSeedSlots();
        }

        public void RefreshSeedSlots()
        {
            // Old slot objects are destroyed and rebuilt on every call rather than updated in
            // place.
            if(_seedSlots != null)
            {
                foreach (var seedSlotView in _seedSlots)
                {
                    Destroy(seedSlotView.gameObject);
                }
                _seedSlots.Clear();
            }
            else
                _seedSlots = new List<SeedSlotView>();

            var seedHolders = GameManager.Player.Inventory.GetItemHoldersByCategory(ItemCategory.Seeds, 1);

            foreach (var itemHolder in seedHolders)
            {
                // AddSeedItemHolder merges holders that share an item name into one slot.
                AddSeedItemHolder(itemHolder);
            }

            foreach (var seedSlotView in _seedSlots)
            {
                seedSlotView.Refresh();
            }

            // Destroy only takes effect at the end of the frame, so the grid is repositioned after
            // a short delay, once the old slots are gone.
            StartCoroutine(RefreshGrid());
        }

        private void AddSeedItemHolder(ItemHolder itemHolder)
        {
            foreach (var seedSlotView in _seedSlots)
            {
                if (seedSlotView.SeedItemHolder.Item.Name == itemHolder.Item.Name)
                {
                    // Only the slot's own copy of the holder grows. Two inventory stacks of 3 and
                    // 2 therefore show as one slot of x5, and the inventory is left unchanged.
                    seedSlotView.SeedItemHolder.ChangeAmount(itemHolder.Amount);
                    return;
                }
            }

            var newSlot = NGUITools.AddChild(SeedSlotsGrid.gameObject, SeedSlotPrefab).GetComponent<SeedSlotView>();
            newSlot.Init(itemHolder);
            UIEventListener.Get(newSlot.UseButton.gameObject).onClick = OnSeedSlotClicked;
            _seedSlots.Add(newSlot);
        }

        private void OnSeedSlotClicked(GameObject go)
        {
            // A bed holds one plant at a time, so clicks on an occupied bed are ignored.
            if (_gardenBed.CurrentPlant != null)
            {
                return;
            }
            var seedSlot = go.GetComponent<SeedSlotView>();
            // The slot holds only a copy, so the real inventory holder is looked up by name and
            // the seed is taken from it.
            var itemHolder = GameManager.Player.Inventory.GetItemHolderByItemName(seedSlot.SeedItemHolder.Item.Name, 1);
            _gardenBed.AddPlantByName(((SeedItemBase)itemHolder.Item).BasePlant, DateTime.Now);
            itemHolder.ChangeAmount(-1);
            // Marks the inventory for refresh after the amount change, then rebuilds the slots so
            // their counts match.
            GameManager.Player.Inventory.NeedsRefresh = true;
            RefreshSeedSlots();

            PlantView.UpdateInfo();
        }

        private void OnHarvestClicked(GameObject go)
        {
            var res = _gardenBed.GetResult();
            if (res != null)
            {
                // The button is hidden at once; Update shows it again only while a finished plant
                // remains in the bed.
                GameManager.Player.Inventory.Add(res);
                HarvestButton.SetActive(false);
            }
        }

        private void OnCloseClicked(GameObject go)
        {
            GameManager.Player.CurrentUsableObject = null;
            Hide();
        }

        IEnumerator RefreshGrid()
        {
            yield return new WaitForSeconds(0.2f);
            SeedSlotsGrid.Reposition();
        }

        void Update()
        {
            if (_gardenBed != null)
            {
                if (_gardenBed.CurrentPlant != null)
                {
                    if (_gardenBed.IsGrowUpFinished)
                    {
                        if (!HarvestButton.activeSelf)
                            HarvestButton.SetActive(true);
                    }
                    else
                    {
                        if (HarvestButton.activeSelf)
                            HarvestButton.SetActive(false);
                    }

                    if(!PlantView.gameObject.activeSelf)
                        PlantView.gameObject.SetActive(true);
                }
                else
                {
                    if(PlantView.gameObject.activeSelf)
                        PlantView.gameObject.SetActive(false);

                    if (HarvestButton.activeSelf)
                        HarvestButton.SetActive(false);
                }
            }
        }
    }
}
