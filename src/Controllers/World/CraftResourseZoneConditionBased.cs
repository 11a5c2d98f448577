/*
 * Spawns the zone's resources as its base class does, but first waits for the save's condition
 * data; when the named condition exists with the wanted state, AppearPercent is replaced by
 * ConditionBasedAppearPercent before the base spawn runs.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class CraftResourseZoneConditionBased : CraftResourseZone
	{
		public string Condition;
		public bool Value;
		public float ConditionBasedAppearPercent;

		protected override void SpawnResources()
		{
			StartCoroutine(DelayedSpawnResources());
		}

		private IEnumerator DelayedSpawnResources()
		{
			// Polls once a second until progress and its conditions are loaded.
			while (_gameManager.SaveLoadManager == null || _gameManager.SaveLoadManager.CurrentProgress == null || _gameManager.SaveLoadManager.CurrentProgress.Conditions == null)
			{
				yield return new WaitForSeconds(1);
			}

			if (_gameManager.SaveLoadManager.IsConditionExist(Condition) && _gameManager.SaveLoadManager.GetConditionState(Condition) == Value)
			{
				AppearPercent = ConditionBasedAppearPercent;
			}
			base.SpawnResources();
		}
	}
}
