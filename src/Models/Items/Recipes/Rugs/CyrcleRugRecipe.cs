/*
 * Blueprint for the round rug, priced at 70. The class, Name and prefab use "Cyrcle" while the
 * localization keys use "circle".
 */
namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class CyrcleRugRecipe : Recipe
    {
        public CyrcleRugRecipe()
        {
            Name = "Cyrcle Rug Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Rugs.CyrcleRug();
            LocalizedName = "recipe_circle_rug";
            Description = "recipe_circle_rug";
            ShopPrice = 70;
            Prefab = "Prefabs/Items/Recipes/Rugs/CyrcleRugRecipe";
        }
    }
}
