using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OverDriveCommon.MosMessage;
using Gardadex.ActiveX;

namespace Gardadex
{
    /// <summary>
    /// A subclass of OverDriveActiveXCtrl -
    /// It implements the iNews editor interface so that iNews can exchange mos messages with the embedded javascript.
    /// Everything else in this class is the COM plumbing to make this activeX continue to behave properly
    /// as an activeX under Windows.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("80A59B58-98EA-3E3C-BE83-D26EFD5E6E93")]
    [ProgId("GardadexClem.GardadexEditor")]
    public class INewsEditor : OverDriveActiveXCtrl, INewsEditorActiveXCtrl, IObjectSafety
    {
        #region Class methods and variables

        private static Guid categoryGuid = new Guid("C853DC11-8F42-11d4-9512-00C04F1E7663");
        private const string INEWS = "iNews";
        private string userName;
        private string userID;

        #region Iteractivty with Windows Regisrty to allow rendering in browser control
        // This code is needed to regsiter the library so that it can be used in the JavaScript code.
        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {
            try
            {
                Registry.ClassesRoot.CreateSubKey("CLSID\\" + t.GUID.ToString("B") +
                    "\\Implemented Categories\\" + categoryGuid.ToString("B"));
                ActiveXCtrlHelper.RegasmRegisterControl(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Unregister(Type t)
        {
            try
            {
                ActiveXCtrlHelper.RegasmUnregisterControl(t);
                Registry.ClassesRoot.DeleteSubKey("CLSID\\" + t.GUID.ToString("B") +
                    "\\Implemented Categories\\" + categoryGuid.ToString("B"), false);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }
#endregion

#endregion

        #region Implementation of public methods as defined for NCPC interface

        public INewsEditor()
        {
            COMScriptingWindow.AppInfo = new NcsAppInfo
            {
                Manufacturer = "Avid",
                ProductName = "{0FD3D425-3750-43C5-8E53-D56B64AB4102}",
                Version = "unknown"
            };
            NewsRoomData.MigrateSettingsFromRegistryToXml();
            NewsRoomData.LoadFromXml();
            InitializeComponent();
            StartUpNRCSControl();
        }
        
        protected override string GetNewsRoomName()
        {
            return INEWS;
        }

        protected override void StartUpNRCSControl()
        {
            SetupBrowserControl();
            if (NewsRoomData.AutoConnect)
            {
                RNPC = NewsRoomData.LastConnectedHost;
            }
            else
            {
                ShowODServerSelectionPage();
            }
        }

        public override string getMosPluginId()
        {
            return "GARDADEXClem.GardadexEditor";
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
                COMScriptingWindow.LogMsg(getMosPluginId(), "UserName", userName);
            }
        }

        public string UserID
        {
            get
            {
                return userID;
            }
            set
            {
                userID = value;
                COMScriptingWindow.LogMsg(getMosPluginId(), "UserId", userID);
            }
        }

        /// <summary>
        /// iNews expects the user to return the mos story data for the loaded story
        /// </summary>
        public string MOSItemData
        {
            get
            {
                var response = SendMosMsgToJavaScript(new NcsItemRequest().ToMosMsg());
                COMScriptingWindow.LogMsg(getMosPluginId(), "INews sending ", new NcsItemRequest().ToMosMsg());
                COMScriptingWindow.LogMsg(getMosPluginId(), "Plugin returning ", response);
                return response;
            }
            set
            {
                var mosMessage = new MosMsgNcsAck().ToMosMsg();
                if (ODServerPageLoaded)
                {
                    COMScriptingWindow.LogMsg(getMosPluginId(), "INews sending ", value);
                    mosMessage = SendMosMsgToJavaScript(value);
                    COMScriptingWindow.LogMsg(getMosPluginId(), "Plugin returning ", mosMessage);
                }
                else
                {
                    NewsRoomData.StartupMosMessage = value;
                    COMScriptingWindow.LogMsg(getMosPluginId(), "Recieved Startup Message.", NewsRoomData.StartupMosMessage);
                }
            }
        }

        #endregion

        #region IObjectSafety Members

        /// <summary>
        /// C# does not allow your object to be wired up as a sendor to jscript javascript events.
        /// there is no way to tell things down steam from calling .net code that our code is indeed
        /// code that is safe/trusted enough to use in IE. Thus will be prompted with the famous trust
        /// code that has basically been a pain for .net windows forms hosts for six years now.
        /// These two methods though implement the IObjectSafety windows com interface that tells
        /// interested security parties up stream that this .net code is in fact indeed safe/trusted.
        /// Thus not popping up a message asking for permission when trying to register with iNews so
        /// that we can getting the mos messages back from iNews.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            ObjectSafetyOptions Options =
                (ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwSupportedOptions = (int)Options;
            pdwEnabledOptions = (int)Options;
            return 0;
        }
        
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask,
            int dwEnabledOptions)
        {
            return 0;
        }

        #endregion

        #region OverDriveActiveXCtrl Implementation

        public override Boolean IsMosMsgFromPluginListenerRegistered()
        {
            return false;
        }

        public override void ShowODServerSelectionPage()
        {
            RedirectBrowserToResource(CONNECT_PAGE);
        }

        public override void HandleStartupMosMessage()
        {
            MOSItemData = NewsRoomData.StartupMosMessage;
            NewsRoomData.StartupMosMessage = string.Empty;
        }
        #endregion

        /// <summary> 
        /// Intentionally releases nothing.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // We do not want to dispose of the control on destruction while it is still being hosted.
        }
        
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // INewsEditorActiveXCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "INewsEditorActiveXCtrl";
            this.Size = new System.Drawing.Size(958, 544);
            this.ResumeLayout(false);
        }
        #endregion

        #region Implementation of C#-Composite Interface and COM helper interfaces


        // These are explicit implementations in c#, so as not to mess
        // up the COM/Visual Basic clients. This works well to "Deal"
        // with the dual interface implementation of INewsEditorActiveXCtrl and at
        // the same time continted to be Visual-Basic clean.
        bool INewsEditorActiveXCtrl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool INewsEditorActiveXCtrl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        int INewsEditorActiveXCtrl.ForeColor
        {
            get { return ColorTranslator.ToOle(ForeColor); }
            set { ForeColor = ColorTranslator.FromOle(value); }
        }

        int INewsEditorActiveXCtrl.BackColor
        {
            get { return ColorTranslator.ToOle(BackColor); }
            set { BackColor = ColorTranslator.FromOle(value); }
        }

        #endregion

    }
}
