//------------------------------------------------------------
// THIS FILE WAS GENERATED FROM THE DESCRIPTOR EMBEDDED IN Core/StreamData/Schema/Schema.pb.cs
// (its message classes, with the fields of the newer schema revision that the code calls) - DO NOT MODIFY
//------------------------------------------------------------

#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Coordinates : pb::GeneratedMessage<Coordinates, Coordinates.Builder> {
    private static readonly Coordinates defaultInstance = new Coordinates().MakeReadOnly();
    private static readonly string[] _coordinatesFieldNames = new string[] { "subCellID", "x", "y", "z" };
    private static readonly uint[] _coordinatesFieldTags = new uint[] { 320, 81, 161, 241 };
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
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Coordinates__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Coordinates, Coordinates.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Coordinates__FieldAccessorTable; }
    }

    public const int XFieldNumber = 10;
    private bool hasX;
    private double x_ = 0D;
    public bool HasX {
      get { return hasX; }
    }
    public double X {
      get { return x_; }
    }

    public const int YFieldNumber = 20;
    private bool hasY;
    private double y_ = 0D;
    public bool HasY {
      get { return hasY; }
    }
    public double Y {
      get { return y_; }
    }

    public const int ZFieldNumber = 30;
    private bool hasZ;
    private double z_ = 0D;
    public bool HasZ {
      get { return hasZ; }
    }
    public double Z {
      get { return z_; }
    }

    public const int SubCellIDFieldNumber = 40;
    private bool hasSubCellID;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
    public bool HasSubCellID {
      get { return hasSubCellID; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
      get { return subCellID_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasX) return false;
        if (!hasY) return false;
        if (!hasZ) return false;
        if (!hasSubCellID) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _coordinatesFieldNames;
      if (hasX) {
        output.WriteDouble(10, field_names[1], X);
      }
      if (hasY) {
        output.WriteDouble(20, field_names[2], Y);
      }
      if (hasZ) {
        output.WriteDouble(30, field_names[3], Z);
      }
      if (hasSubCellID) {
        output.WriteEnum(40, field_names[0], (int) SubCellID, SubCellID);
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
          size += pb::CodedOutputStream.ComputeDoubleSize(10, X);
        }
        if (hasY) {
          size += pb::CodedOutputStream.ComputeDoubleSize(20, Y);
        }
        if (hasZ) {
          size += pb::CodedOutputStream.ComputeDoubleSize(30, Z);
        }
        if (hasSubCellID) {
          size += pb::CodedOutputStream.ComputeEnumSize(40, (int) SubCellID);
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Descriptor; }
      }

      public override Coordinates DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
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
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) return this;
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
        if (other.HasSubCellID) {
          SubCellID = other.SubCellID;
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
            case 81: {
              result.hasX = input.ReadDouble(ref result.x_);
              break;
            }
            case 161: {
              result.hasY = input.ReadDouble(ref result.y_);
              break;
            }
            case 241: {
              result.hasZ = input.ReadDouble(ref result.z_);
              break;
            }
            case 320: {
              object unknown;
              if(input.ReadEnum(ref result.subCellID_, out unknown)) {
                result.hasSubCellID = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(40, (ulong)(int)unknown);
              }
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
      public double X {
        get { return result.X; }
        set { SetX(value); }
      }
      public Builder SetX(double value) {
        PrepareBuilder();
        result.hasX = true;
        result.x_ = value;
        return this;
      }
      public Builder ClearX() {
        PrepareBuilder();
        result.hasX = false;
        result.x_ = 0D;
        return this;
      }

      public bool HasY {
        get { return result.hasY; }
      }
      public double Y {
        get { return result.Y; }
        set { SetY(value); }
      }
      public Builder SetY(double value) {
        PrepareBuilder();
        result.hasY = true;
        result.y_ = value;
        return this;
      }
      public Builder ClearY() {
        PrepareBuilder();
        result.hasY = false;
        result.y_ = 0D;
        return this;
      }

      public bool HasZ {
        get { return result.hasZ; }
      }
      public double Z {
        get { return result.Z; }
        set { SetZ(value); }
      }
      public Builder SetZ(double value) {
        PrepareBuilder();
        result.hasZ = true;
        result.z_ = value;
        return this;
      }
      public Builder ClearZ() {
        PrepareBuilder();
        result.hasZ = false;
        result.z_ = 0D;
        return this;
      }

      public bool HasSubCellID {
        get { return result.hasSubCellID; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
        get { return result.SubCellID; }
        set { SetSubCellID(value); }
      }
      public Builder SetSubCellID(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID value) {
        PrepareBuilder();
        result.hasSubCellID = true;
        result.subCellID_ = value;
        return this;
      }
      public Builder ClearSubCellID() {
        PrepareBuilder();
        result.hasSubCellID = false;
        result.subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
        return this;
      }

    }
    static Coordinates() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class DividerValues : pb::GeneratedMessage<DividerValues, DividerValues.Builder> {
    private static readonly DividerValues defaultInstance = new DividerValues().MakeReadOnly();
    private static readonly string[] _dividerValuesFieldNames = new string[] { "isPositionDynamic", "percentHeightOfDivider", "percentToCenterOfDivider" };
    private static readonly uint[] _dividerValuesFieldTags = new uint[] { 240, 81, 161 };
    private DividerValues() { }
    public static DividerValues DefaultInstance {
      get { return defaultInstance; }
    }

    public override DividerValues DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override DividerValues ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_DividerValues__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<DividerValues, DividerValues.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_DividerValues__FieldAccessorTable; }
    }

    public const int PercentHeightOfDividerFieldNumber = 10;
    private bool hasPercentHeightOfDivider;
    private double percentHeightOfDivider_ = 0D;
    public bool HasPercentHeightOfDivider {
      get { return hasPercentHeightOfDivider; }
    }
    public double PercentHeightOfDivider {
      get { return percentHeightOfDivider_; }
    }

    public const int PercentToCenterOfDividerFieldNumber = 20;
    private bool hasPercentToCenterOfDivider;
    private double percentToCenterOfDivider_ = 0D;
    public bool HasPercentToCenterOfDivider {
      get { return hasPercentToCenterOfDivider; }
    }
    public double PercentToCenterOfDivider {
      get { return percentToCenterOfDivider_; }
    }

    public const int IsPositionDynamicFieldNumber = 30;
    private bool hasIsPositionDynamic;
    private bool isPositionDynamic_ = false;
    public bool HasIsPositionDynamic {
      get { return hasIsPositionDynamic; }
    }
    public bool IsPositionDynamic {
      get { return isPositionDynamic_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPercentHeightOfDivider) return false;
        if (!hasPercentToCenterOfDivider) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _dividerValuesFieldNames;
      if (hasPercentHeightOfDivider) {
        output.WriteDouble(10, field_names[1], PercentHeightOfDivider);
      }
      if (hasPercentToCenterOfDivider) {
        output.WriteDouble(20, field_names[2], PercentToCenterOfDivider);
      }
      if (hasIsPositionDynamic) {
        output.WriteBool(30, field_names[0], IsPositionDynamic);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasPercentHeightOfDivider) {
          size += pb::CodedOutputStream.ComputeDoubleSize(10, PercentHeightOfDivider);
        }
        if (hasPercentToCenterOfDivider) {
          size += pb::CodedOutputStream.ComputeDoubleSize(20, PercentToCenterOfDivider);
        }
        if (hasIsPositionDynamic) {
          size += pb::CodedOutputStream.ComputeBoolSize(30, IsPositionDynamic);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static DividerValues ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static DividerValues ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static DividerValues ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static DividerValues ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static DividerValues ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static DividerValues ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static DividerValues ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static DividerValues ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static DividerValues ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private DividerValues MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(DividerValues prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<DividerValues, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(DividerValues cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private DividerValues result;

      private DividerValues PrepareBuilder() {
        if (resultIsReadOnly) {
          DividerValues original = result;
          result = new DividerValues();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override DividerValues MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.Descriptor; }
      }

      public override DividerValues DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.DefaultInstance; }
      }

      public override DividerValues BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is DividerValues) {
          return MergeFrom((DividerValues) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(DividerValues other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPercentHeightOfDivider) {
          PercentHeightOfDivider = other.PercentHeightOfDivider;
        }
        if (other.HasPercentToCenterOfDivider) {
          PercentToCenterOfDivider = other.PercentToCenterOfDivider;
        }
        if (other.HasIsPositionDynamic) {
          IsPositionDynamic = other.IsPositionDynamic;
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
            int field_ordinal = global::System.Array.BinarySearch(_dividerValuesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _dividerValuesFieldTags[field_ordinal];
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
            case 81: {
              result.hasPercentHeightOfDivider = input.ReadDouble(ref result.percentHeightOfDivider_);
              break;
            }
            case 161: {
              result.hasPercentToCenterOfDivider = input.ReadDouble(ref result.percentToCenterOfDivider_);
              break;
            }
            case 240: {
              result.hasIsPositionDynamic = input.ReadBool(ref result.isPositionDynamic_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasPercentHeightOfDivider {
        get { return result.hasPercentHeightOfDivider; }
      }
      public double PercentHeightOfDivider {
        get { return result.PercentHeightOfDivider; }
        set { SetPercentHeightOfDivider(value); }
      }
      public Builder SetPercentHeightOfDivider(double value) {
        PrepareBuilder();
        result.hasPercentHeightOfDivider = true;
        result.percentHeightOfDivider_ = value;
        return this;
      }
      public Builder ClearPercentHeightOfDivider() {
        PrepareBuilder();
        result.hasPercentHeightOfDivider = false;
        result.percentHeightOfDivider_ = 0D;
        return this;
      }

      public bool HasPercentToCenterOfDivider {
        get { return result.hasPercentToCenterOfDivider; }
      }
      public double PercentToCenterOfDivider {
        get { return result.PercentToCenterOfDivider; }
        set { SetPercentToCenterOfDivider(value); }
      }
      public Builder SetPercentToCenterOfDivider(double value) {
        PrepareBuilder();
        result.hasPercentToCenterOfDivider = true;
        result.percentToCenterOfDivider_ = value;
        return this;
      }
      public Builder ClearPercentToCenterOfDivider() {
        PrepareBuilder();
        result.hasPercentToCenterOfDivider = false;
        result.percentToCenterOfDivider_ = 0D;
        return this;
      }

      public bool HasIsPositionDynamic {
        get { return result.hasIsPositionDynamic; }
      }
      public bool IsPositionDynamic {
        get { return result.IsPositionDynamic; }
        set { SetIsPositionDynamic(value); }
      }
      public Builder SetIsPositionDynamic(bool value) {
        PrepareBuilder();
        result.hasIsPositionDynamic = true;
        result.isPositionDynamic_ = value;
        return this;
      }
      public Builder ClearIsPositionDynamic() {
        PrepareBuilder();
        result.hasIsPositionDynamic = false;
        result.isPositionDynamic_ = false;
        return this;
      }

    }
    static DividerValues() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class PtzVelocities : pb::GeneratedMessage<PtzVelocities, PtzVelocities.Builder> {
    private static readonly PtzVelocities defaultInstance = new PtzVelocities().MakeReadOnly();
    private static readonly string[] _ptzVelocitiesFieldNames = new string[] { "screenCrossInSeconds", "subCellID", "x", "y", "z" };
    private static readonly uint[] _ptzVelocitiesFieldTags = new uint[] { 321, 400, 81, 161, 241 };
    private PtzVelocities() { }
    public static PtzVelocities DefaultInstance {
      get { return defaultInstance; }
    }

    public override PtzVelocities DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override PtzVelocities ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_PtzVelocities__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<PtzVelocities, PtzVelocities.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_PtzVelocities__FieldAccessorTable; }
    }

    public const int XFieldNumber = 10;
    private bool hasX;
    private double x_ = 0D;
    public bool HasX {
      get { return hasX; }
    }
    public double X {
      get { return x_; }
    }

    public const int YFieldNumber = 20;
    private bool hasY;
    private double y_ = 0D;
    public bool HasY {
      get { return hasY; }
    }
    public double Y {
      get { return y_; }
    }

    public const int ZFieldNumber = 30;
    private bool hasZ;
    private double z_ = 0D;
    public bool HasZ {
      get { return hasZ; }
    }
    public double Z {
      get { return z_; }
    }

    public const int ScreenCrossInSecondsFieldNumber = 40;
    private bool hasScreenCrossInSeconds;
    private double screenCrossInSeconds_ = 0.5D;
    public bool HasScreenCrossInSeconds {
      get { return hasScreenCrossInSeconds; }
    }
    public double ScreenCrossInSeconds {
      get { return screenCrossInSeconds_; }
    }

    public const int SubCellIDFieldNumber = 50;
    private bool hasSubCellID;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
    public bool HasSubCellID {
      get { return hasSubCellID; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
      get { return subCellID_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasX) return false;
        if (!hasY) return false;
        if (!hasZ) return false;
        if (!hasScreenCrossInSeconds) return false;
        if (!hasSubCellID) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _ptzVelocitiesFieldNames;
      if (hasX) {
        output.WriteDouble(10, field_names[2], X);
      }
      if (hasY) {
        output.WriteDouble(20, field_names[3], Y);
      }
      if (hasZ) {
        output.WriteDouble(30, field_names[4], Z);
      }
      if (hasScreenCrossInSeconds) {
        output.WriteDouble(40, field_names[0], ScreenCrossInSeconds);
      }
      if (hasSubCellID) {
        output.WriteEnum(50, field_names[1], (int) SubCellID, SubCellID);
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
          size += pb::CodedOutputStream.ComputeDoubleSize(10, X);
        }
        if (hasY) {
          size += pb::CodedOutputStream.ComputeDoubleSize(20, Y);
        }
        if (hasZ) {
          size += pb::CodedOutputStream.ComputeDoubleSize(30, Z);
        }
        if (hasScreenCrossInSeconds) {
          size += pb::CodedOutputStream.ComputeDoubleSize(40, ScreenCrossInSeconds);
        }
        if (hasSubCellID) {
          size += pb::CodedOutputStream.ComputeEnumSize(50, (int) SubCellID);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static PtzVelocities ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PtzVelocities ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PtzVelocities ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private PtzVelocities MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PtzVelocities prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<PtzVelocities, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PtzVelocities cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private PtzVelocities result;

      private PtzVelocities PrepareBuilder() {
        if (resultIsReadOnly) {
          PtzVelocities original = result;
          result = new PtzVelocities();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override PtzVelocities MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.Descriptor; }
      }

      public override PtzVelocities DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.DefaultInstance; }
      }

      public override PtzVelocities BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is PtzVelocities) {
          return MergeFrom((PtzVelocities) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(PtzVelocities other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.DefaultInstance) return this;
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
        if (other.HasScreenCrossInSeconds) {
          ScreenCrossInSeconds = other.ScreenCrossInSeconds;
        }
        if (other.HasSubCellID) {
          SubCellID = other.SubCellID;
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
            int field_ordinal = global::System.Array.BinarySearch(_ptzVelocitiesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _ptzVelocitiesFieldTags[field_ordinal];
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
            case 81: {
              result.hasX = input.ReadDouble(ref result.x_);
              break;
            }
            case 161: {
              result.hasY = input.ReadDouble(ref result.y_);
              break;
            }
            case 241: {
              result.hasZ = input.ReadDouble(ref result.z_);
              break;
            }
            case 321: {
              result.hasScreenCrossInSeconds = input.ReadDouble(ref result.screenCrossInSeconds_);
              break;
            }
            case 400: {
              object unknown;
              if(input.ReadEnum(ref result.subCellID_, out unknown)) {
                result.hasSubCellID = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(50, (ulong)(int)unknown);
              }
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
      public double X {
        get { return result.X; }
        set { SetX(value); }
      }
      public Builder SetX(double value) {
        PrepareBuilder();
        result.hasX = true;
        result.x_ = value;
        return this;
      }
      public Builder ClearX() {
        PrepareBuilder();
        result.hasX = false;
        result.x_ = 0D;
        return this;
      }

      public bool HasY {
        get { return result.hasY; }
      }
      public double Y {
        get { return result.Y; }
        set { SetY(value); }
      }
      public Builder SetY(double value) {
        PrepareBuilder();
        result.hasY = true;
        result.y_ = value;
        return this;
      }
      public Builder ClearY() {
        PrepareBuilder();
        result.hasY = false;
        result.y_ = 0D;
        return this;
      }

      public bool HasZ {
        get { return result.hasZ; }
      }
      public double Z {
        get { return result.Z; }
        set { SetZ(value); }
      }
      public Builder SetZ(double value) {
        PrepareBuilder();
        result.hasZ = true;
        result.z_ = value;
        return this;
      }
      public Builder ClearZ() {
        PrepareBuilder();
        result.hasZ = false;
        result.z_ = 0D;
        return this;
      }

      public bool HasScreenCrossInSeconds {
        get { return result.hasScreenCrossInSeconds; }
      }
      public double ScreenCrossInSeconds {
        get { return result.ScreenCrossInSeconds; }
        set { SetScreenCrossInSeconds(value); }
      }
      public Builder SetScreenCrossInSeconds(double value) {
        PrepareBuilder();
        result.hasScreenCrossInSeconds = true;
        result.screenCrossInSeconds_ = value;
        return this;
      }
      public Builder ClearScreenCrossInSeconds() {
        PrepareBuilder();
        result.hasScreenCrossInSeconds = false;
        result.screenCrossInSeconds_ = 0.5D;
        return this;
      }

      public bool HasSubCellID {
        get { return result.hasSubCellID; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
        get { return result.SubCellID; }
        set { SetSubCellID(value); }
      }
      public Builder SetSubCellID(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID value) {
        PrepareBuilder();
        result.hasSubCellID = true;
        result.subCellID_ = value;
        return this;
      }
      public Builder ClearSubCellID() {
        PrepareBuilder();
        result.hasSubCellID = false;
        result.subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
        return this;
      }

    }
    static PtzVelocities() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Drag : pb::GeneratedMessage<Drag, Drag.Builder> {
    private static readonly Drag defaultInstance = new Drag().MakeReadOnly();
    private static readonly string[] _dragFieldNames = new string[] { "fromCellCoords", "slide", "toCellCoords" };
    private static readonly uint[] _dragFieldTags = new uint[] { 10, 240, 18 };
    private Drag() { }
    public static Drag DefaultInstance {
      get { return defaultInstance; }
    }

    public override Drag DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Drag ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Drag__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Drag, Drag.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Drag__FieldAccessorTable; }
    }

    public const int FromCellCoordsFieldNumber = 1;
    private bool hasFromCellCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates fromCellCoords_;
    public bool HasFromCellCoords {
      get { return hasFromCellCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates FromCellCoords {
      get { return fromCellCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int ToCellCoordsFieldNumber = 2;
    private bool hasToCellCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates toCellCoords_;
    public bool HasToCellCoords {
      get { return hasToCellCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates ToCellCoords {
      get { return toCellCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int SlideFieldNumber = 30;
    private bool hasSlide;
    private bool slide_ = false;
    public bool HasSlide {
      get { return hasSlide; }
    }
    public bool Slide {
      get { return slide_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasFromCellCoords) return false;
        if (!hasToCellCoords) return false;
        if (!hasSlide) return false;
        if (HasFromCellCoords) {
          if (!FromCellCoords.IsInitialized) return false;
        }
        if (HasToCellCoords) {
          if (!ToCellCoords.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _dragFieldNames;
      if (hasFromCellCoords) {
        output.WriteMessage(1, field_names[0], FromCellCoords);
      }
      if (hasToCellCoords) {
        output.WriteMessage(2, field_names[2], ToCellCoords);
      }
      if (hasSlide) {
        output.WriteBool(30, field_names[1], Slide);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasFromCellCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, FromCellCoords);
        }
        if (hasToCellCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, ToCellCoords);
        }
        if (hasSlide) {
          size += pb::CodedOutputStream.ComputeBoolSize(30, Slide);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Drag ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Drag ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Drag ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Drag ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Drag ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Drag ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Drag ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Drag ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Drag ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Drag MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Drag prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Drag, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Drag cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Drag result;

      private Drag PrepareBuilder() {
        if (resultIsReadOnly) {
          Drag original = result;
          result = new Drag();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Drag MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.Descriptor; }
      }

      public override Drag DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.DefaultInstance; }
      }

      public override Drag BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Drag) {
          return MergeFrom((Drag) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Drag other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasFromCellCoords) {
          MergeFromCellCoords(other.FromCellCoords);
        }
        if (other.HasToCellCoords) {
          MergeToCellCoords(other.ToCellCoords);
        }
        if (other.HasSlide) {
          Slide = other.Slide;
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
            int field_ordinal = global::System.Array.BinarySearch(_dragFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _dragFieldTags[field_ordinal];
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
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasFromCellCoords) {
                subBuilder.MergeFrom(FromCellCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FromCellCoords = subBuilder.BuildPartial();
              break;
            }
            case 18: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasToCellCoords) {
                subBuilder.MergeFrom(ToCellCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ToCellCoords = subBuilder.BuildPartial();
              break;
            }
            case 240: {
              result.hasSlide = input.ReadBool(ref result.slide_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasFromCellCoords {
        get { return result.hasFromCellCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates FromCellCoords {
        get { return result.FromCellCoords; }
        set { SetFromCellCoords(value); }
      }
      public Builder SetFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFromCellCoords = true;
        result.fromCellCoords_ = value;
        return this;
      }
      public Builder SetFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFromCellCoords = true;
        result.fromCellCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFromCellCoords &&
            result.fromCellCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.fromCellCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.fromCellCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.fromCellCoords_ = value;
        }
        result.hasFromCellCoords = true;
        return this;
      }
      public Builder ClearFromCellCoords() {
        PrepareBuilder();
        result.hasFromCellCoords = false;
        result.fromCellCoords_ = null;
        return this;
      }

      public bool HasToCellCoords {
        get { return result.hasToCellCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates ToCellCoords {
        get { return result.ToCellCoords; }
        set { SetToCellCoords(value); }
      }
      public Builder SetToCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasToCellCoords = true;
        result.toCellCoords_ = value;
        return this;
      }
      public Builder SetToCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasToCellCoords = true;
        result.toCellCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeToCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasToCellCoords &&
            result.toCellCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.toCellCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.toCellCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.toCellCoords_ = value;
        }
        result.hasToCellCoords = true;
        return this;
      }
      public Builder ClearToCellCoords() {
        PrepareBuilder();
        result.hasToCellCoords = false;
        result.toCellCoords_ = null;
        return this;
      }

      public bool HasSlide {
        get { return result.hasSlide; }
      }
      public bool Slide {
        get { return result.Slide; }
        set { SetSlide(value); }
      }
      public Builder SetSlide(bool value) {
        PrepareBuilder();
        result.hasSlide = true;
        result.slide_ = value;
        return this;
      }
      public Builder ClearSlide() {
        PrepareBuilder();
        result.hasSlide = false;
        result.slide_ = false;
        return this;
      }

    }
    static Drag() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class GetAbsoluteCoords : pb::GeneratedMessage<GetAbsoluteCoords, GetAbsoluteCoords.Builder> {
    private static readonly GetAbsoluteCoords defaultInstance = new GetAbsoluteCoords().MakeReadOnly();
    private static readonly string[] _getAbsoluteCoordsFieldNames = new string[] { "subCellID" };
    private static readonly uint[] _getAbsoluteCoordsFieldTags = new uint[] { 80 };
    private GetAbsoluteCoords() { }
    public static GetAbsoluteCoords DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetAbsoluteCoords DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override GetAbsoluteCoords ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<GetAbsoluteCoords, GetAbsoluteCoords.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__FieldAccessorTable; }
    }

    public const int SubCellIDFieldNumber = 10;
    private bool hasSubCellID;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
    public bool HasSubCellID {
      get { return hasSubCellID; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
      get { return subCellID_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasSubCellID) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _getAbsoluteCoordsFieldNames;
      if (hasSubCellID) {
        output.WriteEnum(10, field_names[0], (int) SubCellID, SubCellID);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasSubCellID) {
          size += pb::CodedOutputStream.ComputeEnumSize(10, (int) SubCellID);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static GetAbsoluteCoords ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static GetAbsoluteCoords ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private GetAbsoluteCoords MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetAbsoluteCoords prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<GetAbsoluteCoords, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(GetAbsoluteCoords cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private GetAbsoluteCoords result;

      private GetAbsoluteCoords PrepareBuilder() {
        if (resultIsReadOnly) {
          GetAbsoluteCoords original = result;
          result = new GetAbsoluteCoords();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override GetAbsoluteCoords MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.Descriptor; }
      }

      public override GetAbsoluteCoords DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.DefaultInstance; }
      }

      public override GetAbsoluteCoords BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is GetAbsoluteCoords) {
          return MergeFrom((GetAbsoluteCoords) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(GetAbsoluteCoords other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasSubCellID) {
          SubCellID = other.SubCellID;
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
            int field_ordinal = global::System.Array.BinarySearch(_getAbsoluteCoordsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _getAbsoluteCoordsFieldTags[field_ordinal];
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
            case 80: {
              object unknown;
              if(input.ReadEnum(ref result.subCellID_, out unknown)) {
                result.hasSubCellID = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(10, (ulong)(int)unknown);
              }
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasSubCellID {
        get { return result.hasSubCellID; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID SubCellID {
        get { return result.SubCellID; }
        set { SetSubCellID(value); }
      }
      public Builder SetSubCellID(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID value) {
        PrepareBuilder();
        result.hasSubCellID = true;
        result.subCellID_ = value;
        return this;
      }
      public Builder ClearSubCellID() {
        PrepareBuilder();
        result.hasSubCellID = false;
        result.subCellID_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellID.PANORAMIC_CELL_ID;
        return this;
      }

    }
    static GetAbsoluteCoords() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ActionResult : pb::GeneratedMessage<ActionResult, ActionResult.Builder> {
    private static readonly ActionResult defaultInstance = new ActionResult().MakeReadOnly();
    private static readonly string[] _actionResultFieldNames = new string[] { "message", "success" };
    private static readonly uint[] _actionResultFieldTags = new uint[] { 162, 80 };
    private ActionResult() { }
    public static ActionResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override ActionResult DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ActionResult ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_ActionResult__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<ActionResult, ActionResult.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_ActionResult__FieldAccessorTable; }
    }

    public const int SuccessFieldNumber = 10;
    private bool hasSuccess;
    private bool success_ = false;
    public bool HasSuccess {
      get { return hasSuccess; }
    }
    public bool Success {
      get { return success_; }
    }

    public const int MessageFieldNumber = 20;
    private bool hasMessage;
    private string message_ = "";
    public bool HasMessage {
      get { return hasMessage; }
    }
    public string Message {
      get { return message_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasSuccess) return false;
        if (!hasMessage) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _actionResultFieldNames;
      if (hasSuccess) {
        output.WriteBool(10, field_names[1], Success);
      }
      if (hasMessage) {
        output.WriteString(20, field_names[0], Message);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasSuccess) {
          size += pb::CodedOutputStream.ComputeBoolSize(10, Success);
        }
        if (hasMessage) {
          size += pb::CodedOutputStream.ComputeStringSize(20, Message);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ActionResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ActionResult ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ActionResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ActionResult ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ActionResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ActionResult ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ActionResult ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ActionResult ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ActionResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private ActionResult MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ActionResult prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ActionResult, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ActionResult cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private ActionResult result;

      private ActionResult PrepareBuilder() {
        if (resultIsReadOnly) {
          ActionResult original = result;
          result = new ActionResult();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override ActionResult MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.Descriptor; }
      }

      public override ActionResult DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.DefaultInstance; }
      }

      public override ActionResult BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ActionResult) {
          return MergeFrom((ActionResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ActionResult other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasSuccess) {
          Success = other.Success;
        }
        if (other.HasMessage) {
          Message = other.Message;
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
            int field_ordinal = global::System.Array.BinarySearch(_actionResultFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _actionResultFieldTags[field_ordinal];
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
            case 80: {
              result.hasSuccess = input.ReadBool(ref result.success_);
              break;
            }
            case 162: {
              result.hasMessage = input.ReadString(ref result.message_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasSuccess {
        get { return result.hasSuccess; }
      }
      public bool Success {
        get { return result.Success; }
        set { SetSuccess(value); }
      }
      public Builder SetSuccess(bool value) {
        PrepareBuilder();
        result.hasSuccess = true;
        result.success_ = value;
        return this;
      }
      public Builder ClearSuccess() {
        PrepareBuilder();
        result.hasSuccess = false;
        result.success_ = false;
        return this;
      }

      public bool HasMessage {
        get { return result.hasMessage; }
      }
      public string Message {
        get { return result.Message; }
        set { SetMessage(value); }
      }
      public Builder SetMessage(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasMessage = true;
        result.message_ = value;
        return this;
      }
      public Builder ClearMessage() {
        PrepareBuilder();
        result.hasMessage = false;
        result.message_ = "";
        return this;
      }

    }
    static ActionResult() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Request : pb::GeneratedMessage<Request, Request.Builder> {
    private static readonly Request defaultInstance = new Request().MakeReadOnly();
    private static readonly string[] _requestFieldNames = new string[] { "drag", "getAbsoluteCoords", "getAbsoluteCoordsFromCellCoords", "getCellCoordsFromAbsoluteCoords", "getCellLayout", "getDividerValues", "id", "ptzVelocities", "setAbsoluteCoords", "setCellLayout", "setDividerPosition", "setZoomUnderCellCoords", "showImmersiveAreaOnPanoramic", "showLinkedPtzIndicator" };
    private static readonly uint[] _requestFieldTags = new uint[] { 242, 642, 402, 482, 960, 720, 82, 162, 562, 1040, 882, 802, 1122, 1202 };
    private Request() { }
    public static Request DefaultInstance {
      get { return defaultInstance; }
    }

    public override Request DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Request ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Request__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Request, Request.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Request__FieldAccessorTable; }
    }

    public const int IdFieldNumber = 10;
    private bool hasId;
    private string id_ = "";
    public bool HasId {
      get { return hasId; }
    }
    public string Id {
      get { return id_; }
    }

    public const int PtzVelocitiesFieldNumber = 20;
    private bool hasPtzVelocities;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities ptzVelocities_;
    public bool HasPtzVelocities {
      get { return hasPtzVelocities; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities PtzVelocities {
      get { return ptzVelocities_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.DefaultInstance; }
    }

    public const int DragFieldNumber = 30;
    private bool hasDrag;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag drag_;
    public bool HasDrag {
      get { return hasDrag; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag Drag {
      get { return drag_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.DefaultInstance; }
    }

    public const int GetAbsoluteCoordsFromCellCoordsFieldNumber = 50;
    private bool hasGetAbsoluteCoordsFromCellCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates getAbsoluteCoordsFromCellCoords_;
    public bool HasGetAbsoluteCoordsFromCellCoords {
      get { return hasGetAbsoluteCoordsFromCellCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates GetAbsoluteCoordsFromCellCoords {
      get { return getAbsoluteCoordsFromCellCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int GetCellCoordsFromAbsoluteCoordsFieldNumber = 60;
    private bool hasGetCellCoordsFromAbsoluteCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates getCellCoordsFromAbsoluteCoords_;
    public bool HasGetCellCoordsFromAbsoluteCoords {
      get { return hasGetCellCoordsFromAbsoluteCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates GetCellCoordsFromAbsoluteCoords {
      get { return getCellCoordsFromAbsoluteCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int SetAbsoluteCoordsFieldNumber = 70;
    private bool hasSetAbsoluteCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates setAbsoluteCoords_;
    public bool HasSetAbsoluteCoords {
      get { return hasSetAbsoluteCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates SetAbsoluteCoords {
      get { return setAbsoluteCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int GetAbsoluteCoordsFieldNumber = 80;
    private bool hasGetAbsoluteCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords getAbsoluteCoords_;
    public bool HasGetAbsoluteCoords {
      get { return hasGetAbsoluteCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords GetAbsoluteCoords {
      get { return getAbsoluteCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.DefaultInstance; }
    }

    public const int GetDividerValuesFieldNumber = 90;
    private bool hasGetDividerValues;
    private bool getDividerValues_ = false;
    public bool HasGetDividerValues {
      get { return hasGetDividerValues; }
    }
    public bool GetDividerValues {
      get { return getDividerValues_; }
    }

    public const int SetZoomUnderCellCoordsFieldNumber = 100;
    private bool hasSetZoomUnderCellCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates setZoomUnderCellCoords_;
    public bool HasSetZoomUnderCellCoords {
      get { return hasSetZoomUnderCellCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates SetZoomUnderCellCoords {
      get { return setZoomUnderCellCoords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int SetDividerPositionFieldNumber = 110;
    private bool hasSetDividerPosition;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition setDividerPosition_;
    public bool HasSetDividerPosition {
      get { return hasSetDividerPosition; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition SetDividerPosition {
      get { return setDividerPosition_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.DefaultInstance; }
    }

    public const int GetCellLayoutFieldNumber = 120;
    private bool hasGetCellLayout;
    private bool getCellLayout_ = false;
    public bool HasGetCellLayout {
      get { return hasGetCellLayout; }
    }
    public bool GetCellLayout {
      get { return getCellLayout_; }
    }

    public const int SetCellLayoutFieldNumber = 130;
    private bool hasSetCellLayout;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout setCellLayout_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout.PANORAMIC_ONLY;
    public bool HasSetCellLayout {
      get { return hasSetCellLayout; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout SetCellLayout {
      get { return setCellLayout_; }
    }

    public const int ShowImmersiveAreaOnPanoramicFieldNumber = 140;
    private bool hasShowImmersiveAreaOnPanoramic;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings showImmersiveAreaOnPanoramic_;
    public bool HasShowImmersiveAreaOnPanoramic {
      get { return hasShowImmersiveAreaOnPanoramic; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings ShowImmersiveAreaOnPanoramic {
      get { return showImmersiveAreaOnPanoramic_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance; }
    }

    public const int ShowLinkedPtzIndicatorFieldNumber = 150;
    private bool hasShowLinkedPtzIndicator;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings showLinkedPtzIndicator_;
    public bool HasShowLinkedPtzIndicator {
      get { return hasShowLinkedPtzIndicator; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings ShowLinkedPtzIndicator {
      get { return showLinkedPtzIndicator_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        if (!hasId) return false;
        if (HasPtzVelocities) {
          if (!PtzVelocities.IsInitialized) return false;
        }
        if (HasDrag) {
          if (!Drag.IsInitialized) return false;
        }
        if (HasGetAbsoluteCoordsFromCellCoords) {
          if (!GetAbsoluteCoordsFromCellCoords.IsInitialized) return false;
        }
        if (HasGetCellCoordsFromAbsoluteCoords) {
          if (!GetCellCoordsFromAbsoluteCoords.IsInitialized) return false;
        }
        if (HasSetAbsoluteCoords) {
          if (!SetAbsoluteCoords.IsInitialized) return false;
        }
        if (HasGetAbsoluteCoords) {
          if (!GetAbsoluteCoords.IsInitialized) return false;
        }
        if (HasSetZoomUnderCellCoords) {
          if (!SetZoomUnderCellCoords.IsInitialized) return false;
        }
        if (HasSetDividerPosition) {
          if (!SetDividerPosition.IsInitialized) return false;
        }
        if (HasShowImmersiveAreaOnPanoramic) {
          if (!ShowImmersiveAreaOnPanoramic.IsInitialized) return false;
        }
        if (HasShowLinkedPtzIndicator) {
          if (!ShowLinkedPtzIndicator.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _requestFieldNames;
      if (hasId) {
        output.WriteString(10, field_names[6], Id);
      }
      if (hasPtzVelocities) {
        output.WriteMessage(20, field_names[7], PtzVelocities);
      }
      if (hasDrag) {
        output.WriteMessage(30, field_names[0], Drag);
      }
      if (hasGetAbsoluteCoordsFromCellCoords) {
        output.WriteMessage(50, field_names[2], GetAbsoluteCoordsFromCellCoords);
      }
      if (hasGetCellCoordsFromAbsoluteCoords) {
        output.WriteMessage(60, field_names[3], GetCellCoordsFromAbsoluteCoords);
      }
      if (hasSetAbsoluteCoords) {
        output.WriteMessage(70, field_names[8], SetAbsoluteCoords);
      }
      if (hasGetAbsoluteCoords) {
        output.WriteMessage(80, field_names[1], GetAbsoluteCoords);
      }
      if (hasGetDividerValues) {
        output.WriteBool(90, field_names[5], GetDividerValues);
      }
      if (hasSetZoomUnderCellCoords) {
        output.WriteMessage(100, field_names[11], SetZoomUnderCellCoords);
      }
      if (hasSetDividerPosition) {
        output.WriteMessage(110, field_names[10], SetDividerPosition);
      }
      if (hasGetCellLayout) {
        output.WriteBool(120, field_names[4], GetCellLayout);
      }
      if (hasSetCellLayout) {
        output.WriteEnum(130, field_names[9], (int) SetCellLayout, SetCellLayout);
      }
      if (hasShowImmersiveAreaOnPanoramic) {
        output.WriteMessage(140, field_names[12], ShowImmersiveAreaOnPanoramic);
      }
      if (hasShowLinkedPtzIndicator) {
        output.WriteMessage(150, field_names[13], ShowLinkedPtzIndicator);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasId) {
          size += pb::CodedOutputStream.ComputeStringSize(10, Id);
        }
        if (hasPtzVelocities) {
          size += pb::CodedOutputStream.ComputeMessageSize(20, PtzVelocities);
        }
        if (hasDrag) {
          size += pb::CodedOutputStream.ComputeMessageSize(30, Drag);
        }
        if (hasGetAbsoluteCoordsFromCellCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(50, GetAbsoluteCoordsFromCellCoords);
        }
        if (hasGetCellCoordsFromAbsoluteCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(60, GetCellCoordsFromAbsoluteCoords);
        }
        if (hasSetAbsoluteCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(70, SetAbsoluteCoords);
        }
        if (hasGetAbsoluteCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(80, GetAbsoluteCoords);
        }
        if (hasGetDividerValues) {
          size += pb::CodedOutputStream.ComputeBoolSize(90, GetDividerValues);
        }
        if (hasSetZoomUnderCellCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, SetZoomUnderCellCoords);
        }
        if (hasSetDividerPosition) {
          size += pb::CodedOutputStream.ComputeMessageSize(110, SetDividerPosition);
        }
        if (hasGetCellLayout) {
          size += pb::CodedOutputStream.ComputeBoolSize(120, GetCellLayout);
        }
        if (hasSetCellLayout) {
          size += pb::CodedOutputStream.ComputeEnumSize(130, (int) SetCellLayout);
        }
        if (hasShowImmersiveAreaOnPanoramic) {
          size += pb::CodedOutputStream.ComputeMessageSize(140, ShowImmersiveAreaOnPanoramic);
        }
        if (hasShowLinkedPtzIndicator) {
          size += pb::CodedOutputStream.ComputeMessageSize(150, ShowLinkedPtzIndicator);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Request ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Request ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Request ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Request ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Request ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Request ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Request ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Request ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Request ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Request MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Request prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Request, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Request cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Request result;

      private Request PrepareBuilder() {
        if (resultIsReadOnly) {
          Request original = result;
          result = new Request();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Request MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request.Descriptor; }
      }

      public override Request DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request.DefaultInstance; }
      }

      public override Request BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Request) {
          return MergeFrom((Request) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Request other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasPtzVelocities) {
          MergePtzVelocities(other.PtzVelocities);
        }
        if (other.HasDrag) {
          MergeDrag(other.Drag);
        }
        if (other.HasGetAbsoluteCoordsFromCellCoords) {
          MergeGetAbsoluteCoordsFromCellCoords(other.GetAbsoluteCoordsFromCellCoords);
        }
        if (other.HasGetCellCoordsFromAbsoluteCoords) {
          MergeGetCellCoordsFromAbsoluteCoords(other.GetCellCoordsFromAbsoluteCoords);
        }
        if (other.HasSetAbsoluteCoords) {
          MergeSetAbsoluteCoords(other.SetAbsoluteCoords);
        }
        if (other.HasGetAbsoluteCoords) {
          MergeGetAbsoluteCoords(other.GetAbsoluteCoords);
        }
        if (other.HasGetDividerValues) {
          GetDividerValues = other.GetDividerValues;
        }
        if (other.HasSetZoomUnderCellCoords) {
          MergeSetZoomUnderCellCoords(other.SetZoomUnderCellCoords);
        }
        if (other.HasSetDividerPosition) {
          MergeSetDividerPosition(other.SetDividerPosition);
        }
        if (other.HasGetCellLayout) {
          GetCellLayout = other.GetCellLayout;
        }
        if (other.HasSetCellLayout) {
          SetCellLayout = other.SetCellLayout;
        }
        if (other.HasShowImmersiveAreaOnPanoramic) {
          MergeShowImmersiveAreaOnPanoramic(other.ShowImmersiveAreaOnPanoramic);
        }
        if (other.HasShowLinkedPtzIndicator) {
          MergeShowLinkedPtzIndicator(other.ShowLinkedPtzIndicator);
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
            int field_ordinal = global::System.Array.BinarySearch(_requestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _requestFieldTags[field_ordinal];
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
            case 82: {
              result.hasId = input.ReadString(ref result.id_);
              break;
            }
            case 162: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.CreateBuilder();
              if (result.hasPtzVelocities) {
                subBuilder.MergeFrom(PtzVelocities);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              PtzVelocities = subBuilder.BuildPartial();
              break;
            }
            case 242: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.CreateBuilder();
              if (result.hasDrag) {
                subBuilder.MergeFrom(Drag);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Drag = subBuilder.BuildPartial();
              break;
            }
            case 402: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasGetAbsoluteCoordsFromCellCoords) {
                subBuilder.MergeFrom(GetAbsoluteCoordsFromCellCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetAbsoluteCoordsFromCellCoords = subBuilder.BuildPartial();
              break;
            }
            case 482: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasGetCellCoordsFromAbsoluteCoords) {
                subBuilder.MergeFrom(GetCellCoordsFromAbsoluteCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetCellCoordsFromAbsoluteCoords = subBuilder.BuildPartial();
              break;
            }
            case 562: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasSetAbsoluteCoords) {
                subBuilder.MergeFrom(SetAbsoluteCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SetAbsoluteCoords = subBuilder.BuildPartial();
              break;
            }
            case 642: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.CreateBuilder();
              if (result.hasGetAbsoluteCoords) {
                subBuilder.MergeFrom(GetAbsoluteCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetAbsoluteCoords = subBuilder.BuildPartial();
              break;
            }
            case 720: {
              result.hasGetDividerValues = input.ReadBool(ref result.getDividerValues_);
              break;
            }
            case 802: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasSetZoomUnderCellCoords) {
                subBuilder.MergeFrom(SetZoomUnderCellCoords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SetZoomUnderCellCoords = subBuilder.BuildPartial();
              break;
            }
            case 882: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.CreateBuilder();
              if (result.hasSetDividerPosition) {
                subBuilder.MergeFrom(SetDividerPosition);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SetDividerPosition = subBuilder.BuildPartial();
              break;
            }
            case 960: {
              result.hasGetCellLayout = input.ReadBool(ref result.getCellLayout_);
              break;
            }
            case 1040: {
              object unknown;
              if(input.ReadEnum(ref result.setCellLayout_, out unknown)) {
                result.hasSetCellLayout = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(130, (ulong)(int)unknown);
              }
              break;
            }
            case 1122: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.CreateBuilder();
              if (result.hasShowImmersiveAreaOnPanoramic) {
                subBuilder.MergeFrom(ShowImmersiveAreaOnPanoramic);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ShowImmersiveAreaOnPanoramic = subBuilder.BuildPartial();
              break;
            }
            case 1202: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.CreateBuilder();
              if (result.hasShowLinkedPtzIndicator) {
                subBuilder.MergeFrom(ShowLinkedPtzIndicator);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ShowLinkedPtzIndicator = subBuilder.BuildPartial();
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasId {
        get { return result.hasId; }
      }
      public string Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        PrepareBuilder();
        result.hasId = false;
        result.id_ = "";
        return this;
      }

      public bool HasPtzVelocities {
        get { return result.hasPtzVelocities; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities PtzVelocities {
        get { return result.PtzVelocities; }
        set { SetPtzVelocities(value); }
      }
      public Builder SetPtzVelocities(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPtzVelocities = true;
        result.ptzVelocities_ = value;
        return this;
      }
      public Builder SetPtzVelocities(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPtzVelocities = true;
        result.ptzVelocities_ = builderForValue.Build();
        return this;
      }
      public Builder MergePtzVelocities(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPtzVelocities &&
            result.ptzVelocities_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.DefaultInstance) {
            result.ptzVelocities_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.CreateBuilder(result.ptzVelocities_).MergeFrom(value).BuildPartial();
        } else {
          result.ptzVelocities_ = value;
        }
        result.hasPtzVelocities = true;
        return this;
      }
      public Builder ClearPtzVelocities() {
        PrepareBuilder();
        result.hasPtzVelocities = false;
        result.ptzVelocities_ = null;
        return this;
      }

      public bool HasDrag {
        get { return result.hasDrag; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag Drag {
        get { return result.Drag; }
        set { SetDrag(value); }
      }
      public Builder SetDrag(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDrag = true;
        result.drag_ = value;
        return this;
      }
      public Builder SetDrag(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDrag = true;
        result.drag_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDrag(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDrag &&
            result.drag_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.DefaultInstance) {
            result.drag_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.CreateBuilder(result.drag_).MergeFrom(value).BuildPartial();
        } else {
          result.drag_ = value;
        }
        result.hasDrag = true;
        return this;
      }
      public Builder ClearDrag() {
        PrepareBuilder();
        result.hasDrag = false;
        result.drag_ = null;
        return this;
      }

      public bool HasGetAbsoluteCoordsFromCellCoords {
        get { return result.hasGetAbsoluteCoordsFromCellCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates GetAbsoluteCoordsFromCellCoords {
        get { return result.GetAbsoluteCoordsFromCellCoords; }
        set { SetGetAbsoluteCoordsFromCellCoords(value); }
      }
      public Builder SetGetAbsoluteCoordsFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetAbsoluteCoordsFromCellCoords = true;
        result.getAbsoluteCoordsFromCellCoords_ = value;
        return this;
      }
      public Builder SetGetAbsoluteCoordsFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetAbsoluteCoordsFromCellCoords = true;
        result.getAbsoluteCoordsFromCellCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetAbsoluteCoordsFromCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetAbsoluteCoordsFromCellCoords &&
            result.getAbsoluteCoordsFromCellCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.getAbsoluteCoordsFromCellCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.getAbsoluteCoordsFromCellCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.getAbsoluteCoordsFromCellCoords_ = value;
        }
        result.hasGetAbsoluteCoordsFromCellCoords = true;
        return this;
      }
      public Builder ClearGetAbsoluteCoordsFromCellCoords() {
        PrepareBuilder();
        result.hasGetAbsoluteCoordsFromCellCoords = false;
        result.getAbsoluteCoordsFromCellCoords_ = null;
        return this;
      }

      public bool HasGetCellCoordsFromAbsoluteCoords {
        get { return result.hasGetCellCoordsFromAbsoluteCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates GetCellCoordsFromAbsoluteCoords {
        get { return result.GetCellCoordsFromAbsoluteCoords; }
        set { SetGetCellCoordsFromAbsoluteCoords(value); }
      }
      public Builder SetGetCellCoordsFromAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetCellCoordsFromAbsoluteCoords = true;
        result.getCellCoordsFromAbsoluteCoords_ = value;
        return this;
      }
      public Builder SetGetCellCoordsFromAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetCellCoordsFromAbsoluteCoords = true;
        result.getCellCoordsFromAbsoluteCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetCellCoordsFromAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetCellCoordsFromAbsoluteCoords &&
            result.getCellCoordsFromAbsoluteCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.getCellCoordsFromAbsoluteCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.getCellCoordsFromAbsoluteCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.getCellCoordsFromAbsoluteCoords_ = value;
        }
        result.hasGetCellCoordsFromAbsoluteCoords = true;
        return this;
      }
      public Builder ClearGetCellCoordsFromAbsoluteCoords() {
        PrepareBuilder();
        result.hasGetCellCoordsFromAbsoluteCoords = false;
        result.getCellCoordsFromAbsoluteCoords_ = null;
        return this;
      }

      public bool HasSetAbsoluteCoords {
        get { return result.hasSetAbsoluteCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates SetAbsoluteCoords {
        get { return result.SetAbsoluteCoords; }
        set { SetSetAbsoluteCoords(value); }
      }
      public Builder SetSetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSetAbsoluteCoords = true;
        result.setAbsoluteCoords_ = value;
        return this;
      }
      public Builder SetSetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSetAbsoluteCoords = true;
        result.setAbsoluteCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSetAbsoluteCoords &&
            result.setAbsoluteCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.setAbsoluteCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.setAbsoluteCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.setAbsoluteCoords_ = value;
        }
        result.hasSetAbsoluteCoords = true;
        return this;
      }
      public Builder ClearSetAbsoluteCoords() {
        PrepareBuilder();
        result.hasSetAbsoluteCoords = false;
        result.setAbsoluteCoords_ = null;
        return this;
      }

      public bool HasGetAbsoluteCoords {
        get { return result.hasGetAbsoluteCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords GetAbsoluteCoords {
        get { return result.GetAbsoluteCoords; }
        set { SetGetAbsoluteCoords(value); }
      }
      public Builder SetGetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetAbsoluteCoords = true;
        result.getAbsoluteCoords_ = value;
        return this;
      }
      public Builder SetGetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetAbsoluteCoords = true;
        result.getAbsoluteCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetAbsoluteCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetAbsoluteCoords &&
            result.getAbsoluteCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.DefaultInstance) {
            result.getAbsoluteCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.CreateBuilder(result.getAbsoluteCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.getAbsoluteCoords_ = value;
        }
        result.hasGetAbsoluteCoords = true;
        return this;
      }
      public Builder ClearGetAbsoluteCoords() {
        PrepareBuilder();
        result.hasGetAbsoluteCoords = false;
        result.getAbsoluteCoords_ = null;
        return this;
      }

      public bool HasGetDividerValues {
        get { return result.hasGetDividerValues; }
      }
      public bool GetDividerValues {
        get { return result.GetDividerValues; }
        set { SetGetDividerValues(value); }
      }
      public Builder SetGetDividerValues(bool value) {
        PrepareBuilder();
        result.hasGetDividerValues = true;
        result.getDividerValues_ = value;
        return this;
      }
      public Builder ClearGetDividerValues() {
        PrepareBuilder();
        result.hasGetDividerValues = false;
        result.getDividerValues_ = false;
        return this;
      }

      public bool HasSetZoomUnderCellCoords {
        get { return result.hasSetZoomUnderCellCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates SetZoomUnderCellCoords {
        get { return result.SetZoomUnderCellCoords; }
        set { SetSetZoomUnderCellCoords(value); }
      }
      public Builder SetSetZoomUnderCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSetZoomUnderCellCoords = true;
        result.setZoomUnderCellCoords_ = value;
        return this;
      }
      public Builder SetSetZoomUnderCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSetZoomUnderCellCoords = true;
        result.setZoomUnderCellCoords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSetZoomUnderCellCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSetZoomUnderCellCoords &&
            result.setZoomUnderCellCoords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.setZoomUnderCellCoords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.setZoomUnderCellCoords_).MergeFrom(value).BuildPartial();
        } else {
          result.setZoomUnderCellCoords_ = value;
        }
        result.hasSetZoomUnderCellCoords = true;
        return this;
      }
      public Builder ClearSetZoomUnderCellCoords() {
        PrepareBuilder();
        result.hasSetZoomUnderCellCoords = false;
        result.setZoomUnderCellCoords_ = null;
        return this;
      }

      public bool HasSetDividerPosition {
        get { return result.hasSetDividerPosition; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition SetDividerPosition {
        get { return result.SetDividerPosition; }
        set { SetSetDividerPosition(value); }
      }
      public Builder SetSetDividerPosition(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSetDividerPosition = true;
        result.setDividerPosition_ = value;
        return this;
      }
      public Builder SetSetDividerPosition(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSetDividerPosition = true;
        result.setDividerPosition_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSetDividerPosition(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSetDividerPosition &&
            result.setDividerPosition_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.DefaultInstance) {
            result.setDividerPosition_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.CreateBuilder(result.setDividerPosition_).MergeFrom(value).BuildPartial();
        } else {
          result.setDividerPosition_ = value;
        }
        result.hasSetDividerPosition = true;
        return this;
      }
      public Builder ClearSetDividerPosition() {
        PrepareBuilder();
        result.hasSetDividerPosition = false;
        result.setDividerPosition_ = null;
        return this;
      }

      public bool HasGetCellLayout {
        get { return result.hasGetCellLayout; }
      }
      public bool GetCellLayout {
        get { return result.GetCellLayout; }
        set { SetGetCellLayout(value); }
      }
      public Builder SetGetCellLayout(bool value) {
        PrepareBuilder();
        result.hasGetCellLayout = true;
        result.getCellLayout_ = value;
        return this;
      }
      public Builder ClearGetCellLayout() {
        PrepareBuilder();
        result.hasGetCellLayout = false;
        result.getCellLayout_ = false;
        return this;
      }

      public bool HasSetCellLayout {
        get { return result.hasSetCellLayout; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout SetCellLayout {
        get { return result.SetCellLayout; }
        set { SetSetCellLayout(value); }
      }
      public Builder SetSetCellLayout(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout value) {
        PrepareBuilder();
        result.hasSetCellLayout = true;
        result.setCellLayout_ = value;
        return this;
      }
      public Builder ClearSetCellLayout() {
        PrepareBuilder();
        result.hasSetCellLayout = false;
        result.setCellLayout_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout.PANORAMIC_ONLY;
        return this;
      }

      public bool HasShowImmersiveAreaOnPanoramic {
        get { return result.hasShowImmersiveAreaOnPanoramic; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings ShowImmersiveAreaOnPanoramic {
        get { return result.ShowImmersiveAreaOnPanoramic; }
        set { SetShowImmersiveAreaOnPanoramic(value); }
      }
      public Builder SetShowImmersiveAreaOnPanoramic(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasShowImmersiveAreaOnPanoramic = true;
        result.showImmersiveAreaOnPanoramic_ = value;
        return this;
      }
      public Builder SetShowImmersiveAreaOnPanoramic(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasShowImmersiveAreaOnPanoramic = true;
        result.showImmersiveAreaOnPanoramic_ = builderForValue.Build();
        return this;
      }
      public Builder MergeShowImmersiveAreaOnPanoramic(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasShowImmersiveAreaOnPanoramic &&
            result.showImmersiveAreaOnPanoramic_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance) {
            result.showImmersiveAreaOnPanoramic_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.CreateBuilder(result.showImmersiveAreaOnPanoramic_).MergeFrom(value).BuildPartial();
        } else {
          result.showImmersiveAreaOnPanoramic_ = value;
        }
        result.hasShowImmersiveAreaOnPanoramic = true;
        return this;
      }
      public Builder ClearShowImmersiveAreaOnPanoramic() {
        PrepareBuilder();
        result.hasShowImmersiveAreaOnPanoramic = false;
        result.showImmersiveAreaOnPanoramic_ = null;
        return this;
      }

      public bool HasShowLinkedPtzIndicator {
        get { return result.hasShowLinkedPtzIndicator; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings ShowLinkedPtzIndicator {
        get { return result.ShowLinkedPtzIndicator; }
        set { SetShowLinkedPtzIndicator(value); }
      }
      public Builder SetShowLinkedPtzIndicator(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasShowLinkedPtzIndicator = true;
        result.showLinkedPtzIndicator_ = value;
        return this;
      }
      public Builder SetShowLinkedPtzIndicator(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasShowLinkedPtzIndicator = true;
        result.showLinkedPtzIndicator_ = builderForValue.Build();
        return this;
      }
      public Builder MergeShowLinkedPtzIndicator(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasShowLinkedPtzIndicator &&
            result.showLinkedPtzIndicator_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance) {
            result.showLinkedPtzIndicator_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.CreateBuilder(result.showLinkedPtzIndicator_).MergeFrom(value).BuildPartial();
        } else {
          result.showLinkedPtzIndicator_ = value;
        }
        result.hasShowLinkedPtzIndicator = true;
        return this;
      }
      public Builder ClearShowLinkedPtzIndicator() {
        PrepareBuilder();
        result.hasShowLinkedPtzIndicator = false;
        result.showLinkedPtzIndicator_ = null;
        return this;
      }

    }
    static Request() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Response : pb::GeneratedMessage<Response, Response.Builder> {
    private static readonly Response defaultInstance = new Response().MakeReadOnly();
    private static readonly string[] _responseFieldNames = new string[] { "cellLayout", "coords", "dividerValues", "id", "result" };
    private static readonly uint[] _responseFieldTags = new uint[] { 400, 242, 322, 82, 162 };
    private Response() { }
    public static Response DefaultInstance {
      get { return defaultInstance; }
    }

    public override Response DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Response ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Response__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<Response, Response.Builder> InternalFieldAccessors {
      get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.internal__static_dranetia_dragonfly_api_Response__FieldAccessorTable; }
    }

    public const int IdFieldNumber = 10;
    private bool hasId;
    private string id_ = "";
    public bool HasId {
      get { return hasId; }
    }
    public string Id {
      get { return id_; }
    }

    public const int ResultFieldNumber = 20;
    private bool hasResult;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult Result {
      get { return result_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.DefaultInstance; }
    }

    public const int CoordsFieldNumber = 30;
    private bool hasCoords;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates coords_;
    public bool HasCoords {
      get { return hasCoords; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates Coords {
      get { return coords_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance; }
    }

    public const int DividerValuesFieldNumber = 40;
    private bool hasDividerValues;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues dividerValues_;
    public bool HasDividerValues {
      get { return hasDividerValues; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues DividerValues {
      get { return dividerValues_ ?? global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.DefaultInstance; }
    }

    public const int CellLayoutFieldNumber = 50;
    private bool hasCellLayout;
    private global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout cellLayout_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout.PANORAMIC_ONLY;
    public bool HasCellLayout {
      get { return hasCellLayout; }
    }
    public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout CellLayout {
      get { return cellLayout_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasId) return false;
        if (HasResult) {
          if (!Result.IsInitialized) return false;
        }
        if (HasCoords) {
          if (!Coords.IsInitialized) return false;
        }
        if (HasDividerValues) {
          if (!DividerValues.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _responseFieldNames;
      if (hasId) {
        output.WriteString(10, field_names[3], Id);
      }
      if (hasResult) {
        output.WriteMessage(20, field_names[4], Result);
      }
      if (hasCoords) {
        output.WriteMessage(30, field_names[1], Coords);
      }
      if (hasDividerValues) {
        output.WriteMessage(40, field_names[2], DividerValues);
      }
      if (hasCellLayout) {
        output.WriteEnum(50, field_names[0], (int) CellLayout, CellLayout);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasId) {
          size += pb::CodedOutputStream.ComputeStringSize(10, Id);
        }
        if (hasResult) {
          size += pb::CodedOutputStream.ComputeMessageSize(20, Result);
        }
        if (hasCoords) {
          size += pb::CodedOutputStream.ComputeMessageSize(30, Coords);
        }
        if (hasDividerValues) {
          size += pb::CodedOutputStream.ComputeMessageSize(40, DividerValues);
        }
        if (hasCellLayout) {
          size += pb::CodedOutputStream.ComputeEnumSize(50, (int) CellLayout);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Response ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Response ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Response ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Response ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Response ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Response ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Response ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Response ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Response ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private Response MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Response prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Response, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Response cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private Response result;

      private Response PrepareBuilder() {
        if (resultIsReadOnly) {
          Response original = result;
          result = new Response();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override Response MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response.Descriptor; }
      }

      public override Response DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response.DefaultInstance; }
      }

      public override Response BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Response) {
          return MergeFrom((Response) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Response other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasResult) {
          MergeResult(other.Result);
        }
        if (other.HasCoords) {
          MergeCoords(other.Coords);
        }
        if (other.HasDividerValues) {
          MergeDividerValues(other.DividerValues);
        }
        if (other.HasCellLayout) {
          CellLayout = other.CellLayout;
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
            int field_ordinal = global::System.Array.BinarySearch(_responseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _responseFieldTags[field_ordinal];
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
            case 82: {
              result.hasId = input.ReadString(ref result.id_);
              break;
            }
            case 162: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.CreateBuilder();
              if (result.hasResult) {
                subBuilder.MergeFrom(Result);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Result = subBuilder.BuildPartial();
              break;
            }
            case 242: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder();
              if (result.hasCoords) {
                subBuilder.MergeFrom(Coords);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Coords = subBuilder.BuildPartial();
              break;
            }
            case 322: {
              global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.Builder subBuilder = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.CreateBuilder();
              if (result.hasDividerValues) {
                subBuilder.MergeFrom(DividerValues);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              DividerValues = subBuilder.BuildPartial();
              break;
            }
            case 400: {
              object unknown;
              if(input.ReadEnum(ref result.cellLayout_, out unknown)) {
                result.hasCellLayout = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(50, (ulong)(int)unknown);
              }
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasId {
        get { return result.hasId; }
      }
      public string Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        PrepareBuilder();
        result.hasId = false;
        result.id_ = "";
        return this;
      }

      public bool HasResult {
        get { return result.hasResult; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      public Builder SetResult(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
      public Builder SetResult(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = builderForValue.Build();
        return this;
      }
      public Builder MergeResult(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasResult &&
            result.result_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.DefaultInstance) {
            result.result_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.CreateBuilder(result.result_).MergeFrom(value).BuildPartial();
        } else {
          result.result_ = value;
        }
        result.hasResult = true;
        return this;
      }
      public Builder ClearResult() {
        PrepareBuilder();
        result.hasResult = false;
        result.result_ = null;
        return this;
      }

      public bool HasCoords {
        get { return result.hasCoords; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates Coords {
        get { return result.Coords; }
        set { SetCoords(value); }
      }
      public Builder SetCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCoords = true;
        result.coords_ = value;
        return this;
      }
      public Builder SetCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCoords = true;
        result.coords_ = builderForValue.Build();
        return this;
      }
      public Builder MergeCoords(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCoords &&
            result.coords_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.DefaultInstance) {
            result.coords_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.CreateBuilder(result.coords_).MergeFrom(value).BuildPartial();
        } else {
          result.coords_ = value;
        }
        result.hasCoords = true;
        return this;
      }
      public Builder ClearCoords() {
        PrepareBuilder();
        result.hasCoords = false;
        result.coords_ = null;
        return this;
      }

      public bool HasDividerValues {
        get { return result.hasDividerValues; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues DividerValues {
        get { return result.DividerValues; }
        set { SetDividerValues(value); }
      }
      public Builder SetDividerValues(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDividerValues = true;
        result.dividerValues_ = value;
        return this;
      }
      public Builder SetDividerValues(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDividerValues = true;
        result.dividerValues_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDividerValues(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDividerValues &&
            result.dividerValues_ != global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.DefaultInstance) {
            result.dividerValues_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.CreateBuilder(result.dividerValues_).MergeFrom(value).BuildPartial();
        } else {
          result.dividerValues_ = value;
        }
        result.hasDividerValues = true;
        return this;
      }
      public Builder ClearDividerValues() {
        PrepareBuilder();
        result.hasDividerValues = false;
        result.dividerValues_ = null;
        return this;
      }

      public bool HasCellLayout {
        get { return result.hasCellLayout; }
      }
      public global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout CellLayout {
        get { return result.CellLayout; }
        set { SetCellLayout(value); }
      }
      public Builder SetCellLayout(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout value) {
        PrepareBuilder();
        result.hasCellLayout = true;
        result.cellLayout_ = value;
        return this;
      }
      public Builder ClearCellLayout() {
        PrepareBuilder();
        result.hasCellLayout = false;
        result.cellLayout_ = global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout.PANORAMIC_ONLY;
        return this;
      }

    }
    static Response() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SetDividerPosition : pb::GeneratedMessage<SetDividerPosition, SetDividerPosition.Builder> {
    private static readonly SetDividerPosition defaultInstance = new SetDividerPosition().MakeReadOnly();
    private static readonly string[] _setDividerPositionFieldNames = new string[] { "percentToCenterOfDivider" };
    private static readonly uint[] _setDividerPositionFieldTags = new uint[] { 81 };
    private SetDividerPosition() { }
    public static SetDividerPosition DefaultInstance {
      get { return defaultInstance; }
    }

    public override SetDividerPosition DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override SetDividerPosition ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return null; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<SetDividerPosition, SetDividerPosition.Builder> InternalFieldAccessors {
      get { return null; }
    }

    public const int PercentToCenterOfDividerFieldNumber = 10;
    private bool hasPercentToCenterOfDivider;
    private double percentToCenterOfDivider_ = 0D;
    public bool HasPercentToCenterOfDivider {
      get { return hasPercentToCenterOfDivider; }
    }
    public double PercentToCenterOfDivider {
      get { return percentToCenterOfDivider_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasPercentToCenterOfDivider) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _setDividerPositionFieldNames;
      if (hasPercentToCenterOfDivider) {
        output.WriteDouble(10, field_names[0], PercentToCenterOfDivider);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasPercentToCenterOfDivider) {
          size += pb::CodedOutputStream.ComputeDoubleSize(10, PercentToCenterOfDivider);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static SetDividerPosition ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SetDividerPosition ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SetDividerPosition ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private SetDividerPosition MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SetDividerPosition prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<SetDividerPosition, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SetDividerPosition cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private SetDividerPosition result;

      private SetDividerPosition PrepareBuilder() {
        if (resultIsReadOnly) {
          SetDividerPosition original = result;
          result = new SetDividerPosition();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override SetDividerPosition MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.Descriptor; }
      }

      public override SetDividerPosition DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.DefaultInstance; }
      }

      public override SetDividerPosition BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is SetDividerPosition) {
          return MergeFrom((SetDividerPosition) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SetDividerPosition other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.SetDividerPosition.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPercentToCenterOfDivider) {
          PercentToCenterOfDivider = other.PercentToCenterOfDivider;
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
            int field_ordinal = global::System.Array.BinarySearch(_setDividerPositionFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _setDividerPositionFieldTags[field_ordinal];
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
            case 81: {
              result.hasPercentToCenterOfDivider = input.ReadDouble(ref result.percentToCenterOfDivider_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }


      public bool HasPercentToCenterOfDivider {
        get { return result.hasPercentToCenterOfDivider; }
      }
      public double PercentToCenterOfDivider {
        get { return result.PercentToCenterOfDivider; }
        set { SetPercentToCenterOfDivider(value); }
      }
      public Builder SetPercentToCenterOfDivider(double value) {
        PrepareBuilder();
        result.hasPercentToCenterOfDivider = true;
        result.percentToCenterOfDivider_ = value;
        return this;
      }
      public Builder ClearPercentToCenterOfDivider() {
        PrepareBuilder();
        result.hasPercentToCenterOfDivider = false;
        result.percentToCenterOfDivider_ = 0D;
        return this;
      }

    }
    static SetDividerPosition() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class OverlayLineSettings : pb::GeneratedMessage<OverlayLineSettings, OverlayLineSettings.Builder> {
    private static readonly OverlayLineSettings defaultInstance = new OverlayLineSettings().MakeReadOnly();
    private static readonly string[] _overlayLineSettingsFieldNames = new string[] { "color", "enabled" };
    private static readonly uint[] _overlayLineSettingsFieldTags = new uint[] { 160, 80 };
    private OverlayLineSettings() { }
    public static OverlayLineSettings DefaultInstance {
      get { return defaultInstance; }
    }

    public override OverlayLineSettings DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override OverlayLineSettings ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return null; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<OverlayLineSettings, OverlayLineSettings.Builder> InternalFieldAccessors {
      get { return null; }
    }

    public const int EnabledFieldNumber = 10;
    private bool hasEnabled;
    private bool enabled_ = false;
    public bool HasEnabled {
      get { return hasEnabled; }
    }
    public bool Enabled {
      get { return enabled_; }
    }

    public const int ColorFieldNumber = 20;
    private bool hasColor;
    private uint color_ = 0;
    public bool HasColor {
      get { return hasColor; }
    }
    [global::System.CLSCompliant(false)]
    public uint Color {
      get { return color_; }
    }

    public override bool IsInitialized {
      get {
        if (!hasEnabled) return false;
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _overlayLineSettingsFieldNames;
      if (hasEnabled) {
        output.WriteBool(10, field_names[1], Enabled);
      }
      if (hasColor) {
        output.WriteUInt32(20, field_names[0], Color);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(10, Enabled);
        }
        if (hasColor) {
          size += pb::CodedOutputStream.ComputeUInt32Size(20, Color);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static OverlayLineSettings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static OverlayLineSettings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static OverlayLineSettings ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    private OverlayLineSettings MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(OverlayLineSettings prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<OverlayLineSettings, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(OverlayLineSettings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      private bool resultIsReadOnly;
      private OverlayLineSettings result;

      private OverlayLineSettings PrepareBuilder() {
        if (resultIsReadOnly) {
          OverlayLineSettings original = result;
          result = new OverlayLineSettings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override OverlayLineSettings MessageBeingBuilt {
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
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.Descriptor; }
      }

      public override OverlayLineSettings DefaultInstanceForType {
        get { return global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance; }
      }

      public override OverlayLineSettings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessage other) {
        if (other is OverlayLineSettings) {
          return MergeFrom((OverlayLineSettings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(OverlayLineSettings other) {
        if (other == global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.OverlayLineSettings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasEnabled) {
          Enabled = other.Enabled;
        }
        if (other.HasColor) {
          Color = other.Color;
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
            int field_ordinal = global::System.Array.BinarySearch(_overlayLineSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _overlayLineSettingsFieldTags[field_ordinal];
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
            case 80: {
              result.hasEnabled = input.ReadBool(ref result.enabled_);
              break;
            }
            case 160: {
              result.hasColor = input.ReadUInt32(ref result.color_);
              break;
            }
          }
        }

        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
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

      public bool HasColor {
        get { return result.hasColor; }
      }
      [global::System.CLSCompliant(false)]
      public uint Color {
        get { return result.Color; }
        set { SetColor(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetColor(uint value) {
        PrepareBuilder();
        result.hasColor = true;
        result.color_ = value;
        return this;
      }
      public Builder ClearColor() {
        PrepareBuilder();
        result.hasColor = false;
        result.color_ = 0;
        return this;
      }

    }
    static OverlayLineSettings() {
      object.ReferenceEquals(global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Schema.Descriptor, null);
    }
  }

  #endregion

}

#endregion Designer generated code
