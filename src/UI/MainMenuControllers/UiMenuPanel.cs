/*
 * Base class for main-menu panels. The static Resources paths name the panel prefabs, and
 * ShowPanel creates one of them under the first UI root. Init takes the shared GameManager from a
 * parameter dictionary, and Hide destroys the panel. Subclasses override Init and call the base
 * first, so GameManager is set before they use it.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.MainMenuControllers
{
	public class UiMenuPanel : MonoBehaviour
	{
        /// <summary>
        /// Set only by Init when the parameters contain a "GameManager" key; otherwise it keeps its
        /// earlier value, which is null on a new panel.
        /// </summary>
        protected GameManager GameManager;

        public static string MainMenuPrefabPath                 = "Prefabs/UI/MainMenu/MainMenuPanel";
        public static string MultiplayerPanelPrefabPath         = "Prefabs/UI/MainMenu/MultiplayerPanel";
        public static string OptionsPanelPrefabPath             = "Prefabs/UI/MainMenu/OptionsPanel";
        public static string LoadSavedGameMainPanelPrefabPath   = "Prefabs/UI/MainMenu/LoadSaveGameMainPanel";
        public static string LoadingScreenPrefabPath            = "Prefabs/UI/MainMenu/LoadingScreen";
        public static string EarnMoneyPanelPrefabPath           = "Prefabs/UI/MainMenu/EarnMoneyPanel";
        public static string AboutPanelPrefabPath               = "Prefabs/UI/MainMenu/AboutPanel";

        public static string WarningDialogPanelPrefabPath       = "Prefabs/UI/MainMenu/WarningDialogPanel";
        public static string ConfirmDialogPanelPrefabPath       = "Prefabs/UI/MainMenu/ConfirmDialogPanel";
        public static string SettingsScrollBarPrefabPath        = "Prefabs/UI/MainMenu/SettingsScrollBar";

        public static void ClearAllPanels()
        {
            // Destroys every UiMenuPanel under the first UI root; Unity's Destroy takes effect at
            // the end of the frame.
            UiMenuPanel[] allPanels = UIRoot.list[0].gameObject.GetComponentsInChildren<UiMenuPanel>();
            for (int i = 0; i < allPanels.Length; i++)
            {
                Destroy(allPanels[i].gameObject);
            }
        }

        public static UiMenuPanel ShowPanel(string panelPath)
        {
            GameObject panelPref = Resources.Load<GameObject>(panelPath);
            // Returns null if the root of the prefab has no UiMenuPanel component.
            return NGUITools.AddChild(UIRoot.list[0].gameObject, panelPref).GetComponent<UiMenuPanel>();
        }

        public virtual void Init(Dictionary<string, object> param = null)
        {
            if (param != null)
            {
                if (param.ContainsKey("GameManager"))
                {
                    GameManager = param["GameManager"] as GameManager;
                }
              
            }
        }

        public virtual void Hide()
        {
            Destroy(gameObject);
        }
	}
}
