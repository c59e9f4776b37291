/*
 * Helpers for MOS XML. The tag builders wrap a name in angle brackets, with no escaping or
 * attributes. The classifier picks a message type from which element exists under the mos root.
 */
using System.Xml;
using OverDriveCommon.Log;

namespace OverDriveCommon.MosMessage
{
    public class MosUtils
    {
        public string getStartTag(string mosElement)
        {
            return "<" + mosElement + ">";
        }

        public string getEndTag(string mosElement)
        {
            return "</" + mosElement + ">"; 
        }

        public MosMsgType getMosMsgType(string mosMsg) {
            // A document with neither ncsAppInfo nor ncsItem under mos is reported as NcsAck; this
            // includes a nack or a document with another root.
            MosMsgType mosType = MosMsgType.NcsAck;
            XmlDocument mosMsgXmlDoc = new XmlDocument();
            mosMsgXmlDoc.XmlResolver = null;
            mosMsgXmlDoc.InnerXml = mosMsg;
            if (mosMsgXmlDoc.SelectSingleNode(MosConst.MOS_XPATH_APP_INFO) != null)
            {
                mosType = MosMsgType.NcsAppInfo;
            }
            else if (mosMsgXmlDoc.SelectSingleNode(MosConst.MOS_XPATH_NCS_ITEM) != null)
            {
                mosType = MosMsgType.NcsItem;
            }
            return mosType;
        }
    
    }

}
