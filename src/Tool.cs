/*
 * The base of the tools that run on an interactive control. The control starts a tool on a left
 * button press when CanStart accepts it, passes it the moves, key presses and the button release
 * while it runs, and stops it when the tool calls StopTool.
 */
using System.Windows.Input;
using Infragistics.Controls;

namespace Infragistics
{
    public abstract class Tool : ITool
    {
        protected Tool(InteractiveControl view)
        {
            this.View = view;
        }

        /// <summary>
        /// Gets the control the tool runs on.
        /// </summary>
        public InteractiveControl View { get; private set; }

        /// <summary>
        /// Gets the last input the view received.
        /// </summary>
        public InteractiveInput LastInput
        {
            get { return this.View.LastInput; }
        }

        public virtual bool CanStart()
        {
            return false;
        }

        public virtual bool CanStart(MouseButtonEventArgs e)
        {
            return this.CanStart();
        }

        public virtual void Start()
        {
        }

        public virtual void KeyDown()
        {
        }

        public virtual void KeyUp()
        {
        }

        public virtual void MouseMove()
        {
        }

        public virtual void MouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        public virtual void MouseLeftButtonUp(MouseButtonEventArgs e)
        {
        }

        public virtual void OnMouseLeftButtonDoubleClick()
        {
        }

        public virtual void Stop()
        {
        }

        /// <summary>
        /// Asks the view to stop this tool; the view then calls Stop.
        /// </summary>
        public void StopTool()
        {
            this.View.StopTool(this);
        }
    }
}
