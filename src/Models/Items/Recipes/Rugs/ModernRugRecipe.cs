/*
 * Blueprint for the modern rug. At 100 it is the most expensive rug blueprint, matching the Recipe
 * default price.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ModernRugRecipe : Recipe
    {
        public ModernRugRecipe()
        {
            Name = "Modern Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.ModernRug();
            LocalizedName = "recipe_modern_rug";
            Description = "recipe_modern_rug";
            ShopPrice = 100;
            Prefab = "Prefabs/Items/Recipes/Rugs/ModernRugRecipe";
        }
    }
}
