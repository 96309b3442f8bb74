namespace elnoVex.Common
{
    using System;

    /// <summary>
    /// Received bytes waiting to be parsed: data is added at the end and consumed from the front; the array grows when
    /// a frame is larger than it.
    /// </summary>
    public class ParseBuffer
    {
        private byte[] _buffer;
        private int _offset;
        private int _length;

        public ParseBuffer(int capacity)
        {
            this._buffer = new byte[capacity];
        }

        public void AddData(byte[] data, int offset, int length)
        {
            if (this._offset + this._length + length > this._buffer.Length)
            {
                var target = this._length + length > this._buffer.Length ? new byte[Math.Max(this._buffer.Length * 2, this._length + length)] : this._buffer;
                Buffer.BlockCopy(this._buffer, this._offset, target, 0, this._length);
                this._buffer = target;
                this._offset = 0;
            }

            Buffer.BlockCopy(data, offset, this._buffer, this._offset + this._length, length);
            this._length += length;
        }

        /// <summary>The array, with where its unparsed bytes start and how many there are.</summary>
        public byte[] GetBuffer(ref int offset, ref int length)
        {
            offset = this._offset;
            length = this._length;
            return this._buffer;
        }

        public void Consume(int count)
        {
            count = Math.Min(count, this._length);
            this._offset += count;
            this._length -= count;
            if (this._length == 0)
            {
                this._offset = 0;
            }
        }

        public void Empty()
        {
            this._offset = 0;
            this._length = 0;
        }
    }
}
