/*
 * Builds the outgoing ncsRequestAppInfo MOS message. ToMosMsg returns
 * <mos><ncsRequestAppInfo></ncsRequestAppInfo></mos> with no declaration or whitespace, and
 * ParseMosMsg ignores its input.
 */
using System.Text;

namespace OverDriveCommon.MosMessage
{
    public class NcsAppInfoRequest : MosMsgBase
    {
        public NcsAppInfoRequest() { }

        override
        public string ToMosMsg()
        {
            StringBuilder mosMsg = new StringBuilder();

            MosUtils mosUtil = new MosUtils();

            mosMsg.Append(mosUtil.getStartTag(MosConst.MOS));
            // The request element carries no content, only an empty start and end tag pair.
            mosMsg.Append(mosUtil.getStartTag(MosConst.NCS_REQUEST_APP_INFO));
            mosMsg.Append(mosUtil.getEndTag(MosConst.NCS_REQUEST_APP_INFO));
            mosMsg.Append(mosUtil.getEndTag(MosConst.MOS));

            return mosMsg.ToString();
        }

        override
        public void ParseMosMsg(string mosMsg)
        {}

    }
}
