/*
 * Turns an incoming MOS XML string into a typed message object. MosUtils classifies the string,
 * the matching subclass is created, it parses the same string, and then it gets MsgType set to the
 * detected type. Types without a case keep the MosMsgNcsAck default. The XML is loaded twice, and
 * malformed input throws during classification.
 */
namespace OverDriveCommon.MosMessage {
    public class MosMsgFactory
    {
        public MosMsgBase GetMosMsg(string mosMsgXML)
        {
            MosUtils mosUtils = new MosUtils();
            MosMsgBase mosMsgBase = new MosMsgNcsAck();

            MosMsgType msgType = mosUtils.getMosMsgType(mosMsgXML);
            switch (msgType)
            {
                case MosMsgType.NcsNack:
                    ((MosMsgNcsAck)mosMsgBase).Status = MosConst.MOS_ERROR;
                    break;
                case MosMsgType.NcsAppInfo:
                    mosMsgBase = new MosMsgNcsAppInfo();
                    break;
                case MosMsgType.NcsItem:
                    mosMsgBase = new MosMsgNcsItem();
                    break;
                case MosMsgType.NcsReqAppInfo:
                    break;
            }
            // MsgType is read before it is assigned below; the two subclasses shown here still
            // hold NcsNone at this point, so they always parse.
            if(mosMsgBase.MsgType != MosMsgType.NcsNack)
               mosMsgBase.ParseMosMsg(mosMsgXML);
            mosMsgBase.MsgType = msgType;
            return mosMsgBase;
        }
    }
}
