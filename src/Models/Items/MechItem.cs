namespace Assets.Scripts.Models.Items
{
    public class MechItem : ItemBase
    {
        /// <summary>
        /// A public field rather than a property. Every car part sets it to 100 when
        /// constructed.
        /// </summary>
        public float Condition;
    }
}
