/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, producing and accepting Base64 text.
 * The key is derived from the passphrase on each call with PasswordDeriveBytes and no salt, and
 * the IV is a fixed field. As a result, the same plaintext and passphrase always yield the same
 * ciphertext.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace SerialCheck
{
    class StringCipher
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int keysize = 256;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // keysize / 8 asks for 32 bytes, which selects a 256-bit key; the block size stays at
            // the Rijndael default of 128 bits.
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            var memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock pads and writes the last block; without it, memoryStream would lack
            // the final block of ciphertext.
            cryptoStream.FlushFinalBlock();
            byte[] cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            symmetricKey.Clear();
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            var memoryStream = new MemoryStream(cipherTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Padding makes the ciphertext at least as long as the plaintext, so a buffer of the
            // ciphertext's length can hold the result; decryptedByteCount trims the unused tail.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            symmetricKey.Clear();
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

        /// <summary>
        /// Encrypt and Decrypt both use this shared IV, so data encrypted with one passphrase
        /// decrypts only under the same passphrase and these same bytes.
        /// </summary>
        private static readonly byte[] initVectorBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
    }
}
