/*
 * Wraps a 16-byte block of three thermistor coefficients followed by four unused bytes,
 * marshalling it from and to bytes through StructureConverters.
 */
using System;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    internal class ThermistorSpecificData : IBaseElement<ThermistorSpecificData.DataPointStructure>
    {
        private DataPointStructure _elementStructure;

        public ThermistorSpecificData()
        {
            // Gives the 4-byte array declared by SizeConst a value, so a new instance has bytes to
            // marshal for it.
            _elementStructure.Unused = new byte[4];
        }


        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        public float ThermistorA
        {
            get { return _elementStructure.ThermistorA; }
            set { _elementStructure.ThermistorA = value; }
        }

        public float ThermistorB
        {
            get { return _elementStructure.ThermistorB; }
            set { _elementStructure.ThermistorB = value; }
        }

        public float ThermistorC
        {
            get { return _elementStructure.ThermistorC; }
            set { _elementStructure.ThermistorC = value; }
        }


        internal bool FromBytes(byte[] bytes)
        {
            // Needs at least the 16 bytes of the structure; extra bytes are ignored.
            // BytesToStructure swaps byte order inside the given array, so the caller's buffer is
            // changed.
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
            public float ThermistorA;
            public float ThermistorB;
            public float ThermistorC;
            /// <summary>
            /// Three 4-byte floats plus these 4 bytes give the 16 bytes checked in FromBytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public byte[] Unused;
        }
    }
}
