/*
 * Splits one record byte into an element class, taken from the top two bits, and a six-bit value
 * below it. ByteValue rebuilds the byte as class times 64 plus that value. The six bits are a
 * revision for package elements and a data point type for data point and extended elements.
 */
using System;
using static Belmeto.SymProCommon.Enums;
using static Belmeto.Logger.Parser.SymphoniePro.RawFileReader;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class ElementClassAndTypeByte
    {
        internal ElementClassAndTypeByte(ElementClass elementClass, object value)
        {
            Class = elementClass;
            SetLower6Bits((byte)value);
        }

        /// <summary>
        /// Event, extended channel and invalid classes throw instead of decoding.
        /// </summary>
        public ElementClassAndTypeByte(byte value)
        {
            Class = (ElementClass)(value / 64);
            switch (Class)
            {
                case ElementClass.PackageElement:
                    Revision = value % 64;
                    break;
                case ElementClass.DataPointElement:
                case ElementClass.ExtendedElement:
                    lower6Bits = (byte)(value % 64);
                    break;
                case ElementClass.EventElement:
                    throw new Exception();
                case ElementClass.ExtendedChannelElement:
                    throw new Exception();
                case ElementClass.InvalidElement:
                    throw new Exception();
            }
        }

        internal byte ByteValue
        {
            get
            {
                return (byte)((byte)Class * 64 + lower6Bits);
            }
        }

        byte lower6Bits;

        /// <summary>
        /// Extended types are stored without their 100 offset, so DailySVLogger (107) keeps 7 and
        /// ByteValue adds only the class bits, the reverse of DecodeBytes adding 100.
        /// </summary>
        private void SetLower6Bits(byte value)
        {
            lower6Bits = value;
            if (Class == ElementClass.ExtendedElement)
                lower6Bits -= 100;
        }

        internal ElementClass Class { get; set; }

        internal DataPoint.DATAPOINTTYPES DataPointElementType
        {
            get
            {
                return (DataPoint.DATAPOINTTYPES)lower6Bits;
            }
            set { SetLower6Bits((byte)value); }
        }

        internal int Revision
        {
            get
            {
                return lower6Bits;
            }
            set { SetLower6Bits((byte)value); }
        }
    }
}
