/*
 * Kinds of MOS message; an unset MsgType holds the first, NcsNone.
 */
namespace OverDriveCommon.MosMessage
{
    public enum MosMsgType
    {
        NcsNone, NcsAck, NcsNack, NcsReqAppInfo,
        NcsAppInfo, NcsReqAppMode, NcsStoryRequest,
        NcsItemRequest, NcsItem, NcsReqAppClose,
        RoStorySend, MosItemReplace
    } ;

}
