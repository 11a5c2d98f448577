namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class ChilliSeed : SeedItemBase
    {
        /// <summary>
        /// BasePlant and IconSprite both carry the plant name; every seed costs 80.
        /// </summary>
        public ChilliSeed()
        {
            Name = "ChilliSeed";
            BasePlant = "Chilli";
            ShopPrice = 80;
            LocalizedName = "item-chilli_seed";
            IconSprite = "Chilli";
        }
    }
}
