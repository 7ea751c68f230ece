/*
 * Holds one fixed-layout, byte-packed measurement record and gives access to its arrays by index
 * and to its fixed-point fields as scaled doubles. The constructor allocates each array at the
 * length its SizeConst declares, so the record can be marshalled to its fixed binary size before
 * any data arrives. ReadValue and WriteValue swap the whole struct, while the per-field setters
 * change the held struct in place. The struct is a value type but its arrays are reference types,
 * so a copy returned by ReadValue still shares its arrays with this payload, and an array element
 * changed through that copy changes the payload too.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    [Serializable]
    internal sealed class MostRecentMeasurementPayload : BasePayload<MostRecentMeasurementPayload.MostRecentMeasurementStructure>
    {
        private MostRecentMeasurementPayload.MostRecentMeasurementStructure _payloadStructure;

        public MostRecentMeasurementPayload()
        {
            // The lengths 14, 12, 24 and 10 equal the SizeConst of each ByValArray field below; an
            // array of a different length would not match the declared layout when marshalled.
            _payloadStructure = new MostRecentMeasurementStructure
            {
                ShortValues = new ushort[14],
                UIntValues = new uint[12],
                PackedValues = new uint[24],
                SmallValues = new ushort[10]
            };
        }

        public override MostRecentMeasurementStructure ReadValue()
        {
            return _payloadStructure;
        }

        public override void WriteValue(MostRecentMeasurementStructure value)
        {
            _payloadStructure = value;
        }

        public ushort GetUShortValue(int i)
        {
            return _payloadStructure.ShortValues[i];
        }

        public void SetUShortValue(int i, ushort p)
        {
            _payloadStructure.ShortValues[i] = p;
        }

        /// <summary>
        /// The uint widens to decimal exactly, so every stored value reads back unchanged.
        /// </summary>
        public decimal GetUIntValue(int i)
        {
            return _payloadStructure.UIntValues[i];
        }

        /// <summary>
        /// The explicit decimal-to-uint cast drops any fraction toward zero (12.9 is stored as 12)
        /// and throws OverflowException for negative values or values above uint.MaxValue.
        /// </summary>
        public void SetUIntValue(int i, decimal p)
        {
            _payloadStructure.UIntValues[i] = (uint)p;
        }

        /// <summary>
        /// Only the low 16 bits of the stored 32-bit word come back, so a value written with
        /// SetPackedValue reads back changed once it exceeds 65535.
        /// </summary>
        public decimal GetPackedValue(int i)
        {
            return ExtractLowWord(_payloadStructure.PackedValues[i]);
        }

        /// <summary>
        /// Takes the first two bytes of the word in machine byte order and reads them back as a
        /// ushort in the same order; on a little-endian machine this is the low word, e.g.
        /// 0x00012345 gives bytes 45 23 01 00 and returns 0x2345 = 9029.
        /// </summary>
        internal static decimal ExtractLowWord(uint packedValue)
        {
            byte[] arr = BitConverter.GetBytes(packedValue);
            return BitConverter.ToUInt16(new byte[2] { arr[0], arr[1] }, 0);
        }

        /// <summary>
        /// Stores the full 32-bit value, while GetPackedValue returns only its low word: 70000
        /// (0x11170) reads back as 0x1170 = 4464.
        /// </summary>
        public void SetPackedValue(int i, decimal p)
        {
            _payloadStructure.PackedValues[i] = (uint)p;
        }

        public decimal GetSmallValue(int i)
        {
            return _payloadStructure.SmallValues[i];
        }

        public void SetSmallValue(int i, ushort p)
        {
            _payloadStructure.SmallValues[i] = p;
        }

        /// <summary>
        /// The raw field holds hundredths, so a stored 1234 reads as 12.34.
        /// </summary>
        public double GetCentiValue()
        {
            return ReadValue().CentiValue / 100.0;
        }
        internal void SetCentiValue(double value)
        {
            // Multiplies by 100 and truncates in the cast, so 12.345 is stored as 1234;
            // floating-point error can lose one unit, since 0.29 * 100 is 28.999999999999996 and
            // is stored as 28.
            _payloadStructure.CentiValue = (ushort)(value * 100);
        }
        /// <summary>
        /// This and the other Milli accessors work like the Centi pair with a factor of 1000: a raw
        /// 2500 reads as 2.5, and setting 2.5 stores 2500.
        /// </summary>
        public double GetMilliValueOne()
        {
            return ReadValue().MilliValueOne / 1000.0;
        }
        internal void SetMilliValueOne(double value)
        {
            _payloadStructure.MilliValueOne = (ushort)(value * 1000);
        }
        /// <summary>
        /// The Tenth accessors use a factor of 10: a raw 123 reads as 12.3.
        /// </summary>
        public double GetTenthValueOne()
        {
            return ReadValue().TenthValueOne / 10.0;
        }
        internal void SetTenthValueOne(double value)
        {
            _payloadStructure.TenthValueOne = (ushort)(value * 10);
        }
        public double GetMilliValueTwo()
        {
            return ReadValue().MilliValueTwo / 1000.0;
        }
        internal void SetMilliValueTwo(double value)
        {
            _payloadStructure.MilliValueTwo = (ushort)(value * 1000);
        }
        public double GetTenthValueTwo()
        {
            return ReadValue().TenthValueTwo / 10.0;
        }
        internal void SetTenthValueTwo(double value)
        {
            _payloadStructure.TenthValueTwo = (ushort)(value * 10);
        }
        public double GetMilliValueThree()
        {
            return ReadValue().MilliValueThree / 1000.0;
        }
        internal void SetMilliValueThree(double value)
        {
            _payloadStructure.MilliValueThree = (ushort)(value * 1000);
        }
        public double GetMilliValueFour()
        {
            return ReadValue().MilliValueFour / 1000.0;
        }
        internal void SetMilliValueFour(double value)
        {
            _payloadStructure.MilliValueFour = (ushort)(value * 1000);
        }
        public double GetMilliValueFive()
        {
            return ReadValue().MilliValueFive / 1000.0;
        }
        internal void SetMilliValueFive(double value)
        {
            _payloadStructure.MilliValueFive = (ushort)(value * 1000);
        }
        public double GetMilliValueSix()
        {
            return ReadValue().MilliValueSix / 1000.0;
        }
        internal void SetMilliValueSix(double value)
        {
            _payloadStructure.MilliValueSix = (ushort)(value * 1000);
        }
        public double GetMilliValueSeven()
        {
            return ReadValue().MilliValueSeven / 1000.0;
        }
        internal void SetMilliValueSeven(double value)
        {
            _payloadStructure.MilliValueSeven = (ushort)(value * 1000);
        }

        /// <summary>
        /// With Pack = 1 there is no padding between fields, so the record is 222 bytes: 4 + 2 + 2,
        /// then 28 for ShortValues, 48 for UIntValues, 22 for the eleven single ushort fields, 96
        /// for PackedValues and 20 for SmallValues.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct MostRecentMeasurementStructure
        {
            /// <summary>
            /// Timestamp, StatusWord, ErrorWord and SpareWord have no dedicated accessors; they
            /// travel only with the whole struct through ReadValue and WriteValue.
            /// </summary>
            public uint Timestamp;
            public ushort StatusWord;
            public ushort ErrorWord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public ushort[] ShortValues;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public uint[] UIntValues;
            public ushort CentiValue;
            public ushort MilliValueOne;
            public ushort TenthValueOne;
            public ushort MilliValueTwo;
            public ushort TenthValueTwo;
            public ushort MilliValueThree;
            public ushort MilliValueFour;
            public ushort MilliValueFive;
            public ushort MilliValueSix;
            public ushort MilliValueSeven;
            public ushort SpareWord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public uint[] PackedValues;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public ushort[] SmallValues;
        }
    }
}
