/*
 * Stores optional strings and dates in a binary stream as a boolean flag followed by the value
 * only when one exists. Each Read method must therefore be paired with its matching Write method,
 * in the same field order.
 */
using System;
using System.IO;

namespace Belmeto.SymProCommon
{
    public static class BinaryReaderWriterExtensionMethods
    {
        public static string ReadSerializedString(this BinaryReader reader)
        {
            // For strings the flag is true when the value is null, which is the opposite of the
            // date flag's meaning.
            bool isNull = reader.ReadBoolean();

            if (isNull)
                return null;

            return reader.ReadString();
        }

        public static DateTime? ReadSerializedDateTime(this BinaryReader reader)
        {
            bool hasValue = reader.ReadBoolean();

            if (!hasValue)
                return null;

            // FromBinary restores the Int64 produced by ToBinary, including the DateTimeKind.
            return DateTime.FromBinary(reader.ReadInt64());
        }

        public static void WriteNullableString(this BinaryWriter writer, string value)
        {
            bool isNull = value == null;

            writer.Write(isNull);

            if (isNull)
                return;

            writer.Write(value);
        }

        public static void WriteNullableDateTime(this BinaryWriter writer, DateTime? value)
        {
            writer.Write(value != null);

            if (value == null)
                return;

            writer.Write(value.Value.ToBinary());
        }
    }
}
