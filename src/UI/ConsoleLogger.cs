using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// The multiplayer debug log. Made on first use, so it is there in every scene.
    /// </summary>
    public class ConsoleLogger
    {
        private static ConsoleLogger _instance;

        public static ConsoleLogger Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConsoleLogger();
                }
                return _instance;
            }
        }

        public void ShowLogText(string text)
        {
            Debug.Log(text);
        }
    }
}
