/*
 * Provides a growable byte buffer with separate read and write cursors. The readable region runs
 * from readerIndex up to writerIndex. Writes append at writerIndex and grow the array when needed.
 * Reads consume from readerIndex and fail when too few bytes remain. Multi-byte values are
 * little-endian, and consumed space is never reclaimed.
 */
using System;

namespace ElsaFen
{
    public class ByteBuf
    {
        /// <summary>
        /// readerIndex &lt;= writerIndex &lt;= data.Length always holds, because Advance checks
        /// against ReadableBytes.
        /// </summary>
        private byte[] data;
        private int readerIndex;
        private int writerIndex;

        public ByteBuf(int capacity)
        {
            data = new byte[capacity];
        }

        /// <summary>
        /// Wraps the given array without copying it; the whole array starts out readable.
        /// </summary>
        public ByteBuf(byte[] bytes)
        {
            data = bytes ?? throw new ArgumentNullException(nameof(bytes));
            writerIndex = bytes.Length;
        }

        /// <summary>
        /// Returns the whole backing array, including consumed bytes and unused capacity past
        /// writerIndex. Callers must bound their use by the cursors.
        /// </summary>
        public byte[] GetRaw()
        {
            return data;
        }

        public int ReadableBytes()
        {
            return writerIndex - readerIndex;
        }

        private void EnsureWritable(int length)
        {
            int need = writerIndex + length;
            if (need > data.Length)
            {
                // Grows to at least double the capacity. For example, with capacity 4 and
                // writerIndex 3, writing 4 bytes needs 7 and resizes to 8. A zero-capacity buffer
                // grows to exactly the amount needed.
                Array.Resize(ref data, Math.Max(need, data.Length * 2));
            }
        }

        /// <summary>
        /// Validates, then moves the read cursor and returns the old position, so the caller can
        /// read at that index.
        /// </summary>
        private int Advance(int length)
        {
            if (length < 0 || length > ReadableBytes())
            {
                throw new IndexOutOfRangeException("ByteBuf: not enough readable bytes");
            }
            int index = readerIndex;
            readerIndex += length;
            return index;
        }

        /// <summary>
        /// Keeps only the low 8 bits of value. The same truncation applies to WriteShortLE.
        /// </summary>
        public void WriteByte(int value)
        {
            EnsureWritable(1);
            data[writerIndex++] = (byte) value;
        }

        public void WriteShortLE(int value)
        {
            EnsureWritable(2);
            data[writerIndex++] = (byte) value;
            data[writerIndex++] = (byte) (value >> 8);
        }

        public void WriteIntLE(int value)
        {
            EnsureWritable(4);
            data[writerIndex++] = (byte) value;
            data[writerIndex++] = (byte) (value >> 8);
            data[writerIndex++] = (byte) (value >> 16);
            data[writerIndex++] = (byte) (value >> 24);
        }

        public void WriteBytes(byte[] src, int index, int length)
        {
            EnsureWritable(length);
            Buffer.BlockCopy(src, index, data, writerIndex, length);
            writerIndex += length;
        }

        /// <summary>
        /// Consumes length bytes from src, advancing src's reader, and appends them here. Throws
        /// before writing if src has fewer bytes.
        /// </summary>
        public void WriteBytes(ByteBuf src, int length)
        {
            int index = src.Advance(length);
            WriteBytes(src.data, index, length);
        }

        public int ReadByte()
        {
            return data[Advance(1)];
        }

        public int ReadUShortLE()
        {
            int i = Advance(2);
            return data[i] | (data[i + 1] << 8);
        }

        /// <summary>
        /// The fourth byte shifted left by 24 sets the sign bit, so bytes 00 00 00 80 read as
        /// int.MinValue.
        /// </summary>
        public int ReadIntLE()
        {
            int i = Advance(4);
            return data[i] | (data[i + 1] << 8) | (data[i + 2] << 16) | (data[i + 3] << 24);
        }

        public void SkipBytes(int length)
        {
            Advance(length);
        }
    }
}
