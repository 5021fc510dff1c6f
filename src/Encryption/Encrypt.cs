using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// AES (CBC, PKCS7 padding) over the game's tables and save, with the content as Base64 and an
    /// SHA-1 hash of the plain text as lower-case hex. The key is the SHA-256 of the dummy text
    /// followed by the first string, and the IV the first 16 bytes of the SHA-256 of the dummy
    /// text followed by the second string. The dummy text is empty until SetDummy gives one, so
    /// data made with a dummy only reads back once the same dummy is set.
    /// </summary>
    public static class Encrypt
    {
        private static string dummy = string.Empty;

        /// <summary>
        /// Sets the text mixed into every key and IV made after this call; null counts as empty.
        /// </summary>
        public static void SetDummy(string text)
        {
            dummy = text ?? string.Empty;
        }

        /// <summary>
        /// Decrypts Base64 content made by EncodeEncryptPKCS7Padding with the same two strings.
        /// Throws FormatException or CryptographicException on text it can't decrypt.
        /// </summary>
        public static string DecryptAESPKCS7Padding(string text, string keyAddress, string ivAddress)
        {
            return DecryptAESPKCS7Padding(text, keyAddress, ivAddress, true);
        }

        /// <summary>
        /// As the three-argument form; with throwOnFail false, text that can't be decrypted gives
        /// an empty string instead of an exception.
        /// </summary>
        public static string DecryptAESPKCS7Padding(string text, string keyAddress, string ivAddress, bool throwOnFail)
        {
            try
            {
                byte[] cipher = Convert.FromBase64String(text);

                using (Aes aes = createAes(keyAddress, ivAddress))
                {
                    byte[] plain = aes.DecryptCbc(cipher, aes.IV, PaddingMode.PKCS7);
                    return new UTF8Encoding(false, true).GetString(plain);
                }
            }
            catch (Exception)
            {
                if (throwOnFail)
                    throw;

                return string.Empty;
            }
        }

        /// <summary>
        /// Encrypts the text: Content is the Base64 cipher text, Hash the SHA-1 of the plain text
        /// as VerifySHA1Hash checks it.
        /// </summary>
        public static Dictionary<ENCODEKEY, string> EncodeEncryptPKCS7Padding(string text, string keyAddress, string ivAddress)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            string content;

            using (Aes aes = createAes(keyAddress, ivAddress))
            {
                content = Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV, PaddingMode.PKCS7));
            }

            Dictionary<ENCODEKEY, string> result = new Dictionary<ENCODEKEY, string>();
            result.Add(ENCODEKEY.Hash, getSHA1Hash(text));
            result.Add(ENCODEKEY.Content, content);
            return result;
        }

        /// <summary>
        /// True when the hex hash (either letter case) is the SHA-1 of the text's UTF-8 bytes.
        /// </summary>
        public static bool VerifySHA1Hash(string text, string hash)
        {
            if (text == null || hash == null)
                return false;

            return string.Equals(getSHA1Hash(text), hash.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static string getSHA1Hash(string text)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        private static Aes createAes(string keyAddress, string ivAddress)
        {
            byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(dummy + keyAddress));
            byte[] iv = new byte[(int)EncryptLevel.MID / 8];
            Array.Copy(SHA256.HashData(Encoding.UTF8.GetBytes(dummy + ivAddress)), iv, iv.Length);

            Aes aes = Aes.Create();
            aes.KeySize = (int)EncryptLevel.HIGH;
            aes.Key = key;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
