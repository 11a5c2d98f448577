using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Mechanics;
using UnityEngine;

namespace Assets.Scripts.UI.CarUi
{
    /// <summary>
    /// Car hood window: one row per car part with its localized name and condition. Clicking a
    /// row repairs that part from the inventory.
    /// </summary>
    public class CarConditionPanel : UIView
    {
        public GameObject CloseWindowButton;

        /// <summary>
        /// A button with a ButtonController whose Label shows the part.
        /// </summary>
        public GameObject PartRowPrefab;

        public UIGrid PartsGrid;

        private OihCarController _car;

        private Dictionary<CarPartType, ButtonController> _partRows;

        /// <summary>
        /// The rows are made once, one per CarPartType. Each row's ButtonMessage holds its part.
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            _partRows = new Dictionary<CarPartType, ButtonController>();
            foreach (CarPartType partType in Enum.GetValues(typeof(CarPartType)))
            {
                var row = NGUITools.AddChild(PartsGrid.gameObject, PartRowPrefab).GetComponent<ButtonController>();
                row.ButtonMessage = partType.ToString();
                UIEventListener.Get(row.gameObject).onClick += OnRepairClicked;
                _partRows[partType] = row;
            }
            PartsGrid.Reposition();
        }

        /// <summary>
        /// Shows the car's parts. Conditions are percentages, e.g. 72.4 shows "72%".
        /// </summary>
        public void Refresh(OihCarController car)
        {
            _car = car;
            foreach (var row in _partRows)
            {
                row.Value.Label.text = Localization.Get(_car.CarPartsNames[row.Key]) + " " +
                                       _car.CarPartsConditions[row.Key].ToString("0") + "%";
            }
        }

        private void OnRepairClicked(GameObject go)
        {
            var partType = (CarPartType)Enum.Parse(typeof(CarPartType), go.GetComponent<ButtonController>().ButtonMessage);
            _car.RepairCarPart(partType);
            Refresh(_car);
        }

        /// <summary>
        /// Clears the player's current usable object (the hood) before hiding, so the next use
        /// click looks for an object again.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            GameManager.Player.CurrentUsableObject = null;
            Hide();
        }
    }
}
