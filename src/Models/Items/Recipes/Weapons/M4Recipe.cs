/*
 * Blueprint for the M4 rifle, priced at 300. It sets no Prefab and shares the "recipe_rifle"
 * description key with AK47Recipe.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class M4Recipe : Recipe
    {
        public M4Recipe()
        {
            Name = "M4Recipe";
            RecipeItem = new M4Rifle();
            LocalizedName = "recipe_m4";
            Description = "recipe_rifle";
            ShopPrice = 300;
        }
    }
}
