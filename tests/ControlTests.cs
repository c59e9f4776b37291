/*
 * Exercises the newsroom controls through the members that a COM host or the embedded pages would
 * use: the scripting object's calls, the source-interface event, RNPC, navigation errors and the
 * registration hooks. The constructor calls Sandbox.Reset, and xUnit builds a new instance for
 * each test, so every test starts after that call.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Gardadex;
using Gardadex.ActiveX;
using Gardadex.NewsRoom;
using Gardadex.Resources;
using Microsoft.Win32;
using OverDriveCommon.MosMessage;
using Xunit;

namespace Tests
{
    public class ControlTests
    {
        private const string Host = "127.0.0.1:9";

        public ControlTests()
        {
            Sandbox.Reset();
        }

        [Theory]
        [InlineData(typeof(ENPS))]
        [InlineData(typeof(Octopus))]
        public void MessageFromThePageReachesTheHostsHandlerAndItsResponseComesBack(Type controlType)
        {
            var control = (Control)Activator.CreateInstance(controlType);
            var external = Sandbox.External(control);
            Assert.False(external.IsMosMsgFromPluginListenerRegistered());

            // A COM host binds to the events named by the control's source interface.
            var sourceInterface = controlType.GetCustomAttribute<ComSourceInterfacesAttribute>().Value;
            // Single requires the source interface to declare exactly one method, and that
            // method's name must also name an event on the control.
            var sourceMethod = controlType.Assembly.GetType(sourceInterface).GetMethods().Single();
            string received = null;
            MosMsgFromPluginEventHandler handler = (string msg, ref string response) =>
            {
                received = msg;
                response = new MosMsgNcsAck().ToMosMsg();
            };
            // The handler is hooked by reflection, by event name, as a COM host would hook it.
            controlType.GetEvent(sourceMethod.Name).AddEventHandler(control, handler);

            Assert.True(external.IsMosMsgFromPluginListenerRegistered());
            // SendMosMsgToHost goes through FireMosMsgFromPlugin, which returns the response that
            // the handler set.
            Assert.Equal(new MosMsgNcsAck().ToMosMsg(), external.SendMosMsgToHost("<mos><ncsReqAppInfo/></mos>"));
            Assert.Equal("<mos><ncsReqAppInfo/></mos>", received);
        }

        [Fact]
        public void OctopusRNPCConnectsAnewAndNoMessageReachesAPageThatIsNotLoaded()
        {
            var octopus = new Octopus();
            // The first host is marked loaded, so that switching to Host shows RNPC clearing the
            // flag.
            octopus.RNPC = "127.0.0.1:8";
            Sandbox.External(octopus).ODServerPageLoaded("OVERDRIVE.MOS");

            octopus.RNPC = Host;

            Assert.False(octopus.ODServerPageLoaded);
            Assert.Equal(Host, NrcData.Instance.ConnectingHost);
            Assert.Equal("http://" + Host, octopus.COMScriptingWindow.Logger.URLPrefix);
            // Because the flag is false, the message never reaches the page and the control
            // answers with an error ack.
            var ack = (MosMsgNcsAck)new MosMsgFactory().GetMosMsg(octopus.mosMsgFromHost("<mos><ncsItem/></mos>"));
            Assert.Equal(MosConst.MOS_ERROR, ack.Status);
        }

        [Fact]
        public void SelectionPageConnectsToAHostAndRemovesOne()
        {
            // Two hosts are stored for iNews. After one is removed and the other is connected,
            // only the connected one remains.
            PluginConfig.WriteToXml(new PluginConfig
            {
                DevicesMap = { { "iNews", new[] { new OdHost("127.0.0.1:7", "A"), new OdHost(Host, "B") }.ToList() } }
            });
            var editor = new INewsEditor();
            var external = Sandbox.External(editor);

            external.RemoveHost("127.0.0.1:7");
            external.ConnectToHost(Host, true);

            Assert.Equal(new[] { Host }, external.GetAllDevices().Cast<OdHost>().Select(x => x.HostName));
            Assert.Equal(Host, editor.RNPC);
            Assert.True(NrcData.Instance.AutoConnect);
        }

        [Fact]
        public void SelectionPageCallsOnlyMembersOfTheScriptingObject()
        {
            var page = new HtmlResources().GetHtmlResource(OverDriveActiveXCtrl.CONNECT_PAGE);

            // Distinct lists each scripting call once. Every name must then resolve through
            // GetMember to a member of COMScriptingWindow.
            var called = Regex.Matches(page, @"window\.external\.(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();

            Assert.Contains("ConnectToHost", called);
            Assert.All(called, name => Assert.NotEmpty(typeof(COMScriptingWindow).GetMember(name)));
        }

        [Fact]
        public void NavigateErrorRecordsTheHostAndTheStatusCode()
        {
            var enps = new ENPS();
            Sandbox.External(enps).ConnectToHost(Host, false);

            // The event is raised directly rather than by the engine. The handler copies
            // ConnectingHost, which was set through ConnectToHost and RNPC, and stores the status
            // code as its decimal string.
            enps.Controls.OfType<NavigateErrorWebBrowser>().Single().OnNavigateError(
                new WebBrowserNavigateErrorEventArgs("http://" + Host + "/", "", -2146697211, false));

            Assert.Equal(Host, Sandbox.External(enps).LastErrorHostname);
            Assert.Equal("-2146697211", Sandbox.External(enps).LastErrorStatusCode);
        }

        [Fact]
        public void RegisterAddsTheControlKeysAndUnregisterRemovesThem()
        {
            // Registration writes to HKEY_CLASSES_ROOT, so the test process needs write access
            // there.
            string clsid = "CLSID\\" + typeof(ENPS).GUID.ToString("B");

            ENPS.Register(typeof(ENPS));
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
            {
                Assert.NotNull(key.OpenSubKey("Control"));
                Assert.Equal("131457", key.OpenSubKey("MiscStatus").GetValue(""));
                Assert.Equal("{6e1b0c52-3f7a-4c1d-9a8e-2d4b7f90a3c6}", key.OpenSubKey("TypeLib").GetValue(""));
                // The version is the assembly's major.minor, so the assembly is expected to be at
                // version 1.0.
                Assert.Equal("1.0", key.OpenSubKey("Version").GetValue(""));
            }

            ENPS.Unregister(typeof(ENPS));
            // Unregister leaves the CLSID key itself in place, so only its subkeys are checked.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
            {
                Assert.Null(key.OpenSubKey("Control"));
                Assert.Null(key.OpenSubKey("TypeLib"));
            }
        }
    }
}
