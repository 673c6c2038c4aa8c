/*
 * Tests for the geometry helpers: polyline flattening, whole and in chunks, spiral sampling,
 * interpolation between two point or value states, label placement, the squared distance between
 * rectangles, and matrix inverses on rectangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Infragistics;
using Infragistics.Controls;
using Xunit;

namespace DataVisualization.Tests
{
	public class GeometryTests
	{
		/// <summary>
		/// The NaN at both ends must be skipped. Index 4 holds a spike to 5 between two flat runs
		/// at 0.
		/// </summary>
		private static readonly double[] Xs = { double.NaN, 0, 1, 2, 3, 4, 5, 6, double.NaN };
		private static readonly double[] Ys = { double.NaN, 0, 0, 0, 5, 0, 0, 0, double.NaN };

		[Fact]
		public void FlattenKeepsCornersAndSkipsNaNEnds()
		{
			// With a tolerance of 0.5, each flat run collapses to its ends. This keeps 1 and 7,
			// the first and last finite points, plus 3, 4 and 5 around the spike.
			var result = Flattener.Flatten(Xs.Length, i => Xs[i], i => Ys[i], 0.5);
			Assert.Equal(new[] { 1, 3, 4, 5, 7 }, result);

			// The array overload is given the full index range 0..8 and must pick the same
			// indices.
			var fast = FastFlattener.FastFlatten(new List<int>(), Xs, Ys, 0, Xs.Length - 1, 0.5);
			Assert.Equal(result, fast);
		}

		[Fact]
		public void ChunkedFastFlattenMatchesFastFlatten()
		{
			// There are 40 buckets of x and sin x, so the curve has many corners to keep or drop.
			var buckets = Enumerable.Range(0, 40).Select(i => new double[] { i, Math.Sin(i) }).ToList();
			var whole = FastFlattener.FastFlatten(buckets.Count, buckets, true, false, 0.1);
			int old = FlattenerSettings.Instance.ChunkingAmount;
			// ChunkingAmount is a shared setting, so the finally block restores it for other
			// tests.
			FlattenerSettings.Instance.ChunkingAmount = 7;
			try
			{
				var chunked = FastFlattener.ChunkedFastFlatten(buckets.Count, buckets, true, false, 0.1);
				Assert.Equal(0, chunked.First());
				Assert.Equal(39, chunked.Last());
				// Flattening chunk by chunk keeps both ends and keeps only indices that whole
				// flattening also keeps.
				Assert.Subset(new HashSet<int>(chunked), new HashSet<int>(whole));
				FlattenerSettings.Instance.ChunkingAmount = 0;
				// Running on a task with a 5 second wait turns a hang with ChunkingAmount 0 into a
				// failure rather than a stuck test run.
				var task = Task.Run(() => FastFlattener.ChunkedFastFlatten(buckets.Count, buckets, true, false, 0.1));
				Assert.True(task.Wait(5000));
				Assert.Equal(whole, task.Result);
			}
			finally
			{
				FlattenerSettings.Instance.ChunkingAmount = old;
			}
		}

		[Fact]
		public void SpiralSamplesMoreFinelyForASmallerError()
		{
			// Both calls differ only in the last argument, the allowed error. Both results run
			// from 0 to 1, and the smaller error yields more samples.
			var coarse = SpiralFlattener.Spiral(0, 10, Math.PI * 2, 20, 1);
			var fine = SpiralFlattener.Spiral(0, 10, Math.PI * 2, 20, 0.01);

			Assert.Equal(0, coarse.Min());
			Assert.Equal(1, coarse.Max());
			Assert.True(fine.Count > coarse.Count);
		}

		[Fact]
		public void InterpolatesPointsAndValuesBetweenTwoStates()
		{
			// A quarter of the way from (0,0) to (4,8) is (1,2), and from (4,4) to (8,0) it is
			// (5,3).
			var points = InterpolationUtil.InterpolatePoints(null, 0.25, new List<Point> { new Point(0, 0), new Point(4, 4) }, new List<Point> { new Point(4, 8), new Point(8, 0) });
			Assert.Equal(new[] { new Point(1, 2), new Point(5, 3) }, points);

			// The target has two values and the source has one. The result follows the target's
			// length, and the missing source value is made by the factory as 0.0. With a fraction
			// of 0.5, the first value is 0.5*0 + 0.5*10 = 5.
			var values = InterpolationUtil.InterpolateValues(null, 0.5, new List<double> { 0 }, new List<double> { 10, 20 }, () => 0.0, (p, q, a, b) => a * q + b * p);
			Assert.Equal(2, values.Count);
			Assert.Equal(5, values[0]);
		}

		private class Label : ISmartPlaceable
		{
			public Point At;
			public SmartPosition[] GetSmartPositions() { return new[] { SmartPosition.CenterTop, SmartPosition.CenterBottom }; }
			/// <summary>
			/// The top box lies above At, and the bottom box starts at At.
			/// </summary>
			public Rect GetSmartBounds(SmartPosition position) { return new Rect(At.X, position == SmartPosition.CenterTop ? At.Y - 10 : At.Y, 10, 10); }
			public SmartPosition SmartPosition { get; set; }
			public double Opacity { get; set; }
		}

		[Fact]
		public void SmartPlacerMovesALabelAwayFromAPlacedOne()
		{
			var placer = new SmartPlacer();
			var first = new Label { At = new Point(0, 10) };
			var second = new Label { At = new Point(0, 10) };
			placer.Place(first);
			placer.Place(second);

			// The first label takes the first position it offers. The second label sits at the
			// same point, so it moves to the bottom and stays fully opaque.
			Assert.Equal(SmartPosition.CenterTop, first.SmartPosition);
			Assert.Equal(SmartPosition.CenterBottom, second.SmartPosition);
			Assert.Equal(1, second.Opacity);
		}

		[Fact]
		public void RectDistanceIsZeroForOverlapAndSquaredGapOtherwise()
		{
			var rc1 = new Rect(0, 0, 4, 3);
			Assert.Equal(0, rc1.GetDistanceSquared(new Rect(3, 1, 4, 2)));
			Assert.Equal(0, new Rect(0, 4, 10, 2).GetDistanceSquared(new Rect(4, 0, 2, 10)));
			// rc1 spans x 0..4 and y 0..3, and the other spans x 7..11 and y 7..9. The gaps are 3
			// and 4, so 9 + 16 = 25.
			Assert.Equal(25, rc1.GetDistanceSquared(new Rect(7, 7, 4, 2)));
		}

		[Fact]
		public void MatrixInverseUndoesTheTransformOfARect()
		{
			// The matrix scales x by 2 and y by 4, then offsets by (10,20). So (1,1) goes to
			// (12,24), and size 2×2 becomes 4×8.
			var m = new Matrix(2, 0, 0, 4, 10, 20);
			Rect r = m.Transform(new Rect(1, 1, 2, 2));
			Assert.Equal(new Rect(12, 24, 4, 8), r);
			Assert.Equal(new Rect(1, 1, 2, 2), m.GetInverse().Transform(r));
		}
	}
}
