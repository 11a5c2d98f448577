/*
 * Keeps seven user settings (control sensitivity, volumes, draw distance, graphics, water and
 * grass levels) as one JSON object stored under the PlayerPrefs key "SavedSettings". ReadSettings
 * parses that object and fills each field, falling back to a default for any missing key. When the
 * key does not exist at all, it assigns the defaults and writes them at once, so the next read
 * finds stored data. WriteSettings saves the current field values under the same key names that
 * ReadSettings looks up. Until ReadSettings runs or the fields are set, every field holds zero.
 */
using fastJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Управление настройками.
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// Чувствительность управления.
        /// </summary>
        public float ControlSensivity;

        /// <summary>
        /// Уровень травы.
        /// </summary>
        public float GrassAmount;

        /// <summary>
        /// Уровень громкости звуков.
        /// </summary>
        public float SoundVolume;

        /// <summary>
        /// Уровень громкости музыки.
        /// </summary>
        public float MusicVolume;

        /// <summary>
        /// Уровень дистанции отрисовки.
        /// </summary>
        public float DrawDistance;

        /// <summary>
        /// Качество графики.
        /// </summary>
        public int GraphicsQuality;

        /// <summary>
        /// Качество воды.
        /// </summary>
        public int WaterQuality;

        /// <summary>
        /// Считать настройки.
        /// </summary>
        public void ReadSettings()
        {
            if (PlayerPrefs.HasKey("SavedSettings"))
            {
                string text = PlayerPrefs.GetString("SavedSettings");
                // The parser returns numbers as boxed values of its own numeric type, so the
                // helpers below convert them instead of casting.
                Dictionary<string, object> settingsDict = JSON.Instance.Parse(text) as Dictionary<string, object>;

                // Each fallback here equals the value in WriteDefaults, so a key missing from
                // older saved data gets the same value as a first run; for example, stored JSON
                // without "GrassAmount" gives 0.0.
                ControlSensivity = GetFloat(settingsDict, "ControlSensivity", 0.5f);
                SoundVolume = GetFloat(settingsDict, "SoundVolume", 0.5f);
                MusicVolume = GetFloat(settingsDict, "MusicVolume", 0.30f);
                DrawDistance = GetFloat(settingsDict, "DrawDistance", 0.5f);
                GraphicsQuality = GetInt(settingsDict, "GraphicsQuality", 1);
                WaterQuality = GetInt(settingsDict, "WaterQuality", 0);
                GrassAmount = GetFloat(settingsDict, "GrassAmount", 0.0f);
            }
            else
            {
                // Defaults are assigned first so that WriteSettings has values to persist.
                WriteDefaults();
                WriteSettings();
            }
        }

        /// <summary>
        /// The key names must match those read in ReadSettings; a renamed key makes that setting
        /// fall back to its default on the next read. PlayerPrefs.Save writes the change to storage
        /// at once.
        /// </summary>
        public void WriteSettings()
        {
            Dictionary<string, object> settingsDict = new Dictionary<string, object>();
            settingsDict["ControlSensivity"] = ControlSensivity;
            settingsDict["SoundVolume"] = SoundVolume;
            settingsDict["MusicVolume"] = MusicVolume;
            settingsDict["DrawDistance"] = DrawDistance;
            settingsDict["GraphicsQuality"] = GraphicsQuality;
            settingsDict["WaterQuality"] = WaterQuality;
            settingsDict["GrassAmount"] = GrassAmount;

            string text = JSON.Instance.ToJSON(settingsDict);
            PlayerPrefs.SetString("SavedSettings", text);
            PlayerPrefs.Save();
        }

        private void WriteDefaults()
        {
            ControlSensivity = 0.5f;
            SoundVolume = 0.5f;
            MusicVolume = 0.3f;
            DrawDistance = 0.5f;
            GraphicsQuality = 1;
            WaterQuality = 0;
            GrassAmount = 0.0f;
        }

        /// <summary>
        /// Convert.ToSingle accepts any boxed number, such as a double 0.3 becoming 0.3f; a
        /// non-numeric value makes Convert throw.
        /// </summary>
        private float GetFloat(Dictionary<string, object> sourceDict, string objKey, float defaultValue = 0f)
        {
            if (sourceDict.ContainsKey(objKey))
            {
                return Convert.ToSingle(sourceDict[objKey]);
            }

            return defaultValue;
        }

        /// <summary>
        /// Convert.ToInt32 rounds a fractional value to the nearest even integer, so a stored 1.5
        /// gives 2 and 2.5 also gives 2.
        /// </summary>
        private int GetInt(Dictionary<string, object> sourceDict, string objKey, int defaultValue = 0)
        {
            if (sourceDict.ContainsKey(objKey))
            {
                return Convert.ToInt32(sourceDict[objKey]);
            }

            return defaultValue;
        }
    }
}
