/*
 * Encrypt and Decrypt are inverses. Encrypt derives the key, makes a random IV and returns Base64
 * of the IV followed by the ciphertext; Decrypt splits that back apart. Both must be given the
 * same key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.WorkWithFiles
{
    /// <summary>
    /// AES-256 (CBC) for texts kept on the device: the key is the SHA-256 of the given key string,
    /// a fresh IV leads each Base64 result.
    /// </summary>
    public static class AES
    {
        public static string Encrypt(string plainText, string key)
        {
            using (var aes = Aes.Create())
            {
                // The 32-byte SHA-256 digest selects AES-256, whatever the length of the key
                // string.
                aes.Key = KeyBytes(key);
                aes.GenerateIV();
                var plain = Encoding.UTF8.GetBytes(plainText);
                using (var encryptor = aes.CreateEncryptor())
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    // Aes.Create pads with PKCS7 by default, so 5 UTF-8 bytes become one 16-byte
                    // block. With the IV that makes 32 bytes, or 44 Base64 characters.
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    stream.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = KeyBytes(key);
                // BlockSize is 128 bits, so the first 16 bytes are read as the IV.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static byte[] KeyBytes(string key)
        {
            using (var sha = SHA256.Create())
            {
                // A null key hashes the same as an empty one.
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
        }
    }
}
