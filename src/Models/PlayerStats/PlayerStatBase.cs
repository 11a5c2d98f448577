/*
 * Common data for one player stat: its internal name, localized name, icon, bounds and current
 * value, which subclasses change.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatBase 
    {
        public string StatName;
        public string StatNameLocalized;
        public string StatIcon;
        public float MinValue;
        public float MaxValue;

        public float CurrentValue;

        public PlayerStatBase()
        {
            
        }

        /// <summary>
        /// Sets the names and bounds only, leaving CurrentValue and StatIcon as they are.
        /// </summary>
        public void Initialize(string statName, string localizationName, float minValue, float maxValue)
        {
            StatName = statName;
            StatNameLocalized = localizationName;
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }
}
