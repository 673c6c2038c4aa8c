/*
 * Moves a zoombar to a clicked point on its track. CanStart accepts only presses that hit a
 * TrackShape. Start converts the document mouse position into a zoombar value and moves there.
 * Releasing the left button stops the tool, and Stop ends the zoombar's move before the base tool
 * stops.
 */
using System.Windows.Input;
using Infragistics;

namespace Infragistics.Controls
{
    public class TrackbarTool : Infragistics.Tool
    {
        private XamZoombar zoombar;

        public TrackbarTool( InteractiveControl view )
            : base( view )
        {
            this.zoombar = view as XamZoombar;
        }

        public override bool CanStart( MouseButtonEventArgs e )
        {
            if ( this.View.HitTest( this.View.LastInput.DocMousePosition ) is TrackShape )
            {
                return true;
            }

            return false;
        }

        public override void Start()
        {
            base.Start();

            double value =
                this.zoombar.CalculateValue(
                    this.LastInput.DocMousePosition );

            this.zoombar.MoveTo( value, false );
        }

        public override void MouseLeftButtonUp( MouseButtonEventArgs e )
        {
            base.MouseLeftButtonUp(e);

            this.StopTool();
        }

        public override void Stop()
        {
            zoombar.StopMove();

            base.Stop();
        }
    }
}
