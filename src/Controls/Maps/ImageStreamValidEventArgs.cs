/*
 * Event data holding one image stream; the constructor sets it, and the public setter lets a
 * handler assign a different stream afterwards.
 */
using System;
using System.IO;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// EventArgs passed when the ImageStreamValid event is raised.
    /// </summary>
    public class ImageStreamValidEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the stream representing the image currently being loaded.
        /// </summary>
        public Stream Stream { get; set; }

        /// <summary>
        /// Constructor for the ImageStreamValidEventArgs class.
        /// </summary>
        /// <param name="stream">The image stream.</param>
        public ImageStreamValidEventArgs(Stream stream)
        {
            // Stored as given, with no null check, so the property refers to the caller's own
            // stream object.
            Stream = stream;
        }
    }
}
