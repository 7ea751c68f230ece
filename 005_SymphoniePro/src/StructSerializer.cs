/*
 * Converts packed structs to and from byte arrays with Marshal, reversing the byte order of
 * primitive fields along the way. It also reads and sets single bits in a flag byte. Serialize
 * marshals and then reverses, while Deserialize reverses and then marshals, so a serialized array
 * deserializes back to the same values.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

internal sealed partial class StructSerializer
{
	/// <summary>
	/// Walks a type's public fields by their byte offsets and reverses each primitive in place.
	/// Strings and enums are skipped, nested structs recurse, and fixed arrays are handled one
	/// element at a time. For ShortValueData, the ushort at offset 0 is reversed, and each of the
	/// 14 one-byte elements stays as it is.
	/// </summary>
	private static void Reverse(Type inType, byte[] inBytes, int inByteOffset)
	{
		TypeHolder container = new TypeHolder();
		container.Type = inType;
		if (container.Type.IsPrimitive)
		{
			Array.Reverse(inBytes, inByteOffset, Marshal.SizeOf(container.Type));
		}
		else if (!(container.Type == typeof(string)) && !container.Type.IsEnum)
		{
			ValuePair<FieldInfo, int>[] array = container.Type.GetFields().Select(container.ToFieldOffset).ToArray();
			foreach (ValuePair<FieldInfo, int> item in array.ToList())
			{
				if (!item.First().FieldType.IsArray)
				{
					if (item.First().FieldType.IsPrimitive)
					{
						Array.Reverse(inBytes, inByteOffset + item.Second(), Marshal.SizeOf(item.First().FieldType));
					}
					else
					{
						Reverse(item.First().FieldType, inBytes, inByteOffset + item.Second());
					}
					continue;
				}
				MarshalAsAttribute marshalAsAttribute = AttributeHelper.FirstOrDefault<object>(item.First().GetCustomAttributes(typeof(MarshalAsAttribute), false)) as MarshalAsAttribute;
				// The array length comes only from the SizeConst of MarshalAs, so a missing
				// attribute or a size of zero throws.
				if (marshalAsAttribute == null || marshalAsAttribute.SizeConst == 0)
				{
					throw new NotSupportedException("You have not specified a valid byte size. MarchAs: {SizeConst} in your payload class.");
				}
				int sizeConst = marshalAsAttribute.SizeConst;
				Type elementType = item.First().FieldType.GetElementType();
				if (elementType.BaseType == typeof(Enum))
				{
					elementType = Enum.GetUnderlyingType(elementType);
				}
				int elementSize = Marshal.SizeOf(elementType);
				int start = item.Second() + inByteOffset;
				for (int i = start; i < start + elementSize * sizeConst; i += elementSize)
				{
					Reverse(elementType, inBytes, i);
				}
			}
		}
	}

	internal static T Deserialize<T>(byte[] inBytes)
	{
		// The caller's array is byte-swapped in place before it is marshalled.
		Reverse(typeof(T), inBytes, 0);
		GCHandle gCHandle = GCHandle.Alloc(inBytes, GCHandleType.Pinned);
		try
		{
			return (T)Marshal.PtrToStructure(gCHandle.AddrOfPinnedObject(), typeof(T));
		}
		finally
		{
			gCHandle.Free();
		}
	}

	internal static byte[] Serialize<T>(T inPackage)
	{
		byte[] array = new byte[Marshal.SizeOf(inPackage)];
		GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
		try
		{
			IntPtr ptr = gCHandle.AddrOfPinnedObject();
			Marshal.StructureToPtr(inPackage, ptr, false);
		}
		finally
		{
			gCHandle.Free();
		}
		Reverse(typeof(T), array, 0);
		return array;
	}

	internal static byte SetBit(byte inByte, byte inBit, bool inState)
	{
		if (inState)
		{
			// Setting bit 7 of 0x00 gives 0x80, and clearing bit 7 from 0xFF gives 0x7F.
			return (byte)(inByte | (1 << (int)inBit));
		}
		return (byte)(inByte & ~(1 << (int)inBit));
	}

	internal static bool GetBit(byte inByte, byte inBit)
	{
		return 0 != (inByte & (1 << (int)inBit));
	}

	private sealed partial class TypeHolder
	{
		public Type Type;
	}
}
