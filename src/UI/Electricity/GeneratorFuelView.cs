/*
 * After Init, shows a gas generator's fuel level every frame as a fill fraction, a red-to-green
 * colour and a rounded percentage.
 */
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.Electricity
{
    public class GeneratorFuelView : MonoBehaviour
    {
        public UILabel GeneratorFuelLabel;

        public UISprite FilledFuelSprite;

        private GasGeneratorInteractive _gasGenerator;

        public void Init(GasGeneratorInteractive gasGenerator)
        {
            _gasGenerator = gasGenerator;
        }


        void Update()
        {
            if (_gasGenerator != null)
            {
                var fillAmount = _gasGenerator.CurrentFuelAmount/_gasGenerator.MaxFuelAmount;

                FilledFuelSprite.fillAmount = fillAmount;
                FilledFuelSprite.color = Color.Lerp(Color.red, Color.green, fillAmount);

                // A fraction of 0.5 gives "50%"; the format rounds to whole numbers.
                GeneratorFuelLabel.text = (fillAmount*100f).ToString("0") + "%";
            }
        }
    }
}
