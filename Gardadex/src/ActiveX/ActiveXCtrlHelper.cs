/*
 * Writes and deletes the registry subkeys that mark a COM class as an ActiveX control, under the
 * class's CLSID key in HKEY_CLASSES_ROOT. The controls' ComRegisterFunction and
 * ComUnregisterFunction hooks, such as those on Octopus, call the two public methods.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Gardadex.ActiveX
{
    /// <summary>
    /// Adds and removes the keys under HKEY_CLASSES_ROOT\CLSID\{guid} that mark a class as an ActiveX control.
    /// </summary>
    public static class ActiveXCtrlHelper
    {
        // OLEMISC_RECOMPOSEONRESIZE | OLEMISC_INSIDEOUT | OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_SETCLIENTSITEFIRST
        private const string MiscStatus = "131457";

        /// <summary>
        /// CreateSubKey opens the CLSID key if it already exists, so registering again overwrites
        /// the values. The assembly must carry a GuidAttribute, or taking the first element of the
        /// attribute array throws.
        /// </summary>
        public static void RegasmRegisterControl(Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClsidKey(t)))
            {
                key.CreateSubKey("Control").Close();
                using (RegistryKey misc = key.CreateSubKey("MiscStatus"))
                    misc.SetValue("", MiscStatus);
                // The type library is the assembly's: its Guid attribute, and its major.minor version.
                var typeLib = (GuidAttribute)t.Assembly.GetCustomAttributes(typeof(GuidAttribute), false)[0];
                using (RegistryKey typeLibKey = key.CreateSubKey("TypeLib"))
                    typeLibKey.SetValue("", new Guid(typeLib.Value).ToString("B"));
                Version version = t.Assembly.GetName().Version;
                using (RegistryKey versionKey = key.CreateSubKey("Version"))
                    versionKey.SetValue("", version.Major + "." + version.Minor);
            }
        }

        /// <summary>
        /// A missing CLSID key ends the call quietly, and DeleteSubKey with false ignores absent
        /// subkeys, so unregistering twice does not throw. The CLSID key itself is left in place.
        /// </summary>
        public static void RegasmUnregisterControl(Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ClsidKey(t), true))
            {
                if (key == null)
                    return;
                key.DeleteSubKey("Control", false);
                key.DeleteSubKey("MiscStatus", false);
                key.DeleteSubKey("TypeLib", false);
                key.DeleteSubKey("Version", false);
            }
        }

        private static string ClsidKey(Type t)
        {
            return "CLSID\\" + t.GUID.ToString("B");
        }
    }
}
