using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    internal partial class StructureConverters
    {
        //-----------------------------------------
        /// <summary>
        /// Reverses, in place, the bytes of every multi-byte field of a sequential structure laid
        /// over rawData at startOffset, so big-endian file values and the host's little-endian
        /// values meet. Nested structures are walked field by field; byte arrays stay as they are.
        /// </summary>
        /// <param name="type">Structure type laid over the bytes</param>
        /// <param name="rawData">raw bytes</param>
        /// <param name="startOffset">where the structure starts in rawData</param>
        internal static void SwapEndianness(Type type, byte[] rawData, int startOffset)
        {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var fieldType = field.FieldType.IsEnum ? Enum.GetUnderlyingType(field.FieldType) : field.FieldType;
                var offset = startOffset + Marshal.OffsetOf(type, field.Name).ToInt32();

                if (fieldType.IsArray)
                {
                    var elementType = fieldType.GetElementType();
                    var marshalAs = field.GetCustomAttribute<MarshalAsAttribute>();
                    if (marshalAs == null || !elementType.IsPrimitive)
                        continue;
                    var elementSize = Marshal.SizeOf(elementType);
                    if (elementSize < 2)
                        continue;
                    for (var i = 0; i < marshalAs.SizeConst; i++)
                        Array.Reverse(rawData, offset + i * elementSize, elementSize);
                }
                else if (fieldType.IsPrimitive)
                {
                    var size = Marshal.SizeOf(fieldType);
                    if (size > 1)
                        Array.Reverse(rawData, offset, size);
                }
                else if (fieldType.IsValueType)
                {
                    SwapEndianness(fieldType, rawData, offset);
                }
            }
        }
    }
}
