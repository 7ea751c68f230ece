/*
 * Holds static state for StringTable: a concurrent int-to-string cache, two byte buffers, a
 * ChunkReader over a stream, and flags and counters set up by the static constructor.
 */
using System.IO;

namespace Belmeto.LoggerApp.SymPro
{
    internal static partial class StringTable
    {
        private static int counter;

        private static StateFlags flags;

        private static short marker;

        private static int state;

        private static ChunkReader reader;

        private static byte[] primaryBuffer;

        private static byte[] secondaryBuffer;

        private static System.Collections.Concurrent.ConcurrentDictionary<int, string> cache = new System.Collections.Concurrent.ConcurrentDictionary<int, string>();

        private static int cacheSize;


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static StringTable()
        {
            int adjust;
            // Sets the Initialized flag while keeping any flags already set, and offsets counter
            // by an amount computed from local constants.
            int offset = -294081130; adjust = -644423595 + offset; flags = StateFlags.Initialized | flags; counter += -(1795290050 - offset + adjust) - 2;

        }

        private sealed class ChunkReader
        {
            private Stream stream;

            private byte[] buffer;
            public ChunkReader(Stream stream)
            {
                // Keeps the stream and a 4-byte scratch buffer for reading it.
                this.stream = stream; this.buffer = new byte[4];
            }
        }
    }
}
