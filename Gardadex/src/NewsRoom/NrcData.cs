/*
 * Keeps one shared set of newsroom connection settings and saves them, per newsroom, in an XML
 * file under the user's application data folder. NrcData.Instance holds the current state, and
 * LoadFromXml and Persist copy the last connected host and the auto-connect flag to and from a
 * PluginConfig, which DataContractSerializer reads and writes. Device lists are keyed by
 * NewsRoomName, so NewsRoomName must be set before the device, registry or persist methods run.
 * MigrateSettingsFromRegistryToXml moves older per-user registry settings for that newsroom into
 * the same file and then deletes their registry key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace Gardadex.NewsRoom
{
    public class NrcData
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER; NewsRoomName is appended straight after the trailing
        /// backslash to form each newsroom's key.
        /// </summary>
        private const string RegistryNewsRoomPath = @"Software\Gardadex Video\OverDrive\";
        private const string RegistryLastConnectedHostProperty = "lastConnectedHost";
        private const string RegistryAutoConnectProperty = "autoConnect";
        private const string RegistryDevicesSubKey = "devices";
        private const string RegistryHostProperty = "host";

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Marked volatile so that a thread skipping the lock in Instance sees a fully constructed
        /// object.
        /// </summary>
        private static volatile NrcData _instance;

        public bool AutoConnect { get; set; }

        public bool PluginInitialized { get; set; }

        public string NewsRoomName { get; set; }

        public string MosId { get; set; }

        public string LastConnectedHost { get; set; }

        public string LastErrorHostname { get; set; }

        public string LastErrorStatusCode { get; set; }

        public string ConnectingHost { get; set; }

        public string StartupMosMessage { get; set; }


        public static NrcData Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids the lock once the instance exists,
                // and the inner test stops two threads that both passed the first test from each
                // creating one.
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                            _instance = new NrcData();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object; every string except
        /// LastErrorStatusCode starts empty rather than null.
        /// </summary>
        private NrcData()
        {
            NewsRoomName = "";
            MosId = "";
            LastErrorHostname = "";
            LastErrorStatusCode = "0";
            ConnectingHost = "";
            LastConnectedHost = "";
            StartupMosMessage = "";
            AutoConnect = false;
            PluginInitialized = false;
        }


        public bool HasStartupMosMessage
        {
            get
            {
                // A null message and an empty message both count as none.
                return !string.IsNullOrEmpty(StartupMosMessage);
            }
        }

        /// <summary>
        /// Remove a host name from the xml
        /// </summary>
        /// <param name="hostName">The name of host to remove</param>
        public void RemoveHostFromXml(string hostName)
        {
            var config = PluginConfig.ReadFromXml();
            // With no list for this newsroom, the method returns without rewriting the file.
            if (!config.DevicesMap.ContainsKey(NewsRoomName))
                return;

            // Unlike IsDeviceInList, this match is exact and case-sensitive. For example, removing
            // "host1" leaves an entry named "HOST1".
            config.DevicesMap[NewsRoomName].RemoveAll(x => x.HostName.Equals(hostName));
            PluginConfig.WriteToXml(config);
        }

        /// <summary>
        /// Return a collection of the hosts stored in the XML configuration
        /// for the current NewsRoomName.
        /// </summary>
        /// <returns></returns>
        public Microsoft.VisualBasic.Collection GetAllDevicesFromXml()
        {
            var config = PluginConfig.ReadFromXml();
            // A newsroom with no entry gives an empty collection rather than null; items keep
            // their stored order, and the Visual Basic collection is indexed from 1.
            var lstHosts = config.DevicesMap.ContainsKey(NewsRoomName) ? config.DevicesMap[NewsRoomName] : new List<OdHost>();
            var toReturn = new Microsoft.VisualBasic.Collection();
            lstHosts.ForEach(x => toReturn.Add(x));
            return toReturn;
        }


        /// <summary>
        /// Return a list of the hosts stored under the "devices" subkey
        /// in the HKCU\Software\Gardadex Video\OverDrive\{NewsRoomName}\ registry path.
        /// </summary>
        /// <returns></returns>
        private List<OdHost> GetAllDevicesFromRegistry()
        {
            var colDevices = new List<OdHost>();
            using (RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryNewsRoomPath + NewsRoomName, true))
            {
                // A missing newsroom key or a missing devices subkey both yield an empty list, not
                // an error.
                if (regkey == null)
                {
                    return colDevices;
                }

                //Open devices subkey
                RegistryKey devicesKey = regkey.OpenSubKey(RegistryDevicesSubKey);
                if (devicesKey == null)
                {
                    return colDevices;
                }
                try
                {
                    // A device key without a host value is skipped. Any other failure reaches the
                    // caller, so the migration keeps the registry. The subkey name becomes the
                    // MosId, and the first of any case-insensitive duplicate host wins.
                    foreach (string uniqueDeviceName in devicesKey.GetSubKeyNames())
                    {
                        using (RegistryKey deviceKey = devicesKey.OpenSubKey(uniqueDeviceName))
                        {
                            object host = deviceKey == null ? null : deviceKey.GetValue(RegistryHostProperty);
                            if (host != null)
                            {
                                string hostName = host.ToString();
                                if (!IsDeviceInList(colDevices, hostName))
                                    colDevices.Add(new OdHost(hostName, uniqueDeviceName));
                            }
                        }
                    }
                }
                finally
                {
                    // devicesKey is not in a using block, so it is disposed here even when
                    // enumeration throws.
                    devicesKey.Dispose();
                }
            }
            return colDevices;
        }


        /// <summary>
        /// Read a registry buffer from HKCU\Software\Gardadex Video\OverDrive\{NewsRoomName}\{property}
        /// </summary>
        /// <param name="property">Property name in registry.</param>
        /// <returns>Value of the property or empty string ""</returns>
        private string ReadFromRegistry(string property)
        {
            string value = "";
            try
            {
                using (RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryNewsRoomPath + NewsRoomName, true))
                {
                    if (regkey == null)
                    {
                        return "";
                    }
                    // When the value is absent, GetValue returns null and ToString throws; the
                    // empty catch turns that, and any access failure, into the empty string, so
                    // callers never receive null.
                    value = regkey.GetValue(property).ToString();
                }
            }
            catch
            {
            }
            return value;
        }


        /// <summary>
        /// Moves the NrcData from the registry into an XML file.
        /// Deletes the HKCU\Software\Gardadex Video\OverDrive\{NewsRoomName}\ registry path.
        /// </summary>
        public void MigrateSettingsFromRegistryToXml()
        {
            try
            {
                using (RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryNewsRoomPath + NewsRoomName, true))
                {
                    if (regkey == null)
                        return;

                    var lastConnectedHost = ReadFromRegistry(RegistryLastConnectedHostProperty);

                    var autoConnect = false;
                    if (ReadFromRegistry(RegistryAutoConnectProperty) != null)
                    {
                        try
                        {
                            // A stored value that is not "True" or "False" (ignoring case) makes
                            // Parse throw, leaving autoConnect false.
                            autoConnect = bool.Parse(ReadFromRegistry(RegistryAutoConnectProperty));
                        }
                        catch
                        {
                        }
                    }

                    var registryDevices = GetAllDevicesFromRegistry();

                    // Read first, so other newsrooms' device lists in config.xml are kept.
                    var pluginConfig = PluginConfig.ReadFromXml();
                    pluginConfig.LastConnectedHost = lastConnectedHost;
                    pluginConfig.AutoConnect = autoConnect;
                    // Replaces any list already stored for this newsroom with the registry's list,
                    // even when that list is empty.
                    pluginConfig.DevicesMap[NewsRoomName] = registryDevices;

                    PluginConfig.WriteToXml(pluginConfig);
                }
                // Reached only when the key existed and the XML write succeeded, because the early
                // return above leaves the method before this line.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegistryNewsRoomPath + NewsRoomName);
            }
            catch (Exception e)
            {
                // Any failure, including one in the write or the deletion, is shown to the user
                // and not rethrown. If the write succeeded but deletion failed, a later call
                // migrates again and overwrites the newsroom's list.
                MessageBox.Show("Unable to migrate OverDrive NRCS Plugin settings\n" + e.Message);
            }
        }


        public void LoadFromXml()
        {
            // Only the two global values are loaded; device lists stay in the file and the other
            // methods read them on demand.
            var pluginConfig = PluginConfig.ReadFromXml();
            LastConnectedHost = pluginConfig.LastConnectedHost;
            AutoConnect = pluginConfig.AutoConnect;
        }


        public void Persist()
        {
            // Reads the file fresh so that lists saved for other newsrooms survive the rewrite.
            var pluginConfig = PluginConfig.ReadFromXml();
            pluginConfig.LastConnectedHost = LastConnectedHost;
            pluginConfig.AutoConnect = AutoConnect;

            var lstHosts = pluginConfig.DevicesMap.ContainsKey(NewsRoomName) ? pluginConfig.DevicesMap[NewsRoomName] : new List<OdHost>();
            // Adds the last connected host, tagged with the current MosId, only if no stored host
            // matches it ignoring case, so an existing entry keeps its old MosId. For example,
            // with "Srv1" stored, persisting "SRV1" adds nothing.
            if (!IsDeviceInList(lstHosts, LastConnectedHost))
            {
                lstHosts.Add(new OdHost(LastConnectedHost, MosId));
                // Needed only when the list was freshly created for a newsroom that had none; for
                // an existing list the same object is already in the map.
                pluginConfig.DevicesMap[NewsRoomName] = lstHosts;
            }

            PluginConfig.WriteToXml(pluginConfig);
        }

        private static bool IsDeviceInList(IEnumerable<OdHost> colHosts, string hostName)
        {
            // Compares by upper-casing both sides, so the match ignores case; an empty collection
            // gives false.
            return colHosts.Any(odHost => odHost.HostName.ToUpper().Equals(hostName.ToUpper()));

        }
    }


    /// <summary>
    /// One device entry, holding the host name and the MOS id it was stored with, serialized inside
    /// PluginConfig.DevicesMap.
    /// </summary>
    [DataContract]
    public class OdHost
    {
        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string MosId { get; set; }

        public OdHost(string hostName, string mosId)
        {
            HostName = hostName;
            MosId = mosId;
        }
    }

    [DataContract]
    public class PluginConfig
    {
        private const string ConfigFile = "config.xml";
        /// <summary>
        /// Windows accepts forward slashes, so the combined path works alongside the separator-free
        /// folder that GetFolderPath returns.
        /// </summary>
        private static readonly string ConfigFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Gardadex Video/OverDrive NRCS Plugin";

        [DataMember]
        public string LastConnectedHost { get; set; }

        [DataMember]
        public bool AutoConnect { get; set; }

        [DataMember]
        public Dictionary<string, List<OdHost>> DevicesMap { get; set; }


        /// <summary>
        /// DataContractSerializer does not run this constructor when reading, so these defaults
        /// apply only to configs created in code, such as the fallback in ReadFromXml.
        /// </summary>
        public PluginConfig()
        {
            LastConnectedHost = "";
            AutoConnect = false;
            DevicesMap = new Dictionary<string, List<OdHost>>();
        }


        public static void WriteToXml(PluginConfig config)
        {
            // Creates the folder on the first save and does nothing if it already exists.
            System.IO.Directory.CreateDirectory(ConfigFolder);

            var ds = new DataContractSerializer(typeof(PluginConfig));
            // A null encoding writes UTF-8; an existing file is overwritten, so the whole config
            // is replaced each time.
            using (var writer = new XmlTextWriter(ConfigFolder + "/" + ConfigFile, null))
            {
                writer.Formatting = Formatting.Indented;
                ds.WriteObject(writer, config);
                writer.Flush();
            }
        }


        public static PluginConfig ReadFromXml()
        {
            PluginConfig pluginConfig;
            try
            {
                using (var inputStream = new FileStream(ConfigFolder + "/" + ConfigFile, FileMode.Open))
                {
                    using (var reader = XmlDictionaryReader.CreateTextReader(inputStream, new XmlDictionaryReaderQuotas()))
                    {
                        var serializer = new DataContractSerializer(typeof(PluginConfig));
                        // The true argument requires the root element to match PluginConfig's data
                        // contract name.
                        pluginConfig = (PluginConfig)serializer.ReadObject(reader, true);
                    }
                }
            }
            catch (Exception)
            {
                // A missing file, malformed XML or a contract mismatch all yield a default config
                // without any error, so the next WriteToXml replaces the bad file.
                pluginConfig = new PluginConfig();
            }
            return pluginConfig;
        }
    }
}
