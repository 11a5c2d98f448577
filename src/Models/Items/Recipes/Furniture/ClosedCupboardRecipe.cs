/*
 * Blueprint for the closed cupboard. It holds a new ClosedCupboardItem, costs 110 rather than the
 * base 100, and has its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class ClosedCupboardRecipe : Recipe
    {

        public ClosedCupboardRecipe()
        {
            Name = "Closed Cupboard Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.ClosedCupboardItem();
            LocalizedName = "recipe_closed_cupboard";
            Description = "recipe_closed_cupboard";
            ShopPrice = 110;
            Prefab = "Prefabs/Items/Recipes/Furniture/ClosedCupboardRecipe";
        }
    }
}
