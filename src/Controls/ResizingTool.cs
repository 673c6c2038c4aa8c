/*
 * Drives a drag-to-resize interaction on an interactive control. CanStart hit-tests the document
 * mouse position and accepts only a ThumbNode whose resize thumb is under the pointer, and it
 * caches that node and point. Start begins the node's resize and clears the cancel flag. Each
 * mouse move then passes the node the offset from the previous point. Releasing the left button or
 * pressing Escape stops the tool, and Stop tells the node whether the resize was canceled.
 */
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

namespace Infragistics.Controls
{
	/// <summary>
	/// Represents a tool that resizes a <see cref="ThumbNode"/> when the user drags its resize thumb.
	/// </summary>
    public class ResizingTool : Tool, ICancelableTool
    {
        /// <summary>
        /// Document position of the last handled pointer event. Each move measures its offset from
        /// here, so it is updated on every step.
        /// </summary>
        private System.Windows.Point _prevPoint;
        private ThumbNode _thumbNode;
        private List<ThumbNode> _thumbNodes;
        private bool _canceled = false;

        public ResizingTool( InteractiveControl view )
            : base( view )
        {
			_thumbNodes = new List<ThumbNode>();
        }

        bool ICancelableTool.IsCanceled
        {
            get
            {
                return this.IsCanceled;
            }
            set
            {
                this.IsCanceled = value;
            }
        }

        private System.Windows.Point PrevPoint
        {
            get
            {
                return this._prevPoint;
            }
            set
            {
                this._prevPoint = value;
            }
        }

        private ThumbNode ThumbNode
        {
            get
            {
                return this._thumbNode;
            }
            set
            {
                this._thumbNode = value;
            }
        }

        private List<ThumbNode> ThumbNodes
        {
            get
            {
                return this._thumbNodes;
            }
            set
            {
                this._thumbNodes = value;
            }
        }
        private bool IsCanceled
        {
            get
            {
                return this._canceled;
            }
            set
            {
                this._canceled = value;
            }
        }

        /// <summary>
        /// Returns true only when the hit element is a ThumbNode and the point lies on its resize
        /// thumb. The node and point stored here are the ones Start and MouseMove use later.
        /// </summary>
        public override bool CanStart( MouseButtonEventArgs e )
        {
			System.Windows.Point point = LastInput.DocMousePosition;
			
			InteractiveElement hitElement = this.View.HitTest( point );

			if (hitElement != null)
			{
				ThumbNode thumb = hitElement as ThumbNode;

				if (thumb != null)
				{
					if (thumb.HitResizeThumb(point) != null)
					{
						this.ThumbNode = thumb;
						this.PrevPoint = point;

						return true;
					}
				}
			}

			return false;
        }

        public override void Start()
        {
            base.Start();			
			
			this.ThumbNode.Start();
            
			// Cleared on each start so that an Escape from an earlier drag does not carry into
			// this one.
			this.IsCanceled = false;
        }

        public override void MouseMove()
        {
            System.Windows.Point newPoint = LastInput.DocMousePosition;

			// Offsets are measured from the previous move, not from the drag start. For example,
			// previous (10,20) and new (15,18) give a diff of (5,-2), and (15,18) becomes the
			// reference for the next move.
			double dX = newPoint.X - this.PrevPoint.X;
            double dY = newPoint.Y - this.PrevPoint.Y;
            System.Windows.Point diff = new System.Windows.Point( dX, dY );

            this.PrevPoint = newPoint;

            this.ThumbNode.DoResize(diff);            
        }

        /// <summary>
        /// Does the same step as the parameterless MouseMove and never reads the event arguments.
        /// </summary>
        public void MouseMove( MouseButtonEventArgs e )
        {
            System.Windows.Point newPoint = LastInput.DocMousePosition;        
  
			double dX = newPoint.X - this.PrevPoint.X;
            double dY = newPoint.Y - this.PrevPoint.Y;
            System.Windows.Point diff = new System.Windows.Point(dX, dY);

            this.PrevPoint = newPoint;

            this.ThumbNode.DoResize(diff);
        }

        public override void KeyDown()
        {
            base.KeyDown();

            // Escape sets the flag before stopping, so Stop reports a canceled resize to the node.
            if ( LastInput.Key == System.Windows.Input.Key.Escape )
            {
                this.IsCanceled = true;
                this.StopTool();
            }
        }

        public override void MouseLeftButtonUp( System.Windows.Input.MouseButtonEventArgs e )
        {
            this.StopTool();
        }

		public override void Stop()
		{
            // Runs before base.Stop. The flag is true only when Escape ended the drag.
            this.ThumbNode.Finish(this.IsCanceled);            
            base.Stop();
        }
    }
}
