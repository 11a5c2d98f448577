/*
 * Shows an electric consumer's current power line id and lets the player step it with plus and
 * minus buttons. Each click calls PlusPowerLine with true or false, then reads the id back into
 * the label.
 */
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.Electricity
{
    public class ConsumerPowerLineView : MonoBehaviour
    {
        public GameObject PlusLineButton;

        public GameObject MinusLineButton;

        public UILabel CurrentLineLabel;

        private ElectricConsumerInteractive _electricConsumer;

        public void Init(ElectricConsumerInteractive electricConsumer)
        {
            _electricConsumer = electricConsumer;

            // Assigning with = replaces earlier handlers, so calling Init again for another
            // consumer does not stack clicks.
            UIEventListener.Get(PlusLineButton).onClick = PlusLineClicked;
            UIEventListener.Get(MinusLineButton).onClick = MinusLineClicked;

            Refresh();
        }

        private void PlusLineClicked(GameObject go)
        {
            _electricConsumer.PlusPowerLine(true);
            Refresh();
        }

        private void MinusLineClicked(GameObject go)
        {
            _electricConsumer.PlusPowerLine(false);
            Refresh();
        }

        private void Refresh()
        {
            CurrentLineLabel.text = _electricConsumer.CurrentLineId.ToString();
        }
    }
}
