/*
 * Blueprint for M4 ammo, priced at 80. It sets no Prefab and shares "recipe_rifle_ammo" with the
 * AK47 ammo blueprint.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class M4AmmoRecipe : Recipe
    {

        public M4AmmoRecipe()
        {
            Name = "M4AmmoRecipe";
            RecipeItem = new M4Ammo();
            LocalizedName = "recipe_m4_ammo";
            Description = "recipe_rifle_ammo";
            ShopPrice = 80;
        }
    }
}
