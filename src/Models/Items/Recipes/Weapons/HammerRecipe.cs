using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Weapons
{
    public class HammerRecipe : Recipe
    {

        public HammerRecipe()
        {
            Name = "Hammer Recipe";
            // The tool blueprints all cost 200 and build their tool with the same -1
            // argument.
            RecipeItem = new HammerItem(-1);
            LocalizedName = "recipe_hammer";
            Description = "recipe_hammer";
            ShopPrice = 200;
        }
    }
}
