/*
 * Component on each placed wall, ceiling or stairs piece that holds its item id and hit points and
 * links back to its stage. The stage calls Init when the piece is placed, and hits then wear
 * StrengthPoints down the same way as for a foundation. SelfDestroy empties the stage slot, drops
 * an 80% recipe refund and destroys the object.
 */
using Assets.Scripts.Models;
using System;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionPartMarker : UnityEngine.MonoBehaviour, IDestructibleThing
    {
        #region Public Fields

        public string ConstructionItemId;
        public float StrengthPoints;
        public GameObject WindowPlacer;
        public GameObject DoorPlacer;
        /// <summary>
        /// Set by Init. SelfDestroy needs it for the slot update and, through ParentFoundation, for
        /// the GameManager used for refunds.
        /// </summary>
        private ConstructionStageController _stagecontroller;
        private float _maxHp;

        #endregion Public Fields

        #region Public Methods

        public void Init(ConstructionStageController stageController)
        {
            _stagecontroller = stageController;
            _maxHp = StrengthPoints;
        }

        #endregion Public Methods

        #region IDestructibleThing implementation

        public void Hit(ItemHolder item)
        {
            if (item.Item.Name == "Crowbar")
            {
                StrengthPoints = 0;
                SelfDestroy();
            }
            else
            {
                StrengthPoints -= item.Item.DamagePoints;
                if (StrengthPoints <= 0)
                {
                    SelfDestroy();
                }
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public void SelfDestroy()
        {
            // Clears the stage slot first. When called from FoundationDestroyed the slot is
            // already empty, so this call matches nothing.
            _stagecontroller.PartWasDestroyed(this);
            var item = Models.FactoryManager.ItemBaseFactory.GetItem(ConstructionItemId);
            var gameManager = _stagecontroller.ParentFoundation.GameManager;

            foreach (var itemRec in item.Recipe)
            {
                var refund = new ItemHolder(
                    itemRec.Key,
                    Mathf.FloorToInt(itemRec.Value * 0.8f),
                    0);
                gameManager.WorldObjectsCreator.CreateWorldItem(refund, transform.position);
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// Removes the piece with no refund and without touching the stage slot.
        /// </summary>
        public void Clear()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        #endregion IDestructibleThing implementation
    }
}
