using System;
using System.Windows.Forms;
using Gardadex.ActiveX;
using Gardadex.NewsRoom;
using Gardadex.Resources;
using OverDriveCommon.MosMessage;

namespace Gardadex
{
    public delegate void MosMsgFromPluginEventHandler(string msgFromPlugin, ref string mosResponse);

    /// <summary>
    /// The control that each newsroom hosts: a browser that shows the OverDrive server's page, with the
    /// scripting object that carries MOS messages between the newsroom and that page.
    /// </summary>
    public abstract class OverDriveActiveXCtrl : UserControl
    {
        /// <summary>
        /// The embedded page on which the user picks the OverDrive server.
        /// </summary>
        public const string CONNECT_PAGE = "ConnectPage.html";

        private NavigateErrorWebBrowser browser;
        private string rnpc;

        /// <summary>
        /// Raised when the OverDrive page sends a MOS message to the newsroom; the handler sets the response.
        /// </summary>
        public event MosMsgFromPluginEventHandler mosMsgFromPlugin;

        protected OverDriveActiveXCtrl()
        {
            COMScriptingWindow = new COMScriptingWindow(this);
            NewsRoomData = NrcData.Instance;
            NewsRoomData.NewsRoomName = GetNewsRoomName();
        }

        public COMScriptingWindow COMScriptingWindow { get; private set; }

        public NrcData NewsRoomData { get; private set; }

        /// <summary>
        /// True once the OverDrive page has reported that it is ready.
        /// </summary>
        public bool ODServerPageLoaded { get; internal set; }

        /// <summary>
        /// The OverDrive server host shown in the browser; setting it connects to that host.
        /// </summary>
        public string RNPC
        {
            get { return rnpc; }
            set
            {
                rnpc = value;
                NewsRoomData.ConnectingHost = value;
                ODServerPageLoaded = false;
                COMScriptingWindow.Logger.URLPrefix = "http://" + value;
                browser.Navigate("http://" + value + "/");
            }
        }

        /// <summary>
        /// The name under which this newsroom's settings are stored.
        /// </summary>
        protected virtual string GetNewsRoomName()
        {
            return getMosPluginId();
        }

        protected abstract void StartUpNRCSControl();

        public abstract string getMosPluginId();

        protected void SetupBrowserControl()
        {
            browser = new NavigateErrorWebBrowser();
            browser.Dock = DockStyle.Fill;
            browser.ObjectForScripting = COMScriptingWindow;
            browser.NavigateError += browser_NavigateError;
            Controls.Add(browser);
        }

        /// <summary>
        /// Hands a MOS message to the OverDrive page's mosMsgFromHost and returns its answer.
        /// </summary>
        public string SendMosMsgToJavaScript(string mosMsg)
        {
            if (!ODServerPageLoaded || browser.Document == null)
            {
                return new MosMsgNcsAck(MosConst.MOS_ERROR) { Description = "The OverDrive page is not loaded" }.ToMosMsg();
            }
            return Convert.ToString(browser.Document.InvokeScript("mosMsgFromHost", new object[] { mosMsg }));
        }

        internal string FireMosMsgFromPlugin(string mosMsg)
        {
            string mosResponse = "";
            if (mosMsgFromPlugin != null)
            {
                mosMsgFromPlugin(mosMsg, ref mosResponse);
            }
            return mosResponse;
        }

        public virtual bool IsMosMsgFromPluginListenerRegistered()
        {
            return mosMsgFromPlugin != null;
        }

        public virtual void ShowODServerSelectionPage()
        {
            RedirectBrowserToResource(CONNECT_PAGE);
        }

        /// <summary>
        /// Hands the message that the newsroom sent before the page was ready to the page.
        /// </summary>
        public virtual void HandleStartupMosMessage()
        {
            SendMosMsgToJavaScript(NewsRoomData.StartupMosMessage);
            NewsRoomData.StartupMosMessage = string.Empty;
        }

        protected void RedirectBrowserToResource(string resourceName)
        {
            browser.DocumentText = new HtmlResources().GetHtmlResource(resourceName);
        }

        private void browser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            NewsRoomData.LastErrorHostname = NewsRoomData.ConnectingHost;
            NewsRoomData.LastErrorStatusCode = e.StatusCode.ToString();
            ShowODServerSelectionPage();
        }
    }
}
