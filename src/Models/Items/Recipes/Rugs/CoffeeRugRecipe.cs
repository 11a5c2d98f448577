/*
 * Blueprint for the coffee rug. It holds a new CoffeeRug, costs 70, and has its own keys and
 * prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class CoffeeRugRecipe : Recipe
    {
        public CoffeeRugRecipe()
        {
            Name = "Coffee Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.CoffeeRug();
            LocalizedName = "recipe_coffee_rug";
            Description = "recipe_coffee_rug";
            ShopPrice = 70;
            Prefab = "Prefabs/Items/Recipes/Rugs/CoffeeRugRecipe";
        }
    }
}
