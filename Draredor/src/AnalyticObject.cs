/*
 * Three protobuf messages describe an analytic rule. AnalyticObject holds scalar settings plus
 * optional nested messages, one of which is WrongWayZone, and WrongWayZone in turn nests a
 * DirectionalVector and a Polygon. All three classes use proto3 rules: a field at its zero value
 * (empty string, 0, false or null) counts as unset, so it is left out of the bytes written, the
 * hash and merges. Writing goes through CalculateSize and WriteTo, and parsing goes through the
 * static Parser into MergeFrom(CodedInputStream). Clone walks the nested messages to make a deep
 * copy, and nested messages are created lazily on first read or merge.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Draredor
{
    /// <summary>
    /// An analytic rule configured on a device.
    /// </summary>
    public sealed class AnalyticObject : IMessage<AnalyticObject>, IEquatable<AnalyticObject>, IDeepCloneable<AnalyticObject>
    {
        /// <summary>
        /// The shared parser builds an empty instance and fills it through
        /// MergeFrom(CodedInputStream), so callers decoding bytes get a fresh object rather than
        /// merging into an existing one.
        /// </summary>
        private static readonly MessageParser<AnalyticObject> _parser = new MessageParser<AnalyticObject>(() => new AnalyticObject());

        /// <summary>
        /// Each FieldNumber constant is the number encoded in the wire tags below, where a tag is
        /// the field number shifted left three bits plus the wire type, so field 1 as a
        /// length-delimited string gives (1 &lt;&lt; 3) | 2 = 10. WriteTo and MergeFrom use literal
        /// tags rather than these constants, so a renumbering must be made in all three places.
        /// </summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// String fields start as empty strings, never null, which lets WriteTo, CalculateSize,
        /// GetHashCode and MergeFrom test Length without a null check; the setters keep this
        /// invariant by rejecting null.
        /// </summary>
        private string id_ = "";
        public const int NameFieldNumber = 2;
        private string name_ = "";
        public const int TypeFieldNumber = 3;
        /// <summary>
        /// Enum fields start at numeric zero, which counts as unset, so a zero enum is never
        /// written or merged.
        /// </summary>
        private AnalyticObjectType type_;
        public const int EnabledFieldNumber = 4;
        private bool enabled_;
        public const int PtzPresetFieldNumber = 5;
        private string ptzPreset_ = "";
        public const int EventSeverityFieldNumber = 6;
        private uint eventSeverity_;
        public const int AnalyticTypeFieldNumber = 7;
        private AnalyticType analyticType_;
        public const int CoordinateSystemFieldNumber = 8;
        /// <summary>
        /// Message-typed fields stay null until assigned, merged or read; null means the nested
        /// part is absent, and the methods below test the backing field for null before touching
        /// the nested object.
        /// </summary>
        private Resolution coordinateSystem_;
        /// <summary>
        /// MinimumConfidence travels as a fixed 32-bit float under tag 77 = (9 &lt;&lt; 3) | 5, so
        /// when nonzero it always costs five bytes whatever its value.
        /// </summary>
        public const int MinimumConfidenceFieldNumber = 9;
        private float minimumConfidence_;
        public const int WrongWayZoneFieldNumber = 10;
        private WrongWayZone wrongWayZone_;
        public const int ObjectInZoneFieldNumber = 11;
        private ObjectInZone objectInZone_;
        public const int ObjectLineCounterFieldNumber = 12;
        private ObjectLineCounter objectLineCounter_;

        [DebuggerNonUserCode]
        public static MessageParser<AnalyticObject> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // The descriptor is found by position in the message list of the DrareDorReflection
            // file descriptor; the index has to match where this message sits in that list, or
            // reflection and JSON formatting would describe a different message.
            get { return DrareDorReflection.Descriptor.MessageTypes[58]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            // The explicit interface member hands IMessage callers the same static descriptor, so
            // reflection works the same whether it starts from the type or from an instance.
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public AnalyticObject()
        {
        }

        [DebuggerNonUserCode]
        public AnalyticObject(AnalyticObject other) : this()
        {
            // Strings are immutable and enums and numbers are value types, so plain assignment
            // copies them fully; nested messages below are cloned instead so the copy shares no
            // mutable object with the source. The other instance is dereferenced without a check,
            // so passing null throws NullReferenceException.
            id_ = other.id_;
            name_ = other.name_;
            type_ = other.type_;
            enabled_ = other.enabled_;
            ptzPreset_ = other.ptzPreset_;
            eventSeverity_ = other.eventSeverity_;
            analyticType_ = other.analyticType_;
            // A null nested message in the source stays null in the copy, keeping the field absent
            // rather than present but empty.
            CoordinateSystem = other.coordinateSystem_ != null ? other.CoordinateSystem.Clone() : null;
            minimumConfidence_ = other.minimumConfidence_;
            WrongWayZone = other.wrongWayZone_ != null ? other.WrongWayZone.Clone() : null;
            ObjectInZone = other.objectInZone_ != null ? other.ObjectInZone.Clone() : null;
            ObjectLineCounter = other.objectLineCounter_ != null ? other.ObjectLineCounter.Clone() : null;
        }

        [DebuggerNonUserCode]
        public AnalyticObject Clone()
        {
            // Changes to the returned object, including to its nested messages, do not reach this
            // instance, because the copy constructor clones each nested message.
            return new AnalyticObject(this);
        }

        [DebuggerNonUserCode]
        public string Id
        {
            get { return id_; }
            // CheckNotNull throws ArgumentNullException for null, so the way to clear the field is
            // an empty string, which is then treated as unset and omitted on write.
            set { id_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string Name
        {
            get { return name_; }
            set { name_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public AnalyticObjectType Type
        {
            get { return type_; }
            // No range check is made, so an integer outside the defined enum members can be stored
            // and round-trips unchanged through WriteEnum and ReadEnum.
            set { type_ = value; }
        }

        [DebuggerNonUserCode]
        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        [DebuggerNonUserCode]
        public string PtzPreset
        {
            get { return ptzPreset_; }
            set { ptzPreset_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public uint EventSeverity
        {
            get { return eventSeverity_; }
            // Written as an unsigned varint: values below 128 take one byte, so a severity of 5
            // costs one tag byte plus one value byte.
            set { eventSeverity_ = value; }
        }

        [DebuggerNonUserCode]
        public AnalyticType AnalyticType
        {
            get { return analyticType_; }
            set { analyticType_ = value; }
        }

        [DebuggerNonUserCode]
        public Resolution CoordinateSystem
        {
            get { return coordinateSystem_; }
            // The setter stores the given reference itself, so later changes the caller makes to
            // that object show up here; null removes the nested part.
            set { coordinateSystem_ = value; }
        }

        [DebuggerNonUserCode]
        public float MinimumConfidence
        {
            get { return minimumConfidence_; }
            set { minimumConfidence_ = value; }
        }

        [DebuggerNonUserCode]
        public WrongWayZone WrongWayZone
        {
            get { return wrongWayZone_; }
            set { wrongWayZone_ = value; }
        }

        [DebuggerNonUserCode]
        public ObjectInZone ObjectInZone
        {
            get { return objectInZone_; }
            set { objectInZone_ = value; }
        }

        [DebuggerNonUserCode]
        public ObjectLineCounter ObjectLineCounter
        {
            get { return objectLineCounter_; }
            set { objectLineCounter_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            // The as cast gives null for any other type, which the typed overload then rejects.
            return Equals(other as AnalyticObject);
        }

        [DebuggerNonUserCode]
        public bool Equals(AnalyticObject other)
        {
            // Equality is by value: strings by content, enums and numbers with ==, and nested
            // messages through object.Equals, which returns true for two nulls, false for one
            // null, and otherwise defers to the nested message's own Equals.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Id != other.Id) return false;
            if (Name != other.Name) return false;
            if (Type != other.Type) return false;
            if (Enabled != other.Enabled) return false;
            if (PtzPreset != other.PtzPreset) return false;
            if (EventSeverity != other.EventSeverity) return false;
            if (AnalyticType != other.AnalyticType) return false;
            if (!object.Equals(CoordinateSystem, other.CoordinateSystem)) return false;
            if (MinimumConfidence != other.MinimumConfidence) return false;
            if (!object.Equals(WrongWayZone, other.WrongWayZone)) return false;
            if (!object.Equals(ObjectInZone, other.ObjectInZone)) return false;
            if (!object.Equals(ObjectLineCounter, other.ObjectLineCounter)) return false;
            return true;
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Starts from 1 and XORs in the hash of each field that is not at its default, so
            // instances that Equals treats as equal get equal hashes; an instance with every field
            // unset hashes to 1.
            int hash = 1;
            if (Id.Length != 0) hash ^= Id.GetHashCode();
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Type != 0) hash ^= Type.GetHashCode();
            if (Enabled) hash ^= Enabled.GetHashCode();
            if (PtzPreset.Length != 0) hash ^= PtzPreset.GetHashCode();
            if (EventSeverity != 0) hash ^= EventSeverity.GetHashCode();
            if (AnalyticType != 0) hash ^= AnalyticType.GetHashCode();
            if (coordinateSystem_ != null) hash ^= CoordinateSystem.GetHashCode();
            if (MinimumConfidence != 0F) hash ^= MinimumConfidence.GetHashCode();
            if (wrongWayZone_ != null) hash ^= WrongWayZone.GetHashCode();
            if (objectInZone_ != null) hash ^= ObjectInZone.GetHashCode();
            if (objectLineCounter_ != null) hash ^= ObjectLineCounter.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // Fields go out in ascending field-number order and only when non-default, each as a
            // raw tag followed by its value; an instance with every field unset writes zero bytes.
            if (Id.Length != 0)
            {
                // WriteString emits the UTF-8 byte count as a varint and then the bytes.
                output.WriteRawTag(10);
                output.WriteString(Id);
            }
            if (Name.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Name);
            }
            if (Type != 0)
            {
                // 24 = (3 << 3) | 0 marks field 3 with the varint wire type used for enums.
                output.WriteRawTag(24);
                output.WriteEnum((int)Type);
            }
            if (Enabled)
            {
                // 32 = (4 << 3) | 0; only true reaches this point, so the value byte written is 1.
                output.WriteRawTag(32);
                output.WriteBool(Enabled);
            }
            if (PtzPreset.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(PtzPreset);
            }
            if (EventSeverity != 0)
            {
                output.WriteRawTag(48);
                output.WriteUInt32(EventSeverity);
            }
            if (AnalyticType != 0)
            {
                output.WriteRawTag(56);
                output.WriteEnum((int)AnalyticType);
            }
            if (coordinateSystem_ != null)
            {
                // 66 = (8 << 3) | 2; WriteMessage writes the nested size as a varint and then the
                // nested content, so a non-null but empty Resolution still yields a tag and a zero
                // length, which preserves its presence across a round trip.
                output.WriteRawTag(66);
                output.WriteMessage(CoordinateSystem);
            }
            if (MinimumConfidence != 0F)
            {
                // 77 marks the fixed 32-bit wire type, followed by the four little-endian bytes of
                // the float.
                output.WriteRawTag(77);
                output.WriteFloat(MinimumConfidence);
            }
            if (wrongWayZone_ != null)
            {
                output.WriteRawTag(82);
                output.WriteMessage(WrongWayZone);
            }
            if (objectInZone_ != null)
            {
                output.WriteRawTag(90);
                output.WriteMessage(ObjectInZone);
            }
            if (objectLineCounter_ != null)
            {
                // 98 = (12 << 3) | 2; every field number here is at most 15, so each tag fits in a
                // single byte.
                output.WriteRawTag(98);
                output.WriteMessage(ObjectLineCounter);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Mirrors WriteTo field by field so the total equals the bytes WriteTo will produce; a
            // field added to one must be added to the other. Each leading 1 is the one-byte tag.
            int size = 0;
            // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so an Id of "cam1"
            // gives 1 + 4 = 5 and the field adds 6.
            if (Id.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Id);
            if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
            if (Type != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)Type);
            // One tag byte plus one byte for the varint encoding of true.
            if (Enabled) size += 1 + 1;
            if (PtzPreset.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(PtzPreset);
            if (EventSeverity != 0) size += 1 + CodedOutputStream.ComputeUInt32Size(EventSeverity);
            if (AnalyticType != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)AnalyticType);
            // ComputeMessageSize includes the length prefix, so even an empty non-null nested
            // message adds 1 + 1 = 2 bytes.
            if (coordinateSystem_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(CoordinateSystem);
            if (MinimumConfidence != 0F) size += 1 + 4;
            if (wrongWayZone_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(WrongWayZone);
            if (objectInZone_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(ObjectInZone);
            if (objectLineCounter_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(ObjectLineCounter);
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(AnalyticObject other)
        {
            // Merging a null source does nothing. Scalars and strings are copied only when the
            // source holds a non-default value, so a merge can never reset a field to zero, false
            // or empty; merging a source with Enabled false leaves an existing true in place.
            if (other == null) return;
            if (other.Id.Length != 0) Id = other.Id;
            if (other.Name.Length != 0) Name = other.Name;
            if (other.Type != 0) Type = other.Type;
            if (other.Enabled) Enabled = other.Enabled;
            if (other.PtzPreset.Length != 0) PtzPreset = other.PtzPreset;
            if (other.EventSeverity != 0) EventSeverity = other.EventSeverity;
            if (other.AnalyticType != 0) AnalyticType = other.AnalyticType;
            if (other.coordinateSystem_ != null)
            {
                // Nested messages are merged recursively rather than replaced: the target is
                // created if absent and then takes the source's non-default nested fields, so
                // nested fields set only in the target survive.
                if (coordinateSystem_ == null) coordinateSystem_ = new Resolution();
                CoordinateSystem.MergeFrom(other.CoordinateSystem);
            }
            if (other.MinimumConfidence != 0F) MinimumConfidence = other.MinimumConfidence;
            if (other.wrongWayZone_ != null)
            {
                if (wrongWayZone_ == null) wrongWayZone_ = new WrongWayZone();
                WrongWayZone.MergeFrom(other.WrongWayZone);
            }
            if (other.objectInZone_ != null)
            {
                if (objectInZone_ == null) objectInZone_ = new ObjectInZone();
                ObjectInZone.MergeFrom(other.ObjectInZone);
            }
            if (other.objectLineCounter_ != null)
            {
                if (objectLineCounter_ == null) objectLineCounter_ = new ObjectLineCounter();
                ObjectLineCounter.MergeFrom(other.ObjectLineCounter);
            }
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input or of the current length-limited nested
            // message, which ends the loop. A scalar seen twice keeps its last value, while a
            // message field seen twice merges both payloads into one instance.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Unknown tags are skipped and not stored, which includes a known field
                        // number arriving with another wire type, so writing this instance back
                        // out omits them.
                        input.SkipLastField();
                        break;
                    case 10:
                        Id = input.ReadString();
                        break;
                    case 18:
                        Name = input.ReadString();
                        break;
                    case 24:
                        // The cast stores whatever integer was read, including values outside the
                        // defined enum members, and assigns the backing field directly.
                        type_ = (AnalyticObjectType)input.ReadEnum();
                        break;
                    case 32:
                        Enabled = input.ReadBool();
                        break;
                    case 42:
                        PtzPreset = input.ReadString();
                        break;
                    case 48:
                        EventSeverity = input.ReadUInt32();
                        break;
                    case 56:
                        analyticType_ = (AnalyticType)input.ReadEnum();
                        break;
                    case 66:
                        // The nested message is created lazily, and ReadMessage reads its length
                        // prefix, limits the input to that many bytes and merges them in; a
                        // zero-length payload still leaves a non-null empty instance, so the field
                        // reads as present.
                        if (coordinateSystem_ == null) coordinateSystem_ = new Resolution();
                        input.ReadMessage(coordinateSystem_);
                        break;
                    case 77:
                        MinimumConfidence = input.ReadFloat();
                        break;
                    case 82:
                        if (wrongWayZone_ == null) wrongWayZone_ = new WrongWayZone();
                        input.ReadMessage(wrongWayZone_);
                        break;
                    case 90:
                        if (objectInZone_ == null) objectInZone_ = new ObjectInZone();
                        input.ReadMessage(objectInZone_);
                        break;
                    case 98:
                        if (objectLineCounter_ == null) objectLineCounter_ = new ObjectLineCounter();
                        input.ReadMessage(objectLineCounter_);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A zone in which activity going against the primary direction triggers an event.
    /// </summary>
    public sealed class WrongWayZone : IMessage<WrongWayZone>, IEquatable<WrongWayZone>, IDeepCloneable<WrongWayZone>
    {
        /// <summary>
        /// WrongWayZone follows the same pattern as AnalyticObject, with two optional nested
        /// messages around one unsigned scalar.
        /// </summary>
        private static readonly MessageParser<WrongWayZone> _parser = new MessageParser<WrongWayZone>(() => new WrongWayZone());

        public const int DirectionalVectorFieldNumber = 1;
        private DirectionalVector directionalVector_;
        public const int MinTriggerAngleFieldNumber = 2;
        /// <summary>
        /// The angle is an unsigned varint where 0 means unset and is not written; no range check
        /// is made on stored values.
        /// </summary>
        private uint minTriggerAngle_;
        public const int PolygonFieldNumber = 3;
        private Polygon polygon_;

        [DebuggerNonUserCode]
        public static MessageParser<WrongWayZone> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // As with AnalyticObject, this index must match the message's position in the
            // DrareDorReflection descriptor.
            get { return DrareDorReflection.Descriptor.MessageTypes[59]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public WrongWayZone()
        {
        }

        [DebuggerNonUserCode]
        public WrongWayZone(WrongWayZone other) : this()
        {
            // Both nested messages are cloned so the copy is deep, and a null nested message stays
            // null.
            DirectionalVector = other.directionalVector_ != null ? other.DirectionalVector.Clone() : null;
            minTriggerAngle_ = other.minTriggerAngle_;
            Polygon = other.polygon_ != null ? other.Polygon.Clone() : null;
        }

        [DebuggerNonUserCode]
        public WrongWayZone Clone()
        {
            return new WrongWayZone(this);
        }

        [DebuggerNonUserCode]
        public DirectionalVector DirectionalVector
        {
            get { return directionalVector_; }
            set { directionalVector_ = value; }
        }

        [DebuggerNonUserCode]
        public uint MinTriggerAngle
        {
            get { return minTriggerAngle_; }
            set { minTriggerAngle_ = value; }
        }

        [DebuggerNonUserCode]
        public Polygon Polygon
        {
            get { return polygon_; }
            set { polygon_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as WrongWayZone);
        }

        [DebuggerNonUserCode]
        public bool Equals(WrongWayZone other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (!object.Equals(DirectionalVector, other.DirectionalVector)) return false;
            if (MinTriggerAngle != other.MinTriggerAngle) return false;
            if (!object.Equals(Polygon, other.Polygon)) return false;
            return true;
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Only present nested messages and a nonzero angle feed the hash, so an all-unset zone
            // hashes to 1, matching Equals.
            if (directionalVector_ != null) hash ^= DirectionalVector.GetHashCode();
            if (MinTriggerAngle != 0) hash ^= MinTriggerAngle.GetHashCode();
            if (polygon_ != null) hash ^= Polygon.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (directionalVector_ != null)
            {
                // 10 = (1 << 3) | 2, a length-delimited nested DirectionalVector.
                output.WriteRawTag(10);
                output.WriteMessage(DirectionalVector);
            }
            if (MinTriggerAngle != 0)
            {
                // 16 = (2 << 3) | 0, the angle as a varint.
                output.WriteRawTag(16);
                output.WriteUInt32(MinTriggerAngle);
            }
            if (polygon_ != null)
            {
                // 26 = (3 << 3) | 2, the length-delimited nested Polygon.
                output.WriteRawTag(26);
                output.WriteMessage(Polygon);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (directionalVector_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(DirectionalVector);
            // An angle of 45 fits one varint byte, adding 1 + 1 = 2, while 300 needs two bytes and
            // adds 3.
            if (MinTriggerAngle != 0) size += 1 + CodedOutputStream.ComputeUInt32Size(MinTriggerAngle);
            if (polygon_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Polygon);
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(WrongWayZone other)
        {
            if (other == null) return;
            // The vector and polygon are merged into existing instances rather than replaced, and
            // a zero angle in the source leaves the target's angle unchanged.
            if (other.directionalVector_ != null)
            {
                if (directionalVector_ == null) directionalVector_ = new DirectionalVector();
                DirectionalVector.MergeFrom(other.DirectionalVector);
            }
            if (other.MinTriggerAngle != 0) MinTriggerAngle = other.MinTriggerAngle;
            if (other.polygon_ != null)
            {
                if (polygon_ == null) polygon_ = new Polygon();
                Polygon.MergeFrom(other.Polygon);
            }
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 10:
                        // A DirectionalVector or Polygon appearing twice in the input is merged
                        // into the same instance rather than overwritten.
                        if (directionalVector_ == null) directionalVector_ = new DirectionalVector();
                        input.ReadMessage(directionalVector_);
                        break;
                    case 16:
                        MinTriggerAngle = input.ReadUInt32();
                        break;
                    case 26:
                        if (polygon_ == null) polygon_ = new Polygon();
                        input.ReadMessage(polygon_);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Directional vector set defining a primary direction for activity detected in a video.
    /// </summary>
    public sealed class DirectionalVector : IMessage<DirectionalVector>, IEquatable<DirectionalVector>, IDeepCloneable<DirectionalVector>
    {
        /// <summary>
        /// DirectionalVector holds three floats, each sent with the fixed 32-bit wire type when
        /// nonzero.
        /// </summary>
        private static readonly MessageParser<DirectionalVector> _parser = new MessageParser<DirectionalVector>(() => new DirectionalVector());

        public const int XFieldNumber = 1;
        private float x_;
        public const int YFieldNumber = 2;
        private float y_;
        public const int AngleFieldNumber = 3;
        private float angle_;

        [DebuggerNonUserCode]
        public static MessageParser<DirectionalVector> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // The index must match this message's position in the DrareDorReflection descriptor.
            get { return DrareDorReflection.Descriptor.MessageTypes[60]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public DirectionalVector()
        {
        }

        [DebuggerNonUserCode]
        public DirectionalVector(DirectionalVector other) : this()
        {
            // All three fields are floats, so copying the values is a complete deep copy.
            x_ = other.x_;
            y_ = other.y_;
            angle_ = other.angle_;
        }

        [DebuggerNonUserCode]
        public DirectionalVector Clone()
        {
            return new DirectionalVector(this);
        }

        /// <summary>
        /// The X component of the vector.
        /// </summary>
        [DebuggerNonUserCode]
        public float X
        {
            get { return x_; }
            set { x_ = value; }
        }

        /// <summary>
        /// The Y component of the vector
        /// </summary>
        [DebuggerNonUserCode]
        public float Y
        {
            get { return y_; }
            set { y_ = value; }
        }

        /// <summary>
        /// The angle represented by the vector.
        /// </summary>
        [DebuggerNonUserCode]
        public float Angle
        {
            get { return angle_; }
            set { angle_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DirectionalVector);
        }

        [DebuggerNonUserCode]
        public bool Equals(DirectionalVector other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // The components are compared exactly with ==, with no tolerance.
            if (X != other.X) return false;
            if (Y != other.Y) return false;
            if (Angle != other.Angle) return false;
            return true;
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Each nonzero component is XORed in, so the zero vector hashes to 1.
            int hash = 1;
            if (X != 0F) hash ^= X.GetHashCode();
            if (Y != 0F) hash ^= Y.GetHashCode();
            if (Angle != 0F) hash ^= Angle.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (X != 0F)
            {
                // 13 = (1 << 3) | 5; Y and Angle use 21 and 29 the same way, for fields 2 and 3
                // with the fixed 32-bit wire type.
                output.WriteRawTag(13);
                output.WriteFloat(X);
            }
            if (Y != 0F)
            {
                output.WriteRawTag(21);
                output.WriteFloat(Y);
            }
            if (Angle != 0F)
            {
                output.WriteRawTag(29);
                output.WriteFloat(Angle);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Each nonzero component costs five bytes, so a vector with X and Angle set and Y zero
            // takes 10 bytes.
            if (X != 0F) size += 1 + 4;
            if (Y != 0F) size += 1 + 4;
            if (Angle != 0F) size += 1 + 4;
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(DirectionalVector other)
        {
            if (other == null) return;
            // A zero component in the source cannot clear the target's component; only nonzero
            // values overwrite.
            if (other.X != 0F) X = other.X;
            if (other.Y != 0F) Y = other.Y;
            if (other.Angle != 0F) Angle = other.Angle;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    // Only the fixed 32-bit tags 13, 21 and 29 are accepted; the same field number
                    // with any other wire type falls to the default branch and is skipped.
                    case 13:
                        X = input.ReadFloat();
                        break;
                    case 21:
                        Y = input.ReadFloat();
                        break;
                    case 29:
                        Angle = input.ReadFloat();
                        break;
                }
            }
        }
    }
}
