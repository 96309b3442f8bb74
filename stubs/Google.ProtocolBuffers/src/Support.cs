// Stand-in for Google.ProtocolBuffers 2.x (not served): wire-format constants, exceptions, extension registry and
// the small helpers that the generated code calls.
using System;

namespace Google.ProtocolBuffers
{
    public static class WireFormat
    {
        public enum WireType : uint
        {
            Varint = 0,
            Fixed64 = 1,
            LengthDelimited = 2,
            StartGroup = 3,
            EndGroup = 4,
            Fixed32 = 5,
        }

        public static uint MakeTag(int fieldNumber, WireType type) => ((uint)fieldNumber << 3) | (uint)type;

        public static WireType GetTagWireType(uint tag) => (WireType)(tag & 7);

        public static int GetTagFieldNumber(uint tag) => (int)(tag >> 3);

        public static bool IsEndGroupTag(uint tag) => GetTagWireType(tag) == WireType.EndGroup;
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    public class InvalidProtocolBufferException : System.IO.IOException
    {
        public InvalidProtocolBufferException(string message) : base(message)
        {
        }

        public static InvalidProtocolBufferException InvalidTag() =>
            new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");

        public static InvalidProtocolBufferException TruncatedMessage() =>
            new InvalidProtocolBufferException("While parsing a protocol message, the input ended unexpectedly.");

        public static InvalidProtocolBufferException MalformedVarint() =>
            new InvalidProtocolBufferException("A protocol message contained a malformed varint.");

        public static InvalidProtocolBufferException NegativeSize() =>
            new InvalidProtocolBufferException("A protocol message contained a negative length.");

        public static InvalidProtocolBufferException InvalidWireType() =>
            new InvalidProtocolBufferException("A protocol message contained a tag with an invalid wire type.");
    }

    public class UninitializedMessageException : Exception
    {
        public UninitializedMessageException(IMessage message)
            : base($"Message {message.GetType().Name} is missing required fields.")
        {
        }

        public InvalidProtocolBufferException AsInvalidProtocolBufferException() => new InvalidProtocolBufferException(this.Message);
    }

    /// <summary>The schemas declare no extensions, so a registry only has to be handed through.</summary>
    public sealed class ExtensionRegistry
    {
        private ExtensionRegistry()
        {
        }

        public static ExtensionRegistry Empty { get; } = new ExtensionRegistry();

        public static ExtensionRegistry CreateInstance() => new ExtensionRegistry();
    }
}
