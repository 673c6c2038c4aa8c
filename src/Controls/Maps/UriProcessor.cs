/*
 * Turns one URI into a BinaryReader and reports it through GetBinaryReaderCompleted. A relative
 * URI is first looked up as an application resource, and if that yields nothing or throws, the
 * site-of-origin or web path is tried. The resource and site-of-origin paths raise the event
 * before GetBinaryReaderAsync returns, while the web path raises it later from the WebClient
 * callback, so handlers must be attached before the call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Resources;
using System.Net;

namespace Infragistics.Controls.Maps 
{
    internal class UriProcessor
    {
        internal class GetBinaryReaderCompletedEventArgs : AsyncCompletedEventArgs
        {
            internal GetBinaryReaderCompletedEventArgs(BinaryReader result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
            {
                this.Result = result;
            }
            internal BinaryReader Result { get; private set; }
        }
        internal UriProcessor(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            this.Uri = uri;
        }

        internal Uri Uri { get; private set; }

        internal void GetBinaryReaderAsync()
        {
            try
            {
                if (!this.Uri.IsAbsoluteUri)
                {
                    // Rebuilds the URI from its original text as explicitly relative, the form
                    // GetResourceStream looks up.
                    StreamResourceInfo stDat = System.Windows.Application.GetResourceStream(new System.Uri(this.Uri.OriginalString, System.UriKind.Relative));
                    if (stDat != null)
                    {
                        Stream st = stDat.Stream;
                        // The reader wraps the resource stream directly, and nothing here closes
                        // it, so disposal is left to whoever handles the event.
                        this.OnGetBinaryReaderCompleted(new GetBinaryReaderCompletedEventArgs(new BinaryReader(st), null, false, null));
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // we got an exception while trying to load resource... ignore it
                // and try the other ways next...
            } 

            // A relative URI, or one whose host text names the site of origin, reads the
            // site-of-origin stream; any other starts a web download.
            if (!this.Uri.IsAbsoluteUri || this.Uri.Host.Contains("siteoforigin:"))
            {
                try
                {
                    this.OnGetBinaryReaderCompleted(new GetBinaryReaderCompletedEventArgs(new BinaryReader(System.Windows.Application.GetRemoteStream(this.Uri).Stream), null, false, null));
                }
                catch (FileNotFoundException ex)
                {
                    // Only a missing file becomes an error result; any other exception from
                    // GetRemoteStream propagates to the caller.
                    this.OnGetBinaryReaderCompleted(new GetBinaryReaderCompletedEventArgs(null, ex, false, null));
                }
               
            }
            else
            {
                WebClient client = new WebClient();
                client.OpenReadCompleted += (sender, e) =>
                {
                    // Success needs both no error and a non-null stream; otherwise a null reader
                    // goes out with the WebClient's error, cancel flag and user state.
                    if (e.Error == null && e.Result != null)
                    {
                        BinaryReader result = new BinaryReader(e.Result);
                        this.OnGetBinaryReaderCompleted(new GetBinaryReaderCompletedEventArgs(result, e.Error, e.Cancelled, e.UserState));                      
                    }
                    else
                    {
                        this.OnGetBinaryReaderCompleted(new GetBinaryReaderCompletedEventArgs(null, e.Error, e.Cancelled, e.UserState));                      
                    }
                };
                client.OpenReadAsync(this.Uri);
            }
        }

        private void OnGetBinaryReaderCompleted(GetBinaryReaderCompletedEventArgs e)
        {
            if (this.GetBinaryReaderCompleted != null)
            {
                this.GetBinaryReaderCompleted(this, e);
            }
        }

        internal event EventHandler<GetBinaryReaderCompletedEventArgs> GetBinaryReaderCompleted;
    }
}
