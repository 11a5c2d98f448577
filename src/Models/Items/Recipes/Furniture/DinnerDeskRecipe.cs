/*
 * Blueprint for the dinner desk. It holds a new DinnerDeskItem and costs 95, the cheapest of the
 * furniture blueprints here.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class DinnerDeskRecipe : Recipe
    {

        public DinnerDeskRecipe()
        {
            Name = "Dinner Desk Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.DinnerDeskItem();
            LocalizedName = "recipe_dinner_desk";
            Description = "recipe_dinner_desk";
            ShopPrice = 95;
            Prefab = "Prefabs/Items/Recipes/Furniture/DinnerDeskRecipe";
        }
    }
}
