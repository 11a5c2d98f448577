/*
 * Blueprint for the white wood couch. Both its keys are couch-specific, its price is 120, and it
 * has its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodCouchRecipe : Recipe
    {
        public WhiteWoodCouchRecipe()
        {
            Name = "WhiteWoodCouchRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodCouchItem();
            LocalizedName = "recipe_white_wood_couch";
            Description = "recipe_white_wood_couch";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodCouchRecipe";
        }
    }
}
