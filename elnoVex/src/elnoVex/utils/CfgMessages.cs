//------------------------------------------------------------
// THIS FILE WAS GENERATED FROM THE DESCRIPTOR EMBEDDED IN elnoVex/utils/CfgApi.cs
// (the message classes whose descriptor CfgApi.cs holds) - DO NOT MODIFY
//------------------------------------------------------------

#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Coordinates : pb::GeneratedMessage<Coordinates, Coordinates.Builder> {
    private static readonly Coordinates defaultInstance = new Coordinates().MakeReadOnly();
    private static readonly string[] _coordinatesFieldNames = new string[] { "x", "y", "z" };
    private static readonly uint[] _coordinatesFieldTags = new uint[] { 8, 16, 24 };
    private Coordinates() { }
    public static Coordinates DefaultInstance {
      get { return defaultInstance; }
    }

    public override Coordinates DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Coordinates ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Coordinates__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Coordinates, Coordinates.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Coordinates__FieldAccessorTable; }
    }

    public const int XFieldNumber = 1;
    private bool hasX;
    private int x_ = 0;
    public bool HasX {
      get { return hasX; }
    }
    public int X {
      get { return x_; }
    }

    public const int YFieldNumber = 2;
    private bool hasY;
    private int y_ = 0;
    public bool HasY {
      get { return hasY; }
    }
    public int Y {
      get { return y_; }
    }

    public const int ZFieldNumber = 3;
    private bool hasZ;
    private uint z_ = 0;
    public bool HasZ {
      get { return hasZ; }
    }
    [global::System.CLSCompliant(false)]
    public uint Z {
      get { return z_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasX) return false;
        if (!hasY) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _coordinatesFieldNames;
      if (hasX) {
        output.WriteInt32(1, field_names[0], X);
      }
      if (hasY) {
        output.WriteInt32(2, field_names[1], Y);
      }
      if (hasZ) {
        output.WriteUInt32(3, field_names[2], Z);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasX) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, X);
        }
        if (hasY) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Y);
        }
        if (hasZ) {
          size += pb::CodedOutputStream.ComputeUInt32Size(3, Z);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Coordinates ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Coordinates ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Coordinates ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Coordinates ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Coordinates ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Coordinates ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Coordinates ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Coordinates ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Coordinates ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Coordinates MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Coordinates prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Coordinates, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Coordinates cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Coordinates result;

      private Coordinates PrepareBuilder() {
        if (resultIsReadOnly) {
          Coordinates original = result;
          result = new Coordinates();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Coordinates MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.Coordinates.Descriptor; }
      }

      public override Coordinates DefaultInstanceForType {
        get { return global::elnoVex.utils.Coordinates.DefaultInstance; }
      }

      public override Coordinates BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Coordinates) {
          return MergeFrom((Coordinates) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Coordinates other) {
        if (other == global::elnoVex.utils.Coordinates.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasX) {
          X = other.X;
        }
        if (other.HasY) {
          Y = other.Y;
        }
        if (other.HasZ) {
          Z = other.Z;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_coordinatesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _coordinatesFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasX = input.ReadInt32(ref result.x_);
              break;
            }
            case 16: {
              result.hasY = input.ReadInt32(ref result.y_);
              break;
            }
            case 24: {
              result.hasZ = input.ReadUInt32(ref result.z_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasX {
        get { return result.hasX; }
      }
      public int X {
        get { return result.X; }
        set { SetX(value); }
      }
      public Builder SetX(int value) {
        PrepareBuilder();
        result.hasX = true;
        result.x_ = value;
        return this;
      }
      public Builder ClearX() {
        PrepareBuilder();
        result.hasX = false;
        result.x_ = 0;
        return this;
      }

      public bool HasY {
        get { return result.hasY; }
      }
      public int Y {
        get { return result.Y; }
        set { SetY(value); }
      }
      public Builder SetY(int value) {
        PrepareBuilder();
        result.hasY = true;
        result.y_ = value;
        return this;
      }
      public Builder ClearY() {
        PrepareBuilder();
        result.hasY = false;
        result.y_ = 0;
        return this;
      }

      public bool HasZ {
        get { return result.hasZ; }
      }
      [global::System.CLSCompliant(false)]
      public uint Z {
        get { return result.Z; }
        set { SetZ(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetZ(uint value) {
        PrepareBuilder();
        result.hasZ = true;
        result.z_ = value;
        return this;
      }
      public Builder ClearZ() {
        PrepareBuilder();
        result.hasZ = false;
        result.z_ = 0;
        return this;
      }

    }
    static Coordinates() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Size : pb::GeneratedMessage<Size, Size.Builder> {
    private static readonly Size defaultInstance = new Size().MakeReadOnly();
    private static readonly string[] _sizeFieldNames = new string[] { "height", "width" };
    private static readonly uint[] _sizeFieldTags = new uint[] { 16, 8 };
    private Size() { }
    public static Size DefaultInstance {
      get { return defaultInstance; }
    }

    public override Size DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Size ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Size__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Size, Size.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Size__FieldAccessorTable; }
    }

    public const int WidthFieldNumber = 1;
    private bool hasWidth;
    private int width_ = 0;
    public bool HasWidth {
      get { return hasWidth; }
    }
    public int Width {
      get { return width_; }
    }

    public const int HeightFieldNumber = 2;
    private bool hasHeight;
    private int height_ = 0;
    public bool HasHeight {
      get { return hasHeight; }
    }
    public int Height {
      get { return height_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasWidth) return false;
        if (!hasHeight) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _sizeFieldNames;
      if (hasWidth) {
        output.WriteInt32(1, field_names[1], Width);
      }
      if (hasHeight) {
        output.WriteInt32(2, field_names[0], Height);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasWidth) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, Width);
        }
        if (hasHeight) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Height);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Size ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Size ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Size ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Size ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Size ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Size ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Size ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Size ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Size ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Size MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Size prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Size, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Size cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Size result;

      private Size PrepareBuilder() {
        if (resultIsReadOnly) {
          Size original = result;
          result = new Size();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Size MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.Size.Descriptor; }
      }

      public override Size DefaultInstanceForType {
        get { return global::elnoVex.utils.Size.DefaultInstance; }
      }

      public override Size BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Size) {
          return MergeFrom((Size) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Size other) {
        if (other == global::elnoVex.utils.Size.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasWidth) {
          Width = other.Width;
        }
        if (other.HasHeight) {
          Height = other.Height;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_sizeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _sizeFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasWidth = input.ReadInt32(ref result.width_);
              break;
            }
            case 16: {
              result.hasHeight = input.ReadInt32(ref result.height_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasWidth {
        get { return result.hasWidth; }
      }
      public int Width {
        get { return result.Width; }
        set { SetWidth(value); }
      }
      public Builder SetWidth(int value) {
        PrepareBuilder();
        result.hasWidth = true;
        result.width_ = value;
        return this;
      }
      public Builder ClearWidth() {
        PrepareBuilder();
        result.hasWidth = false;
        result.width_ = 0;
        return this;
      }

      public bool HasHeight {
        get { return result.hasHeight; }
      }
      public int Height {
        get { return result.Height; }
        set { SetHeight(value); }
      }
      public Builder SetHeight(int value) {
        PrepareBuilder();
        result.hasHeight = true;
        result.height_ = value;
        return this;
      }
      public Builder ClearHeight() {
        PrepareBuilder();
        result.hasHeight = false;
        result.height_ = 0;
        return this;
      }

    }
    static Size() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class NormalizedCoordinates : pb::GeneratedMessage<NormalizedCoordinates, NormalizedCoordinates.Builder> {
    private static readonly NormalizedCoordinates defaultInstance = new NormalizedCoordinates().MakeReadOnly();
    private static readonly string[] _normalizedCoordinatesFieldNames = new string[] { "x", "y" };
    private static readonly uint[] _normalizedCoordinatesFieldTags = new uint[] { 13, 21 };
    private NormalizedCoordinates() { }
    public static NormalizedCoordinates DefaultInstance {
      get { return defaultInstance; }
    }

    public override NormalizedCoordinates DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override NormalizedCoordinates ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NormalizedCoordinates__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<NormalizedCoordinates, NormalizedCoordinates.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NormalizedCoordinates__FieldAccessorTable; }
    }

    public const int XFieldNumber = 1;
    private bool hasX;
    private float x_ = 0F;
    public bool HasX {
      get { return hasX; }
    }
    public float X {
      get { return x_; }
    }

    public const int YFieldNumber = 2;
    private bool hasY;
    private float y_ = 0F;
    public bool HasY {
      get { return hasY; }
    }
    public float Y {
      get { return y_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasX) return false;
        if (!hasY) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _normalizedCoordinatesFieldNames;
      if (hasX) {
        output.WriteFloat(1, field_names[0], X);
      }
      if (hasY) {
        output.WriteFloat(2, field_names[1], Y);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasX) {
          size += pb::CodedOutputStream.ComputeFloatSize(1, X);
        }
        if (hasY) {
          size += pb::CodedOutputStream.ComputeFloatSize(2, Y);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static NormalizedCoordinates ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NormalizedCoordinates ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NormalizedCoordinates ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private NormalizedCoordinates MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(NormalizedCoordinates prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<NormalizedCoordinates, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(NormalizedCoordinates cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private NormalizedCoordinates result;

      private NormalizedCoordinates PrepareBuilder() {
        if (resultIsReadOnly) {
          NormalizedCoordinates original = result;
          result = new NormalizedCoordinates();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override NormalizedCoordinates MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.NormalizedCoordinates.Descriptor; }
      }

      public override NormalizedCoordinates DefaultInstanceForType {
        get { return global::elnoVex.utils.NormalizedCoordinates.DefaultInstance; }
      }

      public override NormalizedCoordinates BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is NormalizedCoordinates) {
          return MergeFrom((NormalizedCoordinates) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(NormalizedCoordinates other) {
        if (other == global::elnoVex.utils.NormalizedCoordinates.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasX) {
          X = other.X;
        }
        if (other.HasY) {
          Y = other.Y;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_normalizedCoordinatesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _normalizedCoordinatesFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 13: {
              result.hasX = input.ReadFloat(ref result.x_);
              break;
            }
            case 21: {
              result.hasY = input.ReadFloat(ref result.y_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasX {
        get { return result.hasX; }
      }
      public float X {
        get { return result.X; }
        set { SetX(value); }
      }
      public Builder SetX(float value) {
        PrepareBuilder();
        result.hasX = true;
        result.x_ = value;
        return this;
      }
      public Builder ClearX() {
        PrepareBuilder();
        result.hasX = false;
        result.x_ = 0F;
        return this;
      }

      public bool HasY {
        get { return result.hasY; }
      }
      public float Y {
        get { return result.Y; }
        set { SetY(value); }
      }
      public Builder SetY(float value) {
        PrepareBuilder();
        result.hasY = true;
        result.y_ = value;
        return this;
      }
      public Builder ClearY() {
        PrepareBuilder();
        result.hasY = false;
        result.y_ = 0F;
        return this;
      }

    }
    static NormalizedCoordinates() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class NormalizedSize : pb::GeneratedMessage<NormalizedSize, NormalizedSize.Builder> {
    private static readonly NormalizedSize defaultInstance = new NormalizedSize().MakeReadOnly();
    private static readonly string[] _normalizedSizeFieldNames = new string[] { "height", "width" };
    private static readonly uint[] _normalizedSizeFieldTags = new uint[] { 21, 13 };
    private NormalizedSize() { }
    public static NormalizedSize DefaultInstance {
      get { return defaultInstance; }
    }

    public override NormalizedSize DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override NormalizedSize ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NormalizedSize__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<NormalizedSize, NormalizedSize.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NormalizedSize__FieldAccessorTable; }
    }

    public const int WidthFieldNumber = 1;
    private bool hasWidth;
    private float width_ = 0F;
    public bool HasWidth {
      get { return hasWidth; }
    }
    public float Width {
      get { return width_; }
    }

    public const int HeightFieldNumber = 2;
    private bool hasHeight;
    private float height_ = 0F;
    public bool HasHeight {
      get { return hasHeight; }
    }
    public float Height {
      get { return height_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasWidth) return false;
        if (!hasHeight) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _normalizedSizeFieldNames;
      if (hasWidth) {
        output.WriteFloat(1, field_names[1], Width);
      }
      if (hasHeight) {
        output.WriteFloat(2, field_names[0], Height);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasWidth) {
          size += pb::CodedOutputStream.ComputeFloatSize(1, Width);
        }
        if (hasHeight) {
          size += pb::CodedOutputStream.ComputeFloatSize(2, Height);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static NormalizedSize ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NormalizedSize ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NormalizedSize ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private NormalizedSize MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(NormalizedSize prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<NormalizedSize, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(NormalizedSize cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private NormalizedSize result;

      private NormalizedSize PrepareBuilder() {
        if (resultIsReadOnly) {
          NormalizedSize original = result;
          result = new NormalizedSize();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override NormalizedSize MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.NormalizedSize.Descriptor; }
      }

      public override NormalizedSize DefaultInstanceForType {
        get { return global::elnoVex.utils.NormalizedSize.DefaultInstance; }
      }

      public override NormalizedSize BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is NormalizedSize) {
          return MergeFrom((NormalizedSize) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(NormalizedSize other) {
        if (other == global::elnoVex.utils.NormalizedSize.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasWidth) {
          Width = other.Width;
        }
        if (other.HasHeight) {
          Height = other.Height;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_normalizedSizeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _normalizedSizeFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 13: {
              result.hasWidth = input.ReadFloat(ref result.width_);
              break;
            }
            case 21: {
              result.hasHeight = input.ReadFloat(ref result.height_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasWidth {
        get { return result.hasWidth; }
      }
      public float Width {
        get { return result.Width; }
        set { SetWidth(value); }
      }
      public Builder SetWidth(float value) {
        PrepareBuilder();
        result.hasWidth = true;
        result.width_ = value;
        return this;
      }
      public Builder ClearWidth() {
        PrepareBuilder();
        result.hasWidth = false;
        result.width_ = 0F;
        return this;
      }

      public bool HasHeight {
        get { return result.hasHeight; }
      }
      public float Height {
        get { return result.Height; }
        set { SetHeight(value); }
      }
      public Builder SetHeight(float value) {
        PrepareBuilder();
        result.hasHeight = true;
        result.height_ = value;
        return this;
      }
      public Builder ClearHeight() {
        PrepareBuilder();
        result.hasHeight = false;
        result.height_ = 0F;
        return this;
      }

    }
    static NormalizedSize() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class PlayParams : pb::GeneratedMessage<PlayParams, PlayParams.Builder> {
    private static readonly PlayParams defaultInstance = new PlayParams().MakeReadOnly();
    private static readonly string[] _playParamsFieldNames = new string[] { "anchor", "initiate", "speed" };
    private static readonly uint[] _playParamsFieldTags = new uint[] { 8, 16, 25 };
    private PlayParams() { }
    public static PlayParams DefaultInstance {
      get { return defaultInstance; }
    }

    public override PlayParams DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override PlayParams ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_PlayParams__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<PlayParams, PlayParams.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_PlayParams__FieldAccessorTable; }
    }

    public const int AnchorFieldNumber = 1;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public const int InitiateFieldNumber = 2;
    private bool hasInitiate;
    private long initiate_ = 0L;
    public bool HasInitiate {
      get { return hasInitiate; }
    }
    public long Initiate {
      get { return initiate_; }
    }

    public const int SpeedFieldNumber = 3;
    private bool hasSpeed;
    private double speed_ = 0D;
    public bool HasSpeed {
      get { return hasSpeed; }
    }
    public double Speed {
      get { return speed_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _playParamsFieldNames;
      if (hasAnchor) {
        output.WriteInt64(1, field_names[0], Anchor);
      }
      if (hasInitiate) {
        output.WriteInt64(2, field_names[1], Initiate);
      }
      if (hasSpeed) {
        output.WriteDouble(3, field_names[2], Speed);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Anchor);
        }
        if (hasInitiate) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, Initiate);
        }
        if (hasSpeed) {
          size += pb::CodedOutputStream.ComputeDoubleSize(3, Speed);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static PlayParams ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PlayParams ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PlayParams ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PlayParams ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PlayParams ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PlayParams ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PlayParams ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PlayParams ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PlayParams ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private PlayParams MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PlayParams prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<PlayParams, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PlayParams cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private PlayParams result;

      private PlayParams PrepareBuilder() {
        if (resultIsReadOnly) {
          PlayParams original = result;
          result = new PlayParams();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override PlayParams MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.PlayParams.Descriptor; }
      }

      public override PlayParams DefaultInstanceForType {
        get { return global::elnoVex.utils.PlayParams.DefaultInstance; }
      }

      public override PlayParams BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is PlayParams) {
          return MergeFrom((PlayParams) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(PlayParams other) {
        if (other == global::elnoVex.utils.PlayParams.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        if (other.HasInitiate) {
          Initiate = other.Initiate;
        }
        if (other.HasSpeed) {
          Speed = other.Speed;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_playParamsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _playParamsFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
            case 16: {
              result.hasInitiate = input.ReadInt64(ref result.initiate_);
              break;
            }
            case 25: {
              result.hasSpeed = input.ReadDouble(ref result.speed_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

      public bool HasInitiate {
        get { return result.hasInitiate; }
      }
      public long Initiate {
        get { return result.Initiate; }
        set { SetInitiate(value); }
      }
      public Builder SetInitiate(long value) {
        PrepareBuilder();
        result.hasInitiate = true;
        result.initiate_ = value;
        return this;
      }
      public Builder ClearInitiate() {
        PrepareBuilder();
        result.hasInitiate = false;
        result.initiate_ = 0L;
        return this;
      }

      public bool HasSpeed {
        get { return result.hasSpeed; }
      }
      public double Speed {
        get { return result.Speed; }
        set { SetSpeed(value); }
      }
      public Builder SetSpeed(double value) {
        PrepareBuilder();
        result.hasSpeed = true;
        result.speed_ = value;
        return this;
      }
      public Builder ClearSpeed() {
        PrepareBuilder();
        result.hasSpeed = false;
        result.speed_ = 0D;
        return this;
      }

    }
    static PlayParams() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class DesktopConnect : pb::GeneratedMessage<DesktopConnect, DesktopConnect.Builder> {
    private static readonly DesktopConnect defaultInstance = new DesktopConnect().MakeReadOnly();
    private static readonly string[] _desktopConnectFieldNames = new string[] { "encryptedPassword", "ipAddress", "port" };
    private static readonly uint[] _desktopConnectFieldTags = new uint[] { 26, 10, 16 };
    private DesktopConnect() { }
    public static DesktopConnect DefaultInstance {
      get { return defaultInstance; }
    }

    public override DesktopConnect DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override DesktopConnect ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_DesktopConnect__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<DesktopConnect, DesktopConnect.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_DesktopConnect__FieldAccessorTable; }
    }

    public const int IpAddressFieldNumber = 1;
    private bool hasIpAddress;
    private string ipAddress_ = "";
    public bool HasIpAddress {
      get { return hasIpAddress; }
    }
    public string IpAddress {
      get { return ipAddress_; }
    }

    public const int PortFieldNumber = 2;
    private bool hasPort;
    private uint port_ = 0;
    public bool HasPort {
      get { return hasPort; }
    }
    [global::System.CLSCompliant(false)]
    public uint Port {
      get { return port_; }
    }

    public const int EncryptedPasswordFieldNumber = 3;
    private bool hasEncryptedPassword;
    private pb::ByteString encryptedPassword_ = pb::ByteString.Empty;
    public bool HasEncryptedPassword {
      get { return hasEncryptedPassword; }
    }
    public pb::ByteString EncryptedPassword {
      get { return encryptedPassword_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPort) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _desktopConnectFieldNames;
      if (hasIpAddress) {
        output.WriteString(1, field_names[1], IpAddress);
      }
      if (hasPort) {
        output.WriteUInt32(2, field_names[2], Port);
      }
      if (hasEncryptedPassword) {
        output.WriteBytes(3, field_names[0], EncryptedPassword);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasIpAddress) {
          size += pb::CodedOutputStream.ComputeStringSize(1, IpAddress);
        }
        if (hasPort) {
          size += pb::CodedOutputStream.ComputeUInt32Size(2, Port);
        }
        if (hasEncryptedPassword) {
          size += pb::CodedOutputStream.ComputeBytesSize(3, EncryptedPassword);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static DesktopConnect ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static DesktopConnect ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static DesktopConnect ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private DesktopConnect MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(DesktopConnect prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<DesktopConnect, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(DesktopConnect cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private DesktopConnect result;

      private DesktopConnect PrepareBuilder() {
        if (resultIsReadOnly) {
          DesktopConnect original = result;
          result = new DesktopConnect();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override DesktopConnect MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.DesktopConnect.Descriptor; }
      }

      public override DesktopConnect DefaultInstanceForType {
        get { return global::elnoVex.utils.DesktopConnect.DefaultInstance; }
      }

      public override DesktopConnect BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is DesktopConnect) {
          return MergeFrom((DesktopConnect) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(DesktopConnect other) {
        if (other == global::elnoVex.utils.DesktopConnect.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasIpAddress) {
          IpAddress = other.IpAddress;
        }
        if (other.HasPort) {
          Port = other.Port;
        }
        if (other.HasEncryptedPassword) {
          EncryptedPassword = other.EncryptedPassword;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_desktopConnectFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _desktopConnectFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasIpAddress = input.ReadString(ref result.ipAddress_);
              break;
            }
            case 16: {
              result.hasPort = input.ReadUInt32(ref result.port_);
              break;
            }
            case 26: {
              result.hasEncryptedPassword = input.ReadBytes(ref result.encryptedPassword_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasIpAddress {
        get { return result.hasIpAddress; }
      }
      public string IpAddress {
        get { return result.IpAddress; }
        set { SetIpAddress(value); }
      }
      public Builder SetIpAddress(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasIpAddress = true;
        result.ipAddress_ = value;
        return this;
      }
      public Builder ClearIpAddress() {
        PrepareBuilder();
        result.hasIpAddress = false;
        result.ipAddress_ = "";
        return this;
      }

      public bool HasPort {
        get { return result.hasPort; }
      }
      [global::System.CLSCompliant(false)]
      public uint Port {
        get { return result.Port; }
        set { SetPort(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetPort(uint value) {
        PrepareBuilder();
        result.hasPort = true;
        result.port_ = value;
        return this;
      }
      public Builder ClearPort() {
        PrepareBuilder();
        result.hasPort = false;
        result.port_ = 0;
        return this;
      }

      public bool HasEncryptedPassword {
        get { return result.hasEncryptedPassword; }
      }
      public pb::ByteString EncryptedPassword {
        get { return result.EncryptedPassword; }
        set { SetEncryptedPassword(value); }
      }
      public Builder SetEncryptedPassword(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEncryptedPassword = true;
        result.encryptedPassword_ = value;
        return this;
      }
      public Builder ClearEncryptedPassword() {
        PrepareBuilder();
        result.hasEncryptedPassword = false;
        result.encryptedPassword_ = pb::ByteString.Empty;
        return this;
      }

    }
    static DesktopConnect() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LayerAdd : pb::GeneratedMessage<LayerAdd, LayerAdd.Builder> {
    private static readonly LayerAdd defaultInstance = new LayerAdd().MakeReadOnly();
    private static readonly string[] _layerAddFieldNames = new string[] { "position", "size" };
    private static readonly uint[] _layerAddFieldTags = new uint[] { 10, 18 };
    private LayerAdd() { }
    public static LayerAdd DefaultInstance {
      get { return defaultInstance; }
    }

    public override LayerAdd DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LayerAdd ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerAdd__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LayerAdd, LayerAdd.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerAdd__FieldAccessorTable; }
    }

    public const int PositionFieldNumber = 1;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 2;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _layerAddFieldNames;
      if (hasPosition) {
        output.WriteMessage(1, field_names[0], Position);
      }
      if (hasSize) {
        output.WriteMessage(2, field_names[1], Size);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Size);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LayerAdd ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerAdd ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerAdd ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerAdd ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerAdd ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerAdd ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerAdd ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerAdd ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerAdd ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LayerAdd MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LayerAdd prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LayerAdd, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LayerAdd cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LayerAdd result;

      private LayerAdd PrepareBuilder() {
        if (resultIsReadOnly) {
          LayerAdd original = result;
          result = new LayerAdd();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LayerAdd MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LayerAdd.Descriptor; }
      }

      public override LayerAdd DefaultInstanceForType {
        get { return global::elnoVex.utils.LayerAdd.DefaultInstance; }
      }

      public override LayerAdd BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LayerAdd) {
          return MergeFrom((LayerAdd) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LayerAdd other) {
        if (other == global::elnoVex.utils.LayerAdd.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_layerAddFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _layerAddFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 18: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

    }
    static LayerAdd() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LayerDelete : pb::GeneratedMessage<LayerDelete, LayerDelete.Builder> {
    private static readonly LayerDelete defaultInstance = new LayerDelete().MakeReadOnly();
    private static readonly string[] _layerDeleteFieldNames = new string[] { "handle" };
    private static readonly uint[] _layerDeleteFieldTags = new uint[] { 8 };
    private LayerDelete() { }
    public static LayerDelete DefaultInstance {
      get { return defaultInstance; }
    }

    public override LayerDelete DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LayerDelete ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerDelete__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LayerDelete, LayerDelete.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerDelete__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _layerDeleteFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LayerDelete ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerDelete ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerDelete ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerDelete ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerDelete ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerDelete ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerDelete ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerDelete ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerDelete ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LayerDelete MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LayerDelete prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LayerDelete, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LayerDelete cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LayerDelete result;

      private LayerDelete PrepareBuilder() {
        if (resultIsReadOnly) {
          LayerDelete original = result;
          result = new LayerDelete();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LayerDelete MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LayerDelete.Descriptor; }
      }

      public override LayerDelete DefaultInstanceForType {
        get { return global::elnoVex.utils.LayerDelete.DefaultInstance; }
      }

      public override LayerDelete BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LayerDelete) {
          return MergeFrom((LayerDelete) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LayerDelete other) {
        if (other == global::elnoVex.utils.LayerDelete.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_layerDeleteFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _layerDeleteFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static LayerDelete() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LayerModify : pb::GeneratedMessage<LayerModify, LayerModify.Builder> {
    private static readonly LayerModify defaultInstance = new LayerModify().MakeReadOnly();
    private static readonly string[] _layerModifyFieldNames = new string[] { "handle", "position", "size" };
    private static readonly uint[] _layerModifyFieldTags = new uint[] { 8, 18, 26 };
    private LayerModify() { }
    public static LayerModify DefaultInstance {
      get { return defaultInstance; }
    }

    public override LayerModify DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LayerModify ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerModify__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LayerModify, LayerModify.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerModify__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PositionFieldNumber = 2;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 3;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _layerModifyFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPosition) {
        output.WriteMessage(2, field_names[1], Position);
      }
      if (hasSize) {
        output.WriteMessage(3, field_names[2], Size);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Size);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LayerModify ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerModify ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerModify ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerModify ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerModify ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerModify ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerModify ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerModify ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerModify ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LayerModify MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LayerModify prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LayerModify, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LayerModify cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LayerModify result;

      private LayerModify PrepareBuilder() {
        if (resultIsReadOnly) {
          LayerModify original = result;
          result = new LayerModify();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LayerModify MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LayerModify.Descriptor; }
      }

      public override LayerModify DefaultInstanceForType {
        get { return global::elnoVex.utils.LayerModify.DefaultInstance; }
      }

      public override LayerModify BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LayerModify) {
          return MergeFrom((LayerModify) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LayerModify other) {
        if (other == global::elnoVex.utils.LayerModify.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_layerModifyFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _layerModifyFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

    }
    static LayerModify() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GraphicSet : pb::GeneratedMessage<GraphicSet, GraphicSet.Builder> {
    private static readonly GraphicSet defaultInstance = new GraphicSet().MakeReadOnly();
    private static readonly string[] _graphicSetFieldNames = new string[] { "handle", "image", "position", "size" };
    private static readonly uint[] _graphicSetFieldTags = new uint[] { 8, 34, 18, 26 };
    private GraphicSet() { }
    public static GraphicSet DefaultInstance {
      get { return defaultInstance; }
    }

    public override GraphicSet DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GraphicSet ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicSet__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GraphicSet, GraphicSet.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicSet__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PositionFieldNumber = 2;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 3;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int ImageFieldNumber = 4;
    private bool hasImage;
    private pb::ByteString image_ = pb::ByteString.Empty;
    public bool HasImage {
      get { return hasImage; }
    }
    public pb::ByteString Image {
      get { return image_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (!hasImage) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _graphicSetFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPosition) {
        output.WriteMessage(2, field_names[2], Position);
      }
      if (hasSize) {
        output.WriteMessage(3, field_names[3], Size);
      }
      if (hasImage) {
        output.WriteBytes(4, field_names[1], Image);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Size);
        }
        if (hasImage) {
          size += pb::CodedOutputStream.ComputeBytesSize(4, Image);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GraphicSet ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicSet ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicSet ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicSet ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicSet ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicSet ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicSet ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicSet ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicSet ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GraphicSet MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GraphicSet prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GraphicSet, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GraphicSet cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GraphicSet result;

      private GraphicSet PrepareBuilder() {
        if (resultIsReadOnly) {
          GraphicSet original = result;
          result = new GraphicSet();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GraphicSet MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GraphicSet.Descriptor; }
      }

      public override GraphicSet DefaultInstanceForType {
        get { return global::elnoVex.utils.GraphicSet.DefaultInstance; }
      }

      public override GraphicSet BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GraphicSet) {
          return MergeFrom((GraphicSet) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GraphicSet other) {
        if (other == global::elnoVex.utils.GraphicSet.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        if (other.HasImage) {
          Image = other.Image;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_graphicSetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _graphicSetFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
            case 34: {
              result.hasImage = input.ReadBytes(ref result.image_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

      public bool HasImage {
        get { return result.hasImage; }
      }
      public pb::ByteString Image {
        get { return result.Image; }
        set { SetImage(value); }
      }
      public Builder SetImage(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasImage = true;
        result.image_ = value;
        return this;
      }
      public Builder ClearImage() {
        PrepareBuilder();
        result.hasImage = false;
        result.image_ = pb::ByteString.Empty;
        return this;
      }

    }
    static GraphicSet() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GraphicClear : pb::GeneratedMessage<GraphicClear, GraphicClear.Builder> {
    private static readonly GraphicClear defaultInstance = new GraphicClear().MakeReadOnly();
    private static readonly string[] _graphicClearFieldNames = new string[] { "handle", "position", "size" };
    private static readonly uint[] _graphicClearFieldTags = new uint[] { 8, 18, 26 };
    private GraphicClear() { }
    public static GraphicClear DefaultInstance {
      get { return defaultInstance; }
    }

    public override GraphicClear DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GraphicClear ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicClear__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GraphicClear, GraphicClear.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicClear__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PositionFieldNumber = 2;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 3;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _graphicClearFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPosition) {
        output.WriteMessage(2, field_names[1], Position);
      }
      if (hasSize) {
        output.WriteMessage(3, field_names[2], Size);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Size);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GraphicClear ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicClear ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicClear ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicClear ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicClear ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicClear ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicClear ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicClear ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicClear ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GraphicClear MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GraphicClear prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GraphicClear, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GraphicClear cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GraphicClear result;

      private GraphicClear PrepareBuilder() {
        if (resultIsReadOnly) {
          GraphicClear original = result;
          result = new GraphicClear();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GraphicClear MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GraphicClear.Descriptor; }
      }

      public override GraphicClear DefaultInstanceForType {
        get { return global::elnoVex.utils.GraphicClear.DefaultInstance; }
      }

      public override GraphicClear BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GraphicClear) {
          return MergeFrom((GraphicClear) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GraphicClear other) {
        if (other == global::elnoVex.utils.GraphicClear.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_graphicClearFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _graphicClearFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

    }
    static GraphicClear() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GraphicClearSet : pb::GeneratedMessage<GraphicClearSet, GraphicClearSet.Builder> {
    private static readonly GraphicClearSet defaultInstance = new GraphicClearSet().MakeReadOnly();
    private static readonly string[] _graphicClearSetFieldNames = new string[] { "clearPosition", "clearSize", "handle", "image", "setPosition", "setSize" };
    private static readonly uint[] _graphicClearSetFieldTags = new uint[] { 18, 26, 8, 50, 34, 42 };
    private GraphicClearSet() { }
    public static GraphicClearSet DefaultInstance {
      get { return defaultInstance; }
    }

    public override GraphicClearSet DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GraphicClearSet ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicClearSet__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GraphicClearSet, GraphicClearSet.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GraphicClearSet__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int ClearPositionFieldNumber = 2;
    private bool hasClearPosition;
    private global::elnoVex.utils.Coordinates clearPosition_;
    public bool HasClearPosition {
      get { return hasClearPosition; }
    }
    public global::elnoVex.utils.Coordinates ClearPosition {
      get { return clearPosition_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int ClearSizeFieldNumber = 3;
    private bool hasClearSize;
    private global::elnoVex.utils.Size clearSize_;
    public bool HasClearSize {
      get { return hasClearSize; }
    }
    public global::elnoVex.utils.Size ClearSize {
      get { return clearSize_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int SetPositionFieldNumber = 4;
    private bool hasSetPosition;
    private global::elnoVex.utils.Coordinates setPosition_;
    public bool HasSetPosition {
      get { return hasSetPosition; }
    }
    public global::elnoVex.utils.Coordinates SetPosition {
      get { return setPosition_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SetSizeFieldNumber = 5;
    private bool hasSetSize;
    private global::elnoVex.utils.Size setSize_;
    public bool HasSetSize {
      get { return hasSetSize; }
    }
    public global::elnoVex.utils.Size SetSize {
      get { return setSize_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int ImageFieldNumber = 6;
    private bool hasImage;
    private pb::ByteString image_ = pb::ByteString.Empty;
    public bool HasImage {
      get { return hasImage; }
    }
    public pb::ByteString Image {
      get { return image_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasClearPosition) return false;
        if (!hasClearSize) return false;
        if (!hasSetPosition) return false;
        if (!hasSetSize) return false;
        if (!hasImage) return false;
        if (HasClearPosition) {
          if (!ClearPosition.IsInitialized) return false;
        }
        if (HasClearSize) {
          if (!ClearSize.IsInitialized) return false;
        }
        if (HasSetPosition) {
          if (!SetPosition.IsInitialized) return false;
        }
        if (HasSetSize) {
          if (!SetSize.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _graphicClearSetFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[2], Handle);
      }
      if (hasClearPosition) {
        output.WriteMessage(2, field_names[0], ClearPosition);
      }
      if (hasClearSize) {
        output.WriteMessage(3, field_names[1], ClearSize);
      }
      if (hasSetPosition) {
        output.WriteMessage(4, field_names[4], SetPosition);
      }
      if (hasSetSize) {
        output.WriteMessage(5, field_names[5], SetSize);
      }
      if (hasImage) {
        output.WriteBytes(6, field_names[3], Image);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasClearPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, ClearPosition);
        }
        if (hasClearSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, ClearSize);
        }
        if (hasSetPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, SetPosition);
        }
        if (hasSetSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(5, SetSize);
        }
        if (hasImage) {
          size += pb::CodedOutputStream.ComputeBytesSize(6, Image);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GraphicClearSet ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GraphicClearSet ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GraphicClearSet ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GraphicClearSet MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GraphicClearSet prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GraphicClearSet, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GraphicClearSet cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GraphicClearSet result;

      private GraphicClearSet PrepareBuilder() {
        if (resultIsReadOnly) {
          GraphicClearSet original = result;
          result = new GraphicClearSet();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GraphicClearSet MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GraphicClearSet.Descriptor; }
      }

      public override GraphicClearSet DefaultInstanceForType {
        get { return global::elnoVex.utils.GraphicClearSet.DefaultInstance; }
      }

      public override GraphicClearSet BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GraphicClearSet) {
          return MergeFrom((GraphicClearSet) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GraphicClearSet other) {
        if (other == global::elnoVex.utils.GraphicClearSet.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasClearPosition) {
          MergeClearPosition(other.ClearPosition);
        }
        if (other.HasClearSize) {
          MergeClearSize(other.ClearSize);
        }
        if (other.HasSetPosition) {
          MergeSetPosition(other.SetPosition);
        }
        if (other.HasSetSize) {
          MergeSetSize(other.SetSize);
        }
        if (other.HasImage) {
          Image = other.Image;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_graphicClearSetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _graphicClearSetFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasClearPosition) {
                subBuilder.MergeFrom(ClearPosition);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ClearPosition = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasClearSize) {
                subBuilder.MergeFrom(ClearSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ClearSize = subBuilder.BuildPartial();
              break;
            }
            case 34: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasSetPosition) {
                subBuilder.MergeFrom(SetPosition);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SetPosition = subBuilder.BuildPartial();
              break;
            }
            case 42: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSetSize) {
                subBuilder.MergeFrom(SetSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SetSize = subBuilder.BuildPartial();
              break;
            }
            case 50: {
              result.hasImage = input.ReadBytes(ref result.image_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasClearPosition {
        get { return result.hasClearPosition; }
      }
      public global::elnoVex.utils.Coordinates ClearPosition {
        get { return result.ClearPosition; }
        set { SetClearPosition(value); }
      }
      public Builder SetClearPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasClearPosition = true;
        result.clearPosition_ = value;
        return this;
      }
      public Builder SetClearPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasClearPosition = true;
        result.clearPosition_ = builderForValue.Build();
        return this;
      }
      public Builder MergeClearPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasClearPosition &&
            result.clearPosition_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.clearPosition_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.clearPosition_).MergeFrom(value).BuildPartial();
        } else {
          result.clearPosition_ = value;
        }
        result.hasClearPosition = true;
        return this;
      }
      public Builder ClearClearPosition() {
        PrepareBuilder();
        result.hasClearPosition = false;
        result.clearPosition_ = null;
        return this;
      }

      public bool HasClearSize {
        get { return result.hasClearSize; }
      }
      public global::elnoVex.utils.Size ClearSize {
        get { return result.ClearSize; }
        set { SetClearSize(value); }
      }
      public Builder SetClearSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasClearSize = true;
        result.clearSize_ = value;
        return this;
      }
      public Builder SetClearSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasClearSize = true;
        result.clearSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeClearSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasClearSize &&
            result.clearSize_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.clearSize_ = global::elnoVex.utils.Size.CreateBuilder(result.clearSize_).MergeFrom(value).BuildPartial();
        } else {
          result.clearSize_ = value;
        }
        result.hasClearSize = true;
        return this;
      }
      public Builder ClearClearSize() {
        PrepareBuilder();
        result.hasClearSize = false;
        result.clearSize_ = null;
        return this;
      }

      public bool HasSetPosition {
        get { return result.hasSetPosition; }
      }
      public global::elnoVex.utils.Coordinates SetPosition {
        get { return result.SetPosition; }
        set { SetSetPosition(value); }
      }
      public Builder SetSetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSetPosition = true;
        result.setPosition_ = value;
        return this;
      }
      public Builder SetSetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSetPosition = true;
        result.setPosition_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSetPosition &&
            result.setPosition_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.setPosition_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.setPosition_).MergeFrom(value).BuildPartial();
        } else {
          result.setPosition_ = value;
        }
        result.hasSetPosition = true;
        return this;
      }
      public Builder ClearSetPosition() {
        PrepareBuilder();
        result.hasSetPosition = false;
        result.setPosition_ = null;
        return this;
      }

      public bool HasSetSize {
        get { return result.hasSetSize; }
      }
      public global::elnoVex.utils.Size SetSize {
        get { return result.SetSize; }
        set { SetSetSize(value); }
      }
      public Builder SetSetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSetSize = true;
        result.setSize_ = value;
        return this;
      }
      public Builder SetSetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSetSize = true;
        result.setSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSetSize &&
            result.setSize_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.setSize_ = global::elnoVex.utils.Size.CreateBuilder(result.setSize_).MergeFrom(value).BuildPartial();
        } else {
          result.setSize_ = value;
        }
        result.hasSetSize = true;
        return this;
      }
      public Builder ClearSetSize() {
        PrepareBuilder();
        result.hasSetSize = false;
        result.setSize_ = null;
        return this;
      }

      public bool HasImage {
        get { return result.hasImage; }
      }
      public pb::ByteString Image {
        get { return result.Image; }
        set { SetImage(value); }
      }
      public Builder SetImage(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasImage = true;
        result.image_ = value;
        return this;
      }
      public Builder ClearImage() {
        PrepareBuilder();
        result.hasImage = false;
        result.image_ = pb::ByteString.Empty;
        return this;
      }

    }
    static GraphicClearSet() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SpinnerConfigure : pb::GeneratedMessage<SpinnerConfigure, SpinnerConfigure.Builder> {
    private static readonly SpinnerConfigure defaultInstance = new SpinnerConfigure().MakeReadOnly();
    private static readonly string[] _spinnerConfigureFieldNames = new string[] { "frameSize", "frames", "rate" };
    private static readonly uint[] _spinnerConfigureFieldTags = new uint[] { 10, 18, 29 };
    private SpinnerConfigure() { }
    public static SpinnerConfigure DefaultInstance {
      get { return defaultInstance; }
    }

    public override SpinnerConfigure DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override SpinnerConfigure ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SpinnerConfigure__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<SpinnerConfigure, SpinnerConfigure.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SpinnerConfigure__FieldAccessorTable; }
    }

    public const int FrameSizeFieldNumber = 1;
    private bool hasFrameSize;
    private global::elnoVex.utils.Size frameSize_;
    public bool HasFrameSize {
      get { return hasFrameSize; }
    }
    public global::elnoVex.utils.Size FrameSize {
      get { return frameSize_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int FramesFieldNumber = 2;
    private pbc::PopsicleList<pb::ByteString> frames_ = new pbc::PopsicleList<pb::ByteString>();
    public scg::IList<pb::ByteString> FramesList {
      get { return pbc::Lists.AsReadOnly(frames_); }
    }
    public int FramesCount {
      get { return frames_.Count; }
    }
    public pb::ByteString GetFrames(int index) {
      return frames_[index];
    }

    public const int RateFieldNumber = 3;
    private bool hasRate;
    private float rate_ = 0F;
    public bool HasRate {
      get { return hasRate; }
    }
    public float Rate {
      get { return rate_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasFrameSize) return false;
        if (!hasRate) return false;
        if (HasFrameSize) {
          if (!FrameSize.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _spinnerConfigureFieldNames;
      if (hasFrameSize) {
        output.WriteMessage(1, field_names[0], FrameSize);
      }
      if (frames_.Count > 0) {
        output.WriteBytesArray(2, field_names[1], frames_);
      }
      if (hasRate) {
        output.WriteFloat(3, field_names[2], Rate);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasFrameSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, FrameSize);
        }
        {
          int dataSize = 0;
          foreach (pb::ByteString element in FramesList) {
            dataSize += pb::CodedOutputStream.ComputeBytesSizeNoTag(element);
          }
          size += dataSize;
          size += 1 * frames_.Count;
        }
        if (hasRate) {
          size += pb::CodedOutputStream.ComputeFloatSize(3, Rate);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static SpinnerConfigure ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SpinnerConfigure ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SpinnerConfigure ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private SpinnerConfigure MakeReadOnly() {
      frames_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SpinnerConfigure prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<SpinnerConfigure, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SpinnerConfigure cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private SpinnerConfigure result;

      private SpinnerConfigure PrepareBuilder() {
        if (resultIsReadOnly) {
          SpinnerConfigure original = result;
          result = new SpinnerConfigure();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override SpinnerConfigure MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.SpinnerConfigure.Descriptor; }
      }

      public override SpinnerConfigure DefaultInstanceForType {
        get { return global::elnoVex.utils.SpinnerConfigure.DefaultInstance; }
      }

      public override SpinnerConfigure BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is SpinnerConfigure) {
          return MergeFrom((SpinnerConfigure) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SpinnerConfigure other) {
        if (other == global::elnoVex.utils.SpinnerConfigure.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasFrameSize) {
          MergeFrameSize(other.FrameSize);
        }
        if (other.frames_.Count != 0) {
          result.frames_.Add(other.frames_);
        }
        if (other.HasRate) {
          Rate = other.Rate;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_spinnerConfigureFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _spinnerConfigureFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasFrameSize) {
                subBuilder.MergeFrom(FrameSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FrameSize = subBuilder.BuildPartial();
              break;
            }
            case 18: {
              input.ReadBytesArray(tag, field_name, result.frames_);
              break;
            }
            case 29: {
              result.hasRate = input.ReadFloat(ref result.rate_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasFrameSize {
        get { return result.hasFrameSize; }
      }
      public global::elnoVex.utils.Size FrameSize {
        get { return result.FrameSize; }
        set { SetFrameSize(value); }
      }
      public Builder SetFrameSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFrameSize = true;
        result.frameSize_ = value;
        return this;
      }
      public Builder SetFrameSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFrameSize = true;
        result.frameSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFrameSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFrameSize &&
            result.frameSize_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.frameSize_ = global::elnoVex.utils.Size.CreateBuilder(result.frameSize_).MergeFrom(value).BuildPartial();
        } else {
          result.frameSize_ = value;
        }
        result.hasFrameSize = true;
        return this;
      }
      public Builder ClearFrameSize() {
        PrepareBuilder();
        result.hasFrameSize = false;
        result.frameSize_ = null;
        return this;
      }

      public pbc::IPopsicleList<pb::ByteString> FramesList {
        get { return PrepareBuilder().frames_; }
      }
      public int FramesCount {
        get { return result.FramesCount; }
      }
      public pb::ByteString GetFrames(int index) {
        return result.GetFrames(index);
      }
      public Builder SetFrames(int index, pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.frames_[index] = value;
        return this;
      }
      public Builder AddFrames(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.frames_.Add(value);
        return this;
      }
      public Builder AddRangeFrames(scg::IEnumerable<pb::ByteString> values) {
        PrepareBuilder();
        result.frames_.Add(values);
        return this;
      }
      public Builder ClearFrames() {
        PrepareBuilder();
        result.frames_.Clear();
        return this;
      }

      public bool HasRate {
        get { return result.hasRate; }
      }
      public float Rate {
        get { return result.Rate; }
        set { SetRate(value); }
      }
      public Builder SetRate(float value) {
        PrepareBuilder();
        result.hasRate = true;
        result.rate_ = value;
        return this;
      }
      public Builder ClearRate() {
        PrepareBuilder();
        result.hasRate = false;
        result.rate_ = 0F;
        return this;
      }

    }
    static SpinnerConfigure() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SpinnerShow : pb::GeneratedMessage<SpinnerShow, SpinnerShow.Builder> {
    private static readonly SpinnerShow defaultInstance = new SpinnerShow().MakeReadOnly();
    private static readonly string[] _spinnerShowFieldNames = new string[] { "show", "streamHandle" };
    private static readonly uint[] _spinnerShowFieldTags = new uint[] { 16, 8 };
    private SpinnerShow() { }
    public static SpinnerShow DefaultInstance {
      get { return defaultInstance; }
    }

    public override SpinnerShow DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override SpinnerShow ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SpinnerShow__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<SpinnerShow, SpinnerShow.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SpinnerShow__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int ShowFieldNumber = 2;
    private bool hasShow;
    private bool show_ = false;
    public bool HasShow {
      get { return hasShow; }
    }
    public bool Show {
      get { return show_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        if (!hasShow) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _spinnerShowFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[1], StreamHandle);
      }
      if (hasShow) {
        output.WriteBool(2, field_names[0], Show);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        if (hasShow) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, Show);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static SpinnerShow ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SpinnerShow ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SpinnerShow ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private SpinnerShow MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SpinnerShow prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<SpinnerShow, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SpinnerShow cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private SpinnerShow result;

      private SpinnerShow PrepareBuilder() {
        if (resultIsReadOnly) {
          SpinnerShow original = result;
          result = new SpinnerShow();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override SpinnerShow MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.SpinnerShow.Descriptor; }
      }

      public override SpinnerShow DefaultInstanceForType {
        get { return global::elnoVex.utils.SpinnerShow.DefaultInstance; }
      }

      public override SpinnerShow BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is SpinnerShow) {
          return MergeFrom((SpinnerShow) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SpinnerShow other) {
        if (other == global::elnoVex.utils.SpinnerShow.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.HasShow) {
          Show = other.Show;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_spinnerShowFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _spinnerShowFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 16: {
              result.hasShow = input.ReadBool(ref result.show_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public bool HasShow {
        get { return result.hasShow; }
      }
      public bool Show {
        get { return result.Show; }
        set { SetShow(value); }
      }
      public Builder SetShow(bool value) {
        PrepareBuilder();
        result.hasShow = true;
        result.show_ = value;
        return this;
      }
      public Builder ClearShow() {
        PrepareBuilder();
        result.hasShow = false;
        result.show_ = false;
        return this;
      }

    }
    static SpinnerShow() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class PtzNotification : pb::GeneratedMessage<PtzNotification, PtzNotification.Builder> {
    private static readonly PtzNotification defaultInstance = new PtzNotification().MakeReadOnly();
    private static readonly string[] _ptzNotificationFieldNames = new string[] { "eventTimeInMSec", "inMotion", "streamHandle" };
    private static readonly uint[] _ptzNotificationFieldTags = new uint[] { 24, 16, 8 };
    private PtzNotification() { }
    public static PtzNotification DefaultInstance {
      get { return defaultInstance; }
    }

    public override PtzNotification DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override PtzNotification ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_PtzNotification__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<PtzNotification, PtzNotification.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_PtzNotification__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int InMotionFieldNumber = 2;
    private bool hasInMotion;
    private bool inMotion_ = false;
    public bool HasInMotion {
      get { return hasInMotion; }
    }
    public bool InMotion {
      get { return inMotion_; }
    }

    public const int EventTimeInMSecFieldNumber = 3;
    private bool hasEventTimeInMSec;
    private long eventTimeInMSec_ = 0L;
    public bool HasEventTimeInMSec {
      get { return hasEventTimeInMSec; }
    }
    public long EventTimeInMSec {
      get { return eventTimeInMSec_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        if (!hasInMotion) return false;
        if (!hasEventTimeInMSec) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _ptzNotificationFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[2], StreamHandle);
      }
      if (hasInMotion) {
        output.WriteBool(2, field_names[1], InMotion);
      }
      if (hasEventTimeInMSec) {
        output.WriteInt64(3, field_names[0], EventTimeInMSec);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        if (hasInMotion) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, InMotion);
        }
        if (hasEventTimeInMSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, EventTimeInMSec);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static PtzNotification ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PtzNotification ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PtzNotification ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PtzNotification ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PtzNotification ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PtzNotification ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PtzNotification ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PtzNotification ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PtzNotification ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private PtzNotification MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PtzNotification prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<PtzNotification, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PtzNotification cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private PtzNotification result;

      private PtzNotification PrepareBuilder() {
        if (resultIsReadOnly) {
          PtzNotification original = result;
          result = new PtzNotification();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override PtzNotification MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.PtzNotification.Descriptor; }
      }

      public override PtzNotification DefaultInstanceForType {
        get { return global::elnoVex.utils.PtzNotification.DefaultInstance; }
      }

      public override PtzNotification BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is PtzNotification) {
          return MergeFrom((PtzNotification) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(PtzNotification other) {
        if (other == global::elnoVex.utils.PtzNotification.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.HasInMotion) {
          InMotion = other.InMotion;
        }
        if (other.HasEventTimeInMSec) {
          EventTimeInMSec = other.EventTimeInMSec;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_ptzNotificationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _ptzNotificationFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 16: {
              result.hasInMotion = input.ReadBool(ref result.inMotion_);
              break;
            }
            case 24: {
              result.hasEventTimeInMSec = input.ReadInt64(ref result.eventTimeInMSec_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public bool HasInMotion {
        get { return result.hasInMotion; }
      }
      public bool InMotion {
        get { return result.InMotion; }
        set { SetInMotion(value); }
      }
      public Builder SetInMotion(bool value) {
        PrepareBuilder();
        result.hasInMotion = true;
        result.inMotion_ = value;
        return this;
      }
      public Builder ClearInMotion() {
        PrepareBuilder();
        result.hasInMotion = false;
        result.inMotion_ = false;
        return this;
      }

      public bool HasEventTimeInMSec {
        get { return result.hasEventTimeInMSec; }
      }
      public long EventTimeInMSec {
        get { return result.EventTimeInMSec; }
        set { SetEventTimeInMSec(value); }
      }
      public Builder SetEventTimeInMSec(long value) {
        PrepareBuilder();
        result.hasEventTimeInMSec = true;
        result.eventTimeInMSec_ = value;
        return this;
      }
      public Builder ClearEventTimeInMSec() {
        PrepareBuilder();
        result.hasEventTimeInMSec = false;
        result.eventTimeInMSec_ = 0L;
        return this;
      }

    }
    static PtzNotification() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LineCounterConfig : pb::GeneratedMessage<LineCounterConfig, LineCounterConfig.Builder> {
    private static readonly LineCounterConfig defaultInstance = new LineCounterConfig().MakeReadOnly();
    private static readonly string[] _lineCounterConfigFieldNames = new string[] { "lineColor", "typeName" };
    private static readonly uint[] _lineCounterConfigFieldTags = new uint[] { 16, 10 };
    private LineCounterConfig() { }
    public static LineCounterConfig DefaultInstance {
      get { return defaultInstance; }
    }

    public override LineCounterConfig DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LineCounterConfig ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterConfig__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LineCounterConfig, LineCounterConfig.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterConfig__FieldAccessorTable; }
    }

    public const int TypeNameFieldNumber = 1;
    private bool hasTypeName;
    private string typeName_ = "";
    public bool HasTypeName {
      get { return hasTypeName; }
    }
    public string TypeName {
      get { return typeName_; }
    }

    public const int LineColorFieldNumber = 2;
    private bool hasLineColor;
    private uint lineColor_ = 0;
    public bool HasLineColor {
      get { return hasLineColor; }
    }
    [global::System.CLSCompliant(false)]
    public uint LineColor {
      get { return lineColor_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasTypeName) return false;
        if (!hasLineColor) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _lineCounterConfigFieldNames;
      if (hasTypeName) {
        output.WriteString(1, field_names[1], TypeName);
      }
      if (hasLineColor) {
        output.WriteUInt32(2, field_names[0], LineColor);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasTypeName) {
          size += pb::CodedOutputStream.ComputeStringSize(1, TypeName);
        }
        if (hasLineColor) {
          size += pb::CodedOutputStream.ComputeUInt32Size(2, LineColor);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LineCounterConfig ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterConfig ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterConfig ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LineCounterConfig MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LineCounterConfig prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LineCounterConfig, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LineCounterConfig cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LineCounterConfig result;

      private LineCounterConfig PrepareBuilder() {
        if (resultIsReadOnly) {
          LineCounterConfig original = result;
          result = new LineCounterConfig();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LineCounterConfig MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LineCounterConfig.Descriptor; }
      }

      public override LineCounterConfig DefaultInstanceForType {
        get { return global::elnoVex.utils.LineCounterConfig.DefaultInstance; }
      }

      public override LineCounterConfig BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LineCounterConfig) {
          return MergeFrom((LineCounterConfig) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LineCounterConfig other) {
        if (other == global::elnoVex.utils.LineCounterConfig.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTypeName) {
          TypeName = other.TypeName;
        }
        if (other.HasLineColor) {
          LineColor = other.LineColor;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_lineCounterConfigFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _lineCounterConfigFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasTypeName = input.ReadString(ref result.typeName_);
              break;
            }
            case 16: {
              result.hasLineColor = input.ReadUInt32(ref result.lineColor_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasTypeName {
        get { return result.hasTypeName; }
      }
      public string TypeName {
        get { return result.TypeName; }
        set { SetTypeName(value); }
      }
      public Builder SetTypeName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTypeName = true;
        result.typeName_ = value;
        return this;
      }
      public Builder ClearTypeName() {
        PrepareBuilder();
        result.hasTypeName = false;
        result.typeName_ = "";
        return this;
      }

      public bool HasLineColor {
        get { return result.hasLineColor; }
      }
      [global::System.CLSCompliant(false)]
      public uint LineColor {
        get { return result.LineColor; }
        set { SetLineColor(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetLineColor(uint value) {
        PrepareBuilder();
        result.hasLineColor = true;
        result.lineColor_ = value;
        return this;
      }
      public Builder ClearLineColor() {
        PrepareBuilder();
        result.hasLineColor = false;
        result.lineColor_ = 0;
        return this;
      }

    }
    static LineCounterConfig() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ConfigureLineCounters : pb::GeneratedMessage<ConfigureLineCounters, ConfigureLineCounters.Builder> {
    private static readonly ConfigureLineCounters defaultInstance = new ConfigureLineCounters().MakeReadOnly();
    private static readonly string[] _configureLineCountersFieldNames = new string[] { "lineCounterConfig", "streamHandle" };
    private static readonly uint[] _configureLineCountersFieldTags = new uint[] { 18, 8 };
    private ConfigureLineCounters() { }
    public static ConfigureLineCounters DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfigureLineCounters DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ConfigureLineCounters ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureLineCounters__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ConfigureLineCounters, ConfigureLineCounters.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureLineCounters__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int LineCounterConfigFieldNumber = 2;
    private pbc::PopsicleList<global::elnoVex.utils.LineCounterConfig> lineCounterConfig_ = new pbc::PopsicleList<global::elnoVex.utils.LineCounterConfig>();
    public scg::IList<global::elnoVex.utils.LineCounterConfig> LineCounterConfigList {
      get { return pbc::Lists.AsReadOnly(lineCounterConfig_); }
    }
    public int LineCounterConfigCount {
      get { return lineCounterConfig_.Count; }
    }
    public global::elnoVex.utils.LineCounterConfig GetLineCounterConfig(int index) {
      return lineCounterConfig_[index];
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        foreach (global::elnoVex.utils.LineCounterConfig element in LineCounterConfigList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configureLineCountersFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[1], StreamHandle);
      }
      if (lineCounterConfig_.Count > 0) {
        output.WriteMessageArray(2, field_names[0], lineCounterConfig_);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        foreach (global::elnoVex.utils.LineCounterConfig element in LineCounterConfigList) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ConfigureLineCounters ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureLineCounters ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLineCounters ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ConfigureLineCounters MakeReadOnly() {
      lineCounterConfig_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfigureLineCounters prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ConfigureLineCounters, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ConfigureLineCounters cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ConfigureLineCounters result;

      private ConfigureLineCounters PrepareBuilder() {
        if (resultIsReadOnly) {
          ConfigureLineCounters original = result;
          result = new ConfigureLineCounters();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ConfigureLineCounters MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.ConfigureLineCounters.Descriptor; }
      }

      public override ConfigureLineCounters DefaultInstanceForType {
        get { return global::elnoVex.utils.ConfigureLineCounters.DefaultInstance; }
      }

      public override ConfigureLineCounters BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ConfigureLineCounters) {
          return MergeFrom((ConfigureLineCounters) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ConfigureLineCounters other) {
        if (other == global::elnoVex.utils.ConfigureLineCounters.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.lineCounterConfig_.Count != 0) {
          result.lineCounterConfig_.Add(other.lineCounterConfig_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configureLineCountersFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configureLineCountersFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 18: {
              input.ReadMessageArray(tag, field_name, result.lineCounterConfig_, global::elnoVex.utils.LineCounterConfig.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public pbc::IPopsicleList<global::elnoVex.utils.LineCounterConfig> LineCounterConfigList {
        get { return PrepareBuilder().lineCounterConfig_; }
      }
      public int LineCounterConfigCount {
        get { return result.LineCounterConfigCount; }
      }
      public global::elnoVex.utils.LineCounterConfig GetLineCounterConfig(int index) {
        return result.GetLineCounterConfig(index);
      }
      public Builder SetLineCounterConfig(int index, global::elnoVex.utils.LineCounterConfig value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.lineCounterConfig_[index] = value;
        return this;
      }
      public Builder AddLineCounterConfig(global::elnoVex.utils.LineCounterConfig value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.lineCounterConfig_.Add(value);
        return this;
      }
      public Builder AddRangeLineCounterConfig(scg::IEnumerable<global::elnoVex.utils.LineCounterConfig> values) {
        PrepareBuilder();
        result.lineCounterConfig_.Add(values);
        return this;
      }
      public Builder ClearLineCounterConfig() {
        PrepareBuilder();
        result.lineCounterConfig_.Clear();
        return this;
      }

    }
    static ConfigureLineCounters() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LineCounterStartValues : pb::GeneratedMessage<LineCounterStartValues, LineCounterStartValues.Builder> {
    private static readonly LineCounterStartValues defaultInstance = new LineCounterStartValues().MakeReadOnly();
    private static readonly string[] _lineCounterStartValuesFieldNames = new string[] { "startTimeMetadata", "streamHandle" };
    private static readonly uint[] _lineCounterStartValuesFieldTags = new uint[] { 18, 8 };
    private LineCounterStartValues() { }
    public static LineCounterStartValues DefaultInstance {
      get { return defaultInstance; }
    }

    public override LineCounterStartValues DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LineCounterStartValues ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterStartValues__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LineCounterStartValues, LineCounterStartValues.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterStartValues__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int StartTimeMetadataFieldNumber = 2;
    private bool hasStartTimeMetadata;
    private string startTimeMetadata_ = "";
    public bool HasStartTimeMetadata {
      get { return hasStartTimeMetadata; }
    }
    public string StartTimeMetadata {
      get { return startTimeMetadata_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        if (!hasStartTimeMetadata) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _lineCounterStartValuesFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[1], StreamHandle);
      }
      if (hasStartTimeMetadata) {
        output.WriteString(2, field_names[0], StartTimeMetadata);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        if (hasStartTimeMetadata) {
          size += pb::CodedOutputStream.ComputeStringSize(2, StartTimeMetadata);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LineCounterStartValues ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterStartValues ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterStartValues ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LineCounterStartValues MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LineCounterStartValues prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LineCounterStartValues, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LineCounterStartValues cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LineCounterStartValues result;

      private LineCounterStartValues PrepareBuilder() {
        if (resultIsReadOnly) {
          LineCounterStartValues original = result;
          result = new LineCounterStartValues();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LineCounterStartValues MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LineCounterStartValues.Descriptor; }
      }

      public override LineCounterStartValues DefaultInstanceForType {
        get { return global::elnoVex.utils.LineCounterStartValues.DefaultInstance; }
      }

      public override LineCounterStartValues BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LineCounterStartValues) {
          return MergeFrom((LineCounterStartValues) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LineCounterStartValues other) {
        if (other == global::elnoVex.utils.LineCounterStartValues.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.HasStartTimeMetadata) {
          StartTimeMetadata = other.StartTimeMetadata;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_lineCounterStartValuesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _lineCounterStartValuesFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 18: {
              result.hasStartTimeMetadata = input.ReadString(ref result.startTimeMetadata_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public bool HasStartTimeMetadata {
        get { return result.hasStartTimeMetadata; }
      }
      public string StartTimeMetadata {
        get { return result.StartTimeMetadata; }
        set { SetStartTimeMetadata(value); }
      }
      public Builder SetStartTimeMetadata(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasStartTimeMetadata = true;
        result.startTimeMetadata_ = value;
        return this;
      }
      public Builder ClearStartTimeMetadata() {
        PrepareBuilder();
        result.hasStartTimeMetadata = false;
        result.startTimeMetadata_ = "";
        return this;
      }

    }
    static LineCounterStartValues() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LineCounterSelection : pb::GeneratedMessage<LineCounterSelection, LineCounterSelection.Builder> {
    private static readonly LineCounterSelection defaultInstance = new LineCounterSelection().MakeReadOnly();
    private static readonly string[] _lineCounterSelectionFieldNames = new string[] { "GUID", "isSelected", "streamHandle" };
    private static readonly uint[] _lineCounterSelectionFieldTags = new uint[] { 18, 24, 8 };
    private LineCounterSelection() { }
    public static LineCounterSelection DefaultInstance {
      get { return defaultInstance; }
    }

    public override LineCounterSelection DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LineCounterSelection ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterSelection__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LineCounterSelection, LineCounterSelection.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounterSelection__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int GUIDFieldNumber = 2;
    private bool hasGUID;
    private string gUID_ = "";
    public bool HasGUID {
      get { return hasGUID; }
    }
    public string GUID {
      get { return gUID_; }
    }

    public const int IsSelectedFieldNumber = 3;
    private bool hasIsSelected;
    private bool isSelected_ = false;
    public bool HasIsSelected {
      get { return hasIsSelected; }
    }
    public bool IsSelected {
      get { return isSelected_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        if (!hasGUID) return false;
        if (!hasIsSelected) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _lineCounterSelectionFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[2], StreamHandle);
      }
      if (hasGUID) {
        output.WriteString(2, field_names[0], GUID);
      }
      if (hasIsSelected) {
        output.WriteBool(3, field_names[1], IsSelected);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        if (hasGUID) {
          size += pb::CodedOutputStream.ComputeStringSize(2, GUID);
        }
        if (hasIsSelected) {
          size += pb::CodedOutputStream.ComputeBoolSize(3, IsSelected);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LineCounterSelection ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounterSelection ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounterSelection ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LineCounterSelection MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LineCounterSelection prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LineCounterSelection, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LineCounterSelection cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LineCounterSelection result;

      private LineCounterSelection PrepareBuilder() {
        if (resultIsReadOnly) {
          LineCounterSelection original = result;
          result = new LineCounterSelection();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LineCounterSelection MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LineCounterSelection.Descriptor; }
      }

      public override LineCounterSelection DefaultInstanceForType {
        get { return global::elnoVex.utils.LineCounterSelection.DefaultInstance; }
      }

      public override LineCounterSelection BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LineCounterSelection) {
          return MergeFrom((LineCounterSelection) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LineCounterSelection other) {
        if (other == global::elnoVex.utils.LineCounterSelection.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.HasGUID) {
          GUID = other.GUID;
        }
        if (other.HasIsSelected) {
          IsSelected = other.IsSelected;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_lineCounterSelectionFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _lineCounterSelectionFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 18: {
              result.hasGUID = input.ReadString(ref result.gUID_);
              break;
            }
            case 24: {
              result.hasIsSelected = input.ReadBool(ref result.isSelected_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public bool HasGUID {
        get { return result.hasGUID; }
      }
      public string GUID {
        get { return result.GUID; }
        set { SetGUID(value); }
      }
      public Builder SetGUID(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGUID = true;
        result.gUID_ = value;
        return this;
      }
      public Builder ClearGUID() {
        PrepareBuilder();
        result.hasGUID = false;
        result.gUID_ = "";
        return this;
      }

      public bool HasIsSelected {
        get { return result.hasIsSelected; }
      }
      public bool IsSelected {
        get { return result.IsSelected; }
        set { SetIsSelected(value); }
      }
      public Builder SetIsSelected(bool value) {
        PrepareBuilder();
        result.hasIsSelected = true;
        result.isSelected_ = value;
        return this;
      }
      public Builder ClearIsSelected() {
        PrepareBuilder();
        result.hasIsSelected = false;
        result.isSelected_ = false;
        return this;
      }

    }
    static LineCounterSelection() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoAdd : pb::GeneratedMessage<VideoAdd, VideoAdd.Builder> {
    private static readonly VideoAdd defaultInstance = new VideoAdd().MakeReadOnly();
    private static readonly string[] _videoAddFieldNames = new string[] { "allowBuffering", "anchor", "enableGpuDecode", "enableLiveTimestamp", "encryptedAuth", "forceTcp", "handle", "initiate", "metadataurl", "position", "pullRateMs", "rotation", "secondaryurl", "size", "speed", "stretchToFit", "sumode", "url", "xmlPipeline" };
    private static readonly uint[] _videoAddFieldTags = new uint[] { 136, 32, 120, 144, 106, 96, 64, 40, 154, 18, 113, 56, 82, 26, 49, 128, 88, 10, 74 };
    private VideoAdd() { }
    public static VideoAdd DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoAdd DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoAdd ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoAdd__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoAdd, VideoAdd.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoAdd__FieldAccessorTable; }
    }

    public const int UrlFieldNumber = 1;
    private bool hasUrl;
    private string url_ = "";
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }

    public const int PositionFieldNumber = 2;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 3;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int AnchorFieldNumber = 4;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public const int InitiateFieldNumber = 5;
    private bool hasInitiate;
    private long initiate_ = 0L;
    public bool HasInitiate {
      get { return hasInitiate; }
    }
    public long Initiate {
      get { return initiate_; }
    }

    public const int SpeedFieldNumber = 6;
    private bool hasSpeed;
    private double speed_ = 0D;
    public bool HasSpeed {
      get { return hasSpeed; }
    }
    public double Speed {
      get { return speed_; }
    }

    public const int RotationFieldNumber = 7;
    private bool hasRotation;
    private int rotation_ = 0;
    public bool HasRotation {
      get { return hasRotation; }
    }
    public int Rotation {
      get { return rotation_; }
    }

    public const int HandleFieldNumber = 8;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int XmlPipelineFieldNumber = 9;
    private bool hasXmlPipeline;
    private string xmlPipeline_ = "";
    public bool HasXmlPipeline {
      get { return hasXmlPipeline; }
    }
    public string XmlPipeline {
      get { return xmlPipeline_; }
    }

    public const int SecondaryurlFieldNumber = 10;
    private bool hasSecondaryurl;
    private string secondaryurl_ = "";
    public bool HasSecondaryurl {
      get { return hasSecondaryurl; }
    }
    public string Secondaryurl {
      get { return secondaryurl_; }
    }

    public const int SumodeFieldNumber = 11;
    private bool hasSumode;
    private global::elnoVex.utils.StartUpMode sumode_ = global::elnoVex.utils.StartUpMode.PRIMARY_FULL_FRAME;
    public bool HasSumode {
      get { return hasSumode; }
    }
    public global::elnoVex.utils.StartUpMode Sumode {
      get { return sumode_; }
    }

    public const int ForceTcpFieldNumber = 12;
    private bool hasForceTcp;
    private bool forceTcp_ = false;
    public bool HasForceTcp {
      get { return hasForceTcp; }
    }
    public bool ForceTcp {
      get { return forceTcp_; }
    }

    public const int EncryptedAuthFieldNumber = 13;
    private bool hasEncryptedAuth;
    private pb::ByteString encryptedAuth_ = pb::ByteString.Empty;
    public bool HasEncryptedAuth {
      get { return hasEncryptedAuth; }
    }
    public pb::ByteString EncryptedAuth {
      get { return encryptedAuth_; }
    }

    public const int PullRateMsFieldNumber = 14;
    private bool hasPullRateMs;
    private double pullRateMs_ = 0D;
    public bool HasPullRateMs {
      get { return hasPullRateMs; }
    }
    public double PullRateMs {
      get { return pullRateMs_; }
    }

    public const int EnableGpuDecodeFieldNumber = 15;
    private bool hasEnableGpuDecode;
    private bool enableGpuDecode_ = false;
    public bool HasEnableGpuDecode {
      get { return hasEnableGpuDecode; }
    }
    public bool EnableGpuDecode {
      get { return enableGpuDecode_; }
    }

    public const int StretchToFitFieldNumber = 16;
    private bool hasStretchToFit;
    private bool stretchToFit_ = false;
    public bool HasStretchToFit {
      get { return hasStretchToFit; }
    }
    public bool StretchToFit {
      get { return stretchToFit_; }
    }

    public const int AllowBufferingFieldNumber = 17;
    private bool hasAllowBuffering;
    private bool allowBuffering_ = false;
    public bool HasAllowBuffering {
      get { return hasAllowBuffering; }
    }
    public bool AllowBuffering {
      get { return allowBuffering_; }
    }

    public const int EnableLiveTimestampFieldNumber = 18;
    private bool hasEnableLiveTimestamp;
    private bool enableLiveTimestamp_ = false;
    public bool HasEnableLiveTimestamp {
      get { return hasEnableLiveTimestamp; }
    }
    public bool EnableLiveTimestamp {
      get { return enableLiveTimestamp_; }
    }

    public const int MetadataurlFieldNumber = 19;
    private bool hasMetadataurl;
    private string metadataurl_ = "";
    public bool HasMetadataurl {
      get { return hasMetadataurl; }
    }
    public string Metadataurl {
      get { return metadataurl_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasUrl) return false;
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (!hasHandle) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoAddFieldNames;
      if (hasUrl) {
        output.WriteString(1, field_names[17], Url);
      }
      if (hasPosition) {
        output.WriteMessage(2, field_names[9], Position);
      }
      if (hasSize) {
        output.WriteMessage(3, field_names[13], Size);
      }
      if (hasAnchor) {
        output.WriteInt64(4, field_names[1], Anchor);
      }
      if (hasInitiate) {
        output.WriteInt64(5, field_names[7], Initiate);
      }
      if (hasSpeed) {
        output.WriteDouble(6, field_names[14], Speed);
      }
      if (hasRotation) {
        output.WriteInt32(7, field_names[11], Rotation);
      }
      if (hasHandle) {
        output.WriteUInt32(8, field_names[6], Handle);
      }
      if (hasXmlPipeline) {
        output.WriteString(9, field_names[18], XmlPipeline);
      }
      if (hasSecondaryurl) {
        output.WriteString(10, field_names[12], Secondaryurl);
      }
      if (hasSumode) {
        output.WriteEnum(11, field_names[16], (int) Sumode, Sumode);
      }
      if (hasForceTcp) {
        output.WriteBool(12, field_names[5], ForceTcp);
      }
      if (hasEncryptedAuth) {
        output.WriteBytes(13, field_names[4], EncryptedAuth);
      }
      if (hasPullRateMs) {
        output.WriteDouble(14, field_names[10], PullRateMs);
      }
      if (hasEnableGpuDecode) {
        output.WriteBool(15, field_names[2], EnableGpuDecode);
      }
      if (hasStretchToFit) {
        output.WriteBool(16, field_names[15], StretchToFit);
      }
      if (hasAllowBuffering) {
        output.WriteBool(17, field_names[0], AllowBuffering);
      }
      if (hasEnableLiveTimestamp) {
        output.WriteBool(18, field_names[3], EnableLiveTimestamp);
      }
      if (hasMetadataurl) {
        output.WriteString(19, field_names[8], Metadataurl);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Url);
        }
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Size);
        }
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(4, Anchor);
        }
        if (hasInitiate) {
          size += pb::CodedOutputStream.ComputeInt64Size(5, Initiate);
        }
        if (hasSpeed) {
          size += pb::CodedOutputStream.ComputeDoubleSize(6, Speed);
        }
        if (hasRotation) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, Rotation);
        }
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(8, Handle);
        }
        if (hasXmlPipeline) {
          size += pb::CodedOutputStream.ComputeStringSize(9, XmlPipeline);
        }
        if (hasSecondaryurl) {
          size += pb::CodedOutputStream.ComputeStringSize(10, Secondaryurl);
        }
        if (hasSumode) {
          size += pb::CodedOutputStream.ComputeEnumSize(11, (int) Sumode);
        }
        if (hasForceTcp) {
          size += pb::CodedOutputStream.ComputeBoolSize(12, ForceTcp);
        }
        if (hasEncryptedAuth) {
          size += pb::CodedOutputStream.ComputeBytesSize(13, EncryptedAuth);
        }
        if (hasPullRateMs) {
          size += pb::CodedOutputStream.ComputeDoubleSize(14, PullRateMs);
        }
        if (hasEnableGpuDecode) {
          size += pb::CodedOutputStream.ComputeBoolSize(15, EnableGpuDecode);
        }
        if (hasStretchToFit) {
          size += pb::CodedOutputStream.ComputeBoolSize(16, StretchToFit);
        }
        if (hasAllowBuffering) {
          size += pb::CodedOutputStream.ComputeBoolSize(17, AllowBuffering);
        }
        if (hasEnableLiveTimestamp) {
          size += pb::CodedOutputStream.ComputeBoolSize(18, EnableLiveTimestamp);
        }
        if (hasMetadataurl) {
          size += pb::CodedOutputStream.ComputeStringSize(19, Metadataurl);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoAdd ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoAdd ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoAdd ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoAdd ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoAdd ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoAdd ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoAdd ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoAdd ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoAdd ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoAdd MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoAdd prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoAdd, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoAdd cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoAdd result;

      private VideoAdd PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoAdd original = result;
          result = new VideoAdd();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoAdd MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoAdd.Descriptor; }
      }

      public override VideoAdd DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoAdd.DefaultInstance; }
      }

      public override VideoAdd BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoAdd) {
          return MergeFrom((VideoAdd) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoAdd other) {
        if (other == global::elnoVex.utils.VideoAdd.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        if (other.HasInitiate) {
          Initiate = other.Initiate;
        }
        if (other.HasSpeed) {
          Speed = other.Speed;
        }
        if (other.HasRotation) {
          Rotation = other.Rotation;
        }
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasXmlPipeline) {
          XmlPipeline = other.XmlPipeline;
        }
        if (other.HasSecondaryurl) {
          Secondaryurl = other.Secondaryurl;
        }
        if (other.HasSumode) {
          Sumode = other.Sumode;
        }
        if (other.HasForceTcp) {
          ForceTcp = other.ForceTcp;
        }
        if (other.HasEncryptedAuth) {
          EncryptedAuth = other.EncryptedAuth;
        }
        if (other.HasPullRateMs) {
          PullRateMs = other.PullRateMs;
        }
        if (other.HasEnableGpuDecode) {
          EnableGpuDecode = other.EnableGpuDecode;
        }
        if (other.HasStretchToFit) {
          StretchToFit = other.StretchToFit;
        }
        if (other.HasAllowBuffering) {
          AllowBuffering = other.AllowBuffering;
        }
        if (other.HasEnableLiveTimestamp) {
          EnableLiveTimestamp = other.EnableLiveTimestamp;
        }
        if (other.HasMetadataurl) {
          Metadataurl = other.Metadataurl;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoAddFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoAddFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasUrl = input.ReadString(ref result.url_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
            case 32: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
            case 40: {
              result.hasInitiate = input.ReadInt64(ref result.initiate_);
              break;
            }
            case 49: {
              result.hasSpeed = input.ReadDouble(ref result.speed_);
              break;
            }
            case 56: {
              result.hasRotation = input.ReadInt32(ref result.rotation_);
              break;
            }
            case 64: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 74: {
              result.hasXmlPipeline = input.ReadString(ref result.xmlPipeline_);
              break;
            }
            case 82: {
              result.hasSecondaryurl = input.ReadString(ref result.secondaryurl_);
              break;
            }
            case 88: {
              object unknown;
              if(input.ReadEnum(ref result.sumode_, out unknown)) {
                result.hasSumode = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(11, (ulong)(int)unknown);
              }
              break;
            }
            case 96: {
              result.hasForceTcp = input.ReadBool(ref result.forceTcp_);
              break;
            }
            case 106: {
              result.hasEncryptedAuth = input.ReadBytes(ref result.encryptedAuth_);
              break;
            }
            case 113: {
              result.hasPullRateMs = input.ReadDouble(ref result.pullRateMs_);
              break;
            }
            case 120: {
              result.hasEnableGpuDecode = input.ReadBool(ref result.enableGpuDecode_);
              break;
            }
            case 128: {
              result.hasStretchToFit = input.ReadBool(ref result.stretchToFit_);
              break;
            }
            case 136: {
              result.hasAllowBuffering = input.ReadBool(ref result.allowBuffering_);
              break;
            }
            case 144: {
              result.hasEnableLiveTimestamp = input.ReadBool(ref result.enableLiveTimestamp_);
              break;
            }
            case 154: {
              result.hasMetadataurl = input.ReadString(ref result.metadataurl_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasUrl {
        get { return result.hasUrl; }
      }
      public string Url {
        get { return result.Url; }
        set { SetUrl(value); }
      }
      public Builder SetUrl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasUrl = true;
        result.url_ = value;
        return this;
      }
      public Builder ClearUrl() {
        PrepareBuilder();
        result.hasUrl = false;
        result.url_ = "";
        return this;
      }

      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

      public bool HasInitiate {
        get { return result.hasInitiate; }
      }
      public long Initiate {
        get { return result.Initiate; }
        set { SetInitiate(value); }
      }
      public Builder SetInitiate(long value) {
        PrepareBuilder();
        result.hasInitiate = true;
        result.initiate_ = value;
        return this;
      }
      public Builder ClearInitiate() {
        PrepareBuilder();
        result.hasInitiate = false;
        result.initiate_ = 0L;
        return this;
      }

      public bool HasSpeed {
        get { return result.hasSpeed; }
      }
      public double Speed {
        get { return result.Speed; }
        set { SetSpeed(value); }
      }
      public Builder SetSpeed(double value) {
        PrepareBuilder();
        result.hasSpeed = true;
        result.speed_ = value;
        return this;
      }
      public Builder ClearSpeed() {
        PrepareBuilder();
        result.hasSpeed = false;
        result.speed_ = 0D;
        return this;
      }

      public bool HasRotation {
        get { return result.hasRotation; }
      }
      public int Rotation {
        get { return result.Rotation; }
        set { SetRotation(value); }
      }
      public Builder SetRotation(int value) {
        PrepareBuilder();
        result.hasRotation = true;
        result.rotation_ = value;
        return this;
      }
      public Builder ClearRotation() {
        PrepareBuilder();
        result.hasRotation = false;
        result.rotation_ = 0;
        return this;
      }

      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasXmlPipeline {
        get { return result.hasXmlPipeline; }
      }
      public string XmlPipeline {
        get { return result.XmlPipeline; }
        set { SetXmlPipeline(value); }
      }
      public Builder SetXmlPipeline(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasXmlPipeline = true;
        result.xmlPipeline_ = value;
        return this;
      }
      public Builder ClearXmlPipeline() {
        PrepareBuilder();
        result.hasXmlPipeline = false;
        result.xmlPipeline_ = "";
        return this;
      }

      public bool HasSecondaryurl {
        get { return result.hasSecondaryurl; }
      }
      public string Secondaryurl {
        get { return result.Secondaryurl; }
        set { SetSecondaryurl(value); }
      }
      public Builder SetSecondaryurl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSecondaryurl = true;
        result.secondaryurl_ = value;
        return this;
      }
      public Builder ClearSecondaryurl() {
        PrepareBuilder();
        result.hasSecondaryurl = false;
        result.secondaryurl_ = "";
        return this;
      }

      public bool HasSumode {
        get { return result.hasSumode; }
      }
      public global::elnoVex.utils.StartUpMode Sumode {
        get { return result.Sumode; }
        set { SetSumode(value); }
      }
      public Builder SetSumode(global::elnoVex.utils.StartUpMode value) {
        PrepareBuilder();
        result.hasSumode = true;
        result.sumode_ = value;
        return this;
      }
      public Builder ClearSumode() {
        PrepareBuilder();
        result.hasSumode = false;
        result.sumode_ = global::elnoVex.utils.StartUpMode.PRIMARY_FULL_FRAME;
        return this;
      }

      public bool HasForceTcp {
        get { return result.hasForceTcp; }
      }
      public bool ForceTcp {
        get { return result.ForceTcp; }
        set { SetForceTcp(value); }
      }
      public Builder SetForceTcp(bool value) {
        PrepareBuilder();
        result.hasForceTcp = true;
        result.forceTcp_ = value;
        return this;
      }
      public Builder ClearForceTcp() {
        PrepareBuilder();
        result.hasForceTcp = false;
        result.forceTcp_ = false;
        return this;
      }

      public bool HasEncryptedAuth {
        get { return result.hasEncryptedAuth; }
      }
      public pb::ByteString EncryptedAuth {
        get { return result.EncryptedAuth; }
        set { SetEncryptedAuth(value); }
      }
      public Builder SetEncryptedAuth(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEncryptedAuth = true;
        result.encryptedAuth_ = value;
        return this;
      }
      public Builder ClearEncryptedAuth() {
        PrepareBuilder();
        result.hasEncryptedAuth = false;
        result.encryptedAuth_ = pb::ByteString.Empty;
        return this;
      }

      public bool HasPullRateMs {
        get { return result.hasPullRateMs; }
      }
      public double PullRateMs {
        get { return result.PullRateMs; }
        set { SetPullRateMs(value); }
      }
      public Builder SetPullRateMs(double value) {
        PrepareBuilder();
        result.hasPullRateMs = true;
        result.pullRateMs_ = value;
        return this;
      }
      public Builder ClearPullRateMs() {
        PrepareBuilder();
        result.hasPullRateMs = false;
        result.pullRateMs_ = 0D;
        return this;
      }

      public bool HasEnableGpuDecode {
        get { return result.hasEnableGpuDecode; }
      }
      public bool EnableGpuDecode {
        get { return result.EnableGpuDecode; }
        set { SetEnableGpuDecode(value); }
      }
      public Builder SetEnableGpuDecode(bool value) {
        PrepareBuilder();
        result.hasEnableGpuDecode = true;
        result.enableGpuDecode_ = value;
        return this;
      }
      public Builder ClearEnableGpuDecode() {
        PrepareBuilder();
        result.hasEnableGpuDecode = false;
        result.enableGpuDecode_ = false;
        return this;
      }

      public bool HasStretchToFit {
        get { return result.hasStretchToFit; }
      }
      public bool StretchToFit {
        get { return result.StretchToFit; }
        set { SetStretchToFit(value); }
      }
      public Builder SetStretchToFit(bool value) {
        PrepareBuilder();
        result.hasStretchToFit = true;
        result.stretchToFit_ = value;
        return this;
      }
      public Builder ClearStretchToFit() {
        PrepareBuilder();
        result.hasStretchToFit = false;
        result.stretchToFit_ = false;
        return this;
      }

      public bool HasAllowBuffering {
        get { return result.hasAllowBuffering; }
      }
      public bool AllowBuffering {
        get { return result.AllowBuffering; }
        set { SetAllowBuffering(value); }
      }
      public Builder SetAllowBuffering(bool value) {
        PrepareBuilder();
        result.hasAllowBuffering = true;
        result.allowBuffering_ = value;
        return this;
      }
      public Builder ClearAllowBuffering() {
        PrepareBuilder();
        result.hasAllowBuffering = false;
        result.allowBuffering_ = false;
        return this;
      }

      public bool HasEnableLiveTimestamp {
        get { return result.hasEnableLiveTimestamp; }
      }
      public bool EnableLiveTimestamp {
        get { return result.EnableLiveTimestamp; }
        set { SetEnableLiveTimestamp(value); }
      }
      public Builder SetEnableLiveTimestamp(bool value) {
        PrepareBuilder();
        result.hasEnableLiveTimestamp = true;
        result.enableLiveTimestamp_ = value;
        return this;
      }
      public Builder ClearEnableLiveTimestamp() {
        PrepareBuilder();
        result.hasEnableLiveTimestamp = false;
        result.enableLiveTimestamp_ = false;
        return this;
      }

      public bool HasMetadataurl {
        get { return result.hasMetadataurl; }
      }
      public string Metadataurl {
        get { return result.Metadataurl; }
        set { SetMetadataurl(value); }
      }
      public Builder SetMetadataurl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasMetadataurl = true;
        result.metadataurl_ = value;
        return this;
      }
      public Builder ClearMetadataurl() {
        PrepareBuilder();
        result.hasMetadataurl = false;
        result.metadataurl_ = "";
        return this;
      }

    }
    static VideoAdd() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoStop : pb::GeneratedMessage<VideoStop, VideoStop.Builder> {
    private static readonly VideoStop defaultInstance = new VideoStop().MakeReadOnly();
    private static readonly string[] _videoStopFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoStopFieldTags = new uint[] { 8 };
    private VideoStop() { }
    public static VideoStop DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoStop DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoStop ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStop__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoStop, VideoStop.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStop__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoStopFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoStop ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStop ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStop ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStop ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStop ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStop ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStop ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStop ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStop ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoStop MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoStop prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoStop, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoStop cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoStop result;

      private VideoStop PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoStop original = result;
          result = new VideoStop();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoStop MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoStop.Descriptor; }
      }

      public override VideoStop DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoStop.DefaultInstance; }
      }

      public override VideoStop BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoStop) {
          return MergeFrom((VideoStop) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoStop other) {
        if (other == global::elnoVex.utils.VideoStop.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoStopFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoStopFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoStop() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class EnableLiveTimestamp : pb::GeneratedMessage<EnableLiveTimestamp, EnableLiveTimestamp.Builder> {
    private static readonly EnableLiveTimestamp defaultInstance = new EnableLiveTimestamp().MakeReadOnly();
    private static readonly string[] _enableLiveTimestampFieldNames = new string[] { "enabled", "handle" };
    private static readonly uint[] _enableLiveTimestampFieldTags = new uint[] { 16, 8 };
    private EnableLiveTimestamp() { }
    public static EnableLiveTimestamp DefaultInstance {
      get { return defaultInstance; }
    }

    public override EnableLiveTimestamp DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override EnableLiveTimestamp ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_EnableLiveTimestamp__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<EnableLiveTimestamp, EnableLiveTimestamp.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_EnableLiveTimestamp__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int EnabledFieldNumber = 2;
    private bool hasEnabled;
    private bool enabled_ = false;
    public bool HasEnabled {
      get { return hasEnabled; }
    }
    public bool Enabled {
      get { return enabled_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasEnabled) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _enableLiveTimestampFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[1], Handle);
      }
      if (hasEnabled) {
        output.WriteBool(2, field_names[0], Enabled);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, Enabled);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static EnableLiveTimestamp ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static EnableLiveTimestamp ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private EnableLiveTimestamp MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(EnableLiveTimestamp prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<EnableLiveTimestamp, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(EnableLiveTimestamp cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private EnableLiveTimestamp result;

      private EnableLiveTimestamp PrepareBuilder() {
        if (resultIsReadOnly) {
          EnableLiveTimestamp original = result;
          result = new EnableLiveTimestamp();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override EnableLiveTimestamp MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.EnableLiveTimestamp.Descriptor; }
      }

      public override EnableLiveTimestamp DefaultInstanceForType {
        get { return global::elnoVex.utils.EnableLiveTimestamp.DefaultInstance; }
      }

      public override EnableLiveTimestamp BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is EnableLiveTimestamp) {
          return MergeFrom((EnableLiveTimestamp) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(EnableLiveTimestamp other) {
        if (other == global::elnoVex.utils.EnableLiveTimestamp.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasEnabled) {
          Enabled = other.Enabled;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_enableLiveTimestampFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _enableLiveTimestampFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasEnabled = input.ReadBool(ref result.enabled_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasEnabled {
        get { return result.hasEnabled; }
      }
      public bool Enabled {
        get { return result.Enabled; }
        set { SetEnabled(value); }
      }
      public Builder SetEnabled(bool value) {
        PrepareBuilder();
        result.hasEnabled = true;
        result.enabled_ = value;
        return this;
      }
      public Builder ClearEnabled() {
        PrepareBuilder();
        result.hasEnabled = false;
        result.enabled_ = false;
        return this;
      }

    }
    static EnableLiveTimestamp() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ConfigureAnalyticsOverlay : pb::GeneratedMessage<ConfigureAnalyticsOverlay, ConfigureAnalyticsOverlay.Builder> {
    private static readonly ConfigureAnalyticsOverlay defaultInstance = new ConfigureAnalyticsOverlay().MakeReadOnly();
    private static readonly string[] _configureAnalyticsOverlayFieldNames = new string[] { "drawingEnabled", "handle", "motionEnabled" };
    private static readonly uint[] _configureAnalyticsOverlayFieldTags = new uint[] { 24, 8, 16 };
    private ConfigureAnalyticsOverlay() { }
    public static ConfigureAnalyticsOverlay DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfigureAnalyticsOverlay DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ConfigureAnalyticsOverlay ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureAnalyticsOverlay__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ConfigureAnalyticsOverlay, ConfigureAnalyticsOverlay.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureAnalyticsOverlay__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int MotionEnabledFieldNumber = 2;
    private bool hasMotionEnabled;
    private bool motionEnabled_ = false;
    public bool HasMotionEnabled {
      get { return hasMotionEnabled; }
    }
    public bool MotionEnabled {
      get { return motionEnabled_; }
    }

    public const int DrawingEnabledFieldNumber = 3;
    private bool hasDrawingEnabled;
    private bool drawingEnabled_ = false;
    public bool HasDrawingEnabled {
      get { return hasDrawingEnabled; }
    }
    public bool DrawingEnabled {
      get { return drawingEnabled_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasMotionEnabled) return false;
        if (!hasDrawingEnabled) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configureAnalyticsOverlayFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[1], Handle);
      }
      if (hasMotionEnabled) {
        output.WriteBool(2, field_names[2], MotionEnabled);
      }
      if (hasDrawingEnabled) {
        output.WriteBool(3, field_names[0], DrawingEnabled);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasMotionEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, MotionEnabled);
        }
        if (hasDrawingEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(3, DrawingEnabled);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ConfigureAnalyticsOverlay ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureAnalyticsOverlay ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ConfigureAnalyticsOverlay MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfigureAnalyticsOverlay prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ConfigureAnalyticsOverlay, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ConfigureAnalyticsOverlay cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ConfigureAnalyticsOverlay result;

      private ConfigureAnalyticsOverlay PrepareBuilder() {
        if (resultIsReadOnly) {
          ConfigureAnalyticsOverlay original = result;
          result = new ConfigureAnalyticsOverlay();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ConfigureAnalyticsOverlay MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.ConfigureAnalyticsOverlay.Descriptor; }
      }

      public override ConfigureAnalyticsOverlay DefaultInstanceForType {
        get { return global::elnoVex.utils.ConfigureAnalyticsOverlay.DefaultInstance; }
      }

      public override ConfigureAnalyticsOverlay BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ConfigureAnalyticsOverlay) {
          return MergeFrom((ConfigureAnalyticsOverlay) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ConfigureAnalyticsOverlay other) {
        if (other == global::elnoVex.utils.ConfigureAnalyticsOverlay.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasMotionEnabled) {
          MotionEnabled = other.MotionEnabled;
        }
        if (other.HasDrawingEnabled) {
          DrawingEnabled = other.DrawingEnabled;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configureAnalyticsOverlayFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configureAnalyticsOverlayFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasMotionEnabled = input.ReadBool(ref result.motionEnabled_);
              break;
            }
            case 24: {
              result.hasDrawingEnabled = input.ReadBool(ref result.drawingEnabled_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasMotionEnabled {
        get { return result.hasMotionEnabled; }
      }
      public bool MotionEnabled {
        get { return result.MotionEnabled; }
        set { SetMotionEnabled(value); }
      }
      public Builder SetMotionEnabled(bool value) {
        PrepareBuilder();
        result.hasMotionEnabled = true;
        result.motionEnabled_ = value;
        return this;
      }
      public Builder ClearMotionEnabled() {
        PrepareBuilder();
        result.hasMotionEnabled = false;
        result.motionEnabled_ = false;
        return this;
      }

      public bool HasDrawingEnabled {
        get { return result.hasDrawingEnabled; }
      }
      public bool DrawingEnabled {
        get { return result.DrawingEnabled; }
        set { SetDrawingEnabled(value); }
      }
      public Builder SetDrawingEnabled(bool value) {
        PrepareBuilder();
        result.hasDrawingEnabled = true;
        result.drawingEnabled_ = value;
        return this;
      }
      public Builder ClearDrawingEnabled() {
        PrepareBuilder();
        result.hasDrawingEnabled = false;
        result.drawingEnabled_ = false;
        return this;
      }

    }
    static ConfigureAnalyticsOverlay() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ConfigureLatencyMeasurementMode : pb::GeneratedMessage<ConfigureLatencyMeasurementMode, ConfigureLatencyMeasurementMode.Builder> {
    private static readonly ConfigureLatencyMeasurementMode defaultInstance = new ConfigureLatencyMeasurementMode().MakeReadOnly();
    private static readonly string[] _configureLatencyMeasurementModeFieldNames = new string[] { "enabled", "handle" };
    private static readonly uint[] _configureLatencyMeasurementModeFieldTags = new uint[] { 16, 8 };
    private ConfigureLatencyMeasurementMode() { }
    public static ConfigureLatencyMeasurementMode DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfigureLatencyMeasurementMode DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ConfigureLatencyMeasurementMode ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ConfigureLatencyMeasurementMode, ConfigureLatencyMeasurementMode.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int EnabledFieldNumber = 2;
    private bool hasEnabled;
    private bool enabled_ = false;
    public bool HasEnabled {
      get { return hasEnabled; }
    }
    public bool Enabled {
      get { return enabled_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasEnabled) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configureLatencyMeasurementModeFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[1], Handle);
      }
      if (hasEnabled) {
        output.WriteBool(2, field_names[0], Enabled);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, Enabled);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ConfigureLatencyMeasurementMode ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigureLatencyMeasurementMode ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ConfigureLatencyMeasurementMode MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfigureLatencyMeasurementMode prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ConfigureLatencyMeasurementMode, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ConfigureLatencyMeasurementMode cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ConfigureLatencyMeasurementMode result;

      private ConfigureLatencyMeasurementMode PrepareBuilder() {
        if (resultIsReadOnly) {
          ConfigureLatencyMeasurementMode original = result;
          result = new ConfigureLatencyMeasurementMode();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ConfigureLatencyMeasurementMode MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.ConfigureLatencyMeasurementMode.Descriptor; }
      }

      public override ConfigureLatencyMeasurementMode DefaultInstanceForType {
        get { return global::elnoVex.utils.ConfigureLatencyMeasurementMode.DefaultInstance; }
      }

      public override ConfigureLatencyMeasurementMode BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ConfigureLatencyMeasurementMode) {
          return MergeFrom((ConfigureLatencyMeasurementMode) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ConfigureLatencyMeasurementMode other) {
        if (other == global::elnoVex.utils.ConfigureLatencyMeasurementMode.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasEnabled) {
          Enabled = other.Enabled;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configureLatencyMeasurementModeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configureLatencyMeasurementModeFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasEnabled = input.ReadBool(ref result.enabled_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasEnabled {
        get { return result.hasEnabled; }
      }
      public bool Enabled {
        get { return result.Enabled; }
        set { SetEnabled(value); }
      }
      public Builder SetEnabled(bool value) {
        PrepareBuilder();
        result.hasEnabled = true;
        result.enabled_ = value;
        return this;
      }
      public Builder ClearEnabled() {
        PrepareBuilder();
        result.hasEnabled = false;
        result.enabled_ = false;
        return this;
      }

    }
    static ConfigureLatencyMeasurementMode() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoElementControl : pb::GeneratedMessage<VideoElementControl, VideoElementControl.Builder> {
    private static readonly VideoElementControl defaultInstance = new VideoElementControl().MakeReadOnly();
    private static readonly string[] _videoElementControlFieldNames = new string[] { "data", "elementId", "handle", "length" };
    private static readonly uint[] _videoElementControlFieldTags = new uint[] { 34, 16, 8, 24 };
    private VideoElementControl() { }
    public static VideoElementControl DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoElementControl DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoElementControl ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoElementControl__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoElementControl, VideoElementControl.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoElementControl__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int ElementIdFieldNumber = 2;
    private bool hasElementId;
    private uint elementId_ = 0;
    public bool HasElementId {
      get { return hasElementId; }
    }
    [global::System.CLSCompliant(false)]
    public uint ElementId {
      get { return elementId_; }
    }

    public const int LengthFieldNumber = 3;
    private bool hasLength;
    private uint length_ = 0;
    public bool HasLength {
      get { return hasLength; }
    }
    [global::System.CLSCompliant(false)]
    public uint Length {
      get { return length_; }
    }

    public const int DataFieldNumber = 4;
    private bool hasData;
    private pb::ByteString data_ = pb::ByteString.Empty;
    public bool HasData {
      get { return hasData; }
    }
    public pb::ByteString Data {
      get { return data_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasElementId) return false;
        if (!hasLength) return false;
        if (!hasData) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoElementControlFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[2], Handle);
      }
      if (hasElementId) {
        output.WriteUInt32(2, field_names[1], ElementId);
      }
      if (hasLength) {
        output.WriteUInt32(3, field_names[3], Length);
      }
      if (hasData) {
        output.WriteBytes(4, field_names[0], Data);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasElementId) {
          size += pb::CodedOutputStream.ComputeUInt32Size(2, ElementId);
        }
        if (hasLength) {
          size += pb::CodedOutputStream.ComputeUInt32Size(3, Length);
        }
        if (hasData) {
          size += pb::CodedOutputStream.ComputeBytesSize(4, Data);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoElementControl ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoElementControl ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoElementControl ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoElementControl MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoElementControl prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoElementControl, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoElementControl cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoElementControl result;

      private VideoElementControl PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoElementControl original = result;
          result = new VideoElementControl();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoElementControl MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoElementControl.Descriptor; }
      }

      public override VideoElementControl DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoElementControl.DefaultInstance; }
      }

      public override VideoElementControl BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoElementControl) {
          return MergeFrom((VideoElementControl) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoElementControl other) {
        if (other == global::elnoVex.utils.VideoElementControl.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasElementId) {
          ElementId = other.ElementId;
        }
        if (other.HasLength) {
          Length = other.Length;
        }
        if (other.HasData) {
          Data = other.Data;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoElementControlFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoElementControlFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasElementId = input.ReadUInt32(ref result.elementId_);
              break;
            }
            case 24: {
              result.hasLength = input.ReadUInt32(ref result.length_);
              break;
            }
            case 34: {
              result.hasData = input.ReadBytes(ref result.data_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasElementId {
        get { return result.hasElementId; }
      }
      [global::System.CLSCompliant(false)]
      public uint ElementId {
        get { return result.ElementId; }
        set { SetElementId(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetElementId(uint value) {
        PrepareBuilder();
        result.hasElementId = true;
        result.elementId_ = value;
        return this;
      }
      public Builder ClearElementId() {
        PrepareBuilder();
        result.hasElementId = false;
        result.elementId_ = 0;
        return this;
      }

      public bool HasLength {
        get { return result.hasLength; }
      }
      [global::System.CLSCompliant(false)]
      public uint Length {
        get { return result.Length; }
        set { SetLength(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetLength(uint value) {
        PrepareBuilder();
        result.hasLength = true;
        result.length_ = value;
        return this;
      }
      public Builder ClearLength() {
        PrepareBuilder();
        result.hasLength = false;
        result.length_ = 0;
        return this;
      }

      public bool HasData {
        get { return result.hasData; }
      }
      public pb::ByteString Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      public Builder SetData(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      public Builder ClearData() {
        PrepareBuilder();
        result.hasData = false;
        result.data_ = pb::ByteString.Empty;
        return this;
      }

    }
    static VideoElementControl() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoDelete : pb::GeneratedMessage<VideoDelete, VideoDelete.Builder> {
    private static readonly VideoDelete defaultInstance = new VideoDelete().MakeReadOnly();
    private static readonly string[] _videoDeleteFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoDeleteFieldTags = new uint[] { 8 };
    private VideoDelete() { }
    public static VideoDelete DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoDelete DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoDelete ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoDelete__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoDelete, VideoDelete.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoDelete__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoDeleteFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoDelete ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoDelete ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoDelete ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoDelete ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoDelete ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoDelete ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoDelete ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoDelete ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoDelete ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoDelete MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoDelete prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoDelete, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoDelete cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoDelete result;

      private VideoDelete PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoDelete original = result;
          result = new VideoDelete();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoDelete MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoDelete.Descriptor; }
      }

      public override VideoDelete DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoDelete.DefaultInstance; }
      }

      public override VideoDelete BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoDelete) {
          return MergeFrom((VideoDelete) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoDelete other) {
        if (other == global::elnoVex.utils.VideoDelete.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoDeleteFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoDeleteFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoDelete() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoModify : pb::GeneratedMessage<VideoModify, VideoModify.Builder> {
    private static readonly VideoModify defaultInstance = new VideoModify().MakeReadOnly();
    private static readonly string[] _videoModifyFieldNames = new string[] { "cropPosition", "cropSize", "handle", "position", "size", "url" };
    private static readonly uint[] _videoModifyFieldTags = new uint[] { 42, 50, 8, 26, 34, 18 };
    private VideoModify() { }
    public static VideoModify DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoModify DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoModify ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoModify__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoModify, VideoModify.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoModify__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int UrlFieldNumber = 2;
    private bool hasUrl;
    private string url_ = "";
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }

    public const int PositionFieldNumber = 3;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 4;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int CropPositionFieldNumber = 5;
    private bool hasCropPosition;
    private global::elnoVex.utils.NormalizedCoordinates cropPosition_;
    public bool HasCropPosition {
      get { return hasCropPosition; }
    }
    public global::elnoVex.utils.NormalizedCoordinates CropPosition {
      get { return cropPosition_ ?? global::elnoVex.utils.NormalizedCoordinates.DefaultInstance; }
    }

    public const int CropSizeFieldNumber = 6;
    private bool hasCropSize;
    private global::elnoVex.utils.NormalizedSize cropSize_;
    public bool HasCropSize {
      get { return hasCropSize; }
    }
    public global::elnoVex.utils.NormalizedSize CropSize {
      get { return cropSize_ ?? global::elnoVex.utils.NormalizedSize.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasUrl) return false;
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        if (HasCropPosition) {
          if (!CropPosition.IsInitialized) return false;
        }
        if (HasCropSize) {
          if (!CropSize.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoModifyFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[2], Handle);
      }
      if (hasUrl) {
        output.WriteString(2, field_names[5], Url);
      }
      if (hasPosition) {
        output.WriteMessage(3, field_names[3], Position);
      }
      if (hasSize) {
        output.WriteMessage(4, field_names[4], Size);
      }
      if (hasCropPosition) {
        output.WriteMessage(5, field_names[0], CropPosition);
      }
      if (hasCropSize) {
        output.WriteMessage(6, field_names[1], CropSize);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Url);
        }
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, Size);
        }
        if (hasCropPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(5, CropPosition);
        }
        if (hasCropSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(6, CropSize);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoModify ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoModify ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoModify ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoModify ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoModify ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoModify ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoModify ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoModify ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoModify ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoModify MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoModify prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoModify, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoModify cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoModify result;

      private VideoModify PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoModify original = result;
          result = new VideoModify();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoModify MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoModify.Descriptor; }
      }

      public override VideoModify DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoModify.DefaultInstance; }
      }

      public override VideoModify BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoModify) {
          return MergeFrom((VideoModify) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoModify other) {
        if (other == global::elnoVex.utils.VideoModify.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        if (other.HasCropPosition) {
          MergeCropPosition(other.CropPosition);
        }
        if (other.HasCropSize) {
          MergeCropSize(other.CropSize);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoModifyFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoModifyFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              result.hasUrl = input.ReadString(ref result.url_);
              break;
            }
            case 26: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 34: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
            case 42: {
              global::elnoVex.utils.NormalizedCoordinates.Builder subBuilder = global::elnoVex.utils.NormalizedCoordinates.CreateBuilder();
              if (result.hasCropPosition) {
                subBuilder.MergeFrom(CropPosition);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              CropPosition = subBuilder.BuildPartial();
              break;
            }
            case 50: {
              global::elnoVex.utils.NormalizedSize.Builder subBuilder = global::elnoVex.utils.NormalizedSize.CreateBuilder();
              if (result.hasCropSize) {
                subBuilder.MergeFrom(CropSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              CropSize = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasUrl {
        get { return result.hasUrl; }
      }
      public string Url {
        get { return result.Url; }
        set { SetUrl(value); }
      }
      public Builder SetUrl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasUrl = true;
        result.url_ = value;
        return this;
      }
      public Builder ClearUrl() {
        PrepareBuilder();
        result.hasUrl = false;
        result.url_ = "";
        return this;
      }

      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

      public bool HasCropPosition {
        get { return result.hasCropPosition; }
      }
      public global::elnoVex.utils.NormalizedCoordinates CropPosition {
        get { return result.CropPosition; }
        set { SetCropPosition(value); }
      }
      public Builder SetCropPosition(global::elnoVex.utils.NormalizedCoordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCropPosition = true;
        result.cropPosition_ = value;
        return this;
      }
      public Builder SetCropPosition(global::elnoVex.utils.NormalizedCoordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCropPosition = true;
        result.cropPosition_ = builderForValue.Build();
        return this;
      }
      public Builder MergeCropPosition(global::elnoVex.utils.NormalizedCoordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCropPosition &&
            result.cropPosition_ != global::elnoVex.utils.NormalizedCoordinates.DefaultInstance) {
            result.cropPosition_ = global::elnoVex.utils.NormalizedCoordinates.CreateBuilder(result.cropPosition_).MergeFrom(value).BuildPartial();
        } else {
          result.cropPosition_ = value;
        }
        result.hasCropPosition = true;
        return this;
      }
      public Builder ClearCropPosition() {
        PrepareBuilder();
        result.hasCropPosition = false;
        result.cropPosition_ = null;
        return this;
      }

      public bool HasCropSize {
        get { return result.hasCropSize; }
      }
      public global::elnoVex.utils.NormalizedSize CropSize {
        get { return result.CropSize; }
        set { SetCropSize(value); }
      }
      public Builder SetCropSize(global::elnoVex.utils.NormalizedSize value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCropSize = true;
        result.cropSize_ = value;
        return this;
      }
      public Builder SetCropSize(global::elnoVex.utils.NormalizedSize.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCropSize = true;
        result.cropSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeCropSize(global::elnoVex.utils.NormalizedSize value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCropSize &&
            result.cropSize_ != global::elnoVex.utils.NormalizedSize.DefaultInstance) {
            result.cropSize_ = global::elnoVex.utils.NormalizedSize.CreateBuilder(result.cropSize_).MergeFrom(value).BuildPartial();
        } else {
          result.cropSize_ = value;
        }
        result.hasCropSize = true;
        return this;
      }
      public Builder ClearCropSize() {
        PrepareBuilder();
        result.hasCropSize = false;
        result.cropSize_ = null;
        return this;
      }

    }
    static VideoModify() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoCellChange : pb::GeneratedMessage<VideoCellChange, VideoCellChange.Builder> {
    private static readonly VideoCellChange defaultInstance = new VideoCellChange().MakeReadOnly();
    private static readonly string[] _videoCellChangeFieldNames = new string[] { "cropPosition", "cropSize", "position", "size" };
    private static readonly uint[] _videoCellChangeFieldTags = new uint[] { 26, 34, 10, 18 };
    private VideoCellChange() { }
    public static VideoCellChange DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoCellChange DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoCellChange ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoCellChange__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoCellChange, VideoCellChange.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoCellChange__FieldAccessorTable; }
    }

    public const int PositionFieldNumber = 1;
    private bool hasPosition;
    private global::elnoVex.utils.Coordinates position_;
    public bool HasPosition {
      get { return hasPosition; }
    }
    public global::elnoVex.utils.Coordinates Position {
      get { return position_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int SizeFieldNumber = 2;
    private bool hasSize;
    private global::elnoVex.utils.Size size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public global::elnoVex.utils.Size Size {
      get { return size_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int CropPositionFieldNumber = 3;
    private bool hasCropPosition;
    private global::elnoVex.utils.Coordinates cropPosition_;
    public bool HasCropPosition {
      get { return hasCropPosition; }
    }
    public global::elnoVex.utils.Coordinates CropPosition {
      get { return cropPosition_ ?? global::elnoVex.utils.Coordinates.DefaultInstance; }
    }

    public const int CropSizeFieldNumber = 4;
    private bool hasCropSize;
    private global::elnoVex.utils.Size cropSize_;
    public bool HasCropSize {
      get { return hasCropSize; }
    }
    public global::elnoVex.utils.Size CropSize {
      get { return cropSize_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPosition) return false;
        if (!hasSize) return false;
        if (!hasCropPosition) return false;
        if (!hasCropSize) return false;
        if (HasPosition) {
          if (!Position.IsInitialized) return false;
        }
        if (HasSize) {
          if (!Size.IsInitialized) return false;
        }
        if (HasCropPosition) {
          if (!CropPosition.IsInitialized) return false;
        }
        if (HasCropSize) {
          if (!CropSize.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoCellChangeFieldNames;
      if (hasPosition) {
        output.WriteMessage(1, field_names[2], Position);
      }
      if (hasSize) {
        output.WriteMessage(2, field_names[3], Size);
      }
      if (hasCropPosition) {
        output.WriteMessage(3, field_names[0], CropPosition);
      }
      if (hasCropSize) {
        output.WriteMessage(4, field_names[1], CropSize);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, Position);
        }
        if (hasSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Size);
        }
        if (hasCropPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, CropPosition);
        }
        if (hasCropSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, CropSize);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoCellChange ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoCellChange ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoCellChange ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoCellChange MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoCellChange prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoCellChange, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoCellChange cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoCellChange result;

      private VideoCellChange PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoCellChange original = result;
          result = new VideoCellChange();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoCellChange MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoCellChange.Descriptor; }
      }

      public override VideoCellChange DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoCellChange.DefaultInstance; }
      }

      public override VideoCellChange BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoCellChange) {
          return MergeFrom((VideoCellChange) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoCellChange other) {
        if (other == global::elnoVex.utils.VideoCellChange.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPosition) {
          MergePosition(other.Position);
        }
        if (other.HasSize) {
          MergeSize(other.Size);
        }
        if (other.HasCropPosition) {
          MergeCropPosition(other.CropPosition);
        }
        if (other.HasCropSize) {
          MergeCropSize(other.CropSize);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoCellChangeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoCellChangeFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasPosition) {
                subBuilder.MergeFrom(Position);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Position = subBuilder.BuildPartial();
              break;
            }
            case 18: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasSize) {
                subBuilder.MergeFrom(Size);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Size = subBuilder.BuildPartial();
              break;
            }
            case 26: {
              global::elnoVex.utils.Coordinates.Builder subBuilder = global::elnoVex.utils.Coordinates.CreateBuilder();
              if (result.hasCropPosition) {
                subBuilder.MergeFrom(CropPosition);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              CropPosition = subBuilder.BuildPartial();
              break;
            }
            case 34: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasCropSize) {
                subBuilder.MergeFrom(CropSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              CropSize = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasPosition {
        get { return result.hasPosition; }
      }
      public global::elnoVex.utils.Coordinates Position {
        get { return result.Position; }
        set { SetPosition(value); }
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = value;
        return this;
      }
      public Builder SetPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPosition = true;
        result.position_ = builderForValue.Build();
        return this;
      }
      public Builder MergePosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPosition &&
            result.position_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.position_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.position_).MergeFrom(value).BuildPartial();
        } else {
          result.position_ = value;
        }
        result.hasPosition = true;
        return this;
      }
      public Builder ClearPosition() {
        PrepareBuilder();
        result.hasPosition = false;
        result.position_ = null;
        return this;
      }

      public bool HasSize {
        get { return result.hasSize; }
      }
      public global::elnoVex.utils.Size Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder SetSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSize = true;
        result.size_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSize &&
            result.size_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.size_ = global::elnoVex.utils.Size.CreateBuilder(result.size_).MergeFrom(value).BuildPartial();
        } else {
          result.size_ = value;
        }
        result.hasSize = true;
        return this;
      }
      public Builder ClearSize() {
        PrepareBuilder();
        result.hasSize = false;
        result.size_ = null;
        return this;
      }

      public bool HasCropPosition {
        get { return result.hasCropPosition; }
      }
      public global::elnoVex.utils.Coordinates CropPosition {
        get { return result.CropPosition; }
        set { SetCropPosition(value); }
      }
      public Builder SetCropPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCropPosition = true;
        result.cropPosition_ = value;
        return this;
      }
      public Builder SetCropPosition(global::elnoVex.utils.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCropPosition = true;
        result.cropPosition_ = builderForValue.Build();
        return this;
      }
      public Builder MergeCropPosition(global::elnoVex.utils.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCropPosition &&
            result.cropPosition_ != global::elnoVex.utils.Coordinates.DefaultInstance) {
            result.cropPosition_ = global::elnoVex.utils.Coordinates.CreateBuilder(result.cropPosition_).MergeFrom(value).BuildPartial();
        } else {
          result.cropPosition_ = value;
        }
        result.hasCropPosition = true;
        return this;
      }
      public Builder ClearCropPosition() {
        PrepareBuilder();
        result.hasCropPosition = false;
        result.cropPosition_ = null;
        return this;
      }

      public bool HasCropSize {
        get { return result.hasCropSize; }
      }
      public global::elnoVex.utils.Size CropSize {
        get { return result.CropSize; }
        set { SetCropSize(value); }
      }
      public Builder SetCropSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCropSize = true;
        result.cropSize_ = value;
        return this;
      }
      public Builder SetCropSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCropSize = true;
        result.cropSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeCropSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCropSize &&
            result.cropSize_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.cropSize_ = global::elnoVex.utils.Size.CreateBuilder(result.cropSize_).MergeFrom(value).BuildPartial();
        } else {
          result.cropSize_ = value;
        }
        result.hasCropSize = true;
        return this;
      }
      public Builder ClearCropSize() {
        PrepareBuilder();
        result.hasCropSize = false;
        result.cropSize_ = null;
        return this;
      }

    }
    static VideoCellChange() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoPlay : pb::GeneratedMessage<VideoPlay, VideoPlay.Builder> {
    private static readonly VideoPlay defaultInstance = new VideoPlay().MakeReadOnly();
    private static readonly string[] _videoPlayFieldNames = new string[] { "handle", "playparams" };
    private static readonly uint[] _videoPlayFieldTags = new uint[] { 8, 18 };
    private VideoPlay() { }
    public static VideoPlay DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoPlay DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoPlay ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoPlay__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoPlay, VideoPlay.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoPlay__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PlayparamsFieldNumber = 2;
    private bool hasPlayparams;
    private global::elnoVex.utils.PlayParams playparams_;
    public bool HasPlayparams {
      get { return hasPlayparams; }
    }
    public global::elnoVex.utils.PlayParams Playparams {
      get { return playparams_ ?? global::elnoVex.utils.PlayParams.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPlayparams) return false;
        if (HasPlayparams) {
          if (!Playparams.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoPlayFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPlayparams) {
        output.WriteMessage(2, field_names[1], Playparams);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPlayparams) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Playparams);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoPlay ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoPlay ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoPlay ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoPlay ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoPlay ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoPlay ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoPlay ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoPlay ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoPlay ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoPlay MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoPlay prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoPlay, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoPlay cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoPlay result;

      private VideoPlay PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoPlay original = result;
          result = new VideoPlay();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoPlay MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoPlay.Descriptor; }
      }

      public override VideoPlay DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoPlay.DefaultInstance; }
      }

      public override VideoPlay BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoPlay) {
          return MergeFrom((VideoPlay) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoPlay other) {
        if (other == global::elnoVex.utils.VideoPlay.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPlayparams) {
          MergePlayparams(other.Playparams);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoPlayFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoPlayFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.PlayParams.Builder subBuilder = global::elnoVex.utils.PlayParams.CreateBuilder();
              if (result.hasPlayparams) {
                subBuilder.MergeFrom(Playparams);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Playparams = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPlayparams {
        get { return result.hasPlayparams; }
      }
      public global::elnoVex.utils.PlayParams Playparams {
        get { return result.Playparams; }
        set { SetPlayparams(value); }
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = value;
        return this;
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = builderForValue.Build();
        return this;
      }
      public Builder MergePlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPlayparams &&
            result.playparams_ != global::elnoVex.utils.PlayParams.DefaultInstance) {
            result.playparams_ = global::elnoVex.utils.PlayParams.CreateBuilder(result.playparams_).MergeFrom(value).BuildPartial();
        } else {
          result.playparams_ = value;
        }
        result.hasPlayparams = true;
        return this;
      }
      public Builder ClearPlayparams() {
        PrepareBuilder();
        result.hasPlayparams = false;
        result.playparams_ = null;
        return this;
      }

    }
    static VideoPlay() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoPause : pb::GeneratedMessage<VideoPause, VideoPause.Builder> {
    private static readonly VideoPause defaultInstance = new VideoPause().MakeReadOnly();
    private static readonly string[] _videoPauseFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoPauseFieldTags = new uint[] { 8 };
    private VideoPause() { }
    public static VideoPause DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoPause DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoPause ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoPause__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoPause, VideoPause.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoPause__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoPauseFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoPause ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoPause ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoPause ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoPause ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoPause ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoPause ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoPause ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoPause ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoPause ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoPause MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoPause prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoPause, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoPause cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoPause result;

      private VideoPause PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoPause original = result;
          result = new VideoPause();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoPause MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoPause.Descriptor; }
      }

      public override VideoPause DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoPause.DefaultInstance; }
      }

      public override VideoPause BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoPause) {
          return MergeFrom((VideoPause) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoPause other) {
        if (other == global::elnoVex.utils.VideoPause.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoPauseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoPauseFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoPause() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoSetLowLatencyMode : pb::GeneratedMessage<VideoSetLowLatencyMode, VideoSetLowLatencyMode.Builder> {
    private static readonly VideoSetLowLatencyMode defaultInstance = new VideoSetLowLatencyMode().MakeReadOnly();
    private static readonly string[] _videoSetLowLatencyModeFieldNames = new string[] { "lowLatency", "streamHandle" };
    private static readonly uint[] _videoSetLowLatencyModeFieldTags = new uint[] { 16, 8 };
    private VideoSetLowLatencyMode() { }
    public static VideoSetLowLatencyMode DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoSetLowLatencyMode DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoSetLowLatencyMode ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetLowLatencyMode__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoSetLowLatencyMode, VideoSetLowLatencyMode.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetLowLatencyMode__FieldAccessorTable; }
    }

    public const int StreamHandleFieldNumber = 1;
    private bool hasStreamHandle;
    private uint streamHandle_ = 0;
    public bool HasStreamHandle {
      get { return hasStreamHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint StreamHandle {
      get { return streamHandle_; }
    }

    public const int LowLatencyFieldNumber = 2;
    private bool hasLowLatency;
    private bool lowLatency_ = false;
    public bool HasLowLatency {
      get { return hasLowLatency; }
    }
    public bool LowLatency {
      get { return lowLatency_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasStreamHandle) return false;
        if (!hasLowLatency) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoSetLowLatencyModeFieldNames;
      if (hasStreamHandle) {
        output.WriteUInt32(1, field_names[1], StreamHandle);
      }
      if (hasLowLatency) {
        output.WriteBool(2, field_names[0], LowLatency);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasStreamHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, StreamHandle);
        }
        if (hasLowLatency) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, LowLatency);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoSetLowLatencyMode ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetLowLatencyMode ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoSetLowLatencyMode MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoSetLowLatencyMode prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoSetLowLatencyMode, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoSetLowLatencyMode cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoSetLowLatencyMode result;

      private VideoSetLowLatencyMode PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoSetLowLatencyMode original = result;
          result = new VideoSetLowLatencyMode();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoSetLowLatencyMode MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoSetLowLatencyMode.Descriptor; }
      }

      public override VideoSetLowLatencyMode DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoSetLowLatencyMode.DefaultInstance; }
      }

      public override VideoSetLowLatencyMode BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoSetLowLatencyMode) {
          return MergeFrom((VideoSetLowLatencyMode) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoSetLowLatencyMode other) {
        if (other == global::elnoVex.utils.VideoSetLowLatencyMode.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasStreamHandle) {
          StreamHandle = other.StreamHandle;
        }
        if (other.HasLowLatency) {
          LowLatency = other.LowLatency;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoSetLowLatencyModeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoSetLowLatencyModeFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasStreamHandle = input.ReadUInt32(ref result.streamHandle_);
              break;
            }
            case 16: {
              result.hasLowLatency = input.ReadBool(ref result.lowLatency_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasStreamHandle {
        get { return result.hasStreamHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint StreamHandle {
        get { return result.StreamHandle; }
        set { SetStreamHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetStreamHandle(uint value) {
        PrepareBuilder();
        result.hasStreamHandle = true;
        result.streamHandle_ = value;
        return this;
      }
      public Builder ClearStreamHandle() {
        PrepareBuilder();
        result.hasStreamHandle = false;
        result.streamHandle_ = 0;
        return this;
      }

      public bool HasLowLatency {
        get { return result.hasLowLatency; }
      }
      public bool LowLatency {
        get { return result.LowLatency; }
        set { SetLowLatency(value); }
      }
      public Builder SetLowLatency(bool value) {
        PrepareBuilder();
        result.hasLowLatency = true;
        result.lowLatency_ = value;
        return this;
      }
      public Builder ClearLowLatency() {
        PrepareBuilder();
        result.hasLowLatency = false;
        result.lowLatency_ = false;
        return this;
      }

    }
    static VideoSetLowLatencyMode() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoSnapshot : pb::GeneratedMessage<VideoSnapshot, VideoSnapshot.Builder> {
    private static readonly VideoSnapshot defaultInstance = new VideoSnapshot().MakeReadOnly();
    private static readonly string[] _videoSnapshotFieldNames = new string[] { "handle", "resSize" };
    private static readonly uint[] _videoSnapshotFieldTags = new uint[] { 8, 18 };
    private VideoSnapshot() { }
    public static VideoSnapshot DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoSnapshot DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoSnapshot ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSnapshot__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoSnapshot, VideoSnapshot.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSnapshot__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int ResSizeFieldNumber = 2;
    private bool hasResSize;
    private global::elnoVex.utils.Size resSize_;
    public bool HasResSize {
      get { return hasResSize; }
    }
    public global::elnoVex.utils.Size ResSize {
      get { return resSize_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (HasResSize) {
          if (!ResSize.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoSnapshotFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasResSize) {
        output.WriteMessage(2, field_names[1], ResSize);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasResSize) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, ResSize);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoSnapshot ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSnapshot ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSnapshot ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoSnapshot MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoSnapshot prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoSnapshot, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoSnapshot cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoSnapshot result;

      private VideoSnapshot PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoSnapshot original = result;
          result = new VideoSnapshot();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoSnapshot MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoSnapshot.Descriptor; }
      }

      public override VideoSnapshot DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoSnapshot.DefaultInstance; }
      }

      public override VideoSnapshot BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoSnapshot) {
          return MergeFrom((VideoSnapshot) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoSnapshot other) {
        if (other == global::elnoVex.utils.VideoSnapshot.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasResSize) {
          MergeResSize(other.ResSize);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoSnapshotFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoSnapshotFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasResSize) {
                subBuilder.MergeFrom(ResSize);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ResSize = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasResSize {
        get { return result.hasResSize; }
      }
      public global::elnoVex.utils.Size ResSize {
        get { return result.ResSize; }
        set { SetResSize(value); }
      }
      public Builder SetResSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasResSize = true;
        result.resSize_ = value;
        return this;
      }
      public Builder SetResSize(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasResSize = true;
        result.resSize_ = builderForValue.Build();
        return this;
      }
      public Builder MergeResSize(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasResSize &&
            result.resSize_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.resSize_ = global::elnoVex.utils.Size.CreateBuilder(result.resSize_).MergeFrom(value).BuildPartial();
        } else {
          result.resSize_ = value;
        }
        result.hasResSize = true;
        return this;
      }
      public Builder ClearResSize() {
        PrepareBuilder();
        result.hasResSize = false;
        result.resSize_ = null;
        return this;
      }

    }
    static VideoSnapshot() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoStepForward : pb::GeneratedMessage<VideoStepForward, VideoStepForward.Builder> {
    private static readonly VideoStepForward defaultInstance = new VideoStepForward().MakeReadOnly();
    private static readonly string[] _videoStepForwardFieldNames = new string[] { "anchor", "handle" };
    private static readonly uint[] _videoStepForwardFieldTags = new uint[] { 16, 8 };
    private VideoStepForward() { }
    public static VideoStepForward DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoStepForward DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoStepForward ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStepForward__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoStepForward, VideoStepForward.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStepForward__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int AnchorFieldNumber = 2;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasAnchor) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoStepForwardFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[1], Handle);
      }
      if (hasAnchor) {
        output.WriteInt64(2, field_names[0], Anchor);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, Anchor);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoStepForward ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStepForward ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStepForward ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoStepForward MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoStepForward prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoStepForward, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoStepForward cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoStepForward result;

      private VideoStepForward PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoStepForward original = result;
          result = new VideoStepForward();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoStepForward MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoStepForward.Descriptor; }
      }

      public override VideoStepForward DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoStepForward.DefaultInstance; }
      }

      public override VideoStepForward BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoStepForward) {
          return MergeFrom((VideoStepForward) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoStepForward other) {
        if (other == global::elnoVex.utils.VideoStepForward.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoStepForwardFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoStepForwardFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

    }
    static VideoStepForward() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoStepBackward : pb::GeneratedMessage<VideoStepBackward, VideoStepBackward.Builder> {
    private static readonly VideoStepBackward defaultInstance = new VideoStepBackward().MakeReadOnly();
    private static readonly string[] _videoStepBackwardFieldNames = new string[] { "anchor", "handle" };
    private static readonly uint[] _videoStepBackwardFieldTags = new uint[] { 16, 8 };
    private VideoStepBackward() { }
    public static VideoStepBackward DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoStepBackward DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoStepBackward ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStepBackward__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoStepBackward, VideoStepBackward.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStepBackward__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int AnchorFieldNumber = 2;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasAnchor) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoStepBackwardFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[1], Handle);
      }
      if (hasAnchor) {
        output.WriteInt64(2, field_names[0], Anchor);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, Anchor);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoStepBackward ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStepBackward ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStepBackward ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoStepBackward MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoStepBackward prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoStepBackward, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoStepBackward cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoStepBackward result;

      private VideoStepBackward PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoStepBackward original = result;
          result = new VideoStepBackward();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoStepBackward MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoStepBackward.Descriptor; }
      }

      public override VideoStepBackward DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoStepBackward.DefaultInstance; }
      }

      public override VideoStepBackward BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoStepBackward) {
          return MergeFrom((VideoStepBackward) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoStepBackward other) {
        if (other == global::elnoVex.utils.VideoStepBackward.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoStepBackwardFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoStepBackwardFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

    }
    static VideoStepBackward() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoOverlay : pb::GeneratedMessage<VideoOverlay, VideoOverlay.Builder> {
    private static readonly VideoOverlay defaultInstance = new VideoOverlay().MakeReadOnly();
    private static readonly string[] _videoOverlayFieldNames = new string[] { "bkgndopacity", "bkgndrgb", "handle", "rightmargin", "shoulddisplay", "textrgb", "timeformat", "widgetheight" };
    private static readonly uint[] _videoOverlayFieldTags = new uint[] { 53, 40, 8, 24, 16, 32, 66, 56 };
    private VideoOverlay() { }
    public static VideoOverlay DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoOverlay DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoOverlay ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoOverlay__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoOverlay, VideoOverlay.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoOverlay__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int ShoulddisplayFieldNumber = 2;
    private bool hasShoulddisplay;
    private bool shoulddisplay_ = false;
    public bool HasShoulddisplay {
      get { return hasShoulddisplay; }
    }
    public bool Shoulddisplay {
      get { return shoulddisplay_; }
    }

    public const int RightmarginFieldNumber = 3;
    private bool hasRightmargin;
    private int rightmargin_ = 0;
    public bool HasRightmargin {
      get { return hasRightmargin; }
    }
    public int Rightmargin {
      get { return rightmargin_; }
    }

    public const int TextrgbFieldNumber = 4;
    private bool hasTextrgb;
    private uint textrgb_ = 0;
    public bool HasTextrgb {
      get { return hasTextrgb; }
    }
    [global::System.CLSCompliant(false)]
    public uint Textrgb {
      get { return textrgb_; }
    }

    public const int BkgndrgbFieldNumber = 5;
    private bool hasBkgndrgb;
    private uint bkgndrgb_ = 0;
    public bool HasBkgndrgb {
      get { return hasBkgndrgb; }
    }
    [global::System.CLSCompliant(false)]
    public uint Bkgndrgb {
      get { return bkgndrgb_; }
    }

    public const int BkgndopacityFieldNumber = 6;
    private bool hasBkgndopacity;
    private float bkgndopacity_ = 0F;
    public bool HasBkgndopacity {
      get { return hasBkgndopacity; }
    }
    public float Bkgndopacity {
      get { return bkgndopacity_; }
    }

    public const int WidgetheightFieldNumber = 7;
    private bool hasWidgetheight;
    private uint widgetheight_ = 0;
    public bool HasWidgetheight {
      get { return hasWidgetheight; }
    }
    [global::System.CLSCompliant(false)]
    public uint Widgetheight {
      get { return widgetheight_; }
    }

    public const int TimeformatFieldNumber = 8;
    private bool hasTimeformat;
    private string timeformat_ = "";
    public bool HasTimeformat {
      get { return hasTimeformat; }
    }
    public string Timeformat {
      get { return timeformat_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoOverlayFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[2], Handle);
      }
      if (hasShoulddisplay) {
        output.WriteBool(2, field_names[4], Shoulddisplay);
      }
      if (hasRightmargin) {
        output.WriteInt32(3, field_names[3], Rightmargin);
      }
      if (hasTextrgb) {
        output.WriteUInt32(4, field_names[5], Textrgb);
      }
      if (hasBkgndrgb) {
        output.WriteUInt32(5, field_names[1], Bkgndrgb);
      }
      if (hasBkgndopacity) {
        output.WriteFloat(6, field_names[0], Bkgndopacity);
      }
      if (hasWidgetheight) {
        output.WriteUInt32(7, field_names[7], Widgetheight);
      }
      if (hasTimeformat) {
        output.WriteString(8, field_names[6], Timeformat);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasShoulddisplay) {
          size += pb::CodedOutputStream.ComputeBoolSize(2, Shoulddisplay);
        }
        if (hasRightmargin) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Rightmargin);
        }
        if (hasTextrgb) {
          size += pb::CodedOutputStream.ComputeUInt32Size(4, Textrgb);
        }
        if (hasBkgndrgb) {
          size += pb::CodedOutputStream.ComputeUInt32Size(5, Bkgndrgb);
        }
        if (hasBkgndopacity) {
          size += pb::CodedOutputStream.ComputeFloatSize(6, Bkgndopacity);
        }
        if (hasWidgetheight) {
          size += pb::CodedOutputStream.ComputeUInt32Size(7, Widgetheight);
        }
        if (hasTimeformat) {
          size += pb::CodedOutputStream.ComputeStringSize(8, Timeformat);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoOverlay ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoOverlay ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoOverlay ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoOverlay MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoOverlay prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoOverlay, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoOverlay cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoOverlay result;

      private VideoOverlay PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoOverlay original = result;
          result = new VideoOverlay();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoOverlay MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoOverlay.Descriptor; }
      }

      public override VideoOverlay DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoOverlay.DefaultInstance; }
      }

      public override VideoOverlay BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoOverlay) {
          return MergeFrom((VideoOverlay) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoOverlay other) {
        if (other == global::elnoVex.utils.VideoOverlay.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasShoulddisplay) {
          Shoulddisplay = other.Shoulddisplay;
        }
        if (other.HasRightmargin) {
          Rightmargin = other.Rightmargin;
        }
        if (other.HasTextrgb) {
          Textrgb = other.Textrgb;
        }
        if (other.HasBkgndrgb) {
          Bkgndrgb = other.Bkgndrgb;
        }
        if (other.HasBkgndopacity) {
          Bkgndopacity = other.Bkgndopacity;
        }
        if (other.HasWidgetheight) {
          Widgetheight = other.Widgetheight;
        }
        if (other.HasTimeformat) {
          Timeformat = other.Timeformat;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoOverlayFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoOverlayFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasShoulddisplay = input.ReadBool(ref result.shoulddisplay_);
              break;
            }
            case 24: {
              result.hasRightmargin = input.ReadInt32(ref result.rightmargin_);
              break;
            }
            case 32: {
              result.hasTextrgb = input.ReadUInt32(ref result.textrgb_);
              break;
            }
            case 40: {
              result.hasBkgndrgb = input.ReadUInt32(ref result.bkgndrgb_);
              break;
            }
            case 53: {
              result.hasBkgndopacity = input.ReadFloat(ref result.bkgndopacity_);
              break;
            }
            case 56: {
              result.hasWidgetheight = input.ReadUInt32(ref result.widgetheight_);
              break;
            }
            case 66: {
              result.hasTimeformat = input.ReadString(ref result.timeformat_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasShoulddisplay {
        get { return result.hasShoulddisplay; }
      }
      public bool Shoulddisplay {
        get { return result.Shoulddisplay; }
        set { SetShoulddisplay(value); }
      }
      public Builder SetShoulddisplay(bool value) {
        PrepareBuilder();
        result.hasShoulddisplay = true;
        result.shoulddisplay_ = value;
        return this;
      }
      public Builder ClearShoulddisplay() {
        PrepareBuilder();
        result.hasShoulddisplay = false;
        result.shoulddisplay_ = false;
        return this;
      }

      public bool HasRightmargin {
        get { return result.hasRightmargin; }
      }
      public int Rightmargin {
        get { return result.Rightmargin; }
        set { SetRightmargin(value); }
      }
      public Builder SetRightmargin(int value) {
        PrepareBuilder();
        result.hasRightmargin = true;
        result.rightmargin_ = value;
        return this;
      }
      public Builder ClearRightmargin() {
        PrepareBuilder();
        result.hasRightmargin = false;
        result.rightmargin_ = 0;
        return this;
      }

      public bool HasTextrgb {
        get { return result.hasTextrgb; }
      }
      [global::System.CLSCompliant(false)]
      public uint Textrgb {
        get { return result.Textrgb; }
        set { SetTextrgb(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetTextrgb(uint value) {
        PrepareBuilder();
        result.hasTextrgb = true;
        result.textrgb_ = value;
        return this;
      }
      public Builder ClearTextrgb() {
        PrepareBuilder();
        result.hasTextrgb = false;
        result.textrgb_ = 0;
        return this;
      }

      public bool HasBkgndrgb {
        get { return result.hasBkgndrgb; }
      }
      [global::System.CLSCompliant(false)]
      public uint Bkgndrgb {
        get { return result.Bkgndrgb; }
        set { SetBkgndrgb(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetBkgndrgb(uint value) {
        PrepareBuilder();
        result.hasBkgndrgb = true;
        result.bkgndrgb_ = value;
        return this;
      }
      public Builder ClearBkgndrgb() {
        PrepareBuilder();
        result.hasBkgndrgb = false;
        result.bkgndrgb_ = 0;
        return this;
      }

      public bool HasBkgndopacity {
        get { return result.hasBkgndopacity; }
      }
      public float Bkgndopacity {
        get { return result.Bkgndopacity; }
        set { SetBkgndopacity(value); }
      }
      public Builder SetBkgndopacity(float value) {
        PrepareBuilder();
        result.hasBkgndopacity = true;
        result.bkgndopacity_ = value;
        return this;
      }
      public Builder ClearBkgndopacity() {
        PrepareBuilder();
        result.hasBkgndopacity = false;
        result.bkgndopacity_ = 0F;
        return this;
      }

      public bool HasWidgetheight {
        get { return result.hasWidgetheight; }
      }
      [global::System.CLSCompliant(false)]
      public uint Widgetheight {
        get { return result.Widgetheight; }
        set { SetWidgetheight(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetWidgetheight(uint value) {
        PrepareBuilder();
        result.hasWidgetheight = true;
        result.widgetheight_ = value;
        return this;
      }
      public Builder ClearWidgetheight() {
        PrepareBuilder();
        result.hasWidgetheight = false;
        result.widgetheight_ = 0;
        return this;
      }

      public bool HasTimeformat {
        get { return result.hasTimeformat; }
      }
      public string Timeformat {
        get { return result.Timeformat; }
        set { SetTimeformat(value); }
      }
      public Builder SetTimeformat(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTimeformat = true;
        result.timeformat_ = value;
        return this;
      }
      public Builder ClearTimeformat() {
        PrepareBuilder();
        result.hasTimeformat = false;
        result.timeformat_ = "";
        return this;
      }

    }
    static VideoOverlay() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoRotate : pb::GeneratedMessage<VideoRotate, VideoRotate.Builder> {
    private static readonly VideoRotate defaultInstance = new VideoRotate().MakeReadOnly();
    private static readonly string[] _videoRotateFieldNames = new string[] { "handle", "rotation" };
    private static readonly uint[] _videoRotateFieldTags = new uint[] { 8, 16 };
    private VideoRotate() { }
    public static VideoRotate DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoRotate DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoRotate ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoRotate__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoRotate, VideoRotate.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoRotate__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int RotationFieldNumber = 2;
    private bool hasRotation;
    private int rotation_ = 0;
    public bool HasRotation {
      get { return hasRotation; }
    }
    public int Rotation {
      get { return rotation_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasRotation) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoRotateFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasRotation) {
        output.WriteInt32(2, field_names[1], Rotation);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasRotation) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Rotation);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoRotate ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoRotate ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoRotate ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoRotate ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoRotate ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoRotate ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoRotate ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoRotate ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoRotate ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoRotate MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoRotate prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoRotate, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoRotate cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoRotate result;

      private VideoRotate PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoRotate original = result;
          result = new VideoRotate();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoRotate MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoRotate.Descriptor; }
      }

      public override VideoRotate DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoRotate.DefaultInstance; }
      }

      public override VideoRotate BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoRotate) {
          return MergeFrom((VideoRotate) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoRotate other) {
        if (other == global::elnoVex.utils.VideoRotate.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasRotation) {
          Rotation = other.Rotation;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoRotateFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoRotateFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 16: {
              result.hasRotation = input.ReadInt32(ref result.rotation_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasRotation {
        get { return result.hasRotation; }
      }
      public int Rotation {
        get { return result.Rotation; }
        set { SetRotation(value); }
      }
      public Builder SetRotation(int value) {
        PrepareBuilder();
        result.hasRotation = true;
        result.rotation_ = value;
        return this;
      }
      public Builder ClearRotation() {
        PrepareBuilder();
        result.hasRotation = false;
        result.rotation_ = 0;
        return this;
      }

    }
    static VideoRotate() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoQueueFrames : pb::GeneratedMessage<VideoQueueFrames, VideoQueueFrames.Builder> {
    private static readonly VideoQueueFrames defaultInstance = new VideoQueueFrames().MakeReadOnly();
    private static readonly string[] _videoQueueFramesFieldNames = new string[] { "handle", "playparams" };
    private static readonly uint[] _videoQueueFramesFieldTags = new uint[] { 8, 18 };
    private VideoQueueFrames() { }
    public static VideoQueueFrames DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoQueueFrames DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoQueueFrames ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoQueueFrames__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoQueueFrames, VideoQueueFrames.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoQueueFrames__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PlayparamsFieldNumber = 2;
    private bool hasPlayparams;
    private global::elnoVex.utils.PlayParams playparams_;
    public bool HasPlayparams {
      get { return hasPlayparams; }
    }
    public global::elnoVex.utils.PlayParams Playparams {
      get { return playparams_ ?? global::elnoVex.utils.PlayParams.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPlayparams) return false;
        if (HasPlayparams) {
          if (!Playparams.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoQueueFramesFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPlayparams) {
        output.WriteMessage(2, field_names[1], Playparams);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPlayparams) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Playparams);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoQueueFrames ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoQueueFrames ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoQueueFrames ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoQueueFrames MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoQueueFrames prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoQueueFrames, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoQueueFrames cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoQueueFrames result;

      private VideoQueueFrames PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoQueueFrames original = result;
          result = new VideoQueueFrames();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoQueueFrames MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoQueueFrames.Descriptor; }
      }

      public override VideoQueueFrames DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoQueueFrames.DefaultInstance; }
      }

      public override VideoQueueFrames BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoQueueFrames) {
          return MergeFrom((VideoQueueFrames) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoQueueFrames other) {
        if (other == global::elnoVex.utils.VideoQueueFrames.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPlayparams) {
          MergePlayparams(other.Playparams);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoQueueFramesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoQueueFramesFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.PlayParams.Builder subBuilder = global::elnoVex.utils.PlayParams.CreateBuilder();
              if (result.hasPlayparams) {
                subBuilder.MergeFrom(Playparams);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Playparams = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPlayparams {
        get { return result.hasPlayparams; }
      }
      public global::elnoVex.utils.PlayParams Playparams {
        get { return result.Playparams; }
        set { SetPlayparams(value); }
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = value;
        return this;
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = builderForValue.Build();
        return this;
      }
      public Builder MergePlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPlayparams &&
            result.playparams_ != global::elnoVex.utils.PlayParams.DefaultInstance) {
            result.playparams_ = global::elnoVex.utils.PlayParams.CreateBuilder(result.playparams_).MergeFrom(value).BuildPartial();
        } else {
          result.playparams_ = value;
        }
        result.hasPlayparams = true;
        return this;
      }
      public Builder ClearPlayparams() {
        PrepareBuilder();
        result.hasPlayparams = false;
        result.playparams_ = null;
        return this;
      }

    }
    static VideoQueueFrames() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LayerRaise : pb::GeneratedMessage<LayerRaise, LayerRaise.Builder> {
    private static readonly LayerRaise defaultInstance = new LayerRaise().MakeReadOnly();
    private static readonly string[] _layerRaiseFieldNames = new string[] { "handle" };
    private static readonly uint[] _layerRaiseFieldTags = new uint[] { 8 };
    private LayerRaise() { }
    public static LayerRaise DefaultInstance {
      get { return defaultInstance; }
    }

    public override LayerRaise DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LayerRaise ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerRaise__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LayerRaise, LayerRaise.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LayerRaise__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _layerRaiseFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LayerRaise ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerRaise ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerRaise ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LayerRaise ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LayerRaise ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerRaise ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerRaise ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LayerRaise ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LayerRaise ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LayerRaise MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LayerRaise prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LayerRaise, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LayerRaise cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LayerRaise result;

      private LayerRaise PrepareBuilder() {
        if (resultIsReadOnly) {
          LayerRaise original = result;
          result = new LayerRaise();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LayerRaise MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LayerRaise.Descriptor; }
      }

      public override LayerRaise DefaultInstanceForType {
        get { return global::elnoVex.utils.LayerRaise.DefaultInstance; }
      }

      public override LayerRaise BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LayerRaise) {
          return MergeFrom((LayerRaise) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LayerRaise other) {
        if (other == global::elnoVex.utils.LayerRaise.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_layerRaiseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _layerRaiseFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static LayerRaise() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GetVideoInfo : pb::GeneratedMessage<GetVideoInfo, GetVideoInfo.Builder> {
    private static readonly GetVideoInfo defaultInstance = new GetVideoInfo().MakeReadOnly();
    private static readonly string[] _getVideoInfoFieldNames = new string[] { "handle" };
    private static readonly uint[] _getVideoInfoFieldTags = new uint[] { 8 };
    private GetVideoInfo() { }
    public static GetVideoInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetVideoInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GetVideoInfo ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoInfo__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GetVideoInfo, GetVideoInfo.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoInfo__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _getVideoInfoFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GetVideoInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GetVideoInfo MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetVideoInfo prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GetVideoInfo, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GetVideoInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GetVideoInfo result;

      private GetVideoInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          GetVideoInfo original = result;
          result = new GetVideoInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GetVideoInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GetVideoInfo.Descriptor; }
      }

      public override GetVideoInfo DefaultInstanceForType {
        get { return global::elnoVex.utils.GetVideoInfo.DefaultInstance; }
      }

      public override GetVideoInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GetVideoInfo) {
          return MergeFrom((GetVideoInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GetVideoInfo other) {
        if (other == global::elnoVex.utils.GetVideoInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_getVideoInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _getVideoInfoFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static GetVideoInfo() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GetVideoStats : pb::GeneratedMessage<GetVideoStats, GetVideoStats.Builder> {
    private static readonly GetVideoStats defaultInstance = new GetVideoStats().MakeReadOnly();
    private static readonly string[] _getVideoStatsFieldNames = new string[] { "handle" };
    private static readonly uint[] _getVideoStatsFieldTags = new uint[] { 8 };
    private GetVideoStats() { }
    public static GetVideoStats DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetVideoStats DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GetVideoStats ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoStats__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GetVideoStats, GetVideoStats.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoStats__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _getVideoStatsFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GetVideoStats ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoStats ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoStats ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GetVideoStats MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetVideoStats prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GetVideoStats, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GetVideoStats cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GetVideoStats result;

      private GetVideoStats PrepareBuilder() {
        if (resultIsReadOnly) {
          GetVideoStats original = result;
          result = new GetVideoStats();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GetVideoStats MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GetVideoStats.Descriptor; }
      }

      public override GetVideoStats DefaultInstanceForType {
        get { return global::elnoVex.utils.GetVideoStats.DefaultInstance; }
      }

      public override GetVideoStats BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GetVideoStats) {
          return MergeFrom((GetVideoStats) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GetVideoStats other) {
        if (other == global::elnoVex.utils.GetVideoStats.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_getVideoStatsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _getVideoStatsFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static GetVideoStats() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GetVideoCellInfo : pb::GeneratedMessage<GetVideoCellInfo, GetVideoCellInfo.Builder> {
    private static readonly GetVideoCellInfo defaultInstance = new GetVideoCellInfo().MakeReadOnly();
    private static readonly string[] _getVideoCellInfoFieldNames = new string[] { "handle" };
    private static readonly uint[] _getVideoCellInfoFieldTags = new uint[] { 8 };
    private GetVideoCellInfo() { }
    public static GetVideoCellInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetVideoCellInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GetVideoCellInfo ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoCellInfo__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GetVideoCellInfo, GetVideoCellInfo.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetVideoCellInfo__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _getVideoCellInfoFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GetVideoCellInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetVideoCellInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetVideoCellInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GetVideoCellInfo MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetVideoCellInfo prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GetVideoCellInfo, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GetVideoCellInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GetVideoCellInfo result;

      private GetVideoCellInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          GetVideoCellInfo original = result;
          result = new GetVideoCellInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GetVideoCellInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GetVideoCellInfo.Descriptor; }
      }

      public override GetVideoCellInfo DefaultInstanceForType {
        get { return global::elnoVex.utils.GetVideoCellInfo.DefaultInstance; }
      }

      public override GetVideoCellInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GetVideoCellInfo) {
          return MergeFrom((GetVideoCellInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GetVideoCellInfo other) {
        if (other == global::elnoVex.utils.GetVideoCellInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_getVideoCellInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _getVideoCellInfoFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static GetVideoCellInfo() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class NTPServerSet : pb::GeneratedMessage<NTPServerSet, NTPServerSet.Builder> {
    private static readonly NTPServerSet defaultInstance = new NTPServerSet().MakeReadOnly();
    private static readonly string[] _nTPServerSetFieldNames = new string[] { "ntp1", "ntp2", "ntp3" };
    private static readonly uint[] _nTPServerSetFieldTags = new uint[] { 10, 18, 26 };
    private NTPServerSet() { }
    public static NTPServerSet DefaultInstance {
      get { return defaultInstance; }
    }

    public override NTPServerSet DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override NTPServerSet ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NTPServerSet__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<NTPServerSet, NTPServerSet.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_NTPServerSet__FieldAccessorTable; }
    }

    public const int Ntp1FieldNumber = 1;
    private bool hasNtp1;
    private string ntp1_ = "";
    public bool HasNtp1 {
      get { return hasNtp1; }
    }
    public string Ntp1 {
      get { return ntp1_; }
    }

    public const int Ntp2FieldNumber = 2;
    private bool hasNtp2;
    private string ntp2_ = "";
    public bool HasNtp2 {
      get { return hasNtp2; }
    }
    public string Ntp2 {
      get { return ntp2_; }
    }

    public const int Ntp3FieldNumber = 3;
    private bool hasNtp3;
    private string ntp3_ = "";
    public bool HasNtp3 {
      get { return hasNtp3; }
    }
    public string Ntp3 {
      get { return ntp3_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasNtp1) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _nTPServerSetFieldNames;
      if (hasNtp1) {
        output.WriteString(1, field_names[0], Ntp1);
      }
      if (hasNtp2) {
        output.WriteString(2, field_names[1], Ntp2);
      }
      if (hasNtp3) {
        output.WriteString(3, field_names[2], Ntp3);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasNtp1) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Ntp1);
        }
        if (hasNtp2) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Ntp2);
        }
        if (hasNtp3) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Ntp3);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static NTPServerSet ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NTPServerSet ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static NTPServerSet ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private NTPServerSet MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(NTPServerSet prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<NTPServerSet, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(NTPServerSet cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private NTPServerSet result;

      private NTPServerSet PrepareBuilder() {
        if (resultIsReadOnly) {
          NTPServerSet original = result;
          result = new NTPServerSet();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override NTPServerSet MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.NTPServerSet.Descriptor; }
      }

      public override NTPServerSet DefaultInstanceForType {
        get { return global::elnoVex.utils.NTPServerSet.DefaultInstance; }
      }

      public override NTPServerSet BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is NTPServerSet) {
          return MergeFrom((NTPServerSet) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(NTPServerSet other) {
        if (other == global::elnoVex.utils.NTPServerSet.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasNtp1) {
          Ntp1 = other.Ntp1;
        }
        if (other.HasNtp2) {
          Ntp2 = other.Ntp2;
        }
        if (other.HasNtp3) {
          Ntp3 = other.Ntp3;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_nTPServerSetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _nTPServerSetFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasNtp1 = input.ReadString(ref result.ntp1_);
              break;
            }
            case 18: {
              result.hasNtp2 = input.ReadString(ref result.ntp2_);
              break;
            }
            case 26: {
              result.hasNtp3 = input.ReadString(ref result.ntp3_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasNtp1 {
        get { return result.hasNtp1; }
      }
      public string Ntp1 {
        get { return result.Ntp1; }
        set { SetNtp1(value); }
      }
      public Builder SetNtp1(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasNtp1 = true;
        result.ntp1_ = value;
        return this;
      }
      public Builder ClearNtp1() {
        PrepareBuilder();
        result.hasNtp1 = false;
        result.ntp1_ = "";
        return this;
      }

      public bool HasNtp2 {
        get { return result.hasNtp2; }
      }
      public string Ntp2 {
        get { return result.Ntp2; }
        set { SetNtp2(value); }
      }
      public Builder SetNtp2(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasNtp2 = true;
        result.ntp2_ = value;
        return this;
      }
      public Builder ClearNtp2() {
        PrepareBuilder();
        result.hasNtp2 = false;
        result.ntp2_ = "";
        return this;
      }

      public bool HasNtp3 {
        get { return result.hasNtp3; }
      }
      public string Ntp3 {
        get { return result.Ntp3; }
        set { SetNtp3(value); }
      }
      public Builder SetNtp3(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasNtp3 = true;
        result.ntp3_ = value;
        return this;
      }
      public Builder ClearNtp3() {
        PrepareBuilder();
        result.hasNtp3 = false;
        result.ntp3_ = "";
        return this;
      }

    }
    static NTPServerSet() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GroupModification : pb::GeneratedMessage<GroupModification, GroupModification.Builder> {
    private static readonly GroupModification defaultInstance = new GroupModification().MakeReadOnly();
    private static readonly string[] _groupModificationFieldNames = new string[] { "handle" };
    private static readonly uint[] _groupModificationFieldTags = new uint[] { 8 };
    private GroupModification() { }
    public static GroupModification DefaultInstance {
      get { return defaultInstance; }
    }

    public override GroupModification DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GroupModification ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupModification__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GroupModification, GroupModification.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupModification__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _groupModificationFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GroupModification ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupModification ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupModification ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupModification ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupModification ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupModification ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupModification ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupModification ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupModification ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GroupModification MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GroupModification prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GroupModification, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GroupModification cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GroupModification result;

      private GroupModification PrepareBuilder() {
        if (resultIsReadOnly) {
          GroupModification original = result;
          result = new GroupModification();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GroupModification MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GroupModification.Descriptor; }
      }

      public override GroupModification DefaultInstanceForType {
        get { return global::elnoVex.utils.GroupModification.DefaultInstance; }
      }

      public override GroupModification BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GroupModification) {
          return MergeFrom((GroupModification) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GroupModification other) {
        if (other == global::elnoVex.utils.GroupModification.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_groupModificationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _groupModificationFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static GroupModification() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GroupModificationMulti : pb::GeneratedMessage<GroupModificationMulti, GroupModificationMulti.Builder> {
    private static readonly GroupModificationMulti defaultInstance = new GroupModificationMulti().MakeReadOnly();
    private static readonly string[] _groupModificationMultiFieldNames = new string[] { "handle" };
    private static readonly uint[] _groupModificationMultiFieldTags = new uint[] { 8 };
    private GroupModificationMulti() { }
    public static GroupModificationMulti DefaultInstance {
      get { return defaultInstance; }
    }

    public override GroupModificationMulti DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GroupModificationMulti ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupModificationMulti__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GroupModificationMulti, GroupModificationMulti.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupModificationMulti__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private pbc::PopsicleList<uint> handle_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> HandleList {
      get { return pbc::Lists.AsReadOnly(handle_); }
    }
    public int HandleCount {
      get { return handle_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetHandle(int index) {
      return handle_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _groupModificationMultiFieldNames;
      if (handle_.Count > 0) {
        output.WriteUInt32Array(1, field_names[0], handle_);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        {
          int dataSize = 0;
          foreach (uint element in HandleList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * handle_.Count;
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GroupModificationMulti ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupModificationMulti ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupModificationMulti ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GroupModificationMulti MakeReadOnly() {
      handle_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GroupModificationMulti prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GroupModificationMulti, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GroupModificationMulti cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GroupModificationMulti result;

      private GroupModificationMulti PrepareBuilder() {
        if (resultIsReadOnly) {
          GroupModificationMulti original = result;
          result = new GroupModificationMulti();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GroupModificationMulti MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GroupModificationMulti.Descriptor; }
      }

      public override GroupModificationMulti DefaultInstanceForType {
        get { return global::elnoVex.utils.GroupModificationMulti.DefaultInstance; }
      }

      public override GroupModificationMulti BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GroupModificationMulti) {
          return MergeFrom((GroupModificationMulti) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GroupModificationMulti other) {
        if (other == global::elnoVex.utils.GroupModificationMulti.DefaultInstance) return this;
        PrepareBuilder();
        if (other.handle_.Count != 0) {
          result.handle_.Add(other.handle_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_groupModificationMultiFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _groupModificationMultiFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: case 10: {
              input.ReadUInt32Array(tag, field_name, result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> HandleList {
        get { return PrepareBuilder().handle_; }
      }
      public int HandleCount {
        get { return result.HandleCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetHandle(int index) {
        return result.GetHandle(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(int index, uint value) {
        PrepareBuilder();
        result.handle_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddHandle(uint value) {
        PrepareBuilder();
        result.handle_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeHandle(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.handle_.Add(values);
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.handle_.Clear();
        return this;
      }

    }
    static GroupModificationMulti() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GroupPlay : pb::GeneratedMessage<GroupPlay, GroupPlay.Builder> {
    private static readonly GroupPlay defaultInstance = new GroupPlay().MakeReadOnly();
    private static readonly string[] _groupPlayFieldNames = new string[] { "playparams" };
    private static readonly uint[] _groupPlayFieldTags = new uint[] { 10 };
    private GroupPlay() { }
    public static GroupPlay DefaultInstance {
      get { return defaultInstance; }
    }

    public override GroupPlay DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GroupPlay ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupPlay__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GroupPlay, GroupPlay.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupPlay__FieldAccessorTable; }
    }

    public const int PlayparamsFieldNumber = 1;
    private bool hasPlayparams;
    private global::elnoVex.utils.PlayParams playparams_;
    public bool HasPlayparams {
      get { return hasPlayparams; }
    }
    public global::elnoVex.utils.PlayParams Playparams {
      get { return playparams_ ?? global::elnoVex.utils.PlayParams.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPlayparams) return false;
        if (HasPlayparams) {
          if (!Playparams.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _groupPlayFieldNames;
      if (hasPlayparams) {
        output.WriteMessage(1, field_names[0], Playparams);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasPlayparams) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, Playparams);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GroupPlay ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupPlay ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupPlay ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupPlay ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupPlay ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupPlay ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupPlay ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupPlay ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupPlay ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GroupPlay MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GroupPlay prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GroupPlay, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GroupPlay cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GroupPlay result;

      private GroupPlay PrepareBuilder() {
        if (resultIsReadOnly) {
          GroupPlay original = result;
          result = new GroupPlay();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GroupPlay MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GroupPlay.Descriptor; }
      }

      public override GroupPlay DefaultInstanceForType {
        get { return global::elnoVex.utils.GroupPlay.DefaultInstance; }
      }

      public override GroupPlay BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GroupPlay) {
          return MergeFrom((GroupPlay) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GroupPlay other) {
        if (other == global::elnoVex.utils.GroupPlay.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPlayparams) {
          MergePlayparams(other.Playparams);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_groupPlayFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _groupPlayFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              global::elnoVex.utils.PlayParams.Builder subBuilder = global::elnoVex.utils.PlayParams.CreateBuilder();
              if (result.hasPlayparams) {
                subBuilder.MergeFrom(Playparams);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Playparams = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasPlayparams {
        get { return result.hasPlayparams; }
      }
      public global::elnoVex.utils.PlayParams Playparams {
        get { return result.Playparams; }
        set { SetPlayparams(value); }
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = value;
        return this;
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = builderForValue.Build();
        return this;
      }
      public Builder MergePlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPlayparams &&
            result.playparams_ != global::elnoVex.utils.PlayParams.DefaultInstance) {
            result.playparams_ = global::elnoVex.utils.PlayParams.CreateBuilder(result.playparams_).MergeFrom(value).BuildPartial();
        } else {
          result.playparams_ = value;
        }
        result.hasPlayparams = true;
        return this;
      }
      public Builder ClearPlayparams() {
        PrepareBuilder();
        result.hasPlayparams = false;
        result.playparams_ = null;
        return this;
      }

    }
    static GroupPlay() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GroupStepForward : pb::GeneratedMessage<GroupStepForward, GroupStepForward.Builder> {
    private static readonly GroupStepForward defaultInstance = new GroupStepForward().MakeReadOnly();
    private static readonly string[] _groupStepForwardFieldNames = new string[] { "anchor" };
    private static readonly uint[] _groupStepForwardFieldTags = new uint[] { 8 };
    private GroupStepForward() { }
    public static GroupStepForward DefaultInstance {
      get { return defaultInstance; }
    }

    public override GroupStepForward DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GroupStepForward ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupStepForward__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GroupStepForward, GroupStepForward.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupStepForward__FieldAccessorTable; }
    }

    public const int AnchorFieldNumber = 1;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasAnchor) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _groupStepForwardFieldNames;
      if (hasAnchor) {
        output.WriteInt64(1, field_names[0], Anchor);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Anchor);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GroupStepForward ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupStepForward ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupStepForward ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GroupStepForward MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GroupStepForward prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GroupStepForward, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GroupStepForward cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GroupStepForward result;

      private GroupStepForward PrepareBuilder() {
        if (resultIsReadOnly) {
          GroupStepForward original = result;
          result = new GroupStepForward();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GroupStepForward MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GroupStepForward.Descriptor; }
      }

      public override GroupStepForward DefaultInstanceForType {
        get { return global::elnoVex.utils.GroupStepForward.DefaultInstance; }
      }

      public override GroupStepForward BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GroupStepForward) {
          return MergeFrom((GroupStepForward) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GroupStepForward other) {
        if (other == global::elnoVex.utils.GroupStepForward.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_groupStepForwardFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _groupStepForwardFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

    }
    static GroupStepForward() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GroupStepBackward : pb::GeneratedMessage<GroupStepBackward, GroupStepBackward.Builder> {
    private static readonly GroupStepBackward defaultInstance = new GroupStepBackward().MakeReadOnly();
    private static readonly string[] _groupStepBackwardFieldNames = new string[] { "anchor" };
    private static readonly uint[] _groupStepBackwardFieldTags = new uint[] { 8 };
    private GroupStepBackward() { }
    public static GroupStepBackward DefaultInstance {
      get { return defaultInstance; }
    }

    public override GroupStepBackward DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GroupStepBackward ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupStepBackward__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GroupStepBackward, GroupStepBackward.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GroupStepBackward__FieldAccessorTable; }
    }

    public const int AnchorFieldNumber = 1;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasAnchor) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _groupStepBackwardFieldNames;
      if (hasAnchor) {
        output.WriteInt64(1, field_names[0], Anchor);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Anchor);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GroupStepBackward ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GroupStepBackward ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GroupStepBackward ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GroupStepBackward MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GroupStepBackward prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GroupStepBackward, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GroupStepBackward cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GroupStepBackward result;

      private GroupStepBackward PrepareBuilder() {
        if (resultIsReadOnly) {
          GroupStepBackward original = result;
          result = new GroupStepBackward();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GroupStepBackward MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GroupStepBackward.Descriptor; }
      }

      public override GroupStepBackward DefaultInstanceForType {
        get { return global::elnoVex.utils.GroupStepBackward.DefaultInstance; }
      }

      public override GroupStepBackward BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GroupStepBackward) {
          return MergeFrom((GroupStepBackward) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GroupStepBackward other) {
        if (other == global::elnoVex.utils.GroupStepBackward.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_groupStepBackwardFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _groupStepBackwardFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

    }
    static GroupStepBackward() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class TimeZoneSet : pb::GeneratedMessage<TimeZoneSet, TimeZoneSet.Builder> {
    private static readonly TimeZoneSet defaultInstance = new TimeZoneSet().MakeReadOnly();
    private static readonly string[] _timeZoneSetFieldNames = new string[] { "tz" };
    private static readonly uint[] _timeZoneSetFieldTags = new uint[] { 10 };
    private TimeZoneSet() { }
    public static TimeZoneSet DefaultInstance {
      get { return defaultInstance; }
    }

    public override TimeZoneSet DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override TimeZoneSet ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TimeZoneSet__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<TimeZoneSet, TimeZoneSet.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TimeZoneSet__FieldAccessorTable; }
    }

    public const int TzFieldNumber = 1;
    private bool hasTz;
    private string tz_ = "";
    public bool HasTz {
      get { return hasTz; }
    }
    public string Tz {
      get { return tz_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasTz) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _timeZoneSetFieldNames;
      if (hasTz) {
        output.WriteString(1, field_names[0], Tz);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasTz) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Tz);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static TimeZoneSet ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TimeZoneSet ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TimeZoneSet ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private TimeZoneSet MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TimeZoneSet prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<TimeZoneSet, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(TimeZoneSet cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private TimeZoneSet result;

      private TimeZoneSet PrepareBuilder() {
        if (resultIsReadOnly) {
          TimeZoneSet original = result;
          result = new TimeZoneSet();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override TimeZoneSet MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.TimeZoneSet.Descriptor; }
      }

      public override TimeZoneSet DefaultInstanceForType {
        get { return global::elnoVex.utils.TimeZoneSet.DefaultInstance; }
      }

      public override TimeZoneSet BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is TimeZoneSet) {
          return MergeFrom((TimeZoneSet) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(TimeZoneSet other) {
        if (other == global::elnoVex.utils.TimeZoneSet.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTz) {
          Tz = other.Tz;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_timeZoneSetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _timeZoneSetFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasTz = input.ReadString(ref result.tz_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasTz {
        get { return result.hasTz; }
      }
      public string Tz {
        get { return result.Tz; }
        set { SetTz(value); }
      }
      public Builder SetTz(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTz = true;
        result.tz_ = value;
        return this;
      }
      public Builder ClearTz() {
        PrepareBuilder();
        result.hasTz = false;
        result.tz_ = "";
        return this;
      }

    }
    static TimeZoneSet() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class TSStatus : pb::GeneratedMessage<TSStatus, TSStatus.Builder> {
    private static readonly TSStatus defaultInstance = new TSStatus().MakeReadOnly();
    private static readonly string[] _tSStatusFieldNames = new string[] { "ApiVersion", "AudioIds", "AudioStreamCount", "CPULoad", "ConfigurationStatus", "DesktopConnected", "LayerCount", "LayerIds", "LockOwner", "LockStatus", "SystemVersion", "VideoIds", "VideoStreamCount" };
    private static readonly uint[] _tSStatusFieldTags = new uint[] { 82, 104, 96, 48, 26, 72, 32, 56, 18, 8, 90, 64, 40 };
    private TSStatus() { }
    public static TSStatus DefaultInstance {
      get { return defaultInstance; }
    }

    public override TSStatus DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override TSStatus ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TSStatus__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<TSStatus, TSStatus.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TSStatus__FieldAccessorTable; }
    }

    public const int LockStatusFieldNumber = 1;
    private bool hasLockStatus;
    private bool lockStatus_ = false;
    public bool HasLockStatus {
      get { return hasLockStatus; }
    }
    public bool LockStatus {
      get { return lockStatus_; }
    }

    public const int LockOwnerFieldNumber = 2;
    private bool hasLockOwner;
    private string lockOwner_ = "";
    public bool HasLockOwner {
      get { return hasLockOwner; }
    }
    public string LockOwner {
      get { return lockOwner_; }
    }

    public const int ConfigurationStatusFieldNumber = 3;
    private bool hasConfigurationStatus;
    private string configurationStatus_ = "";
    public bool HasConfigurationStatus {
      get { return hasConfigurationStatus; }
    }
    public string ConfigurationStatus {
      get { return configurationStatus_; }
    }

    public const int LayerCountFieldNumber = 4;
    private bool hasLayerCount;
    private int layerCount_ = 0;
    public bool HasLayerCount {
      get { return hasLayerCount; }
    }
    public int LayerCount {
      get { return layerCount_; }
    }

    public const int VideoStreamCountFieldNumber = 5;
    private bool hasVideoStreamCount;
    private int videoStreamCount_ = 0;
    public bool HasVideoStreamCount {
      get { return hasVideoStreamCount; }
    }
    public int VideoStreamCount {
      get { return videoStreamCount_; }
    }

    public const int CPULoadFieldNumber = 6;
    private bool hasCPULoad;
    private int cPULoad_ = 0;
    public bool HasCPULoad {
      get { return hasCPULoad; }
    }
    public int CPULoad {
      get { return cPULoad_; }
    }

    public const int LayerIdsFieldNumber = 7;
    private pbc::PopsicleList<uint> layerIds_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> LayerIdsList {
      get { return pbc::Lists.AsReadOnly(layerIds_); }
    }
    public int LayerIdsCount {
      get { return layerIds_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetLayerIds(int index) {
      return layerIds_[index];
    }

    public const int VideoIdsFieldNumber = 8;
    private pbc::PopsicleList<uint> videoIds_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> VideoIdsList {
      get { return pbc::Lists.AsReadOnly(videoIds_); }
    }
    public int VideoIdsCount {
      get { return videoIds_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetVideoIds(int index) {
      return videoIds_[index];
    }

    public const int DesktopConnectedFieldNumber = 9;
    private bool hasDesktopConnected;
    private bool desktopConnected_ = false;
    public bool HasDesktopConnected {
      get { return hasDesktopConnected; }
    }
    public bool DesktopConnected {
      get { return desktopConnected_; }
    }

    public const int ApiVersionFieldNumber = 10;
    private bool hasApiVersion;
    private string apiVersion_ = "";
    public bool HasApiVersion {
      get { return hasApiVersion; }
    }
    public string ApiVersion {
      get { return apiVersion_; }
    }

    public const int SystemVersionFieldNumber = 11;
    private bool hasSystemVersion;
    private string systemVersion_ = "";
    public bool HasSystemVersion {
      get { return hasSystemVersion; }
    }
    public string SystemVersion {
      get { return systemVersion_; }
    }

    public const int AudioStreamCountFieldNumber = 12;
    private bool hasAudioStreamCount;
    private int audioStreamCount_ = 0;
    public bool HasAudioStreamCount {
      get { return hasAudioStreamCount; }
    }
    public int AudioStreamCount {
      get { return audioStreamCount_; }
    }

    public const int AudioIdsFieldNumber = 13;
    private pbc::PopsicleList<uint> audioIds_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> AudioIdsList {
      get { return pbc::Lists.AsReadOnly(audioIds_); }
    }
    public int AudioIdsCount {
      get { return audioIds_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetAudioIds(int index) {
      return audioIds_[index];
    }

    public override bool IsInitialized {
      get {
        if (!hasLockStatus) return false;
        if (!hasLockOwner) return false;
        if (!hasConfigurationStatus) return false;
        if (!hasLayerCount) return false;
        if (!hasVideoStreamCount) return false;
        if (!hasCPULoad) return false;
        if (!hasApiVersion) return false;
        if (!hasSystemVersion) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _tSStatusFieldNames;
      if (hasLockStatus) {
        output.WriteBool(1, field_names[9], LockStatus);
      }
      if (hasLockOwner) {
        output.WriteString(2, field_names[8], LockOwner);
      }
      if (hasConfigurationStatus) {
        output.WriteString(3, field_names[4], ConfigurationStatus);
      }
      if (hasLayerCount) {
        output.WriteInt32(4, field_names[6], LayerCount);
      }
      if (hasVideoStreamCount) {
        output.WriteInt32(5, field_names[12], VideoStreamCount);
      }
      if (hasCPULoad) {
        output.WriteInt32(6, field_names[3], CPULoad);
      }
      if (layerIds_.Count > 0) {
        output.WriteUInt32Array(7, field_names[7], layerIds_);
      }
      if (videoIds_.Count > 0) {
        output.WriteUInt32Array(8, field_names[11], videoIds_);
      }
      if (hasDesktopConnected) {
        output.WriteBool(9, field_names[5], DesktopConnected);
      }
      if (hasApiVersion) {
        output.WriteString(10, field_names[0], ApiVersion);
      }
      if (hasSystemVersion) {
        output.WriteString(11, field_names[10], SystemVersion);
      }
      if (hasAudioStreamCount) {
        output.WriteInt32(12, field_names[2], AudioStreamCount);
      }
      if (audioIds_.Count > 0) {
        output.WriteUInt32Array(13, field_names[1], audioIds_);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasLockStatus) {
          size += pb::CodedOutputStream.ComputeBoolSize(1, LockStatus);
        }
        if (hasLockOwner) {
          size += pb::CodedOutputStream.ComputeStringSize(2, LockOwner);
        }
        if (hasConfigurationStatus) {
          size += pb::CodedOutputStream.ComputeStringSize(3, ConfigurationStatus);
        }
        if (hasLayerCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, LayerCount);
        }
        if (hasVideoStreamCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, VideoStreamCount);
        }
        if (hasCPULoad) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, CPULoad);
        }
        {
          int dataSize = 0;
          foreach (uint element in LayerIdsList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * layerIds_.Count;
        }
        {
          int dataSize = 0;
          foreach (uint element in VideoIdsList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * videoIds_.Count;
        }
        if (hasDesktopConnected) {
          size += pb::CodedOutputStream.ComputeBoolSize(9, DesktopConnected);
        }
        if (hasApiVersion) {
          size += pb::CodedOutputStream.ComputeStringSize(10, ApiVersion);
        }
        if (hasSystemVersion) {
          size += pb::CodedOutputStream.ComputeStringSize(11, SystemVersion);
        }
        if (hasAudioStreamCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(12, AudioStreamCount);
        }
        {
          int dataSize = 0;
          foreach (uint element in AudioIdsList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * audioIds_.Count;
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static TSStatus ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TSStatus ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TSStatus ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TSStatus ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TSStatus ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TSStatus ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TSStatus ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TSStatus ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TSStatus ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private TSStatus MakeReadOnly() {
      layerIds_.MakeReadOnly();
      videoIds_.MakeReadOnly();
      audioIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TSStatus prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<TSStatus, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(TSStatus cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private TSStatus result;

      private TSStatus PrepareBuilder() {
        if (resultIsReadOnly) {
          TSStatus original = result;
          result = new TSStatus();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override TSStatus MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.TSStatus.Descriptor; }
      }

      public override TSStatus DefaultInstanceForType {
        get { return global::elnoVex.utils.TSStatus.DefaultInstance; }
      }

      public override TSStatus BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is TSStatus) {
          return MergeFrom((TSStatus) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(TSStatus other) {
        if (other == global::elnoVex.utils.TSStatus.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasLockStatus) {
          LockStatus = other.LockStatus;
        }
        if (other.HasLockOwner) {
          LockOwner = other.LockOwner;
        }
        if (other.HasConfigurationStatus) {
          ConfigurationStatus = other.ConfigurationStatus;
        }
        if (other.HasLayerCount) {
          LayerCount = other.LayerCount;
        }
        if (other.HasVideoStreamCount) {
          VideoStreamCount = other.VideoStreamCount;
        }
        if (other.HasCPULoad) {
          CPULoad = other.CPULoad;
        }
        if (other.layerIds_.Count != 0) {
          result.layerIds_.Add(other.layerIds_);
        }
        if (other.videoIds_.Count != 0) {
          result.videoIds_.Add(other.videoIds_);
        }
        if (other.HasDesktopConnected) {
          DesktopConnected = other.DesktopConnected;
        }
        if (other.HasApiVersion) {
          ApiVersion = other.ApiVersion;
        }
        if (other.HasSystemVersion) {
          SystemVersion = other.SystemVersion;
        }
        if (other.HasAudioStreamCount) {
          AudioStreamCount = other.AudioStreamCount;
        }
        if (other.audioIds_.Count != 0) {
          result.audioIds_.Add(other.audioIds_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_tSStatusFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _tSStatusFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasLockStatus = input.ReadBool(ref result.lockStatus_);
              break;
            }
            case 18: {
              result.hasLockOwner = input.ReadString(ref result.lockOwner_);
              break;
            }
            case 26: {
              result.hasConfigurationStatus = input.ReadString(ref result.configurationStatus_);
              break;
            }
            case 32: {
              result.hasLayerCount = input.ReadInt32(ref result.layerCount_);
              break;
            }
            case 40: {
              result.hasVideoStreamCount = input.ReadInt32(ref result.videoStreamCount_);
              break;
            }
            case 48: {
              result.hasCPULoad = input.ReadInt32(ref result.cPULoad_);
              break;
            }
            case 56: case 58: {
              input.ReadUInt32Array(tag, field_name, result.layerIds_);
              break;
            }
            case 64: case 66: {
              input.ReadUInt32Array(tag, field_name, result.videoIds_);
              break;
            }
            case 72: {
              result.hasDesktopConnected = input.ReadBool(ref result.desktopConnected_);
              break;
            }
            case 82: {
              result.hasApiVersion = input.ReadString(ref result.apiVersion_);
              break;
            }
            case 90: {
              result.hasSystemVersion = input.ReadString(ref result.systemVersion_);
              break;
            }
            case 96: {
              result.hasAudioStreamCount = input.ReadInt32(ref result.audioStreamCount_);
              break;
            }
            case 104: case 106: {
              input.ReadUInt32Array(tag, field_name, result.audioIds_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasLockStatus {
        get { return result.hasLockStatus; }
      }
      public bool LockStatus {
        get { return result.LockStatus; }
        set { SetLockStatus(value); }
      }
      public Builder SetLockStatus(bool value) {
        PrepareBuilder();
        result.hasLockStatus = true;
        result.lockStatus_ = value;
        return this;
      }
      public Builder ClearLockStatus() {
        PrepareBuilder();
        result.hasLockStatus = false;
        result.lockStatus_ = false;
        return this;
      }

      public bool HasLockOwner {
        get { return result.hasLockOwner; }
      }
      public string LockOwner {
        get { return result.LockOwner; }
        set { SetLockOwner(value); }
      }
      public Builder SetLockOwner(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLockOwner = true;
        result.lockOwner_ = value;
        return this;
      }
      public Builder ClearLockOwner() {
        PrepareBuilder();
        result.hasLockOwner = false;
        result.lockOwner_ = "";
        return this;
      }

      public bool HasConfigurationStatus {
        get { return result.hasConfigurationStatus; }
      }
      public string ConfigurationStatus {
        get { return result.ConfigurationStatus; }
        set { SetConfigurationStatus(value); }
      }
      public Builder SetConfigurationStatus(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasConfigurationStatus = true;
        result.configurationStatus_ = value;
        return this;
      }
      public Builder ClearConfigurationStatus() {
        PrepareBuilder();
        result.hasConfigurationStatus = false;
        result.configurationStatus_ = "";
        return this;
      }

      public bool HasLayerCount {
        get { return result.hasLayerCount; }
      }
      public int LayerCount {
        get { return result.LayerCount; }
        set { SetLayerCount(value); }
      }
      public Builder SetLayerCount(int value) {
        PrepareBuilder();
        result.hasLayerCount = true;
        result.layerCount_ = value;
        return this;
      }
      public Builder ClearLayerCount() {
        PrepareBuilder();
        result.hasLayerCount = false;
        result.layerCount_ = 0;
        return this;
      }

      public bool HasVideoStreamCount {
        get { return result.hasVideoStreamCount; }
      }
      public int VideoStreamCount {
        get { return result.VideoStreamCount; }
        set { SetVideoStreamCount(value); }
      }
      public Builder SetVideoStreamCount(int value) {
        PrepareBuilder();
        result.hasVideoStreamCount = true;
        result.videoStreamCount_ = value;
        return this;
      }
      public Builder ClearVideoStreamCount() {
        PrepareBuilder();
        result.hasVideoStreamCount = false;
        result.videoStreamCount_ = 0;
        return this;
      }

      public bool HasCPULoad {
        get { return result.hasCPULoad; }
      }
      public int CPULoad {
        get { return result.CPULoad; }
        set { SetCPULoad(value); }
      }
      public Builder SetCPULoad(int value) {
        PrepareBuilder();
        result.hasCPULoad = true;
        result.cPULoad_ = value;
        return this;
      }
      public Builder ClearCPULoad() {
        PrepareBuilder();
        result.hasCPULoad = false;
        result.cPULoad_ = 0;
        return this;
      }

      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> LayerIdsList {
        get { return PrepareBuilder().layerIds_; }
      }
      public int LayerIdsCount {
        get { return result.LayerIdsCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetLayerIds(int index) {
        return result.GetLayerIds(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetLayerIds(int index, uint value) {
        PrepareBuilder();
        result.layerIds_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddLayerIds(uint value) {
        PrepareBuilder();
        result.layerIds_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeLayerIds(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.layerIds_.Add(values);
        return this;
      }
      public Builder ClearLayerIds() {
        PrepareBuilder();
        result.layerIds_.Clear();
        return this;
      }

      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> VideoIdsList {
        get { return PrepareBuilder().videoIds_; }
      }
      public int VideoIdsCount {
        get { return result.VideoIdsCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetVideoIds(int index) {
        return result.GetVideoIds(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetVideoIds(int index, uint value) {
        PrepareBuilder();
        result.videoIds_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddVideoIds(uint value) {
        PrepareBuilder();
        result.videoIds_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeVideoIds(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.videoIds_.Add(values);
        return this;
      }
      public Builder ClearVideoIds() {
        PrepareBuilder();
        result.videoIds_.Clear();
        return this;
      }

      public bool HasDesktopConnected {
        get { return result.hasDesktopConnected; }
      }
      public bool DesktopConnected {
        get { return result.DesktopConnected; }
        set { SetDesktopConnected(value); }
      }
      public Builder SetDesktopConnected(bool value) {
        PrepareBuilder();
        result.hasDesktopConnected = true;
        result.desktopConnected_ = value;
        return this;
      }
      public Builder ClearDesktopConnected() {
        PrepareBuilder();
        result.hasDesktopConnected = false;
        result.desktopConnected_ = false;
        return this;
      }

      public bool HasApiVersion {
        get { return result.hasApiVersion; }
      }
      public string ApiVersion {
        get { return result.ApiVersion; }
        set { SetApiVersion(value); }
      }
      public Builder SetApiVersion(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasApiVersion = true;
        result.apiVersion_ = value;
        return this;
      }
      public Builder ClearApiVersion() {
        PrepareBuilder();
        result.hasApiVersion = false;
        result.apiVersion_ = "";
        return this;
      }

      public bool HasSystemVersion {
        get { return result.hasSystemVersion; }
      }
      public string SystemVersion {
        get { return result.SystemVersion; }
        set { SetSystemVersion(value); }
      }
      public Builder SetSystemVersion(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSystemVersion = true;
        result.systemVersion_ = value;
        return this;
      }
      public Builder ClearSystemVersion() {
        PrepareBuilder();
        result.hasSystemVersion = false;
        result.systemVersion_ = "";
        return this;
      }

      public bool HasAudioStreamCount {
        get { return result.hasAudioStreamCount; }
      }
      public int AudioStreamCount {
        get { return result.AudioStreamCount; }
        set { SetAudioStreamCount(value); }
      }
      public Builder SetAudioStreamCount(int value) {
        PrepareBuilder();
        result.hasAudioStreamCount = true;
        result.audioStreamCount_ = value;
        return this;
      }
      public Builder ClearAudioStreamCount() {
        PrepareBuilder();
        result.hasAudioStreamCount = false;
        result.audioStreamCount_ = 0;
        return this;
      }

      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> AudioIdsList {
        get { return PrepareBuilder().audioIds_; }
      }
      public int AudioIdsCount {
        get { return result.AudioIdsCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetAudioIds(int index) {
        return result.GetAudioIds(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetAudioIds(int index, uint value) {
        PrepareBuilder();
        result.audioIds_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddAudioIds(uint value) {
        PrepareBuilder();
        result.audioIds_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeAudioIds(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.audioIds_.Add(values);
        return this;
      }
      public Builder ClearAudioIds() {
        PrepareBuilder();
        result.audioIds_.Clear();
        return this;
      }

    }
    static TSStatus() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class TSGroupStatus : pb::GeneratedMessage<TSGroupStatus, TSGroupStatus.Builder> {
    private static readonly TSGroupStatus defaultInstance = new TSGroupStatus().MakeReadOnly();
    private static readonly string[] _tSGroupStatusFieldNames = new string[] { "Handles" };
    private static readonly uint[] _tSGroupStatusFieldTags = new uint[] { 8 };
    private TSGroupStatus() { }
    public static TSGroupStatus DefaultInstance {
      get { return defaultInstance; }
    }

    public override TSGroupStatus DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override TSGroupStatus ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TSGroupStatus__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<TSGroupStatus, TSGroupStatus.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_TSGroupStatus__FieldAccessorTable; }
    }

    public const int HandlesFieldNumber = 1;
    private pbc::PopsicleList<uint> handles_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> HandlesList {
      get { return pbc::Lists.AsReadOnly(handles_); }
    }
    public int HandlesCount {
      get { return handles_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetHandles(int index) {
      return handles_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _tSGroupStatusFieldNames;
      if (handles_.Count > 0) {
        output.WriteUInt32Array(1, field_names[0], handles_);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        {
          int dataSize = 0;
          foreach (uint element in HandlesList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * handles_.Count;
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static TSGroupStatus ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TSGroupStatus ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static TSGroupStatus ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private TSGroupStatus MakeReadOnly() {
      handles_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TSGroupStatus prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<TSGroupStatus, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(TSGroupStatus cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private TSGroupStatus result;

      private TSGroupStatus PrepareBuilder() {
        if (resultIsReadOnly) {
          TSGroupStatus original = result;
          result = new TSGroupStatus();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override TSGroupStatus MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.TSGroupStatus.Descriptor; }
      }

      public override TSGroupStatus DefaultInstanceForType {
        get { return global::elnoVex.utils.TSGroupStatus.DefaultInstance; }
      }

      public override TSGroupStatus BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is TSGroupStatus) {
          return MergeFrom((TSGroupStatus) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(TSGroupStatus other) {
        if (other == global::elnoVex.utils.TSGroupStatus.DefaultInstance) return this;
        PrepareBuilder();
        if (other.handles_.Count != 0) {
          result.handles_.Add(other.handles_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_tSGroupStatusFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _tSGroupStatusFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: case 10: {
              input.ReadUInt32Array(tag, field_name, result.handles_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> HandlesList {
        get { return PrepareBuilder().handles_; }
      }
      public int HandlesCount {
        get { return result.HandlesCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetHandles(int index) {
        return result.GetHandles(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandles(int index, uint value) {
        PrepareBuilder();
        result.handles_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddHandles(uint value) {
        PrepareBuilder();
        result.handles_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeHandles(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.handles_.Add(values);
        return this;
      }
      public Builder ClearHandles() {
        PrepareBuilder();
        result.handles_.Clear();
        return this;
      }

    }
    static TSGroupStatus() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class FileDownload : pb::GeneratedMessage<FileDownload, FileDownload.Builder> {
    private static readonly FileDownload defaultInstance = new FileDownload().MakeReadOnly();
    private static readonly string[] _fileDownloadFieldNames = new string[] { "checksumPath", "filePath" };
    private static readonly uint[] _fileDownloadFieldTags = new uint[] { 10, 18 };
    private FileDownload() { }
    public static FileDownload DefaultInstance {
      get { return defaultInstance; }
    }

    public override FileDownload DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override FileDownload ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FileDownload__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<FileDownload, FileDownload.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FileDownload__FieldAccessorTable; }
    }

    public const int ChecksumPathFieldNumber = 1;
    private bool hasChecksumPath;
    private string checksumPath_ = "";
    public bool HasChecksumPath {
      get { return hasChecksumPath; }
    }
    public string ChecksumPath {
      get { return checksumPath_; }
    }

    public const int FilePathFieldNumber = 2;
    private bool hasFilePath;
    private string filePath_ = "";
    public bool HasFilePath {
      get { return hasFilePath; }
    }
    public string FilePath {
      get { return filePath_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _fileDownloadFieldNames;
      if (hasChecksumPath) {
        output.WriteString(1, field_names[0], ChecksumPath);
      }
      if (hasFilePath) {
        output.WriteString(2, field_names[1], FilePath);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasChecksumPath) {
          size += pb::CodedOutputStream.ComputeStringSize(1, ChecksumPath);
        }
        if (hasFilePath) {
          size += pb::CodedOutputStream.ComputeStringSize(2, FilePath);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static FileDownload ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FileDownload ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FileDownload ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FileDownload ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FileDownload ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FileDownload ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FileDownload ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FileDownload ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FileDownload ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private FileDownload MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(FileDownload prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<FileDownload, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(FileDownload cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private FileDownload result;

      private FileDownload PrepareBuilder() {
        if (resultIsReadOnly) {
          FileDownload original = result;
          result = new FileDownload();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override FileDownload MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.FileDownload.Descriptor; }
      }

      public override FileDownload DefaultInstanceForType {
        get { return global::elnoVex.utils.FileDownload.DefaultInstance; }
      }

      public override FileDownload BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is FileDownload) {
          return MergeFrom((FileDownload) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(FileDownload other) {
        if (other == global::elnoVex.utils.FileDownload.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasChecksumPath) {
          ChecksumPath = other.ChecksumPath;
        }
        if (other.HasFilePath) {
          FilePath = other.FilePath;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_fileDownloadFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _fileDownloadFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasChecksumPath = input.ReadString(ref result.checksumPath_);
              break;
            }
            case 18: {
              result.hasFilePath = input.ReadString(ref result.filePath_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasChecksumPath {
        get { return result.hasChecksumPath; }
      }
      public string ChecksumPath {
        get { return result.ChecksumPath; }
        set { SetChecksumPath(value); }
      }
      public Builder SetChecksumPath(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasChecksumPath = true;
        result.checksumPath_ = value;
        return this;
      }
      public Builder ClearChecksumPath() {
        PrepareBuilder();
        result.hasChecksumPath = false;
        result.checksumPath_ = "";
        return this;
      }

      public bool HasFilePath {
        get { return result.hasFilePath; }
      }
      public string FilePath {
        get { return result.FilePath; }
        set { SetFilePath(value); }
      }
      public Builder SetFilePath(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFilePath = true;
        result.filePath_ = value;
        return this;
      }
      public Builder ClearFilePath() {
        PrepareBuilder();
        result.hasFilePath = false;
        result.filePath_ = "";
        return this;
      }

    }
    static FileDownload() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class FileInstall : pb::GeneratedMessage<FileInstall, FileInstall.Builder> {
    private static readonly FileInstall defaultInstance = new FileInstall().MakeReadOnly();
    private static readonly string[] _fileInstallFieldNames = new string[] { "fileName" };
    private static readonly uint[] _fileInstallFieldTags = new uint[] { 10 };
    private FileInstall() { }
    public static FileInstall DefaultInstance {
      get { return defaultInstance; }
    }

    public override FileInstall DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override FileInstall ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FileInstall__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<FileInstall, FileInstall.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FileInstall__FieldAccessorTable; }
    }

    public const int FileNameFieldNumber = 1;
    private bool hasFileName;
    private string fileName_ = "";
    public bool HasFileName {
      get { return hasFileName; }
    }
    public string FileName {
      get { return fileName_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _fileInstallFieldNames;
      if (hasFileName) {
        output.WriteString(1, field_names[0], FileName);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasFileName) {
          size += pb::CodedOutputStream.ComputeStringSize(1, FileName);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static FileInstall ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FileInstall ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FileInstall ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FileInstall ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FileInstall ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FileInstall ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FileInstall ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FileInstall ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FileInstall ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private FileInstall MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(FileInstall prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<FileInstall, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(FileInstall cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private FileInstall result;

      private FileInstall PrepareBuilder() {
        if (resultIsReadOnly) {
          FileInstall original = result;
          result = new FileInstall();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override FileInstall MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.FileInstall.Descriptor; }
      }

      public override FileInstall DefaultInstanceForType {
        get { return global::elnoVex.utils.FileInstall.DefaultInstance; }
      }

      public override FileInstall BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is FileInstall) {
          return MergeFrom((FileInstall) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(FileInstall other) {
        if (other == global::elnoVex.utils.FileInstall.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasFileName) {
          FileName = other.FileName;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_fileInstallFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _fileInstallFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasFileName = input.ReadString(ref result.fileName_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasFileName {
        get { return result.hasFileName; }
      }
      public string FileName {
        get { return result.FileName; }
        set { SetFileName(value); }
      }
      public Builder SetFileName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFileName = true;
        result.fileName_ = value;
        return this;
      }
      public Builder ClearFileName() {
        PrepareBuilder();
        result.hasFileName = false;
        result.fileName_ = "";
        return this;
      }

    }
    static FileInstall() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SyslogMark : pb::GeneratedMessage<SyslogMark, SyslogMark.Builder> {
    private static readonly SyslogMark defaultInstance = new SyslogMark().MakeReadOnly();
    private static readonly string[] _syslogMarkFieldNames = new string[] { "tag" };
    private static readonly uint[] _syslogMarkFieldTags = new uint[] { 10 };
    private SyslogMark() { }
    public static SyslogMark DefaultInstance {
      get { return defaultInstance; }
    }

    public override SyslogMark DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override SyslogMark ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SyslogMark__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<SyslogMark, SyslogMark.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_SyslogMark__FieldAccessorTable; }
    }

    public const int TagFieldNumber = 1;
    private bool hasTag;
    private string tag_ = "";
    public bool HasTag {
      get { return hasTag; }
    }
    public string Tag {
      get { return tag_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _syslogMarkFieldNames;
      if (hasTag) {
        output.WriteString(1, field_names[0], Tag);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasTag) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Tag);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static SyslogMark ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyslogMark ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SyslogMark ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyslogMark ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SyslogMark ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SyslogMark ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SyslogMark ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SyslogMark ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SyslogMark ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private SyslogMark MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SyslogMark prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<SyslogMark, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SyslogMark cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private SyslogMark result;

      private SyslogMark PrepareBuilder() {
        if (resultIsReadOnly) {
          SyslogMark original = result;
          result = new SyslogMark();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override SyslogMark MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.SyslogMark.Descriptor; }
      }

      public override SyslogMark DefaultInstanceForType {
        get { return global::elnoVex.utils.SyslogMark.DefaultInstance; }
      }

      public override SyslogMark BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is SyslogMark) {
          return MergeFrom((SyslogMark) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SyslogMark other) {
        if (other == global::elnoVex.utils.SyslogMark.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTag) {
          Tag = other.Tag;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_syslogMarkFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _syslogMarkFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasTag = input.ReadString(ref result.tag_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasTag {
        get { return result.hasTag; }
      }
      public string Tag {
        get { return result.Tag; }
        set { SetTag(value); }
      }
      public Builder SetTag(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTag = true;
        result.tag_ = value;
        return this;
      }
      public Builder ClearTag() {
        PrepareBuilder();
        result.hasTag = false;
        result.tag_ = "";
        return this;
      }

    }
    static SyslogMark() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoSetMaxToPrimary : pb::GeneratedMessage<VideoSetMaxToPrimary, VideoSetMaxToPrimary.Builder> {
    private static readonly VideoSetMaxToPrimary defaultInstance = new VideoSetMaxToPrimary().MakeReadOnly();
    private static readonly string[] _videoSetMaxToPrimaryFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoSetMaxToPrimaryFieldTags = new uint[] { 8 };
    private VideoSetMaxToPrimary() { }
    public static VideoSetMaxToPrimary DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoSetMaxToPrimary DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoSetMaxToPrimary ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoSetMaxToPrimary, VideoSetMaxToPrimary.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToPrimary__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoSetMaxToPrimaryFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoSetMaxToPrimary ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToPrimary ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoSetMaxToPrimary MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoSetMaxToPrimary prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoSetMaxToPrimary, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoSetMaxToPrimary cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoSetMaxToPrimary result;

      private VideoSetMaxToPrimary PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoSetMaxToPrimary original = result;
          result = new VideoSetMaxToPrimary();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoSetMaxToPrimary MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoSetMaxToPrimary.Descriptor; }
      }

      public override VideoSetMaxToPrimary DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoSetMaxToPrimary.DefaultInstance; }
      }

      public override VideoSetMaxToPrimary BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoSetMaxToPrimary) {
          return MergeFrom((VideoSetMaxToPrimary) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoSetMaxToPrimary other) {
        if (other == global::elnoVex.utils.VideoSetMaxToPrimary.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoSetMaxToPrimaryFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoSetMaxToPrimaryFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoSetMaxToPrimary() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoSetMaxToSecondary : pb::GeneratedMessage<VideoSetMaxToSecondary, VideoSetMaxToSecondary.Builder> {
    private static readonly VideoSetMaxToSecondary defaultInstance = new VideoSetMaxToSecondary().MakeReadOnly();
    private static readonly string[] _videoSetMaxToSecondaryFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoSetMaxToSecondaryFieldTags = new uint[] { 8 };
    private VideoSetMaxToSecondary() { }
    public static VideoSetMaxToSecondary DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoSetMaxToSecondary DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoSetMaxToSecondary ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoSetMaxToSecondary, VideoSetMaxToSecondary.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToSecondary__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoSetMaxToSecondaryFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoSetMaxToSecondary ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToSecondary ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoSetMaxToSecondary MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoSetMaxToSecondary prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoSetMaxToSecondary, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoSetMaxToSecondary cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoSetMaxToSecondary result;

      private VideoSetMaxToSecondary PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoSetMaxToSecondary original = result;
          result = new VideoSetMaxToSecondary();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoSetMaxToSecondary MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoSetMaxToSecondary.Descriptor; }
      }

      public override VideoSetMaxToSecondary DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoSetMaxToSecondary.DefaultInstance; }
      }

      public override VideoSetMaxToSecondary BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoSetMaxToSecondary) {
          return MergeFrom((VideoSetMaxToSecondary) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoSetMaxToSecondary other) {
        if (other == global::elnoVex.utils.VideoSetMaxToSecondary.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoSetMaxToSecondaryFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoSetMaxToSecondaryFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoSetMaxToSecondary() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoSetMaxToIFrame : pb::GeneratedMessage<VideoSetMaxToIFrame, VideoSetMaxToIFrame.Builder> {
    private static readonly VideoSetMaxToIFrame defaultInstance = new VideoSetMaxToIFrame().MakeReadOnly();
    private static readonly string[] _videoSetMaxToIFrameFieldNames = new string[] { "handle" };
    private static readonly uint[] _videoSetMaxToIFrameFieldTags = new uint[] { 8 };
    private VideoSetMaxToIFrame() { }
    public static VideoSetMaxToIFrame DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoSetMaxToIFrame DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoSetMaxToIFrame ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoSetMaxToIFrame, VideoSetMaxToIFrame.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoSetMaxToIFrame__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoSetMaxToIFrameFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoSetMaxToIFrame ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoSetMaxToIFrame ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoSetMaxToIFrame MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoSetMaxToIFrame prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoSetMaxToIFrame, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoSetMaxToIFrame cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoSetMaxToIFrame result;

      private VideoSetMaxToIFrame PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoSetMaxToIFrame original = result;
          result = new VideoSetMaxToIFrame();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoSetMaxToIFrame MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoSetMaxToIFrame.Descriptor; }
      }

      public override VideoSetMaxToIFrame DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoSetMaxToIFrame.DefaultInstance; }
      }

      public override VideoSetMaxToIFrame BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoSetMaxToIFrame) {
          return MergeFrom((VideoSetMaxToIFrame) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoSetMaxToIFrame other) {
        if (other == global::elnoVex.utils.VideoSetMaxToIFrame.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoSetMaxToIFrameFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoSetMaxToIFrameFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static VideoSetMaxToIFrame() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class AudioAdd : pb::GeneratedMessage<AudioAdd, AudioAdd.Builder> {
    private static readonly AudioAdd defaultInstance = new AudioAdd().MakeReadOnly();
    private static readonly string[] _audioAddFieldNames = new string[] { "anchor", "forceTcp", "initiate", "speed", "url", "xmlPipeline" };
    private static readonly uint[] _audioAddFieldTags = new uint[] { 16, 48, 24, 33, 10, 42 };
    private AudioAdd() { }
    public static AudioAdd DefaultInstance {
      get { return defaultInstance; }
    }

    public override AudioAdd DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override AudioAdd ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioAdd__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<AudioAdd, AudioAdd.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioAdd__FieldAccessorTable; }
    }

    public const int UrlFieldNumber = 1;
    private bool hasUrl;
    private string url_ = "";
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }

    public const int AnchorFieldNumber = 2;
    private bool hasAnchor;
    private long anchor_ = 0L;
    public bool HasAnchor {
      get { return hasAnchor; }
    }
    public long Anchor {
      get { return anchor_; }
    }

    public const int InitiateFieldNumber = 3;
    private bool hasInitiate;
    private long initiate_ = 0L;
    public bool HasInitiate {
      get { return hasInitiate; }
    }
    public long Initiate {
      get { return initiate_; }
    }

    public const int SpeedFieldNumber = 4;
    private bool hasSpeed;
    private double speed_ = 0D;
    public bool HasSpeed {
      get { return hasSpeed; }
    }
    public double Speed {
      get { return speed_; }
    }

    public const int XmlPipelineFieldNumber = 5;
    private bool hasXmlPipeline;
    private string xmlPipeline_ = "";
    public bool HasXmlPipeline {
      get { return hasXmlPipeline; }
    }
    public string XmlPipeline {
      get { return xmlPipeline_; }
    }

    public const int ForceTcpFieldNumber = 6;
    private bool hasForceTcp;
    private bool forceTcp_ = false;
    public bool HasForceTcp {
      get { return hasForceTcp; }
    }
    public bool ForceTcp {
      get { return forceTcp_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasUrl) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _audioAddFieldNames;
      if (hasUrl) {
        output.WriteString(1, field_names[4], Url);
      }
      if (hasAnchor) {
        output.WriteInt64(2, field_names[0], Anchor);
      }
      if (hasInitiate) {
        output.WriteInt64(3, field_names[2], Initiate);
      }
      if (hasSpeed) {
        output.WriteDouble(4, field_names[3], Speed);
      }
      if (hasXmlPipeline) {
        output.WriteString(5, field_names[5], XmlPipeline);
      }
      if (hasForceTcp) {
        output.WriteBool(6, field_names[1], ForceTcp);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Url);
        }
        if (hasAnchor) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, Anchor);
        }
        if (hasInitiate) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, Initiate);
        }
        if (hasSpeed) {
          size += pb::CodedOutputStream.ComputeDoubleSize(4, Speed);
        }
        if (hasXmlPipeline) {
          size += pb::CodedOutputStream.ComputeStringSize(5, XmlPipeline);
        }
        if (hasForceTcp) {
          size += pb::CodedOutputStream.ComputeBoolSize(6, ForceTcp);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static AudioAdd ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioAdd ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioAdd ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioAdd ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioAdd ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioAdd ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioAdd ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioAdd ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioAdd ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private AudioAdd MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioAdd prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<AudioAdd, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AudioAdd cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private AudioAdd result;

      private AudioAdd PrepareBuilder() {
        if (resultIsReadOnly) {
          AudioAdd original = result;
          result = new AudioAdd();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override AudioAdd MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.AudioAdd.Descriptor; }
      }

      public override AudioAdd DefaultInstanceForType {
        get { return global::elnoVex.utils.AudioAdd.DefaultInstance; }
      }

      public override AudioAdd BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is AudioAdd) {
          return MergeFrom((AudioAdd) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AudioAdd other) {
        if (other == global::elnoVex.utils.AudioAdd.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasAnchor) {
          Anchor = other.Anchor;
        }
        if (other.HasInitiate) {
          Initiate = other.Initiate;
        }
        if (other.HasSpeed) {
          Speed = other.Speed;
        }
        if (other.HasXmlPipeline) {
          XmlPipeline = other.XmlPipeline;
        }
        if (other.HasForceTcp) {
          ForceTcp = other.ForceTcp;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_audioAddFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _audioAddFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasUrl = input.ReadString(ref result.url_);
              break;
            }
            case 16: {
              result.hasAnchor = input.ReadInt64(ref result.anchor_);
              break;
            }
            case 24: {
              result.hasInitiate = input.ReadInt64(ref result.initiate_);
              break;
            }
            case 33: {
              result.hasSpeed = input.ReadDouble(ref result.speed_);
              break;
            }
            case 42: {
              result.hasXmlPipeline = input.ReadString(ref result.xmlPipeline_);
              break;
            }
            case 48: {
              result.hasForceTcp = input.ReadBool(ref result.forceTcp_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasUrl {
        get { return result.hasUrl; }
      }
      public string Url {
        get { return result.Url; }
        set { SetUrl(value); }
      }
      public Builder SetUrl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasUrl = true;
        result.url_ = value;
        return this;
      }
      public Builder ClearUrl() {
        PrepareBuilder();
        result.hasUrl = false;
        result.url_ = "";
        return this;
      }

      public bool HasAnchor {
        get { return result.hasAnchor; }
      }
      public long Anchor {
        get { return result.Anchor; }
        set { SetAnchor(value); }
      }
      public Builder SetAnchor(long value) {
        PrepareBuilder();
        result.hasAnchor = true;
        result.anchor_ = value;
        return this;
      }
      public Builder ClearAnchor() {
        PrepareBuilder();
        result.hasAnchor = false;
        result.anchor_ = 0L;
        return this;
      }

      public bool HasInitiate {
        get { return result.hasInitiate; }
      }
      public long Initiate {
        get { return result.Initiate; }
        set { SetInitiate(value); }
      }
      public Builder SetInitiate(long value) {
        PrepareBuilder();
        result.hasInitiate = true;
        result.initiate_ = value;
        return this;
      }
      public Builder ClearInitiate() {
        PrepareBuilder();
        result.hasInitiate = false;
        result.initiate_ = 0L;
        return this;
      }

      public bool HasSpeed {
        get { return result.hasSpeed; }
      }
      public double Speed {
        get { return result.Speed; }
        set { SetSpeed(value); }
      }
      public Builder SetSpeed(double value) {
        PrepareBuilder();
        result.hasSpeed = true;
        result.speed_ = value;
        return this;
      }
      public Builder ClearSpeed() {
        PrepareBuilder();
        result.hasSpeed = false;
        result.speed_ = 0D;
        return this;
      }

      public bool HasXmlPipeline {
        get { return result.hasXmlPipeline; }
      }
      public string XmlPipeline {
        get { return result.XmlPipeline; }
        set { SetXmlPipeline(value); }
      }
      public Builder SetXmlPipeline(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasXmlPipeline = true;
        result.xmlPipeline_ = value;
        return this;
      }
      public Builder ClearXmlPipeline() {
        PrepareBuilder();
        result.hasXmlPipeline = false;
        result.xmlPipeline_ = "";
        return this;
      }

      public bool HasForceTcp {
        get { return result.hasForceTcp; }
      }
      public bool ForceTcp {
        get { return result.ForceTcp; }
        set { SetForceTcp(value); }
      }
      public Builder SetForceTcp(bool value) {
        PrepareBuilder();
        result.hasForceTcp = true;
        result.forceTcp_ = value;
        return this;
      }
      public Builder ClearForceTcp() {
        PrepareBuilder();
        result.hasForceTcp = false;
        result.forceTcp_ = false;
        return this;
      }

    }
    static AudioAdd() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class AudioDelete : pb::GeneratedMessage<AudioDelete, AudioDelete.Builder> {
    private static readonly AudioDelete defaultInstance = new AudioDelete().MakeReadOnly();
    private static readonly string[] _audioDeleteFieldNames = new string[] { "handle" };
    private static readonly uint[] _audioDeleteFieldTags = new uint[] { 8 };
    private AudioDelete() { }
    public static AudioDelete DefaultInstance {
      get { return defaultInstance; }
    }

    public override AudioDelete DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override AudioDelete ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioDelete__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<AudioDelete, AudioDelete.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioDelete__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _audioDeleteFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static AudioDelete ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioDelete ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioDelete ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioDelete ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioDelete ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioDelete ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioDelete ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioDelete ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioDelete ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private AudioDelete MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioDelete prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<AudioDelete, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AudioDelete cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private AudioDelete result;

      private AudioDelete PrepareBuilder() {
        if (resultIsReadOnly) {
          AudioDelete original = result;
          result = new AudioDelete();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override AudioDelete MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.AudioDelete.Descriptor; }
      }

      public override AudioDelete DefaultInstanceForType {
        get { return global::elnoVex.utils.AudioDelete.DefaultInstance; }
      }

      public override AudioDelete BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is AudioDelete) {
          return MergeFrom((AudioDelete) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AudioDelete other) {
        if (other == global::elnoVex.utils.AudioDelete.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_audioDeleteFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _audioDeleteFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static AudioDelete() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class AudioPlay : pb::GeneratedMessage<AudioPlay, AudioPlay.Builder> {
    private static readonly AudioPlay defaultInstance = new AudioPlay().MakeReadOnly();
    private static readonly string[] _audioPlayFieldNames = new string[] { "handle", "playparams" };
    private static readonly uint[] _audioPlayFieldTags = new uint[] { 8, 18 };
    private AudioPlay() { }
    public static AudioPlay DefaultInstance {
      get { return defaultInstance; }
    }

    public override AudioPlay DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override AudioPlay ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioPlay__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<AudioPlay, AudioPlay.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioPlay__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int PlayparamsFieldNumber = 2;
    private bool hasPlayparams;
    private global::elnoVex.utils.PlayParams playparams_;
    public bool HasPlayparams {
      get { return hasPlayparams; }
    }
    public global::elnoVex.utils.PlayParams Playparams {
      get { return playparams_ ?? global::elnoVex.utils.PlayParams.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        if (!hasPlayparams) return false;
        if (HasPlayparams) {
          if (!Playparams.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _audioPlayFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      if (hasPlayparams) {
        output.WriteMessage(2, field_names[1], Playparams);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        if (hasPlayparams) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Playparams);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static AudioPlay ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioPlay ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioPlay ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioPlay ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioPlay ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioPlay ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioPlay ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioPlay ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioPlay ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private AudioPlay MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioPlay prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<AudioPlay, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AudioPlay cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private AudioPlay result;

      private AudioPlay PrepareBuilder() {
        if (resultIsReadOnly) {
          AudioPlay original = result;
          result = new AudioPlay();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override AudioPlay MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.AudioPlay.Descriptor; }
      }

      public override AudioPlay DefaultInstanceForType {
        get { return global::elnoVex.utils.AudioPlay.DefaultInstance; }
      }

      public override AudioPlay BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is AudioPlay) {
          return MergeFrom((AudioPlay) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AudioPlay other) {
        if (other == global::elnoVex.utils.AudioPlay.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasPlayparams) {
          MergePlayparams(other.Playparams);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_audioPlayFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _audioPlayFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 18: {
              global::elnoVex.utils.PlayParams.Builder subBuilder = global::elnoVex.utils.PlayParams.CreateBuilder();
              if (result.hasPlayparams) {
                subBuilder.MergeFrom(Playparams);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Playparams = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasPlayparams {
        get { return result.hasPlayparams; }
      }
      public global::elnoVex.utils.PlayParams Playparams {
        get { return result.Playparams; }
        set { SetPlayparams(value); }
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = value;
        return this;
      }
      public Builder SetPlayparams(global::elnoVex.utils.PlayParams.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPlayparams = true;
        result.playparams_ = builderForValue.Build();
        return this;
      }
      public Builder MergePlayparams(global::elnoVex.utils.PlayParams value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPlayparams &&
            result.playparams_ != global::elnoVex.utils.PlayParams.DefaultInstance) {
            result.playparams_ = global::elnoVex.utils.PlayParams.CreateBuilder(result.playparams_).MergeFrom(value).BuildPartial();
        } else {
          result.playparams_ = value;
        }
        result.hasPlayparams = true;
        return this;
      }
      public Builder ClearPlayparams() {
        PrepareBuilder();
        result.hasPlayparams = false;
        result.playparams_ = null;
        return this;
      }

    }
    static AudioPlay() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class AudioPause : pb::GeneratedMessage<AudioPause, AudioPause.Builder> {
    private static readonly AudioPause defaultInstance = new AudioPause().MakeReadOnly();
    private static readonly string[] _audioPauseFieldNames = new string[] { "handle" };
    private static readonly uint[] _audioPauseFieldTags = new uint[] { 8 };
    private AudioPause() { }
    public static AudioPause DefaultInstance {
      get { return defaultInstance; }
    }

    public override AudioPause DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override AudioPause ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioPause__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<AudioPause, AudioPause.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AudioPause__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _audioPauseFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static AudioPause ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioPause ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioPause ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioPause ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioPause ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioPause ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioPause ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioPause ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioPause ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private AudioPause MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioPause prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<AudioPause, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AudioPause cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private AudioPause result;

      private AudioPause PrepareBuilder() {
        if (resultIsReadOnly) {
          AudioPause original = result;
          result = new AudioPause();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override AudioPause MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.AudioPause.Descriptor; }
      }

      public override AudioPause DefaultInstanceForType {
        get { return global::elnoVex.utils.AudioPause.DefaultInstance; }
      }

      public override AudioPause BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is AudioPause) {
          return MergeFrom((AudioPause) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AudioPause other) {
        if (other == global::elnoVex.utils.AudioPause.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_audioPauseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _audioPauseFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static AudioPause() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GetAudioInfo : pb::GeneratedMessage<GetAudioInfo, GetAudioInfo.Builder> {
    private static readonly GetAudioInfo defaultInstance = new GetAudioInfo().MakeReadOnly();
    private static readonly string[] _getAudioInfoFieldNames = new string[] { "handle" };
    private static readonly uint[] _getAudioInfoFieldTags = new uint[] { 8 };
    private GetAudioInfo() { }
    public static GetAudioInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetAudioInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GetAudioInfo ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetAudioInfo__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GetAudioInfo, GetAudioInfo.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_GetAudioInfo__FieldAccessorTable; }
    }

    public const int HandleFieldNumber = 1;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasHandle) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _getAudioInfoFieldNames;
      if (hasHandle) {
        output.WriteUInt32(1, field_names[0], Handle);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, Handle);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GetAudioInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetAudioInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetAudioInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GetAudioInfo MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetAudioInfo prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GetAudioInfo, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GetAudioInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GetAudioInfo result;

      private GetAudioInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          GetAudioInfo original = result;
          result = new GetAudioInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GetAudioInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.GetAudioInfo.Descriptor; }
      }

      public override GetAudioInfo DefaultInstanceForType {
        get { return global::elnoVex.utils.GetAudioInfo.DefaultInstance; }
      }

      public override GetAudioInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GetAudioInfo) {
          return MergeFrom((GetAudioInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GetAudioInfo other) {
        if (other == global::elnoVex.utils.GetAudioInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_getAudioInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _getAudioInfoFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

    }
    static GetAudioInfo() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class AuthenticationUpdate : pb::GeneratedMessage<AuthenticationUpdate, AuthenticationUpdate.Builder> {
    private static readonly AuthenticationUpdate defaultInstance = new AuthenticationUpdate().MakeReadOnly();
    private static readonly string[] _authenticationUpdateFieldNames = new string[] { "encryptedAuth" };
    private static readonly uint[] _authenticationUpdateFieldTags = new uint[] { 10 };
    private AuthenticationUpdate() { }
    public static AuthenticationUpdate DefaultInstance {
      get { return defaultInstance; }
    }

    public override AuthenticationUpdate DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override AuthenticationUpdate ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AuthenticationUpdate__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<AuthenticationUpdate, AuthenticationUpdate.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_AuthenticationUpdate__FieldAccessorTable; }
    }

    public const int EncryptedAuthFieldNumber = 1;
    private bool hasEncryptedAuth;
    private pb::ByteString encryptedAuth_ = pb::ByteString.Empty;
    public bool HasEncryptedAuth {
      get { return hasEncryptedAuth; }
    }
    public pb::ByteString EncryptedAuth {
      get { return encryptedAuth_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasEncryptedAuth) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _authenticationUpdateFieldNames;
      if (hasEncryptedAuth) {
        output.WriteBytes(1, field_names[0], EncryptedAuth);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasEncryptedAuth) {
          size += pb::CodedOutputStream.ComputeBytesSize(1, EncryptedAuth);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static AuthenticationUpdate ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AuthenticationUpdate ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AuthenticationUpdate ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private AuthenticationUpdate MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AuthenticationUpdate prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<AuthenticationUpdate, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AuthenticationUpdate cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private AuthenticationUpdate result;

      private AuthenticationUpdate PrepareBuilder() {
        if (resultIsReadOnly) {
          AuthenticationUpdate original = result;
          result = new AuthenticationUpdate();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override AuthenticationUpdate MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.AuthenticationUpdate.Descriptor; }
      }

      public override AuthenticationUpdate DefaultInstanceForType {
        get { return global::elnoVex.utils.AuthenticationUpdate.DefaultInstance; }
      }

      public override AuthenticationUpdate BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is AuthenticationUpdate) {
          return MergeFrom((AuthenticationUpdate) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AuthenticationUpdate other) {
        if (other == global::elnoVex.utils.AuthenticationUpdate.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasEncryptedAuth) {
          EncryptedAuth = other.EncryptedAuth;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_authenticationUpdateFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _authenticationUpdateFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasEncryptedAuth = input.ReadBytes(ref result.encryptedAuth_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasEncryptedAuth {
        get { return result.hasEncryptedAuth; }
      }
      public pb::ByteString EncryptedAuth {
        get { return result.EncryptedAuth; }
        set { SetEncryptedAuth(value); }
      }
      public Builder SetEncryptedAuth(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEncryptedAuth = true;
        result.encryptedAuth_ = value;
        return this;
      }
      public Builder ClearEncryptedAuth() {
        PrepareBuilder();
        result.hasEncryptedAuth = false;
        result.encryptedAuth_ = pb::ByteString.Empty;
        return this;
      }

    }
    static AuthenticationUpdate() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoStats : pb::GeneratedMessage<VideoStats, VideoStats.Builder> {
    private static readonly VideoStats defaultInstance = new VideoStats().MakeReadOnly();
    private static readonly string[] _videoStatsFieldNames = new string[] { "avgFrameLatenessInUSec", "bitrate", "currentMode", "decodedFramerate", "firstFrameTimeInUSec", "firstIFrameEndTimeInUSec", "firstIFrameStartTimeInUSec", "firstPacketTimeInUSec", "isGpuAccelerationEnabled", "isIFrameOnlyMode", "lateFramesRatio", "numLostPackets", "pipelineLatencyInMSec", "renderedFramerate", "rtspCommStartTimeInUSec", "rtspConnectStartTimeInUSec", "rtspPlay1TimeInUSec", "rtspPlay2TimeInUSec", "rtxCount", "vxdStartTimeInUSec" };
    private static readonly uint[] _videoStatsFieldTags = new uint[] { 160, 8, 24, 61, 128, 120, 112, 104, 40, 48, 157, 16, 136, 149, 80, 72, 88, 96, 32, 64 };
    private VideoStats() { }
    public static VideoStats DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoStats DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoStats ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStats__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoStats, VideoStats.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoStats__FieldAccessorTable; }
    }

    public const int BitrateFieldNumber = 1;
    private bool hasBitrate;
    private int bitrate_ = 0;
    public bool HasBitrate {
      get { return hasBitrate; }
    }
    public int Bitrate {
      get { return bitrate_; }
    }

    public const int NumLostPacketsFieldNumber = 2;
    private bool hasNumLostPackets;
    private int numLostPackets_ = 0;
    public bool HasNumLostPackets {
      get { return hasNumLostPackets; }
    }
    public int NumLostPackets {
      get { return numLostPackets_; }
    }

    public const int CurrentModeFieldNumber = 3;
    private bool hasCurrentMode;
    private global::elnoVex.utils.StartUpMode currentMode_ = global::elnoVex.utils.StartUpMode.PRIMARY_FULL_FRAME;
    public bool HasCurrentMode {
      get { return hasCurrentMode; }
    }
    public global::elnoVex.utils.StartUpMode CurrentMode {
      get { return currentMode_; }
    }

    public const int RtxCountFieldNumber = 4;
    private bool hasRtxCount;
    private int rtxCount_ = 0;
    public bool HasRtxCount {
      get { return hasRtxCount; }
    }
    public int RtxCount {
      get { return rtxCount_; }
    }

    public const int IsGpuAccelerationEnabledFieldNumber = 5;
    private bool hasIsGpuAccelerationEnabled;
    private bool isGpuAccelerationEnabled_ = false;
    public bool HasIsGpuAccelerationEnabled {
      get { return hasIsGpuAccelerationEnabled; }
    }
    public bool IsGpuAccelerationEnabled {
      get { return isGpuAccelerationEnabled_; }
    }

    public const int IsIFrameOnlyModeFieldNumber = 6;
    private bool hasIsIFrameOnlyMode;
    private bool isIFrameOnlyMode_ = false;
    public bool HasIsIFrameOnlyMode {
      get { return hasIsIFrameOnlyMode; }
    }
    public bool IsIFrameOnlyMode {
      get { return isIFrameOnlyMode_; }
    }

    public const int DecodedFramerateFieldNumber = 7;
    private bool hasDecodedFramerate;
    private float decodedFramerate_ = 0F;
    public bool HasDecodedFramerate {
      get { return hasDecodedFramerate; }
    }
    public float DecodedFramerate {
      get { return decodedFramerate_; }
    }

    public const int VxdStartTimeInUSecFieldNumber = 8;
    private bool hasVxdStartTimeInUSec;
    private long vxdStartTimeInUSec_ = 0L;
    public bool HasVxdStartTimeInUSec {
      get { return hasVxdStartTimeInUSec; }
    }
    public long VxdStartTimeInUSec {
      get { return vxdStartTimeInUSec_; }
    }

    public const int RtspConnectStartTimeInUSecFieldNumber = 9;
    private bool hasRtspConnectStartTimeInUSec;
    private long rtspConnectStartTimeInUSec_ = 0L;
    public bool HasRtspConnectStartTimeInUSec {
      get { return hasRtspConnectStartTimeInUSec; }
    }
    public long RtspConnectStartTimeInUSec {
      get { return rtspConnectStartTimeInUSec_; }
    }

    public const int RtspCommStartTimeInUSecFieldNumber = 10;
    private bool hasRtspCommStartTimeInUSec;
    private long rtspCommStartTimeInUSec_ = 0L;
    public bool HasRtspCommStartTimeInUSec {
      get { return hasRtspCommStartTimeInUSec; }
    }
    public long RtspCommStartTimeInUSec {
      get { return rtspCommStartTimeInUSec_; }
    }

    public const int RtspPlay1TimeInUSecFieldNumber = 11;
    private bool hasRtspPlay1TimeInUSec;
    private long rtspPlay1TimeInUSec_ = 0L;
    public bool HasRtspPlay1TimeInUSec {
      get { return hasRtspPlay1TimeInUSec; }
    }
    public long RtspPlay1TimeInUSec {
      get { return rtspPlay1TimeInUSec_; }
    }

    public const int RtspPlay2TimeInUSecFieldNumber = 12;
    private bool hasRtspPlay2TimeInUSec;
    private long rtspPlay2TimeInUSec_ = 0L;
    public bool HasRtspPlay2TimeInUSec {
      get { return hasRtspPlay2TimeInUSec; }
    }
    public long RtspPlay2TimeInUSec {
      get { return rtspPlay2TimeInUSec_; }
    }

    public const int FirstPacketTimeInUSecFieldNumber = 13;
    private bool hasFirstPacketTimeInUSec;
    private long firstPacketTimeInUSec_ = 0L;
    public bool HasFirstPacketTimeInUSec {
      get { return hasFirstPacketTimeInUSec; }
    }
    public long FirstPacketTimeInUSec {
      get { return firstPacketTimeInUSec_; }
    }

    public const int FirstIFrameStartTimeInUSecFieldNumber = 14;
    private bool hasFirstIFrameStartTimeInUSec;
    private long firstIFrameStartTimeInUSec_ = 0L;
    public bool HasFirstIFrameStartTimeInUSec {
      get { return hasFirstIFrameStartTimeInUSec; }
    }
    public long FirstIFrameStartTimeInUSec {
      get { return firstIFrameStartTimeInUSec_; }
    }

    public const int FirstIFrameEndTimeInUSecFieldNumber = 15;
    private bool hasFirstIFrameEndTimeInUSec;
    private long firstIFrameEndTimeInUSec_ = 0L;
    public bool HasFirstIFrameEndTimeInUSec {
      get { return hasFirstIFrameEndTimeInUSec; }
    }
    public long FirstIFrameEndTimeInUSec {
      get { return firstIFrameEndTimeInUSec_; }
    }

    public const int FirstFrameTimeInUSecFieldNumber = 16;
    private bool hasFirstFrameTimeInUSec;
    private long firstFrameTimeInUSec_ = 0L;
    public bool HasFirstFrameTimeInUSec {
      get { return hasFirstFrameTimeInUSec; }
    }
    public long FirstFrameTimeInUSec {
      get { return firstFrameTimeInUSec_; }
    }

    public const int PipelineLatencyInMSecFieldNumber = 17;
    private bool hasPipelineLatencyInMSec;
    private int pipelineLatencyInMSec_ = 0;
    public bool HasPipelineLatencyInMSec {
      get { return hasPipelineLatencyInMSec; }
    }
    public int PipelineLatencyInMSec {
      get { return pipelineLatencyInMSec_; }
    }

    public const int RenderedFramerateFieldNumber = 18;
    private bool hasRenderedFramerate;
    private float renderedFramerate_ = 0F;
    public bool HasRenderedFramerate {
      get { return hasRenderedFramerate; }
    }
    public float RenderedFramerate {
      get { return renderedFramerate_; }
    }

    public const int LateFramesRatioFieldNumber = 19;
    private bool hasLateFramesRatio;
    private float lateFramesRatio_ = 0F;
    public bool HasLateFramesRatio {
      get { return hasLateFramesRatio; }
    }
    public float LateFramesRatio {
      get { return lateFramesRatio_; }
    }

    public const int AvgFrameLatenessInUSecFieldNumber = 20;
    private bool hasAvgFrameLatenessInUSec;
    private int avgFrameLatenessInUSec_ = 0;
    public bool HasAvgFrameLatenessInUSec {
      get { return hasAvgFrameLatenessInUSec; }
    }
    public int AvgFrameLatenessInUSec {
      get { return avgFrameLatenessInUSec_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoStatsFieldNames;
      if (hasBitrate) {
        output.WriteInt32(1, field_names[1], Bitrate);
      }
      if (hasNumLostPackets) {
        output.WriteInt32(2, field_names[11], NumLostPackets);
      }
      if (hasCurrentMode) {
        output.WriteEnum(3, field_names[2], (int) CurrentMode, CurrentMode);
      }
      if (hasRtxCount) {
        output.WriteInt32(4, field_names[18], RtxCount);
      }
      if (hasIsGpuAccelerationEnabled) {
        output.WriteBool(5, field_names[8], IsGpuAccelerationEnabled);
      }
      if (hasIsIFrameOnlyMode) {
        output.WriteBool(6, field_names[9], IsIFrameOnlyMode);
      }
      if (hasDecodedFramerate) {
        output.WriteFloat(7, field_names[3], DecodedFramerate);
      }
      if (hasVxdStartTimeInUSec) {
        output.WriteInt64(8, field_names[19], VxdStartTimeInUSec);
      }
      if (hasRtspConnectStartTimeInUSec) {
        output.WriteInt64(9, field_names[15], RtspConnectStartTimeInUSec);
      }
      if (hasRtspCommStartTimeInUSec) {
        output.WriteInt64(10, field_names[14], RtspCommStartTimeInUSec);
      }
      if (hasRtspPlay1TimeInUSec) {
        output.WriteInt64(11, field_names[16], RtspPlay1TimeInUSec);
      }
      if (hasRtspPlay2TimeInUSec) {
        output.WriteInt64(12, field_names[17], RtspPlay2TimeInUSec);
      }
      if (hasFirstPacketTimeInUSec) {
        output.WriteInt64(13, field_names[7], FirstPacketTimeInUSec);
      }
      if (hasFirstIFrameStartTimeInUSec) {
        output.WriteInt64(14, field_names[6], FirstIFrameStartTimeInUSec);
      }
      if (hasFirstIFrameEndTimeInUSec) {
        output.WriteInt64(15, field_names[5], FirstIFrameEndTimeInUSec);
      }
      if (hasFirstFrameTimeInUSec) {
        output.WriteInt64(16, field_names[4], FirstFrameTimeInUSec);
      }
      if (hasPipelineLatencyInMSec) {
        output.WriteInt32(17, field_names[12], PipelineLatencyInMSec);
      }
      if (hasRenderedFramerate) {
        output.WriteFloat(18, field_names[13], RenderedFramerate);
      }
      if (hasLateFramesRatio) {
        output.WriteFloat(19, field_names[10], LateFramesRatio);
      }
      if (hasAvgFrameLatenessInUSec) {
        output.WriteInt32(20, field_names[0], AvgFrameLatenessInUSec);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasBitrate) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, Bitrate);
        }
        if (hasNumLostPackets) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, NumLostPackets);
        }
        if (hasCurrentMode) {
          size += pb::CodedOutputStream.ComputeEnumSize(3, (int) CurrentMode);
        }
        if (hasRtxCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, RtxCount);
        }
        if (hasIsGpuAccelerationEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(5, IsGpuAccelerationEnabled);
        }
        if (hasIsIFrameOnlyMode) {
          size += pb::CodedOutputStream.ComputeBoolSize(6, IsIFrameOnlyMode);
        }
        if (hasDecodedFramerate) {
          size += pb::CodedOutputStream.ComputeFloatSize(7, DecodedFramerate);
        }
        if (hasVxdStartTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(8, VxdStartTimeInUSec);
        }
        if (hasRtspConnectStartTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(9, RtspConnectStartTimeInUSec);
        }
        if (hasRtspCommStartTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(10, RtspCommStartTimeInUSec);
        }
        if (hasRtspPlay1TimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(11, RtspPlay1TimeInUSec);
        }
        if (hasRtspPlay2TimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(12, RtspPlay2TimeInUSec);
        }
        if (hasFirstPacketTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(13, FirstPacketTimeInUSec);
        }
        if (hasFirstIFrameStartTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(14, FirstIFrameStartTimeInUSec);
        }
        if (hasFirstIFrameEndTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(15, FirstIFrameEndTimeInUSec);
        }
        if (hasFirstFrameTimeInUSec) {
          size += pb::CodedOutputStream.ComputeInt64Size(16, FirstFrameTimeInUSec);
        }
        if (hasPipelineLatencyInMSec) {
          size += pb::CodedOutputStream.ComputeInt32Size(17, PipelineLatencyInMSec);
        }
        if (hasRenderedFramerate) {
          size += pb::CodedOutputStream.ComputeFloatSize(18, RenderedFramerate);
        }
        if (hasLateFramesRatio) {
          size += pb::CodedOutputStream.ComputeFloatSize(19, LateFramesRatio);
        }
        if (hasAvgFrameLatenessInUSec) {
          size += pb::CodedOutputStream.ComputeInt32Size(20, AvgFrameLatenessInUSec);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoStats ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStats ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStats ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoStats ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoStats ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStats ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStats ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoStats ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoStats ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoStats MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoStats prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoStats, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoStats cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoStats result;

      private VideoStats PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoStats original = result;
          result = new VideoStats();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoStats MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoStats.Descriptor; }
      }

      public override VideoStats DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoStats.DefaultInstance; }
      }

      public override VideoStats BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoStats) {
          return MergeFrom((VideoStats) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoStats other) {
        if (other == global::elnoVex.utils.VideoStats.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasBitrate) {
          Bitrate = other.Bitrate;
        }
        if (other.HasNumLostPackets) {
          NumLostPackets = other.NumLostPackets;
        }
        if (other.HasCurrentMode) {
          CurrentMode = other.CurrentMode;
        }
        if (other.HasRtxCount) {
          RtxCount = other.RtxCount;
        }
        if (other.HasIsGpuAccelerationEnabled) {
          IsGpuAccelerationEnabled = other.IsGpuAccelerationEnabled;
        }
        if (other.HasIsIFrameOnlyMode) {
          IsIFrameOnlyMode = other.IsIFrameOnlyMode;
        }
        if (other.HasDecodedFramerate) {
          DecodedFramerate = other.DecodedFramerate;
        }
        if (other.HasVxdStartTimeInUSec) {
          VxdStartTimeInUSec = other.VxdStartTimeInUSec;
        }
        if (other.HasRtspConnectStartTimeInUSec) {
          RtspConnectStartTimeInUSec = other.RtspConnectStartTimeInUSec;
        }
        if (other.HasRtspCommStartTimeInUSec) {
          RtspCommStartTimeInUSec = other.RtspCommStartTimeInUSec;
        }
        if (other.HasRtspPlay1TimeInUSec) {
          RtspPlay1TimeInUSec = other.RtspPlay1TimeInUSec;
        }
        if (other.HasRtspPlay2TimeInUSec) {
          RtspPlay2TimeInUSec = other.RtspPlay2TimeInUSec;
        }
        if (other.HasFirstPacketTimeInUSec) {
          FirstPacketTimeInUSec = other.FirstPacketTimeInUSec;
        }
        if (other.HasFirstIFrameStartTimeInUSec) {
          FirstIFrameStartTimeInUSec = other.FirstIFrameStartTimeInUSec;
        }
        if (other.HasFirstIFrameEndTimeInUSec) {
          FirstIFrameEndTimeInUSec = other.FirstIFrameEndTimeInUSec;
        }
        if (other.HasFirstFrameTimeInUSec) {
          FirstFrameTimeInUSec = other.FirstFrameTimeInUSec;
        }
        if (other.HasPipelineLatencyInMSec) {
          PipelineLatencyInMSec = other.PipelineLatencyInMSec;
        }
        if (other.HasRenderedFramerate) {
          RenderedFramerate = other.RenderedFramerate;
        }
        if (other.HasLateFramesRatio) {
          LateFramesRatio = other.LateFramesRatio;
        }
        if (other.HasAvgFrameLatenessInUSec) {
          AvgFrameLatenessInUSec = other.AvgFrameLatenessInUSec;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoStatsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoStatsFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasBitrate = input.ReadInt32(ref result.bitrate_);
              break;
            }
            case 16: {
              result.hasNumLostPackets = input.ReadInt32(ref result.numLostPackets_);
              break;
            }
            case 24: {
              object unknown;
              if(input.ReadEnum(ref result.currentMode_, out unknown)) {
                result.hasCurrentMode = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(3, (ulong)(int)unknown);
              }
              break;
            }
            case 32: {
              result.hasRtxCount = input.ReadInt32(ref result.rtxCount_);
              break;
            }
            case 40: {
              result.hasIsGpuAccelerationEnabled = input.ReadBool(ref result.isGpuAccelerationEnabled_);
              break;
            }
            case 48: {
              result.hasIsIFrameOnlyMode = input.ReadBool(ref result.isIFrameOnlyMode_);
              break;
            }
            case 61: {
              result.hasDecodedFramerate = input.ReadFloat(ref result.decodedFramerate_);
              break;
            }
            case 64: {
              result.hasVxdStartTimeInUSec = input.ReadInt64(ref result.vxdStartTimeInUSec_);
              break;
            }
            case 72: {
              result.hasRtspConnectStartTimeInUSec = input.ReadInt64(ref result.rtspConnectStartTimeInUSec_);
              break;
            }
            case 80: {
              result.hasRtspCommStartTimeInUSec = input.ReadInt64(ref result.rtspCommStartTimeInUSec_);
              break;
            }
            case 88: {
              result.hasRtspPlay1TimeInUSec = input.ReadInt64(ref result.rtspPlay1TimeInUSec_);
              break;
            }
            case 96: {
              result.hasRtspPlay2TimeInUSec = input.ReadInt64(ref result.rtspPlay2TimeInUSec_);
              break;
            }
            case 104: {
              result.hasFirstPacketTimeInUSec = input.ReadInt64(ref result.firstPacketTimeInUSec_);
              break;
            }
            case 112: {
              result.hasFirstIFrameStartTimeInUSec = input.ReadInt64(ref result.firstIFrameStartTimeInUSec_);
              break;
            }
            case 120: {
              result.hasFirstIFrameEndTimeInUSec = input.ReadInt64(ref result.firstIFrameEndTimeInUSec_);
              break;
            }
            case 128: {
              result.hasFirstFrameTimeInUSec = input.ReadInt64(ref result.firstFrameTimeInUSec_);
              break;
            }
            case 136: {
              result.hasPipelineLatencyInMSec = input.ReadInt32(ref result.pipelineLatencyInMSec_);
              break;
            }
            case 149: {
              result.hasRenderedFramerate = input.ReadFloat(ref result.renderedFramerate_);
              break;
            }
            case 157: {
              result.hasLateFramesRatio = input.ReadFloat(ref result.lateFramesRatio_);
              break;
            }
            case 160: {
              result.hasAvgFrameLatenessInUSec = input.ReadInt32(ref result.avgFrameLatenessInUSec_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasBitrate {
        get { return result.hasBitrate; }
      }
      public int Bitrate {
        get { return result.Bitrate; }
        set { SetBitrate(value); }
      }
      public Builder SetBitrate(int value) {
        PrepareBuilder();
        result.hasBitrate = true;
        result.bitrate_ = value;
        return this;
      }
      public Builder ClearBitrate() {
        PrepareBuilder();
        result.hasBitrate = false;
        result.bitrate_ = 0;
        return this;
      }

      public bool HasNumLostPackets {
        get { return result.hasNumLostPackets; }
      }
      public int NumLostPackets {
        get { return result.NumLostPackets; }
        set { SetNumLostPackets(value); }
      }
      public Builder SetNumLostPackets(int value) {
        PrepareBuilder();
        result.hasNumLostPackets = true;
        result.numLostPackets_ = value;
        return this;
      }
      public Builder ClearNumLostPackets() {
        PrepareBuilder();
        result.hasNumLostPackets = false;
        result.numLostPackets_ = 0;
        return this;
      }

      public bool HasCurrentMode {
        get { return result.hasCurrentMode; }
      }
      public global::elnoVex.utils.StartUpMode CurrentMode {
        get { return result.CurrentMode; }
        set { SetCurrentMode(value); }
      }
      public Builder SetCurrentMode(global::elnoVex.utils.StartUpMode value) {
        PrepareBuilder();
        result.hasCurrentMode = true;
        result.currentMode_ = value;
        return this;
      }
      public Builder ClearCurrentMode() {
        PrepareBuilder();
        result.hasCurrentMode = false;
        result.currentMode_ = global::elnoVex.utils.StartUpMode.PRIMARY_FULL_FRAME;
        return this;
      }

      public bool HasRtxCount {
        get { return result.hasRtxCount; }
      }
      public int RtxCount {
        get { return result.RtxCount; }
        set { SetRtxCount(value); }
      }
      public Builder SetRtxCount(int value) {
        PrepareBuilder();
        result.hasRtxCount = true;
        result.rtxCount_ = value;
        return this;
      }
      public Builder ClearRtxCount() {
        PrepareBuilder();
        result.hasRtxCount = false;
        result.rtxCount_ = 0;
        return this;
      }

      public bool HasIsGpuAccelerationEnabled {
        get { return result.hasIsGpuAccelerationEnabled; }
      }
      public bool IsGpuAccelerationEnabled {
        get { return result.IsGpuAccelerationEnabled; }
        set { SetIsGpuAccelerationEnabled(value); }
      }
      public Builder SetIsGpuAccelerationEnabled(bool value) {
        PrepareBuilder();
        result.hasIsGpuAccelerationEnabled = true;
        result.isGpuAccelerationEnabled_ = value;
        return this;
      }
      public Builder ClearIsGpuAccelerationEnabled() {
        PrepareBuilder();
        result.hasIsGpuAccelerationEnabled = false;
        result.isGpuAccelerationEnabled_ = false;
        return this;
      }

      public bool HasIsIFrameOnlyMode {
        get { return result.hasIsIFrameOnlyMode; }
      }
      public bool IsIFrameOnlyMode {
        get { return result.IsIFrameOnlyMode; }
        set { SetIsIFrameOnlyMode(value); }
      }
      public Builder SetIsIFrameOnlyMode(bool value) {
        PrepareBuilder();
        result.hasIsIFrameOnlyMode = true;
        result.isIFrameOnlyMode_ = value;
        return this;
      }
      public Builder ClearIsIFrameOnlyMode() {
        PrepareBuilder();
        result.hasIsIFrameOnlyMode = false;
        result.isIFrameOnlyMode_ = false;
        return this;
      }

      public bool HasDecodedFramerate {
        get { return result.hasDecodedFramerate; }
      }
      public float DecodedFramerate {
        get { return result.DecodedFramerate; }
        set { SetDecodedFramerate(value); }
      }
      public Builder SetDecodedFramerate(float value) {
        PrepareBuilder();
        result.hasDecodedFramerate = true;
        result.decodedFramerate_ = value;
        return this;
      }
      public Builder ClearDecodedFramerate() {
        PrepareBuilder();
        result.hasDecodedFramerate = false;
        result.decodedFramerate_ = 0F;
        return this;
      }

      public bool HasVxdStartTimeInUSec {
        get { return result.hasVxdStartTimeInUSec; }
      }
      public long VxdStartTimeInUSec {
        get { return result.VxdStartTimeInUSec; }
        set { SetVxdStartTimeInUSec(value); }
      }
      public Builder SetVxdStartTimeInUSec(long value) {
        PrepareBuilder();
        result.hasVxdStartTimeInUSec = true;
        result.vxdStartTimeInUSec_ = value;
        return this;
      }
      public Builder ClearVxdStartTimeInUSec() {
        PrepareBuilder();
        result.hasVxdStartTimeInUSec = false;
        result.vxdStartTimeInUSec_ = 0L;
        return this;
      }

      public bool HasRtspConnectStartTimeInUSec {
        get { return result.hasRtspConnectStartTimeInUSec; }
      }
      public long RtspConnectStartTimeInUSec {
        get { return result.RtspConnectStartTimeInUSec; }
        set { SetRtspConnectStartTimeInUSec(value); }
      }
      public Builder SetRtspConnectStartTimeInUSec(long value) {
        PrepareBuilder();
        result.hasRtspConnectStartTimeInUSec = true;
        result.rtspConnectStartTimeInUSec_ = value;
        return this;
      }
      public Builder ClearRtspConnectStartTimeInUSec() {
        PrepareBuilder();
        result.hasRtspConnectStartTimeInUSec = false;
        result.rtspConnectStartTimeInUSec_ = 0L;
        return this;
      }

      public bool HasRtspCommStartTimeInUSec {
        get { return result.hasRtspCommStartTimeInUSec; }
      }
      public long RtspCommStartTimeInUSec {
        get { return result.RtspCommStartTimeInUSec; }
        set { SetRtspCommStartTimeInUSec(value); }
      }
      public Builder SetRtspCommStartTimeInUSec(long value) {
        PrepareBuilder();
        result.hasRtspCommStartTimeInUSec = true;
        result.rtspCommStartTimeInUSec_ = value;
        return this;
      }
      public Builder ClearRtspCommStartTimeInUSec() {
        PrepareBuilder();
        result.hasRtspCommStartTimeInUSec = false;
        result.rtspCommStartTimeInUSec_ = 0L;
        return this;
      }

      public bool HasRtspPlay1TimeInUSec {
        get { return result.hasRtspPlay1TimeInUSec; }
      }
      public long RtspPlay1TimeInUSec {
        get { return result.RtspPlay1TimeInUSec; }
        set { SetRtspPlay1TimeInUSec(value); }
      }
      public Builder SetRtspPlay1TimeInUSec(long value) {
        PrepareBuilder();
        result.hasRtspPlay1TimeInUSec = true;
        result.rtspPlay1TimeInUSec_ = value;
        return this;
      }
      public Builder ClearRtspPlay1TimeInUSec() {
        PrepareBuilder();
        result.hasRtspPlay1TimeInUSec = false;
        result.rtspPlay1TimeInUSec_ = 0L;
        return this;
      }

      public bool HasRtspPlay2TimeInUSec {
        get { return result.hasRtspPlay2TimeInUSec; }
      }
      public long RtspPlay2TimeInUSec {
        get { return result.RtspPlay2TimeInUSec; }
        set { SetRtspPlay2TimeInUSec(value); }
      }
      public Builder SetRtspPlay2TimeInUSec(long value) {
        PrepareBuilder();
        result.hasRtspPlay2TimeInUSec = true;
        result.rtspPlay2TimeInUSec_ = value;
        return this;
      }
      public Builder ClearRtspPlay2TimeInUSec() {
        PrepareBuilder();
        result.hasRtspPlay2TimeInUSec = false;
        result.rtspPlay2TimeInUSec_ = 0L;
        return this;
      }

      public bool HasFirstPacketTimeInUSec {
        get { return result.hasFirstPacketTimeInUSec; }
      }
      public long FirstPacketTimeInUSec {
        get { return result.FirstPacketTimeInUSec; }
        set { SetFirstPacketTimeInUSec(value); }
      }
      public Builder SetFirstPacketTimeInUSec(long value) {
        PrepareBuilder();
        result.hasFirstPacketTimeInUSec = true;
        result.firstPacketTimeInUSec_ = value;
        return this;
      }
      public Builder ClearFirstPacketTimeInUSec() {
        PrepareBuilder();
        result.hasFirstPacketTimeInUSec = false;
        result.firstPacketTimeInUSec_ = 0L;
        return this;
      }

      public bool HasFirstIFrameStartTimeInUSec {
        get { return result.hasFirstIFrameStartTimeInUSec; }
      }
      public long FirstIFrameStartTimeInUSec {
        get { return result.FirstIFrameStartTimeInUSec; }
        set { SetFirstIFrameStartTimeInUSec(value); }
      }
      public Builder SetFirstIFrameStartTimeInUSec(long value) {
        PrepareBuilder();
        result.hasFirstIFrameStartTimeInUSec = true;
        result.firstIFrameStartTimeInUSec_ = value;
        return this;
      }
      public Builder ClearFirstIFrameStartTimeInUSec() {
        PrepareBuilder();
        result.hasFirstIFrameStartTimeInUSec = false;
        result.firstIFrameStartTimeInUSec_ = 0L;
        return this;
      }

      public bool HasFirstIFrameEndTimeInUSec {
        get { return result.hasFirstIFrameEndTimeInUSec; }
      }
      public long FirstIFrameEndTimeInUSec {
        get { return result.FirstIFrameEndTimeInUSec; }
        set { SetFirstIFrameEndTimeInUSec(value); }
      }
      public Builder SetFirstIFrameEndTimeInUSec(long value) {
        PrepareBuilder();
        result.hasFirstIFrameEndTimeInUSec = true;
        result.firstIFrameEndTimeInUSec_ = value;
        return this;
      }
      public Builder ClearFirstIFrameEndTimeInUSec() {
        PrepareBuilder();
        result.hasFirstIFrameEndTimeInUSec = false;
        result.firstIFrameEndTimeInUSec_ = 0L;
        return this;
      }

      public bool HasFirstFrameTimeInUSec {
        get { return result.hasFirstFrameTimeInUSec; }
      }
      public long FirstFrameTimeInUSec {
        get { return result.FirstFrameTimeInUSec; }
        set { SetFirstFrameTimeInUSec(value); }
      }
      public Builder SetFirstFrameTimeInUSec(long value) {
        PrepareBuilder();
        result.hasFirstFrameTimeInUSec = true;
        result.firstFrameTimeInUSec_ = value;
        return this;
      }
      public Builder ClearFirstFrameTimeInUSec() {
        PrepareBuilder();
        result.hasFirstFrameTimeInUSec = false;
        result.firstFrameTimeInUSec_ = 0L;
        return this;
      }

      public bool HasPipelineLatencyInMSec {
        get { return result.hasPipelineLatencyInMSec; }
      }
      public int PipelineLatencyInMSec {
        get { return result.PipelineLatencyInMSec; }
        set { SetPipelineLatencyInMSec(value); }
      }
      public Builder SetPipelineLatencyInMSec(int value) {
        PrepareBuilder();
        result.hasPipelineLatencyInMSec = true;
        result.pipelineLatencyInMSec_ = value;
        return this;
      }
      public Builder ClearPipelineLatencyInMSec() {
        PrepareBuilder();
        result.hasPipelineLatencyInMSec = false;
        result.pipelineLatencyInMSec_ = 0;
        return this;
      }

      public bool HasRenderedFramerate {
        get { return result.hasRenderedFramerate; }
      }
      public float RenderedFramerate {
        get { return result.RenderedFramerate; }
        set { SetRenderedFramerate(value); }
      }
      public Builder SetRenderedFramerate(float value) {
        PrepareBuilder();
        result.hasRenderedFramerate = true;
        result.renderedFramerate_ = value;
        return this;
      }
      public Builder ClearRenderedFramerate() {
        PrepareBuilder();
        result.hasRenderedFramerate = false;
        result.renderedFramerate_ = 0F;
        return this;
      }

      public bool HasLateFramesRatio {
        get { return result.hasLateFramesRatio; }
      }
      public float LateFramesRatio {
        get { return result.LateFramesRatio; }
        set { SetLateFramesRatio(value); }
      }
      public Builder SetLateFramesRatio(float value) {
        PrepareBuilder();
        result.hasLateFramesRatio = true;
        result.lateFramesRatio_ = value;
        return this;
      }
      public Builder ClearLateFramesRatio() {
        PrepareBuilder();
        result.hasLateFramesRatio = false;
        result.lateFramesRatio_ = 0F;
        return this;
      }

      public bool HasAvgFrameLatenessInUSec {
        get { return result.hasAvgFrameLatenessInUSec; }
      }
      public int AvgFrameLatenessInUSec {
        get { return result.AvgFrameLatenessInUSec; }
        set { SetAvgFrameLatenessInUSec(value); }
      }
      public Builder SetAvgFrameLatenessInUSec(int value) {
        PrepareBuilder();
        result.hasAvgFrameLatenessInUSec = true;
        result.avgFrameLatenessInUSec_ = value;
        return this;
      }
      public Builder ClearAvgFrameLatenessInUSec() {
        PrepareBuilder();
        result.hasAvgFrameLatenessInUSec = false;
        result.avgFrameLatenessInUSec_ = 0;
        return this;
      }

    }
    static VideoStats() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Timestamp : pb::GeneratedMessage<Timestamp, Timestamp.Builder> {
    private static readonly Timestamp defaultInstance = new Timestamp().MakeReadOnly();
    private static readonly string[] _timestampFieldNames = new string[] { "timeInMs" };
    private static readonly uint[] _timestampFieldTags = new uint[] { 8 };
    private Timestamp() { }
    public static Timestamp DefaultInstance {
      get { return defaultInstance; }
    }

    public override Timestamp DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Timestamp ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Timestamp__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Timestamp, Timestamp.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Timestamp__FieldAccessorTable; }
    }

    public const int TimeInMsFieldNumber = 1;
    private bool hasTimeInMs;
    private long timeInMs_ = 0L;
    public bool HasTimeInMs {
      get { return hasTimeInMs; }
    }
    public long TimeInMs {
      get { return timeInMs_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasTimeInMs) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _timestampFieldNames;
      if (hasTimeInMs) {
        output.WriteInt64(1, field_names[0], TimeInMs);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasTimeInMs) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, TimeInMs);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Timestamp ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Timestamp ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Timestamp ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Timestamp ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Timestamp ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Timestamp ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Timestamp ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Timestamp ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Timestamp ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Timestamp MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Timestamp prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Timestamp, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Timestamp cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Timestamp result;

      private Timestamp PrepareBuilder() {
        if (resultIsReadOnly) {
          Timestamp original = result;
          result = new Timestamp();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Timestamp MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.Timestamp.Descriptor; }
      }

      public override Timestamp DefaultInstanceForType {
        get { return global::elnoVex.utils.Timestamp.DefaultInstance; }
      }

      public override Timestamp BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Timestamp) {
          return MergeFrom((Timestamp) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Timestamp other) {
        if (other == global::elnoVex.utils.Timestamp.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTimeInMs) {
          TimeInMs = other.TimeInMs;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_timestampFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _timestampFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasTimeInMs = input.ReadInt64(ref result.timeInMs_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasTimeInMs {
        get { return result.hasTimeInMs; }
      }
      public long TimeInMs {
        get { return result.TimeInMs; }
        set { SetTimeInMs(value); }
      }
      public Builder SetTimeInMs(long value) {
        PrepareBuilder();
        result.hasTimeInMs = true;
        result.timeInMs_ = value;
        return this;
      }
      public Builder ClearTimeInMs() {
        PrepareBuilder();
        result.hasTimeInMs = false;
        result.timeInMs_ = 0L;
        return this;
      }

    }
    static Timestamp() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Buffering : pb::GeneratedMessage<Buffering, Buffering.Builder> {
    private static readonly Buffering defaultInstance = new Buffering().MakeReadOnly();
    private static readonly string[] _bufferingFieldNames = new string[] { "percentFull", "selfBlocked", "timeInMs" };
    private static readonly uint[] _bufferingFieldTags = new uint[] { 16, 24, 8 };
    private Buffering() { }
    public static Buffering DefaultInstance {
      get { return defaultInstance; }
    }

    public override Buffering DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Buffering ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Buffering__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Buffering, Buffering.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Buffering__FieldAccessorTable; }
    }

    public const int TimeInMsFieldNumber = 1;
    private bool hasTimeInMs;
    private long timeInMs_ = 0L;
    public bool HasTimeInMs {
      get { return hasTimeInMs; }
    }
    public long TimeInMs {
      get { return timeInMs_; }
    }

    public const int PercentFullFieldNumber = 2;
    private bool hasPercentFull;
    private int percentFull_ = 0;
    public bool HasPercentFull {
      get { return hasPercentFull; }
    }
    public int PercentFull {
      get { return percentFull_; }
    }

    public const int SelfBlockedFieldNumber = 3;
    private bool hasSelfBlocked;
    private bool selfBlocked_ = false;
    public bool HasSelfBlocked {
      get { return hasSelfBlocked; }
    }
    public bool SelfBlocked {
      get { return selfBlocked_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasTimeInMs) return false;
        if (!hasPercentFull) return false;
        if (!hasSelfBlocked) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _bufferingFieldNames;
      if (hasTimeInMs) {
        output.WriteInt64(1, field_names[2], TimeInMs);
      }
      if (hasPercentFull) {
        output.WriteInt32(2, field_names[0], PercentFull);
      }
      if (hasSelfBlocked) {
        output.WriteBool(3, field_names[1], SelfBlocked);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasTimeInMs) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, TimeInMs);
        }
        if (hasPercentFull) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, PercentFull);
        }
        if (hasSelfBlocked) {
          size += pb::CodedOutputStream.ComputeBoolSize(3, SelfBlocked);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Buffering ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Buffering ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Buffering ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Buffering ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Buffering ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Buffering ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Buffering ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Buffering ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Buffering ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Buffering MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Buffering prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Buffering, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Buffering cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Buffering result;

      private Buffering PrepareBuilder() {
        if (resultIsReadOnly) {
          Buffering original = result;
          result = new Buffering();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Buffering MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.Buffering.Descriptor; }
      }

      public override Buffering DefaultInstanceForType {
        get { return global::elnoVex.utils.Buffering.DefaultInstance; }
      }

      public override Buffering BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Buffering) {
          return MergeFrom((Buffering) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Buffering other) {
        if (other == global::elnoVex.utils.Buffering.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTimeInMs) {
          TimeInMs = other.TimeInMs;
        }
        if (other.HasPercentFull) {
          PercentFull = other.PercentFull;
        }
        if (other.HasSelfBlocked) {
          SelfBlocked = other.SelfBlocked;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_bufferingFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _bufferingFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasTimeInMs = input.ReadInt64(ref result.timeInMs_);
              break;
            }
            case 16: {
              result.hasPercentFull = input.ReadInt32(ref result.percentFull_);
              break;
            }
            case 24: {
              result.hasSelfBlocked = input.ReadBool(ref result.selfBlocked_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasTimeInMs {
        get { return result.hasTimeInMs; }
      }
      public long TimeInMs {
        get { return result.TimeInMs; }
        set { SetTimeInMs(value); }
      }
      public Builder SetTimeInMs(long value) {
        PrepareBuilder();
        result.hasTimeInMs = true;
        result.timeInMs_ = value;
        return this;
      }
      public Builder ClearTimeInMs() {
        PrepareBuilder();
        result.hasTimeInMs = false;
        result.timeInMs_ = 0L;
        return this;
      }

      public bool HasPercentFull {
        get { return result.hasPercentFull; }
      }
      public int PercentFull {
        get { return result.PercentFull; }
        set { SetPercentFull(value); }
      }
      public Builder SetPercentFull(int value) {
        PrepareBuilder();
        result.hasPercentFull = true;
        result.percentFull_ = value;
        return this;
      }
      public Builder ClearPercentFull() {
        PrepareBuilder();
        result.hasPercentFull = false;
        result.percentFull_ = 0;
        return this;
      }

      public bool HasSelfBlocked {
        get { return result.hasSelfBlocked; }
      }
      public bool SelfBlocked {
        get { return result.SelfBlocked; }
        set { SetSelfBlocked(value); }
      }
      public Builder SetSelfBlocked(bool value) {
        PrepareBuilder();
        result.hasSelfBlocked = true;
        result.selfBlocked_ = value;
        return this;
      }
      public Builder ClearSelfBlocked() {
        PrepareBuilder();
        result.hasSelfBlocked = false;
        result.selfBlocked_ = false;
        return this;
      }

    }
    static Buffering() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class LineCounter : pb::GeneratedMessage<LineCounter, LineCounter.Builder> {
    private static readonly LineCounter defaultInstance = new LineCounter().MakeReadOnly();
    private static readonly string[] _lineCounterFieldNames = new string[] { "GUID", "count" };
    private static readonly uint[] _lineCounterFieldTags = new uint[] { 10, 16 };
    private LineCounter() { }
    public static LineCounter DefaultInstance {
      get { return defaultInstance; }
    }

    public override LineCounter DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override LineCounter ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounter__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LineCounter, LineCounter.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_LineCounter__FieldAccessorTable; }
    }

    public const int GUIDFieldNumber = 1;
    private bool hasGUID;
    private string gUID_ = "";
    public bool HasGUID {
      get { return hasGUID; }
    }
    public string GUID {
      get { return gUID_; }
    }

    public const int CountFieldNumber = 2;
    private bool hasCount;
    private uint count_ = 0;
    public bool HasCount {
      get { return hasCount; }
    }
    [global::System.CLSCompliant(false)]
    public uint Count {
      get { return count_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasGUID) return false;
        if (!hasCount) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _lineCounterFieldNames;
      if (hasGUID) {
        output.WriteString(1, field_names[0], GUID);
      }
      if (hasCount) {
        output.WriteUInt32(2, field_names[1], Count);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasGUID) {
          size += pb::CodedOutputStream.ComputeStringSize(1, GUID);
        }
        if (hasCount) {
          size += pb::CodedOutputStream.ComputeUInt32Size(2, Count);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static LineCounter ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounter ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounter ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LineCounter ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static LineCounter ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounter ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounter ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LineCounter ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static LineCounter ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private LineCounter MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LineCounter prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<LineCounter, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(LineCounter cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private LineCounter result;

      private LineCounter PrepareBuilder() {
        if (resultIsReadOnly) {
          LineCounter original = result;
          result = new LineCounter();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override LineCounter MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.LineCounter.Descriptor; }
      }

      public override LineCounter DefaultInstanceForType {
        get { return global::elnoVex.utils.LineCounter.DefaultInstance; }
      }

      public override LineCounter BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is LineCounter) {
          return MergeFrom((LineCounter) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(LineCounter other) {
        if (other == global::elnoVex.utils.LineCounter.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasGUID) {
          GUID = other.GUID;
        }
        if (other.HasCount) {
          Count = other.Count;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_lineCounterFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _lineCounterFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasGUID = input.ReadString(ref result.gUID_);
              break;
            }
            case 16: {
              result.hasCount = input.ReadUInt32(ref result.count_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasGUID {
        get { return result.hasGUID; }
      }
      public string GUID {
        get { return result.GUID; }
        set { SetGUID(value); }
      }
      public Builder SetGUID(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGUID = true;
        result.gUID_ = value;
        return this;
      }
      public Builder ClearGUID() {
        PrepareBuilder();
        result.hasGUID = false;
        result.gUID_ = "";
        return this;
      }

      public bool HasCount {
        get { return result.hasCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint Count {
        get { return result.Count; }
        set { SetCount(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetCount(uint value) {
        PrepareBuilder();
        result.hasCount = true;
        result.count_ = value;
        return this;
      }
      public Builder ClearCount() {
        PrepareBuilder();
        result.hasCount = false;
        result.count_ = 0;
        return this;
      }

    }
    static LineCounter() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class VideoInfo : pb::GeneratedMessage<VideoInfo, VideoInfo.Builder> {
    private static readonly VideoInfo defaultInstance = new VideoInfo().MakeReadOnly();
    private static readonly string[] _videoInfoFieldNames = new string[] { "clientPortMax", "clientPortMin", "dims", "encoding", "encodingProfile", "frameRate", "multicastGroup", "transport", "url" };
    private static readonly uint[] _videoInfoFieldTags = new uint[] { 56, 48, 10, 64, 74, 21, 42, 32, 26 };
    private VideoInfo() { }
    public static VideoInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override VideoInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override VideoInfo ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoInfo__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<VideoInfo, VideoInfo.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_VideoInfo__FieldAccessorTable; }
    }

    public const int DimsFieldNumber = 1;
    private bool hasDims;
    private global::elnoVex.utils.Size dims_;
    public bool HasDims {
      get { return hasDims; }
    }
    public global::elnoVex.utils.Size Dims {
      get { return dims_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int FrameRateFieldNumber = 2;
    private bool hasFrameRate;
    private float frameRate_ = 0F;
    public bool HasFrameRate {
      get { return hasFrameRate; }
    }
    public float FrameRate {
      get { return frameRate_; }
    }

    public const int UrlFieldNumber = 3;
    private bool hasUrl;
    private string url_ = "";
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }

    public const int TransportFieldNumber = 4;
    private bool hasTransport;
    private global::elnoVex.utils.Transport transport_ = global::elnoVex.utils.Transport.TCP;
    public bool HasTransport {
      get { return hasTransport; }
    }
    public global::elnoVex.utils.Transport Transport {
      get { return transport_; }
    }

    public const int MulticastGroupFieldNumber = 5;
    private bool hasMulticastGroup;
    private string multicastGroup_ = "";
    public bool HasMulticastGroup {
      get { return hasMulticastGroup; }
    }
    public string MulticastGroup {
      get { return multicastGroup_; }
    }

    public const int ClientPortMinFieldNumber = 6;
    private bool hasClientPortMin;
    private int clientPortMin_ = 0;
    public bool HasClientPortMin {
      get { return hasClientPortMin; }
    }
    public int ClientPortMin {
      get { return clientPortMin_; }
    }

    public const int ClientPortMaxFieldNumber = 7;
    private bool hasClientPortMax;
    private int clientPortMax_ = 0;
    public bool HasClientPortMax {
      get { return hasClientPortMax; }
    }
    public int ClientPortMax {
      get { return clientPortMax_; }
    }

    public const int EncodingFieldNumber = 8;
    private bool hasEncoding;
    private global::elnoVex.utils.VideoEncoding encoding_ = global::elnoVex.utils.VideoEncoding.H264;
    public bool HasEncoding {
      get { return hasEncoding; }
    }
    public global::elnoVex.utils.VideoEncoding Encoding {
      get { return encoding_; }
    }

    public const int EncodingProfileFieldNumber = 9;
    private bool hasEncodingProfile;
    private string encodingProfile_ = "";
    public bool HasEncodingProfile {
      get { return hasEncodingProfile; }
    }
    public string EncodingProfile {
      get { return encodingProfile_; }
    }

    public override bool IsInitialized {
      get {
        if (HasDims) {
          if (!Dims.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoInfoFieldNames;
      if (hasDims) {
        output.WriteMessage(1, field_names[2], Dims);
      }
      if (hasFrameRate) {
        output.WriteFloat(2, field_names[5], FrameRate);
      }
      if (hasUrl) {
        output.WriteString(3, field_names[8], Url);
      }
      if (hasTransport) {
        output.WriteEnum(4, field_names[7], (int) Transport, Transport);
      }
      if (hasMulticastGroup) {
        output.WriteString(5, field_names[6], MulticastGroup);
      }
      if (hasClientPortMin) {
        output.WriteInt32(6, field_names[1], ClientPortMin);
      }
      if (hasClientPortMax) {
        output.WriteInt32(7, field_names[0], ClientPortMax);
      }
      if (hasEncoding) {
        output.WriteEnum(8, field_names[3], (int) Encoding, Encoding);
      }
      if (hasEncodingProfile) {
        output.WriteString(9, field_names[4], EncodingProfile);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasDims) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, Dims);
        }
        if (hasFrameRate) {
          size += pb::CodedOutputStream.ComputeFloatSize(2, FrameRate);
        }
        if (hasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Url);
        }
        if (hasTransport) {
          size += pb::CodedOutputStream.ComputeEnumSize(4, (int) Transport);
        }
        if (hasMulticastGroup) {
          size += pb::CodedOutputStream.ComputeStringSize(5, MulticastGroup);
        }
        if (hasClientPortMin) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, ClientPortMin);
        }
        if (hasClientPortMax) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, ClientPortMax);
        }
        if (hasEncoding) {
          size += pb::CodedOutputStream.ComputeEnumSize(8, (int) Encoding);
        }
        if (hasEncodingProfile) {
          size += pb::CodedOutputStream.ComputeStringSize(9, EncodingProfile);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static VideoInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VideoInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static VideoInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoInfo ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static VideoInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static VideoInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private VideoInfo MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(VideoInfo prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<VideoInfo, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(VideoInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private VideoInfo result;

      private VideoInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          VideoInfo original = result;
          result = new VideoInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override VideoInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.VideoInfo.Descriptor; }
      }

      public override VideoInfo DefaultInstanceForType {
        get { return global::elnoVex.utils.VideoInfo.DefaultInstance; }
      }

      public override VideoInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is VideoInfo) {
          return MergeFrom((VideoInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(VideoInfo other) {
        if (other == global::elnoVex.utils.VideoInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasDims) {
          MergeDims(other.Dims);
        }
        if (other.HasFrameRate) {
          FrameRate = other.FrameRate;
        }
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasTransport) {
          Transport = other.Transport;
        }
        if (other.HasMulticastGroup) {
          MulticastGroup = other.MulticastGroup;
        }
        if (other.HasClientPortMin) {
          ClientPortMin = other.ClientPortMin;
        }
        if (other.HasClientPortMax) {
          ClientPortMax = other.ClientPortMax;
        }
        if (other.HasEncoding) {
          Encoding = other.Encoding;
        }
        if (other.HasEncodingProfile) {
          EncodingProfile = other.EncodingProfile;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoInfoFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasDims) {
                subBuilder.MergeFrom(Dims);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Dims = subBuilder.BuildPartial();
              break;
            }
            case 21: {
              result.hasFrameRate = input.ReadFloat(ref result.frameRate_);
              break;
            }
            case 26: {
              result.hasUrl = input.ReadString(ref result.url_);
              break;
            }
            case 32: {
              object unknown;
              if(input.ReadEnum(ref result.transport_, out unknown)) {
                result.hasTransport = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(4, (ulong)(int)unknown);
              }
              break;
            }
            case 42: {
              result.hasMulticastGroup = input.ReadString(ref result.multicastGroup_);
              break;
            }
            case 48: {
              result.hasClientPortMin = input.ReadInt32(ref result.clientPortMin_);
              break;
            }
            case 56: {
              result.hasClientPortMax = input.ReadInt32(ref result.clientPortMax_);
              break;
            }
            case 64: {
              object unknown;
              if(input.ReadEnum(ref result.encoding_, out unknown)) {
                result.hasEncoding = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(8, (ulong)(int)unknown);
              }
              break;
            }
            case 74: {
              result.hasEncodingProfile = input.ReadString(ref result.encodingProfile_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasDims {
        get { return result.hasDims; }
      }
      public global::elnoVex.utils.Size Dims {
        get { return result.Dims; }
        set { SetDims(value); }
      }
      public Builder SetDims(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = value;
        return this;
      }
      public Builder SetDims(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDims(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDims &&
            result.dims_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.dims_ = global::elnoVex.utils.Size.CreateBuilder(result.dims_).MergeFrom(value).BuildPartial();
        } else {
          result.dims_ = value;
        }
        result.hasDims = true;
        return this;
      }
      public Builder ClearDims() {
        PrepareBuilder();
        result.hasDims = false;
        result.dims_ = null;
        return this;
      }

      public bool HasFrameRate {
        get { return result.hasFrameRate; }
      }
      public float FrameRate {
        get { return result.FrameRate; }
        set { SetFrameRate(value); }
      }
      public Builder SetFrameRate(float value) {
        PrepareBuilder();
        result.hasFrameRate = true;
        result.frameRate_ = value;
        return this;
      }
      public Builder ClearFrameRate() {
        PrepareBuilder();
        result.hasFrameRate = false;
        result.frameRate_ = 0F;
        return this;
      }

      public bool HasUrl {
        get { return result.hasUrl; }
      }
      public string Url {
        get { return result.Url; }
        set { SetUrl(value); }
      }
      public Builder SetUrl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasUrl = true;
        result.url_ = value;
        return this;
      }
      public Builder ClearUrl() {
        PrepareBuilder();
        result.hasUrl = false;
        result.url_ = "";
        return this;
      }

      public bool HasTransport {
        get { return result.hasTransport; }
      }
      public global::elnoVex.utils.Transport Transport {
        get { return result.Transport; }
        set { SetTransport(value); }
      }
      public Builder SetTransport(global::elnoVex.utils.Transport value) {
        PrepareBuilder();
        result.hasTransport = true;
        result.transport_ = value;
        return this;
      }
      public Builder ClearTransport() {
        PrepareBuilder();
        result.hasTransport = false;
        result.transport_ = global::elnoVex.utils.Transport.TCP;
        return this;
      }

      public bool HasMulticastGroup {
        get { return result.hasMulticastGroup; }
      }
      public string MulticastGroup {
        get { return result.MulticastGroup; }
        set { SetMulticastGroup(value); }
      }
      public Builder SetMulticastGroup(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasMulticastGroup = true;
        result.multicastGroup_ = value;
        return this;
      }
      public Builder ClearMulticastGroup() {
        PrepareBuilder();
        result.hasMulticastGroup = false;
        result.multicastGroup_ = "";
        return this;
      }

      public bool HasClientPortMin {
        get { return result.hasClientPortMin; }
      }
      public int ClientPortMin {
        get { return result.ClientPortMin; }
        set { SetClientPortMin(value); }
      }
      public Builder SetClientPortMin(int value) {
        PrepareBuilder();
        result.hasClientPortMin = true;
        result.clientPortMin_ = value;
        return this;
      }
      public Builder ClearClientPortMin() {
        PrepareBuilder();
        result.hasClientPortMin = false;
        result.clientPortMin_ = 0;
        return this;
      }

      public bool HasClientPortMax {
        get { return result.hasClientPortMax; }
      }
      public int ClientPortMax {
        get { return result.ClientPortMax; }
        set { SetClientPortMax(value); }
      }
      public Builder SetClientPortMax(int value) {
        PrepareBuilder();
        result.hasClientPortMax = true;
        result.clientPortMax_ = value;
        return this;
      }
      public Builder ClearClientPortMax() {
        PrepareBuilder();
        result.hasClientPortMax = false;
        result.clientPortMax_ = 0;
        return this;
      }

      public bool HasEncoding {
        get { return result.hasEncoding; }
      }
      public global::elnoVex.utils.VideoEncoding Encoding {
        get { return result.Encoding; }
        set { SetEncoding(value); }
      }
      public Builder SetEncoding(global::elnoVex.utils.VideoEncoding value) {
        PrepareBuilder();
        result.hasEncoding = true;
        result.encoding_ = value;
        return this;
      }
      public Builder ClearEncoding() {
        PrepareBuilder();
        result.hasEncoding = false;
        result.encoding_ = global::elnoVex.utils.VideoEncoding.H264;
        return this;
      }

      public bool HasEncodingProfile {
        get { return result.hasEncodingProfile; }
      }
      public string EncodingProfile {
        get { return result.EncodingProfile; }
        set { SetEncodingProfile(value); }
      }
      public Builder SetEncodingProfile(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEncodingProfile = true;
        result.encodingProfile_ = value;
        return this;
      }
      public Builder ClearEncodingProfile() {
        PrepareBuilder();
        result.hasEncodingProfile = false;
        result.encodingProfile_ = "";
        return this;
      }

    }
    static VideoInfo() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ErrorInfo : pb::GeneratedMessage<ErrorInfo, ErrorInfo.Builder> {
    private static readonly ErrorInfo defaultInstance = new ErrorInfo().MakeReadOnly();
    private static readonly string[] _errorInfoFieldNames = new string[] { "debugInfo", "errorCode", "requestMessage", "requestTimestamp", "responseMessage" };
    private static readonly uint[] _errorInfoFieldTags = new uint[] { 18, 8, 26, 40, 34 };
    private ErrorInfo() { }
    public static ErrorInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override ErrorInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ErrorInfo ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ErrorInfo__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ErrorInfo, ErrorInfo.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ErrorInfo__FieldAccessorTable; }
    }

    public const int ErrorCodeFieldNumber = 1;
    private bool hasErrorCode;
    private uint errorCode_ = 0;
    public bool HasErrorCode {
      get { return hasErrorCode; }
    }
    [global::System.CLSCompliant(false)]
    public uint ErrorCode {
      get { return errorCode_; }
    }

    public const int DebugInfoFieldNumber = 2;
    private bool hasDebugInfo;
    private string debugInfo_ = "";
    public bool HasDebugInfo {
      get { return hasDebugInfo; }
    }
    public string DebugInfo {
      get { return debugInfo_; }
    }

    public const int RequestMessageFieldNumber = 3;
    private bool hasRequestMessage;
    private string requestMessage_ = "";
    public bool HasRequestMessage {
      get { return hasRequestMessage; }
    }
    public string RequestMessage {
      get { return requestMessage_; }
    }

    public const int ResponseMessageFieldNumber = 4;
    private bool hasResponseMessage;
    private string responseMessage_ = "";
    public bool HasResponseMessage {
      get { return hasResponseMessage; }
    }
    public string ResponseMessage {
      get { return responseMessage_; }
    }

    public const int RequestTimestampFieldNumber = 5;
    private bool hasRequestTimestamp;
    private long requestTimestamp_ = 0L;
    public bool HasRequestTimestamp {
      get { return hasRequestTimestamp; }
    }
    public long RequestTimestamp {
      get { return requestTimestamp_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasErrorCode) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _errorInfoFieldNames;
      if (hasErrorCode) {
        output.WriteUInt32(1, field_names[1], ErrorCode);
      }
      if (hasDebugInfo) {
        output.WriteString(2, field_names[0], DebugInfo);
      }
      if (hasRequestMessage) {
        output.WriteString(3, field_names[2], RequestMessage);
      }
      if (hasResponseMessage) {
        output.WriteString(4, field_names[4], ResponseMessage);
      }
      if (hasRequestTimestamp) {
        output.WriteInt64(5, field_names[3], RequestTimestamp);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasErrorCode) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, ErrorCode);
        }
        if (hasDebugInfo) {
          size += pb::CodedOutputStream.ComputeStringSize(2, DebugInfo);
        }
        if (hasRequestMessage) {
          size += pb::CodedOutputStream.ComputeStringSize(3, RequestMessage);
        }
        if (hasResponseMessage) {
          size += pb::CodedOutputStream.ComputeStringSize(4, ResponseMessage);
        }
        if (hasRequestTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(5, RequestTimestamp);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ErrorInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ErrorInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ErrorInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ErrorInfo MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ErrorInfo prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ErrorInfo, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ErrorInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ErrorInfo result;

      private ErrorInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          ErrorInfo original = result;
          result = new ErrorInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ErrorInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.ErrorInfo.Descriptor; }
      }

      public override ErrorInfo DefaultInstanceForType {
        get { return global::elnoVex.utils.ErrorInfo.DefaultInstance; }
      }

      public override ErrorInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ErrorInfo) {
          return MergeFrom((ErrorInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ErrorInfo other) {
        if (other == global::elnoVex.utils.ErrorInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasErrorCode) {
          ErrorCode = other.ErrorCode;
        }
        if (other.HasDebugInfo) {
          DebugInfo = other.DebugInfo;
        }
        if (other.HasRequestMessage) {
          RequestMessage = other.RequestMessage;
        }
        if (other.HasResponseMessage) {
          ResponseMessage = other.ResponseMessage;
        }
        if (other.HasRequestTimestamp) {
          RequestTimestamp = other.RequestTimestamp;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_errorInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _errorInfoFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasErrorCode = input.ReadUInt32(ref result.errorCode_);
              break;
            }
            case 18: {
              result.hasDebugInfo = input.ReadString(ref result.debugInfo_);
              break;
            }
            case 26: {
              result.hasRequestMessage = input.ReadString(ref result.requestMessage_);
              break;
            }
            case 34: {
              result.hasResponseMessage = input.ReadString(ref result.responseMessage_);
              break;
            }
            case 40: {
              result.hasRequestTimestamp = input.ReadInt64(ref result.requestTimestamp_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasErrorCode {
        get { return result.hasErrorCode; }
      }
      [global::System.CLSCompliant(false)]
      public uint ErrorCode {
        get { return result.ErrorCode; }
        set { SetErrorCode(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetErrorCode(uint value) {
        PrepareBuilder();
        result.hasErrorCode = true;
        result.errorCode_ = value;
        return this;
      }
      public Builder ClearErrorCode() {
        PrepareBuilder();
        result.hasErrorCode = false;
        result.errorCode_ = 0;
        return this;
      }

      public bool HasDebugInfo {
        get { return result.hasDebugInfo; }
      }
      public string DebugInfo {
        get { return result.DebugInfo; }
        set { SetDebugInfo(value); }
      }
      public Builder SetDebugInfo(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDebugInfo = true;
        result.debugInfo_ = value;
        return this;
      }
      public Builder ClearDebugInfo() {
        PrepareBuilder();
        result.hasDebugInfo = false;
        result.debugInfo_ = "";
        return this;
      }

      public bool HasRequestMessage {
        get { return result.hasRequestMessage; }
      }
      public string RequestMessage {
        get { return result.RequestMessage; }
        set { SetRequestMessage(value); }
      }
      public Builder SetRequestMessage(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasRequestMessage = true;
        result.requestMessage_ = value;
        return this;
      }
      public Builder ClearRequestMessage() {
        PrepareBuilder();
        result.hasRequestMessage = false;
        result.requestMessage_ = "";
        return this;
      }

      public bool HasResponseMessage {
        get { return result.hasResponseMessage; }
      }
      public string ResponseMessage {
        get { return result.ResponseMessage; }
        set { SetResponseMessage(value); }
      }
      public Builder SetResponseMessage(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasResponseMessage = true;
        result.responseMessage_ = value;
        return this;
      }
      public Builder ClearResponseMessage() {
        PrepareBuilder();
        result.hasResponseMessage = false;
        result.responseMessage_ = "";
        return this;
      }

      public bool HasRequestTimestamp {
        get { return result.hasRequestTimestamp; }
      }
      public long RequestTimestamp {
        get { return result.RequestTimestamp; }
        set { SetRequestTimestamp(value); }
      }
      public Builder SetRequestTimestamp(long value) {
        PrepareBuilder();
        result.hasRequestTimestamp = true;
        result.requestTimestamp_ = value;
        return this;
      }
      public Builder ClearRequestTimestamp() {
        PrepareBuilder();
        result.hasRequestTimestamp = false;
        result.requestTimestamp_ = 0L;
        return this;
      }

    }
    static ErrorInfo() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class FtpSetPassword : pb::GeneratedMessage<FtpSetPassword, FtpSetPassword.Builder> {
    private static readonly FtpSetPassword defaultInstance = new FtpSetPassword().MakeReadOnly();
    private static readonly string[] _ftpSetPasswordFieldNames = new string[] { "encryptedPassword" };
    private static readonly uint[] _ftpSetPasswordFieldTags = new uint[] { 10 };
    private FtpSetPassword() { }
    public static FtpSetPassword DefaultInstance {
      get { return defaultInstance; }
    }

    public override FtpSetPassword DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override FtpSetPassword ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FtpSetPassword__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<FtpSetPassword, FtpSetPassword.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_FtpSetPassword__FieldAccessorTable; }
    }

    public const int EncryptedPasswordFieldNumber = 1;
    private bool hasEncryptedPassword;
    private pb::ByteString encryptedPassword_ = pb::ByteString.Empty;
    public bool HasEncryptedPassword {
      get { return hasEncryptedPassword; }
    }
    public pb::ByteString EncryptedPassword {
      get { return encryptedPassword_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _ftpSetPasswordFieldNames;
      if (hasEncryptedPassword) {
        output.WriteBytes(1, field_names[0], EncryptedPassword);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasEncryptedPassword) {
          size += pb::CodedOutputStream.ComputeBytesSize(1, EncryptedPassword);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static FtpSetPassword ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FtpSetPassword ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FtpSetPassword ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private FtpSetPassword MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(FtpSetPassword prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<FtpSetPassword, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(FtpSetPassword cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private FtpSetPassword result;

      private FtpSetPassword PrepareBuilder() {
        if (resultIsReadOnly) {
          FtpSetPassword original = result;
          result = new FtpSetPassword();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override FtpSetPassword MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.FtpSetPassword.Descriptor; }
      }

      public override FtpSetPassword DefaultInstanceForType {
        get { return global::elnoVex.utils.FtpSetPassword.DefaultInstance; }
      }

      public override FtpSetPassword BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is FtpSetPassword) {
          return MergeFrom((FtpSetPassword) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(FtpSetPassword other) {
        if (other == global::elnoVex.utils.FtpSetPassword.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasEncryptedPassword) {
          EncryptedPassword = other.EncryptedPassword;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_ftpSetPasswordFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _ftpSetPasswordFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              result.hasEncryptedPassword = input.ReadBytes(ref result.encryptedPassword_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasEncryptedPassword {
        get { return result.hasEncryptedPassword; }
      }
      public pb::ByteString EncryptedPassword {
        get { return result.EncryptedPassword; }
        set { SetEncryptedPassword(value); }
      }
      public Builder SetEncryptedPassword(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEncryptedPassword = true;
        result.encryptedPassword_ = value;
        return this;
      }
      public Builder ClearEncryptedPassword() {
        PrepareBuilder();
        result.hasEncryptedPassword = false;
        result.encryptedPassword_ = pb::ByteString.Empty;
        return this;
      }

    }
    static FtpSetPassword() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ResponseMsg : pb::GeneratedMessage<ResponseMsg, ResponseMsg.Builder> {
    private static readonly ResponseMsg defaultInstance = new ResponseMsg().MakeReadOnly();
    private static readonly string[] _responseMsgFieldNames = new string[] { "buffering", "cmd", "dims", "errorInfo", "handle", "lineCounters", "longIntValue", "msgId", "name", "singleValue", "status", "timestamp", "tsgroupstatus", "tsstatus", "value", "videoCellChange", "videoElementData", "videoInfo", "videoStats" };
    private static readonly uint[] _responseMsgFieldTags = new uint[] { 146, 16, 42, 130, 32, 154, 80, 8, 50, 77, 24, 138, 90, 58, 66, 106, 98, 122, 114 };
    private ResponseMsg() { }
    public static ResponseMsg DefaultInstance {
      get { return defaultInstance; }
    }

    public override ResponseMsg DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ResponseMsg ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ResponseMsg__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ResponseMsg, ResponseMsg.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable; }
    }

    public const int MsgIdFieldNumber = 1;
    private bool hasMsgId;
    private uint msgId_ = 0;
    public bool HasMsgId {
      get { return hasMsgId; }
    }
    [global::System.CLSCompliant(false)]
    public uint MsgId {
      get { return msgId_; }
    }

    public const int CmdFieldNumber = 2;
    private bool hasCmd;
    private global::elnoVex.utils.CmdType cmd_ = global::elnoVex.utils.CmdType.LOCK;
    public bool HasCmd {
      get { return hasCmd; }
    }
    public global::elnoVex.utils.CmdType Cmd {
      get { return cmd_; }
    }

    public const int StatusFieldNumber = 3;
    private bool hasStatus;
    private int status_ = 0;
    public bool HasStatus {
      get { return hasStatus; }
    }
    public int Status {
      get { return status_; }
    }

    public const int HandleFieldNumber = 4;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }

    public const int DimsFieldNumber = 5;
    private bool hasDims;
    private global::elnoVex.utils.Size dims_;
    public bool HasDims {
      get { return hasDims; }
    }
    public global::elnoVex.utils.Size Dims {
      get { return dims_ ?? global::elnoVex.utils.Size.DefaultInstance; }
    }

    public const int NameFieldNumber = 6;
    private bool hasName;
    private string name_ = "";
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }

    public const int TsstatusFieldNumber = 7;
    private bool hasTsstatus;
    private global::elnoVex.utils.TSStatus tsstatus_;
    public bool HasTsstatus {
      get { return hasTsstatus; }
    }
    public global::elnoVex.utils.TSStatus Tsstatus {
      get { return tsstatus_ ?? global::elnoVex.utils.TSStatus.DefaultInstance; }
    }

    public const int ValueFieldNumber = 8;
    private bool hasValue;
    private string value_ = "";
    public bool HasValue {
      get { return hasValue; }
    }
    public string Value {
      get { return value_; }
    }

    public const int SingleValueFieldNumber = 9;
    private bool hasSingleValue;
    private float singleValue_ = 0F;
    public bool HasSingleValue {
      get { return hasSingleValue; }
    }
    public float SingleValue {
      get { return singleValue_; }
    }

    public const int LongIntValueFieldNumber = 10;
    private bool hasLongIntValue;
    private long longIntValue_ = 0L;
    public bool HasLongIntValue {
      get { return hasLongIntValue; }
    }
    public long LongIntValue {
      get { return longIntValue_; }
    }

    public const int TsgroupstatusFieldNumber = 11;
    private bool hasTsgroupstatus;
    private global::elnoVex.utils.TSGroupStatus tsgroupstatus_;
    public bool HasTsgroupstatus {
      get { return hasTsgroupstatus; }
    }
    public global::elnoVex.utils.TSGroupStatus Tsgroupstatus {
      get { return tsgroupstatus_ ?? global::elnoVex.utils.TSGroupStatus.DefaultInstance; }
    }

    public const int VideoElementDataFieldNumber = 12;
    private bool hasVideoElementData;
    private global::elnoVex.utils.VideoElementControl videoElementData_;
    public bool HasVideoElementData {
      get { return hasVideoElementData; }
    }
    public global::elnoVex.utils.VideoElementControl VideoElementData {
      get { return videoElementData_ ?? global::elnoVex.utils.VideoElementControl.DefaultInstance; }
    }

    public const int VideoCellChangeFieldNumber = 13;
    private bool hasVideoCellChange;
    private global::elnoVex.utils.VideoCellChange videoCellChange_;
    public bool HasVideoCellChange {
      get { return hasVideoCellChange; }
    }
    public global::elnoVex.utils.VideoCellChange VideoCellChange {
      get { return videoCellChange_ ?? global::elnoVex.utils.VideoCellChange.DefaultInstance; }
    }

    public const int VideoStatsFieldNumber = 14;
    private bool hasVideoStats;
    private global::elnoVex.utils.VideoStats videoStats_;
    public bool HasVideoStats {
      get { return hasVideoStats; }
    }
    public global::elnoVex.utils.VideoStats VideoStats {
      get { return videoStats_ ?? global::elnoVex.utils.VideoStats.DefaultInstance; }
    }

    public const int VideoInfoFieldNumber = 15;
    private bool hasVideoInfo;
    private global::elnoVex.utils.VideoInfo videoInfo_;
    public bool HasVideoInfo {
      get { return hasVideoInfo; }
    }
    public global::elnoVex.utils.VideoInfo VideoInfo {
      get { return videoInfo_ ?? global::elnoVex.utils.VideoInfo.DefaultInstance; }
    }

    public const int ErrorInfoFieldNumber = 16;
    private bool hasErrorInfo;
    private global::elnoVex.utils.ErrorInfo errorInfo_;
    public bool HasErrorInfo {
      get { return hasErrorInfo; }
    }
    public global::elnoVex.utils.ErrorInfo ErrorInfo {
      get { return errorInfo_ ?? global::elnoVex.utils.ErrorInfo.DefaultInstance; }
    }

    public const int TimestampFieldNumber = 17;
    private bool hasTimestamp;
    private global::elnoVex.utils.Timestamp timestamp_;
    public bool HasTimestamp {
      get { return hasTimestamp; }
    }
    public global::elnoVex.utils.Timestamp Timestamp {
      get { return timestamp_ ?? global::elnoVex.utils.Timestamp.DefaultInstance; }
    }

    public const int BufferingFieldNumber = 18;
    private bool hasBuffering;
    private global::elnoVex.utils.Buffering buffering_;
    public bool HasBuffering {
      get { return hasBuffering; }
    }
    public global::elnoVex.utils.Buffering Buffering {
      get { return buffering_ ?? global::elnoVex.utils.Buffering.DefaultInstance; }
    }

    public const int LineCountersFieldNumber = 19;
    private pbc::PopsicleList<global::elnoVex.utils.LineCounter> lineCounters_ = new pbc::PopsicleList<global::elnoVex.utils.LineCounter>();
    public scg::IList<global::elnoVex.utils.LineCounter> LineCountersList {
      get { return pbc::Lists.AsReadOnly(lineCounters_); }
    }
    public int LineCountersCount {
      get { return lineCounters_.Count; }
    }
    public global::elnoVex.utils.LineCounter GetLineCounters(int index) {
      return lineCounters_[index];
    }

    public override bool IsInitialized {
      get {
        if (!hasMsgId) return false;
        if (!hasCmd) return false;
        if (!hasStatus) return false;
        if (HasDims) {
          if (!Dims.IsInitialized) return false;
        }
        if (HasTsstatus) {
          if (!Tsstatus.IsInitialized) return false;
        }
        if (HasTsgroupstatus) {
          if (!Tsgroupstatus.IsInitialized) return false;
        }
        if (HasVideoElementData) {
          if (!VideoElementData.IsInitialized) return false;
        }
        if (HasVideoCellChange) {
          if (!VideoCellChange.IsInitialized) return false;
        }
        if (HasVideoStats) {
          if (!VideoStats.IsInitialized) return false;
        }
        if (HasVideoInfo) {
          if (!VideoInfo.IsInitialized) return false;
        }
        if (HasErrorInfo) {
          if (!ErrorInfo.IsInitialized) return false;
        }
        if (HasTimestamp) {
          if (!Timestamp.IsInitialized) return false;
        }
        if (HasBuffering) {
          if (!Buffering.IsInitialized) return false;
        }
        foreach (global::elnoVex.utils.LineCounter element in LineCountersList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _responseMsgFieldNames;
      if (hasMsgId) {
        output.WriteUInt32(1, field_names[7], MsgId);
      }
      if (hasCmd) {
        output.WriteEnum(2, field_names[1], (int) Cmd, Cmd);
      }
      if (hasStatus) {
        output.WriteInt32(3, field_names[10], Status);
      }
      if (hasHandle) {
        output.WriteUInt32(4, field_names[4], Handle);
      }
      if (hasDims) {
        output.WriteMessage(5, field_names[2], Dims);
      }
      if (hasName) {
        output.WriteString(6, field_names[8], Name);
      }
      if (hasTsstatus) {
        output.WriteMessage(7, field_names[13], Tsstatus);
      }
      if (hasValue) {
        output.WriteString(8, field_names[14], Value);
      }
      if (hasSingleValue) {
        output.WriteFloat(9, field_names[9], SingleValue);
      }
      if (hasLongIntValue) {
        output.WriteInt64(10, field_names[6], LongIntValue);
      }
      if (hasTsgroupstatus) {
        output.WriteMessage(11, field_names[12], Tsgroupstatus);
      }
      if (hasVideoElementData) {
        output.WriteMessage(12, field_names[16], VideoElementData);
      }
      if (hasVideoCellChange) {
        output.WriteMessage(13, field_names[15], VideoCellChange);
      }
      if (hasVideoStats) {
        output.WriteMessage(14, field_names[18], VideoStats);
      }
      if (hasVideoInfo) {
        output.WriteMessage(15, field_names[17], VideoInfo);
      }
      if (hasErrorInfo) {
        output.WriteMessage(16, field_names[3], ErrorInfo);
      }
      if (hasTimestamp) {
        output.WriteMessage(17, field_names[11], Timestamp);
      }
      if (hasBuffering) {
        output.WriteMessage(18, field_names[0], Buffering);
      }
      if (lineCounters_.Count > 0) {
        output.WriteMessageArray(19, field_names[5], lineCounters_);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasMsgId) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, MsgId);
        }
        if (hasCmd) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Cmd);
        }
        if (hasStatus) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Status);
        }
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(4, Handle);
        }
        if (hasDims) {
          size += pb::CodedOutputStream.ComputeMessageSize(5, Dims);
        }
        if (hasName) {
          size += pb::CodedOutputStream.ComputeStringSize(6, Name);
        }
        if (hasTsstatus) {
          size += pb::CodedOutputStream.ComputeMessageSize(7, Tsstatus);
        }
        if (hasValue) {
          size += pb::CodedOutputStream.ComputeStringSize(8, Value);
        }
        if (hasSingleValue) {
          size += pb::CodedOutputStream.ComputeFloatSize(9, SingleValue);
        }
        if (hasLongIntValue) {
          size += pb::CodedOutputStream.ComputeInt64Size(10, LongIntValue);
        }
        if (hasTsgroupstatus) {
          size += pb::CodedOutputStream.ComputeMessageSize(11, Tsgroupstatus);
        }
        if (hasVideoElementData) {
          size += pb::CodedOutputStream.ComputeMessageSize(12, VideoElementData);
        }
        if (hasVideoCellChange) {
          size += pb::CodedOutputStream.ComputeMessageSize(13, VideoCellChange);
        }
        if (hasVideoStats) {
          size += pb::CodedOutputStream.ComputeMessageSize(14, VideoStats);
        }
        if (hasVideoInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(15, VideoInfo);
        }
        if (hasErrorInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(16, ErrorInfo);
        }
        if (hasTimestamp) {
          size += pb::CodedOutputStream.ComputeMessageSize(17, Timestamp);
        }
        if (hasBuffering) {
          size += pb::CodedOutputStream.ComputeMessageSize(18, Buffering);
        }
        foreach (global::elnoVex.utils.LineCounter element in LineCountersList) {
          size += pb::CodedOutputStream.ComputeMessageSize(19, element);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ResponseMsg ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ResponseMsg MakeReadOnly() {
      lineCounters_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ResponseMsg prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ResponseMsg, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ResponseMsg cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ResponseMsg result;

      private ResponseMsg PrepareBuilder() {
        if (resultIsReadOnly) {
          ResponseMsg original = result;
          result = new ResponseMsg();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ResponseMsg MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.ResponseMsg.Descriptor; }
      }

      public override ResponseMsg DefaultInstanceForType {
        get { return global::elnoVex.utils.ResponseMsg.DefaultInstance; }
      }

      public override ResponseMsg BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ResponseMsg) {
          return MergeFrom((ResponseMsg) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ResponseMsg other) {
        if (other == global::elnoVex.utils.ResponseMsg.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasMsgId) {
          MsgId = other.MsgId;
        }
        if (other.HasCmd) {
          Cmd = other.Cmd;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        if (other.HasDims) {
          MergeDims(other.Dims);
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasTsstatus) {
          MergeTsstatus(other.Tsstatus);
        }
        if (other.HasValue) {
          Value = other.Value;
        }
        if (other.HasSingleValue) {
          SingleValue = other.SingleValue;
        }
        if (other.HasLongIntValue) {
          LongIntValue = other.LongIntValue;
        }
        if (other.HasTsgroupstatus) {
          MergeTsgroupstatus(other.Tsgroupstatus);
        }
        if (other.HasVideoElementData) {
          MergeVideoElementData(other.VideoElementData);
        }
        if (other.HasVideoCellChange) {
          MergeVideoCellChange(other.VideoCellChange);
        }
        if (other.HasVideoStats) {
          MergeVideoStats(other.VideoStats);
        }
        if (other.HasVideoInfo) {
          MergeVideoInfo(other.VideoInfo);
        }
        if (other.HasErrorInfo) {
          MergeErrorInfo(other.ErrorInfo);
        }
        if (other.HasTimestamp) {
          MergeTimestamp(other.Timestamp);
        }
        if (other.HasBuffering) {
          MergeBuffering(other.Buffering);
        }
        if (other.lineCounters_.Count != 0) {
          result.lineCounters_.Add(other.lineCounters_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_responseMsgFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _responseMsgFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasMsgId = input.ReadUInt32(ref result.msgId_);
              break;
            }
            case 16: {
              object unknown;
              if(input.ReadEnum(ref result.cmd_, out unknown)) {
                result.hasCmd = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(2, (ulong)(int)unknown);
              }
              break;
            }
            case 24: {
              result.hasStatus = input.ReadInt32(ref result.status_);
              break;
            }
            case 32: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 42: {
              global::elnoVex.utils.Size.Builder subBuilder = global::elnoVex.utils.Size.CreateBuilder();
              if (result.hasDims) {
                subBuilder.MergeFrom(Dims);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Dims = subBuilder.BuildPartial();
              break;
            }
            case 50: {
              result.hasName = input.ReadString(ref result.name_);
              break;
            }
            case 58: {
              global::elnoVex.utils.TSStatus.Builder subBuilder = global::elnoVex.utils.TSStatus.CreateBuilder();
              if (result.hasTsstatus) {
                subBuilder.MergeFrom(Tsstatus);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Tsstatus = subBuilder.BuildPartial();
              break;
            }
            case 66: {
              result.hasValue = input.ReadString(ref result.value_);
              break;
            }
            case 77: {
              result.hasSingleValue = input.ReadFloat(ref result.singleValue_);
              break;
            }
            case 80: {
              result.hasLongIntValue = input.ReadInt64(ref result.longIntValue_);
              break;
            }
            case 90: {
              global::elnoVex.utils.TSGroupStatus.Builder subBuilder = global::elnoVex.utils.TSGroupStatus.CreateBuilder();
              if (result.hasTsgroupstatus) {
                subBuilder.MergeFrom(Tsgroupstatus);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Tsgroupstatus = subBuilder.BuildPartial();
              break;
            }
            case 98: {
              global::elnoVex.utils.VideoElementControl.Builder subBuilder = global::elnoVex.utils.VideoElementControl.CreateBuilder();
              if (result.hasVideoElementData) {
                subBuilder.MergeFrom(VideoElementData);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoElementData = subBuilder.BuildPartial();
              break;
            }
            case 106: {
              global::elnoVex.utils.VideoCellChange.Builder subBuilder = global::elnoVex.utils.VideoCellChange.CreateBuilder();
              if (result.hasVideoCellChange) {
                subBuilder.MergeFrom(VideoCellChange);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoCellChange = subBuilder.BuildPartial();
              break;
            }
            case 114: {
              global::elnoVex.utils.VideoStats.Builder subBuilder = global::elnoVex.utils.VideoStats.CreateBuilder();
              if (result.hasVideoStats) {
                subBuilder.MergeFrom(VideoStats);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStats = subBuilder.BuildPartial();
              break;
            }
            case 122: {
              global::elnoVex.utils.VideoInfo.Builder subBuilder = global::elnoVex.utils.VideoInfo.CreateBuilder();
              if (result.hasVideoInfo) {
                subBuilder.MergeFrom(VideoInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoInfo = subBuilder.BuildPartial();
              break;
            }
            case 130: {
              global::elnoVex.utils.ErrorInfo.Builder subBuilder = global::elnoVex.utils.ErrorInfo.CreateBuilder();
              if (result.hasErrorInfo) {
                subBuilder.MergeFrom(ErrorInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ErrorInfo = subBuilder.BuildPartial();
              break;
            }
            case 138: {
              global::elnoVex.utils.Timestamp.Builder subBuilder = global::elnoVex.utils.Timestamp.CreateBuilder();
              if (result.hasTimestamp) {
                subBuilder.MergeFrom(Timestamp);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Timestamp = subBuilder.BuildPartial();
              break;
            }
            case 146: {
              global::elnoVex.utils.Buffering.Builder subBuilder = global::elnoVex.utils.Buffering.CreateBuilder();
              if (result.hasBuffering) {
                subBuilder.MergeFrom(Buffering);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Buffering = subBuilder.BuildPartial();
              break;
            }
            case 154: {
              input.ReadMessageArray(tag, field_name, result.lineCounters_, global::elnoVex.utils.LineCounter.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasMsgId {
        get { return result.hasMsgId; }
      }
      [global::System.CLSCompliant(false)]
      public uint MsgId {
        get { return result.MsgId; }
        set { SetMsgId(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetMsgId(uint value) {
        PrepareBuilder();
        result.hasMsgId = true;
        result.msgId_ = value;
        return this;
      }
      public Builder ClearMsgId() {
        PrepareBuilder();
        result.hasMsgId = false;
        result.msgId_ = 0;
        return this;
      }

      public bool HasCmd {
        get { return result.hasCmd; }
      }
      public global::elnoVex.utils.CmdType Cmd {
        get { return result.Cmd; }
        set { SetCmd(value); }
      }
      public Builder SetCmd(global::elnoVex.utils.CmdType value) {
        PrepareBuilder();
        result.hasCmd = true;
        result.cmd_ = value;
        return this;
      }
      public Builder ClearCmd() {
        PrepareBuilder();
        result.hasCmd = false;
        result.cmd_ = global::elnoVex.utils.CmdType.LOCK;
        return this;
      }

      public bool HasStatus {
        get { return result.hasStatus; }
      }
      public int Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(int value) {
        PrepareBuilder();
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      public Builder ClearStatus() {
        PrepareBuilder();
        result.hasStatus = false;
        result.status_ = 0;
        return this;
      }

      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }

      public bool HasDims {
        get { return result.hasDims; }
      }
      public global::elnoVex.utils.Size Dims {
        get { return result.Dims; }
        set { SetDims(value); }
      }
      public Builder SetDims(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = value;
        return this;
      }
      public Builder SetDims(global::elnoVex.utils.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDims(global::elnoVex.utils.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDims &&
            result.dims_ != global::elnoVex.utils.Size.DefaultInstance) {
            result.dims_ = global::elnoVex.utils.Size.CreateBuilder(result.dims_).MergeFrom(value).BuildPartial();
        } else {
          result.dims_ = value;
        }
        result.hasDims = true;
        return this;
      }
      public Builder ClearDims() {
        PrepareBuilder();
        result.hasDims = false;
        result.dims_ = null;
        return this;
      }

      public bool HasName {
        get { return result.hasName; }
      }
      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      public Builder ClearName() {
        PrepareBuilder();
        result.hasName = false;
        result.name_ = "";
        return this;
      }

      public bool HasTsstatus {
        get { return result.hasTsstatus; }
      }
      public global::elnoVex.utils.TSStatus Tsstatus {
        get { return result.Tsstatus; }
        set { SetTsstatus(value); }
      }
      public Builder SetTsstatus(global::elnoVex.utils.TSStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTsstatus = true;
        result.tsstatus_ = value;
        return this;
      }
      public Builder SetTsstatus(global::elnoVex.utils.TSStatus.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTsstatus = true;
        result.tsstatus_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTsstatus(global::elnoVex.utils.TSStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTsstatus &&
            result.tsstatus_ != global::elnoVex.utils.TSStatus.DefaultInstance) {
            result.tsstatus_ = global::elnoVex.utils.TSStatus.CreateBuilder(result.tsstatus_).MergeFrom(value).BuildPartial();
        } else {
          result.tsstatus_ = value;
        }
        result.hasTsstatus = true;
        return this;
      }
      public Builder ClearTsstatus() {
        PrepareBuilder();
        result.hasTsstatus = false;
        result.tsstatus_ = null;
        return this;
      }

      public bool HasValue {
        get { return result.hasValue; }
      }
      public string Value {
        get { return result.Value; }
        set { SetValue(value); }
      }
      public Builder SetValue(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasValue = true;
        result.value_ = value;
        return this;
      }
      public Builder ClearValue() {
        PrepareBuilder();
        result.hasValue = false;
        result.value_ = "";
        return this;
      }

      public bool HasSingleValue {
        get { return result.hasSingleValue; }
      }
      public float SingleValue {
        get { return result.SingleValue; }
        set { SetSingleValue(value); }
      }
      public Builder SetSingleValue(float value) {
        PrepareBuilder();
        result.hasSingleValue = true;
        result.singleValue_ = value;
        return this;
      }
      public Builder ClearSingleValue() {
        PrepareBuilder();
        result.hasSingleValue = false;
        result.singleValue_ = 0F;
        return this;
      }

      public bool HasLongIntValue {
        get { return result.hasLongIntValue; }
      }
      public long LongIntValue {
        get { return result.LongIntValue; }
        set { SetLongIntValue(value); }
      }
      public Builder SetLongIntValue(long value) {
        PrepareBuilder();
        result.hasLongIntValue = true;
        result.longIntValue_ = value;
        return this;
      }
      public Builder ClearLongIntValue() {
        PrepareBuilder();
        result.hasLongIntValue = false;
        result.longIntValue_ = 0L;
        return this;
      }

      public bool HasTsgroupstatus {
        get { return result.hasTsgroupstatus; }
      }
      public global::elnoVex.utils.TSGroupStatus Tsgroupstatus {
        get { return result.Tsgroupstatus; }
        set { SetTsgroupstatus(value); }
      }
      public Builder SetTsgroupstatus(global::elnoVex.utils.TSGroupStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTsgroupstatus = true;
        result.tsgroupstatus_ = value;
        return this;
      }
      public Builder SetTsgroupstatus(global::elnoVex.utils.TSGroupStatus.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTsgroupstatus = true;
        result.tsgroupstatus_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTsgroupstatus(global::elnoVex.utils.TSGroupStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTsgroupstatus &&
            result.tsgroupstatus_ != global::elnoVex.utils.TSGroupStatus.DefaultInstance) {
            result.tsgroupstatus_ = global::elnoVex.utils.TSGroupStatus.CreateBuilder(result.tsgroupstatus_).MergeFrom(value).BuildPartial();
        } else {
          result.tsgroupstatus_ = value;
        }
        result.hasTsgroupstatus = true;
        return this;
      }
      public Builder ClearTsgroupstatus() {
        PrepareBuilder();
        result.hasTsgroupstatus = false;
        result.tsgroupstatus_ = null;
        return this;
      }

      public bool HasVideoElementData {
        get { return result.hasVideoElementData; }
      }
      public global::elnoVex.utils.VideoElementControl VideoElementData {
        get { return result.VideoElementData; }
        set { SetVideoElementData(value); }
      }
      public Builder SetVideoElementData(global::elnoVex.utils.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoElementData = true;
        result.videoElementData_ = value;
        return this;
      }
      public Builder SetVideoElementData(global::elnoVex.utils.VideoElementControl.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoElementData = true;
        result.videoElementData_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoElementData(global::elnoVex.utils.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoElementData &&
            result.videoElementData_ != global::elnoVex.utils.VideoElementControl.DefaultInstance) {
            result.videoElementData_ = global::elnoVex.utils.VideoElementControl.CreateBuilder(result.videoElementData_).MergeFrom(value).BuildPartial();
        } else {
          result.videoElementData_ = value;
        }
        result.hasVideoElementData = true;
        return this;
      }
      public Builder ClearVideoElementData() {
        PrepareBuilder();
        result.hasVideoElementData = false;
        result.videoElementData_ = null;
        return this;
      }

      public bool HasVideoCellChange {
        get { return result.hasVideoCellChange; }
      }
      public global::elnoVex.utils.VideoCellChange VideoCellChange {
        get { return result.VideoCellChange; }
        set { SetVideoCellChange(value); }
      }
      public Builder SetVideoCellChange(global::elnoVex.utils.VideoCellChange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoCellChange = true;
        result.videoCellChange_ = value;
        return this;
      }
      public Builder SetVideoCellChange(global::elnoVex.utils.VideoCellChange.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoCellChange = true;
        result.videoCellChange_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoCellChange(global::elnoVex.utils.VideoCellChange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoCellChange &&
            result.videoCellChange_ != global::elnoVex.utils.VideoCellChange.DefaultInstance) {
            result.videoCellChange_ = global::elnoVex.utils.VideoCellChange.CreateBuilder(result.videoCellChange_).MergeFrom(value).BuildPartial();
        } else {
          result.videoCellChange_ = value;
        }
        result.hasVideoCellChange = true;
        return this;
      }
      public Builder ClearVideoCellChange() {
        PrepareBuilder();
        result.hasVideoCellChange = false;
        result.videoCellChange_ = null;
        return this;
      }

      public bool HasVideoStats {
        get { return result.hasVideoStats; }
      }
      public global::elnoVex.utils.VideoStats VideoStats {
        get { return result.VideoStats; }
        set { SetVideoStats(value); }
      }
      public Builder SetVideoStats(global::elnoVex.utils.VideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStats = true;
        result.videoStats_ = value;
        return this;
      }
      public Builder SetVideoStats(global::elnoVex.utils.VideoStats.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStats = true;
        result.videoStats_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStats(global::elnoVex.utils.VideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStats &&
            result.videoStats_ != global::elnoVex.utils.VideoStats.DefaultInstance) {
            result.videoStats_ = global::elnoVex.utils.VideoStats.CreateBuilder(result.videoStats_).MergeFrom(value).BuildPartial();
        } else {
          result.videoStats_ = value;
        }
        result.hasVideoStats = true;
        return this;
      }
      public Builder ClearVideoStats() {
        PrepareBuilder();
        result.hasVideoStats = false;
        result.videoStats_ = null;
        return this;
      }

      public bool HasVideoInfo {
        get { return result.hasVideoInfo; }
      }
      public global::elnoVex.utils.VideoInfo VideoInfo {
        get { return result.VideoInfo; }
        set { SetVideoInfo(value); }
      }
      public Builder SetVideoInfo(global::elnoVex.utils.VideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoInfo = true;
        result.videoInfo_ = value;
        return this;
      }
      public Builder SetVideoInfo(global::elnoVex.utils.VideoInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoInfo = true;
        result.videoInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoInfo(global::elnoVex.utils.VideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoInfo &&
            result.videoInfo_ != global::elnoVex.utils.VideoInfo.DefaultInstance) {
            result.videoInfo_ = global::elnoVex.utils.VideoInfo.CreateBuilder(result.videoInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.videoInfo_ = value;
        }
        result.hasVideoInfo = true;
        return this;
      }
      public Builder ClearVideoInfo() {
        PrepareBuilder();
        result.hasVideoInfo = false;
        result.videoInfo_ = null;
        return this;
      }

      public bool HasErrorInfo {
        get { return result.hasErrorInfo; }
      }
      public global::elnoVex.utils.ErrorInfo ErrorInfo {
        get { return result.ErrorInfo; }
        set { SetErrorInfo(value); }
      }
      public Builder SetErrorInfo(global::elnoVex.utils.ErrorInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasErrorInfo = true;
        result.errorInfo_ = value;
        return this;
      }
      public Builder SetErrorInfo(global::elnoVex.utils.ErrorInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasErrorInfo = true;
        result.errorInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeErrorInfo(global::elnoVex.utils.ErrorInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasErrorInfo &&
            result.errorInfo_ != global::elnoVex.utils.ErrorInfo.DefaultInstance) {
            result.errorInfo_ = global::elnoVex.utils.ErrorInfo.CreateBuilder(result.errorInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.errorInfo_ = value;
        }
        result.hasErrorInfo = true;
        return this;
      }
      public Builder ClearErrorInfo() {
        PrepareBuilder();
        result.hasErrorInfo = false;
        result.errorInfo_ = null;
        return this;
      }

      public bool HasTimestamp {
        get { return result.hasTimestamp; }
      }
      public global::elnoVex.utils.Timestamp Timestamp {
        get { return result.Timestamp; }
        set { SetTimestamp(value); }
      }
      public Builder SetTimestamp(global::elnoVex.utils.Timestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTimestamp = true;
        result.timestamp_ = value;
        return this;
      }
      public Builder SetTimestamp(global::elnoVex.utils.Timestamp.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTimestamp = true;
        result.timestamp_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTimestamp(global::elnoVex.utils.Timestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTimestamp &&
            result.timestamp_ != global::elnoVex.utils.Timestamp.DefaultInstance) {
            result.timestamp_ = global::elnoVex.utils.Timestamp.CreateBuilder(result.timestamp_).MergeFrom(value).BuildPartial();
        } else {
          result.timestamp_ = value;
        }
        result.hasTimestamp = true;
        return this;
      }
      public Builder ClearTimestamp() {
        PrepareBuilder();
        result.hasTimestamp = false;
        result.timestamp_ = null;
        return this;
      }

      public bool HasBuffering {
        get { return result.hasBuffering; }
      }
      public global::elnoVex.utils.Buffering Buffering {
        get { return result.Buffering; }
        set { SetBuffering(value); }
      }
      public Builder SetBuffering(global::elnoVex.utils.Buffering value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasBuffering = true;
        result.buffering_ = value;
        return this;
      }
      public Builder SetBuffering(global::elnoVex.utils.Buffering.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasBuffering = true;
        result.buffering_ = builderForValue.Build();
        return this;
      }
      public Builder MergeBuffering(global::elnoVex.utils.Buffering value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasBuffering &&
            result.buffering_ != global::elnoVex.utils.Buffering.DefaultInstance) {
            result.buffering_ = global::elnoVex.utils.Buffering.CreateBuilder(result.buffering_).MergeFrom(value).BuildPartial();
        } else {
          result.buffering_ = value;
        }
        result.hasBuffering = true;
        return this;
      }
      public Builder ClearBuffering() {
        PrepareBuilder();
        result.hasBuffering = false;
        result.buffering_ = null;
        return this;
      }

      public pbc::IPopsicleList<global::elnoVex.utils.LineCounter> LineCountersList {
        get { return PrepareBuilder().lineCounters_; }
      }
      public int LineCountersCount {
        get { return result.LineCountersCount; }
      }
      public global::elnoVex.utils.LineCounter GetLineCounters(int index) {
        return result.GetLineCounters(index);
      }
      public Builder SetLineCounters(int index, global::elnoVex.utils.LineCounter value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.lineCounters_[index] = value;
        return this;
      }
      public Builder AddLineCounters(global::elnoVex.utils.LineCounter value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.lineCounters_.Add(value);
        return this;
      }
      public Builder AddRangeLineCounters(scg::IEnumerable<global::elnoVex.utils.LineCounter> values) {
        PrepareBuilder();
        result.lineCounters_.Add(values);
        return this;
      }
      public Builder ClearLineCounters() {
        PrepareBuilder();
        result.lineCounters_.Clear();
        return this;
      }

    }
    static ResponseMsg() {
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
  }

  #endregion

}

#endregion Designer generated code
