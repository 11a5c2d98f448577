/*
 * Blueprint for AK47 ammo, priced at 80. It sets no Prefab, so that stays null, and it shares
 * "recipe_rifle_ammo" with the M4 ammo blueprint.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class AK47AmmoRecipe : Recipe
    {

        public AK47AmmoRecipe()
        {
            Name = "AK47AmmoRecipe";
            RecipeItem = new Ak47Ammo();
            LocalizedName = "recipe_ak47_ammo";
            Description = "recipe_rifle_ammo";
            ShopPrice = 80;
        }
    }
}
