/*
 * A small animal whose only change is a smaller loot box: exactly one Meat, 1 to 2 Cloth and 1 to
 * 3 AnimalFat, since integer Random.Range excludes its upper bound.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Models.Animals
{
    public class Rabbit : Animal
    {
        protected override void SetDeadReward(Collider colliderObj)
        {
            var box = colliderObj.gameObject.AddComponent<InventoryBox>();
            box.MaxSlots = 8;
            box.InitialItems = new System.Collections.Generic.Dictionary<string, int>();
            box.InitialItems["Meat"] = 1;
            box.InitialItems["Cloth"] = UnityEngine.Random.Range(1, 3);
            box.InitialItems["AnimalFat"] = UnityEngine.Random.Range(1, 4);
            box.Name = AnimalName;
            box.Init(Player.GameManager);
            box.Undestroyable = true;
        }
    }
}
