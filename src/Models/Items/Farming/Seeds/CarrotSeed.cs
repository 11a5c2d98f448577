namespace Assets.Scripts.Models.Items.Farming.Seeds
{
	public class CarrotSeed : SeedItemBase
	{
		/// <summary>
		/// BasePlant and IconSprite both carry the plant name; every seed costs 80.
		/// </summary>
		public CarrotSeed()
		{
			Name = "CarrotSeed";
			BasePlant = "Carrot";
			ShopPrice = 80;
			LocalizedName = "item-carrot_seed";
			IconSprite = "Carrot";
		}
	}
}
