/*
 * Blueprint for the old rug. It holds a new OldRug, costs 70, and has its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class OldRugRecipe : Recipe
    {
        public OldRugRecipe()
        {
            Name = "OldRugRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.OldRug();
            LocalizedName = "recipe_old_rug";
            Description = "recipe_old_rug";
            ShopPrice = 70;
            Prefab = "Prefabs/Items/Recipes/Rugs/OldRugRecipe";
        }
    }
}
