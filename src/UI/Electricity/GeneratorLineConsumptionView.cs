/*
 * Shows how much of a gas generator's power its current line draws, as "used/power" text and a
 * fill bar. It refreshes on Init, whenever the generator raises OnLineChangeAction, and each time
 * the object is enabled.
 */
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.Electricity
{
    public class GeneratorLineConsumptionView : MonoBehaviour
    {
        public UILabel CurrentConsumptionLabel;

        public UILabel GeneratorPowerLabel;

        public UISprite FilledConsumptionSprite;

        private GasGeneratorInteractive _gasGenerator;

        public void Init(GasGeneratorInteractive gasGenerator)
        {
            _gasGenerator = gasGenerator;
            GeneratorPowerLabel.text = _gasGenerator.GeneratorPower + " " + Localization.Get("label-watts");
            _gasGenerator.OnLineChangeAction += OnLineChange;
            Refresh();
        }

        void OnLineChange(GasGeneratorInteractive gasGenerator)
        {
            Refresh();
        }

        private void Refresh()
        {
            // OnEnable can run before Init has set the generator.
            if (_gasGenerator == null)
                return;

            CurrentConsumptionLabel.text = _gasGenerator.GameManager.ElectricityManager.GetConsumptionOnLine(_gasGenerator.CurrentLineId) +
                                           "/" + _gasGenerator.GeneratorPower;

            // The float cast makes this a real division: 300 used of 1000 gives 0.3. Loads above 1
            // are clamped so the bar just stays full.
            var filled = (float)_gasGenerator.GameManager.ElectricityManager.GetConsumptionOnLine(_gasGenerator.CurrentLineId)/
                _gasGenerator.GeneratorPower;

            if (filled > 1)
                filled = 1;

            FilledConsumptionSprite.fillAmount = filled;
            // The bar is green under light load and turns red as use nears the generator's power.
            FilledConsumptionSprite.color = Color.Lerp(Color.green, Color.red, filled);

        }


        void OnEnable()
        {
            Refresh();
        }
    }
}
