/*
 * Inventory panel variant that takes the right side and hides the main HUD's right-hand buttons
 * while it is open, restoring them on Hide.
 */
using UnityEngine;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventoryBoxPanel : InventoryPanel
	{
		public override void Init(GameManager gameManager)
		{
			base.Init (gameManager);

			// These flags are set after base.Init, so they replace its CenterSideSingle = true.
			CenterSideSingle = false;
			RightSideSingle = true;
		}

		public override bool Show()
		{
			GameManager.Player.Interface.MainHud.SetActiveRightButtons (false);
			base.Show();

			return true;
		}

		public override void Hide()
		{
			GameManager.Player.Interface.MainHud.SetActiveRightButtons (true);
			base.Hide();
		}
	}
}
