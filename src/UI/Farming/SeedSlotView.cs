/*
 * One seed entry in the garden bed list. It shows the icon, localized name and amount of its own
 * ItemHolder, and hides itself when it has none.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Farming
{
    public class SeedSlotView : MonoBehaviour 
    {
        public GameObject UseButton;
        public UISprite Icon;
        public UILabel NameLabel;
        public UILabel AmountLabel;

        public ItemHolder SeedItemHolder;

        public void Init(ItemHolder itemHolder)
        {
            // Copies the holder so that merging amounts in the list does not change the inventory.
            SeedItemHolder = new ItemHolder(itemHolder.Item, itemHolder.Amount);
            Refresh();
        }

        public void Refresh()
        {
            if (SeedItemHolder != null)
            {
                gameObject.SetActive(true);
                Icon.spriteName = SeedItemHolder.Item.IconSprite;
                NameLabel.text = Localization.Get(SeedItemHolder.Item.LocalizedName);
                AmountLabel.text = "x" + SeedItemHolder.Amount;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
