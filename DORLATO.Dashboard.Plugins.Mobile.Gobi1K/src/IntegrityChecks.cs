/*
 * Holds the static state of IntegrityChecks together with two helpers: a string cache keyed by
 * integer, and a little-endian reader over a stream. The static constructor runs once, on first
 * use of the type. It classifies whatever triggered it by looking one frame up the stack, and
 * records the result both as flags and as a number mixed into checksum. StringMap is an
 * open-addressing hash table with linear probing, and its size stays a power of two so that a
 * key's home slot is its low bits. BinaryStreamReader throws at end of stream for fixed-size
 * integers but trims the result of ReadBytes instead.
 */
namespace DORLATO
{
    internal static partial class IntegrityChecks
    {
        private static int baseOffset;
        private static int checksum;
        private static int dataLength;
        private static byte[] encryptedData;
        private static byte[] keyData;
        /// <summary>
        /// Created with capacity 8 in the static constructor, which gives a 16-slot table.
        /// </summary>
        private static IntegrityChecks.StringMap cache;
        private static IntegrityChecks.BinaryStreamReader reader;
        /// <summary>
        /// The static constructor ORs exactly one caller flag into this, chosen by its if/else
        /// chain.
        /// </summary>
        private static IntegrityFlags flags;
        private static short version;

        /// <summary>
        /// NoInlining keeps this constructor as its own stack frame, so skipping one frame below
        /// lands on the code that triggered type initialization.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IntegrityChecks()
        {
            System.Diagnostics.StackTrace trace;
            System.Diagnostics.StackFrame frame;
            System.Reflection.MethodBase caller;
            System.Type callerType;
            int value;
            cache = new IntegrityChecks.StringMap(8);
            // Skips frame 0, the constructor itself, and collects no file or line info; frame 0 of
            // the result is the triggering caller.
            trace = new System.Diagnostics.StackTrace(1, false);
            frame = trace.GetFrame(0);
            caller = (frame == null) ? null : frame.GetMethod();
            // The starting value depends on whether a caller frame exists; each branch below then
            // XORs in its own constant.
            value = (frame != null) ? -995270474 : -703110986;
            callerType = (caller == null) ? null : caller.DeclaringType;
            // The branches are tested in order, so a caller declared on RuntimeMethodHandle is
            // classified before the null and assembly checks, and exactly one branch runs.
            if ((object) callerType == (object) typeof(System.RuntimeMethodHandle))
            {
                flags |= IntegrityFlags.ReflectionCaller;
                value ^= 807;
            }
            else if ((object) callerType == null)
            {
                value ^= 37046;
                flags |= IntegrityFlags.NoCaller;
            }
            else if ((object) callerType.Assembly != (object) typeof(IntegrityChecks).Assembly)
            {
                flags |= IntegrityFlags.ForeignCaller;
                value ^= 724202217;
            }
            else
            {
                value ^= 24036;
                flags |= IntegrityFlags.TrustedCaller;
            }
            // checksum has no initializer and is still its default 0 here, so it ends up equal to
            // value.
            checksum = value + checksum;
        }

        /// <summary>
        /// Maps int keys to strings; a slot counts as empty when its value is null, so a null
        /// string can never be stored as present.
        /// </summary>
        internal sealed class StringMap
        {
            private IntegrityChecks.StringMap.Entry[] entries;
            private int count;

            public StringMap()
            {
                this.entries = new IntegrityChecks.StringMap.Entry[16];
            }

            /// <summary>
            /// Doubles from 16 until the table holds at least twice the requested capacity; for
            /// example, capacity 20 asks for 40 and is reached as 16, 32, 64. If doubling overflows
            /// to a negative size, the table falls back to 16 slots.
            /// </summary>
            public StringMap(int capacity)
            {
                int size;
                size = 16;
                capacity = capacity << 1;
                while ((size < capacity) && (size > 0))
                {
                    size = size * 2;
                }
                if (size < 0)
                {
                    size = 16;
                }
                this.entries = new IntegrityChecks.StringMap.Entry[size];
            }

            public int GetCount()
            {
                return this.count;
            }

            /// <summary>
            /// Doubles the table and reinserts every non-empty entry at key &amp; (newSize - 1),
            /// probing forward with wraparound; if the doubled size overflows, the table is kept as
            /// it is.
            /// </summary>
            private void Grow()
            {
                IntegrityChecks.StringMap.Entry[] oldEntries = this.entries;
                int oldSize = oldEntries.Length;
                int newSize = oldSize * 2;
                if (newSize <= 0)
                {
                    return;
                }
                IntegrityChecks.StringMap.Entry[] newEntries = new IntegrityChecks.StringMap.Entry[newSize];
                int newCount = 0;
                for (int index = 0; index < oldSize; index++)
                {
                    string text = oldEntries[index].value;
                    if (text == null)
                    {
                        continue;
                    }
                    int key = oldEntries[index].key;
                    int slot = key & (newSize - 1);
                    while (newEntries[slot].value != null)
                    {
                        slot++;
                        if (slot >= newSize)
                        {
                            slot = 0;
                        }
                    }
                    newEntries[slot].value = text;
                    newEntries[slot].key = key;
                    newCount++;
                }
                this.entries = newEntries;
                // The count is recomputed from the entries actually moved.
                this.count = newCount;
            }

            /// <summary>
            /// Probes from the key's home slot until it meets the key or an empty slot and returns
            /// null when the key is missing. The probe ends because Store grows the table once more
            /// than half its slots are filled.
            /// </summary>
            public string Find(int key)
            {
                IntegrityChecks.StringMap.Entry[] table = this.entries;
                int size = table.Length;
                // With 16 slots, key 35 starts at slot 35 & 15 = 3.
                int slot = key & (size - 1);
                string text = null;
                while (true)
                {
                    if (table[slot].key == key)
                    {
                        text = table[slot].value;
                        break;
                    }
                    if (table[slot].value == null)
                    {
                        break;
                    }
                    slot++;
                    if (slot >= size)
                    {
                        slot = 0;
                    }
                }
                return text;
            }

            /// <summary>
            /// Overwrites the value when the key is already on the probe path, otherwise claims the
            /// first empty slot. Only a new key raises count, and passing half the table size
            /// triggers Grow; for example, the ninth new key in a 16-slot table does so.
            /// </summary>
            public void Store(int key, string text)
            {
                IntegrityChecks.StringMap.Entry[] table = this.entries;
                int size = table.Length;
                int limit = size >> 1;
                int slot = key & (size - 1);
                while (true)
                {
                    int current = table[slot].key;
                    bool isEmpty = table[slot].value == null;
                    if ((current == key) || isEmpty)
                    {
                        table[slot].value = text;
                        if (isEmpty)
                        {
                            table[slot].key = key;
                            this.count++;
                            if (this.count > limit)
                            {
                                this.Grow();
                            }
                        }
                        return;
                    }
                    slot++;
                    if (slot >= size)
                    {
                        slot = 0;
                    }
                }
            }

            internal struct Entry
            {
                public int key;
                public string value;
            }
        }

        /// <summary>
        /// Wraps a stream and shares one 4-byte scratch buffer among the fixed-size reads.
        /// </summary>
        private sealed class BinaryStreamReader
        {
            private System.IO.Stream stream;
            private byte[] buffer;

            public BinaryStreamReader(System.IO.Stream input)
            :
                    base()
            {
                this.stream = input;
                this.buffer = new byte[4];
                return;
            }

            public System.IO.Stream GetBaseStream()
            {
                return this.stream;
            }

            public short ReadInt16()
            {
                this.FillBuffer(2);
                // Little-endian: bytes 0x34 then 0x12 give 0x1234.
                return (short) (((int) this.buffer[0]) | (((int) this.buffer[1]) << 8));
            }

            public int ReadInt32()
            {
                this.FillBuffer(4);
                return ((((int) this.buffer[0]) | (((int) this.buffer[1]) << 8)) | (((int) this.buffer[2]) << 16)) | (((int) this.buffer[3]) << 24);
            }

            private void ThrowEndOfStream()
            {
                throw new System.IO.EndOfStreamException();
            }

            /// <summary>
            /// A single byte goes through ReadByte. Longer reads loop because Read may return fewer
            /// bytes than asked, and a 0 return means the stream ended before length bytes arrived.
            /// </summary>
            private void FillBuffer(int length)
            {
                int offset = 0;
                int read = 0;
                if (length == 1)
                {
                    read = this.stream.ReadByte();
                    if (read == -1)
                    {
                        this.ThrowEndOfStream();
                    }
                    this.buffer[0] = (byte) read;
                    return;
                }
                do
                {
                    read = this.stream.Read(this.buffer, offset, length - offset);
                    if (read == 0)
                    {
                        this.ThrowEndOfStream();
                    }
                    offset = offset + read;
                }
                while (offset < length);
            }

            /// <summary>
            /// Clears the field before closing, so a second Close finds null and closes nothing.
            /// </summary>
            public void Close()
            {
                System.IO.Stream current;
                current = this.stream;
                this.stream = null;
                if (current != null)
                {
                    current.Close();
                }
                this.buffer = null;
                return;
            }

            /// <summary>
            /// Unlike the integer reads, reaching the end of the stream is not an error here: the
            /// loop stops and the array is cut to the bytes actually read. For example, asking for
            /// 10 with 6 left returns 6 bytes.
            /// </summary>
            public byte[] ReadBytes(int count)
            {
                if (count < 0)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
                byte[] result = new byte[count];
                int total = 0;
                do
                {
                    int read = this.stream.Read(result, total, count);
                    if (read == 0)
                    {
                        break;
                    }
                    total += read;
                    count -= read;
                }
                while (count > 0);
                if (total != result.Length)
                {
                    byte[] trimmed = new byte[total];
                    System.Buffer.BlockCopy(result, 0, trimmed, 0, total);
                    result = trimmed;
                }
                return result;
            }
        }
    }
}
