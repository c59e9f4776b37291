/*
 * Declares a dual COM control interface that adds an RNPC string and a mosMsgFromHost call
 * returning the plugin's reply. It also declares two dispatch event interfaces, each carrying a
 * mosMsgFromPlugin event at DispId 1.
 */
namespace Gardadex
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using Gardadex.ActiveX;
    
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("A4B853AE-3839-391A-8D1A-C261A88305E6")]
    [ComVisibleAttribute(true)]
    public interface OctopusActiveXCtrl
    {
        bool Visible
        {
            get;
            set;
        }
        
        bool Enabled
        {
            get;
            set;
        }
        
        int ForeColor
        {
            get;
            set;
        }
        
        int BackColor
        {
            get;
            set;
        }
        
        string RNPC
        {
            get;
            set;
        }
        
        /// <summary>
        /// The host sends a message string and receives the plugin's response string as the return
        /// value.
        /// </summary>
        string mosMsgFromHost(String msgFromHost);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("FA7D485D-3E6A-4401-850C-C8BD2CC2FCC0")]
    public interface QNEWSActiveXCtrlEvents
    {
        [DispId(1)]
        void mosMsgFromPlugin([MarshalAs(UnmanagedType.BStr)]ref String msgFromPlugin,
            [MarshalAs(UnmanagedType.BStr)] ref String mosResponse);
    }
    
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("A01FF2A0-C473-43EC-B43A-585404A051B5")]
    public interface OctopusActiveXCtrlEvents
    {
        [DispId(1)]
        void mosMsgFromPlugin(string msgFromPlugin, ref string mosResponse);
    }
}
