namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// A placed object the player can pick up, carry and put down again.
    /// </summary>
    public interface IMoveable
    {
        /// <summary>
        /// Attaches the object to the player; false when it cannot be carried.
        /// </summary>
        bool Grab(PlayerViewController player);
        bool Place();
    }
}
