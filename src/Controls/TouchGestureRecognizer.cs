
/*
 * Turns successive lists of touch points into gesture events through a state machine on
 * CurrentState. One finger enters PendingPan; moving past HoldSlopDistance makes it Pan, and
 * staying within it for CheckHoldTime makes it Hold. Two or more fingers give Zoom, and lifting
 * every finger ends the gesture, where a quick repeat tap raises DoubleTapped and a fast pan
 * release starts a fling. ProcessTouches must be called on every touch change; it averages the
 * fingers into a centroid, feeds that to TouchVelocityTracker, and runs end handlers before start
 * handlers. Clock, delayed hold checks and per-frame fling steps all go through the
 * IExecutionContext.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace Infragistics.Controls
{
	internal class TouchGestureRecognizer
	{
		private double _centroidX;
		private double _centroidY;

		/// <summary>
		/// Where the first finger touched down for the current PendingPan; movement is measured
		/// from this point against the hold slop.
		/// </summary>
		private double _pendingX;
		private double _pendingY;

		/// <summary>
		/// Latest first-finger position, which GetPendingPanDisplacement compares with the pending
		/// point.
		/// </summary>
		private double _checkPanDisplacementX;
		private double _checkPanDisplacementY;

		private double _tapLocationX;
		private double _tapLocationY;

		private const long CheckHoldTime = 1000; //ms
		private TouchVelocityTracker _tracker = new TouchVelocityTracker();

		/// <summary>
		/// Finger spread at zoom start, clamped to at least 1 so the scale divisions never divide
		/// by zero.
		/// </summary>
		private double _startDistanceX = double.NaN;
		private double _startDistanceY = double.NaN;
		private double _startDistanceLine = double.NaN;
		private double _scaleX = 1;
		private double _scaleY = 1;
		private double _isoScale = 1;

		private double _holdSlopDistance = 10;
		private double _scaleDeltaX;
		private double _scaleDeltaY;
		private double _isoScaleDelta;
		private double _transDeltaX;
		private double _transDeltaY;

		private long _tapTime = -1;

		/// <summary>
		/// Scale last reported, so each Zoom frame reports only the change since the previous
		/// frame; the previous position gives translation deltas in the same way.
		/// </summary>
		private double _previousScaleX = 1;
		private double _previousScaleY = 1;
		private double _previousIsoScale = 1;
		private double _previousPosX = double.NaN;
		private double _previousPosY = double.NaN;
		private TouchVelocityReading _flingVel;
		/// <summary>
		/// A fling slows by this many velocity units per second each second, so a velocity of 400
		/// stops after 0.5 s.
		/// </summary>
		private double decelFactor = 800.0;
		private long _flingTime = -1;
		private long _startHoldTime = -1;
		private IExecutionContext _executionContext;
		/// <summary>
		/// True while a hold check is scheduled and has not been stopped.
		/// </summary>
		private bool _holding;

		public TouchGestureRecognizer(IExecutionContext executionContext)
		{
			_executionContext = executionContext;
		}


		public TouchGestureState CurrentState { get; set; }

		public double HoldSlopDistance
		{
			get { return _holdSlopDistance; }
			set { _holdSlopDistance = value; }
		}


		public double CentroidX
		{
			get { return _centroidX; }
		}

		public double CentroidY
		{
			get { return _centroidY; }
		}


		public Point GetPendingPanDisplacement()
		{

			return new Point(Math.Abs(_checkPanDisplacementX - _pendingX), Math.Abs(_checkPanDisplacementY - _pendingY));
		}
		/// <summary>
		/// Expects at least one point. It only stops the hold timer and does not change the state.
		/// With slop 10, pending point (100,100) and finger at (105,112), Y has moved 12, so no
		/// hold will start.
		/// </summary>
		public void UpdateDisplacement(List<TouchPointInfo> touchPoints)
		{

			bool check = false;

			if (!double.IsNaN(_pendingX) && !double.IsNaN(_pendingY))
			{
				_checkPanDisplacementX = touchPoints[0].X;
				_checkPanDisplacementY = touchPoints[0].Y;
				if (Math.Abs(touchPoints[0].X - _pendingX) > _holdSlopDistance ||
				  Math.Abs(touchPoints[0].Y - _pendingY) > _holdSlopDistance)
				{
					check = true;
				}
			}

			if (check)
			{
				StopHoldTimer();
			}
		}

		/// <summary>
		/// Works in two passes: the switches only pick the new state and set flags, then the state
		/// is committed and the handlers run. One finger keeps Hold or Pan, two fingers keep Zoom
		/// or Hold, and zero fingers keep Flinging, so a fling goes on after release.
		/// </summary>
		public void ProcessTouches(List<TouchPointInfo> touchPoints)
		{
			int count = touchPoints.Count;
			TouchGestureState newState = CurrentState;

			bool endHold = false;

			bool startPan = false;
			bool endPan = false;

			bool startZoom = false;
			bool endZoom = false;

			bool startPending = false;

			bool stopHold = false;

			bool cancelFling = false;

			double startScaleX = 0;
			double startScaleY = 0;
			double startIsoScale = 0;

			TouchGestureState oldState = CurrentState;

			if (count > 0 && count < 2)
			{
				switch (CurrentState)
				{
					case TouchGestureState.None:
						newState = TouchGestureState.PendingPan;
						startPending = true;
						break;

					case TouchGestureState.Zoom:

						newState = TouchGestureState.Pan;
						startPan = true;
						endZoom = true;
						break;

					case TouchGestureState.Flinging:
						newState = TouchGestureState.PendingPan;
						startPending = true;
						cancelFling = true;
						break;

					default:
						break;
				}
			}


			if (count > 1)
			{
				switch (CurrentState)
				{
					case TouchGestureState.Flinging:
						newState = TouchGestureState.Zoom;

						startZoom = true;
						cancelFling = true;
						break;

					case TouchGestureState.PendingPan:
						stopHold = true;
						newState = TouchGestureState.Zoom;
						startZoom = true;
						break;

					case TouchGestureState.None:
						newState = TouchGestureState.Zoom;
						startZoom = true;
						break;

					case TouchGestureState.Pan:
						newState = TouchGestureState.Zoom;
						endPan = true;
						startZoom = true;
						break;

					default:
						break;
				}
			}


			if (count == 0)
			{
				switch (CurrentState)
				{
					case TouchGestureState.PendingPan:
						// Uses the centroid from the previous call, because with no fingers the
						// new one has not been computed yet.
						if (CheckDoubleTap(new TouchPointInfo(_centroidX, _centroidY)))
						{

							newState = TouchGestureState.None;
							stopHold = true;

							if (DoubleTapped != null)
								DoubleTapped(this, GetGestureArgs());
							break;
						}
						stopHold = true;
						newState = TouchGestureState.None;
						break;

					case TouchGestureState.Pan:
						newState = TouchGestureState.None;
						endPan = true;


						break;

					case TouchGestureState.Zoom:
						newState = TouchGestureState.None;
						endZoom = true;
						break;

					case TouchGestureState.Hold:
						newState = TouchGestureState.None;
						endHold = true;
						stopHold = true;
						break;

					default:
						break;
				}
			}

			if (cancelFling)
			{
				// The interrupted fling ends the pan it carried on.
				if (oldState == TouchGestureState.Flinging)
				{
					if (PanEnding != null)
						PanEnding(this, GetGestureArgs());

					if (ManipulationEnding != null)
						ManipulationEnding(this, GetGestureArgs());

				}
				// CancelFling may set CurrentState to None, but newState picked above is committed
				// later and wins.
				CancelFling();
			}

			if (startPending)
			{
				_pendingX = touchPoints[0].X;
				_pendingY = touchPoints[0].Y;
			}

			// Runs on every PendingPan call, including the first, where finger and pending point
			// match. With slop 10, pending point (50,50) and finger at (50,63), 13 > 10, so the
			// gesture becomes Pan.
			if (newState == TouchGestureState.PendingPan && !double.IsNaN(_pendingX) && !double.IsNaN(_pendingY))
			{
				_checkPanDisplacementX = touchPoints[0].X;
				_checkPanDisplacementY = touchPoints[0].Y;
				if (Math.Abs(touchPoints[0].X - _pendingX) > _holdSlopDistance ||
				  Math.Abs(touchPoints[0].Y - _pendingY) > _holdSlopDistance)
				{
					stopHold = true;
					startPan = true;
					newState = TouchGestureState.Pan;
				}
			}

			double centX = 0;
			double centY = 0;

			for (int i = 0; i < count; i++)
			{
				centX += touchPoints[i].X;
				centY += touchPoints[i].Y;
			}
			// With no fingers this is 0/0, which is NaN, so the previous position is used instead.
			// That position is also NaN before any gesture, and the tracker ignores NaN points.
			centX /= count;
			centY /= count;

			if (count == 0)
			{
				centX = _previousPosX;
				centY = _previousPosY;
			}

			_centroidX = centX;
			_centroidY = centY;

			_tracker.TrackPoint(_centroidX, _centroidY, GetCurrentTime());

			// Spread of the first two fingers at zoom start; later frames divide by it.
			if (startZoom)
			{
				double distX = touchPoints[0].X - touchPoints[1].X;
				double distY = touchPoints[0].Y - touchPoints[1].Y;


				_startDistanceX = Math.Abs(distX);
				_startDistanceY = Math.Abs(distY);
				_startDistanceLine = Math.Sqrt((distX * distX) + (distY * distY));

				if (_startDistanceX < 1) _startDistanceX = 1;
				if (_startDistanceY < 1) _startDistanceY = 1;
				if (_startDistanceLine < 1) _startDistanceLine = 1;
			}

			// Zoom always has at least two fingers here, since one finger turns Zoom into Pan and
			// none turns it into None. Scale is the current spread over the starting spread: 100
			// growing to 150 on X gives _scaleX 1.5, and the first frame gives 1.
			if (newState == TouchGestureState.Zoom)
			{
				double distX = touchPoints[0].X - touchPoints[1].X;
				double distY = touchPoints[0].Y - touchPoints[1].Y;


				startScaleX = Math.Abs(distX);
				startScaleY = Math.Abs(distY);
				startIsoScale = Math.Sqrt((distX * distX) + (distY * distY));

				if (startScaleX < 1) startScaleX = 1;
				if (startScaleY < 1) startScaleY = 1;
				if (startIsoScale < 1) startIsoScale = 1;


				_scaleX = startScaleX / _startDistanceX;
				_scaleY = startScaleY / _startDistanceY;
				_isoScale = startIsoScale / _startDistanceLine;
			}
			else
			{
				_startDistanceX = double.NaN;
				_startDistanceY = double.NaN;
				_scaleX = 1;
				_scaleY = 1;
				_scaleDeltaX = 1;
				_scaleDeltaY = 1;
				_isoScaleDelta = 1;
			}

			CurrentState = newState;

			// Raised only when entering Pan or Zoom from another state, so switching between Pan
			// and Zoom does not start a new manipulation.
			if ((CurrentState == TouchGestureState.Pan || CurrentState == TouchGestureState.Zoom) &&
				oldState != TouchGestureState.Pan && oldState != TouchGestureState.Zoom)
			{
				if (ManipulationStarting != null)
					ManipulationStarting(this, GetGestureArgs());
			}



			// Ends run before starts because EndPan reads velocity from the tracker, which
			// StartPan and StartZoom clear.
			if (endZoom)
			{
				EndZoom();
			}
			if (endPan)
			{
				EndPan();
			}
			if (endHold)
			{
				EndHold();
			}

			if (stopHold)
			{

				StopHoldTimer();
			}
			if (startPan)
			{

				StartPan();
			}
			if (startPending)
			{

				StartHoldTimer();
			}
			if (startZoom)
			{

				StartZoom();
			}
			// _previousScaleX ends equal to _scaleX, so the delta is the ratio since the last
			// frame: 1.2 then 1.5 gives 1.25. StartZoom reset the previous values to 1 and to the
			// centroid, so the first frame reports 1 and no translation.
			if (CurrentState == TouchGestureState.Zoom)
			{
				_scaleDeltaX = _scaleX / _previousScaleX;
				_scaleDeltaY = _scaleY / _previousScaleY;
				_isoScaleDelta = _isoScale / _previousIsoScale;

				_transDeltaX = _centroidX - _previousPosX;
				_transDeltaY = _centroidY - _previousPosY;

				_previousScaleX *= _scaleDeltaX;
				_previousScaleY *= _scaleDeltaY;
				_previousIsoScale *= _isoScaleDelta;

				_previousPosX = _centroidX;
				_previousPosY = _centroidY;

				if (ManipulationChanging != null)
					ManipulationChanging(this, GetGestureArgs());
			}
			if (CurrentState == TouchGestureState.Pan)
			{


				_transDeltaX = _centroidX - _previousPosX;
				_transDeltaY = _centroidY - _previousPosY;

				_previousPosX = _centroidX;
				_previousPosY = _centroidY;

				if (ManipulationChanging != null)
					ManipulationChanging(this, GetGestureArgs());
			}

			// Kept current in every state, so a later pan or fling measures from the last known
			// centroid.
			_previousPosX = _centroidX;
			_previousPosY = _centroidY;

			// If EndPan started a fling, the state is Flinging and this is skipped.
			if ((endZoom || endPan) && CurrentState == TouchGestureState.None)
			{
				if (ManipulationEnding != null)
					ManipulationEnding(this, GetGestureArgs());
			}

		}

		/// <summary>
		/// A tap matches when it comes less than 500 after the recorded tap and less than 50 from
		/// it on each axis; otherwise this tap becomes the one to compare against. With a tap
		/// recorded at 1000 at (200,200), a release at 1300 at (210,205) matches.
		/// </summary>
		private bool CheckDoubleTap(TouchPointInfo touchPointInfo)
		{
			long time = GetCurrentTime();
			if (time - _tapTime < 500 &&
			  Math.Abs(touchPointInfo.X - _tapLocationX) < 50 &&
			  Math.Abs(touchPointInfo.Y - _tapLocationY) < 50)
			{
				return true;
			}

			_tapLocationX = touchPointInfo.X;
			_tapLocationY = touchPointInfo.Y;
			_tapTime = time;

			return false;
		}

		/// <summary>
		/// Every call moves the start time, but only one check is scheduled while _holding stays
		/// true.
		/// </summary>
		private void StartHoldTimer()
		{
			_startHoldTime = GetCurrentTime();
			if (!_holding)
			{
				_holding = true;
				_executionContext.ExecuteDelayed(CheckHold, (int)CheckHoldTime);
			}
		}

		/// <summary>
		/// If the start time moved after scheduling, say scheduled at 0 but restarted at 400, the
		/// check at 1000 sees 600 elapsed and waits 400 more.
		/// </summary>
		private void CheckHold()
		{
			// A check left over from an earlier touch finds the hold already started.
			if (!_holding || CurrentState == TouchGestureState.Hold)
				return;

			long time = GetCurrentTime();

			if (time - _startHoldTime >= CheckHoldTime)
			{
				StartHold();
			}
			else
			{
				_executionContext.ExecuteDelayed(CheckHold, (int)(CheckHoldTime - (time - _startHoldTime)));
			}
		}

		/// <summary>
		/// Only clears the flag; a scheduled check still runs and returns at once.
		/// </summary>
		public void StopHoldTimer()
		{
			_holding = false;
		}

		/// <summary>
		/// Clears the tracker so zoom movement does not feed the velocity of a following pan.
		/// </summary>
		private void EndZoom()
		{
			_tracker.Clear();
			if (ZoomEnding != null)
				ZoomEnding(this, GetGestureArgs());
		}

		/// <summary>
		/// Changes the state outside ProcessTouches; while in Hold, one-finger moves keep Hold and
		/// do not pan.
		/// </summary>
		private void StartHold()
		{
			CurrentState = TouchGestureState.Hold;
			if (HoldStarting != null)
				HoldStarting(this, GetGestureArgs());
		}

		private void StartZoom()
		{
			_tracker.Clear();
			CancelFling();
			_previousScaleX = 1;
			_previousScaleY = 1;
			_previousIsoScale = 1;
			_previousPosX = _centroidX;
			_previousPosY = _centroidY;
			if (ZoomStarting != null)
				ZoomStarting(this, GetGestureArgs());
		}

		private void EndHold()
		{
			if (HoldEnding != null)
				HoldEnding(this, GetGestureArgs());
		}

		private void StartPan()
		{
			_tracker.Clear();
			CancelFling();
			_previousPosX = _centroidX;
			_previousPosY = _centroidY;
			if (PanStarting != null)
				PanStarting(this, GetGestureArgs());
		}

		/// <summary>
		/// With no fling velocity, GetGestureArgs reports the tracker's velocity.
		/// </summary>
		private void CancelFling()
		{
			_flingVel = null;
			if (CurrentState == TouchGestureState.Flinging)
				CurrentState = TouchGestureState.None;
		}

		/// <summary>
		/// Runs once per animation frame while Flinging and stops requeuing as soon as the state
		/// changes. Frames less than 16 apart are requeued without moving. Each axis moves toward
		/// zero by decelFactor times the frame seconds without crossing zero: X of 400 over 20 ms
		/// loses 16, becomes 384, and moves the centroid by 7.68.
		/// </summary>
		private void UpdateFling()
		{
			if (CurrentState != TouchGestureState.Flinging)
				return;

			if (_flingVel == null || _flingTime == -1)
			{
				CancelFling();
				return;
			}

			const long minDur = 16;
			long now = GetCurrentTime();
			long dur = now - _flingTime;

			if (dur < minDur)
			{
				QueueFrame(UpdateFling);
				return;
			}
			_flingTime = now;

			double dDur = dur / 1000.0;

			double decelSet = decelFactor * dDur;

			// vr is the stored reading itself, so the slowed velocity carries over to the next
			// frame.
			TouchVelocityReading vr = _flingVel;

			if (vr.X > 0)
			{
				vr.X -= decelSet;
				if (vr.X < 0)
					vr.X = 0;
			}
			if (vr.X < 0)
			{
				vr.X += decelSet;
				if (vr.X > 0)
					vr.X = 0;
			}


			if (vr.Y > 0)
			{
				vr.Y -= decelSet;
				if (vr.Y < 0)
					vr.Y = 0;
			}
			if (vr.Y < 0)
			{
				vr.Y += decelSet;
				if (vr.Y > 0)
					vr.Y = 0;
			}

			// The state is None before the events are raised, so handlers see the fling finished.
			if (vr.X == 0 && vr.Y == 0)
			{
				CurrentState = TouchGestureState.None;

				if (PanEnding != null)
					PanEnding(this, GetGestureArgs());

				if (ManipulationEnding != null)
					ManipulationEnding(this, GetGestureArgs());

				CancelFling();
				return;
			}

			_centroidX += vr.X * dDur;
			_centroidY += vr.Y * dDur;

			_transDeltaX = _centroidX - _previousPosX;
			_transDeltaY = _centroidY - _previousPosY;

			_previousPosX = _centroidX;
			_previousPosY = _centroidY;

			if (ManipulationChanging != null)
				ManipulationChanging(this, GetGestureArgs());

			QueueFrame(UpdateFling);
		}

		/// <summary>
		/// The first frame is queued before FlingStarting. If a handler returns false, CancelFling
		/// sets None and that frame returns without moving.
		/// </summary>
		private bool StartFling(TouchVelocityReading vel)
		{
			if (CurrentState == TouchGestureState.Flinging)
				CancelFling();

			_flingTime = GetCurrentTime();
			_flingVel = vel;

			CurrentState = TouchGestureState.Flinging;
			QueueFrame(UpdateFling);

			if (FlingStarting != null)
			{
				if (!FlingStarting(this, GetGestureArgs()))
				{
					CancelFling();
					return false;
				}
			}
			return true;
		}

		private void QueueFrame(ExecutionContextExecuteCallback action)
		{
			this._executionContext.EnqueueAnimationAction(action);
		}

		/// <summary>
		/// Flings only when all fingers are up and either velocity axis exceeds MinimumMovement per
		/// second. A NaN velocity fails every comparison and takes the plain end path, where
		/// PanEnding fires and ManipulationEnding follows only if the state is None. A fling that
		/// starts defers both events until it stops.
		/// </summary>
		private void EndPan()
		{
			TouchVelocityReading vel = _tracker.GetVelocity(GetCurrentTime());

			if (vel.X > TouchVelocityTracker.MinimumMovement || vel.X < -TouchVelocityTracker.MinimumMovement || vel.Y > TouchVelocityTracker.MinimumMovement || vel.Y < -TouchVelocityTracker.MinimumMovement)
			{
				if (CurrentState == TouchGestureState.None)
				{
					CurrentState = TouchGestureState.Pan;
					if (!StartFling(vel))
					{
						if (CurrentState == TouchGestureState.None)
						{
							if (PanEnding != null)
								PanEnding(this, GetGestureArgs());
							if (ManipulationEnding != null)
								ManipulationEnding(this, GetGestureArgs());
						}
					}
				}
				else
				{
					if (PanEnding != null)
						PanEnding(this, GetGestureArgs());

					if (CurrentState == TouchGestureState.None)
						if (ManipulationEnding != null)
							ManipulationEnding(this, GetGestureArgs());

				}
			}
			else
			{
				if (PanEnding != null)
					PanEnding(this, GetGestureArgs());

				if (CurrentState == TouchGestureState.None)
					if (ManipulationEnding != null)
						ManipulationEnding(this, GetGestureArgs());
			}
		}

		/// <summary>
		/// Velocity comes from the fling while one runs, otherwise from the tracker, which can give
		/// NaN.
		/// </summary>
		private TouchGestureEventArgs GetGestureArgs()
		{
			return new TouchGestureEventArgs()
			{
				CentroidX = _centroidX,
				CentroidY = _centroidY,
				ScaleDeltaX = _scaleDeltaX,
				ScaleDeltaY = _scaleDeltaY,
				IsoScaleDelta = _isoScaleDelta,
				TranslationDeltaX = _transDeltaX,
				TranslationDeltaY = _transDeltaY,
				VelocityX = _flingVel != null ? _flingVel.X : _tracker.GetVelocity(GetCurrentTime()).X,
				VelocityY = _flingVel != null ? _flingVel.Y : _tracker.GetVelocity(GetCurrentTime()).Y,
			};
		}

		private long GetCurrentTime()
		{
			return _executionContext.GetCurrentRelativeTime();
		}

		public event TouchGestureEventHandler HoldStarting;
		public event TouchGestureEventHandler HoldEnding;

		public event TouchGestureEventHandler PanStarting;
		public event TouchGestureEventHandler ManipulationStarting;
		public event TouchGestureEventHandler ManipulationChanging;
		public event TouchGestureEventHandler ManipulationEnding;
		public event TouchGestureEventHandler PanEnding;

		public event TouchGestureEventHandler ZoomStarting;
		public event TouchGestureEventHandler ZoomEnding;

		public event CancelableTouchGestureEventHandler FlingStarting;

		public event TouchGestureEventHandler DoubleTapped;
	}

	internal class TouchGestureEventArgs
	{
		public double ScaleDeltaX { get; set; }
		public double ScaleDeltaY { get; set; }

		public double IsoScaleDelta { get; set; }

		public double TranslationDeltaX { get; set; }
		public double TranslationDeltaY { get; set; }

		public double CentroidX
		{
			get;
			set;
		}

		public double CentroidY
		{
			get;
			set;
		}

		public double VelocityX { get; set; }
		public double VelocityY { get; set; }
	}

	internal class TouchHistoryItem
	{
		public double X { get; set; }
		public double Y { get; set; }
		public long Time { get; set; }
	}

	/// <summary>
	/// Velocity in position units per second; NaN when unknown.
	/// </summary>
	internal class TouchVelocityReading
	{
		public double X { get; set; }
		public double Y { get; set; }
	}

	/// <summary>
	/// Keeps the last five centroids in a ring buffer, so the sixth point overwrites the first.
	/// </summary>
	internal class TouchVelocityTracker
	{
		private TouchHistoryItem[] _history = new TouchHistoryItem[TouchHistoryLength];
		private const int TouchHistoryLength = 5;
		private int _touchHistoryPosition = 0;

		internal const double MinimumMovement = 5;

		public void TrackPoint(double x, double y, long time)
		{
			if (double.IsNaN(x) || double.IsNaN(y))
				return;

			TouchHistoryItem item = new TouchHistoryItem();
			item.X = x;
			item.Y = y;
			item.Time = time;

			_history[_touchHistoryPosition] = item;

			_touchHistoryPosition++;
			if (_touchHistoryPosition > TouchHistoryLength - 1)
				_touchHistoryPosition = 0;
		}

		public void Clear()
		{
			_touchHistoryPosition = 0;
			for (int i = 0; i < TouchHistoryLength; i++)
				_history[i] = null;
		}

		/// <summary>
		/// Uses only samples at most 300 before time, takes the earliest and the latest, and
		/// divides their distance by their gap in seconds: (0,0) at 1000 and (30,10) at 1100 give
		/// (300,100). Fewer than two distinct times give NaN.
		/// </summary>
		public TouchVelocityReading GetVelocity(long time)
		{
			long cutoffTime = time;
			double x = double.NaN, x1 = double.NaN, y = double.NaN, y1 = double.NaN;
			long t = 0, t1 = 0;

			bool firstValid = true;

			for (int i = 0; i < TouchHistoryLength; i++)
			{
				if (_history[i] == null)
					continue;

				if (cutoffTime - _history[i].Time > 300)
					continue;

				if (firstValid)
				{
					firstValid = false;
					x = x1 = _history[i].X;
					y = y1 = _history[i].Y;
					t = t1 = _history[i].Time;
				}
				else
				{
					if (_history[i].Time < t)
					{
						t = _history[i].Time;
						x = _history[i].X;
						y = _history[i].Y;
					}


					if (_history[i].Time > t1)
					{
						t1 = _history[i].Time;
						x1 = _history[i].X;
						y1 = _history[i].Y;
					}
				}
			}

			if (t == t1 || double.IsNaN(x) || double.IsNaN(x1) || double.IsNaN(y) || double.IsNaN(y1))
			{
				return new TouchVelocityReading() { X = double.NaN, Y = double.NaN };
			}
			else
			{
				return new TouchVelocityReading()
				{
					X = (x1 - x) / ((t1 - t) / 1000.0),
					Y = (y1 - y) / ((t1 - t) / 1000.0)
				};
			}
		}
	}
}
