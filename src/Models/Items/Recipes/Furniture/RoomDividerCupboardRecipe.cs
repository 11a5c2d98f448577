/*
 * Blueprint for the room divider cupboard, priced at 100. Its Name, localization keys and prefab
 * path spell the word Devider, unlike the class names.
 */
namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class RoomDividerCupboardRecipe : Recipe
    {
        public RoomDividerCupboardRecipe()
        {
            Name = "Room Devider Recipe";
            RecipeItem = new Assets.Scripts.Models.Items.Interior.Furniture.RoomDividerCupboardItem();
            LocalizedName = "recipe_room_devider";
            Description = "recipe_room_devider";
            ShopPrice = 100;
            Prefab = "Prefabs/Items/Recipes/Furniture/RoomDeviderRecipe";
        }
    }
}
