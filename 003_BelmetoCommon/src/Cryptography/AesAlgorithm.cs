namespace Belmeto.Common.Cryptography
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Encryption and decryption using AesAlgorithm.
    /// </summary>
    public static class AesAlgorithm
    {
        private const ushort BitsPerByte = 8;
        private const ushort DefaultKeySize = 256;
        private const ushort DefaultBlockSize = 128;
        private const PaddingMode DefaultPaddingMode = PaddingMode.PKCS7;

        /// <summary>
        /// Gets the size in Bytes for an encryption key.
        /// </summary>
        public static int KeySizeBytes
        {
            get { return DefaultKeySize / BitsPerByte; }
        }

        /// <summary>
        /// Gets the size in Bytes for an initialization vector (IV).
        /// </summary>
        public static int BlockSizeBytes
        {
            get { return DefaultBlockSize / BitsPerByte; }
        }

        /// <summary>
        /// Encrypts a plain text string using a key and initialization vector.
        /// </summary>
        /// <param name="plainText">Text to be encrypted.</param>
        /// <param name="key">Encryption key to use in the encryption.</param>
        /// <param name="initVector">Initialization vector (IV) to use in the encryption.</param>
        /// <returns>Encrypted bytes representing the plain text string.</returns>
        public static byte[] Encrypt(string plainText, byte[] key, byte[] initVector)
        {
            if (string.IsNullOrWhiteSpace(plainText))
            {
                throw new ArgumentNullException(nameof(plainText), "Must provide a plain text to be encrypted");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(nameof(key), "Must provide a key for encryption");
            }

            if (key.Length != KeySizeBytes)
            {
                throw new ArgumentOutOfRangeException(nameof(key), $"Key must be {DefaultKeySize} bits");
            }

            if (initVector == null || initVector.Length == 0)
            {
                throw new ArgumentNullException(nameof(initVector), "Must provide a initialization vector (IV) for encryption");
            }

            if (initVector.Length != BlockSizeBytes)
            {
                throw new ArgumentOutOfRangeException(nameof(initVector), $"Initialization vector (IV) must be {DefaultBlockSize} bits");
            }

            byte[] encryptedValue = null;

            try
            {
                using (AesManaged aesAlg = new AesManaged { KeySize = DefaultKeySize, BlockSize = DefaultBlockSize, Padding = DefaultPaddingMode })
                {
                    // Create encryptor objects for encryption
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(key, initVector);

                    // Create the streams used for encryption
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        using (CryptoStream csStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csStream))
                            {
                                swEncrypt.Write(plainText);
                            }

                            encryptedValue = memStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception ex) when (AesAlgorithmException.IsAesAlgorithmException(ex))
            {
                throw new AesAlgorithmException("Exception occurred during encrypt operation", ex);
            }

            return encryptedValue;
        }

        /// <summary>
        /// Decrypts a cipher text from encrypted bytes using a key and initialization vector.
        /// </summary>
        /// <param name="cipherText">Bytes to be decrypted.</param>
        /// <param name="key">Encryption key to use in the decryption.</param>
        /// <param name="initVector">Initialization vector (IV) to use in the decryption.</param>
        /// <returns>Decrypted plain text string.</returns>
        public static string Decrypt(byte[] cipherText, byte[] key, byte[] initVector)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText), "Must provide a cipher text to be decrypted");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(nameof(key), "Must provide a key for encryption");
            }

            if (key.Length != KeySizeBytes)
            {
                throw new ArgumentOutOfRangeException(nameof(key), $"Key must be {DefaultKeySize} bits");
            }

            if (initVector == null || initVector.Length == 0)
            {
                throw new ArgumentNullException(nameof(initVector), "Must provide a initialization vector (IV) for decryption");
            }

            if (initVector.Length != BlockSizeBytes)
            {
                throw new ArgumentOutOfRangeException(nameof(initVector), $"Initialization vector (IV) must be {DefaultBlockSize} bits");
            }

            string plainText = null;

            try
            {
                using (AesManaged aesAlg = new AesManaged { KeySize = DefaultKeySize, BlockSize = DefaultBlockSize, Padding = DefaultPaddingMode })
                {
                    // Create a decryptor object for decryption
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(key, initVector);

                    // Create the streams used for decryption
                    using (MemoryStream memStream = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrpt = new StreamReader(csStream))
                            {
                                plainText = srDecrpt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex) when (AesAlgorithmException.IsAesAlgorithmException(ex))
            {
                throw new AesAlgorithmException("Exception occurred during decrypt operation", ex);
            }

            return plainText;
        }
    }
}
