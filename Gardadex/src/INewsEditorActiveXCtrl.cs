/*
 * Defines the dual COM interface that INewsEditor implements: colour and state properties plus
 * user identity and MOS item data strings.
 */
namespace Gardadex
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Its GUID matches the ProductName that the INewsEditor constructor reports, and because the
    /// interface is dual, member order fixes the vtable, so reordering breaks compiled clients.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("0FD3D425-3750-43C5-8E53-D56B64AB4102")]
    [ComVisibleAttribute(true)]
    public interface INewsEditorActiveXCtrl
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

        string UserName
        {
            get;
            set;
        }

        string UserID
        {
            get;
            set;
        }

        string MOSItemData
        {
            get;
            set;
        }
    }
}
