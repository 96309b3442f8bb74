namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary> 
    /// We display a dialog warning that something is about to expire. There are three types,
    /// with slightly different supporting prose text :
    /// 
    /// Sup - Shows a "Support" icon and associated text to describe that there is some impending
    /// cost.
    /// 
    /// FeatureDismissible - Shows a "Feature" icon and associated text.
    /// When expiration is "today", dialog will mention that the feature
    /// will shut down. 
    /// 
    /// FeatureNonDismissible - Shows a "Feature" icon and associated text.
    /// When expiration is "today", dialog will mention that the features
    /// will shut down.  Additionally, dialog is non-dismissible, and will
    /// always appear after login.
    /// </summary>
    public enum ExpirationWarningDialogType
    {        
        /// <summary>
        /// Support expiration warning.
        /// </summary>
        Sup,
        /// <summary>
        /// Feature expiration warning that the user can dismiss.
        /// </summary>
        FeatureDismissible,
        /// <summary>
        /// Feature expiration warning that cannot be dismissed and appears after every login.
        /// </summary>
        FeatureNonDismissible
    }
}
