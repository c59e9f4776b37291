/*
 * Reads one value from an ncsItem MOS message. ParseMosMsg copies the first overdrive-hostname
 * text in the item's mosPayload into HostName, which stays null if there is none. ToMosMsg returns
 * an empty string.
 */
using System;
using System.Xml;

namespace OverDriveCommon.MosMessage {
    public class MosMsgNcsItem : MosMsgBase {
        public String HostName { get; set; }

        override
        public String ToMosMsg() {
            return "";
        }

        override
        public void ParseMosMsg(string mosMsg) {
            XmlDocument mosMsgXmlDoc = new XmlDocument();
            XmlNodeList mosList = null;

            mosMsgXmlDoc.XmlResolver = null;
            mosMsgXmlDoc.InnerXml = mosMsg;
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_NSC_ITEM_OVERDRIVE_HOSTNAME);
            if (mosList.Count > 0)
            {
                HostName = mosList.Item(0).InnerText;
            }
        }
    }

}
