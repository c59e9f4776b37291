using System;
using System.Net;

namespace OverDriveCommon.Web
{
    /// <summary>
    /// Posts a JSON string to a URL and raises an event once the upload has finished.
    /// </summary>
    public class DBDataPost
    {
        public delegate void DataPostCompletedEventHandler(object sender);
        public event DataPostCompletedEventHandler DataPostCompletedHandler;

        /// <summary>
        /// Why the last upload failed, or null when it succeeded; set before the event is raised.
        /// </summary>
        public Exception Error { get; private set; }

        public DBDataPost()
        {
           
        }

        protected void FireDataPostCompetedEventHandler()
        {
            if (DataPostCompletedHandler != null)
            {
                // Raised whether the upload succeeded or failed; Error tells which.
                DataPostCompletedHandler(this);
            }
        }


        /// <summary>
        /// The url must be absolute, or the Uri constructor throws before anything is sent.
        /// </summary>
        public void ExecuteUpdate(string url, string sJson)
        {

            WebClient wc = new WebClient();
            wc.UploadStringCompleted += new UploadStringCompletedEventHandler(webClient_UploadStringCompleted);
            wc.Headers["Content-Type"] = "application/json";
            // Starts the upload and returns at once; the outcome arrives only through the
            // completion event.
            wc.UploadStringAsync(new Uri(url, UriKind.Absolute), "POST", sJson);
        }

        private void webClient_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            Error = e.Error;
            FireDataPostCompetedEventHandler();
        }

    }
}
