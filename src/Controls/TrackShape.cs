/*
 * Hit-test shape for a zoombar track that wraps a single framework element. Its settings, render
 * and remove overrides are empty, so they do nothing here.
 */
using System.Windows;
using Infragistics;

namespace Infragistics.Controls
{
	internal class TrackShape : Infragistics.ShapeElement
	{
        public TrackShape( FrameworkElement frameworkElement )
			: base() 
        {
            this.FrameworkElements.Add( frameworkElement );
        }
        protected override void ChangeFrameworkElementSettings(FrameworkElement frameworkElement)
        {
        }

        public override void Render()
        {
        }

        public override void Remove()
        {
        }
	}
}
