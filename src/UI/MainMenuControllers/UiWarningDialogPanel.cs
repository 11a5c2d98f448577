/*
 * Shows a warning with one back button that closes it. Init sets the text from a localization key
 * under "text", or uses the "localizedText" value as it is.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiWarningDialogPanel : UiMenuPanel
    {

        public UiMenuButton BackButton;
        public UILabel WarningText;

        void Start () 
        {
            // Wired in Start, so the button works whether or not Init was called.
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public override void Init (Dictionary<string, object> param = null)
        {
            base.Init(param);

            if (param != null)
            {
                if (param.ContainsKey("text"))
                {
                    WarningText.text = Localization.Get(param["text"] as string);
                }

                // Checked second, so "localizedText" wins when both keys are given.
                if (param.ContainsKey("localizedText"))
                {
                    WarningText.text = param["localizedText"] as string;
                }
            }
        }

        void BackButtonClicked(GameObject go)
        {
            Hide();
        }
    }
}
