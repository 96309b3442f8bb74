/*
 * Defines four protocol buffer message classes holding strings, flags, an enum, an unsigned count,
 * a nullable port and a string list, each able to copy, compare, hash, size, write and read itself
 * in the protobuf wire format. Every class follows the same path: properties hold field values,
 * CalculateSize and WriteTo both skip fields still at their default, so the two must agree byte
 * for byte. MergeFrom(CodedInputStream) reads tags until the input ends and routes each one to its
 * field, while MergeFrom(message) overlays only non-default values. Descriptors come from
 * positions in DrareDorReflection's shared message list, and each static Parser starts from an
 * empty instance that merging then fills.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class DeviceLicense : pb::IMessage<DeviceLicense>, pb::IDeepCloneable<DeviceLicense> {
        /// <summary>
        /// One parser per class, shared by every caller; its factory makes an empty DeviceLicense,
        /// which parsing then fills through MergeFrom(CodedInputStream), so defaults hold for any
        /// field absent from the input.
        /// </summary>
        private static readonly pb::MessageParser<DeviceLicense> _parser = new pb::MessageParser<DeviceLicense>(() => new DeviceLicense());
        /// <summary>
        /// DebuggerNonUserCode marks these members as non-user code, so the debugger steps over
        /// them by default instead of stopping inside serialization plumbing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<DeviceLicense> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            get {
                // Picks this message's descriptor by its position in DrareDorReflection's message
                // list; the index has to stay aligned with that list, or reflection and JSON
                // formatting would describe the wrong message.
                return DrareDorReflection.Descriptor.MessageTypes[74];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // The interface form forwards to the static property, so instance and type lookups
            // return the same descriptor object.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeviceLicense() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeviceLicense(DeviceLicense other) : this() {
            // Fields are copied straight across: strings are immutable and the enum and counter
            // are value types, so the copy shares nothing that can change under the source.
            licensableFeature_ = other.licensableFeature_;
            licensed_ = other.licensed_;
            licenseType_ = other.licenseType_;
            activationDate_ = other.activationDate_;
            remainingHours_ = other.remainingHours_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeviceLicense Clone() {
            // Routes through the copy constructor, so a clone equals its source by Equals until
            // either one is changed.
            return new DeviceLicense(this);
        }

        /// <summary>Field number for the "licensable_feature" field.</summary>
        public const int LicensableFeatureFieldNumber = 1;
        /// <summary>
        /// Starts as the empty string and can never become null, because the setter rejects null;
        /// this is why the hash, size, write and merge code read Length with no null check.
        /// </summary>
        private string licensableFeature_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LicensableFeature {
            get { return licensableFeature_; }
            set {
                // CheckNotNull throws ArgumentNullException for null rather than storing it,
                // keeping the non-null rule for every string field in this file.
                licensableFeature_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "licensed" field.</summary>
        public const int LicensedFieldNumber = 2;
        /// <summary>
        /// False is the default and is never put on the wire, so a sender that sets false and one
        /// that never sets the field produce the same bytes.
        /// </summary>
        private bool licensed_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Licensed {
            get { return licensed_; }
            set {
                licensed_ = value;
            }
        }

        /// <summary>Field number for the "license_type" field.</summary>
        public const int LicenseTypeFieldNumber = 3;
        /// <summary>
        /// NonPermanent has the value 0, which is the enum default; a message holding it writes
        /// nothing for this field, so a reader can't tell it apart from one that never set it.
        /// </summary>
        private global::Draredor.DeviceLicense.Types.Type licenseType_ = global::Draredor.DeviceLicense.Types.Type.NonPermanent;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Draredor.DeviceLicense.Types.Type LicenseType {
            get { return licenseType_; }
            set {
                licenseType_ = value;
            }
        }

        /// <summary>Field number for the "activation_date" field.</summary>
        public const int ActivationDateFieldNumber = 4;
        /// <summary>
        /// Held as a plain string; nothing here parses or checks its format, so any text, including
        /// empty, round-trips unchanged.
        /// </summary>
        private string activationDate_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ActivationDate {
            get { return activationDate_; }
            set {
                activationDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "remaining_hours" field.</summary>
        public const int RemainingHoursFieldNumber = 5;
        /// <summary>
        /// Unsigned, so negative values can't be stored; zero is the default and, like the other
        /// defaults, is left out when writing.
        /// </summary>
        private uint remainingHours_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint RemainingHours {
            get { return remainingHours_; }
            set {
                remainingHours_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            // The as cast gives null for a null argument or any other type, and the typed overload
            // turns that null into false.
            return Equals(other as DeviceLicense);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(DeviceLicense other) {
            // Null is never equal to an instance, keeping Equals symmetric with the object
            // overload.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            // Same reference is equal without comparing fields, a shortcut that also covers
            // comparing an instance with itself.
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // String comparison here is by value, ordinal and case-sensitive, so two separately
            // built messages with the same text compare equal.
            if (LicensableFeature != other.LicensableFeature) return false;
            if (Licensed != other.Licensed) return false;
            if (LicenseType != other.LicenseType) return false;
            if (ActivationDate != other.ActivationDate) return false;
            if (RemainingHours != other.RemainingHours) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            // Starts at 1 and XORs in only fields away from their defaults, so a fresh instance
            // hashes to 1; since Equals compares all fields, equal messages skip the same fields
            // and hash alike.
            int hash = 1;
            if (LicensableFeature.Length != 0) hash ^= LicensableFeature.GetHashCode();
            if (Licensed != false) hash ^= Licensed.GetHashCode();
            // Compared against the zero member, matching the rule that NonPermanent counts as
            // unset everywhere else in the class.
            if (LicenseType != global::Draredor.DeviceLicense.Types.Type.NonPermanent) hash ^= LicenseType.GetHashCode();
            if (ActivationDate.Length != 0) hash ^= ActivationDate.GetHashCode();
            if (RemainingHours != 0) hash ^= RemainingHours.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            // Returns the JSON form of the message for logs and debugging; fields at their default
            // are left out of that text.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            // Fields go out in field-number order and only when non-default; each raw tag byte is
            // the field number shifted left three bits OR the wire type, so 10 = (1 << 3) | 2
            // marks field 1 as length-delimited.
            if (LicensableFeature.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(LicensableFeature);
            }
            if (Licensed != false) {
                // 16 = (2 << 3) | 0: field 2 as a varint, which is how a bool is encoded.
                output.WriteRawTag(16);
                output.WriteBool(Licensed);
            }
            if (LicenseType != global::Draredor.DeviceLicense.Types.Type.NonPermanent) {
                // 24 = (3 << 3) | 0; the enum goes out as its integer value in varint form.
                output.WriteRawTag(24);
                output.WriteEnum((int) LicenseType);
            }
            if (ActivationDate.Length != 0) {
                // 34 = (4 << 3) | 2, the second length-delimited string in this message.
                output.WriteRawTag(34);
                output.WriteString(ActivationDate);
            }
            if (RemainingHours != 0) {
                // 40 = (5 << 3) | 0, a varint whose byte count grows with the value.
                output.WriteRawTag(40);
                output.WriteUInt32(RemainingHours);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            // Mirrors WriteTo field by field; a change to one without the other would make the
            // computed length disagree with the bytes written. Each leading 1 is the tag byte,
            // which stays one byte because every field number here is below 16.
            int size = 0;
            if (LicensableFeature.Length != 0) {
                // ComputeStringSize counts the UTF-8 bytes plus their varint length prefix: "abc"
                // gives 1 + 3 = 4, so the field adds 5 in all.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(LicensableFeature);
            }
            if (Licensed != false) {
                // A bool always takes one varint byte after its one-byte tag, so a true Licensed
                // adds exactly 2.
                size += 1 + 1;
            }
            if (LicenseType != global::Draredor.DeviceLicense.Types.Type.NonPermanent) {
                // Enum size is the varint size of its integer; Permanent (1) takes one byte, so
                // this field adds 2.
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LicenseType);
            }
            if (ActivationDate.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ActivationDate);
            }
            if (RemainingHours != 0) {
                // Varints carry seven bits per byte: 100 takes one byte and 300 takes two, so
                // RemainingHours of 300 adds 3 with its tag.
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RemainingHours);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(DeviceLicense other) {
            // Merging from null leaves this instance unchanged rather than throwing.
            if (other == null) {
                return;
            }
            // Only non-default source values overwrite, so a merge can never reset a field to
            // empty, false or zero; clearing a field needs a direct assignment.
            if (other.LicensableFeature.Length != 0) {
                LicensableFeature = other.LicensableFeature;
            }
            if (other.Licensed != false) {
                // Licensed is copied only when true, so merging can turn false into true but never
                // the reverse.
                Licensed = other.Licensed;
            }
            if (other.LicenseType != global::Draredor.DeviceLicense.Types.Type.NonPermanent) {
                // A source holding NonPermanent is treated as unset, so merging can't change a
                // Permanent target back to NonPermanent.
                LicenseType = other.LicenseType;
            }
            if (other.ActivationDate.Length != 0) {
                ActivationDate = other.ActivationDate;
            }
            if (other.RemainingHours != 0) {
                RemainingHours = other.RemainingHours;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            // A tag of 0 from ReadTag means the input is used up and ends the loop; a field that
            // appears twice is read twice, and the later value overwrites the earlier one.
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        // Any tag not listed below, whether an unknown field number or an
                        // unexpected wire type, is skipped and not kept, so writing this message
                        // out again drops those bytes.
                        input.SkipLastField();
                        break;
                    case 10: {
                        // Goes through the setter, which accepts the read string because
                        // ReadString returns empty rather than null for a zero-length field.
                        LicensableFeature = input.ReadString();
                        break;
                    }
                    case 16: {
                        Licensed = input.ReadBool();
                        break;
                    }
                    case 24: {
                        // Assigns the backing field through a cast, so a number other than 0 or 1
                        // is kept as is instead of being rejected, and WriteTo sends it back out
                        // unchanged.
                        licenseType_ = (global::Draredor.DeviceLicense.Types.Type) input.ReadEnum();
                        break;
                    }
                    case 34: {
                        ActivationDate = input.ReadString();
                        break;
                    }
                    case 40: {
                        // Reads a varint into the unsigned field; zero read here is stored like
                        // any other value.
                        RemainingHours = input.ReadUInt32();
                        break;
                    }
                }
            }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the DeviceLicense message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
            /// <summary>
            /// OriginalName keeps the upper-case names for JSON output; the zero member is the
            /// default and is left off the wire.
            /// </summary>
            public enum Type {
                [pbr::OriginalName("NON_PERMANENT")] NonPermanent = 0,
                [pbr::OriginalName("PERMANENT")] Permanent = 1,
            }

        }
        #endregion

    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class AddDeviceRequest : pb::IMessage<AddDeviceRequest>, pb::IDeepCloneable<AddDeviceRequest> {
        /// <summary>
        /// Shared parser whose factory makes an empty AddDeviceRequest, so Port starts null until a
        /// tag 42 field is read.
        /// </summary>
        private static readonly pb::MessageParser<AddDeviceRequest> _parser = new pb::MessageParser<AddDeviceRequest>(() => new AddDeviceRequest());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<AddDeviceRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            get {
                // Position in DrareDorReflection's message list; it has to follow the
                // DeviceLicense entry's order in that list.
                return DrareDorReflection.Descriptor.MessageTypes[75];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceRequest() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceRequest(AddDeviceRequest other) : this() {
            // Strings are shared between copies, which is harmless since they are immutable.
            authToken_ = other.authToken_;
            host_ = other.host_;
            password_ = other.password_;
            username_ = other.username_;
            // Port is a nullable value, so the copy gets its own value and a null port stays null.
            Port = other.Port;
            driverType_ = other.driverType_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceRequest Clone() {
            return new AddDeviceRequest(this);
        }

        /// <summary>Field number for the "auth_token" field.</summary>
        public const int AuthTokenFieldNumber = 1;
        /// <summary>
        /// Empty, never null, and left off the wire while empty, so an empty token and a missing
        /// one look the same to a reader.
        /// </summary>
        private string authToken_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AuthToken {
            get { return authToken_; }
            set {
                authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "host" field.</summary>
        public const int HostFieldNumber = 2;
        private string host_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Host {
            get { return host_; }
            set {
                host_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "password" field.</summary>
        public const int PasswordFieldNumber = 3;
        private string password_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Password {
            get { return password_; }
            set {
                password_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "username" field.</summary>
        public const int UsernameFieldNumber = 4;
        private string username_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Username {
            get { return username_; }
            set {
                username_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "port" field.</summary>
        public const int PortFieldNumber = 5;
        /// <summary>
        /// The wrapper codec sends the port as a nested message under tag 42 = (5 &lt;&lt; 3) | 2,
        /// which lets an explicit 0 be told apart from no port at all.
        /// </summary>
        private static readonly pb::FieldCodec<int?> _single_port_codec = pb::FieldCodec.ForStructWrapper<int>(42);
        /// <summary>
        /// Null means no port was given; unlike the string fields, presence is tracked separately
        /// from the value.
        /// </summary>
        private int? port_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int? Port {
            get { return port_; }
            set {
                port_ = value;
            }
        }

        /// <summary>Field number for the "driver_type" field.</summary>
        public const int DriverTypeFieldNumber = 6;
        private string driverType_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DriverType {
            get { return driverType_; }
            set {
                driverType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as AddDeviceRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(AddDeviceRequest other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (AuthToken != other.AuthToken) return false;
            if (Host != other.Host) return false;
            if (Password != other.Password) return false;
            if (Username != other.Username) return false;
            // Nullable comparison: null equals only null, and null differs from 0, so a message
            // with Port 0 is not equal to one with no port.
            if (Port != other.Port) return false;
            if (DriverType != other.DriverType) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
            if (Host.Length != 0) hash ^= Host.GetHashCode();
            if (Password.Length != 0) hash ^= Password.GetHashCode();
            if (Username.Length != 0) hash ^= Username.GetHashCode();
            // Tests presence rather than the value, the same key WriteTo and CalculateSize use for
            // this field.
            if (port_ != null) hash ^= Port.GetHashCode();
            if (DriverType.Length != 0) hash ^= DriverType.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            // Same pattern as the other messages: each string is written only when non-empty,
            // tagged length-delimited by field number.
            if (AuthToken.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(AuthToken);
            }
            if (Host.Length != 0) {
                // 18 = (2 << 3) | 2, field 2 as a length-delimited string.
                output.WriteRawTag(18);
                output.WriteString(Host);
            }
            if (Password.Length != 0) {
                // 26 = (3 << 3) | 2, field 3 as a length-delimited string.
                output.WriteRawTag(26);
                output.WriteString(Password);
            }
            if (Username.Length != 0) {
                output.WriteRawTag(34);
                output.WriteString(Username);
            }
            if (port_ != null) {
                // The codec writes tag 42, the wrapper's length and the wrapped int; a present 0
                // is still written, unlike the plain fields, which drop their defaults.
                _single_port_codec.WriteTagAndValue(output, Port);
            }
            if (DriverType.Length != 0) {
                output.WriteRawTag(50);
                // 50 = (6 << 3) | 2, placed after the port so output stays in field-number order.
                output.WriteString(DriverType);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (AuthToken.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
            }
            if (Host.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Host);
            }
            if (Password.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Password);
            }
            if (Username.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Username);
            }
            if (port_ != null) {
                // CalculateSizeWithTag already includes the tag, the length prefix and the wrapper
                // body, so no separate 1 is added here.
                size += _single_port_codec.CalculateSizeWithTag(Port);
            }
            if (DriverType.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(DriverType);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(AddDeviceRequest other) {
            if (other == null) {
                return;
            }
            if (other.AuthToken.Length != 0) {
                AuthToken = other.AuthToken;
            }
            if (other.Host.Length != 0) {
                Host = other.Host;
            }
            if (other.Password.Length != 0) {
                Password = other.Password;
            }
            if (other.Username.Length != 0) {
                Username = other.Username;
            }
            if (other.port_ != null) {
                // A source port is copied unless it is 0 and this message already has one: target
                // 7 merged with source 0 stays 7, target null with source 0 becomes 0, and target
                // 7 with source 9 becomes 9.
                if (port_ == null || other.Port != 0) {
                    Port = other.Port;
                }
            }
            if (other.DriverType.Length != 0) {
                DriverType = other.DriverType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        AuthToken = input.ReadString();
                        break;
                    }
                    case 18: {
                        Host = input.ReadString();
                        break;
                    }
                    case 26: {
                        Password = input.ReadString();
                        break;
                    }
                    case 34: {
                        Username = input.ReadString();
                        break;
                    }
                    case 42: {
                        // Read unwraps the nested message into an int; the check below applies the
                        // same rule as the message merge, so an explicit 0 fills an empty port but
                        // doesn't replace a set one.
                        int? value = _single_port_codec.Read(input);
                        if (port_ == null || value != 0) {
                          Port = value;
                        }
                        break;
                    }
                    case 50: {
                        // Tag 50 carries field 6; fields may arrive in any order, since each case
                        // sets its own field independently.
                        DriverType = input.ReadString();
                        break;
                    }
                }
            }
        }

    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class AddGenericDeviceRequest : pb::IMessage<AddGenericDeviceRequest>, pb::IDeepCloneable<AddGenericDeviceRequest> {
        /// <summary>
        /// Shared parser whose factory makes an empty AddGenericDeviceRequest with an empty Uri
        /// list.
        /// </summary>
        private static readonly pb::MessageParser<AddGenericDeviceRequest> _parser = new pb::MessageParser<AddGenericDeviceRequest>(() => new AddGenericDeviceRequest());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<AddGenericDeviceRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            get {
                // Position in DrareDorReflection's message list; it has to follow the order of the
                // earlier entries in that list.
                return DrareDorReflection.Descriptor.MessageTypes[76];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddGenericDeviceRequest() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddGenericDeviceRequest(AddGenericDeviceRequest other) : this() {
            authToken_ = other.authToken_;
            host_ = other.host_;
            name_ = other.name_;
            username_ = other.username_;
            password_ = other.password_;
            // The list is cloned rather than shared, so adding to the copy's Uri later leaves the
            // source's list unchanged.
            uri_ = other.uri_.Clone();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddGenericDeviceRequest Clone() {
            return new AddGenericDeviceRequest(this);
        }

        /// <summary>Field number for the "auth_token" field.</summary>
        public const int AuthTokenFieldNumber = 1;
        /// <summary>
        /// Empty, never null, and omitted on the wire while empty, like every string field in this
        /// file.
        /// </summary>
        private string authToken_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AuthToken {
            get { return authToken_; }
            set {
                authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "host" field.</summary>
        public const int HostFieldNumber = 2;
        private string host_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Host {
            get { return host_; }
            set {
                host_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 3;
        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Name {
            get { return name_; }
            set {
                name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "username" field.</summary>
        public const int UsernameFieldNumber = 4;
        private string username_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Username {
            get { return username_; }
            set {
                username_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "password" field.</summary>
        public const int PasswordFieldNumber = 5;
        private string password_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Password {
            get { return password_; }
            set {
                password_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "uri" field.</summary>
        public const int UriFieldNumber = 6;
        /// <summary>
        /// Each list entry is written with tag 50 = (6 &lt;&lt; 3) | 2; strings can't be packed, so
        /// every element carries its own tag.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_uri_codec
            = pb::FieldCodec.ForString(50);
        /// <summary>
        /// Readonly with only a getter, so callers change the contents through the list's methods,
        /// but the list itself can't be replaced or set to null.
        /// </summary>
        private readonly pbc::RepeatedField<string> uri_ = new pbc::RepeatedField<string>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<string> Uri {
            get { return uri_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as AddGenericDeviceRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(AddGenericDeviceRequest other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (AuthToken != other.AuthToken) return false;
            if (Host != other.Host) return false;
            if (Name != other.Name) return false;
            if (Username != other.Username) return false;
            if (Password != other.Password) return false;
            // List equality compares count and elements in order, so the same strings in a
            // different order make the messages unequal.
            if(!uri_.Equals(other.uri_)) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
            if (Host.Length != 0) hash ^= Host.GetHashCode();
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Username.Length != 0) hash ^= Username.GetHashCode();
            if (Password.Length != 0) hash ^= Password.GetHashCode();
            // Always XORed in, even when empty; the list's hash depends on its elements and their
            // order, matching its Equals.
            hash ^= uri_.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            if (AuthToken.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(AuthToken);
            }
            if (Host.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(Host);
            }
            if (Name.Length != 0) {
                output.WriteRawTag(26);
                output.WriteString(Name);
            }
            if (Username.Length != 0) {
                output.WriteRawTag(34);
                output.WriteString(Username);
            }
            if (Password.Length != 0) {
                // 42 = (5 << 3) | 2 is a plain string here; the same byte means the port wrapper
                // in AddDeviceRequest, since each message numbers its fields on its own.
                output.WriteRawTag(42);
                output.WriteString(Password);
            }
            // Writes one tagged string per entry in list order; an empty list writes nothing at
            // all.
            uri_.WriteTo(output, _repeated_uri_codec);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (AuthToken.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
            }
            if (Host.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Host);
            }
            if (Name.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
            }
            if (Username.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Username);
            }
            if (Password.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Password);
            }
            // Sums tag, length prefix and bytes for every entry and gives 0 for an empty list:
            // ["ab", "c"] gives (1 + 1 + 2) + (1 + 1 + 1) = 7.
            size += uri_.CalculateSize(_repeated_uri_codec);
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(AddGenericDeviceRequest other) {
            if (other == null) {
                return;
            }
            if (other.AuthToken.Length != 0) {
                AuthToken = other.AuthToken;
            }
            if (other.Host.Length != 0) {
                Host = other.Host;
            }
            if (other.Name.Length != 0) {
                Name = other.Name;
            }
            if (other.Username.Length != 0) {
                Username = other.Username;
            }
            if (other.Password.Length != 0) {
                Password = other.Password;
            }
            // Appends rather than replaces, so merging two messages that both hold ["a"] gives
            // ["a", "a"]; duplicates are not removed.
            uri_.Add(other.uri_);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        AuthToken = input.ReadString();
                        break;
                    }
                    case 18: {
                        Host = input.ReadString();
                        break;
                    }
                    case 26: {
                        Name = input.ReadString();
                        break;
                    }
                    case 34: {
                        Username = input.ReadString();
                        break;
                    }
                    case 42: {
                        Password = input.ReadString();
                        break;
                    }
                    case 50: {
                        // Each occurrence of tag 50 appends to the list, so entries keep the order
                        // they arrive in, and parsing into a filled instance adds to what is
                        // already there.
                        uri_.AddEntriesFrom(input, _repeated_uri_codec);
                        break;
                    }
                }
            }
        }

    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class AddDeviceResponse : pb::IMessage<AddDeviceResponse>, pb::IDeepCloneable<AddDeviceResponse> {
        /// <summary>
        /// Shared parser whose factory makes an empty AddDeviceResponse with both flags false.
        /// </summary>
        private static readonly pb::MessageParser<AddDeviceResponse> _parser = new pb::MessageParser<AddDeviceResponse>(() => new AddDeviceResponse());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<AddDeviceResponse> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            get {
                // Position in DrareDorReflection's message list, directly following the
                // AddGenericDeviceRequest entry's position.
                return DrareDorReflection.Descriptor.MessageTypes[77];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceResponse() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceResponse(AddDeviceResponse other) : this() {
            // All three fields are immutable strings or bools, so a field-by-field copy is a full
            // copy.
            id_ = other.id_;
            added_ = other.added_;
            duplicate_ = other.duplicate_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AddDeviceResponse Clone() {
            return new AddDeviceResponse(this);
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// Empty, never null; an empty Id is not written, so a reader sees it as unset.
        /// </summary>
        private string id_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Id {
            get { return id_; }
            set {
                id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "added" field.</summary>
        public const int AddedFieldNumber = 2;
        /// <summary>
        /// False is the default and is not written; a reader sees false both when it was sent false
        /// and when it was never set.
        /// </summary>
        private bool added_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Added {
            get { return added_; }
            set {
                added_ = value;
            }
        }

        /// <summary>Field number for the "duplicate" field.</summary>
        public const int DuplicateFieldNumber = 3;
        /// <summary>
        /// Independent of Added; nothing in this class ties the two flags together or stops both
        /// being true at once.
        /// </summary>
        private bool duplicate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duplicate {
            get { return duplicate_; }
            set {
                duplicate_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as AddDeviceResponse);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(AddDeviceResponse other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Every field takes part, so two responses differing only in one flag are unequal.
            if (Id != other.Id) return false;
            if (Added != other.Added) return false;
            if (Duplicate != other.Duplicate) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            // Only non-default fields are mixed in, so a fresh response hashes to 1.
            if (Id.Length != 0) hash ^= Id.GetHashCode();
            if (Added != false) hash ^= Added.GetHashCode();
            if (Duplicate != false) hash ^= Duplicate.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            if (Id.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(Id);
            }
            if (Added != false) {
                // 16 = (2 << 3) | 0, field 2 as a varint bool.
                output.WriteRawTag(16);
                output.WriteBool(Added);
            }
            if (Duplicate != false) {
                // 24 = (3 << 3) | 0, field 3 as a varint bool.
                output.WriteRawTag(24);
                output.WriteBool(Duplicate);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (Id.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
            }
            if (Added != false) {
                // One tag byte plus one value byte, the fixed cost of a true bool.
                size += 1 + 1;
            }
            if (Duplicate != false) {
                size += 1 + 1;
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(AddDeviceResponse other) {
            if (other == null) {
                return;
            }
            if (other.Id.Length != 0) {
                Id = other.Id;
            }
            // Flags are copied only when true, so merging can set them but never clear them.
            if (other.Added != false) {
                Added = other.Added;
            }
            if (other.Duplicate != false) {
                Duplicate = other.Duplicate;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                // Same loop as the other messages: known tags go to their fields, anything else is
                // skipped and dropped.
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        Id = input.ReadString();
                        break;
                    }
                    case 16: {
                        Added = input.ReadBool();
                        break;
                    }
                    case 24: {
                        // Read through the setter; a repeated occurrence of tag 24 overwrites the
                        // earlier value.
                        Duplicate = input.ReadBool();
                        break;
                    }
                }
            }
        }

    }

  #endregion

}

#endregion Designer generated code
