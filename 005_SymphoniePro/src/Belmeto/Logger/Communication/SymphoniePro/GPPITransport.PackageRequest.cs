namespace Belmeto.Logger.Communication.SymphoniePro
{
    internal partial class GPPITransport
    {
        internal sealed partial class PackageRequest
        {
            /// <summary>Package index (u32, big-endian) then the size byte, as the byte constructor reads them.</summary>
            public byte[] ToBytes()
            {
                return new[] { (byte)(PackageIndex >> 24), (byte)(PackageIndex >> 16), (byte)(PackageIndex >> 8), (byte)PackageIndex, Size };
            }
        }
    }
}
