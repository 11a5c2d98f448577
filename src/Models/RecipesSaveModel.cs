using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Сущность сохраняемая в файл локальных рецептов.
    /// </summary>
    public class RecipesSaveModel
    {
        /// <summary>
        /// Коллекция ранее исследованных рецептов.
        /// </summary>
        public List<ItemBaseSaveModel> Items = new List<ItemBaseSaveModel>();
    }
}
