/*
 * Extends the managed WebBrowser with a NavigateError event. When the control attaches its event
 * sink, a second sink is joined to the engine's DWebBrowserEvents2 connection point. That sink
 * turns each NavigateError call into event args, raises the managed event and copies the handler's
 * Cancel back to the engine.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Gardadex.ActiveX
{
    /// <summary>
    /// A WebBrowser that also raises the engine's NavigateError, which the managed control does not pass on.
    /// </summary>
    public class NavigateErrorWebBrowser : WebBrowser
    {
        /// <summary>
        /// Null whenever the second sink is not connected.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public event WebBrowserNavigateErrorEventHandler NavigateError;

        internal void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            if (NavigateError != null)
            {
                NavigateError(this, e);
            }
        }

        /// <summary>
        /// Runs after the base call, once ActiveXInstance exists, because the cookie connects to
        /// it.
        /// </summary>
        protected override void CreateSink()
        {
            base.CreateSink();
            cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, new WebBrowserEventSink(this), typeof(DWebBrowserEvents2));
        }

        /// <summary>
        /// Clearing the cookie keeps a second DetachSink from disconnecting it again.
        /// </summary>
        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly NavigateErrorWebBrowser browser;

            public WebBrowserEventSink(NavigateErrorWebBrowser browser)
            {
                this.browser = browser;
            }

            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                // Convert.ToString turns a null variant into an empty string, and Convert.ToInt32
                // turns null into 0.
                var e = new WebBrowserNavigateErrorEventArgs(Convert.ToString(url), Convert.ToString(frame), Convert.ToInt32(statusCode), cancel);
                browser.OnNavigateError(e);
                // The ref parameter carries the handler's choice back to the engine.
                cancel = e.Cancel;
            }
        }
    }

    /// <summary>
    /// The engine's event interface, declared with only the event that the control listens to.
    /// </summary>
    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface DWebBrowserEvents2
    {
        /// <summary>
        /// Calls arrive through IDispatch by dispatch id, so this DispId, not the method name,
        /// binds the event.
        /// </summary>
        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url,
            [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
    }
}
