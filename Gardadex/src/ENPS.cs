/*
 * Hosts the shared browser-based plugin control as a COM ActiveX object under the ProgId
 * Gardadex.ENPS. The registration hooks run during COM registration. The constructor builds the
 * layout and then starts the browser through the StartUpNRCSControl override. The explicit
 * ENPSActiveXCtrl properties map COM integers onto Windows Forms colour and visibility state, and
 * IObjectSafety reports fixed options to the container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Gardadex.ActiveX;

namespace Gardadex
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C15AD8C7-BB87-4FE7-92DD-C35DDBE5AF73")]
    [ProgId("Gardadex.ENPS")]
    [ComSourceInterfaces(typeof(ENPSActiveXCtrlEvents))]
    public class ENPS : OverDriveActiveXCtrl, ENPSActiveXCtrl, IObjectSafety
    {
        private System.ComponentModel.IContainer components;

        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {
            try
            {
                // Rethrowing after printing lets the registration tool report the failure instead
                // of leaving a half-registered class.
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
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        public ENPS()
        {
            // Layout must be set before StartUpNRCSControl, which is virtual and runs from this
            // subclass's constructor.
            InitializeComponent();
            StartUpNRCSControl();
        }

        protected override void StartUpNRCSControl()
        {
            SetupBrowserControl();
        }

        public override string getMosPluginId()
        {
            // Matches the ProgId attribute on the class, so change both together.
            return "Gardadex.ENPS";
        }

        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            // Both flags are reported as supported and enabled for every riid, with a combined
            // value of 0x3; returning 0 signals success.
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
            // Returns 0 for any requested mask, and the options reported by
            // GetInterfaceSafetyOptions do not change.
            return 0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal runs whether or not disposing is true.
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DaletActiveXCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DaletActiveXCtrl";
            this.Size = new System.Drawing.Size(958, 544);
            this.ResumeLayout(false);

        }

        bool ENPSActiveXCtrl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool ENPSActiveXCtrl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        int ENPSActiveXCtrl.ForeColor
        {
            // OLE colours pack red in the low byte, so Color.Red converts to 255, and 255 converts
            // back to an equivalent red.
            get { return ColorTranslator.ToOle(ForeColor); }
            set { ForeColor = ColorTranslator.FromOle(value); }
        }

        int ENPSActiveXCtrl.BackColor
        {
            get { return ColorTranslator.ToOle(BackColor); }
            set { BackColor = ColorTranslator.FromOle(value); }
        }
    }
}
