using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// An object the player uses with the use button. A false Use means it cannot be used now.
    /// Unless OneTimeUse, the player keeps it as the current usable object, and the next use click
    /// calls Use again to close it.
    /// </summary>
    public interface IBaseInteractive
    {
        bool OneTimeUse { get; set; }
        GameObject MainGameObject { get; set; }
        /// <summary>
        /// The id the world pools know it by across the network.
        /// </summary>
        int GlobalId { get; set; }
        bool Use(PlayerViewController pvc = null);
        bool IsUsing();
    }
}
