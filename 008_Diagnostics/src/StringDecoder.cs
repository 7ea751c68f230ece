using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Runtime.CompilerServices;

internal static partial class StringDecoder
{
    #region Private fields

    /// <summary>
    /// Bit flags that record which kind of caller first touched this class; DecryptString tests one
    /// of these bits when it builds the key.
    /// </summary>
    private static ProtectionFlags flags;
    private static EmbeddedDataReader reader;
    private static int key;
    private static short keyLength;
    private static int seed;
    private static StringCache cache;
    private static int state;
    private static byte[] publicKeyToken;
    private static byte[] sharedKey;

    #endregion

    #region Constructor

    /// <summary>
    /// NoInlining keeps this constructor as its own stack frame, so frame 0 of the trace below is
    /// the method that triggered the type initializer.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringDecoder()
    {
        // The seed contribution depends on the caller class recorded below. Each branch XORs in a
        // different term, so a different first caller gives a different seed.
        int baseValue = -143877234;
        int offset = 964231872 + baseValue;
        cache = new StringCache(4);
        int depth = 1;
        // The trace skips one frame, then depth drops back to 0, so GetFrame(0) is the caller of
        // this constructor. Depth is also folded into the arithmetic, so changing these two steps
        // changes the seed.
        StackTrace stackTrace = new StackTrace(depth, false);
        depth--;
        StackFrame frame = stackTrace.GetFrame(depth);
        int tmp = (-((baseValue ^ 884415174) + offset) - 3) ^ (1 - ((-720578591 - baseValue) ^ offset));
        MethodBase methodBase = ((frame == null) ? null : frame.GetMethod());
        if (frame != null)
        {
            tmp ^= -((-381221438 ^ baseValue) - offset) - 2;
        }

        // A null frame, a null method and a method without a declaring type all end in the NOT
        // branch.
        Type declaringType = ((methodBase == null) ? null : methodBase.DeclaringType);
        if (declaringType == typeof(System.RuntimeMethodHandle))
        {
            flags |= ProtectionFlags.RMH;
            tmp ^= ((964231643 + baseValue) ^ offset) + depth;
        }
        else if (declaringType == null)
        {
            tmp ^= 1 - ((-947284457 ^ baseValue) - offset);
            flags |= ProtectionFlags.NOT;
        }
        else if (declaringType.Assembly != typeof(StringDecoder).Assembly)
        {
            flags |= ProtectionFlags.ASM;
            tmp ^= -240029655 - baseValue + offset;
        }
        else
        {
            tmp ^= (2 - (947300318 ^ baseValue ^ offset)) - depth;
            flags |= ProtectionFlags.CALL;
        }

        // Adds to any value already in seed instead of replacing it. DecryptString consumes seed
        // once and then sets it to 0.
        seed = tmp + seed;
    }

    #endregion

    #region Decode

    /// <summary>
    /// An LZ77-type decompression. Back-references take two bytes and the sliding
    /// window is 1024 bytes.  Input is taken from source starting at index,
    /// which is incremented after reading each byte, and output is written to
    /// target starting at the beginning with all bytes being written.  If the
    /// target is too small, the output will be incomplete and no error is
    /// reported.  Note that for performance reasons, this function has no
    /// protection from buffer overrun if the input is specially crafted.
    /// </summary>
    private static void Decode(byte[] source, int index, byte[] target)
    {
        // The first shift moves mask from 0x80 to 0x100. That makes it equal flagmask, so a flag
        // byte is always read before the first token.
        int op = 0;
        byte flag = 0;
        int mask = 0x80;

        const int flagmask = 0x100;

        while (op < target.Length)
        {
            // Each flag byte covers 8 tokens, one bit per token with the low bit first. A clear
            // bit means a literal byte and a set bit means a two-byte back-reference.
            mask <<= 1;
            if (mask == flagmask)
            {
                mask = 1;
                flag = source[index++];
            }

            if ((flag & mask) == 0)
            {
                target[op++] = source[index++];
            }
            else
            {
                // The length is the top 6 bits of the first byte plus 3, so 3 to 66 bytes. The
                // distance is the low 2 bits of the first byte and all 8 of the second byte, so 0
                // to 1023. For example, bytes 0x05 0x10 give length 1 + 3 = 4 and distance 0x110 =
                // 272.
                int num = ((source[index]>>2) + 3);
                int distance = ((source[index] << 8 | source[index + 1]) & 0x3ff);
                index += 2;
                int srcptr = op - distance;
                // A reference that reaches before the start of the output ends decoding early.
                // What has been written so far stays, and the rest of target keeps its zeros.
                if (srcptr < 0)
                {
                    return;
                }

                // The copy goes one byte at a time, so a distance smaller than the length repeats
                // the bytes just written. Distance 1 with length 5 writes the previous byte five
                // times.
                while ((--num) >= 0 && op < target.Length)
                {
                    target[op++] = target[srcptr++];
                }
            }
        }
    }

    #endregion

    #region Resolver methods

    /// <summary>
    /// Gets the value at the given index.
    /// </summary>
    /// <param name="index">Index of the value to get.</param>
    /// <returns>The value at the given index.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string DecryptString(int index)
    {
        int baseA = -1051296055;
        int baseB = baseA + 1989851706;

        // Every path runs under this lock: cache lookups, the shared reader's stream position and
        // the lazily set static fields. The reader position is shared, so two threads must never
        // seek it at once.
        lock (cache)
        {
            int currentKey;
            int header;
            byte[] keyHash;
            StringBuilder builder;
            int code;

            // The loop repeats only when an entry's header marks it as a redirect. In that case
            // the index is replaced and the lookup starts again, including the cache check.
            while (true)
            {
                string cached = cache.Lookup(index);
                if (cached != null)
                {
                    return cached;
                }

                // This block runs the first time through and again after the reader is closed once
                // the cache fills. It rebuilds the reader and derives key and state.
                if (reader == null)
                {
                    Assembly currentAssembly = Assembly.GetExecutingAssembly();
                    state |= baseA ^ -155200184 ^ baseB;

                    // The resource name is built one character pair per int. Each int gives its
                    // high and low 16 bits as two characters, and the third pair is taken in the
                    // opposite order.
                    builder = new StringBuilder();
                    code = -1768170946 + baseA - baseB;
                    builder.Append((char)(code >> 16)).Append((char)code);
                    code = -1452710448 - baseA + baseB;
                    builder.Append((char)(code >> 16)).Append((char)code);
                    code = baseA + 1453300285 ^ baseB;
                    builder.Append((char)code).Append((char)(code >> 16));
                    code = (-1767102523 ^ baseA) - baseB;
                    builder.Append((char)(code >> 16)).Append((char)code);
                    code = 1453103677 + baseA ^ baseB;
                    builder.Append((char)(code >> 16)).Append((char)code);
                    Stream file = currentAssembly.GetManifestResourceStream(builder.ToString());
                    // The embedded table does not ship with this build: the id is answered as text.
                    if (file == null)
                    {
                        return index.ToString();
                    }

                    int depth = 1;
                    StackTrace stackTrace = new StackTrace(depth, false);
                    state ^= -1989845236 - baseA + baseB | depth;
                    depth--;
                    StackFrame frame = stackTrace.GetFrame(depth);
                    MethodBase method = frame == null ? null : frame.GetMethod();
                    state ^= depth + (-156809398 ^ baseA ^ baseB);
                    Type type = method == null ? null : method.DeclaringType;
                    if (frame == null)
                    {
                        state ^= -1989632391 - baseA + baseB;
                    }

                    bool untrusted = type == typeof(System.RuntimeMethodHandle);
                    state ^= baseA + 1989851866 - baseB;
                    if (!untrusted)
                    {
                        untrusted = type == null;
                        if (untrusted)
                        {
                            state ^= -1989632423 - baseA + baseB;
                        }
                    }

                    if (untrusted == (stackTrace != null))
                    {
                        state ^= 32;
                    }

                    state ^= baseA + 1989845404 ^ baseB | 1 + depth;

                    reader = new EmbeddedDataReader(file);
                    // A nonzero count means a single key of that many bytes is read once and used
                    // for every entry. A zero count reads a key length instead; a length of -1
                    // means each entry stores its own length.
                    short count          = (short)(reader.ReadInt16() ^ (short)(1 - ((baseA ^ 156826139) + baseB)));
                    if (count == 0)
                    {
                        keyLength = (short)(reader.ReadInt16() ^ (short)(1 - (-112767065 - baseA - baseB)));
                    }
                    else
                    {
                        sharedKey   = reader.ReadBytes(count);
                    }

                    Assembly thisAssembly = currentAssembly;
                    AssemblyName assemblyName;

                    // GetName can throw in some load contexts, so the name is parsed from FullName
                    // as a fallback.
                    try
                    {
                        assemblyName = thisAssembly.GetName();
                    }
                    catch
                    {
                        assemblyName = new AssemblyName(thisAssembly.FullName);
                    }

                    publicKeyToken = assemblyName.GetPublicKeyToken();
                    // An unsigned assembly gives an empty token. Mapping it to null lets the later
                    // test depend on null alone.
                    if (publicKeyToken != null && publicKeyToken.Length == 0)
                    {
                        publicKeyToken = null;
                    }

                    // Seed is used only once and then zeroed. A second run of this block after the
                    // reader is closed therefore derives the key without the constructor's
                    // contribution.
                    currentKey = seed;
                    seed = 0;
                    currentKey ^= (baseA ^ 144754221) + baseB;
                    // The token comes from IntegrityChecker, which returns 0 unless the call
                    // passes its caller checks. A token of 0 gives a different key.
                    long token = IntegrityChecker.ComputeIntegrityToken();
                    currentKey ^= (int)(uint)token;
                    currentKey ^= baseA + -682696550 - baseB;

                    int local      = currentKey;
                    int num        = 0;

                    var enumerable = new EnumeratorHost.ThreadBoundEnumerable(-1989851706 - baseA ^ baseB);
                    enumerable.seed = local;

                    IGenericIterator<int> enumerator = ((IGenericIterable<int>)enumerable).GetIterator();

                    try
                    {
                        // Each value from the enumerable is folded into local together with a
                        // running total of local >> 3. The result therefore depends on the order
                        // and the number of values.
                        while (((IIterator)enumerator).MoveNext())
                        {
                            int value    = enumerator.GetCurrent();
                            local ^= value + num;
                            num += local >> 3;
                        }
                    }
                    finally
                    {
                        // Dispose runs even if MoveNext throws, so the enumerable's thread binding
                        // is released.
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }

                    int checkSum = local - ((449585498 ^ baseA) + baseB) ^ (baseA + -157831699 ^ baseB);

                    currentKey ^= -((-1865457956 ^ baseA) - baseB) - 3;
                    // Both constants depend only on baseA and baseB, so the product changes only
                    // through checkSum, that is, through the enumerated values.
                    int product = checkSum * (-1989846413 - baseA + baseB) % (baseA + 1962931749 ^ baseB);
                    currentKey = product + currentKey;
                    key = currentKey;
                    state = state & (baseA + 1991788456 ^ baseB) ^ -112733616 - baseA - baseB;

                    // If the tested flag bit is clear, state is overwritten with a fixed value.
                    // That value is then compared against the marker check just below.
                    if (((int)flags & 1 - (112740389 + baseA + baseB)) == 0)
                    {
                        state = -156767120 ^ baseA ^ baseB;
                    }
                }
                else
                {
                    currentKey = key;
                }

                // This state returns a short fixed marker string instead of reading the table, and
                // it is never cached.
                if (state == -112696442 - baseA - baseB)
                {
                    char[] marker = new char[3];
                    marker[0] = (char)(baseA + 112740492 + baseB);
                    marker[1] = '0';
                    marker[2] = (char)(-112740316 - baseA ^ baseB);
                    return new string(marker);
                }

                // The stream offset is the index XORed with the key and two constants. A wrong key
                // therefore seeks to an unrelated position instead of failing at once.
                int num2 = index ^ (-894824560 ^ baseA) + baseB ^ currentKey;
                num2 ^= 1463372257 - baseA - baseB;

                reader.GetStream().Position = num2;

                if (sharedKey != null)
                {
                    keyHash      = sharedKey;
                }
                else
                {
                    short length;
                    if (keyLength == -1)
                    {
                        length   = (short)(reader.ReadInt16() ^ baseA + 112733756 + baseB ^ num2);
                    }
                    else
                    {
                        length   = keyLength;
                    }

                    if (length == 0)
                    {
                        keyHash  = null;
                    }
                    else
                    {
                        keyHash  = reader.ReadBytes(length);

                        // Each key byte is XORed with one byte of key, taking the bytes in order
                        // 0, 1, 2, 3 and repeating; i & 3 picks the byte and << 3 turns it into a
                        // shift of 0, 8, 16 or 24.
                        for (int i = 0; i != keyHash.Length; i++)
                        {
                            keyHash[i] ^= (byte)(key >> ((3 & i) << 3));
                        }
                    }
                }

                header = reader.ReadInt32() ^ num2 ^ (-(baseA ^ 2038143769 ^ baseB) - 3) ^ currentKey;
                // Any header value except the redirect marker ends the loop and is decoded below.
                if (header != -1989851708 - baseA + baseB)
                {
                    break;
                }

                byte[] redirect = reader.ReadBytes(4);
                index = baseA + -423764636 - baseB ^ currentKey;
                // The four redirect bytes are assembled in the order 2, 0, 3, 1 from low to high,
                // then XORed with the negated derived value.
                index = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -index;
            }

            // The header carries three flag bits: one-byte characters, skip the cache, and
            // compressed. The mask below clears them and leaves the payload length.
            bool singleByte    = (header & (-649611316 - baseA ^ baseB)) != 0;

            bool noCache       = (header & (baseA ^ -916932556) + baseB) != 0;

            bool is_compressed = (header & baseA + -157631942 - baseB) != 0;

            header &= baseA + -2036680135 - baseB;

            // The payload is decrypted in place with keyHash. ByteCipher reads key[0] to key[2] at
            // once, so a null or shorter keyHash throws here.
            byte[] buffer     = ByteCipher.Decrypt(keyHash, reader.ReadBytes(header));

            if ((publicKeyToken != null) != (state != (baseA ^ 158413130) + baseB))
            {
                // When this branch runs, the bytes are XORed with the public key token, each byte
                // rotated left by 3. Only indices 0 to 7 of the token are used.
                for (int i = 0; i < header; i = 1 + i)
                {
                    byte xor = publicKeyToken[i & 7] ;
                    xor  = (byte)(xor << 3 | xor >> 5);
                    buffer[i] = (byte)(buffer[i] ^ xor);
                }
            }

            int mode             = state - 12;
            int decodedLength;
            byte[] decodedBuffer;
            if (!is_compressed)
            {
                decodedLength       = header;
                decodedBuffer       = buffer;
            }
            else
            {
                // A compressed payload starts with its decoded size in 4 bytes stored in the order
                // 2, 0, 3, 1 from low to high. The compressed data starts at offset 4.
                decodedLength       = buffer[2] | buffer[0] << 16 | buffer[3] << 8 | buffer[1] << 24;
                decodedBuffer  = new byte[decodedLength];
                Decode(buffer, 4, decodedBuffer);
            }

            string functionResult;
            if (singleByte && mode == baseA + 1991459508 - baseB)
            {
                // The one-byte path widens each byte to a char. Otherwise the text is read as
                // UTF-16LE.
                char[] chars  = new char[decodedLength];
                for (int i = 0; i < decodedLength; i += 1)
                {
                    chars[i]  = (char)( decodedBuffer[i]);
                }
                functionResult= new string(chars);
            }
            else
            {
                functionResult=Encoding.Unicode.GetString(decodedBuffer, 0x0, decodedBuffer.Length);
            }

            mode += (baseA ^ 156809653) + baseB + (3 & mode) << 5;

            // If mode doesn't match, the decoded text is discarded and a number formatted with a
            // one-character format string is returned instead.
            if (mode != (-113237918 - baseA ^ baseB))
            {
                int mask      = header + index ^ (155938748 ^ baseA) + baseB ^ mode & baseA + 1989852999 - baseB;
                builder = new StringBuilder();
                code = -1989851618 - baseA + baseB;
                builder.Append((char)(byte)code);
                functionResult=mask.ToString(builder.ToString());
            }

            if (!noCache)
            {
                // Interning makes repeated lookups of the same text return one shared instance.
                functionResult=string.Intern(functionResult);
                
                cache.Store(index, functionResult);

                // The cache was sized for 4 entries. Once it holds 4, the stream and key material
                // are released, and later misses reopen them through the reader == null path.
                if (cache.GetCount() == 4)
                {
                    reader.Close();
                    reader=null;
                    publicKeyToken=null;
                    sharedKey=null;
                }
            }

            return functionResult;
        }
    }
    #endregion

    #region Nested types

    /// <summary>
    /// An open-addressing hash table keyed by int, with linear probing. The table size is always a
    /// power of two, so code &amp; (size - 1) gives the home slot.
    /// </summary>
    internal sealed class StringCache
    {
        #region Private structs

        internal struct CacheEntry
        {
            public int Key;
            public string Value;
        }

        #endregion

        #region Private fields

        private CacheEntry[] entries;
        private int count;

        #endregion

        #region Constructors

        public StringCache()
        {
            this.entries = new CacheEntry[16];
        }

        /// <summary>
        /// Doubles from 16 until the table holds twice the requested count; 4 gives 16 and 20 gives
        /// 64. If the doubling overflows to a negative size, 16 is used.
        /// </summary>
        public StringCache(int length)
        {
            int size = 16;
      
            length <<= 1;         
      
            for (; size < length && size > 0; size <<= 1) ;
            if (size < 0)
            {
                size = 16;
            }

            this.entries = new CacheEntry[size];
        }

        #endregion

        #region Methods

        public int GetCount()
        {
            return this.count;
        }

        /// <summary>
        /// Doubles the table and reinserts every entry. If doubling would overflow, the table stays
        /// as it is and keeps filling.
        /// </summary>
        private void Grow()
        {
            CacheEntry[] arr = this.entries;
            int numSlots    = arr.Length;
            int length      = numSlots * 2;

            if (length <= 0)
            {
                return;
            }
            
            var newSlots = new CacheEntry[length];
            int count = 0;

            for (var i = 0; i < numSlots; i++)
            {
                string str   = arr[i].Value;
                if (str != null)
                {
                    int code = arr[i].Key;
                    int index = code & (length - 1);
                    while (true)
                    {
                        if (newSlots[index].Value == null)
                        {
                            newSlots[index].Value = str;
                            newSlots[index].Key = code;
                            count++;
                            break;
                        }

                        index++;
                        if (index >= length)
                        {
                            index = 0;
                        }
                    }
                }
            }

            this.entries = newSlots;
            this.count = count;
        }

        public string Lookup(int code)
        {
            CacheEntry[] arr = this.entries;
            int numSlots = arr.Length;
            // A slot with a null Value ends the search. A default slot has Key 0, so a lookup for
            // code 0 can match an empty slot and return null, which is also the miss result.
            int index = code & (numSlots - 1);
            string functionResult = null;

            while (true)
            {
                if (arr[index].Key == code)
                {
                    functionResult = arr[index].Value;
                    break;
                }

                if (arr[index].Value == null)
                {
                    break;
                }

                index++;
                if (index >= numSlots)
                {
                    index = 0;
                }
            }

            return functionResult;
        }

        public void Store(int code, string str)
        {
            CacheEntry[] arr = this.entries;
            int numSlots = arr.Length;
            // The table grows once more than half the slots are used, so probing always reaches an
            // empty slot.
            int numRounds = numSlots >> 1;
            int index = code & (numSlots - 1);
            while (true)
            {
                int code2 = arr[index].Key;
                bool empty = arr[index].Value == null;

                // Storing a key that already exists replaces its value without changing count.
                if (code2 == code || empty)
                {
                    arr[index].Value = str;
                    if (empty)
                    {
                        arr[index].Key = code;
                        this.count++;

                        if (this.count > numRounds)
                        {
                            Grow();
                        }
                    }

                    return;
                }

                index++;
                if (index >= numSlots)
                {
                    index = 0;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Reads little-endian integers and byte blocks from the embedded stream. Callers seek by
    /// setting GetStream().Position.
    /// </summary>
    private sealed class EmbeddedDataReader
    {
        #region Private fields

        private Stream stream;
        private byte[] buffer;

        #endregion

        #region Constructors

        public EmbeddedDataReader(Stream stream)
        {
            this.stream = stream;
            this.buffer = new byte[4];
        }
        #endregion

        #region Methods

        public Stream GetStream()
        {
            return this.stream;
        }

        public short ReadInt16()
        {
            Fill(2);
            return (short)(buffer[0] | buffer[1] << 8);
        }

        public int ReadInt32()
        {
            Fill(4);
            return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
        }

        private void ThrowEndOfStream()
        {
            throw new EndOfStreamException();
        }

        private void Fill(int length)
        {
            int pos = 0;
            int num;

            if (length == 1)
            {
                int ch = this.stream.ReadByte();
                if (ch == -1)
                {
                    ThrowEndOfStream();
                }
                buffer[0] = (byte)ch;

                return;
            }

            // Stream.Read may return fewer bytes than asked for, so the loop continues until
            // length is reached. A return of 0 before that throws EndOfStreamException.
            do
            {
                num = this.stream.Read(buffer, pos, (length - pos));
                if (num == 0)
                {
                    ThrowEndOfStream();
                }
                pos += num;
            }
            while (pos < length);
        }

        public void Close()
        {
           Stream stream = this.stream;
           this.stream = null;

            if (stream != null)
            {
                stream.Close();
            }

            this.buffer = null;
        }

        /// <summary>
        /// Unlike Fill, a short stream doesn't throw here; the array is cut down to the bytes
        /// actually read.
        /// </summary>
        public byte[] ReadBytes(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            byte[] array = new byte[length];
            int pos = 0;
            int count = 0;

            do
            {
                count = this.stream.Read(array, pos, length);

                if (count == 0)
                {
                    break;
                }

                pos += count;
                length -= count;
            }
            while (length > 0);

            if (pos != array.Length)
            {
                byte[] code = new byte[pos];
            Buffer.BlockCopy(array, 0, code, 0, pos);
            array = code;
            }
            return array;
        }

        #endregion
    }
    #endregion
}
