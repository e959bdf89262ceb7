// Stand-in for the encryption of the outside library Belnelia.SupplyChain.DotNet.Util, which no
// package registry serves: AES with a key derived from the key text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Belnelia.SupplyChain.DotNet.Util
{
    public class Crypto
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Belnelia.Crypto");

        /// <summary>
        /// Encrypts the text under a fresh IV. The result is Base64 (IV, then cipher text), so it
        /// holds no comma.
        /// </summary>
        public string EcryptString(string Text, string Key)
        {
            using (Aes aes = CreateAes(Key))
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(Text);
                    crypto.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Reverses EcryptString with the same key text.
        /// </summary>
        public string DcryptString(string Text, string Key)
        {
            byte[] data = Convert.FromBase64String(Text);
            using (Aes aes = CreateAes(Key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string Key)
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(Key, Salt, 1000))
            {
                aes.Key = derived.GetBytes(32);
            }
            return aes;
        }
    }
}
