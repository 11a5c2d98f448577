/*
 * Blueprint for the square rug. It holds a new SquareRug, costs 75, and has its own keys and
 * prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class SquareRugRecipe : Recipe
    {
        public SquareRugRecipe()
        {
            Name = "Square Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.SquareRug();
            LocalizedName = "recipe_square_rug";
            Description = "recipe_square_rug";
            ShopPrice = 75;
            Prefab = "Prefabs/Items/Recipes/Rugs/SquareRugRecipe";
        }
    }
}
