/*
 * Blueprint for the white wood table, priced at 120. Its Description uses the shared
 * "recipe_table" key.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodTableRecipe : Recipe
    {
        public WhiteWoodTableRecipe()
        {
            Name = "WhiteWoodTableRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodTableItem();
            LocalizedName = "recipe_white_wood_table";
            Description = "recipe_table";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodTableRecipe";
        }
    }
}
