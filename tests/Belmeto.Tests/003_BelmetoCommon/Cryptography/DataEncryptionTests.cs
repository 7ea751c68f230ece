using Belmeto.Common.Cryptography;
using Xunit;

namespace Belmeto.Tests.Common
{
    public class DataEncryptionTests
    {
        [Fact]
        public void EncodedValueDecryptsBack()
        {
            var encryption = new DataEncryption("0123456789abcdef0123456789abcdef", "fedcba9876543210");

            var encoded = encryption.GetEncodedValue("site key 42");

            Assert.NotEqual("site key 42", encoded);
            Assert.Equal("site key 42", encryption.GetClearTextValue(encoded));
            Assert.Equal(string.Empty, new DataEncryption("ffffffffffffffffffffffffffffffff", "fedcba9876543210").GetClearTextValue(encoded));
        }
    }
}
