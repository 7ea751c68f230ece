/*
 * Packs an event descriptor into one byte: the top two bits hold the event element class, bits 3
 * to 5 the event class and bits 0 to 2 the parameter count. The byte constructor ignores the top
 * two bits.
 */
using System;
using static Belmeto.SymProCommon.Enums;
using static Belmeto.Logger.Parser.SymphoniePro.RawFileReader;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    internal class EventPackedByte
    {
        public EventPackedByte()
        {}

        public EventPackedByte(byte value)
        {
            Class = (EventClass)((value >> 3) % 8);
            ParamCount = (byte)(value % 8);
        }

        public byte ByteValue
        {
            get
            {
                // Class or ParamCount above 7 would carry into the neighbouring bit fields.
                byte classByte = (byte)((byte)Element * (byte)64);
                byte subclassByte = (byte)((byte)Class * (byte)8);

                return (byte)(classByte + subclassByte + ParamCount);
            }
        }


        public ElementClass Element { get { return ElementClass.EventElement; } }
        public EventClass Class { get; set; }
        public byte ParamCount { get; set; }
	}
}
