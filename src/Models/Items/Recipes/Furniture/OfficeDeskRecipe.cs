/*
 * Blueprint for the office desk. Its price of 100 equals the Recipe default, so that line leaves
 * the price unchanged.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class OfficeDeskRecipe : Recipe
    {

        public OfficeDeskRecipe()
        {
            Name = "Office Desk Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.OfficeDeskItem();
            LocalizedName = "recipe_office_desk";
            Description = "recipe_office_desk";
            ShopPrice = 100;
            Prefab = "Prefabs/Items/Recipes/Furniture/OfficeDeskRecipe";
        }
    }
}
