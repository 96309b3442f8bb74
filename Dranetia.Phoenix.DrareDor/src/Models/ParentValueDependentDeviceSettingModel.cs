namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// This device model has a dependency on its parent's value rather than its dirty state.
    /// </summary>
    public class ParentValueDependentDeviceSettingModel : DeviceSettingModel
    {
        protected override bool CustomIsDirtyPredicate()
        {
            // The setting counts as dirty when the parent's pending value equals the schema's
            // trigger value, whatever its own edits are. With no parent it is never dirty by this
            // rule.
            return DependentParent != null && Equals(DependentParent.DirtyValue, Schema.DependentParentValue);
        }

        /// <summary>
        /// Setting to true so these settings will always save when dirty.
        /// </summary>
        public override bool ForceSaveIfDirty => true;
    }
}
