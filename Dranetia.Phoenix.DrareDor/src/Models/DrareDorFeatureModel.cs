/*
 * Models one license feature for the tools tab, adding a display type, a description and a
 * computed status to FeatureModel. Setting Name runs two static lookups, GetMessageType and
 * GetDescription, which map the FeatureName to localized strings from DrareDorStrings and cache
 * them in fields, so that text changes only when Name is set again. Status is recomputed on every
 * read from Pending and Expiration, and reading it can raise StatusWarning once an expiration
 * falls within the seven-day window. Pending takes precedence over both the cached type and the
 * expiration checks.
 */
using System;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
	/// <summary>The model for the Dranetia Tools Tab to manage license.</summary>
	public class DrareDorFeatureModel : FeatureModel
    {
        /// <summary>
        /// Width of the expires-soon window in days: an Expiration three days ahead reports
        /// ExpiresSoon, while one ten days ahead reports Active.
        /// </summary>
        private const int EXPIRE_SOON_DAYS_COUNT = 7;
        
        /// <summary>
        /// Written only by the Name setter, together with _description; until Name is assigned both
        /// stay null, so Type and Description return null unless Pending is set.
        /// </summary>
        private string _type;
        private string _description;
        /// <summary>
        /// Backing field for StatusWarning; within this class it is only ever assigned true, from
        /// GetStatus.
        /// </summary>
        private bool _statusWarning;

        /// <summary>Gets the type of license</summary>
        public string Type => Pending ? DrareDorStrings.PendingLabel : _type;

        /// <summary>Gets the description of the license</summary>
        public string Description => _description;

        /// <summary>Gets the status of the license</summary>
        public string Status => GetStatus();

        /// <summary>Gets or sets the name of the license</summary>
        public override FeatureName Name {
            get { return base.Name; }
            set
            {
                // The base value is stored first, then both lookups run with that same value, so
                // the cached type and description always follow the current Name.
                base.Name = value;
                _type = GetMessageType(value);
                _description = GetDescription(value);
            }
        }

        /// <summary>Gets or sets if the feature status warning.</summary>
        public bool StatusWarning
        {
            get => _statusWarning;
            set => Set(ref _statusWarning, value);
        }

        /// <summary>
        /// Derives the status text on every call. The checks run in a fixed order and the first
        /// match wins, so a pending license reads InProgress even when its expiration has already
        /// passed.
        /// </summary>
        private string GetStatus()
        {
            if (Pending)
            {
                return DrareDorStrings.License_Status_InProgress;
            }

            // DateTime.MinValue marks a license with no expiration, so such a license skips both
            // date checks and falls through to Active. The comparison uses local time from
            // DateTime.Now.
            if (Expiration != DateTime.MinValue && DateTime.Now > Expiration)
            {
                return DrareDorStrings.License_Status_Expired;
            }

            if (Expiration != DateTime.MinValue)
            {
                // Adding seven days to now and comparing with Expiration detects an expiry within
                // the coming week: with Expiration five days ahead, now plus seven lies past it,
                // so ExpiresSoon is returned. Expired licenses have already returned above, so
                // only future dates reach this test.
                if (DateTime.Now.AddDays(EXPIRE_SOON_DAYS_COUNT) > Expiration)
                {
                    // Reading Status therefore has a side effect: the warning flag is set before
                    // the text is returned, and no branch here sets it back to false.
                    StatusWarning = true;
                    return DrareDorStrings.License_Status_ExpiresSoon;
                }
            }

            // Reached when the license is not pending and either has no expiration or expires more
            // than seven days from now.
            return DrareDorStrings.License_Status_Active;
        }

        /// <summary>
        /// Maps a feature name to its localized type label. Several names share a label with their
        /// base name, for example COR_SVR and COR_SVR_TB both give COR_SVR_Message; any name not
        /// listed returns the Unknown string.
        /// </summary>
        internal static string GetMessageType(FeatureName featureName)
        {
            switch (featureName)
            {
                case FeatureName.COR_SUP:
                    return DrareDorStrings.COR_SUP_Message;

                case FeatureName.COR_SVR:
                case FeatureName.COR_SVR_TB:
                    return DrareDorStrings.COR_SVR_Message;

                case FeatureName.COR_SW:
                case FeatureName.COR_SW_TB:
                    return DrareDorStrings.COR_SW_Message;

                case FeatureName.MGW_SUP:
                    return DrareDorStrings.MGW_SUP_Message;

                case FeatureName.MGW_SVR:
                case FeatureName.MGW_SVR_TB:
                    return DrareDorStrings.MGW_SVR_Message;

                case FeatureName.MGW_SW:
                case FeatureName.MGW_SW_TB:
                    return DrareDorStrings.MGW_SW_Message;

                case FeatureName.NSM_EVAL:
                case FeatureName.NSM_UP:
                    return DrareDorStrings.NSM_Message;

                case FeatureName.OPS:
                    return DrareDorStrings.OPS_Message;

                case FeatureName.VSM_SVR:
                case FeatureName.VSM_SVR_TB:
                    return DrareDorStrings.VSM_SVR_Message;

                case FeatureName.VXS_SVR:
                case FeatureName.VXS_SVR_TB:
                    return DrareDorStrings.VXS_SVR_Message;

                case FeatureName.VXS_SW:
                case FeatureName.VXS_SW_TB:
                    return DrareDorStrings.VXS_SW_Message;

                case FeatureName.DSS_1UP:
                    return DrareDorStrings.DSS_1UP_Message;

                case FeatureName.C_ADD:
                    return DrareDorStrings.C_ADD_Message;

                case FeatureName.C_SUP3:
                    return DrareDorStrings.C_SUP3_Message;

                case FeatureName.E2_1C_SUP1:
                    return DrareDorStrings.E2_1C_SUP1_Message;

                case FeatureName.E2_AGG_1CP:
                    return DrareDorStrings.E2_AGG_1CP_Message;

                case FeatureName.E2_AGG_1P:
                    return DrareDorStrings.E2_AGG_1P_Message;

                case FeatureName.E2_EVAL_EXT:
                    return DrareDorStrings.E2_EVAL_EXT_Message;

                case FeatureName.E2_EVAL_STD:
                    return DrareDorStrings.E2_EVAL_EXT_Message;

                case FeatureName.E2_NSM_1UP:
                    return DrareDorStrings.E2_NSM_1UP_Message;

                case FeatureName.E2_SUP_EXT_1C1D:
                    return DrareDorStrings.E2_SUP_EXT_1C1D_Message;

                // SRC and C_AGG share the U1 aggregate label.
                case FeatureName.SRC:
                case FeatureName.C_AGG:
                    return DrareDorStrings.U1_AGG_Message;

                case FeatureName.CMG:
                    return DrareDorStrings.U1_CMG_Message;

                case FeatureName.U1_COR_SUP:
                    return DrareDorStrings.U1_COR_SUP_Message;

                case FeatureName.U1_COR_SVR:
                    return DrareDorStrings.U1_COR_SVR_Message;

                case FeatureName.U1_COR_SW:
                    return DrareDorStrings.U1_COR_SW_Message;

                case FeatureName.U1_MGW_SUP:
                    return DrareDorStrings.U1_MGW_SUP_Message;

                case FeatureName.U1_MGW_SVR:
                    return DrareDorStrings.U1_MGW_SVR_Message;

                case FeatureName.U1_MGW_SW:
                    return DrareDorStrings.U1_MGW_SW_Message;

                case FeatureName.U1_NSM:
                    return DrareDorStrings.U1_NSM_Message;

                case FeatureName.U1_OPS:
                    return DrareDorStrings.U1_OPS_Message;

                case FeatureName.U1_VSM:
                    return DrareDorStrings.U1_VSM_Message;

                case FeatureName.U1_VXS_SVR:
                    return DrareDorStrings.U1_VXS_SVR_Message;

                case FeatureName.U1_VXS_SW:
                    return DrareDorStrings.U1_VXS_SW_Message;

                case FeatureName.VX_DEVICE_GRACE:
                    return DrareDorStrings.VX_DEVICE_GRACE_Message;

                case FeatureName.VX_SITE_GRACE:
                    return DrareDorStrings.VX_SITE_GRACE_Message;

                case FeatureName.P2_1C:
                    return DrareDorStrings.P2_1C_Message;

                case FeatureName.P2_1C_ADD:
                    return DrareDorStrings.P2_1C_ADD_Message;

                case FeatureName.P2_1C_SUP1:
                    return DrareDorStrings.P2_1C_SUP1_Message;

                case FeatureName.P2_PRO_SVR:
                    return DrareDorStrings.P2_PRO_SVR_Message;

                case FeatureName.P2_PRO_SW:
                    return DrareDorStrings.P2_PRO_SW_Message;

                case FeatureName.P2_EVAL:
                    return DrareDorStrings.P2_EVAL_Message;

                case FeatureName.P2_LITE_EXTENSION:
                    return DrareDorStrings.P2_LITE_EXTENSION_Message;

                case FeatureName.P2_LITE_EXT:
                    return DrareDorStrings.P2_LITE_EXT_Message;

                case FeatureName.P2_1C_SUP3:
                    return DrareDorStrings.P2_1C_SUP3_Message;

                case FeatureName.P2_SUP_EXT_1C1D:
                    return DrareDorStrings.P2_SUP_EXT_1C1D_Message;

                // Any FeatureName without a case here, including a value outside the enum's
                // declared members, yields Unknown.
                default:
                    return DrareDorStrings.Unknown;
            }

        }

        /// <summary>
        /// Maps a feature name to its localized description, with the same grouping as
        /// GetMessageType for the names it covers. It has no cases for the E2_ and P2_ names, so
        /// those return Unknown here even though GetMessageType gives them a label.
        /// </summary>
        internal static string GetDescription(FeatureName featureName)
        {
            switch (featureName)
            {
                case FeatureName.COR_SUP:
                    return DrareDorStrings.COR_SUP_Description;

                case FeatureName.COR_SVR:
                case FeatureName.COR_SVR_TB:
                    return DrareDorStrings.COR_SVR_Description;

                case FeatureName.COR_SW:
                case FeatureName.COR_SW_TB:
                    return DrareDorStrings.COR_SW_Description;

                case FeatureName.MGW_SUP:
                    return DrareDorStrings.MGW_SUP_Description;

                case FeatureName.MGW_SVR:
                case FeatureName.MGW_SVR_TB:
                    return DrareDorStrings.MGW_SVR_Description;

                case FeatureName.MGW_SW:
                case FeatureName.MGW_SW_TB:
                    return DrareDorStrings.MGW_SW_Description;

                case FeatureName.NSM_EVAL:
                case FeatureName.NSM_UP:
                    return DrareDorStrings.NSM_Description;

                case FeatureName.OPS:
                    return DrareDorStrings.OPS_Description;

                case FeatureName.VSM_SVR:
                case FeatureName.VSM_SVR_TB:
                    return DrareDorStrings.VSM_SVR_Description;

                case FeatureName.VXS_SVR:
                case FeatureName.VXS_SVR_TB:
                    return DrareDorStrings.VXS_SVR_Description;

                case FeatureName.VXS_SW:
                case FeatureName.VXS_SW_TB:
                    return DrareDorStrings.VXS_SW_Description;

                case FeatureName.DSS_1UP:
                    return DrareDorStrings.DSS_1UP_Description;

                case FeatureName.C_ADD:
                    return DrareDorStrings.C_ADD_Description;

                case FeatureName.C_SUP3:
                    return DrareDorStrings.C_SUP3_Description;

                // SRC and C_AGG share the U1 aggregate description, matching their shared label in
                // GetMessageType.
                case FeatureName.SRC:
                case FeatureName.C_AGG:
                    return DrareDorStrings.U1_AGG_Description;

                case FeatureName.CMG:
                    return DrareDorStrings.U1_CMG_Description;

                case FeatureName.U1_COR_SUP:
                    return DrareDorStrings.U1_COR_SUP_Description;

                case FeatureName.U1_COR_SVR:
                    return DrareDorStrings.U1_COR_SVR_Description;

                case FeatureName.U1_COR_SW:
                    return DrareDorStrings.U1_COR_SW_Description;

                case FeatureName.U1_MGW_SUP:
                    return DrareDorStrings.U1_MGW_SUP_Description;

                case FeatureName.U1_MGW_SVR:
                    return DrareDorStrings.U1_MGW_SVR_Description;

                case FeatureName.U1_MGW_SW:
                    return DrareDorStrings.U1_MGW_SW_Description;

                case FeatureName.U1_NSM:
                    return DrareDorStrings.U1_NSM_Description;

                case FeatureName.U1_OPS:
                    return DrareDorStrings.U1_OPS_Description;

                case FeatureName.U1_VSM:
                    return DrareDorStrings.U1_VSM_Description;

                case FeatureName.U1_VXS_SVR:
                    return DrareDorStrings.U1_VXS_SVR_Description;

                case FeatureName.U1_VXS_SW:
                    return DrareDorStrings.U1_VXS_SW_Description;

                case FeatureName.VX_DEVICE_GRACE:
                    return DrareDorStrings.VX_DEVICE_GRACE_Description;

                case FeatureName.VX_SITE_GRACE:
                    return DrareDorStrings.VX_SITE_GRACE_Description;

                // The same fallback string that GetMessageType uses, so an unmapped name shows
                // Unknown for both type and description.
                default:
                    return DrareDorStrings.Unknown;
            }

        }
    }
}
