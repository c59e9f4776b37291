// A plain stand-in for the OverDrive server, which commands other machines and is not rebuilt here.
// It serves a small page that plays the OverDrive page's part towards the plug-in, and prints the log
// events that the plug-in's Logger posts to it.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace OverDriveServer
{
    static class Program
    {
        private const string MosId = "OVERDRIVE.STANDIN";

        // Plain ES3 for the browser engine that the controls embed on Windows.
        private const string Page = @"<html>
<head>
<title>OverDrive stand-in</title>
<script type=""text/javascript"">
function show(text) {
    var line = document.createElement(""p"");
    line.innerText = text;
    document.body.appendChild(line);
}

function mosMsgFromHost(msg) {
    show(""From the newsroom: "" + msg);
    return ""<mos><ncsAck><status>OK</status><description>received by the OverDrive stand-in</description></ncsAck></mos>"";
}
</script>
</head>
<body onload=""window.external.ODServerPageLoaded('" + MosId + @"')"">
<h3>OverDrive stand-in</h3>
</body>
</html>";

        static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: OverDriveServer <port>");
                return 2;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("OverDrive stand-in at http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string answer = "";
                if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/server/overdrive")
                {
                    using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                        Console.WriteLine("Log event: " + reader.ReadToEnd());
                }
                else if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/")
                {
                    context.Response.ContentType = "text/html; charset=utf-8";
                    answer = Page;
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
