/*
 * Wraps a 16-byte block holding the vane mounting angle in hundredths followed by 14 unused bytes,
 * marshalled through StructureConverters.
 */
using System;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    internal class VaneSpecificData : IBaseElement<VaneSpecificData.DataPointStructure>
    {
        private DataPointStructure _elementStructure;

        public VaneSpecificData()
        {
            // Sized to match SizeConst so a new instance can be marshalled.
            _elementStructure.Unused = new byte[14];
        }

        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        public double VaneMountingAngle
        {
            get { return _elementStructure.VaneMountingAngle / 100.0; }
            // The cast truncates instead of rounding, e.g. 12.349 stores 1234 and reads back as
            // 12.34.
            set { _elementStructure.VaneMountingAngle = (ushort) (value * 100); }
        }


        internal bool FromBytes(byte[] bytes)
        {
            // The 2-byte angle plus 14 unused bytes make the 16 bytes required here;
            // BytesToStructure reverses byte order within the caller's array.
            if (16 > bytes.Length)
                return false;

            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(bytes);

            return true;
        }

        public byte[] ToBytes()
        {
            return StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DataPointStructure
        {
            public ushort VaneMountingAngle;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)] public byte[] Unused;
        }
    }
}
