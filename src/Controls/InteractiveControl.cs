/*
 * A control that runs tools over the elements it holds. A left button press starts the first tool
 * whose CanStart accepts it; while that tool runs, the moves, key presses and the button release
 * go to it, until StopTool ends it. HitTest finds the element under a point given in document
 * coordinates, which are the coordinates of the control itself. Every control can resize its
 * ThumbNodes through a ResizingTool.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls
{
    /// <summary>
    /// The last input an interactive control received.
    /// </summary>
    public class InteractiveInput
    {
        /// <summary>
        /// Gets the mouse position in document coordinates.
        /// </summary>
        public Point DocMousePosition { get; internal set; }

        /// <summary>
        /// Gets the last key pressed or released.
        /// </summary>
        public Key Key { get; internal set; }
    }

    public class InteractiveControl : ContentControl
    {
        private readonly List<InteractiveElement> _elements = new List<InteractiveElement>();

        public InteractiveControl()
        {
            this.LastInput = new InteractiveInput();
            this.Tools = new List<Tool> { new ResizingTool(this) };
            this.Focusable = true;
        }

        /// <summary>
        /// Gets the last input the control received.
        /// </summary>
        public InteractiveInput LastInput { get; private set; }

        /// <summary>
        /// Gets the tools, in the order they are offered a left button press.
        /// </summary>
        public List<Tool> Tools { get; private set; }

        /// <summary>
        /// Gets the tool that is running, or null.
        /// </summary>
        public Tool ActiveTool { get; private set; }

        /// <summary>
        /// Adds an element for HitTest to find; the last added lies on top.
        /// </summary>
        public void AddElement(InteractiveElement element)
        {
            element.View = this;
            _elements.Add(element);
        }

        /// <summary>
        /// Returns the topmost element under the point, or null.
        /// </summary>
        public virtual InteractiveElement HitTest(Point point)
        {
            for (int i = _elements.Count - 1; i >= 0; i--)
            {
                if (_elements[i].Contains(point))
                {
                    return _elements[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Stops the tool if it is running.
        /// </summary>
        public void StopTool(Tool tool)
        {
            if (this.ActiveTool != tool)
            {
                return;
            }
            this.ActiveTool = null;
            this.ReleaseMouseCapture();
            tool.Stop();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.LastInput.DocMousePosition = e.GetPosition(this);
            if (this.ActiveTool != null)
            {
                this.ActiveTool.MouseLeftButtonDown(e);
                return;
            }
            foreach (Tool tool in this.Tools)
            {
                if (tool.CanStart(e))
                {
                    this.ActiveTool = tool;
                    this.Focus();
                    this.CaptureMouse();
                    tool.Start();
                    e.Handled = true;
                    return;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.LastInput.DocMousePosition = e.GetPosition(this);
            if (this.ActiveTool != null)
            {
                this.ActiveTool.MouseMove();
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.LastInput.DocMousePosition = e.GetPosition(this);
            if (this.ActiveTool != null)
            {
                this.ActiveTool.MouseLeftButtonUp(e);
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            this.LastInput.Key = e.Key;
            if (this.ActiveTool != null)
            {
                this.ActiveTool.KeyDown();
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            this.LastInput.Key = e.Key;
            if (this.ActiveTool != null)
            {
                this.ActiveTool.KeyUp();
            }
        }
    }
}
