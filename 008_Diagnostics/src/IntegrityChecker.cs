using System;

using System.Diagnostics;

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text;

/// <summary>
/// Builds a 64-bit token once from the assembly's identity and type metadata tokens, and stores it
/// in encrypted form.
/// </summary>
internal static class IntegrityChecker
{
    #region Private fields

    private static readonly XteaCipher d = new XteaCipher();

    #endregion

    #region Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeIntegrityToken()
    {
        // Calls from another assembly, or that fail the stack check, get 0 and never cause the
        // token to be computed.
        if (Assembly.GetCallingAssembly() != typeof(IntegrityChecker).Assembly)
        {
            return 0;
        }

        if (!IsTrustedCaller())
        {
            return 0;
        }

        long res;

        lock (d)
        {
            res = d.DecryptState();
            // A stored value of 0 means the token hasn't been computed yet; the constructor
            // encrypts 0 as the starting value. A computed token that is itself 0 would be
            // recomputed on every call.
            if (res == 0)
            {
                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                List<byte> data = new List<byte>();
                AssemblyName assemblyName;

                try
                {
                    assemblyName = thisAssembly.GetName();
                }
                catch
                {
                    assemblyName = new AssemblyName(thisAssembly.FullName);
                }

                byte[] key = assemblyName.GetPublicKeyToken();
                if (key != null && key.Length == 0)
                {
                    key = null;
                }
                if (key != null) { data.AddRange(key); }
                data.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));

                int mdt  = GetToken(typeof(IntegrityChecker)), amdt = SeedCProvider.ComputeSeedC();

                // The bytes of the two ints are interleaved in a fixed order. Reordering these
                // lines changes the token.
                data.Add((byte)(mdt >> 24)); data.Add((byte)(amdt >> 16));
                data.Add((byte)(mdt >> 8)); data.Add((byte)amdt);
                data.Add((byte)(mdt >> 16)); data.Add((byte)(amdt >> 8));
                data.Add((byte)mdt); data.Add((byte)(amdt >> 24));

                int count  = data.Count;

                ulong h    = 0;
                for (int i = 0; i != count; i++)
                {
                    // Each input byte is zeroed once it is hashed. The final three steps mix the
                    // bits after every byte has been added.
                    h     += data[i]; h += h << 20; h ^= h >> 12; data[i] = (byte)0;
                }
                
                h     += h << 6; 
                h     ^= h >> 22;
                h     += h << 30;

                res    = (long)h;

                res    ^= 5257647093409373231L;

                d.EncryptState(res);
            }
        }

        return res;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        if (!CheckCallerFrame())
        {
            return false;
        }

        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool CheckCallerFrame()
    {
        StackTrace stackTrace = new StackTrace();
        // Frame 3 is counted from inside this method, so it depends on the exact call chain:
        // CheckCallerFrame, IsTrustedCaller, the public method, then its caller. NoInlining on
        // each of these keeps that depth fixed.
        StackFrame frame      = stackTrace.GetFrame(3);
        MethodBase methodBase = ((frame == null) ? null : frame.GetMethod());
        Type declaringType    = ((methodBase == null) ? null : methodBase.DeclaringType);

        if (declaringType == typeof(System.RuntimeMethodHandle))
        {
            return false;
        }
        
        if (declaringType == null)
        {
            return false;
        }
        
        if (declaringType.Assembly != typeof(IntegrityChecker).Assembly)
        {
            return false;
        }
        
        return true;
    }

    private static int GetToken(Type type)
    {
        return type.MetadataToken;
    }

    #endregion

    #region Nested types

    private sealed class SeedAProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedA()
        {
            // The seed providers call each other in a cycle (A calls E, B calls D, D calls F and
            // A, F calls A). Calling them can recurse without end; ComputeIntegrityToken reaches
            // them through ComputeSeedC.
            return Mixer.Mix1(IntegrityChecker.GetToken(typeof(SeedFProvider)), IntegrityChecker.GetToken(typeof(SeedEProvider)) ^ Mixer.Mix2(IntegrityChecker.GetToken(typeof(SeedAProvider)), Mixer.Mix3(IntegrityChecker.GetToken(typeof(SeedBProvider)), SeedEProvider.ComputeSeedE())));
        }

        #endregion
    }

    private sealed class SeedBProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedB()
        {
            return Mixer.Mix1(IntegrityChecker.GetToken(typeof(SeedBProvider)), Mixer.Mix3(Mixer.Mix2(IntegrityChecker.GetToken(typeof(SeedDProvider)), IntegrityChecker.GetToken(typeof(SeedCProvider))), Mixer.Mix3(IntegrityChecker.GetToken(typeof(SeedFProvider)) ^ 1648341730, SeedDProvider.ComputeSeedD())));
        }

        #endregion
    }

    private sealed class SeedCProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedC()
        {
            return Mixer.Mix3(Mixer.Mix2(IntegrityChecker.GetToken(typeof(SeedAProvider)), Mixer.Mix3(IntegrityChecker.GetToken(typeof(SeedCProvider)), IntegrityChecker.GetToken(typeof(SeedDProvider)))), SeedBProvider.ComputeSeedB());
        }

        #endregion
    }

    private sealed class SeedDProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedD()
        {
            return Mixer.Mix2(Mixer.Mix2(SeedFProvider.ComputeSeedF(), Mixer.Mix1(IntegrityChecker.GetToken(typeof(SeedDProvider)), SeedAProvider.ComputeSeedA())), IntegrityChecker.GetToken(typeof(SeedBProvider)));
        }

        #endregion
    }

    private sealed class SeedEProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedE()
        {
            return Mixer.Mix3(IntegrityChecker.GetToken(typeof(SeedEProvider)), Mixer.Mix1(IntegrityChecker.GetToken(typeof(SeedCProvider)), Mixer.Mix2(IntegrityChecker.GetToken(typeof(SeedAProvider)), Mixer.Mix3(IntegrityChecker.GetToken(typeof(SeedFProvider)), Mixer.Mix1(IntegrityChecker.GetToken(typeof(SeedDProvider)), IntegrityChecker.GetToken(typeof(SeedBProvider)))))));
        }

        #endregion
    }

    /// <summary>
    /// Holds one 64-bit value encrypted with a 32-round XTEA-style cipher under a fixed key. The
    /// value is split into low and high 32-bit halves.
    /// </summary>
    private sealed class XteaCipher
    {
        #region Private fields

        private int low;
        private int high;

        #endregion

        #region Constructors

        internal XteaCipher()
        {
            EncryptState(0L);
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long DecryptState()
        {
            if (Assembly.GetCallingAssembly() != typeof(XteaCipher).Assembly)
            {
                // A caller that fails the checks gets this fixed nonzero value, which is not the
                // decrypted state.
                return 2918384;
            }

            if (!IntegrityChecker.IsTrustedCaller())
            {
                return 2918384;
            }

            int[] key      = new int[4];
            key[3]         = 0x3456789A;
            key[1]         = 0x12345678;
            key[2]         = 0x23456789;
            key[0]         = 0x01234567;

            int y          = low;
            int num        = high;
            int delta      = unchecked((int)0x9E3779B9);
            int sum2       = unchecked((int)0xC6EF3720);

            // Reverses EncryptState: it starts from the sum after 32 rounds and undoes the steps
            // in the opposite order.
            for (int i = 0; (i != 32); i++)
            {
                num       -= (y << 4 ^ y >> 5) + y ^ sum2 + key[sum2 >> 11 & 3];
                sum2      -= delta;
                y         -= (num << 4 ^ num >> 5) + num ^ sum2 + key[sum2 & 3];
            }

            for (int i = 0; i != 4; i++)
            {
                key[i]     = 0;
            }

            ulong z        = (ulong)num << 32; z |= (uint)y;

            return (long)z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EncryptState(long value)
        {
            if (Assembly.GetCallingAssembly() != typeof(XteaCipher).Assembly)
            {
                return;
            }

            if (!IntegrityChecker.IsTrustedCaller())
            {
                return;
            }

            int[] key      = new int[4];
            key[1]         = 0x12345678;
            key[0]         = 0x01234567;

            key[2]         = 0x23456789;
            key[3]         = 0x3456789A;

            int delta      = unchecked((int)0x9E3779B9);

            int y          = (int)value, z = (int)(value >> 32), sum = 0;

            for (int i = 0; (i != 32); i++)
            {
                y         += (z << 4 ^ z >> 5) + z ^ sum + key[sum & 3];
                sum       += delta;
                z         += (y << 4 ^ y >> 5) + y ^ sum + key[sum >> 11 & 3];
            }

            for (int i = 0; i != 4; i++)
            {
                key[i]     = 0;
            }

            low            = y;
            high           = z;
        }

        #endregion
    }

    private sealed class SeedFProvider
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedF()
        {
            return Mixer.Mix3(Mixer.Mix1(SeedAProvider.ComputeSeedA() ^ 527758446, IntegrityChecker.GetToken(typeof(SeedEProvider))), Mixer.Mix2(IntegrityChecker.GetToken(typeof(SeedCProvider)) ^ IntegrityChecker.GetToken(typeof(SeedBProvider)), 1744234543));
        }
        #endregion
    }

    /// <summary>
    /// Small reversible mixing functions used only by the seed providers.
    /// </summary>
    private static class Mixer
    {
        internal static int Mix1(int me, int mb)
        {
            return me ^ (mb + 938116676);
        }

        internal static int Mix2(int me, int mb)
        {
            return (me + 1668931986) ^ (mb - 1686756944);
        }

        internal static int Mix3(int me, int mb)
        {
            return me ^ ((mb + 1630285326) ^ (me - mb));
        }
    }
    #endregion
}
