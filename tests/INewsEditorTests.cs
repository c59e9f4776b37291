/*
 * Checks the iNews editor control's start-up in four cases. It moves old registry settings into
 * the XML config and auto-connects, it stays unconnected without those settings, and it holds a
 * message that arrives before the page is ready. It also answers MOSItemData with an error ack
 * while no page is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Gardadex;
using Gardadex.NewsRoom;
using Microsoft.Win32;
using OverDriveCommon.MosMessage;
using Xunit;

namespace Tests
{
    public class INewsEditorTests
    {
        private const string Host = "127.0.0.1:9";

        public INewsEditorTests()
        {
            Sandbox.Reset();
        }

        /// <summary>
        /// Reads the stored hosts through the scripting object's GetAllDevices, as the selection
        /// page would.
        /// </summary>
        private static OdHost[] StoredHosts(INewsEditor editor)
        {
            return Sandbox.External(editor).GetAllDevices().Cast<OdHost>().ToArray();
        }

        [Fact]
        public void StartMigratesRegistrySettingsAndAutoConnectsToTheStoredHost()
        {
            // An ENPS entry is seeded so the test can show that migration leaves other newsrooms'
            // hosts alone.
            PluginConfig.WriteToXml(new PluginConfig { DevicesMap = { { "Gardadex.ENPS", new List<OdHost> { new OdHost("enps-od", "OD.ENPS") } } } });
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Gardadex Video\OverDrive\iNews"))
            {
                key.SetValue("lastConnectedHost", Host);
                key.SetValue("autoConnect", "True");
                // A device without a host is skipped; the scan goes on past it.
                using (RegistryKey device = key.CreateSubKey(@"devices\no-host"))
                    device.Flush();
                using (RegistryKey device = key.CreateSubKey(@"devices\OD-1"))
                {
                    device.SetValue("host", Host);
                    device.Flush();
                }
                // Mono saves unflushed keys from a timer, which would bring them back after the migration.
                key.Flush();
            }

            // The constructor does the migration, then connects because autoConnect was True.
            var editor = new INewsEditor();

            Assert.Equal(Host, editor.RNPC);
            Assert.Equal(Host, NrcData.Instance.ConnectingHost);
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Gardadex Video\OverDrive\iNews"));
            // Only OD-1 becomes a stored host, since the device with no host is skipped. Its MosId
            // is taken from the device key's name, and the comparison ignores case.
            var stored = StoredHosts(editor).Single();
            Assert.Equal(Host, stored.HostName);
            Assert.Equal("od-1", stored.MosId.ToLowerInvariant());
            Assert.Equal("enps-od", PluginConfig.ReadFromXml().DevicesMap["Gardadex.ENPS"].Single().HostName);
        }

        [Fact]
        public void StartWithoutAutoConnectShowsTheServerSelectionPage()
        {
            // With no stored settings there is no auto-connect, so RNPC stays null.
            var editor = new INewsEditor();

            Assert.Null(editor.RNPC);
            Assert.False(editor.ODServerPageLoaded);
        }

        [Fact]
        public void StartupMessageIsKeptUntilThePageIsReadyAndTheHostIsStored()
        {
            var editor = new INewsEditor();
            var external = Sandbox.External(editor);
            external.ConnectToHost(Host, false);

            // Before ODServerPageLoaded, the message is only kept as the start-up message.
            editor.MOSItemData = "<mos><ncsItem/></mos>";
            Assert.Equal("<mos><ncsItem/></mos>", NrcData.Instance.StartupMosMessage);

            // Reporting ready stores the host with the given MOS id and records it as the last
            // connected host. It also hands on the kept message and clears it.
            external.ODServerPageLoaded("OVERDRIVE.MOS");

            Assert.True(editor.ODServerPageLoaded);
            Assert.False(NrcData.Instance.HasStartupMosMessage);
            var stored = StoredHosts(editor).Single();
            Assert.Equal(Host, stored.HostName);
            Assert.Equal("OVERDRIVE.MOS", stored.MosId);
            Assert.Equal(Host, PluginConfig.ReadFromXml().LastConnectedHost);
        }

        [Fact]
        public void MOSItemDataWithNoPageLoadedIsAnErrorAck()
        {
            var editor = new INewsEditor();

            // With no page loaded, reading MOSItemData gives an error ack, which the factory
            // parses back.
            var ack = (MosMsgNcsAck)new MosMsgFactory().GetMosMsg(editor.MOSItemData);

            Assert.Equal(MosConst.MOS_ERROR, ack.Status);
            Assert.False(string.IsNullOrEmpty(ack.Description));
        }
    }
}
