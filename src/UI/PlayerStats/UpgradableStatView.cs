using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.PlayerStats
{
    /// <summary>
    /// One skill in the character stats window: localized name and icon, the level reached, and
    /// the progress towards the current level's threshold as a label and a fill.
    /// </summary>
    public class UpgradableStatView : MonoBehaviour
    {
        public UILabel NameLabel;
        public UISprite IconSprite;
        public UILabel LevelLabel;
        public UILabel ProgressLabel;
        public UISprite FillSprite;

        private PlayerStatUpgradable _stat;

        /// <summary>
        /// Name and icon do not change, so they are set here once. Values follow in UpdateView.
        /// </summary>
        public void Initialize(PlayerStatUpgradable stat)
        {
            _stat = stat;
            NameLabel.text = Localization.Get(_stat.StatNameLocalized);
            IconSprite.spriteName = _stat.StatIcon;
            UpdateView();
        }

        /// <summary>
        /// Needs Initialize first. For example, Strength 120 at level 1 (threshold 250) shows
        /// "1", "120/250" and a fill of 0.48.
        /// </summary>
        public void UpdateView()
        {
            LevelLabel.text = _stat.CurrentLevel.ToString();
            ProgressLabel.text = _stat.CurrentValue.ToString("0") + "/" + _stat.MaxOnLevels[_stat.CurrentLevel].ToString("0");
            FillSprite.fillAmount = _stat.GetProgressToCurrentLevel();
        }
    }
}
