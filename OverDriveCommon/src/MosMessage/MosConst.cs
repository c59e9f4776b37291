/*
 * Holds the element names and XPath expressions used to read and write MOS XML. The plain names
 * feed MosUtils.getStartTag and getEndTag when requests are built. Each XPath is evaluated from
 * the XmlDocument itself, so it begins at the mos element and matches only documents whose root is
 * mos. XML names are case-sensitive, so each string must match the element's casing exactly, as
 * with Product here.
 */
namespace OverDriveCommon.MosMessage
{
    public class MosConst
    {
        public const string MOS = "mos";
        public const string NCS_ACK = "ncsAck";
        public const string STATUS = "status";
        public const string DESCRIPTION = "description";
        public const string NCS_APP_INFO = "ncsAppInfo";
        public const string NCS_ID = "ncsID";
        public const string MOS_ID = "mosID";
        public const string NSC_INFORMATION = "ncsInformation";
        public const string USER_ID = "userID";
        public const string SOFTWARE = "software";
        public const string MANUFACTURE = "manufacturer";
        public const string PRODUCT = "Product";
        public const string PRODUCT_NAME = "softwareProductName";
        public const string VERSION = "version";
        public const string RUN_MODE = "runMode";
        public const string RUN_CONTEXT = "runContext";
        public const string NCS_ITEM_REQUEST = "ncsItemRequest";
        public const string NCS_REQUEST_APP_INFO = "ncsRequestAppInfo";
        public const string NCS_ITEM = "ncsItem";
        public const string MOS_ABSTRACT = "mosAbstract";
        public const string MOS_EXTERNAL_METADATA = "mosExternalMetadata";
        public const string MOS_PAY_LOAD = "mosPayload";
        public const string OVERDRIVE_HOST_NAME = "overdrive-hostname";

        /// <summary>
        /// MosMsgFactory writes MOS_ERROR into the Status of a result whose detected type is
        /// NcsNack.
        /// </summary>
        public const string MOS_ACK = "OK";
        public const string MOS_ERROR = "ERROR";
      
        /// <summary>
        /// MosUtils.getMosMsgType only tests whether MOS_XPATH_APP_INFO or MOS_XPATH_NCS_ITEM
        /// selects a node. Note that the MOS_ID and NCS_ID paths sit directly under mos, not under
        /// ncsAppInfo, despite their APP_INFO names.
        /// </summary>
        public const string MOS_XPATH_APP_INFO = "mos/ncsAppInfo";
        public const string MOS_XPATH_APP_INFO_MOS_ID = "mos/mosID";
        public const string MOS_XPATH_APP_INFO_NCS_ID = "mos/ncsID";
        public const string MOS_XPATH_APP_INFO_USER_ID = "mos/ncsAppInfo/ncsInformation/userID";
        public const string MOS_XPATH_APP_INFO_MANUFACTURER = "mos/ncsAppInfo/ncsInformation/software/manufacturer";
        public const string MOS_XPATH_APP_INFO_PRODUCT = "mos/ncsAppInfo/ncsInformation/software/Product";
        public const string MOS_XPATH_APP_INFO_PRODUCT_NAME = "mos/ncsAppInfo/ncsInformation/software/softwareProductName";
        public const string MOS_XPATH_APP_INFO_VERSION = "mos/ncsAppInfo/ncsInformation/software/version";
        public const string MOS_XPATH_APP_INFO_RUN_MODE = "mos/ncsAppInfo/ncsInformation/runMode";
        public const string MOS_XPATH_APP_INFO_RUN_CONTEXT = "mos/ncsAppInfo/ncsInformation/runContext";
        /// <summary>
        /// Paths into an ncsAck reply, for its status and description elements.
        /// </summary>
        public const string MOS_XPATH_NCS_ACK_STATUS = "mos/ncsAck/status";
        public const string MOS_XPATH_NCS_ACK_DESCRIPTION = "mos/ncsAck/description";
        public const string MOS_XPATH_NCS_ITEM = "mos/ncsItem";
        /// <summary>
        /// Path from an ncsItem down to the overdrive-hostname element inside its mosPayload;
        /// MosMsgNcsItem takes the first match's text as HostName.
        /// </summary>
        public const string MOS_XPATH_NSC_ITEM_OVERDRIVE_HOSTNAME = "mos/ncsItem/mosExternalMetadata/mosPayload/overdrive-hostname";
    }
}
