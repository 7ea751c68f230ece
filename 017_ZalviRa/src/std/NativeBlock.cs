/*
 * Managed view of a 24-byte native object. CopyInit clears the ints at offsets 16 and 20, resets
 * the object through Tidy and then copies the source with Assign. Release tidies it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 24), UnsafeValueType, NativeCppClass]
	internal struct NativeBlock
	{
		[SpecialName]
		public unsafe static void CopyInit(NativeBlock* target, NativeBlock* source)
		{
			*(int*)((byte*)target + 16) = 0;
			*(int*)((byte*)target + 20) = 0;
			Module1.Tidy(target, false, 0u);
			Module1.Assign(target, source, 0u, uint.MaxValue);
		}

		[SpecialName]
		public unsafe static void Release(NativeBlock* target)
		{
			Module1.Tidy(target, true, 0u);
		}
	}
}
