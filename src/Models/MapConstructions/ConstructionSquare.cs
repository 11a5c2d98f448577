/*
 * Plain data for one foundation's grid cell: its position, its foundation item id and, per stage,
 * the item id in each of six part slots keyed by the static slot names. PrepareToSave snapshots a
 * live foundation into StagesList, and the foundation controller also sends this object in
 * multiplayer messages. Once Destroy or ClearDestroy has run, the square refuses to prepare for
 * saving.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionSquare
    {
        #region Public Fields

        public float Height;
        public string FoundationItemId;

        public List<Dictionary<string, string>> StagesList;

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// Slot keys shared by GetStageTemplate and PrepareToSave, so saved dictionaries always
        /// carry all six.
        /// </summary>
        public static string Lwall = "L_Wall";
        public static string Rwall = "R_Wall";
        public static string Dwall = "D_Wall";
        public static string Uwall = "U_Wall";
        public static string Ceil = "Ceil";
        public static string Stairs = "Stairs";

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Changed only through SetPosition.
        /// </summary>
        public int PosX { get; private set; }
        public int PosZ { get; private set; }
        public bool IsDestroyed { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public void SetPosition(int posX, int posZ)
        {
            PosX = posX;
            PosZ = posZ;
        }

        /// <summary>
        /// Rebuilds StagesList on every call, in stage order. A stage holding only a ceiling yields
        /// its item id under Ceil and empty strings under the other five keys.
        /// </summary>
        public bool PrepareToSave(ConstructionFoundationController foundationController)
        {
            if (IsDestroyed)
                return false;

            FoundationItemId = foundationController.FoundationItemId;
            StagesList = new List<Dictionary<string, string>>();
            foreach (var stage in foundationController.StagesControllers)
            {
                var template = GetStageTemplate();
                if (stage.UWall != null)
                {
                    template[Uwall] = stage.UWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                if (stage.DWall != null)
                {
                    template[Dwall] = stage.DWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                if (stage.RWall != null)
                {
                    template[Rwall] = stage.RWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                if (stage.LWall != null)
                {
                    template[Lwall] = stage.LWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                if (stage.Ceiling != null)
                {
                    template[Ceil] = stage.Ceiling.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                if (stage.Stairs != null)
                {
                    template[Stairs] = stage.Stairs.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                }
                StagesList.Add(template);
            }

            return true;
        }

        /// <summary>
        /// Returns a fresh dictionary on each call, with every slot empty, so stages never share
        /// one.
        /// </summary>
        public static Dictionary<string, string> GetStageTemplate()
        {
            var template = new Dictionary<string, string>();
            template[Lwall] = string.Empty;
            template[Rwall] = string.Empty;
            template[Dwall] = string.Empty;
            template[Uwall] = string.Empty;
            template[Ceil] = string.Empty;
            template[Stairs] = string.Empty;

            return template;
        }

        /// <summary>
        /// Same effect as Destroy; nothing here resets IsDestroyed.
        /// </summary>
        public void ClearDestroy()
        {
            IsDestroyed = true;
        }

        public void Destroy()
        {
            IsDestroyed = true;
        }

        #endregion Public Methods
    }
}
