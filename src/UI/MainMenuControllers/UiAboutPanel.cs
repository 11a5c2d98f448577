/*
 * About screen whose Back button shows the main menu panel and hides this one; Start calls Init so
 * the button is wired up when the panel appears.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiAboutPanel : UiMenuPanel
    {
        public UiMenuButton BackButton;

        private void Start()
        {
            Init();
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);

            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        private void BackButtonClicked(GameObject go)
        {
            ShowPanel(MainMenuPrefabPath);
            Hide();
        }
    }
}
