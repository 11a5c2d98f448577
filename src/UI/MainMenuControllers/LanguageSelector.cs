/*
 * Flag button that cycles the game's language. Start restores the saved choice, or on first run
 * picks Russian on a Russian system and English otherwise and saves that choice. Each click moves
 * to the next of nine languages, wrapping to the first, then saves it and updates Localization and
 * the flag sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class LanguageSelector : MonoBehaviour
    {
        public UISprite FlagSprite;

        /// <summary>
        /// Maps each language name to the name of its flag sprite.
        /// </summary>
        private Dictionary<string, string> _langToFlag;

        private List<string> _languageKeyList;
        private string _currentLanguage;
        private int _currentLanguageId;

        private void Start()
        {
            _langToFlag = new Dictionary<string, string>();
            _langToFlag["English"] = "Flag_UsEng";
            _langToFlag["Russian"] = "Flag_Russia";
            _langToFlag["Italian"] = "Flag_Italy";
            _langToFlag["German"] = "Flag_Germany";
            _langToFlag["French"] = "Flag_France";
            _langToFlag["Spanish"] = "Flag_Spain";
            _langToFlag["Portuguese"] = "Flag_Portugal";
            _langToFlag["Turkish"] = "Flag_Turkey";
            _langToFlag["Polish"] = "Flag_Poland";

            // Click order. Every entry has a flag in _langToFlag, so the lookup in OnClick always
            // finds one.
            _languageKeyList = new List<string>{"English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish" };

            // On this path the saved language sets the index, Localization.language and the flag.
            // A saved name missing from the list gives index -1, so the next click goes to the
            // first entry.
            if (PlayerPrefs.HasKey("Language"))
            {
                _currentLanguage = PlayerPrefs.GetString("Language");
                _currentLanguageId = _languageKeyList.IndexOf(_currentLanguage);
                Localization.language = _currentLanguage;
                string flag;
                // A saved name with no flag entry leaves the sprite as it was.
                if (_langToFlag.TryGetValue(_currentLanguage, out flag))
                {
                    FlagSprite.spriteName = flag;
                }
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    _currentLanguage = "Russian";
                }
                else
                {
                    _currentLanguage = "English";
                }

                _currentLanguageId = _languageKeyList.IndexOf(_currentLanguage);
                // Saving here sends later starts down the saved-language path.
                PlayerPrefs.SetString("Language", _currentLanguage);
                Localization.language = _currentLanguage;
                FlagSprite.spriteName = _langToFlag[_currentLanguage];
            }
        }

        private void OnClick()
        {
            // Example: from Polish at index 8, the index becomes 9, which equals Count, so it
            // wraps to English at 0.
            _currentLanguageId++;
            if (_currentLanguageId >= _languageKeyList.Count)
            {
                _currentLanguageId = 0;
            }
            _currentLanguage = _languageKeyList[_currentLanguageId];
            PlayerPrefs.SetString("Language", _currentLanguage);
            Localization.language = _currentLanguage;
            FlagSprite.spriteName = _langToFlag[_currentLanguage];
        }
    }
}
