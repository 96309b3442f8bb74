// The keys that the code reads and the other pieces of this class do not declare (licence texts).
namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {

        public static string COR_SUP_Description {
            get {
                return ResourceManager.GetString("COR_SUP_Description", resourceCulture);
            }
        }

        public static string COR_SUP_Message {
            get {
                return ResourceManager.GetString("COR_SUP_Message", resourceCulture);
            }
        }

        public static string COR_SVR_Description {
            get {
                return ResourceManager.GetString("COR_SVR_Description", resourceCulture);
            }
        }

        public static string COR_SVR_Message {
            get {
                return ResourceManager.GetString("COR_SVR_Message", resourceCulture);
            }
        }

        public static string COR_SW_Description {
            get {
                return ResourceManager.GetString("COR_SW_Description", resourceCulture);
            }
        }

        public static string COR_SW_Message {
            get {
                return ResourceManager.GetString("COR_SW_Message", resourceCulture);
            }
        }

        public static string C_ADD_Description {
            get {
                return ResourceManager.GetString("C_ADD_Description", resourceCulture);
            }
        }

        public static string C_ADD_Message {
            get {
                return ResourceManager.GetString("C_ADD_Message", resourceCulture);
            }
        }

        public static string C_SUP3_Description {
            get {
                return ResourceManager.GetString("C_SUP3_Description", resourceCulture);
            }
        }

        public static string C_SUP3_Message {
            get {
                return ResourceManager.GetString("C_SUP3_Message", resourceCulture);
            }
        }

        public static string DSS_1UP_Description {
            get {
                return ResourceManager.GetString("DSS_1UP_Description", resourceCulture);
            }
        }

        public static string DSS_1UP_Message {
            get {
                return ResourceManager.GetString("DSS_1UP_Message", resourceCulture);
            }
        }

        public static string E2_1C_SUP1_Message {
            get {
                return ResourceManager.GetString("E2_1C_SUP1_Message", resourceCulture);
            }
        }

        public static string E2_AGG_1CP_Message {
            get {
                return ResourceManager.GetString("E2_AGG_1CP_Message", resourceCulture);
            }
        }

        public static string E2_AGG_1P_Message {
            get {
                return ResourceManager.GetString("E2_AGG_1P_Message", resourceCulture);
            }
        }

        public static string E2_EVAL_EXT_Message {
            get {
                return ResourceManager.GetString("E2_EVAL_EXT_Message", resourceCulture);
            }
        }

        public static string E2_NSM_1UP_Message {
            get {
                return ResourceManager.GetString("E2_NSM_1UP_Message", resourceCulture);
            }
        }

        public static string E2_SUP_EXT_1C1D_Message {
            get {
                return ResourceManager.GetString("E2_SUP_EXT_1C1D_Message", resourceCulture);
            }
        }

        public static string LicenseCountLabel {
            get {
                return ResourceManager.GetString("LicenseCountLabel", resourceCulture);
            }
        }

        public static string MGW_SUP_Description {
            get {
                return ResourceManager.GetString("MGW_SUP_Description", resourceCulture);
            }
        }

        public static string MGW_SUP_Message {
            get {
                return ResourceManager.GetString("MGW_SUP_Message", resourceCulture);
            }
        }

        public static string MGW_SVR_Description {
            get {
                return ResourceManager.GetString("MGW_SVR_Description", resourceCulture);
            }
        }

        public static string MGW_SVR_Message {
            get {
                return ResourceManager.GetString("MGW_SVR_Message", resourceCulture);
            }
        }

        public static string MGW_SW_Description {
            get {
                return ResourceManager.GetString("MGW_SW_Description", resourceCulture);
            }
        }

        public static string MGW_SW_Message {
            get {
                return ResourceManager.GetString("MGW_SW_Message", resourceCulture);
            }
        }

        public static string NSM_Description {
            get {
                return ResourceManager.GetString("NSM_Description", resourceCulture);
            }
        }

        public static string NSM_Message {
            get {
                return ResourceManager.GetString("NSM_Message", resourceCulture);
            }
        }

        public static string OPS_Description {
            get {
                return ResourceManager.GetString("OPS_Description", resourceCulture);
            }
        }

        public static string OPS_Message {
            get {
                return ResourceManager.GetString("OPS_Message", resourceCulture);
            }
        }

        public static string P2_1C_ADD_Message {
            get {
                return ResourceManager.GetString("P2_1C_ADD_Message", resourceCulture);
            }
        }

        public static string P2_1C_Message {
            get {
                return ResourceManager.GetString("P2_1C_Message", resourceCulture);
            }
        }

        public static string P2_1C_SUP1_Message {
            get {
                return ResourceManager.GetString("P2_1C_SUP1_Message", resourceCulture);
            }
        }

        public static string P2_1C_SUP3_Message {
            get {
                return ResourceManager.GetString("P2_1C_SUP3_Message", resourceCulture);
            }
        }

        public static string P2_EVAL_Message {
            get {
                return ResourceManager.GetString("P2_EVAL_Message", resourceCulture);
            }
        }

        public static string P2_LITE_EXTENSION_Message {
            get {
                return ResourceManager.GetString("P2_LITE_EXTENSION_Message", resourceCulture);
            }
        }

        public static string P2_LITE_EXT_Message {
            get {
                return ResourceManager.GetString("P2_LITE_EXT_Message", resourceCulture);
            }
        }

        public static string P2_PRO_SVR_Message {
            get {
                return ResourceManager.GetString("P2_PRO_SVR_Message", resourceCulture);
            }
        }

        public static string P2_PRO_SW_Message {
            get {
                return ResourceManager.GetString("P2_PRO_SW_Message", resourceCulture);
            }
        }

        public static string P2_SUP_EXT_1C1D_Message {
            get {
                return ResourceManager.GetString("P2_SUP_EXT_1C1D_Message", resourceCulture);
            }
        }

        public static string U1_AGG_Description {
            get {
                return ResourceManager.GetString("U1_AGG_Description", resourceCulture);
            }
        }

        public static string U1_AGG_Message {
            get {
                return ResourceManager.GetString("U1_AGG_Message", resourceCulture);
            }
        }

        public static string U1_CMG_Description {
            get {
                return ResourceManager.GetString("U1_CMG_Description", resourceCulture);
            }
        }

        public static string U1_CMG_Message {
            get {
                return ResourceManager.GetString("U1_CMG_Message", resourceCulture);
            }
        }

        public static string U1_COR_SUP_Description {
            get {
                return ResourceManager.GetString("U1_COR_SUP_Description", resourceCulture);
            }
        }

        public static string U1_COR_SUP_Message {
            get {
                return ResourceManager.GetString("U1_COR_SUP_Message", resourceCulture);
            }
        }

        public static string U1_COR_SVR_Description {
            get {
                return ResourceManager.GetString("U1_COR_SVR_Description", resourceCulture);
            }
        }

        public static string U1_COR_SVR_Message {
            get {
                return ResourceManager.GetString("U1_COR_SVR_Message", resourceCulture);
            }
        }

        public static string U1_COR_SW_Description {
            get {
                return ResourceManager.GetString("U1_COR_SW_Description", resourceCulture);
            }
        }

        public static string U1_COR_SW_Message {
            get {
                return ResourceManager.GetString("U1_COR_SW_Message", resourceCulture);
            }
        }

        public static string U1_MGW_SUP_Description {
            get {
                return ResourceManager.GetString("U1_MGW_SUP_Description", resourceCulture);
            }
        }

        public static string U1_MGW_SUP_Message {
            get {
                return ResourceManager.GetString("U1_MGW_SUP_Message", resourceCulture);
            }
        }

        public static string U1_MGW_SVR_Description {
            get {
                return ResourceManager.GetString("U1_MGW_SVR_Description", resourceCulture);
            }
        }

        public static string U1_MGW_SVR_Message {
            get {
                return ResourceManager.GetString("U1_MGW_SVR_Message", resourceCulture);
            }
        }

        public static string U1_MGW_SW_Description {
            get {
                return ResourceManager.GetString("U1_MGW_SW_Description", resourceCulture);
            }
        }

        public static string U1_MGW_SW_Message {
            get {
                return ResourceManager.GetString("U1_MGW_SW_Message", resourceCulture);
            }
        }

        public static string U1_NSM_Description {
            get {
                return ResourceManager.GetString("U1_NSM_Description", resourceCulture);
            }
        }

        public static string U1_NSM_Message {
            get {
                return ResourceManager.GetString("U1_NSM_Message", resourceCulture);
            }
        }

        public static string U1_OPS_Description {
            get {
                return ResourceManager.GetString("U1_OPS_Description", resourceCulture);
            }
        }

        public static string U1_OPS_Message {
            get {
                return ResourceManager.GetString("U1_OPS_Message", resourceCulture);
            }
        }

        public static string U1_VSM_Description {
            get {
                return ResourceManager.GetString("U1_VSM_Description", resourceCulture);
            }
        }

        public static string U1_VSM_Message {
            get {
                return ResourceManager.GetString("U1_VSM_Message", resourceCulture);
            }
        }

        public static string U1_VXS_SVR_Description {
            get {
                return ResourceManager.GetString("U1_VXS_SVR_Description", resourceCulture);
            }
        }

        public static string U1_VXS_SVR_Message {
            get {
                return ResourceManager.GetString("U1_VXS_SVR_Message", resourceCulture);
            }
        }

        public static string U1_VXS_SW_Description {
            get {
                return ResourceManager.GetString("U1_VXS_SW_Description", resourceCulture);
            }
        }

        public static string U1_VXS_SW_Message {
            get {
                return ResourceManager.GetString("U1_VXS_SW_Message", resourceCulture);
            }
        }

        public static string VSM_SVR_Description {
            get {
                return ResourceManager.GetString("VSM_SVR_Description", resourceCulture);
            }
        }

        public static string VSM_SVR_Message {
            get {
                return ResourceManager.GetString("VSM_SVR_Message", resourceCulture);
            }
        }

        public static string VXS_SVR_Description {
            get {
                return ResourceManager.GetString("VXS_SVR_Description", resourceCulture);
            }
        }

        public static string VXS_SVR_Message {
            get {
                return ResourceManager.GetString("VXS_SVR_Message", resourceCulture);
            }
        }

        public static string VXS_SW_Description {
            get {
                return ResourceManager.GetString("VXS_SW_Description", resourceCulture);
            }
        }

        public static string VXS_SW_Message {
            get {
                return ResourceManager.GetString("VXS_SW_Message", resourceCulture);
            }
        }

        public static string VX_DEVICE_GRACE_Description {
            get {
                return ResourceManager.GetString("VX_DEVICE_GRACE_Description", resourceCulture);
            }
        }

        public static string VX_DEVICE_GRACE_Message {
            get {
                return ResourceManager.GetString("VX_DEVICE_GRACE_Message", resourceCulture);
            }
        }

        public static string VX_SITE_GRACE_Description {
            get {
                return ResourceManager.GetString("VX_SITE_GRACE_Description", resourceCulture);
            }
        }

        public static string VX_SITE_GRACE_Message {
            get {
                return ResourceManager.GetString("VX_SITE_GRACE_Message", resourceCulture);
            }
        }
    }
}
