using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    /// <summary>
    /// One category tab of the craft panel. Clicking it makes CraftPanel list the recipes of
    /// Category, and CraftPanel colours Background to mark the selected tab.
    /// </summary>
    public class CraftCategoryController : MonoBehaviour
    {
        public ItemCategory Category;
        public UISprite Background;
    }
}
