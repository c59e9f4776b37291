/*
 * Builds the outgoing ncsItemRequest MOS message. ToMosMsg returns
 * <mos><ncsItemRequest></ncsItemRequest></mos> on one line with no XML declaration, and
 * ParseMosMsg ignores its input.
 */
using System.Text;
using System.Xml.Serialization;

namespace OverDriveCommon.MosMessage
{
    public class NcsItemRequest : MosMsgBase
    {
        public NcsItemRequest() { }

        override
        public string ToMosMsg()
        {
          
            StringBuilder mosMsg = new StringBuilder();

            MosUtils mosUtil = new MosUtils();

            mosMsg.Append(mosUtil.getStartTag(MosConst.MOS));
            // The start and end tags are emitted back to back, giving an empty element rather than
            // a self-closing one.
            mosMsg.Append(mosUtil.getStartTag(MosConst.NCS_ITEM_REQUEST));
            mosMsg.Append(mosUtil.getEndTag(MosConst.NCS_ITEM_REQUEST));
            mosMsg.Append(mosUtil.getEndTag(MosConst.MOS));

            return mosMsg.ToString();
        }

        override
        public void ParseMosMsg(string mosMsg)
        {}
    }
}
