/*
 * Holds an item name string in a public field, with a parameterless constructor.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models
{
    public class ItemBaseSaveModel
    {
        public string ItemName;

        public ItemBaseSaveModel()
        {

        }
    }
}
