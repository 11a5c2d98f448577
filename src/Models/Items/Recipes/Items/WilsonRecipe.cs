using Assets.Scripts.Models.Items.Interior;

namespace Assets.Scripts.Models.Items.Recipes.Items
{
    public class WilsonRecipe : Recipe
    {

        public WilsonRecipe()
        {
            Name = "Wilson Recipe";
            // Wilson comes from the Interior namespace imported above. At 30, this is the cheapest
            // blueprint.
            RecipeItem = new Wilson();
            LocalizedName = "recipe_wilson";
            Description = "recipe_wilson";
            ShopPrice = 30;
            Prefab = "Prefabs/Items/Recipes/WilsonRecipe";
        }
    }
}
