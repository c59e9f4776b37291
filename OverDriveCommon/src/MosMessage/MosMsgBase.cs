/*
 * Common base for MOS messages: subclasses parse and render, and the base holds the MsgType that
 * MosMsgFactory assigns after parsing.
 */
using System;

namespace OverDriveCommon.MosMessage {
    public abstract class MosMsgBase : IMosMsg {
        MosMsgType mosMsgType;

        public abstract string ToMosMsg();

        public abstract void ParseMosMsg(String mosMsg);

        public MosMsgType MsgType {
            get { return mosMsgType; }
            set { mosMsgType = value; }
        }
    }
}
