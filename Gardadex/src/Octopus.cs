/*
 * Defines the control that Octopus hosts. Construction sets up the browser at once, Octopus
 * connects by setting RNPC, and mosMsgFromHost logs each incoming MOS message and the page's reply
 * around the base class's hand-off. The regasm hooks delegate to ActiveXCtrlHelper, IObjectSafety
 * queries get fixed answers, and the OctopusActiveXCtrl members map onto the UserControl's own
 * properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Gardadex.ActiveX;

namespace Gardadex
{
    /// <summary>
    /// The control that Octopus hosts: Octopus sets RNPC itself and sends MOS messages through mosMsgFromHost.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("382CED16-A4E6-4A3A-ACAF-8DB12E6CDDB8")]
    [ProgId("Gardadex.Octopus")]
    [ComSourceInterfaces(typeof(OctopusActiveXCtrlEvents))]
    public class Octopus : OverDriveActiveXCtrl, OctopusActiveXCtrl, IObjectSafety
    {
        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {
            ActiveXCtrlHelper.RegasmRegisterControl(t);
        }

        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Unregister(Type t)
        {
            ActiveXCtrlHelper.RegasmUnregisterControl(t);
        }

        /// <summary>
        /// The base constructor has already set the scripting object and the newsroom data. The
        /// browser made here must exist before RNPC is set, since the setter navigates it.
        /// </summary>
        public Octopus()
        {
            StartUpNRCSControl();
        }

        protected override void StartUpNRCSControl()
        {
            SetupBrowserControl();
        }

        /// <summary>
        /// This is also the name under which the control's newsroom settings are stored, through
        /// the base GetNewsRoomName.
        /// </summary>
        public override string getMosPluginId()
        {
            return "Gardadex.Octopus";
        }

        public string mosMsgFromHost(String msgFromHost)
        {
            COMScriptingWindow.LogMsg(getMosPluginId(), "Octopus sending ", msgFromHost);
            // Until the page has reported ready, this returns an error ack instead of calling the
            // page.
            var response = SendMosMsgToJavaScript(msgFromHost);
            COMScriptingWindow.LogMsg(getMosPluginId(), "Plugin returning ", response);
            return response;
        }

        /// <summary>
        /// Reports the same two options as both supported and enabled, whatever interface is asked
        /// about; 0 is S_OK.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = (int)(ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwEnabledOptions = pdwSupportedOptions;
            return 0;
        }

        /// <summary>
        /// Returns S_OK without storing the requested options.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return 0;
        }

        bool OctopusActiveXCtrl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool OctopusActiveXCtrl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>
        /// COM passes colours as OLE colour integers, which are translated here to and from
        /// System.Drawing.Color.
        /// </summary>
        int OctopusActiveXCtrl.ForeColor
        {
            get { return ColorTranslator.ToOle(ForeColor); }
            set { ForeColor = ColorTranslator.FromOle(value); }
        }

        int OctopusActiveXCtrl.BackColor
        {
            get { return ColorTranslator.ToOle(BackColor); }
            set { BackColor = ColorTranslator.FromOle(value); }
        }
    }
}
