/*
 * A zoombar: a track on which a value from 0 to 1 is chosen. Clicking the track moves the value to
 * the clicked point through the TrackbarTool, and releasing the button ends the move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls
{
    public class XamZoombar : InteractiveControl
    {
        public XamZoombar()
        {
            this.Track = new Border { Background = Brushes.LightGray, MinHeight = 16 };
            this.Content = this.Track;
            this.AddElement(new TrackShape(this.Track));
            this.Tools.Add(new TrackbarTool(this));
        }

        /// <summary>
        /// Gets the framework element of the track.
        /// </summary>
        public FrameworkElement Track { get; private set; }

        /// <summary>
        /// Gets the zoombar's value, from 0 to 1.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Gets whether the value is being moved.
        /// </summary>
        public bool IsMoving { get; private set; }

        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Occurs when a move of the value ends.
        /// </summary>
        public event EventHandler MoveEnded;

        /// <summary>
        /// Returns the value under a point, in document coordinates, on the track.
        /// </summary>
        public double CalculateValue(Point point)
        {
            Rect track = this.Track.TransformToAncestor(this).TransformBounds(new Rect(this.Track.RenderSize));
            if (track.Width <= 0)
            {
                return this.Value;
            }
            return Math.Max(0, Math.Min(1, (point.X - track.Left) / track.Width));
        }

        /// <summary>
        /// Moves the value; a final move ends the move at once.
        /// </summary>
        public void MoveTo(double value, bool isFinal)
        {
            this.IsMoving = true;
            this.Value = Math.Max(0, Math.Min(1, value));
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, EventArgs.Empty);
            }
            if (isFinal)
            {
                this.StopMove();
            }
        }

        /// <summary>
        /// Ends the move of the value.
        /// </summary>
        public void StopMove()
        {
            if (!this.IsMoving)
            {
                return;
            }
            this.IsMoving = false;
            if (this.MoveEnded != null)
            {
                this.MoveEnded(this, EventArgs.Empty);
            }
        }
    }
}
