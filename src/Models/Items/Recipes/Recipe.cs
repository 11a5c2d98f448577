/*
 * Base for blueprint items: a usable, non-stackable item with generic keys, a blueprint icon and a
 * price of 100, which subclasses overwrite.
 */
namespace Assets.Scripts.Models.Items.Recipes
{
    public class Recipe : ItemBase
    {
        /// <summary>
        /// Public field that stays null until a subclass assigns it; every blueprint subclass shown
        /// does.
        /// </summary>
        public ItemBase RecipeItem;
        public Recipe()
        {
            Category = ItemCategory.None;
            Usable = true;
            IsStackable = false;
            Name = "Recipe";
            ShopPrice = 100;
            LocalizedName = "recipe";
            LocalizedType = "recipe";
            Description = "recipe";
            IconSprite = "blueprint_icon";
        }
    }
}
