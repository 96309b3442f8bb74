/*
 * Keeps in one static property which resource-access confirmation dialog is pending, and turns
 * that choice into the dialog's message text or a stored "don't show again" flag. Callers assign
 * ConfirmationDialogOnResourceAccess first. GetConfirmationDialogMessage then returns the matching
 * PhoenixStrings text, and SaveDontShowAgainConfirmationDialog sets the matching Hide flag on the
 * app environment and calls Save. Because the state is static, every caller in the process shares
 * one value, and neither method resets it.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public static class RolePermissionConfirmationDialogState
    {
        /// <summary>
        /// Each member other than None has one case in the message switch and one in the Hide flag
        /// switch, so a new member needs a case added to both switches.
        /// </summary>
        public enum ResourceAccessConfirmationDialog
        {
            /// <summary>
            /// None yields an empty message and sets no Hide flag.
            /// </summary>
            None,
            ShowChildPermissionAllConfirmationDialog,
            ShowChildPermissionSelectedConfirmationDialog,
            ShowChildPermissionExceptSelectedConfirmationDialog,
            ShowParentPermissionExceptSelectedConfirmationDialog,
            ShowParentPermissionSelectedConfirmationDialog,
            ShowChildPermissionAllowMoreResourcesConfirmationDialog,
            ShowChildPermissionAllowFewResourcesConfirmationDialog,
            ShowParentPermissionRemoveResoucesConfirmationDialog,
            ShowParentPermissionAddResourcesConfirmationDialog,
            ShowMidTierPermissionResourcesModifyConfirmationDialog,
            ShowMidTierPermissionSelectedConfirmationDialog,
            ShowMidTierPermissionExceptSelectedConfirmationDialog,
            ShowMidTierPermissionMatchParentConfirmationDialog
        }

        /// <summary>
        /// Starts at None. The chosen dialog stays in place for the next call to either method
        /// until another value is assigned.
        /// </summary>
        public static ResourceAccessConfirmationDialog ConfirmationDialogOnResourceAccess { get; set; } = ResourceAccessConfirmationDialog.None;

        /// <summary>
        /// Maps the current dialog to its localized message. The enum and resource names do not
        /// always line up: ShowMidTierPermissionResourcesModifyConfirmationDialog returns
        /// MidTierPermissionWithEnabledChildConfirmationDialogMessage.
        /// </summary>
        public static string GetConfirmationDialogMessage()
        {
            switch (ConfirmationDialogOnResourceAccess)
            {
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllConfirmationDialog:
                    return PhoenixStrings.ChildPermissionAllConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowChildPermissionSelectedConfirmationDialog:
                    return PhoenixStrings.ChildPermissionSelectedConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowChildPermissionExceptSelectedConfirmationDialog:
                    return PhoenixStrings.ChildPermissionExceptSelectedConfirmationMessage;
                case ResourceAccessConfirmationDialog.ShowParentPermissionExceptSelectedConfirmationDialog:
                    return PhoenixStrings.ParentPermissionExceptSelectedConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowParentPermissionSelectedConfirmationDialog:
                    return PhoenixStrings.ParentPermissionSelectedConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllowMoreResourcesConfirmationDialog:
                    return PhoenixStrings.ChildPermissionAllowMoreResourcesConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllowFewResourcesConfirmationDialog:
                    return PhoenixStrings.ChildPermissionAllowFewResourcesConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowParentPermissionRemoveResoucesConfirmationDialog:
                    return PhoenixStrings.ParentPermissionRemoveResoucesConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowParentPermissionAddResourcesConfirmationDialog:
                    return PhoenixStrings.ParentPermissionAddResourcesConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionResourcesModifyConfirmationDialog:
                    return PhoenixStrings.MidTierPermissionWithEnabledChildConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionSelectedConfirmationDialog:
                    return PhoenixStrings.MidTierPermissionToSelectedConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionExceptSelectedConfirmationDialog:
                    return PhoenixStrings.MidTierPermissionToExceptSelectedConfirmationDialogMessage;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionMatchParentConfirmationDialog:
                    return PhoenixStrings.MidTierPermissionMatchParentConfirmationDialogMessage;
                // None, and any value outside the listed members, gives an empty string, so an
                // empty result means no message is pending.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets only the one Hide flag that matches the current dialog and leaves all other flags
        /// as they were. appEnvironment must not be null, because Save is always called on it.
        /// </summary>
        public static void SaveDontShowAgainConfirmationDialog(IAppEnvironment appEnvironment)
        {
            switch (ConfirmationDialogOnResourceAccess)
            {
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllConfirmationDialog:
                    appEnvironment.HideChildPermissionAllConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowChildPermissionSelectedConfirmationDialog:
                    appEnvironment.HideChildPermissionSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowChildPermissionExceptSelectedConfirmationDialog:
                    appEnvironment.HideChildPermissionExceptSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowParentPermissionExceptSelectedConfirmationDialog:
                    appEnvironment.HideParentPermissionExceptSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowParentPermissionSelectedConfirmationDialog:
                    appEnvironment.HideParentPermissionSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllowMoreResourcesConfirmationDialog:
                    appEnvironment.HideChildPermissionAllowMoreResourcesConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowChildPermissionAllowFewResourcesConfirmationDialog:
                    appEnvironment.HideChildPermissionAllowFewResourcesConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowParentPermissionRemoveResoucesConfirmationDialog:
                    appEnvironment.HideParentPermissionRemoveResoucesConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowParentPermissionAddResourcesConfirmationDialog:
                    appEnvironment.HideParentPermissionAddResourcesConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionResourcesModifyConfirmationDialog:
                    appEnvironment.HideMidTierPermissionResourcesModifyConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionSelectedConfirmationDialog:
                    appEnvironment.HideMidTierPermissionSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionExceptSelectedConfirmationDialog:
                    appEnvironment.HideMidTierPermissionExceptSelectedConfirmationDialog = true;
                    break;
                case ResourceAccessConfirmationDialog.ShowMidTierPermissionMatchParentConfirmationDialog:
                    appEnvironment.HideMidTierPermissionMatchParentConfirmationDialog = true;
                    break;
            }

            // Runs in every case, including None, where no flag was changed before it.
            appEnvironment.Save();
        }
    }
}
