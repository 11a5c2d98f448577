/*
 * Blueprint for the AK47 rifle, priced at 300. It sets no Prefab and shares the "recipe_rifle"
 * description key with M4Recipe.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class AK47Recipe : Recipe
    {
        public AK47Recipe()
        {
            Name = "AK47Recipe";
            RecipeItem = new AK47Rifle();
            LocalizedName = "recipe_ak47";
            Description = "recipe_rifle";
            ShopPrice = 300;
        }
    }
}
