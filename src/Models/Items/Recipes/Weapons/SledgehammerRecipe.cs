/*
 * Blueprint for the sledgehammer, priced at 200. It builds its item with -1, like the other tool
 * blueprints, and sets no Prefab.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class SledgehammerRecipe : Recipe
    {

        public SledgehammerRecipe()
        {
            Name = "Sledgehammer Recipe";
            RecipeItem = new SledgehammerItem(-1);
            LocalizedName = "recipe_sledgehammer";
            Description = "recipe_sledgehammer";
            ShopPrice = 200;
        }
    }
}
