/*
 * Blueprint for the white wood nightstand, priced at 120. Its Description uses the shared
 * "recipe_nightstand" key while LocalizedName is specific.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodNightstandRecipe : Recipe
    {
        public WhiteWoodNightstandRecipe()
        {
            Name = "WhiteWoodNightstandRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodNightstandItem();
            LocalizedName = "recipe_white_wood_nightstand";
            Description = "recipe_nightstand";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodNightstandRecipe";
        }
    }
}
