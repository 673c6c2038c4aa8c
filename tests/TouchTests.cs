/*
 * Drives TouchGestureRecognizer through scripted finger positions on a hand-run execution context,
 * where the test sets the clock and decides when delayed callbacks run. Each test records the
 * gesture events raised and checks their order. The cases are a pan ending in a fling, a new
 * gesture during a fling, holding still before lifting, hold timing, a hold right after a tap, one
 * manipulation start per gesture and a double tap.
 */
using System.Collections.Generic;
using Infragistics;
using Infragistics.Controls;
using Xunit;

namespace DataVisualization.Tests
{
	public class TouchTests
	{
		/// <summary>
		/// Immediate work runs inline, while animation frames and delayed callbacks are only
		/// stored, so nothing timed happens unless the test invokes it; Now is the clock in
		/// milliseconds.
		/// </summary>
		private class ManualContext : IExecutionContext
		{
			public long Now = 10000;
			public List<ExecutionContextExecuteCallback> Delayed = new List<ExecutionContextExecuteCallback>();
			public List<ExecutionContextExecuteCallback> Frames = new List<ExecutionContextExecuteCallback>();
			public void Execute(ExecutionContextExecuteCallback callback) { callback(); }
			public void EnqueueAction(ExecutionContextExecuteCallback callback) { callback(); }
			public void EnqueueAnimationAction(ExecutionContextExecuteCallback callback) { Frames.Add(callback); }
			public void ExecuteDelayed(ExecutionContextExecuteCallback callback, int delayMilliseconds) { Delayed.Add(callback); }
			public long GetCurrentRelativeTime() { return Now; }
		}

		private static List<TouchPointInfo> At(params double[] xy)
		{
			var points = new List<TouchPointInfo>();
			for (int i = 0; i < xy.Length; i += 2)
				points.Add(new TouchPointInfo(xy[i], xy[i + 1]));
			return points;
		}

		private static List<string> Record(TouchGestureRecognizer r)
		{
			var seen = new List<string>();
			r.PanStarting += (s, e) => seen.Add("pan");
			r.PanEnding += (s, e) => seen.Add("panEnd");
			r.ZoomStarting += (s, e) => seen.Add("zoom");
			r.ZoomEnding += (s, e) => seen.Add("zoomEnd");
			r.HoldStarting += (s, e) => seen.Add("hold");
			r.HoldEnding += (s, e) => seen.Add("holdEnd");
			r.DoubleTapped += (s, e) => seen.Add("doubleTap");
			// The fling entry records VelocityX so that the measured speed can be checked.
			r.FlingStarting += (s, e) => { seen.Add("fling " + e.VelocityX); return true; };
			return seen;
		}

		private static void Fling(ManualContext context, TouchGestureRecognizer r)
		{
			// A steady 100 units every 100 ms, a velocity of 1000 per second, then a lift.
			context.Now = 10000; r.ProcessTouches(At(0, 0));
			context.Now = 10100; r.ProcessTouches(At(100, 0));
			context.Now = 10200; r.ProcessTouches(At(200, 0));
			context.Now = 10300; r.ProcessTouches(At(300, 0));
			r.ProcessTouches(At());
		}

		[Fact]
		public void PanFlingsAndTheNextGestureHasItsOwnVelocity()
		{
			var context = new ManualContext();
			var r = new TouchGestureRecognizer(context);
			var seen = Record(r);
			Fling(context, r);
			Assert.Equal(new[] { "pan", "fling 1000" }, seen);
			// The fling's animation frames sit in Frames unrun, so the state stays Flinging.
			Assert.Equal(TouchGestureState.Flinging, r.CurrentState);

			// A finger landing during the fling and moving raises no new pan; the second finger at
			// 10500 ends the old pan and starts a zoom.
			context.Now = 10400; r.ProcessTouches(At(10, 10));
			context.Now = 10450; r.ProcessTouches(At(20, 10));
			double velocity = double.NaN;
			// velocity starts as NaN and changes only if ZoomStarting fires; the zoom must not
			// carry over the fling's 1000.
			r.ZoomStarting += (s, e) => velocity = e.VelocityX;
			context.Now = 10500; r.ProcessTouches(At(20, 10, 60, 10));
			Assert.NotEqual(1000, velocity);
			Assert.Equal(new[] { "pan", "fling 1000", "panEnd", "zoom" }, seen);

			// Two fingers that land on a fling end its pan too.
			var pinch = new TouchGestureRecognizer(context);
			var pinched = Record(pinch);
			Fling(context, pinch);
			pinch.ProcessTouches(At(0, 0, 50, 0));
			Assert.Equal(new[] { "pan", "fling 1000", "panEnd", "zoom" }, pinched);
		}

		[Fact]
		public void LiftingAfterHoldingStillStartsNoFling()
		{
			var context = new ManualContext();
			var r = new TouchGestureRecognizer(context);
			var seen = Record(r);
			r.ProcessTouches(At(0, 0));
			context.Now = 10100; r.ProcessTouches(At(100, 0));
			context.Now = 10200; r.ProcessTouches(At(200, 0));
			context.Now = 10300; r.ProcessTouches(At(300, 0));
			// Two seconds still at the same point before lifting leaves no velocity to fling with.
			context.Now = 12300; r.ProcessTouches(At(300, 0));
			r.ProcessTouches(At());

			Assert.Equal(new[] { "pan", "panEnd" }, seen);
		}

		[Fact]
		public void HoldStartsAfterASecondAndEndsOnLift()
		{
			var context = new ManualContext();
			var r = new TouchGestureRecognizer(context);
			var seen = Record(r);
			r.ProcessTouches(At(5, 5));
			context.Now = 11000;
			// The first touch queued the hold timer; running it a second later raises hold, and
			// lifting ends it.
			context.Delayed[0]();
			r.ProcessTouches(At());
			context.Now = 12000;
			r.ProcessTouches(At(5, 5));
			context.Now = 13500;
			// Each touch down queues its own timer, so the second hold comes from Delayed[1].
			context.Delayed[1]();
			r.ProcessTouches(At());

			Assert.Equal(new[] { "hold", "holdEnd", "hold", "holdEnd" }, seen);
		}

		[Fact]
		public void AHoldRightAfterATapStartsOnce()
		{
			var context = new ManualContext();
			var r = new TouchGestureRecognizer(context);
			var seen = Record(r);
			r.ProcessTouches(At(5, 5));
			context.Now = 10100; r.ProcessTouches(At());
			context.Now = 10200; r.ProcessTouches(At(5, 5));
			// Running every queued timer in turn raises hold only once.
			context.Now = 11000; context.Delayed[0]();
			context.Now = 11300; context.Delayed[1]();
			context.Delayed[2]();

			Assert.Equal(new[] { "hold" }, seen);
		}

		[Fact]
		public void ManipulationStartsOnceForAPanAndForAPinch()
		{
			var context = new ManualContext();
			var pan = new TouchGestureRecognizer(context);
			var pinch = new TouchGestureRecognizer(context);
			int starts = 0;
			pan.ManipulationStarting += (s, e) => starts++;
			// Pan adds 1 and pinch adds 10, so a total of 11 means one start each across the four
			// frames.
			pinch.ManipulationStarting += (s, e) => starts += 10;
			for (int i = 0; i < 4; i++)
			{
				pan.ProcessTouches(At(i * 100, 0));
				pinch.ProcessTouches(At(0, 0, 10 + i * 10, 0));
			}

			Assert.Equal(11, starts);
		}

		[Fact]
		public void TwoQuickTapsAreADoubleTap()
		{
			var context = new ManualContext();
			var r = new TouchGestureRecognizer(context);
			var seen = Record(r);
			r.ProcessTouches(At(5, 5));
			r.ProcessTouches(At());
			// The second tap lands 200 ms later and 3 units away, which still pairs with the
			// first.
			context.Now = 10200;
			r.ProcessTouches(At(8, 5));
			r.ProcessTouches(At());

			Assert.Equal(new[] { "doubleTap" }, seen);
		}
	}
}
