/*
 * xUnit tests for the visual-data and charting helpers. They cover serializing shapes and labels
 * to text under a German culture, scaling path points by a viewport, round-tripping geometry
 * values, and driving the animation manager with a fake tick provider. They also check resource
 * string lookup, placeholder formatting through a property callback, and applying a
 * dependency-property setter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using Infragistics;
using Infragistics.Controls.Maps;
using Xunit;

namespace DataVisualization.Tests
{
	public class VisualDataTests
	{
		/// <summary>
		/// Builds a single line from (10,20) to (30,60), tagged "series", with a stroke and a solid
		/// fill, so the serialization and scaling tests share known coordinates.
		/// </summary>
		private static PathVisualData Path()
		{
			var figure = new PathFigureData { StartPoint = new PointData(10, 20) };
			figure.Segments.Add(new LineSegmentData { Point = new PointData(30, 60) });
			var geometry = new PathGeometryData();
			geometry.Figures.Add(figure);
			var path = new PathVisualData();
			path.Data.Add(geometry);
			path.Tags.Add("series");
			path.Appearance.Stroke = new ColorData { A = 255, R = 1, G = 2, B = 3 };
			path.Appearance.FillExtended = new SolidBrushAppearanceData { ColorValue = new ColorData { A = 255 } };
			return path;
		}

		[Fact]
		public void ShapesSerializeWithAppearanceTagsAndGeometry()
		{
			var list = new PrimitiveVisualDataList { Path(), new RectangleVisualData { Width = 5.5, Height = 6 } };
			var culture = Thread.CurrentThread.CurrentCulture;
			// German culture uses a comma as its decimal separator, so the later checks for "5.5"
			// and "0.25" show that serialization ignores the current culture; the finally block
			// restores the previous culture even if serialization throws.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			string text, arc;
			try
			{
				text = list.Serialize();
				arc = new ArcSegmentData { Point = new PointData(1.5, 2), SizeX = 0.25 }.Serialize();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}

			Assert.StartsWith("{ items: [", text);
			// Carriage returns are stripped so the check holds whichever line ending the
			// serializer writes.
			Assert.Contains("tags: [\n\"series\"],", text.Replace("\r", ""));
			Assert.Contains("{ a: 255, r: 1, g: 2, b: 3}", text);
			Assert.Contains("type: \"Path\"", text);
			Assert.Contains("width: 5.5, height: 6", text);
			Assert.Contains("point: { x: 1.5, y: 2 }", arc);
			Assert.Contains("sizeX: 0.25,", arc);
			Assert.Single(list.ContainingTag("series"));
		}

		[Fact]
		public void ScalingByViewportTurnsPointsIntoFractions()
		{
			var path = Path();
			// Each point becomes its offset from the viewport's corner divided by the viewport's
			// size: (10,20) maps to (0,0), and (30,60) maps to ((30-10)/40, (60-20)/80) = (0.5,
			// 0.5).
			path.ScaleByViewport(new RectData(10, 20, 40, 80));
			var points = path.GetPoints(new GetPointsSettings()).Single();

			Assert.Equal(new[] { 0.0, 0.5 }, points.Select(p => p.X));
			Assert.Equal(new[] { 0.0, 0.5 }, points.Select(p => p.Y));
		}

		[Fact]
		public void GeometryValuesConvertToDataAndBack()
		{
			Assert.Equal(new Rect(1, 2, 3, 4), RectData.FromRect(new Rect(1, 2, 3, 4)).ToRect());
			Assert.Equal(new Point(5, 6), PointData.FromPoint(new Point(5, 6)).ToPoint());
			Assert.Equal(new Size(7, 8), SizeData.FromSize(new Size(7, 8)).ToSize());
		}

		[Fact]
		public void LabelsSerializeAsAList()
		{
			var labels = new LabelAppearanceDataList { new LabelAppearanceData { Text = "North \"A\"\n1", FontSize = 12 } };
			string text = labels.Serialize();

			// Quotes and the newline in the label text must come out escaped inside the quoted
			// string.
			Assert.Contains("text: \"North \\\"A\\\"\\n1\", ", text);
			Assert.Contains("12", text);
		}

		/// <summary>
		/// Fake ticker that stores the frame callback so the test can fire ticks by hand. It checks
		/// that id 7 from setup is passed back and records whether ticking was torn down.
		/// </summary>
		private class Ticks : ITickProvider
		{
			public Action Callback;
			public int Frames;
			public bool TornDown;
			public int SetupTicking(Action callback) { Callback = callback; TornDown = false; return 7; }
			public void RequestFrame(int id) { Assert.Equal(7, id); Frames++; }
			public void TeardownTicking(int id) { TornDown = true; }
		}

		[Fact]
		public void AnimationsTickToTheEndAndCancelByBehaviour()
		{
			var ticks = new Ticks();
			var manager = new AnimationManager(ticks);
			var seen = new List<double>();
			manager.AddAnimation("a", null, 1, (f, s) => seen.Add(f), f => f * 2);
			// Sleeping past the 1 ms duration makes the next tick final, so the easing f => f * 2
			// is reported at progress 1 as 2.0.
			Thread.Sleep(20);
			ticks.Callback();
			Assert.Equal(new[] { 2.0 }, seen);
			Assert.True(ticks.TornDown);

			manager.AddAnimation("b", null, 100000, (f, s) => seen.Add(f), f => f + 10);
			manager.CancelAnimation("b", CancelBehavior.ToBeginning);
			manager.AddAnimation("b", null, 100000, (f, s) => seen.Add(f), f => f + 10);
			manager.CancelAnimation("b", CancelBehavior.KeepCurrent);
			manager.AddAnimation("b", null, 100000, (f, s) => seen.Add(f), f => f + 10);
			manager.CancelAnimation("b", CancelBehavior.ToEnd);
			// Across the three cancel behaviours only 10 and 11 are reported, with ToEnd last at
			// progress 1 (1 + 10).
			Assert.Equal(new[] { 2.0, 10, 11 }, seen);

			manager.AddAnimation("c", null, 100000, (f, s) => seen.Add(f), f => f);
			// Clear drops the pending animation without reporting a value and tears ticking down.
			manager.Clear();
			Assert.True(ticks.TornDown);
			Assert.Equal(3, seen.Count);

			// A callback that chains a new animation under its own key as it completes.
			manager.AddAnimation("d", null, 1, (f, s) => manager.AddAnimation("d", null, 1, (g, t) => seen.Add(g), g => g), f => f);
			Thread.Sleep(20);
			ticks.Callback();
			Thread.Sleep(20);
			// The first tick completes "d", whose callback queues a new "d"; this second tick
			// completes that one and reports 1.
			ticks.Callback();
			Assert.Equal(new[] { 2.0, 10, 11, 1 }, seen);
			Assert.True(ticks.TornDown);
		}

		[Fact]
		public void SRProviderReadsTextsFromTheResources()
		{
			var sr = new SRProvider();
			Assert.Equal("Open", sr.FinancialSeries_Open);
			Assert.False(string.IsNullOrEmpty(sr.RangeModificationsNotSupported));
		}

		private class Item
		{
			public string Name { get; set; }
			public double Price { get; set; }
		}

		[Fact]
		public void FormatFillsPlaceholdersThatNamePropertiesThroughTheCallback()
		{
			var item = new Item { Name = "Tea", Price = 2.5 };
			string text = "{Name} costs {Price:0.00} {Other}".Format(item, (o, name) => o.GetType().GetProperty(name).GetValue(o, null));

			// The decimal separator follows the current culture, and a placeholder the callback is
			// not asked about, {Other}, stays in the text unchanged.
			Assert.Equal("Tea costs 2" + Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator + "50 {Other}", text);
			// A null format string returns null without invoking the callback, which would
			// otherwise throw.
			Assert.Null(((string)null).Format(item, (o, name) => throw new InvalidOperationException()));
		}

		[Fact]
		public void SetterSetsItsValueOnTheTarget()
		{
			// Mono's Freezable cannot freeze, so the setter is applied outside a SafeSetterCollection.
			var setter = new SafeSetter { Property = ArcGISOnlineTileSource.LevelOfDetailProperty, Value = 4 };
			var target = new ArcGISOnlineTileSource();
			setter.Apply(target);

			Assert.Equal(4, target.LevelOfDetail);
		}
	}
}
