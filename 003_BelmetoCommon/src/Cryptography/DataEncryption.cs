namespace Belmeto.Common.Cryptography
{
    using System;
    using System.Text;

    /// <summary>
    /// Class that uses AesAlgorithm to encrypt and decrypt values
    /// </summary>
    public class DataEncryption
    {
        /// <summary>
        /// Encryption class that uses the key and initialization vector
        /// </summary>
        /// <param name="encryptionKey">Key to encrypt and decrypt values.</param>
        /// <param name="encryptionInitVector">Initialization vector used to encrypt and decrypt values.</param>
        public DataEncryption(string encryptionKey, string encryptionInitVector)
        {
            _key = Encoding.ASCII.GetBytes(encryptionKey);
            _initVector = Encoding.ASCII.GetBytes(encryptionInitVector);
        }

        private readonly byte[] _key;
        private readonly byte[] _initVector;

        /// <summary>
        /// Encryts with AesAlgorithm and encodes a string.
        /// </summary>
        /// <param name="value">The string to encrypt and encode.</param>
        /// <returns>The encrypted and encoded string value.</returns>
        public string GetEncodedValue(string value)
        {
            var encodedValue = string.Empty;

            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    encodedValue = Convert.ToBase64String(AesAlgorithm.Encrypt(value, _key, _initVector));
                }
                catch
                {
                }
            }

            return encodedValue;
        }

        /// <summary>
        /// Decodes a base64 string then decrypts it with AesAlgorithm into a clear text string.
        /// </summary>
        /// <param name="encodedValue">The string to decode then decrypt.</param>
        /// <returns>The decrypted clear text string value.</returns>
        public string GetClearTextValue(string encodedValue)
        {
            if (string.IsNullOrEmpty(encodedValue))
            {
                return string.Empty;
            }

            try
            {
                return AesAlgorithm.Decrypt(Convert.FromBase64String(encodedValue), _key, _initVector);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
