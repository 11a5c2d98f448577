using Assets.Scripts.Models.Items.Farming;
using Assets.Scripts.Models.MapConstructions;
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Сохраняемая модель игровой сцены.
    /// </summary>
    public class SceneSaveModel
    {
        /// <summary>
        /// Имя сцены.
        /// </summary>
        public string SceneName;

        /// <summary>
        /// Строительные квадраты.
        /// </summary>
        public List<ConstructionSquare> ConstructionSquares;

        /// <summary>
        /// Предметы на земле.
        /// </summary>
        public List<GroundItemSaveModel> GroundItems;

        /// <summary>
        /// Грядки.
        /// </summary>
        public List<GardenBedModel> GardenBeds;

        /// <summary>
        /// Машины.
        /// </summary>
        public List<CarSaveModel> Cars;
    }
}
