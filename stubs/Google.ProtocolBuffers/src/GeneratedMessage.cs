// Stand-in for Google.ProtocolBuffers 2.x (not served): the message and builder bases that generated classes derive from.
using System;
using System.IO;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;

namespace Google.ProtocolBuffers
{
    public interface IMessage
    {
        int SerializedSize { get; }

        bool IsInitialized { get; }

        UnknownFieldSet UnknownFields { get; }

        void WriteTo(ICodedOutputStream output);

        IBuilder WeakCreateBuilderForType();
    }

    public interface IBuilder
    {
        bool IsInitialized { get; }

        IBuilder WeakMergeFrom(ICodedInputStream input, ExtensionRegistry registry);

        IMessage WeakBuildPartial();
    }

    public abstract class GeneratedMessage<TMessage, TBuilder> : IMessage
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>, new()
    {
        private UnknownFieldSet unknownFields = UnknownFieldSet.DefaultInstance;

        public abstract TMessage DefaultInstanceForType { get; }

        protected abstract TMessage ThisMessage { get; }

        protected abstract FieldAccessorTable<TMessage, TBuilder> InternalFieldAccessors { get; }

        public abstract bool IsInitialized { get; }

        public abstract int SerializedSize { get; }

        public UnknownFieldSet UnknownFields => this.unknownFields;

        internal void SetUnknownFields(UnknownFieldSet fields) => this.unknownFields = fields;

        public abstract void WriteTo(ICodedOutputStream output);

        public abstract TBuilder ToBuilder();

        public abstract TBuilder CreateBuilderForType();

        public IBuilder WeakCreateBuilderForType() => this.CreateBuilderForType();

        public void WriteTo(Stream output)
        {
            var coded = CodedOutputStream.CreateInstance(output);
            this.WriteTo(coded);
            coded.Flush();
        }

        public void WriteDelimitedTo(Stream output)
        {
            var coded = CodedOutputStream.CreateInstance(output);
            coded.WriteRawVarint32((uint)this.SerializedSize);
            this.WriteTo(coded);
            coded.Flush();
        }

        public byte[] ToByteArray()
        {
            var buffer = new MemoryStream(this.SerializedSize);
            this.WriteTo(buffer);
            return buffer.ToArray();
        }

        public ByteString ToByteString() => ByteString.AttachBytes(this.ToByteArray());
    }

    public abstract class GeneratedBuilder<TMessage, TBuilder> : IBuilder
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>, new()
    {
        protected abstract TBuilder ThisBuilder { get; }

        protected abstract TMessage MessageBeingBuilt { get; }

        public abstract bool IsInitialized { get; }

        public abstract MessageDescriptor DescriptorForType { get; }

        public abstract TMessage DefaultInstanceForType { get; }

        public UnknownFieldSet UnknownFields
        {
            get { return this.MessageBeingBuilt.UnknownFields; }
            set { this.MessageBeingBuilt.SetUnknownFields(value); }
        }

        public abstract TBuilder Clear();

        public abstract TBuilder Clone();

        public abstract TMessage BuildPartial();

        public abstract TBuilder MergeFrom(TMessage other);

        public abstract TBuilder MergeFrom(ICodedInputStream input);

        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        public virtual TBuilder MergeFrom(IMessage other)
        {
            throw new ArgumentException($"Cannot merge a {other.GetType().Name} into a {typeof(TMessage).Name}.");
        }

        public TMessage Build()
        {
            if (!this.IsInitialized)
            {
                throw new UninitializedMessageException(this.MessageBeingBuilt);
            }

            return this.BuildPartial();
        }

        /// <summary>Builds a parsed message; missing required fields make it an invalid message.</summary>
        public TMessage BuildParsed()
        {
            if (!this.IsInitialized)
            {
                throw new UninitializedMessageException(this.MessageBeingBuilt).AsInvalidProtocolBufferException();
            }

            return this.BuildPartial();
        }

        public TBuilder MergeFrom(ByteString data) => this.MergeFrom(data, ExtensionRegistry.Empty);

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry) => this.MergeFrom(data.Bytes, extensionRegistry);

        public TBuilder MergeFrom(byte[] data) => this.MergeFrom(data, ExtensionRegistry.Empty);

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry) =>
            this.MergeFrom(CodedInputStream.CreateInstance(data), extensionRegistry);

        public TBuilder MergeFrom(Stream input) => this.MergeFrom(input, ExtensionRegistry.Empty);

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry) =>
            this.MergeFrom(CodedInputStream.CreateInstance(input), extensionRegistry);

        public TBuilder MergeDelimitedFrom(Stream input) => this.MergeDelimitedFrom(input, ExtensionRegistry.Empty);

        /// <summary>Reads a varint length and then exactly that many bytes of message from the stream.</summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int size = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0 || shift > 28)
                {
                    throw InvalidProtocolBufferException.TruncatedMessage();
                }

                size |= (b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    break;
                }
            }

            var data = new byte[size];
            for (int read = 0; read < size;)
            {
                int n = input.Read(data, read, size - read);
                if (n <= 0)
                {
                    throw InvalidProtocolBufferException.TruncatedMessage();
                }

                read += n;
            }

            return this.MergeFrom(data, extensionRegistry);
        }

        public TBuilder MergeUnknownFields(UnknownFieldSet unknownFields)
        {
            if (unknownFields.SerializedSize > 0)
            {
                this.UnknownFields = UnknownFieldSet.CreateBuilder(this.UnknownFields).MergeFrom(unknownFields).Build();
            }

            return this.ThisBuilder;
        }

        /// <summary>Keeps a field that the schema does not name; returns false at the end of a group.</summary>
        protected bool ParseUnknownField(ICodedInputStream input, UnknownFieldSet.Builder unknownFields,
            ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            return unknownFields.MergeFieldFrom(tag, input);
        }

        IBuilder IBuilder.WeakMergeFrom(ICodedInputStream input, ExtensionRegistry registry) => this.MergeFrom(input, registry);

        IMessage IBuilder.WeakBuildPartial() => this.BuildPartial();
    }
}
