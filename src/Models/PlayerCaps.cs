/*
 * Keeps the player's caps count in PlayerPrefs under "FinInfo" as the AES-encrypted decimal text
 * of the value squared. Reading it back decrypts the text and takes the square root.
 */
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using System;

namespace Assets.Scripts.Models
{
    public class PlayerCaps : MonoBehaviour
    {
        public static void WriteCaps(long caps)
        {
            // Squaring comes before encryption: 12 caps is stored as the text "144", which GetCaps
            // turns back into 12.
            string encString = Convert.ToString(caps * caps);
            string preferencesCapString = AES.Encrypt(encString, "YOUR_AES_KEY");
            PlayerPrefs.SetString("FinInfo", preferencesCapString);
        }

        public static int GetCaps()
        {
            if (PlayerPrefs.HasKey("FinInfo"))
            {
                string preferencesCapString = PlayerPrefs.GetString("FinInfo");
                string decString = AES.Decrypt(preferencesCapString, "YOUR_AES_KEY");

                long capLong = Convert.ToInt64(decString);
                int cap = (int)Math.Sqrt(capLong);
                return cap;
            }

            int value = 0;
            if (PlayerPrefs.HasKey("PlayerCaps"))
            {
                value = PlayerPrefs.GetInt("PlayerCaps");
            }

            // With no "FinInfo" entry, the plain "PlayerCaps" integer, or 0 if absent, is
            // rewritten in the encrypted form, so later calls take the first branch.
            WriteCaps(value);

            return value;
        }
    }
}
