namespace Assets.Scripts.Models
{
    /// <summary>
    /// Информация о сохраненном крафте.
    /// </summary>
    public class SavedCraftSaveModel
    {
        /// <summary>
        /// Имя создаваемого.
        /// </summary>
        public string ItemName;
        /// <summary>
        /// Количество создаваемого.
        /// </summary>
        public int ItemAmount;
        /// <summary>
        /// Время начала крафта.
        /// </summary>
        public string StartCraftTime;
    }
}
