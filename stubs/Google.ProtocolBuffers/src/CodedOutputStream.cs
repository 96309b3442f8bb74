// Stand-in for Google.ProtocolBuffers 2.x (not served): writes the protobuf wire format to a stream or a byte array.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public interface ICodedOutputStream
    {
        void Flush();

        void WriteDouble(int fieldNumber, string fieldName, double value);

        void WriteFloat(int fieldNumber, string fieldName, float value);

        void WriteUInt64(int fieldNumber, string fieldName, ulong value);

        void WriteInt64(int fieldNumber, string fieldName, long value);

        void WriteInt32(int fieldNumber, string fieldName, int value);

        void WriteFixed64(int fieldNumber, string fieldName, ulong value);

        void WriteFixed32(int fieldNumber, string fieldName, uint value);

        void WriteBool(int fieldNumber, string fieldName, bool value);

        void WriteString(int fieldNumber, string fieldName, string value);

        void WriteBytes(int fieldNumber, string fieldName, ByteString value);

        void WriteUInt32(int fieldNumber, string fieldName, uint value);

        void WriteSFixed32(int fieldNumber, string fieldName, int value);

        void WriteSFixed64(int fieldNumber, string fieldName, long value);

        void WriteSInt32(int fieldNumber, string fieldName, int value);

        void WriteSInt64(int fieldNumber, string fieldName, long value);

        void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue);

        void WriteMessage(int fieldNumber, string fieldName, IMessage value);

        void WriteBytesArray(int fieldNumber, string fieldName, IEnumerable<ByteString> list);

        void WriteUInt32Array(int fieldNumber, string fieldName, IEnumerable<uint> list);

        void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessage;
    }

    public sealed class CodedOutputStream : ICodedOutputStream
    {
        private readonly Stream output;

        private CodedOutputStream(Stream output)
        {
            this.output = output;
        }

        public static CodedOutputStream CreateInstance(Stream output) => new CodedOutputStream(output);

        public static CodedOutputStream CreateInstance(byte[] flatArray) => new CodedOutputStream(new MemoryStream(flatArray, true));

        public void Flush() => this.output.Flush();

        public void WriteDouble(int fieldNumber, string fieldName, double value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.Fixed64);
            this.WriteRawLittleEndian64((ulong)BitConverter.DoubleToInt64Bits(value));
        }

        public void WriteFloat(int fieldNumber, string fieldName, float value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.Fixed32);
            this.WriteRawBytes(BitConverter.GetBytes(value));
        }

        public void WriteUInt64(int fieldNumber, string fieldName, ulong value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.Varint);
            this.WriteRawVarint64(value);
        }

        public void WriteInt64(int fieldNumber, string fieldName, long value) => this.WriteUInt64(fieldNumber, fieldName, (ulong)value);

        public void WriteInt32(int fieldNumber, string fieldName, int value) => this.WriteUInt64(fieldNumber, fieldName, (ulong)(long)value);

        public void WriteFixed64(int fieldNumber, string fieldName, ulong value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.Fixed64);
            this.WriteRawLittleEndian64(value);
        }

        public void WriteFixed32(int fieldNumber, string fieldName, uint value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.Fixed32);
            this.WriteRawLittleEndian32(value);
        }

        public void WriteBool(int fieldNumber, string fieldName, bool value) => this.WriteUInt64(fieldNumber, fieldName, value ? 1UL : 0UL);

        public void WriteString(int fieldNumber, string fieldName, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            this.WriteTag(fieldNumber, WireFormat.WireType.LengthDelimited);
            this.WriteRawVarint32((uint)bytes.Length);
            this.WriteRawBytes(bytes);
        }

        public void WriteBytes(int fieldNumber, string fieldName, ByteString value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.LengthDelimited);
            this.WriteRawVarint32((uint)value.Length);
            this.WriteRawBytes(value.Bytes);
        }

        public void WriteUInt32(int fieldNumber, string fieldName, uint value) => this.WriteUInt64(fieldNumber, fieldName, value);

        public void WriteSFixed32(int fieldNumber, string fieldName, int value) => this.WriteFixed32(fieldNumber, fieldName, (uint)value);

        public void WriteSFixed64(int fieldNumber, string fieldName, long value) => this.WriteFixed64(fieldNumber, fieldName, (ulong)value);

        public void WriteSInt32(int fieldNumber, string fieldName, int value) =>
            this.WriteUInt64(fieldNumber, fieldName, (uint)((value << 1) ^ (value >> 31)));

        public void WriteSInt64(int fieldNumber, string fieldName, long value) =>
            this.WriteUInt64(fieldNumber, fieldName, (ulong)((value << 1) ^ (value >> 63)));

        public void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue) => this.WriteInt32(fieldNumber, fieldName, value);

        public void WriteMessage(int fieldNumber, string fieldName, IMessage value)
        {
            this.WriteTag(fieldNumber, WireFormat.WireType.LengthDelimited);
            this.WriteRawVarint32((uint)value.SerializedSize);
            value.WriteTo(this);
        }

        public void WriteBytesArray(int fieldNumber, string fieldName, IEnumerable<ByteString> list)
        {
            foreach (ByteString value in list)
            {
                this.WriteBytes(fieldNumber, fieldName, value);
            }
        }

        public void WriteUInt32Array(int fieldNumber, string fieldName, IEnumerable<uint> list)
        {
            foreach (uint value in list)
            {
                this.WriteUInt32(fieldNumber, fieldName, value);
            }
        }

        public void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessage
        {
            foreach (T value in list)
            {
                this.WriteMessage(fieldNumber, fieldName, value);
            }
        }

        public void WriteTag(int fieldNumber, WireFormat.WireType type) => this.WriteRawVarint32(WireFormat.MakeTag(fieldNumber, type));

        public void WriteRawVarint32(uint value) => this.WriteRawVarint64(value);

        public void WriteRawVarint64(ulong value)
        {
            while (value > 0x7F)
            {
                this.output.WriteByte((byte)((value & 0x7F) | 0x80));
                value >>= 7;
            }

            this.output.WriteByte((byte)value);
        }

        public void WriteRawBytes(byte[] bytes) => this.output.Write(bytes, 0, bytes.Length);

        private void WriteRawLittleEndian32(uint value) => this.WriteRawBytes(BitConverter.GetBytes(value));

        private void WriteRawLittleEndian64(ulong value) => this.WriteRawBytes(BitConverter.GetBytes(value));

        public static int ComputeRawVarint32Size(uint value) => ComputeRawVarint64Size(value);

        public static int ComputeRawVarint64Size(ulong value)
        {
            int size = 1;
            while (value > 0x7F)
            {
                value >>= 7;
                size++;
            }

            return size;
        }

        private static int TagSize(int fieldNumber) => ComputeRawVarint32Size((uint)fieldNumber << 3);

        public static int ComputeDoubleSize(int fieldNumber, double value) => TagSize(fieldNumber) + 8;

        public static int ComputeFloatSize(int fieldNumber, float value) => TagSize(fieldNumber) + 4;

        public static int ComputeUInt64Size(int fieldNumber, ulong value) => TagSize(fieldNumber) + ComputeRawVarint64Size(value);

        public static int ComputeInt64Size(int fieldNumber, long value) => TagSize(fieldNumber) + ComputeRawVarint64Size((ulong)value);

        public static int ComputeInt32Size(int fieldNumber, int value) => TagSize(fieldNumber) + ComputeInt32SizeNoTag(value);

        public static int ComputeFixed64Size(int fieldNumber, ulong value) => TagSize(fieldNumber) + 8;

        public static int ComputeFixed32Size(int fieldNumber, uint value) => TagSize(fieldNumber) + 4;

        public static int ComputeBoolSize(int fieldNumber, bool value) => TagSize(fieldNumber) + 1;

        public static int ComputeStringSize(int fieldNumber, string value) => TagSize(fieldNumber) + ComputeStringSizeNoTag(value);

        public static int ComputeBytesSize(int fieldNumber, ByteString value) => TagSize(fieldNumber) + ComputeBytesSizeNoTag(value);

        public static int ComputeUInt32Size(int fieldNumber, uint value) => TagSize(fieldNumber) + ComputeUInt32SizeNoTag(value);

        public static int ComputeSFixed32Size(int fieldNumber, int value) => TagSize(fieldNumber) + 4;

        public static int ComputeSFixed64Size(int fieldNumber, long value) => TagSize(fieldNumber) + 8;

        public static int ComputeSInt32Size(int fieldNumber, int value) =>
            TagSize(fieldNumber) + ComputeRawVarint32Size((uint)((value << 1) ^ (value >> 31)));

        public static int ComputeSInt64Size(int fieldNumber, long value) =>
            TagSize(fieldNumber) + ComputeRawVarint64Size((ulong)((value << 1) ^ (value >> 63)));

        public static int ComputeEnumSize(int fieldNumber, int value) => ComputeInt32Size(fieldNumber, value);

        public static int ComputeMessageSize(int fieldNumber, IMessage value) => TagSize(fieldNumber) + ComputeMessageSizeNoTag(value);

        public static int ComputeInt32SizeNoTag(int value) => ComputeRawVarint64Size((ulong)(long)value);

        public static int ComputeUInt32SizeNoTag(uint value) => ComputeRawVarint32Size(value);

        public static int ComputeStringSizeNoTag(string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            return ComputeRawVarint32Size((uint)length) + length;
        }

        public static int ComputeBytesSizeNoTag(ByteString value) => ComputeRawVarint32Size((uint)value.Length) + value.Length;

        public static int ComputeMessageSizeNoTag(IMessage value)
        {
            int size = value.SerializedSize;
            return ComputeRawVarint32Size((uint)size) + size;
        }
    }
}
