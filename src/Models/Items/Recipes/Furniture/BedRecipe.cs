/*
 * Blueprint for the bed. It replaces the generic Recipe defaults with bed keys, a price of 120 and
 * its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class BedRecipe : Recipe
    {

        public BedRecipe()
        {
            Name = "Bed Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.BedItem();
            LocalizedName = "recipe_bed";
            Description = "recipe_bed";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/BedRecipe";
        }
    }
}
