// Stand-in for Google.ProtocolBuffers 2.x (not served): fields a message does not name, kept as their raw wire bytes
// so that they are written out again unchanged.
using System.IO;

namespace Google.ProtocolBuffers
{
    public sealed class UnknownFieldSet
    {
        private readonly byte[] raw;

        private UnknownFieldSet(byte[] raw)
        {
            this.raw = raw;
        }

        public static UnknownFieldSet DefaultInstance { get; } = new UnknownFieldSet(new byte[0]);

        public int SerializedSize => this.raw.Length;

        public static Builder CreateBuilder() => new Builder();

        public static Builder CreateBuilder(UnknownFieldSet original) => new Builder().MergeFrom(original);

        public void WriteTo(ICodedOutputStream output)
        {
            if (this.raw.Length > 0)
            {
                ((CodedOutputStream)output).WriteRawBytes(this.raw);
            }
        }

        public sealed class Builder
        {
            private readonly MemoryStream fields = new MemoryStream();

            public Builder MergeFrom(UnknownFieldSet other)
            {
                this.fields.Write(other.raw, 0, other.raw.Length);
                return this;
            }

            public Builder MergeVarintField(int number, ulong value)
            {
                var output = CodedOutputStream.CreateInstance(this.fields);
                output.WriteUInt64(number, null, value);
                return this;
            }

            public bool MergeFieldFrom(uint tag, ICodedInputStream input)
            {
                if (WireFormat.IsEndGroupTag(tag))
                {
                    return false;
                }

                var output = CodedOutputStream.CreateInstance(this.fields);
                output.WriteRawVarint32(tag);
                output.WriteRawBytes(((CodedInputStream)input).ReadRawField());
                return true;
            }

            public UnknownFieldSet Build() => this.fields.Length == 0 ? DefaultInstance : new UnknownFieldSet(this.fields.ToArray());
        }
    }
}
