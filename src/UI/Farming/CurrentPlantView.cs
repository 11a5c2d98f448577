/*
 * Shows the plant growing in a garden bed. UpdateInfo fills the icon, title and expected harvest
 * once per planting. Refresh runs every frame to update the growth bar and the remaining-time
 * label.
 */
using System;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.UI.Farming
{
    public class CurrentPlantView : MonoBehaviour
    {
        public UISprite PlantIcon;
        public UILabel PlantTitle;
        public UILabel PlantDescription;

        public UILabel TimeProgressLabel;
        public UISprite TimeProgressSprite;

        public UILabel WaterLabel;
        public UISprite WaterProgressSprite;

        private GardenBedController _gardenBed;

        public void Init(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;
            UpdateInfo();
        }

        public void UpdateInfo()
        {
            if(_gardenBed.CurrentPlant != null)
            {
                var finalItem = FactoryManager.ItemBaseFactory.GetItem(_gardenBed.CurrentPlant.FinalItemName);
                PlantIcon.spriteName = finalItem.IconSprite;
                PlantTitle.text = Localization.Get(finalItem.LocalizedName);
                // The localized "you_will_get" text is a format string that takes the item name
                // and the amount.
                PlantDescription.text = string.Format(Localization.Get("you_will_get"), Localization.Get(finalItem.LocalizedName), _gardenBed.CurrentPlant.FinalItemAmount);
            }
        }

        public void Refresh()
        {
            if(_gardenBed.CurrentPlant != null)
            {
                if(!_gardenBed.IsGrowUpFinished)
                {
                    var timeSincePlanting = DateTime.Now.Subtract(_gardenBed.PlantTime);
                    // Growth is elapsed seconds over the total grow time: with HoursToGrow 2 and
                    // 1800 s elapsed, 1800 / 7200 gives 0.25.
                    var currentGrowState = (float)(timeSincePlanting.TotalSeconds/(_gardenBed.CurrentPlant.HoursToGrow*3600f));
                    // Once growth passes 1 but the bed does not yet report it finished, the bar
                    // and label keep their last values.
                    if(currentGrowState > 1)
                        currentGrowState = 1;
                    else
                    {
                        TimeProgressSprite.fillAmount = currentGrowState;
                        // Shows the time left until FinishGrowTime, measured against local clock
                        // time like PlantTime.
                        TimeProgressLabel.text = GameHelper.GetLocalizedTimeSpan(_gardenBed.FinishGrowTime.Subtract(DateTime.Now));
                    }
                }
                else
                {
                    TimeProgressSprite.fillAmount = 1;
                    TimeProgressLabel.text = Localization.Get("ready_to_harvest");
                }
            }
        }

        void Update()
        {
            Refresh();
        }
    }
}
