// Stand-in for Google.ProtocolBuffers 2.x (not served): an immutable byte sequence, as the generated code and elnoVex call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class ByteString : IEnumerable<byte>, IEquatable<ByteString>
    {
        private readonly byte[] bytes;

        private ByteString(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static ByteString Empty { get; } = new ByteString(new byte[0]);

        public int Length => this.bytes.Length;

        public bool IsEmpty => this.bytes.Length == 0;

        public byte this[int index] => this.bytes[index];

        public static ByteString CopyFrom(byte[] bytes) => CopyFrom(bytes, 0, bytes.Length);

        public static ByteString CopyFrom(byte[] bytes, int offset, int count)
        {
            var copy = new byte[count];
            Buffer.BlockCopy(bytes, offset, copy, 0, count);
            return new ByteString(copy);
        }

        public static ByteString CopyFromUtf8(string text) => new ByteString(Encoding.UTF8.GetBytes(text));

        internal static ByteString AttachBytes(byte[] bytes) => new ByteString(bytes);

        internal byte[] Bytes => this.bytes;

        public byte[] ToByteArray() => (byte[])this.bytes.Clone();

        public string ToStringUtf8() => Encoding.UTF8.GetString(this.bytes);

        public IEnumerator<byte> GetEnumerator() => ((IEnumerable<byte>)this.bytes).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        public bool Equals(ByteString other)
        {
            if (other is null || other.bytes.Length != this.bytes.Length)
            {
                return false;
            }

            for (int i = 0; i < this.bytes.Length; i++)
            {
                if (this.bytes[i] != other.bytes[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj) => this.Equals(obj as ByteString);

        public override int GetHashCode()
        {
            int hash = 23;
            foreach (byte b in this.bytes)
            {
                hash = (hash * 31) + b;
            }

            return hash;
        }

        public static bool operator ==(ByteString a, ByteString b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ByteString a, ByteString b) => !(a == b);
    }
}
