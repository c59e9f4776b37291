/*
 * Represents the newsroom acknowledgement message: ToMosMsg writes Status and Description as
 * escaped text inside mos/ncsAck, and ParseMosMsg reads them back from the first matching nodes. A
 * value missing from parsed XML keeps whatever the object already held, so an ack parsed without a
 * status stays "OK".
 */
using System;
using System.Security;
using System.Text;
using System.Xml;
using OverDriveCommon.MosMessage;
using OverDriveCommon.Log;


namespace OverDriveCommon.MosMessage
{
    /// <summary>
    /// Acknowledgement message. The parameterless constructor defaults the status to "OK".
    /// </summary>
    public class MosMsgNcsAck : MosMsgBase
    {
        public String Status { get; set; }
        public String Description { get; set; }

        public MosMsgNcsAck()
        {
            Status = MosConst.MOS_ACK;
        }

        public MosMsgNcsAck(String status)
        {
            Status = status;
        }

        override
        public string ToMosMsg()
        {
            StringBuilder mosMsg = new StringBuilder();

            MosUtils mosUtil = new MosUtils();

            mosMsg.Append(mosUtil.getStartTag(MosConst.MOS));
            mosMsg.Append(mosUtil.getStartTag(MosConst.NCS_ACK));

            mosMsg.Append(mosUtil.getStartTag(MosConst.STATUS));
            // SecurityElement.Escape returns null for null, and appending null adds nothing, so an
            // unset Description gives an empty description element.
            mosMsg.Append(SecurityElement.Escape(Status));
            mosMsg.Append(mosUtil.getEndTag(MosConst.STATUS));

            mosMsg.Append(mosUtil.getStartTag(MosConst.DESCRIPTION));
            mosMsg.Append(SecurityElement.Escape(Description));
            mosMsg.Append(mosUtil.getEndTag(MosConst.DESCRIPTION));

            mosMsg.Append(mosUtil.getEndTag(MosConst.NCS_ACK));
            mosMsg.Append(mosUtil.getEndTag(MosConst.MOS));

            return mosMsg.ToString();
        }

        override
        public void ParseMosMsg(String mosMsg)
        {
            XmlDocument mosMsgXmlDoc = new XmlDocument();
            XmlNodeList mosList = null;

            // With no resolver, external entities and DTDs are not fetched while the XML loads.
            mosMsgXmlDoc.XmlResolver = null;
            // Assigning InnerXml parses the string and throws XmlException when it is malformed.
            mosMsgXmlDoc.InnerXml = mosMsg;
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_NCS_ACK_STATUS);
            if (mosList.Count > 0)
            {
                // InnerText joins all text beneath the node.
                Status = mosList.Item(0).InnerText;
            }
            mosList = mosMsgXmlDoc.SelectNodes(MosConst.MOS_XPATH_NCS_ACK_DESCRIPTION);
            if (mosList.Count > 0)
            {
                Description = mosList.Item(0).InnerText;
            }
        }
    }
}
