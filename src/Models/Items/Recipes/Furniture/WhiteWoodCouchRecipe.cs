namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class WhiteWoodCouchRecipe : Recipe
    {
        public WhiteWoodCouchRecipe()
        {
            Name = "WhiteWoodCouchRecipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.WhiteWoodCouchItem();
            LocalizedName = "recipe_white_wood_couch";
            // The description key is shared with the bed blueprints; the name key is the couch's
            // own.
            Description = "recipe_bed";
            ShopPrice = 120;
            Prefab = "Prefabs/Items/Recipes/Furniture/WhiteWoodCouchRecipe";
        }
    }
}
