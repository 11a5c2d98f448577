/*
 * Blueprint for the sheep rug. At 50 it ties with the traditional rug as the cheapest rug
 * blueprint.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class SheepRugRecipe : Recipe
    {
        public SheepRugRecipe()
        {
            Name = "Sheep Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.SheepRug();
            LocalizedName = "recipe_sheep_rug";
            Description = "recipe_sheep_rug";
            ShopPrice = 50;
            Prefab = "Prefabs/Items/Recipes/Rugs/SheepRugRecipe";
        }
    }
}
