/*
 * Tests the surface chart's grid samplers and its triangulation. The samplers lay a lattice over
 * the X, Y and Z member values and fill each node from nearby data by the chosen interpolation and
 * distance measure; the expected node values are worked out by hand. TriangulationSource.Create is
 * checked against the empty-circumcircle property and the triangle count implied by the convex
 * hull. SaveItf and LoadItf are checked to round-trip points, values and triangle indices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics;
using Infragistics.Controls.Charts;
using Xunit;

namespace DataVisualization.Tests
{
	public class SurfaceTests
	{
		public class Sample
		{
			public double X { get; set; }
			public double Y { get; set; }
			public double Z { get; set; }
		}

		private static ObservableCollection<Sample> Lattice()
		{
			var items = new ObservableCollection<Sample>();
			// Row-major 4 by 4 grid, 10 apart, so Z = x + 4y runs 0..15 in the order the sampler
			// is expected to emit the nodes.
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++)
					items.Add(new Sample { X = x * 10, Y = y * 10, Z = x + 4 * y });
			return items;
		}

		[Fact]
		public void SamplerLaysALatticeOverTheDataAndFollowsItsChanges()
		{
			var sampler = new SurfaceGridDataSampler { SamplingThreshold = 17, XMemberPath = "X", YMemberPath = "Y", ZMemberPath = "Z" };
			int resets = 0;
			sampler.CollectionChanged += (s, e) => resets++;
			var items = Lattice();
			sampler.ItemsSource = items;

			var points = sampler.ToList();
			Assert.Equal(16, points.Count);
			Assert.Equal(Enumerable.Range(0, 16).Select(i => (double)i), points.Select(p => p.Z));
			Assert.Equal(30, points.Last().X);

			resets = 0;
			items.Add(new Sample { X = 60, Y = 30, Z = 100 });
			Assert.True(resets > 0);
			// The new sample widens the X range to 0..60; the second node now sits at X = 20 and
			// the last node takes the new sample's Z of 100.
			Assert.Equal(20, sampler.ToList()[1].X);
			Assert.Equal(100, sampler.Last().Z);
		}

		private static double Node(SurfaceGridDataInterpolation interpolation, SurfaceGridDistanceMeasure measure)
		{
			// a 3 by 3 lattice over 0..2; the node at (1, 1) has three data points near it
			var items = new[]
			{
				new Sample { X = 0, Y = 0, Z = 0 }, new Sample { X = 2, Y = 2, Z = 0 },
				new Sample { X = 1, Y = 1.5, Z = 4 }, new Sample { X = 1.25, Y = 1.25, Z = 8 }, new Sample { X = 0.4, Y = 0.6, Z = 2 },
			};
			// The corner samples at (0, 0) and (2, 2) set the data extent, so the three nodes on
			// each axis fall at 0, 1 and 2.
			var sampler = new RectangularSurfaceGridDataSampler
			{
				MaximumPointsX = 3, MaximumPointsY = 3, XMemberPath = "X", YMemberPath = "Y", ZMemberPath = "Z",
				DataInterpolation = interpolation, DistanceMeasure = measure, ItemsSource = items,
			};
			return sampler.Single(p => p.X == 1 && p.Y == 1).Z;
		}

		[Fact]
		public void EachInterpolationAndDistanceGivesItsValue()
		{
			// city block distances 0.5, 0.5 and 1.0 (too far); Pythagorean 0.5, 0.354 and 0.721
			Assert.Equal((0.5 * 4 + 0.5 * 8) / 1.0, Node(SurfaceGridDataInterpolation.AverageLocalNeighbors, SurfaceGridDistanceMeasure.CityBlock), 6);
			double d = Math.Sqrt(0.125), e = Math.Sqrt(0.52);
			Assert.Equal((0.5 * 4 + (1 - d) * 8 + (1 - e) * 2) / (0.5 + (1 - d) + (1 - e)), Node(SurfaceGridDataInterpolation.AverageLocalNeighbors, SurfaceGridDistanceMeasure.Pythagorean), 6);
			// Two points tie at a city block distance of 0.5, and the larger Z, 8, is taken.
			Assert.Equal(8, Node(SurfaceGridDataInterpolation.MaxClosestNeighbors, SurfaceGridDistanceMeasure.CityBlock));
			// Inverse distance weighting by 1 / d squared over the two points in range: (16 + 32)
			// / 8 = 6.
			Assert.Equal((4 / 0.25 + 8 / 0.25) / (2 / 0.25), Node(SurfaceGridDataInterpolation.InverseDistanceWeight, SurfaceGridDistanceMeasure.CityBlock), 6);
			// With Pythagorean distances all three points count, with squared distances of 0.25,
			// 0.125 and 0.52.
			Assert.Equal((4 / 0.25 + 8 / 0.125 + 2 / 0.52) / (1 / 0.25 + 1 / 0.125 + 1 / 0.52), Node(SurfaceGridDataInterpolation.InverseDistanceWeight, SurfaceGridDistanceMeasure.Pythagorean), 6);
		}

		private static readonly Point[] Square = { new Point(0, 0), new Point(2, 0), new Point(0, 2), new Point(2, 2), new Point(1, 1) };

		[Fact]
		public void CreateGivesTheDelaunayTriangles()
		{
			var source = TriangulationSource.Create(Square.Length, i => Square[i], i => i * 1.5f);

			Assert.Equal(4, source.Triangles.Count);
			// Square corners plus the centre: each of the four triangles uses the centre point,
			// index 4.
			Assert.All(source.Triangles, t => Assert.Contains(4, new[] { t.V1, t.V2, t.V3 }));
			// Four zigzag points, all on the hull, give 2 x 4 - 2 - 4 = 2 triangles.
			var thin = TriangulationSource.Create(4, i => new Point(i * 10, i % 2 == 0 ? 0 : 1), i => 0);
			Assert.Equal(2, thin.Triangles.Count);
			// Fewer than three points leave Triangles null.
			Assert.Null(TriangulationSource.Create(2, i => Square[i], i => 0).Triangles);
		}

		[Fact]
		public void CreateKeepsTheTrianglesAlongTheHull()
		{
			// The seed is fixed, so the twelve 100-point sets are the same on every run.
			var random = new Random(1);
			for (int set = 0; set < 12; set++)
				AssertDelaunay(Enumerable.Range(0, 100).Select(i => new Point(random.NextDouble() * 100, random.NextDouble() * 100)).ToArray());
			// Nearly collinear points make long thin triangles along the hull.
			AssertDelaunay(new[] { new Point(0, 0), new Point(250, 0.01), new Point(500, 0.004), new Point(750, 0.009), new Point(1000, 0.002) });
		}

		// Every triangle's circumcircle is empty and the count is 2n - 2 - h, h points on the hull.
		private static void AssertDelaunay(Point[] points)
		{
			var triangles = TriangulationSource.Create(points.Length, i => points[i], i => 0).Triangles;
			foreach (var t in triangles)
				Assert.DoesNotContain(points, p =>
				{
					// Incircle determinant with coordinates taken relative to p; multiplying by
					// the triangle's orientation makes the sign independent of vertex order, so a
					// positive product means p lies strictly inside the circumcircle.
					Vector a = points[t.V1] - p, b = points[t.V2] - p, c = points[t.V3] - p;
					double det = a.LengthSquared * Vector.CrossProduct(b, c) - b.LengthSquared * Vector.CrossProduct(a, c) + c.LengthSquared * Vector.CrossProduct(a, b);
					return det * Vector.CrossProduct(b - a, c - a) > 0;
				});
			var sorted = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
			int hull = 0;
			// Monotone chain: the sorted pass builds the lower hull and the reversed pass the
			// upper; each chain's last point is the other chain's first, so Count - 1 per chain
			// counts every hull vertex once.
			foreach (var part in new[] { sorted, Enumerable.Reverse(sorted).ToList() })
			{
				var chain = new List<Point>();
				foreach (var p in part)
				{
					// A turn that is not to the left pops the last point, so collinear points are
					// left out of the hull count.
					while (chain.Count > 1 && Vector.CrossProduct(chain[chain.Count - 1] - chain[chain.Count - 2], p - chain[chain.Count - 2]) <= 0)
						chain.RemoveAt(chain.Count - 1);
					chain.Add(p);
				}
				hull += chain.Count - 1;
			}
			Assert.Equal(2 * points.Length - 2 - hull, triangles.Count);
		}

		[Fact]
		public void ItfRoundTripsPointsValuesAndTriangles()
		{
			var source = TriangulationSource.Create(Square.Length, i => Square[i], i => i * 1.5f);
			var stream = new MemoryStream();
			source.SaveItf(stream);
			// A fresh stream over the bytes starts reading at position 0, while the written
			// stream's position sits at its end.
			var loaded = TriangulationSource.LoadItf(new MemoryStream(stream.ToArray()));

			Assert.Equal(source.Points.Select(p => p.Point), loaded.Points.Select(p => p.Point));
			Assert.Equal(source.Points.Select(p => p.Value), loaded.Points.Select(p => p.Value));
			Assert.Equal(source.Triangles.Select(t => new[] { t.V1, t.V2, t.V3 }), loaded.Triangles.Select(t => new[] { t.V1, t.V2, t.V3 }));
		}
	}
}
