using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    internal partial class GPPITransport
    {
        internal sealed partial class PackageRequest
        {
            /// <summary>Package index (u32, big-endian) then the size byte, as the byte constructor reads them.</summary>
            public byte[] ToBytes()
            {
                return Conversion.UIntToBytes(PackageIndex).Concat(new[] { Size }).ToArray();
            }
        }
    }
}
