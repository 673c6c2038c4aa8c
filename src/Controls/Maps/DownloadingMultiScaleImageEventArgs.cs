/*
 * Carries a settable Uri to handlers of an image download event.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Maps
{
    [DontObfuscate]
    public class DownloadingMultiScaleImageEventArgs : EventArgs
    {
        public Uri Uri { get; set; }
    }
}
