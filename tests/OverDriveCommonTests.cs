/*
 * Tests the shared MOS message and logging code. It parses each message kind with MosMsgFactory,
 * writes acks and requests with ToMosMsg, and checks that Logger posts JSON log events to a local
 * HttpListener on a free port.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using OverDriveCommon.Log;
using OverDriveCommon.MosMessage;
using Xunit;

namespace Tests
{
    public class OverDriveCommonTests
    {
        [Fact]
        public void GetMosMsgReadsEachKindOfMessage()
        {
            var factory = new MosMsgFactory();

            var appInfo = (MosMsgNcsAppInfo)factory.GetMosMsg("<mos><mosID>OD.MOS</mosID><ncsID>NCS</ncsID><ncsAppInfo><ncsInformation>" +
                "<userID>jdoe</userID><software><manufacturer>Avid</manufacturer><Product>iNews</Product>" +
                "<softwareProductName>editor</softwareProductName><version>3.1</version></software>" +
                "<runMode>BROWSE</runMode><runContext>EDIT</runContext></ncsInformation></ncsAppInfo></mos>");
            Assert.Equal(MosMsgType.NcsAppInfo, appInfo.MsgType);
            // AppInfo's text lists each field as name=value followed by a space, including after
            // the last field.
            Assert.Equal("NcsAppInfo mosID=OD.MOS ncsID=NCS userID=jdoe manufacturer=Avid product=iNews productName=editor " +
                "version=3.1 runMode=BROWSE runContext=EDIT ", appInfo.AppInfo.ToString());

            var item = (MosMsgNcsItem)factory.GetMosMsg("<mos><ncsItem><mosExternalMetadata><mosPayload>" +
                "<overdrive-hostname>od1:8080</overdrive-hostname></mosPayload></mosExternalMetadata></ncsItem></mos>");
            Assert.Equal(MosMsgType.NcsItem, item.MsgType);
            Assert.Equal("od1:8080", item.HostName);

            var ack = (MosMsgNcsAck)factory.GetMosMsg("<mos><ncsAck><status>ERROR</status><description>no such item</description></ncsAck></mos>");
            Assert.Equal(MosMsgType.NcsAck, ack.MsgType);
            Assert.Equal("ERROR", ack.Status);
            Assert.Equal("no such item", ack.Description);

            // Truncated XML must throw XmlException or a subclass of it; ThrowsAny accepts either.
            Assert.ThrowsAny<XmlException>(() => factory.GetMosMsg("<mos><ncsAck>"));
        }

        [Fact]
        public void ToMosMsgWritesEachRequest()
        {
            Assert.Equal("<mos><ncsAck><status>ERROR</status><description>busy</description></ncsAck></mos>",
                new MosMsgNcsAck(MosConst.MOS_ERROR) { Description = "busy" }.ToMosMsg());
            // Requests with no content are written as an empty open and close pair, not as a
            // self-closing tag.
            Assert.Equal("<mos><ncsRequestAppInfo></ncsRequestAppInfo></mos>", new NcsAppInfoRequest().ToMosMsg());
            Assert.Equal("<mos><ncsItemRequest></ncsItemRequest></mos>", new NcsItemRequest().ToMosMsg());
        }

        [Fact]
        public void LoggerPostsJsonToTheServer()
        {
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // URLPrefix has no trailing slash; the logger adds the /server/overdrive path that
                // Receive checks.
                var logger = new Logger { URLPrefix = "http://127.0.0.1:" + port };

                // Double quotes in the message become backticks in the posted JSON, as the
                // expected body shows.
                logger.Write("Editor", "UserName", "say \"hi\"");
                Assert.Equal("{\"id\" :-1,\"eventTypeid\":1,\"applicationTypeId\":10,\"className\":\"Editor\",\"category\":\"UserName\"," +
                    "\"eventMessage\":\"say `hi`\"}", Receive(listener));

                // A null message is posted as the text msg is null.
                logger.Write("Editor", "UserID", null);
                Assert.Contains("\"eventMessage\":\"msg is null\"", Receive(listener));
            }
        }

        /// <summary>
        /// Blocks until one request arrives and checks that it is a POST to /server/overdrive. It
        /// then closes the response so that the sender's request completes.
        /// </summary>
        private static string Receive(HttpListener listener)
        {
            var context = listener.GetContext();
            Assert.Equal("POST", context.Request.HttpMethod);
            Assert.Equal("/server/overdrive", context.Request.Url.AbsolutePath);
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
                body = reader.ReadToEnd();
            context.Response.Close();
            return body;
        }

        /// <summary>
        /// Binding port 0 lets the system pick an unused loopback port. The port is released at
        /// once so that HttpListener can claim it.
        /// </summary>
        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
