/*
 * Wraps a scroll bar as a labelled slider. It shows the value as a whole-number level out of
 * MaxLevel and passes each change to OnSliderValueChange as the raw 0 to 1 value.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiMenuSlider : MonoBehaviour
    {
        public UILabel Title;
        public UILabel LeftButtonTitle;
        public UILabel RightButtonTitle;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;

        public int MaxLevel = 100;
        public Action<float> OnSliderValueChange;

        void Start()
        {
            EventDelegate.Add(ScrollBar.onChange, OnSliderChange);
            // The level is truncated: a value of 0.5 with MaxLevel 100 shows "50 / 100".
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
        }

        void OnSliderChange()
        {
            AmountLabel.text = ((int) (ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
            if (OnSliderValueChange != null)
            {
                OnSliderValueChange(ScrollBar.value);
            }
        }

        void OnDestroy()
        {
            EventDelegate.Remove(ScrollBar.onChange, OnSliderChange);
        }
    }
}
