// Stand-in for Google.ProtocolBuffers 2.x (not served): reads the protobuf wire format from a byte buffer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public interface ICodedInputStream
    {
        bool IsAtEnd { get; }

        bool ReadTag(out uint fieldTag, out string fieldName);

        bool ReadDouble(ref double value);

        bool ReadFloat(ref float value);

        bool ReadUInt64(ref ulong value);

        bool ReadInt64(ref long value);

        bool ReadInt32(ref int value);

        bool ReadFixed64(ref ulong value);

        bool ReadFixed32(ref uint value);

        bool ReadBool(ref bool value);

        bool ReadString(ref string value);

        bool ReadBytes(ref ByteString value);

        bool ReadUInt32(ref uint value);

        bool ReadSFixed32(ref int value);

        bool ReadSFixed64(ref long value);

        bool ReadSInt32(ref int value);

        bool ReadSInt64(ref long value);

        bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable;

        void ReadMessage(IBuilder builder, ExtensionRegistry extensionRegistry);

        void ReadBytesArray(uint fieldTag, string fieldName, ICollection<ByteString> list);

        void ReadUInt32Array(uint fieldTag, string fieldName, ICollection<uint> list);

        void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry)
            where T : IMessage;

        bool SkipField();
    }

    public sealed class CodedInputStream : ICodedInputStream
    {
        private readonly byte[] buffer;
        private int position;
        private int limit;
        private uint lastTag;

        private CodedInputStream(byte[] buffer, int offset, int length)
        {
            this.buffer = buffer;
            this.position = offset;
            this.limit = offset + length;
        }

        public static CodedInputStream CreateInstance(byte[] buffer) => new CodedInputStream(buffer, 0, buffer.Length);

        public static CodedInputStream CreateInstance(byte[] buffer, int offset, int length) => new CodedInputStream(buffer, offset, length);

        public static CodedInputStream CreateInstance(Stream input)
        {
            var copy = new MemoryStream();
            input.CopyTo(copy);
            return CreateInstance(copy.ToArray());
        }

        public bool IsAtEnd => this.position >= this.limit;

        public int Position => this.position;

        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            if (this.IsAtEnd)
            {
                fieldTag = this.lastTag = 0;
                return false;
            }

            fieldTag = this.lastTag = this.ReadRawVarint32();
            if (fieldTag == 0)
            {
                throw InvalidProtocolBufferException.InvalidTag();
            }

            return true;
        }

        public bool ReadDouble(ref double value)
        {
            value = BitConverter.Int64BitsToDouble((long)this.ReadRawLittleEndian64());
            return true;
        }

        public bool ReadFloat(ref float value)
        {
            value = BitConverter.ToSingle(BitConverter.GetBytes(this.ReadRawLittleEndian32()), 0);
            return true;
        }

        public bool ReadUInt64(ref ulong value)
        {
            value = this.ReadRawVarint64();
            return true;
        }

        public bool ReadInt64(ref long value)
        {
            value = (long)this.ReadRawVarint64();
            return true;
        }

        public bool ReadInt32(ref int value)
        {
            value = (int)this.ReadRawVarint64();
            return true;
        }

        public bool ReadFixed64(ref ulong value)
        {
            value = this.ReadRawLittleEndian64();
            return true;
        }

        public bool ReadFixed32(ref uint value)
        {
            value = this.ReadRawLittleEndian32();
            return true;
        }

        public bool ReadBool(ref bool value)
        {
            value = this.ReadRawVarint64() != 0;
            return true;
        }

        public bool ReadString(ref string value)
        {
            int size = this.ReadLength();
            value = Encoding.UTF8.GetString(this.buffer, this.position, size);
            this.position += size;
            return true;
        }

        public bool ReadBytes(ref ByteString value)
        {
            int size = this.ReadLength();
            value = ByteString.CopyFrom(this.buffer, this.position, size);
            this.position += size;
            return true;
        }

        public bool ReadUInt32(ref uint value)
        {
            value = (uint)this.ReadRawVarint64();
            return true;
        }

        public bool ReadSFixed32(ref int value)
        {
            value = (int)this.ReadRawLittleEndian32();
            return true;
        }

        public bool ReadSFixed64(ref long value)
        {
            value = (long)this.ReadRawLittleEndian64();
            return true;
        }

        public bool ReadSInt32(ref int value)
        {
            uint n = (uint)this.ReadRawVarint64();
            value = (int)(n >> 1) ^ -(int)(n & 1);
            return true;
        }

        public bool ReadSInt64(ref long value)
        {
            ulong n = this.ReadRawVarint64();
            value = (long)(n >> 1) ^ -(long)(n & 1);
            return true;
        }

        /// <summary>A number that the enum does not name is handed back in <paramref name="unknown"/>.</summary>
        public bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable
        {
            int number = (int)this.ReadRawVarint64();
            object boxed = Enum.ToObject(typeof(T), number);
            if (Enum.IsDefined(typeof(T), boxed))
            {
                value = (T)boxed;
                unknown = null;
                return true;
            }

            unknown = number;
            return false;
        }

        public void ReadMessage(IBuilder builder, ExtensionRegistry extensionRegistry)
        {
            int size = this.ReadLength();
            int oldLimit = this.limit;
            this.limit = this.position + size;
            builder.WeakMergeFrom(this, extensionRegistry);
            this.position = this.limit;
            this.limit = oldLimit;
        }

        public void ReadBytesArray(uint fieldTag, string fieldName, ICollection<ByteString> list)
        {
            ByteString value = null;
            this.ReadBytes(ref value);
            list.Add(value);
        }

        /// <summary>Reads one element, or a packed run of them when the tag is length-delimited.</summary>
        public void ReadUInt32Array(uint fieldTag, string fieldName, ICollection<uint> list)
        {
            if (WireFormat.GetTagWireType(fieldTag) == WireFormat.WireType.LengthDelimited)
            {
                int end = this.position + this.ReadLength();
                while (this.position < end)
                {
                    list.Add((uint)this.ReadRawVarint64());
                }

                return;
            }

            list.Add((uint)this.ReadRawVarint64());
        }

        public void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry)
            where T : IMessage
        {
            IBuilder builder = messageType.WeakCreateBuilderForType();
            this.ReadMessage(builder, registry);
            list.Add((T)builder.WeakBuildPartial());
        }

        public bool SkipField()
        {
            switch (WireFormat.GetTagWireType(this.lastTag))
            {
                case WireFormat.WireType.Varint:
                    this.ReadRawVarint64();
                    return true;
                case WireFormat.WireType.Fixed64:
                    this.Skip(8);
                    return true;
                case WireFormat.WireType.LengthDelimited:
                    this.Skip(this.ReadLength());
                    return true;
                case WireFormat.WireType.Fixed32:
                    this.Skip(4);
                    return true;
                case WireFormat.WireType.StartGroup:
                    uint endTag = WireFormat.MakeTag(WireFormat.GetTagFieldNumber(this.lastTag), WireFormat.WireType.EndGroup);
                    uint tag;
                    string name;
                    while (this.ReadTag(out tag, out name) && tag != endTag)
                    {
                        this.SkipField();
                    }

                    return true;
                case WireFormat.WireType.EndGroup:
                    return false;
                default:
                    throw InvalidProtocolBufferException.InvalidWireType();
            }
        }

        /// <summary>Reads the raw bytes of the field whose tag was read last, so they can be kept as an unknown field.</summary>
        internal byte[] ReadRawField()
        {
            int start = this.position;
            this.SkipField();
            var raw = new byte[this.position - start];
            Buffer.BlockCopy(this.buffer, start, raw, 0, raw.Length);
            return raw;
        }

        public uint ReadRawVarint32() => (uint)this.ReadRawVarint64();

        public ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b = this.ReadRawByte();
                result |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }

            throw InvalidProtocolBufferException.MalformedVarint();
        }

        private int ReadLength()
        {
            int size = (int)this.ReadRawVarint32();
            if (size < 0)
            {
                throw InvalidProtocolBufferException.NegativeSize();
            }

            if (this.position + size > this.limit)
            {
                throw InvalidProtocolBufferException.TruncatedMessage();
            }

            return size;
        }

        private byte ReadRawByte()
        {
            if (this.position >= this.limit)
            {
                throw InvalidProtocolBufferException.TruncatedMessage();
            }

            return this.buffer[this.position++];
        }

        private void Skip(int count)
        {
            if (this.position + count > this.limit)
            {
                throw InvalidProtocolBufferException.TruncatedMessage();
            }

            this.position += count;
        }

        private uint ReadRawLittleEndian32()
        {
            uint b1 = this.ReadRawByte(), b2 = this.ReadRawByte(), b3 = this.ReadRawByte(), b4 = this.ReadRawByte();
            return b1 | (b2 << 8) | (b3 << 16) | (b4 << 24);
        }

        private ulong ReadRawLittleEndian64()
        {
            ulong low = this.ReadRawLittleEndian32();
            ulong high = this.ReadRawLittleEndian32();
            return low | (high << 32);
        }
    }
}
