/*
 * Pairs an item with an ammo count and an amount stored as text offset by GameManager.RandomInt.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;

public class ItemHolder
{
    private string _amount;
    public int AmmoAmount;

    public ItemHolder(ItemBase item, int amount, int ammoAmount = 0)
    {
        Amount = amount;
        Item = item;
        AmmoAmount = ammoAmount;
    }

    /// <summary>
    /// If RandomInt were 1000, an amount of 5 would be kept as "1005" and read back as 1005 - 1000.
    /// An unset value is written as 0 on first read, and reading only matches writing while
    /// RandomInt stays the same.
    /// </summary>
    public int Amount
    {
        get
        {
            if (string.IsNullOrEmpty(_amount))
            {
                _amount = GameManager.RandomInt.ToString();
                return 0;
            }
            else
            {
                return int.Parse(_amount) - GameManager.RandomInt;
            }
        }
        protected set { _amount = (value + GameManager.RandomInt).ToString(); }
    }

    public ItemBase Item { get; protected set; }

    public void ChangeAmount(int modifier)
    {
        Amount += modifier;
    }
}
