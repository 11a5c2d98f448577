namespace Assets.Scripts.Models
{
    /// <summary>
    /// A placed object that hits from the tool in hand wear down and finally destroy.
    /// </summary>
    public interface IDestructibleThing
    {
        void Hit(ItemHolder item);
        float GetHp();
        float GetMaxHp();
    }
}
