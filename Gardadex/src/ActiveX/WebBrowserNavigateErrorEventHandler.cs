/*
 * Declares the delegate signature for handlers of browser navigation-error events.
 */
namespace Gardadex.ActiveX
{
    public delegate void WebBrowserNavigateErrorEventHandler(object sender,
        WebBrowserNavigateErrorEventArgs e);
}
