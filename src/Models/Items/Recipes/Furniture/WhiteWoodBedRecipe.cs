/*
 * Blueprint for the white wood bed. It has its own LocalizedName but reuses BedRecipe's
 * "recipe_bed" key for Description.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodBedRecipe : Recipe
    {
        public WhiteWoodBedRecipe()
        {
            Name = "WhiteWoodBedRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodBedItem();
            LocalizedName = "recipe_white_wood_bed";
            Description = "recipe_bed";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodBedRecipe";
        }
    }
}
