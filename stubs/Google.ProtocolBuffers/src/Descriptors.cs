// Stand-in for Google.ProtocolBuffers 2.x (not served): reads the descriptor that generated code embeds (a
// FileDescriptorProto in wire format) far enough to name its message types and their fields.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Google.ProtocolBuffers.Descriptors
{
    public sealed class FieldDescriptor
    {
        internal FieldDescriptor(string name, int fieldNumber)
        {
            this.Name = name;
            this.FieldNumber = fieldNumber;
        }

        public string Name { get; }

        public int FieldNumber { get; }
    }

    public sealed class MessageDescriptor
    {
        internal MessageDescriptor(FileDescriptor file, string name, IList<FieldDescriptor> fields)
        {
            this.File = file;
            this.Name = name;
            this.FullName = string.IsNullOrEmpty(file.Package) ? name : file.Package + "." + name;
            this.Fields = new ReadOnlyCollection<FieldDescriptor>(fields);
        }

        public FileDescriptor File { get; }

        public string Name { get; }

        public string FullName { get; }

        public IList<FieldDescriptor> Fields { get; }

        public FieldDescriptor FindFieldByNumber(int number)
        {
            foreach (FieldDescriptor field in this.Fields)
            {
                if (field.FieldNumber == number)
                {
                    return field;
                }
            }

            return null;
        }
    }

    public sealed class FileDescriptor
    {
        public delegate ExtensionRegistry InternalDescriptorAssigner(FileDescriptor descriptor);

        private readonly List<MessageDescriptor> messageTypes = new List<MessageDescriptor>();

        private FileDescriptor(byte[] data, FileDescriptor[] dependencies)
        {
            this.Dependencies = new ReadOnlyCollection<FileDescriptor>(dependencies);
            var messages = new List<byte[]>();
            foreach (var field in Fields(data))
            {
                switch (field.Key)
                {
                    case 1: this.Name = Encoding.UTF8.GetString(field.Value); break;
                    case 2: this.Package = Encoding.UTF8.GetString(field.Value); break;
                    case 4: messages.Add(field.Value); break;
                }
            }

            foreach (byte[] message in messages)
            {
                string name = null;
                var fields = new List<FieldDescriptor>();
                foreach (var part in Fields(message))
                {
                    if (part.Key == 1)
                    {
                        name = Encoding.UTF8.GetString(part.Value);
                    }
                    else if (part.Key == 2)
                    {
                        string fieldName = null;
                        int number = 0;
                        var input = CodedInputStream.CreateInstance(part.Value);
                        uint tag;
                        string ignored;
                        while (input.ReadTag(out tag, out ignored))
                        {
                            if (tag == WireFormat.MakeTag(1, WireFormat.WireType.LengthDelimited))
                            {
                                input.ReadString(ref fieldName);
                            }
                            else if (tag == WireFormat.MakeTag(3, WireFormat.WireType.Varint))
                            {
                                input.ReadInt32(ref number);
                            }
                            else
                            {
                                input.SkipField();
                            }
                        }

                        fields.Add(new FieldDescriptor(fieldName, number));
                    }
                }

                this.messageTypes.Add(new MessageDescriptor(this, name, fields));
            }

            this.MessageTypes = new ReadOnlyCollection<MessageDescriptor>(this.messageTypes);
        }

        public string Name { get; }

        public string Package { get; }

        public IList<MessageDescriptor> MessageTypes { get; }

        public IList<FileDescriptor> Dependencies { get; }

        public static FileDescriptor InternalBuildGeneratedFileFrom(byte[] descriptorData, FileDescriptor[] dependencies,
            InternalDescriptorAssigner descriptorAssigner)
        {
            var file = new FileDescriptor(descriptorData, dependencies);
            descriptorAssigner(file);
            return file;
        }

        /// <summary>The length-delimited fields of a message, by field number; other wire types are skipped.</summary>
        private static IEnumerable<KeyValuePair<int, byte[]>> Fields(byte[] data)
        {
            var input = CodedInputStream.CreateInstance(data);
            uint tag;
            string ignored;
            while (input.ReadTag(out tag, out ignored))
            {
                if (WireFormat.GetTagWireType(tag) == WireFormat.WireType.LengthDelimited)
                {
                    ByteString value = null;
                    input.ReadBytes(ref value);
                    yield return new KeyValuePair<int, byte[]>(WireFormat.GetTagFieldNumber(tag), value.Bytes);
                }
                else
                {
                    input.SkipField();
                }
            }
        }
    }
}
