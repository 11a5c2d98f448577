/*
 * Blueprint for the childhood rug. It holds a new ChildhoodRug, costs 70, and has its own keys and
 * prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ChildhoodRugRecipe : Recipe
    {
        public ChildhoodRugRecipe()
        {
            Name = "Childhood Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.ChildhoodRug();
            LocalizedName = "recipe_childhood_rug";
            Description = "recipe_childhood_rug";
            ShopPrice = 70;
            Prefab = "Prefabs/Items/Recipes/Rugs/ChildhoodRugRecipe";
        }
    }
}
