/*
 * Right-side panel for an electric consumer. InitConsumer hands the consumer to the power line
 * view. While the panel is shown, the HUD's right buttons are hidden, and Hide restores them.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.Electricity
{
	public class ElectricConsumerPanel : UIView
	{
        public ConsumerPowerLineView PowerLineView;

        public GameObject StartStopButton;

        public Color StartColor;
        public Color StopColor;

	    private ElectricConsumerInteractive _electricConsumer;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            CenterSideSingle = false;
            RightSideSingle = true;
        }

	    public void InitConsumer(ElectricConsumerInteractive electricConsumer)
	    {
	        _electricConsumer = electricConsumer;
	        PowerLineView.Init(electricConsumer);
	    }

	    public override bool Show()
	    {
	        base.Show();
	        GameManager.Player.Interface.MainHud.SetActiveRightButtons(false);
            // Returns true whatever base.Show reported.
            return true;
	    }

	    public override void Hide()
	    {
            base.Hide();
	        GameManager.Player.Interface.MainHud.SetActiveRightButtons(true);
	    }
	}
}
