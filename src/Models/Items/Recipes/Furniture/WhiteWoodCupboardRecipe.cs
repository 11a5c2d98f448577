/*
 * Blueprint for the white wood cupboard, priced at 120. Its Description uses the shared
 * "recipe_cupboard" key rather than a white-wood key.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodCupboardRecipe : Recipe
    {
        public WhiteWoodCupboardRecipe()
        {
            Name = "WhiteWoodCupboardRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodCupboardItem();
            LocalizedName = "recipe_white_wood_cupboard";
            Description = "recipe_cupboard";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodCupboardRecipe";
        }
    }
}
