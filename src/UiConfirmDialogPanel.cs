/*
 * Warning dialog with an added Yes button. Pressing it runs the OnConfirm callback if one is set
 * and then destroys the dialog's game object, so the dialog cannot confirm twice.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

public class UiConfirmDialogPanel : UiWarningDialogPanel
{
    public UiMenuButton YesButton;
    public UILabel TitleLabel;

    public Action OnConfirm;

    public override void Init(Dictionary<string, object> param = null)
    {
        base.Init(param);

        UIEventListener.Get(YesButton.gameObject).onClick = YesButtonClicked;
    }

    private void YesButtonClicked(GameObject go)
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }

        Destroy(this.gameObject);
    }
}
