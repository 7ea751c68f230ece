/*
 * Compute derives a 64-bit key from the executing assembly's public key token and name plus
 * interleaved metadata tokens, mixes the bytes with shifts and XORs, and caches the result in a
 * KeyHolder. A caller in another assembly, or a stack frame at the checked depth that does not
 * belong to this assembly, gets 0 instead. The nested marker types supply metadata tokens to the
 * mix.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Belmeto.LoggerApp.SymPro
{
    internal static partial class IntegrityKey
    {
        /// <summary>
        /// A stored value of 0 means the key has not been computed yet; the constructor starts it
        /// at 0.
        /// </summary>
        private static KeyHolder keyHolder = new KeyHolder();
        /// <summary>
        /// NoInlining keeps Compute in its own stack frame, so GetCallingAssembly and the frame
        /// depth in CheckCallerFrame see the frames they expect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal static long Compute()
        {
            // Returns 0 for a foreign calling assembly or a failed frame check, which is the same
            // value as "not yet computed".
            if (System.Reflection.Assembly.GetCallingAssembly() != typeof(IntegrityKey).Assembly || !IsCallerTrusted())
                return 0;
            // The lock lets concurrent first calls compute and store the key only once.
            lock (keyHolder)
            {
                long key = keyHolder.Get();
                if (key == 0L)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    List<byte> bytes = new List<byte>();
                    AssemblyName assemblyName;
                    try
                    {
                        assemblyName = assembly.GetName();
                    }
                    catch
                    {
                        // If GetName throws, the name is parsed from FullName instead.
                        assemblyName = new AssemblyName(assembly.FullName);
                    }
                    byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                    // An empty token is treated like no token, so an unsigned assembly contributes
                    // only its name and the tokens.
                    if (publicKeyToken != null && publicKeyToken.Length == 0)
                        publicKeyToken = null;
                    if (publicKeyToken != null)
                        bytes.AddRange(publicKeyToken);
                    bytes.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                    // Type metadata tokens depend on where types are defined in the assembly, so
                    // rearranging type declarations can change the key.
                    int token1 = GetToken(typeof(IntegrityKey));
                    int token2 = Marker4.Token();
                    // The bytes of the two tokens are interleaved in a fixed order (bits 8–15 of
                    // token1, then bits 8–15 of token2, and so on); any change to this order
                    // changes the key.
                    bytes.Add((byte)(token1 >> 8));
                    bytes.Add((byte)(token2 >> 8));
                    bytes.Add((byte)(token1 >> 24));
                    bytes.Add((byte)(token2 >> 16));
                    bytes.Add((byte)token1);
                    bytes.Add((byte)token2);
                    bytes.Add((byte)(token1 >> 16));
                    bytes.Add((byte)(token2 >> 24));
                    int count = bytes.Count;
                    ulong num = 0;
                    // Each byte is added in, then mixed by adding the value shifted left 20 and
                    // XORing it with the value shifted right 12, wrapping modulo 2^64; each byte
                    // is zeroed in the list once used.
                    for (int index = 0; index != count; ++index)
                    {
                        num += bytes[index];
                        unchecked
                        {
                            num += num << 20;
                            num ^= num >> 12;
                        }
                        bytes[index] = 0;
                    }
                    unchecked
                    {
                        // A final round of shifts spreads the last bytes' influence across all 64
                        // bits.
                        num += num << 6;
                        num ^= num >> 22;
                        num += num << 30;
                    }
                    key = (long)num;
                    // The mixed value is XORed with a fixed constant before it is stored.
                    key ^= 4299224728081067448L;
                    keyHolder.Set(key);
                }
                return key;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsCallerTrusted()
        {
            if (!CheckCallerFrame())
                return false;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckCallerFrame()
        {
            StackTrace stackTrace = new StackTrace();
            // Frame 0 is this method, frame 1 is IsCallerTrusted, frame 2 is Compute and frame 3
            // is Compute's caller, which is why all three methods are NoInlining.
            StackFrame frame = stackTrace.GetFrame(3);
            MethodBase method = frame == null ? null : frame.GetMethod();
            Type type = method == null ? null : method.DeclaringType;
            // A frame whose declaring type is RuntimeMethodHandle, is null, or belongs to another
            // assembly fails the check.
            if (type == typeof(System.RuntimeMethodHandle))
                return false;
            if (type == null)
                return false;
            if (type.Assembly != typeof(IntegrityKey).Assembly)
                return false;
            return true;
        }

        private static int GetToken(Type m)
        {
            return m.MetadataToken;
        }

        private sealed class Marker1
        {
            public Marker1() { }
        }

        private sealed class Marker2
        {
            public Marker2() { }
        }

        private sealed class Marker3
        {
            public Marker3() { }
        }

        private sealed partial class Marker4
        {
            public Marker4() { }
        }

        private sealed partial class Marker5
        {
            public Marker5() { }
        }

        private sealed partial class KeyHolder
        {
            private int low;

            private int high;
            internal KeyHolder()
            {
                // Starting at 0 makes the first Compute call perform the derivation.
                this.Set(0L);
            }
        }
        private sealed class Marker6
        {
            public Marker6() { }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int Token()
            {
                // Folds the metadata tokens of Marker3 through Marker6, together with
                // Marker5.Token(), through the Tokens helpers.
                return Tokens.Field(GetToken(typeof(Marker6)), Tokens.Mix(Tokens.Pair(GetToken(typeof(Marker5)), GetToken(typeof(Marker4))), Tokens.Mix(GetToken(typeof(Marker3)) ^ -1987564094, Marker5.Token())));
            }
        }
    }
}
