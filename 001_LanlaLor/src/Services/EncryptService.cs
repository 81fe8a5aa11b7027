using System;
using System.Security.Cryptography;
using System.Text;

namespace LanlaLor.Services
{
    /// <summary>
    /// AES-GCM with a key derived from the given key text; the result is Base64 of salt, nonce,
    /// tag and cipher text, so it can be kept in settings. Decrypt throws on text it did not make
    /// or on a wrong key.
    /// </summary>
    public static class EncryptService
    {
        private const int SaltSize = 16, NonceSize = 12, TagSize = 16;

        public static string Encrypt(string text, string key)
        {
            if (string.IsNullOrEmpty(text)) return text;

            var salt = RandomNumberGenerator.GetBytes(SaltSize);
            var nonce = RandomNumberGenerator.GetBytes(NonceSize);
            var plain = Encoding.UTF8.GetBytes(text);
            var result = new byte[SaltSize + NonceSize + TagSize + plain.Length];

            using (var aes = new AesGcm(DeriveKey(key, salt), TagSize))
                aes.Encrypt(nonce, plain, result.AsSpan(SaltSize + NonceSize + TagSize), result.AsSpan(SaltSize + NonceSize, TagSize));

            salt.CopyTo(result, 0);
            nonce.CopyTo(result, SaltSize);
            return Convert.ToBase64String(result);
        }

        public static string Decrypt(string text, string key)
        {
            var data = Convert.FromBase64String(text);
            if (data.Length < SaltSize + NonceSize + TagSize) throw new CryptographicException("Not an encrypted text");

            var plain = new byte[data.Length - SaltSize - NonceSize - TagSize];
            using (var aes = new AesGcm(DeriveKey(key, data.AsSpan(0, SaltSize).ToArray()), TagSize))
                aes.Decrypt(data.AsSpan(SaltSize, NonceSize), data.AsSpan(SaltSize + NonceSize + TagSize),
                    data.AsSpan(SaltSize + NonceSize, TagSize), plain);

            return Encoding.UTF8.GetString(plain);
        }

        private static byte[] DeriveKey(string key, byte[] salt) =>
            Rfc2898DeriveBytes.Pbkdf2(key ?? string.Empty, salt, 10000, HashAlgorithmName.SHA256, 32);
    }
}
