namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// How an item in hand attacks: which placer, hands and attack path it takes.
    /// </summary>
    public enum WeaponCategory
    {
        None,
        Melee,
        Bow,
        Pistol,
        Rifle,
        FishingRod
    }
}
