/*
 * Defines the item data types, which set an item's register count and decoding, and the supported
 * Modbus server kinds.
 */
namespace iPackAccessDemoClient.Models
{
    public class Enums
    {
        public Enums() { }

        public enum ItemDataType
        {
            /// <summary>
            /// Unknown maps to zero registers and an "Unknown Type" value in RegisterBlockItem.
            /// </summary>
            Unknown = 0,

            FloatingPoint32Bit = 1,

            UnsignedInteger32Bit = 2,

            UnsignedInteger16Bit = 3,
        }

        public enum ModbusServerEnum
        {
            Symphonie_Plus3 = 0,
            Symphonie_PRO = 1,
            Other = 2
        }
    }
}
