/*
 * Represents a generic statistics sample as a 16-byte packed struct: a timestamp, the average,
 * minimum and maximum, and three bytes that share SD and channel bits. Properties read and write
 * that struct directly. FromBytes fills the struct from a byte slice and then mirrors the decoded
 * channel into the base class, and ToBytes serializes the struct with a freshly computed CRC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class GenericDataPoint : GenericDataPointBase, IBaseElement<GenericDataPoint.DataPointStructure>
    {
        /// <summary>
        /// Pack = 1 gives, in wire order, 2 CRC bytes, 1 class/type byte, a 4-byte seconds
        /// timestamp, three 2-byte statistics and 3 SD/channel bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public ushort Crc;
            public byte ElementClassAndDataPointType;
            public uint TimeStamp;
            public ushort Average;
            public ushort Minimum;
            public ushort Maximum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] SdAndChannel;
        };
        
        /// <summary>
        /// Copies of this struct share the SdAndChannel array, so a copy taken from
        /// ElementStructure still refers to the same three bytes.
        /// </summary>
        private DataPointStructure _elementStructure;

        /// <summary>
        /// SdAndChannel is allocated here because an array field defaults to null, and SD and
        /// Channel index into it even before FromBytes runs.
        /// </summary>
        public GenericDataPoint()
        {
            _elementStructure = new DataPointStructure
                                {
                                    SdAndChannel = new byte[3],
                                    ElementClassAndDataPointType = new ElementClassAndTypeByte(RawFileReader.ElementClass.DataPointElement, DATAPOINTTYPES.SVGeneric).ByteValue
                                };
        }

        public DataPointStructure ElementStructure
        {
            get
            {
                return _elementStructure;
            }
            set
            {
                _elementStructure = value;
            }
        }

        public ElementClassAndTypeByte ClassAndTypeByte
        {
            get
            {
                return new ElementClassAndTypeByte(_elementStructure.ElementClassAndDataPointType);
            }
            set
            {
                _elementStructure.ElementClassAndDataPointType = value.ByteValue;
            }
        }

        /// <summary>
        /// Raw counts with no scaling; the setter's ushort cast drops the fraction, so 12.9 is
        /// stored as 12.
        /// </summary>
        public override double Average
        {
            get
            {
                return _elementStructure.Average;
            }
            set
            {
                _elementStructure.Average = (ushort) value;
            }
        }

        public override double Minimum
        {
            get
            {
                return _elementStructure.Minimum;
            }

            set
            {
                _elementStructure.Minimum = (ushort)value;
            }
        }

        public override double Maximum
        {
            get
            {
                return _elementStructure.Maximum;
            }

            set
            {
                _elementStructure.Maximum = (ushort)value;
            }
        }

        /// <summary>
        /// SD shares SdAndChannel with the channel bits. The setter truncates to ushort and writes
        /// only the bit field selected by 0, 0, 15.
        /// </summary>
        public override double SD
        {
            get
            {
                return _elementStructure.SdAndChannel.BitPackToUInt(0, 0, 15);
            }

            set
            {
                ((ulong)(ushort)value).UIntToBitPack(_elementStructure.SdAndChannel, 0, 0, 15);
            }
        }

        /// <summary>
        /// This byte property hides the base Channel. Code that works through a base-class
        /// reference, such as ToColumnData and ToXML in GenericDataPointBase, reads base.Channel
        /// instead.
        /// </summary>
        public byte Channel
        {
            get
            {
                return GetChannelFromSdAndChannelBytes(_elementStructure.SdAndChannel);
            }
            set
            {
                // Updates the base copy first, then rebuilds all three bytes from that channel and
                // the current SD, so the SD value is kept.
                base.Channel = value;
                GetSdAndChannelBytes(base.Channel, SD).CopyTo(_elementStructure.SdAndChannel, 0);
            }
        }

        public override DateTime TimeStamp
        {
            get
            {
                return new DateTime(1970, 1, 1).AddSeconds(_elementStructure.TimeStamp);
            }

            set
            {
                _elementStructure.TimeStamp = (uint) (value - new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }

        internal override bool FromBytes(byte[] bytes, IPackage pkg, int Start)
        {
            RawStart = (uint) Start;
            RawLength = (uint) ByteLength(DataPointType, pkg);

            if (Start + RawLength > bytes.Length)
            {
                return false;
            }

            var ElementBytes = bytes.Skip(Start).Take((int)RawLength).ToArray();
            _elementStructure = ElementBytes.BytesToStructure<DataPointStructure>();
            // Decodes the channel from the loaded bytes and mirrors it into base.Channel, so
            // base-class output shows the parsed channel.
            base.Channel = Channel;
            return true;
        }

        public override byte[] ToBytes()
        {
            byte[] packageBytes = ElementStructure.StructureToBytes();
            byte[] newCrc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(packageBytes, 2, packageBytes.Length - 1));
            packageBytes[0] = newCrc[1];
            packageBytes[1] = newCrc[0];
            return packageBytes;
        }

        public override DATAPOINTTYPES DataPointType { get { return DATAPOINTTYPES.SVGeneric; } }
    }
}
