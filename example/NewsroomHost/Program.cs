/*
 * Runs one Gardadex control outside a newsroom. The first argument picks the control class by its
 * ProgId, an optional file supplies a MOS message, and an optional host is given to an Octopus
 * control as RNPC. Messages from the plug-in are printed and answered with a default ack, and the
 * control then fills a form until the form closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Gardadex;
using OverDriveCommon.MosMessage;

namespace NewsroomHost
{
    /// <summary>
    /// An example newsroom host: creates a Gardadex control by its ProgId, as a newsroom's CreateObject
    /// would, answers the control's MOS messages and shows it on a form.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The embedded browser is an ActiveX control and needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: NewsroomHost <ProgId> [mos-message-file] [overdrive-host]");
                return 2;
            }
            // Matching ignores case, so "gardadex.octopus" finds the Octopus class. Only types in
            // the controls' assembly are searched.
            Type controlType = typeof(OverDriveActiveXCtrl).Assembly.GetTypes().FirstOrDefault(t =>
                t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>()
                    .Any(p => string.Equals(p.Value, args[0], StringComparison.OrdinalIgnoreCase)));
            if (controlType == null)
            {
                Console.Error.WriteLine("NewsroomHost: no Gardadex control has the ProgId " + args[0]);
                return 1;
            }
            string mosMessage = args.Length > 1 ? File.ReadAllText(args[1]) : null;

            // The control is constructed directly rather than through COM, so it does not need to
            // be registered.
            var control = (OverDriveActiveXCtrl)Activator.CreateInstance(controlType);
            control.mosMsgFromPlugin += (string msgFromPlugin, ref string mosResponse) =>
            {
                Console.WriteLine("From the plug-in: " + msgFromPlugin);
                mosResponse = new MosMsgNcsAck().ToMosMsg();
            };

            var editor = control as INewsEditor;
            if (editor != null)
            {
                editor.UserName = Environment.UserName;
                editor.UserID = Environment.UserName;
                if (mosMessage != null)
                {
                    editor.MOSItemData = mosMessage;
                    Console.WriteLine("MOSItemData: " + editor.MOSItemData);
                }
            }
            // Setting RNPC resets ODServerPageLoaded, so a message sent right after it gets the
            // control's error ack while the page is still loading.
            var octopus = control as Octopus;
            if (octopus != null)
            {
                if (args.Length > 2)
                    octopus.RNPC = args[2];
                if (mosMessage != null)
                    Console.WriteLine("mosMsgFromHost: " + octopus.mosMsgFromHost(mosMessage));
            }

            // The form takes the control's initial size; docking then lets the control fill the
            // form.
            var form = new Form { Text = "Newsroom host: " + args[0], ClientSize = control.Size };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            Application.Run(form);
            return 0;
        }
    }
}
