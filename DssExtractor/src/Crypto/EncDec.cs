using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
    /// <summary>
    /// Symmetric encryption of short texts (the Reg.dat lines and the configured passwords), keyed
    /// from a password. The cipher text is Base64.
    /// </summary>
    public static class EncDec
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("DssExtractor.EncDec");

        public static string Encrypt(string clearText, string password)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            return Convert.ToBase64String(Transform(clearBytes, password, true));
        }

        /// <summary>
        /// Throws (FormatException, CryptographicException) on text that Encrypt did not make with
        /// this password.
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            return Encoding.Unicode.GetString(Transform(cipherBytes, password, false));
        }

        private static byte[] Transform(byte[] data, string password, bool encrypt)
        {
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(password, Salt, 1000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes.GetBytes(32);
                aes.IV = keyBytes.GetBytes(16);
                ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                        cs.Write(data, 0, data.Length);
                    return ms.ToArray();
                }
            }
        }
    }
}
