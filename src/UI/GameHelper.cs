/*
 * UI helpers for sprite sizing and time text.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public static class GameHelper
    {
        public static void SetSpriteSizeByHeight(UISprite sprite, int height)
        {
            sprite.MakePixelPerfect();

            // A native 32x64 sprite set to height 32 gives coef 0.5 and width 16; fractional
            // widths are truncated.
            var coef = (float) height/sprite.height;

            sprite.height = height;
            float width = sprite.width*coef;
            sprite.width = (int) width;
        }

        public static string GetLocalizedTimeSpan(TimeSpan timeSpan)
        {
            return "h: " + timeSpan.Hours + " m: " + timeSpan.Minutes + " s: " + timeSpan.Seconds;
        }
    }
}
