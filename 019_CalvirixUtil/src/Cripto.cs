/*
 * Derives one AES key and IV in the static constructor from a fixed password and salt, and uses
 * that pair for every call. Encrypt turns text into UTF-16 bytes, encrypts them and returns
 * Base64. Decrypt undoes those steps in reverse order, so it can reverse any string Encrypt
 * produced with the same password and salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Calvirix.Util
{
    public class Cripto
    {
        private static string _EncryptionKey = "<encryption-key>";
        private static byte[] _salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static byte[] _key;
        private static byte[] _IV;
        static Cripto()
        {
            // PBKDF2 with the library defaults (HMAC-SHA1, 1000 iterations). Changing the
            // password, the salt or the iteration count makes earlier ciphertext undecryptable.
            Rfc2898DeriveBytes pwd = new Rfc2898DeriveBytes(_EncryptionKey, _salt);
            _key = pwd.GetBytes(32);
            // The key is the first 32 bytes of the derived stream and the IV the next 16, so
            // swapping these two calls changes both values.
            _IV = pwd.GetBytes(16);
        }
        public static string Encrypt(string clearText)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            using (Aes encryptor = Aes.Create())
            {
                encryptor.Key = _key;
                encryptor.IV = _IV;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Closing flushes the final padded block into ms before ToArray reads it.
                        cs.Close();
                    }
                    clearText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return clearText;
        }
        public static string Decrypt(string cipherText)
        {
            // Restores '+' characters that arrived as spaces, as happens when Base64 passes
            // through URL form encoding.
            cipherText = cipherText.Replace(" ", "+");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes encryptor = Aes.Create())
            {
                encryptor.Key = _key;
                encryptor.IV = _IV;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    // This must use the same UTF-16 encoding as Encrypt to rebuild the original
                    // text.
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }
    }
}
