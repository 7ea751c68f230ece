using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Two values handed out by methods, as StructSerializer reads a field and its offset.
/// </summary>
internal sealed class ValuePair<TFirst, TSecond>
{
    private readonly TFirst _first;
    private readonly TSecond _second;

    public ValuePair(TFirst first, TSecond second)
    {
        _first = first;
        _second = second;
    }

    public TFirst First()
    {
        return _first;
    }

    public TSecond Second()
    {
        return _second;
    }
}

internal static class AttributeHelper
{
    /// <summary>The first attribute of the array, or null when there is none.</summary>
    internal static T FirstOrDefault<T>(T[] attributes)
    {
        return attributes == null ? default(T) : attributes.FirstOrDefault();
    }
}

internal sealed partial class StructSerializer
{
    private sealed partial class TypeHolder
    {
        /// <summary>A field with its byte offset in the marshalled layout of Type.</summary>
        public ValuePair<FieldInfo, int> ToFieldOffset(FieldInfo field)
        {
            return new ValuePair<FieldInfo, int>(field, (int)Marshal.OffsetOf(Type, field.Name));
        }
    }
}

/// <summary>
/// Marshals a structure to its raw bytes in machine order (no byte swapping).
/// </summary>
internal static class RawSerializer
{
    internal static byte[] RawSerialize(object value)
    {
        var bytes = new byte[Marshal.SizeOf(value)];
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
        }
        finally
        {
            handle.Free();
        }
        return bytes;
    }
}
