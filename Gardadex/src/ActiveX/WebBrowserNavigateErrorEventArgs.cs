using System;

namespace Gardadex.ActiveX
{
    /// <summary>
    /// What the browser engine reports when a navigation fails; setting Cancel stops its own error page.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        public String Url { get; set; }
        public String Frame { get; set; }
        public Int32 StatusCode { get; set; }
        public Boolean Cancel { get; set; }

        public WebBrowserNavigateErrorEventArgs(String url, String frame, Int32 statusCode, Boolean cancel)
        {
            Url = url;
            Frame = frame;
            StatusCode = statusCode;
            Cancel = cancel;
        }
    }
}
