/*
 * Wraps failures from AesAlgorithm's encrypt and decrypt steps in one internal exception type. The
 * catch filters in AesAlgorithm call the static check here to decide which exceptions get wrapped;
 * any other exception passes through unchanged.
 */
namespace Belmeto.Common.Cryptography
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Exception during AesAlgorithm transformation.
    /// </summary>
    internal class AesAlgorithmException : Exception
    {
        public AesAlgorithmException()
        {
        }

        public AesAlgorithmException(string message) : base(message)
        {
        }

        public AesAlgorithmException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Each test runs on its own with no early return, so the result is true when ex is, or
        /// derives from, any listed type. For example, ArgumentNullException matches through
        /// ArgumentException, and ObjectDisposedException matches through
        /// InvalidOperationException.
        /// </summary>
        internal static bool IsAesAlgorithmException(Exception ex)
        {
            bool isAesAlgorithmException = false;

            if (ex is ArgumentException)
            {
                isAesAlgorithmException = true;
            }

            if (ex is CryptographicException)
            {
                isAesAlgorithmException = true;
            }

            if (ex is InvalidOperationException)
            {
                isAesAlgorithmException = true;
            }

            if (ex is ObjectDisposedException)
            {
                isAesAlgorithmException = true;
            }

            if (ex is NotSupportedException)
            {
                isAesAlgorithmException = true;
            }

            if (ex is IOException)
            {
                isAesAlgorithmException = true;
            }

            return isAesAlgorithmException;
        }
    }
}
