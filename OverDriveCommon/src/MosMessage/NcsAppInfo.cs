/*
 * Plain record of the application details in an ncsAppInfo message. MosMsgNcsAppInfo.ParseMosMsg
 * fills it field by field, and ToString gives it a one-line text form.
 */
using System.Text;
namespace OverDriveCommon.MosMessage
{
    public class NcsAppInfo
    {
        public string MosID { get; set; }
        public string NcsID { get; set; }
        public string UserID { get; set; }
        public string Manufacturer { get; set; }
        public string Product { get; set; }
        public string ProductName { get; set; }
        public string Version { get; set; }
        public string RunMode { get; set; }
        public string RunContext { get; set; }

        public NcsAppInfo()
        {
            // Every field starts empty rather than null, so ToString and callers see empty text
            // for any element the message lacked.
            MosID = "";
            NcsID = "";
            UserID = "";
            Manufacturer = "";
            Product = "";
            ProductName = "";
            Version = "";
            RunMode = "";
            RunContext = "";
        }

        override
        public string ToString()
        {
            // Each pair is written as name=value plus a space, so the text ends in a space. For
            // example, MosID M1 and NcsID N1 with the rest empty give "NcsAppInfo mosID=M1
            // ncsID=N1 userID= ... runContext= ".
            StringBuilder info = new StringBuilder();
            info.Append("NcsAppInfo mosID=" + MosID + " ");
            info.Append("ncsID=" + NcsID + " ");
            info.Append("userID=" + UserID + " ");
            info.Append("manufacturer=" + Manufacturer + " ");
            info.Append("product=" + Product + " ");
            info.Append("productName=" + ProductName + " ");
            info.Append("version=" + Version + " ");
            info.Append("runMode=" + RunMode + " ");
            info.Append("runContext=" + RunContext + " ");
            return info.ToString();
        }

    }
}
