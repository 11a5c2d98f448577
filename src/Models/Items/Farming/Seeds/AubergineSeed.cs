/*
 * Aubergine seed: its constructor sets name, plant, localized name and icon, with ShopPrice 80.
 */
namespace Assets.Scripts.Models.Items.Farming.Seeds
{
	public class AubergineSeed : SeedItemBase
	{
		public AubergineSeed()
		{
			Name = "AubergineSeed";
			BasePlant = "Aubergine";
			ShopPrice = 80;
			LocalizedName = "item-aubergine_seed";
			IconSprite = "Aubergine";
		}
	}
}
