using System;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Crypt;
using Xunit;

namespace Belmeto.Tests.SymProCommon
{
    public class KeyTests
    {
        [Fact]
        public void CryptKeyParsesAGuidIntoFourWords()
        {
            var guid = Guid.Parse("17c62e39-0e9e-44db-afcd-6bf558375b82");
            var bytes = guid.ToByteArray();

            var key = CryptKey.Parse(guid.ToString());

            Assert.Equal(new[] { BitConverter.ToUInt32(bytes, 0), BitConverter.ToUInt32(bytes, 4), BitConverter.ToUInt32(bytes, 8), BitConverter.ToUInt32(bytes, 12) }, key);
            Assert.Empty(CryptKey.Parse("not a key"));
        }

        [Fact]
        public void EncryptionManagerTakesKeyAndPinOutOfAnEncryptedBuffer()
        {
            // Plain buffer: the site key's four words and the logger PIN, big-endian.
            var plain = new byte[24];
            Conversion.UIntToBytes(0xd44e2418).CopyTo(plain, 0);
            Conversion.UIntToBytes(0x2f055448).CopyTo(plain, 4);
            Conversion.UIntToBytes(0xd2194232).CopyTo(plain, 8);
            Conversion.UIntToBytes(0x1b237b39).CopyTo(plain, 12);
            Conversion.UIntToBytes(1234).CopyTo(plain, 16);
            var encrypted = (byte[])plain.Clone();
            XTEA.EncryptTea(encrypted, new uint[] { 5, 6, 7, 8 });

            var manager = new RldEncryptionManager("0:0:0:5,0:0:0:6,0:0:0:7,0:0:0:8");

            Assert.Equal(new uint[] { 0xd44e2418, 0x2f055448, 0xd2194232, 0x1b237b39 }, manager.KeyFromEncryptedBuffer(encrypted));
            Assert.Equal("d44e24182f055448d21942321b237b39", manager.HexKeyFromEncryptedBuffer(encrypted));
            Assert.Equal(1234u, manager.LoggerPinFromEncryptedBuffer(encrypted));
        }

        [Fact]
        public void EvenParityBaudRateHasItsOwnLabel()
        {
            var even = Belmeto.SymProCommon.Resources.Strings.ResourceManager.GetString(BaudRateSpecs.BDPS19200_8_E_1.GetResourceKeyID());

            Assert.NotNull(even);
            Assert.NotEqual(Belmeto.SymProCommon.Resources.Strings.ResourceManager.GetString(BaudRateSpecs.BDPS19200_8_N_1.GetResourceKeyID()), even);
        }
    }
}
