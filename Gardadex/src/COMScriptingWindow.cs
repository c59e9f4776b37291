using System.Runtime.InteropServices;
using Gardadex.NewsRoom;
using OverDriveCommon.Log;
using OverDriveCommon.MosMessage;

namespace Gardadex
{
    /// <summary>
    /// The control's scripting object: the pages shown in the browser reach it as window.external.
    /// </summary>
    [ComVisible(true)]
    public class COMScriptingWindow
    {
        private readonly OverDriveActiveXCtrl control;

        public COMScriptingWindow(OverDriveActiveXCtrl control)
        {
            this.control = control;
            AppInfo = new NcsAppInfo();
            Logger = new Logger();
        }

        /// <summary>
        /// The newsroom's details, read by the OverDrive page.
        /// </summary>
        public NcsAppInfo AppInfo { get; set; }

        [ComVisible(false)]
        public Logger Logger { get; private set; }

        public void LogMsg(string className, string category, string msg)
        {
            Logger.Write(className, category, msg);
        }

        #region Called by the OverDrive page

        /// <summary>
        /// The OverDrive page is ready: the host it came from is stored with its MOS id, and a message
        /// the newsroom sent before now is handed on.
        /// </summary>
        public void ODServerPageLoaded(string mosId)
        {
            NrcData newsRoomData = control.NewsRoomData;
            control.ODServerPageLoaded = true;
            newsRoomData.MosId = mosId;
            newsRoomData.LastConnectedHost = newsRoomData.ConnectingHost;
            newsRoomData.Persist();
            if (newsRoomData.HasStartupMosMessage)
            {
                control.HandleStartupMosMessage();
            }
        }

        /// <summary>
        /// Sends a MOS message to the newsroom and returns its response.
        /// </summary>
        public string SendMosMsgToHost(string mosMsg)
        {
            return control.FireMosMsgFromPlugin(mosMsg);
        }

        public bool IsMosMsgFromPluginListenerRegistered()
        {
            return control.IsMosMsgFromPluginListenerRegistered();
        }

        public void ShowODServerSelectionPage()
        {
            control.ShowODServerSelectionPage();
        }

        #endregion

        #region Called by the server-selection page

        public Microsoft.VisualBasic.Collection GetAllDevices()
        {
            return control.NewsRoomData.GetAllDevicesFromXml();
        }

        public void RemoveHost(string hostName)
        {
            control.NewsRoomData.RemoveHostFromXml(hostName);
        }

        public void ConnectToHost(string hostName, bool autoConnect)
        {
            control.NewsRoomData.AutoConnect = autoConnect;
            control.RNPC = hostName;
        }

        public string LastErrorHostname
        {
            get { return control.NewsRoomData.LastErrorHostname; }
        }

        public string LastErrorStatusCode
        {
            get { return control.NewsRoomData.LastErrorStatusCode; }
        }

        #endregion
    }
}
