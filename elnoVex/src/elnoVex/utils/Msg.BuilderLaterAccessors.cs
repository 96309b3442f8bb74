/*
 * Gives Msg.Builder its mutators for seven optional sub-message fields of Msg, each with the same
 * six members: a Has flag, a get/set property, two Set overloads, a Merge and a Clear. Every
 * member reads or writes the shared result instance, the Msg being assembled, through a paired
 * hasX flag and field. Each mutator that takes an argument rejects null first, then calls
 * PrepareBuilder before any write to result, and returns this so calls can be chained. Presence is
 * tracked by the flag: Set and Merge raise it, while Clear lowers it and nulls the field.
 */
using pb = global::Google.ProtocolBuffers;

namespace elnoVex.utils {
  #region Messages
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    public sealed partial class Builder : pb::GeneratedBuilder<Msg, Builder> {
      /// <summary>
      /// Stores the given message as the field's value and replaces any earlier one. The instance
      /// is kept by reference, which relies on protobuf messages being immutable once built.
      /// </summary>
      public Builder SetConfigureAnalyticsOverlay(global::elnoVex.utils.ConfigureAnalyticsOverlay value) {
        // Null is refused with an ArgumentNullException before any state changes, so a failed call
        // leaves result untouched.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Must run before the writes below. Every mutator in this class calls it first, and none
        // writes to result without it.
        PrepareBuilder();
        result.hasConfigureAnalyticsOverlay = true;
        result.configureAnalyticsOverlay_ = value;
        return this;
      }
      /// <summary>
      /// This overload takes a builder and stores the message the builder produces, not the builder
      /// itself.
      /// </summary>
      public Builder SetConfigureAnalyticsOverlay(global::elnoVex.utils.ConfigureAnalyticsOverlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasConfigureAnalyticsOverlay = true;
        // Build, unlike BuildPartial, throws when the sub-message lacks required fields, so an
        // incomplete builder fails here instead of being stored.
        result.configureAnalyticsOverlay_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Combines value into the field instead of replacing it. With an existing non-default value,
      /// the fields set in value overwrite or extend the existing ones by protobuf merge rules;
      /// otherwise value is stored as it is.
      /// </summary>
      public Builder MergeConfigureAnalyticsOverlay(global::elnoVex.utils.ConfigureAnalyticsOverlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // Example: if the field already holds a message with a = 1 and value carries only b = 2,
        // this branch yields a message with a = 1 and b = 2. If the flag is false or the field is
        // DefaultInstance, there is nothing to keep and value is taken whole.
        if (result.hasConfigureAnalyticsOverlay &&
            result.configureAnalyticsOverlay_ != global::elnoVex.utils.ConfigureAnalyticsOverlay.DefaultInstance) {
            // Builds a new message from a builder seeded with the current one and merged with
            // value. BuildPartial skips the required-field check, so merging partial messages does
            // not throw here.
            result.configureAnalyticsOverlay_ = global::elnoVex.utils.ConfigureAnalyticsOverlay.CreateBuilder(result.configureAnalyticsOverlay_).MergeFrom(value).BuildPartial();
        } else {
          // No earlier value worth keeping exists, so value itself is stored by reference, the
          // same as Set.
          result.configureAnalyticsOverlay_ = value;
        }
        // Raised in both branches, so after Merge the field counts as present even if value was
        // DefaultInstance.
        result.hasConfigureAnalyticsOverlay = true;
        return this;
      }
      /// <summary>
      /// Returns the field to absent without checking whether it was set, so clearing twice is
      /// harmless.
      /// </summary>
      public Builder ClearConfigureAnalyticsOverlay() {
        PrepareBuilder();
        result.hasConfigureAnalyticsOverlay = false;
        // Drops the reference to the old sub-message. Presence is judged by the flag above, not by
        // this null.
        result.configureAnalyticsOverlay_ = null;
        return this;
      }
      
      /// <summary>
      /// Reports only the flag, so it stays true after a Set or Merge of DefaultInstance and
      /// becomes false after Clear.
      /// </summary>
      public bool HasConfigureLatencyMeasurementMode {
         get { return result.hasConfigureLatencyMeasurementMode; }
      }
      /// <summary>
      /// The getter forwards to the Msg property of the same name on result. The setter goes
      /// through SetConfigureLatencyMeasurementMode, so assigning null throws just as the method
      /// does.
      /// </summary>
      public global::elnoVex.utils.ConfigureLatencyMeasurementMode ConfigureLatencyMeasurementMode {
        get { return result.ConfigureLatencyMeasurementMode; }
        set { SetConfigureLatencyMeasurementMode(value); }
      }
      public Builder SetConfigureLatencyMeasurementMode(global::elnoVex.utils.ConfigureLatencyMeasurementMode value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasConfigureLatencyMeasurementMode = true;
        result.configureLatencyMeasurementMode_ = value;
        return this;
      }
      /// <summary>
      /// The argument builder is built at this call; edits made to it afterwards are not part of
      /// the value stored here.
      /// </summary>
      public Builder SetConfigureLatencyMeasurementMode(global::elnoVex.utils.ConfigureLatencyMeasurementMode.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasConfigureLatencyMeasurementMode = true;
        result.configureLatencyMeasurementMode_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Follows the same merge rule as the overlay field: it merges into a non-default existing
      /// value, and otherwise stores value as given.
      /// </summary>
      public Builder MergeConfigureLatencyMeasurementMode(global::elnoVex.utils.ConfigureLatencyMeasurementMode value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasConfigureLatencyMeasurementMode &&
            result.configureLatencyMeasurementMode_ != global::elnoVex.utils.ConfigureLatencyMeasurementMode.DefaultInstance) {
            result.configureLatencyMeasurementMode_ = global::elnoVex.utils.ConfigureLatencyMeasurementMode.CreateBuilder(result.configureLatencyMeasurementMode_).MergeFrom(value).BuildPartial();
        } else {
          result.configureLatencyMeasurementMode_ = value;
        }
        result.hasConfigureLatencyMeasurementMode = true;
        return this;
      }
      public Builder ClearConfigureLatencyMeasurementMode() {
        PrepareBuilder();
        result.hasConfigureLatencyMeasurementMode = false;
        result.configureLatencyMeasurementMode_ = null;
        return this;
      }
      
      public bool HasPtzNotification {
         get { return result.hasPtzNotification; }
      }
      public global::elnoVex.utils.PtzNotification PtzNotification {
        get { return result.PtzNotification; }
        set { SetPtzNotification(value); }
      }
      /// <summary>
      /// Replaces the notification outright. To combine it with an existing one, use
      /// MergePtzNotification below.
      /// </summary>
      public Builder SetPtzNotification(global::elnoVex.utils.PtzNotification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPtzNotification = true;
        result.ptzNotification_ = value;
        return this;
      }
      public Builder SetPtzNotification(global::elnoVex.utils.PtzNotification.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasPtzNotification = true;
        result.ptzNotification_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// On a fresh builder this behaves exactly like SetPtzNotification(value), because the flag
      /// is false and the else branch runs.
      /// </summary>
      public Builder MergePtzNotification(global::elnoVex.utils.PtzNotification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasPtzNotification &&
            result.ptzNotification_ != global::elnoVex.utils.PtzNotification.DefaultInstance) {
            result.ptzNotification_ = global::elnoVex.utils.PtzNotification.CreateBuilder(result.ptzNotification_).MergeFrom(value).BuildPartial();
        } else {
          result.ptzNotification_ = value;
        }
        result.hasPtzNotification = true;
        return this;
      }
      /// <summary>
      /// After this, HasPtzNotification is false until the next Set, Merge or property assignment.
      /// </summary>
      public Builder ClearPtzNotification() {
        PrepareBuilder();
        result.hasPtzNotification = false;
        result.ptzNotification_ = null;
        return this;
      }
      
      public bool HasConfigureLineCounters {
         get { return result.hasConfigureLineCounters; }
      }
      public global::elnoVex.utils.ConfigureLineCounters ConfigureLineCounters {
        get { return result.ConfigureLineCounters; }
        // Assigning through this setter is the same as calling SetConfigureLineCounters and
        // discarding the returned builder.
        set { SetConfigureLineCounters(value); }
      }
      public Builder SetConfigureLineCounters(global::elnoVex.utils.ConfigureLineCounters value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasConfigureLineCounters = true;
        result.configureLineCounters_ = value;
        return this;
      }
      public Builder SetConfigureLineCounters(global::elnoVex.utils.ConfigureLineCounters.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasConfigureLineCounters = true;
        result.configureLineCounters_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merging twice with messages that set the same singular field keeps the later value, since
      /// a protobuf merge lets incoming set fields win.
      /// </summary>
      public Builder MergeConfigureLineCounters(global::elnoVex.utils.ConfigureLineCounters value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasConfigureLineCounters &&
            result.configureLineCounters_ != global::elnoVex.utils.ConfigureLineCounters.DefaultInstance) {
            result.configureLineCounters_ = global::elnoVex.utils.ConfigureLineCounters.CreateBuilder(result.configureLineCounters_).MergeFrom(value).BuildPartial();
        } else {
          result.configureLineCounters_ = value;
        }
        result.hasConfigureLineCounters = true;
        return this;
      }
      public Builder ClearConfigureLineCounters() {
        PrepareBuilder();
        result.hasConfigureLineCounters = false;
        result.configureLineCounters_ = null;
        return this;
      }
      
      public bool HasLineCounterStartValues {
         get { return result.hasLineCounterStartValues; }
      }
      public global::elnoVex.utils.LineCounterStartValues LineCounterStartValues {
        get { return result.LineCounterStartValues; }
        set { SetLineCounterStartValues(value); }
      }
      public Builder SetLineCounterStartValues(global::elnoVex.utils.LineCounterStartValues value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLineCounterStartValues = true;
        result.lineCounterStartValues_ = value;
        return this;
      }
      public Builder SetLineCounterStartValues(global::elnoVex.utils.LineCounterStartValues.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLineCounterStartValues = true;
        result.lineCounterStartValues_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLineCounterStartValues(global::elnoVex.utils.LineCounterStartValues value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // The DefaultInstance comparison keeps a placeholder default from being merged into, so it
        // is simply replaced by value.
        if (result.hasLineCounterStartValues &&
            result.lineCounterStartValues_ != global::elnoVex.utils.LineCounterStartValues.DefaultInstance) {
            result.lineCounterStartValues_ = global::elnoVex.utils.LineCounterStartValues.CreateBuilder(result.lineCounterStartValues_).MergeFrom(value).BuildPartial();
        } else {
          result.lineCounterStartValues_ = value;
        }
        result.hasLineCounterStartValues = true;
        return this;
      }
      public Builder ClearLineCounterStartValues() {
        PrepareBuilder();
        result.hasLineCounterStartValues = false;
        result.lineCounterStartValues_ = null;
        return this;
      }
      
      /// <summary>
      /// Presence comes from the flag and the value from result, following the same rules as the
      /// fields above.
      /// </summary>
      public bool HasLineCounterSelection {
         get { return result.hasLineCounterSelection; }
      }
      public global::elnoVex.utils.LineCounterSelection LineCounterSelection {
        get { return result.LineCounterSelection; }
        set { SetLineCounterSelection(value); }
      }
      public Builder SetLineCounterSelection(global::elnoVex.utils.LineCounterSelection value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLineCounterSelection = true;
        result.lineCounterSelection_ = value;
        return this;
      }
      public Builder SetLineCounterSelection(global::elnoVex.utils.LineCounterSelection.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLineCounterSelection = true;
        result.lineCounterSelection_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLineCounterSelection(global::elnoVex.utils.LineCounterSelection value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLineCounterSelection &&
            result.lineCounterSelection_ != global::elnoVex.utils.LineCounterSelection.DefaultInstance) {
            // CreateBuilder starts from the stored selection, so any fields that value leaves
            // unset keep their stored values.
            result.lineCounterSelection_ = global::elnoVex.utils.LineCounterSelection.CreateBuilder(result.lineCounterSelection_).MergeFrom(value).BuildPartial();
        } else {
          result.lineCounterSelection_ = value;
        }
        result.hasLineCounterSelection = true;
        return this;
      }
      public Builder ClearLineCounterSelection() {
        PrepareBuilder();
        result.hasLineCounterSelection = false;
        result.lineCounterSelection_ = null;
        return this;
      }
      
      public bool HasVideoSetLowLatencyMode {
         get { return result.hasVideoSetLowLatencyMode; }
      }
      public global::elnoVex.utils.VideoSetLowLatencyMode VideoSetLowLatencyMode {
        get { return result.VideoSetLowLatencyMode; }
        set { SetVideoSetLowLatencyMode(value); }
      }
      public Builder SetVideoSetLowLatencyMode(global::elnoVex.utils.VideoSetLowLatencyMode value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetLowLatencyMode = true;
        result.videoSetLowLatencyMode_ = value;
        return this;
      }
      /// <summary>
      /// Returns this Msg builder, not the argument builder, so further chained calls continue on
      /// the Msg.
      /// </summary>
      public Builder SetVideoSetLowLatencyMode(global::elnoVex.utils.VideoSetLowLatencyMode.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetLowLatencyMode = true;
        result.videoSetLowLatencyMode_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetLowLatencyMode(global::elnoVex.utils.VideoSetLowLatencyMode value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetLowLatencyMode &&
            result.videoSetLowLatencyMode_ != global::elnoVex.utils.VideoSetLowLatencyMode.DefaultInstance) {
            result.videoSetLowLatencyMode_ = global::elnoVex.utils.VideoSetLowLatencyMode.CreateBuilder(result.videoSetLowLatencyMode_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSetLowLatencyMode_ = value;
        }
        result.hasVideoSetLowLatencyMode = true;
        return this;
      }
      /// <summary>
      /// Clearing one field touches only its own flag and reference, and the other fields of result
      /// keep their values.
      /// </summary>
      public Builder ClearVideoSetLowLatencyMode() {
        PrepareBuilder();
        result.hasVideoSetLowLatencyMode = false;
        result.videoSetLowLatencyMode_ = null;
        return this;
      }
      
      /// <summary>
      /// Presence of this message is tracked like every other field here, and nothing in this class
      /// inspects or alters its contents.
      /// </summary>
      public bool HasFtpSetPassword {
         get { return result.hasFtpSetPassword; }
      }
      public global::elnoVex.utils.FtpSetPassword FtpSetPassword {
        get { return result.FtpSetPassword; }
        set { SetFtpSetPassword(value); }
      }
      public Builder SetFtpSetPassword(global::elnoVex.utils.FtpSetPassword value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFtpSetPassword = true;
        result.ftpSetPassword_ = value;
        return this;
      }
      public Builder SetFtpSetPassword(global::elnoVex.utils.FtpSetPassword.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFtpSetPassword = true;
        result.ftpSetPassword_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Lets a partial update be combined with an existing message of this type; fields that value
      /// leaves unset stay as they were.
      /// </summary>
      public Builder MergeFtpSetPassword(global::elnoVex.utils.FtpSetPassword value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFtpSetPassword &&
            result.ftpSetPassword_ != global::elnoVex.utils.FtpSetPassword.DefaultInstance) {
            result.ftpSetPassword_ = global::elnoVex.utils.FtpSetPassword.CreateBuilder(result.ftpSetPassword_).MergeFrom(value).BuildPartial();
        } else {
          result.ftpSetPassword_ = value;
        }
        result.hasFtpSetPassword = true;
        return this;
      }
      /// <summary>
      /// Lowers the flag and drops this reference. The sub-message object itself is not changed.
      /// </summary>
      public Builder ClearFtpSetPassword() {
        PrepareBuilder();
        result.hasFtpSetPassword = false;
        result.ftpSetPassword_ = null;
        return this;
      }
    }
  }

  #endregion  
}
