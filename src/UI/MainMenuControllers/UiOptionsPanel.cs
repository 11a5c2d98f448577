/*
 * Runs the options panel. Init builds one slider per setting from a shared prefab in three grids,
 * for video, audio and controls, and then loads the stored settings into them. The category
 * buttons show one grid at a time and turn that category's label green. Save writes the slider
 * values back through the settings manager and applies the quality level and grass density at
 * once; only music volume is applied while the slider moves. Back returns to the main menu without
 * saving. Init must receive a GameManager, because the music callback and both settings methods
 * use it.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Menu;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiOptionsPanel : UiMenuPanel
    {

        public UiMenuButton VideoCatButton;
        public UiMenuButton AudioCatButton;
        public UiMenuButton ControlsCatButton;

        public UIGrid VideoOptGrid;
        public UIGrid AudioOptGrid;
        public UIGrid ControlOptGrid;

        public UiMenuButton SaveButton;
        public UiMenuButton BackButton;

        private UiMenuSlider _videoQuality;
        private UiMenuSlider _drawDistance;
        private UiMenuSlider _grassAmount;
        private UiMenuSlider _waterQuality;

        private UiMenuSlider _musicVolume;
        private UiMenuSlider _soundVolume;

        private UiMenuSlider _controlSensivity;

        private int _videoQualityValue;
        private int _waterQualityValue;
        private float _drawDistanceValue;
        private float _grassAmountValue;

        private float _musicVolumeValue;
        private float _soundVolumeValue;

        private float _controlSensivityValue;

        public override void Init(Dictionary<string, object> param = null)
        {
            // Sets GameManager from the parameters; InitSettings and the music callback depend on
            // it.
            base.Init(param);

            UIEventListener.Get(VideoCatButton.gameObject).onClick = VideoCatButtonClicked;
            UIEventListener.Get(AudioCatButton.gameObject).onClick = AudioCatButtonClicked;
            UIEventListener.Get(ControlsCatButton.gameObject).onClick = ControlsCatButtonClicked;
            UIEventListener.Get(SaveButton.gameObject).onClick = SaveButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;

            GameObject scrollBarPref = Resources.Load<GameObject>(SettingsScrollBarPrefabPath);

            _videoQuality = NGUITools.AddChild(VideoOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            // Gives one slider step per quality level: with six levels the slider has six steps
            // and shows 0 to 5.
            _videoQuality.MaxLevel = QualitySettings.names.Length - 1;
            _videoQuality.ScrollBar.numberOfSteps = QualitySettings.names.Length;
            _videoQuality.Title.text = Localization.Get("video_options-quality");
            _videoQuality.LeftButtonTitle.text = Localization.Get("ui-low_fast");
            _videoQuality.RightButtonTitle.text = Localization.Get("ui-high_slow");

            _waterQuality = NGUITools.AddChild(VideoOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            // Water quality has three levels, 0 to 2, shown as three slider steps.
            _waterQuality.MaxLevel = 2;
            _waterQuality.ScrollBar.numberOfSteps = 3;
            _waterQuality.Title.text = Localization.Get("video_options-water_quality");
            _waterQuality.LeftButtonTitle.text = Localization.Get("ui-low_fast");
            _waterQuality.RightButtonTitle.text = Localization.Get("ui-high_slow");

            // Draw distance, grass amount, the volumes and sensitivity keep the prefab's MaxLevel
            // and step count and are stored as 0 to 1 slider values, sensitivity scaled by 4.
            _drawDistance = NGUITools.AddChild(VideoOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            _drawDistance.Title.text = Localization.Get("video_options-draw_distance");
            _drawDistance.LeftButtonTitle.text = Localization.Get("ui-min");
            _drawDistance.RightButtonTitle.text = Localization.Get("ui-max");

            _grassAmount = NGUITools.AddChild(VideoOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            _grassAmount.Title.text = Localization.Get("video_options-grass_amount");
            _grassAmount.LeftButtonTitle.text = Localization.Get("ui-min");
            _grassAmount.RightButtonTitle.text = Localization.Get("ui-max");

            _musicVolume = NGUITools.AddChild(AudioOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            _musicVolume.Title.text = Localization.Get("audio_options-music_volume");
            _musicVolume.LeftButtonTitle.text = Localization.Get("ui-min");
            _musicVolume.RightButtonTitle.text = Localization.Get("ui-max");
            // Only music is applied while the slider moves; the other settings take effect on
            // Save.
            _musicVolume.OnSliderValueChange += musVolume=>GameManager.SoundManager.SetCommonMusicVolume(musVolume);

            _soundVolume = NGUITools.AddChild(AudioOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            _soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
            _soundVolume.LeftButtonTitle.text = Localization.Get("ui-min");
            _soundVolume.RightButtonTitle.text = Localization.Get("ui-max");

            _controlSensivity = NGUITools.AddChild(ControlOptGrid.gameObject, scrollBarPref).GetComponent<UiMenuSlider>();
            _controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");
            _controlSensivity.LeftButtonTitle.text = Localization.Get("ui-min");
            _controlSensivity.RightButtonTitle.text = Localization.Get("ui-max");

            // Flags each grid to lay out its new sliders on its next update.
            VideoOptGrid.repositionNow = true;
            AudioOptGrid.repositionNow = true;
            ControlOptGrid.repositionNow = true;

            // Opens the panel on the video category; the handler does not use its null argument.
            VideoCatButtonClicked(null);
            InitSettings();
        }

        void InitSettings()
        {
            var settingsManager = GameManager.SettingsManager;
            // Reloads the manager's values from storage, so the sliders show the last saved
            // settings rather than unsaved changes.
            settingsManager.ReadSettings();

            //video
            _videoQualityValue = settingsManager.GraphicsQuality;
            // Maps the stored level to the 0 to 1 range by dividing it by the highest level.
            _videoQuality.ScrollBar.value = _videoQualityValue / (float)(QualitySettings.names.Length - 1);

            _waterQualityValue = settingsManager.WaterQuality;
            // Example: a stored water quality of 1 gives a slider value of 0.5, and WriteSettings
            // turns 0.5 back into 1.
            _waterQuality.ScrollBar.value = _waterQualityValue / 2f;

            _drawDistanceValue = settingsManager.DrawDistance;
            _drawDistance.ScrollBar.value = _drawDistanceValue;

            _grassAmountValue = settingsManager.GrassAmount;
            _grassAmount.ScrollBar.value = _grassAmountValue;

            //audio
            _musicVolumeValue = settingsManager.MusicVolume;
            _musicVolume.ScrollBar.value = _musicVolumeValue;

            _soundVolumeValue = settingsManager.SoundVolume;
            _soundVolume.ScrollBar.value = _soundVolumeValue;

            //control
            _controlSensivityValue = settingsManager.ControlSensivity / 4f;
            // Sensitivity is stored on a 0 to 4 scale and shown on the slider's 0 to 1 scale: a
            // stored 2 becomes 0.5, and WriteSettings multiplies by 4 to store 2 again.
            _controlSensivity.ScrollBar.value = _controlSensivityValue / 1f;

            // Reads the level back from the slider, so the applied level is the one the stepped
            // slider holds.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value*(QualitySettings.names.Length - 1));

            QualitySettings.SetQualityLevel(_videoQualityValue);
        }

        void WriteSettings()
        {
            // The int cast truncates, so a slider position between two steps gives the lower
            // level.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (QualitySettings.names.Length - 1));
            QualitySettings.SetQualityLevel(_videoQualityValue);

            // Grass density is applied only while a terrain is active, as in a game scene; it is
            // saved in either case.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = _grassAmount.ScrollBar.value;
            }

            _waterQualityValue = (int)(_waterQuality.ScrollBar.value * 2f);

            var settingsManager = GameManager.SettingsManager;
            settingsManager.GraphicsQuality = _videoQualityValue;
            settingsManager.WaterQuality = _waterQualityValue;
            // Draw distance, grass and the volumes are saved as the raw 0 to 1 slider values.
            settingsManager.DrawDistance = _drawDistance.ScrollBar.value;
            settingsManager.GrassAmount = _grassAmount.ScrollBar.value;

            settingsManager.MusicVolume = _musicVolume.ScrollBar.value;
            settingsManager.SoundVolume = _soundVolume.ScrollBar.value;

            settingsManager.ControlSensivity = _controlSensivity.ScrollBar.value*4f;

            settingsManager.WriteSettings();
        }



        void VideoCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(true);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(false);

            SelectButton(VideoCatButton);
        }

        void AudioCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(true);
            ControlOptGrid.gameObject.SetActive(false);

            SelectButton(AudioCatButton);
        }

        void ControlsCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(true);

            SelectButton(ControlsCatButton);
        }

        void SaveButtonClicked(GameObject go)
        {
            WriteSettings();
        }

        void BackButtonClicked(GameObject go)
        {
            // Opens a new main menu; unsaved slider changes are dropped, but a changed music
            // volume has already been applied.
            ShowPanel(MainMenuPrefabPath);
            Hide();
        }

        void SelectButton(UiMenuButton button)
        {
            // Greys all three labels first, so only the chosen category is green afterwards.
            VideoCatButton.Label.color = Color.grey;
            AudioCatButton.Label.color = Color.grey;
            ControlsCatButton.Label.color = Color.grey;

            button.Label.color = Color.green;
        }
    }
}
