/*
 * Blueprint for the bear rug, priced at 80. It holds a new BearRug and has its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class BearRugRecipe : Recipe
    {
        public BearRugRecipe()
        {
            Name = "BearRugRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.BearRug();
            LocalizedName = "recipe_bear_rug";
            Description = "recipe_bear_rug";
            ShopPrice = 80;
            Prefab = "Prefabs/Items/Recipes/Rugs/BearRugRecipe";
        }
    }
}
