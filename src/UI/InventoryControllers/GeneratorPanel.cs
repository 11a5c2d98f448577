/*
 * Panel for a gas generator: InitGenerator stores the generator and passes the same instance to
 * the power line, line consumption and fuel views so each can show its own part.
 */
using Assets.Scripts.UI.Electricity;
using Assets.Scripts.Models.Interactive;
using UnityEngine;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class GeneratorPanel : RechargeableItemPanel
	{
		public GasGeneratorInteractive GasGenerator { get; set; }

		public GeneratorPowerLineView PowerLineView;
		public GeneratorLineConsumptionView LineConsumptionView;
		public GeneratorFuelView FuelView;

		public void InitGenerator(GasGeneratorInteractive gasGenerator) {
			GasGenerator = gasGenerator;
			
			PowerLineView.Init (GasGenerator);
			LineConsumptionView.Init (GasGenerator);
			FuelView.Init (GasGenerator);
		}
	}
}
