/*
 * Contract for MOS message types: parse one from an XML string, and render one to a string.
 */
namespace OverDriveCommon.MosMessage
{
    public interface IMosMsg
    {
        void ParseMosMsg(string mosMsg);
        string ToMosMsg();
    }
}
