/*
 * Loads binary readers for a set of URIs and reports them together once all are done. Each URI
 * gets its own UriProcessor, whose callback stores the reader in one shared dictionary keyed by
 * URI and tells a ProgressMonitor that the URI is done. The monitor keeps one flag per URI and
 * raises Completed when every flag is true, which then raises GetBinaryReadersCompleted with the
 * whole dictionary and the first error reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Infragistics.Controls.Maps
{
    internal class MultiUriProcessor
    {
        internal class GetBinaryReadersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
        {
            internal GetBinaryReadersCompletedEventArgs(Dictionary<Uri, BinaryReader> result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
            {
                this.Result = result;
            }
            internal Dictionary<Uri, BinaryReader> Result { get; private set; }
            }
        internal MultiUriProcessor(Uri[] uris)
        {
            if (uris == null)
            {
                throw new ArgumentNullException("uris");
            }

            // Copies the caller's array, so later changes to that array do not alter the set being
            // loaded.
            this.Uris = new List<Uri>(uris);
        }

        private List<Uri> Uris { get; set; }

        internal void GetBinaryReadersAsync()
        {
            Dictionary<Uri, BinaryReader> readers = new Dictionary<Uri, BinaryReader>(this.Uris.Count);
            ProgressMonitor monitor = new ProgressMonitor(this.Uris);
            Exception error = null;
            // Subscribed before any processor starts because a processor can report synchronously
            // inside GetBinaryReaderAsync, and the monitor could otherwise complete with no one
            // listening.
            monitor.Completed += (sender, e) =>
            {               
                // Cancelled is always false here; a failed URI has a null reader in the dictionary,
                // and the first failure is the error.
                this.OnGetBinaryReadersCompleted(new GetBinaryReadersCompletedEventArgs(readers, error, false, null));                
            };

            foreach (Uri uri in this.Uris)
            {
                UriProcessor processor = new UriProcessor(uri);
                processor.GetBinaryReaderCompleted += (sender, e) =>
                {                    
                    // Add throws on a repeated URI, just as the ProgressMonitor constructor does
                    // for a duplicate part.
                    readers.Add(processor.Uri, e.Result);                    
                    // A URI counts as done once its processor reported, failed or not, so a failure
                    // cannot hold up completion.
                    if (error == null)
                    {
                        error = e.Error;
                    }
                    monitor.RegisterComplete(processor.Uri, true);
                };
                processor.GetBinaryReaderAsync();
            }
        }

        private void OnGetBinaryReadersCompleted(GetBinaryReadersCompletedEventArgs e)
        {
            if (this.GetBinaryReadersCompleted != null)
            {
                this.GetBinaryReadersCompleted(this, e);
            }
        }

        internal event EventHandler<GetBinaryReadersCompletedEventArgs> GetBinaryReadersCompleted;

        internal class ProgressMonitor 
        {
            internal ProgressMonitor(IEnumerable parts)
            {
                if (parts == null)
                {
                    throw new ArgumentNullException("parts");
                }

                this.PartsCompleted = new Dictionary<object, bool>();

                foreach (object item in parts)
                {
                    // Null items are skipped and so never hold up completion; a repeated item
                    // throws from Dictionary.Add.
                    if (item != null)
                    {
                        this.PartsCompleted.Add(item, false);
                    }
                }
            }

            internal void RegisterComplete(object part, bool complete)
            {
                if (this.PartsCompleted.ContainsKey(part))
                {
                    this.PartsCompleted[part] = complete;
                }

                this.CheckComplete();
            }

            /// <summary>
            /// Returns at the first flag still false; Completed is raised only when every flag is
            /// true, and again on each later call while they all stay true.
            /// </summary>
            private void CheckComplete()
            {
                foreach (KeyValuePair<object, bool> part in this.PartsCompleted)
                {
                    if (!part.Value)
                    {
                        return;
                    }
                }

                this.OnCompleted();
            }

            private Dictionary<object, bool> PartsCompleted { get; set; }

            internal event EventHandler<EventArgs> Completed;
            private void OnCompleted()
            {
                if (this.Completed != null)
                {
                    this.Completed(this, new EventArgs());
                }
            }
        }
    }
}
