/*
 * Parses an ncsAppInfo MOS message into an NcsAppInfo record. ParseMosMsg loads the XML, then for
 * each of nine fields runs one MosConst XPath and copies the text of the first matching node. A
 * field whose path matches nothing keeps its current value, which after construction is an empty
 * string. ToMosMsg returns an empty string.
 */
using System;
using System.Xml;

namespace OverDriveCommon.MosMessage
{
    public class MosMsgNcsAppInfo : MosMsgBase
    {
        public NcsAppInfo AppInfo { get; set; }
        public MosMsgNcsAppInfo()
        {
            // Created here so ParseMosMsg can assign fields without a null check.
            AppInfo = new NcsAppInfo();
        }

        override
        public String ToMosMsg()
        {
            return "";
        }

        override
        public void ParseMosMsg(string mosMsg)
        {
            XmlDocument mosMsgXmlDoc = new XmlDocument();
            XmlNodeList mosList = null;

            // A null resolver keeps the document from fetching external DTDs or entities while it
            // loads the message text.
            mosMsgXmlDoc.XmlResolver = null;
            // Setting InnerXml parses the whole string and throws XmlException if it is not
            // well-formed; nothing here catches that.
            mosMsgXmlDoc.InnerXml = mosMsg;
            // mosID and ncsID are read directly under the mos root; the other seven fields come
            // from ncsAppInfo/ncsInformation.
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_MOS_ID);
            if (mosList.Count > 0)
            {
                // InnerText joins all descendant text, so <mosID>A<b>B</b></mosID> yields AB. Only
                // the first of several matches is used.
                AppInfo.MosID = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_NCS_ID);
            if (mosList.Count > 0)
            {
                AppInfo.NcsID = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_USER_ID);
            if (mosList.Count > 0)
            {
                AppInfo.UserID = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_MANUFACTURER);
            if (mosList.Count > 0)
            {
                AppInfo.Manufacturer = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_PRODUCT);
            if (mosList.Count > 0)
            {
                AppInfo.Product = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_PRODUCT_NAME);
            if (mosList.Count > 0)
            {
                AppInfo.ProductName = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_VERSION);
            if (mosList.Count > 0)
            {
                AppInfo.Version = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_RUN_MODE);
            if (mosList.Count > 0)
            {
                AppInfo.RunMode = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_APP_INFO_RUN_CONTEXT);
            if (mosList.Count > 0)
            {
                AppInfo.RunContext = mosList.Item(0).InnerText;
            }
        }
    }
}
