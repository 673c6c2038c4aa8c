/*
 * A node drawn by one framework element, with a resize thumb at its lower right corner. Dragging
 * the thumb changes the element's size; a canceled resize restores the size it had at the start.
 */
using System;
using System.Windows;

namespace Infragistics.Controls
{
    public class ThumbNode : ShapeElement
    {
        private Size _startSize;

        public ThumbNode(FrameworkElement element)
        {
            this.Element = element;
            this.FrameworkElements.Add(element);
            this.ThumbSize = 8;
        }

        /// <summary>
        /// Gets the framework element that draws the node.
        /// </summary>
        public FrameworkElement Element { get; private set; }

        /// <summary>
        /// Gets or sets the side length of the square resize thumb.
        /// </summary>
        public double ThumbSize { get; set; }

        /// <summary>
        /// Returns the bounds of the resize thumb when the point lies on it, else null.
        /// </summary>
        public Rect? HitResizeThumb(Point point)
        {
            Rect bounds = GetBounds(this.Element);
            if (bounds.IsEmpty)
            {
                return null;
            }
            Rect thumb = new Rect(bounds.Right - this.ThumbSize, bounds.Bottom - this.ThumbSize, this.ThumbSize, this.ThumbSize);
            return thumb.Contains(point) ? thumb : (Rect?)null;
        }

        public void Start()
        {
            this._startSize = new Size(this.Element.ActualWidth, this.Element.ActualHeight);
            this.Element.Width = this._startSize.Width;
            this.Element.Height = this._startSize.Height;
        }

        /// <summary>
        /// Changes the node's size by the offset.
        /// </summary>
        public void DoResize(Point delta)
        {
            this.Element.Width = Math.Max(this.ThumbSize, this.Element.Width + delta.X);
            this.Element.Height = Math.Max(this.ThumbSize, this.Element.Height + delta.Y);
        }

        /// <summary>
        /// Ends the resize, keeping the new size, or restoring the start size when canceled.
        /// </summary>
        public void Finish(bool canceled)
        {
            if (canceled)
            {
                this.Element.Width = this._startSize.Width;
                this.Element.Height = this._startSize.Height;
            }
        }
    }
}
