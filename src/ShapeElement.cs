/*
 * An interactive element drawn by one or more framework elements; it is hit where any of them is.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls;

namespace Infragistics
{
    public class ShapeElement : InteractiveElement
    {
        public ShapeElement()
        {
            this.FrameworkElements = new List<FrameworkElement>();
        }

        /// <summary>
        /// Gets the framework elements that draw this shape.
        /// </summary>
        public List<FrameworkElement> FrameworkElements { get; private set; }

        public override bool Contains(Point point)
        {
            foreach (FrameworkElement element in this.FrameworkElements)
            {
                if (GetBounds(element).Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the bounds of the element in document coordinates, or Rect.Empty when it is not
        /// shown in the view.
        /// </summary>
        protected Rect GetBounds(FrameworkElement element)
        {
            if (this.View == null || !element.IsVisible || !this.View.IsAncestorOf(element))
            {
                return Rect.Empty;
            }
            return element.TransformToAncestor(this.View).TransformBounds(new Rect(element.RenderSize));
        }

        /// <summary>
        /// Applies this shape's settings to one of its framework elements.
        /// </summary>
        protected virtual void ChangeFrameworkElementSettings(FrameworkElement frameworkElement)
        {
        }

        /// <summary>
        /// Applies this shape's settings to each of its framework elements.
        /// </summary>
        public virtual void Render()
        {
            foreach (FrameworkElement element in this.FrameworkElements)
            {
                this.ChangeFrameworkElementSettings(element);
            }
        }

        /// <summary>
        /// Takes the framework elements out of the panels that show them.
        /// </summary>
        public virtual void Remove()
        {
            foreach (FrameworkElement element in this.FrameworkElements)
            {
                Panel panel = element.Parent as Panel;
                if (panel != null)
                {
                    panel.Children.Remove(element);
                }
            }
        }
    }
}
