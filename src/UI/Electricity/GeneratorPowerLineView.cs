/*
 * Shows the gas generator's current power line id and steps it with plus and minus buttons. Each
 * click passes true or false to PlusPowerLine and reads the id back. The label is also refreshed
 * whenever the object is enabled.
 */
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.Electricity
{
    public class GeneratorPowerLineView : MonoBehaviour
    {
        public GameObject PlusLineButton;

        public GameObject MinusLineButton;

        public UILabel CurrentLineLabel;

        private GasGeneratorInteractive _gasGenerator;

        public void Init(GasGeneratorInteractive gasGenerator)
        {
            _gasGenerator = gasGenerator;

            UIEventListener.Get(PlusLineButton).onClick = PlusLineClicked;
            UIEventListener.Get(MinusLineButton).onClick = MinusLineClicked;

            Refresh();
        }

        private void PlusLineClicked(GameObject go)
        {
            _gasGenerator.PlusPowerLine(true);
            Refresh();
        }

        private void MinusLineClicked(GameObject go)
        {
            _gasGenerator.PlusPowerLine(false);
            Refresh();
        }

        private void Refresh()
        {
            // Guards against the OnEnable call, which can come before Init.
            if (_gasGenerator != null)
            {
                CurrentLineLabel.text = _gasGenerator.CurrentLineId.ToString();
            }
        }

        void OnEnable()
        {
            Refresh();
        }
    }
}
