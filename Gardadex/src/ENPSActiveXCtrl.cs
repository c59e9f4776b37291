/*
 * Declares the COM property interface that ENPS implements and the dispatch event interface that
 * ENPS names as its event source.
 */
namespace Gardadex
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    [Guid("C15AD8C7-BB87-4FE7-92DD-C35DDBE5AF73")]
    public interface ENPSActiveXCtrl
    {
        bool Visible { get; set; }
        bool Enabled { get; set; }
        int ForeColor { get; set; }
        int BackColor { get; set; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("901FF2A0-C47C-43EC-B43A-585C04A051E5")]
    public interface ENPSActiveXCtrlEvents
    {
        /// <summary>
        /// mosResponse is passed by reference so an event sink can write its reply back.
        /// </summary>
        [DispId(1)]
        void mosMsgFromPlugin(String msgFromPlugin, ref String mosResponse);

    }
}
