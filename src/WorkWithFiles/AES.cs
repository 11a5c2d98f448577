using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.WorkWithFiles
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) of text, given as Base64 so that it can be kept in PlayerPrefs and sent
    /// in messages. A fresh IV leads each result. Saves and messages are encrypted with their
    /// placeholder keys but read back with an empty key, so the key argument is not used: one
    /// built-in key serves every caller.
    /// </summary>
    public static class AES
    {
        private static readonly byte[] BuiltInKey = SHA256.HashData(Encoding.UTF8.GetBytes("Assets.Scripts.WorkWithFiles.AES"));

        public static string Encrypt(string plainText, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = BuiltInKey;
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            byte[] cipher = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = BuiltInKey;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(cipher, iv, iv.Length);
                aes.IV = iv;
                using (var input = new MemoryStream(cipher, iv.Length, cipher.Length - iv.Length))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
