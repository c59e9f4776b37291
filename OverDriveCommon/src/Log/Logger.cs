/*
 * Sends one log entry per Write call to a log service over HTTP. Write builds a JSON object by
 * hand from the class name, category and message, then posts it through DBDataPost to URLPrefix
 * plus a fixed path. URLPrefix must be set before Write, or nothing is sent.
 */
using System;
using System.Web;
using OverDriveCommon.Web;

namespace OverDriveCommon.Log
{
    public class Logger
    {
        private string urlPrefix;
        /// <summary>
        /// Appended to URLPrefix, so a prefix P posts to P/server/overdrive.
        /// </summary>
        private string urlServer = "/server/overdrive";
        private const int AppTypeId = 10;

        public Logger() { }

        /// <summary>
        /// Send Log Message to internet server
        /// </summary>
        public void Write(string className, string category, string msg)
        {
            
            string strLogMsg = "";

            // With no prefix set, Write returns without building the JSON or making a request.
            if(string.IsNullOrEmpty(URLPrefix)) return;
            
            strLogMsg += "{";
            strLogMsg += "\"id\" :-1,";
            strLogMsg += "\"eventTypeid\":1,";
            strLogMsg += "\"applicationTypeId\":" + AppTypeId + ",";
            strLogMsg += "\"className\":\"" + HttpUtility.JavaScriptStringEncode(className) + "\",";
            strLogMsg += "\"category\":\"" + HttpUtility.JavaScriptStringEncode(category) +  "\","; 
            if (msg != null)
            {
                // Each double quote becomes a backtick, as the log service has always received it.
                msg = msg.Replace('\"', '`');
            }
            else
            {
                // A null message still produces an entry, with this fixed text as its
                // eventMessage.
                msg = "msg is null";
            }
            strLogMsg += "\"eventMessage\":\"" + HttpUtility.JavaScriptStringEncode(msg)  + "\"";
            strLogMsg += "}";

            // ExecuteUpdate starts the POST and returns at once. Write neither waits for it nor
            // listens for its completion event.
            DBDataPost req = new DBDataPost();
            req.ExecuteUpdate(URLPrefix + urlServer, strLogMsg);
            
        }

        public string URLPrefix
        {
            set { urlPrefix = value; }
            get { return urlPrefix; }
        }

    }

}
