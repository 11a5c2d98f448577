/*
 * Blueprint for the zebra rug. It holds a new ZebraRug, costs 80, and has its own prefab path.
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ZebraRugRecipe : Recipe
    {
        public ZebraRugRecipe()
        {
            Name = "ZebraRugRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.ZebraRug();
            LocalizedName = "recipe_zebra_rug";
            Description = "recipe_zebra_rug";
            ShopPrice = 80;
            Prefab = "Prefabs/Items/Recipes/Rugs/ZebraRugRecipe";
        }
    }
}
