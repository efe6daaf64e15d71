/*
 * Turns a whole byte buffer into AES ciphertext and back in one call each, under the key and IV
 * fixed at construction. Every call builds a fresh Aes object and transform, so no cipher state
 * carries over between calls.
 */
using System.Security.Cryptography;

namespace CallaTo
{
    /// <summary>
    /// Encrypts and decrypts whole buffers with AES under the given key and IV.
    /// </summary>
    public class SymetricEncryptorHelper
    {
        /// <summary>
        /// Holds the caller's array itself, so changing that array later changes what later calls
        /// use.
        /// </summary>
        private readonly byte[] key;
        private readonly byte[] iv;

        public SymetricEncryptorHelper(byte[] key, byte[] iv)
        {
            this.key = key;
            this.iv = iv;
        }

        public byte[] Encrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = aes.CreateEncryptor(key, iv))
            {
                // Aes.Create defaults to CBC with PKCS7 padding, so output is padded up to the
                // next 16-byte block: 20 bytes in gives 32 out, and 16 bytes in also gives 32.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = aes.CreateDecryptor(key, iv))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
