/*
 * Blueprint for the metal hatchet, priced at 200. It builds its item with -1, like the hammer and
 * sledgehammer blueprints, and sets no Prefab.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class MetalHatchetRecipe : Recipe
    {

        public MetalHatchetRecipe()
        {
            Name = "MetalHatchetRecipe";
            RecipeItem = new MetalHatchetItem(-1);
            LocalizedName = "recipe_metal_hatchet";
            Description = "recipe_metal_hatchet";
            ShopPrice = 200;
        }
    }
}
