/*
 * Blueprint for the traditional rug, priced at 50. It holds a new TraditionalRug and has its own
 * keys and prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class TraditionalRugRecipe : Recipe
    {
        public TraditionalRugRecipe()
        {
            Name = "Traditional Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.TraditionalRug();
            LocalizedName = "recipe_traditional_rug";
            Description = "recipe_traditional_rug";
            ShopPrice = 50;
            Prefab = "Prefabs/Items/Recipes/Rugs/TraditionalRugRecipe";
        }
    }
}
