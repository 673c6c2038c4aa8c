/*
 * Delaunay triangulation by the Bowyer-Watson method with a sweep along X. The points are taken in
 * order of X inside a super-triangle that holds them all. Its corners are taken to lie at infinity,
 * so no circumcircle of the points reaches them. Each point removes the open triangles whose
 * circumcircle contains it, and joins it to the edges of the hole they leave. A triangle whose
 * circumcircle lies wholly left of the point can no longer change and moves to the completed
 * list. At the end the triangles that touch the super-triangle are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Controls.Charts
{
	internal class Triangulator
	{
		private readonly TriangulatorContext _context;

		public Triangulator(int count, double[] x, double[] y)
		{
			_context = new TriangulatorContext { Count = count, XColumn = x, YColumn = y };
		}

		/// <summary>
		/// Triangulates the points; fewer than three points give no result.
		/// </summary>
		public void Triangulate()
		{
			TriangulatorContext c = _context;
			c.Result = null;
			if (c.Count < 3)
				return;

			c.Indices = Enumerable.Range(0, c.Count).OrderBy(i => c.XColumn[i]).ThenBy(i => c.YColumn[i]).ToList();
			double minX = c.XColumn.Take(c.Count).Min(), maxX = c.XColumn.Take(c.Count).Max();
			double minY = c.YColumn.Take(c.Count).Min(), maxY = c.YColumn.Take(c.Count).Max();
			double size = Math.Max(Math.Max(maxX - minX, maxY - minY), 1);
			double midX = (minX + maxX) / 2, midY = (minY + maxY) / 2;
			c.S0 = new Point(midX - size, midY - size);
			c.S1 = new Point(midX + size, midY - size);
			c.S2 = new Point(midX, midY + size);

			c.PointTester = new PointTester(c);
			c.EdgeBuffer = new HalfEdgeSet();
			c.TriangleList = new LinkedList<Triangle>();
			c.CompletedList = new LinkedList<Triangle>();
			c.TriangleList.AddLast(new Triangle { V1 = c.Count, V2 = c.Count + 1, V3 = c.Count + 2 });

			int previous = -1;
			foreach (int p in c.Indices)
			{
				if (previous >= 0 && c.XColumn[p] == c.XColumn[previous] && c.YColumn[p] == c.YColumn[previous])
					continue;
				previous = p;
				AddPoint(p);
			}

			c.Result = c.CompletedList.Concat(c.TriangleList)
				.Where(t => t.V1 < c.Count && t.V2 < c.Count && t.V3 < c.Count).ToList();
		}

		private void AddPoint(int p)
		{
			TriangulatorContext c = _context;
			double x = c.XColumn[p], y = c.YColumn[p];
			LinkedListNode<Triangle> node = c.TriangleList.First;
			while (node != null)
			{
				LinkedListNode<Triangle> next = node.Next;
				Triangle t = node.Value;
				if (c.PointTester.IsLeftOfCircumcircle(t, x))
				{
					c.TriangleList.Remove(node);
					c.CompletedList.AddLast(t);
				}
				else if (c.PointTester.IsInCircumcircle(t, x, y))
				{
					c.TriangleList.Remove(node);
					c.PointTester.Forget(t);
					c.EdgeBuffer.Toggle(t.V1, t.V2);
					c.EdgeBuffer.Toggle(t.V2, t.V3);
					c.EdgeBuffer.Toggle(t.V3, t.V1);
				}
				node = next;
			}

			foreach (KeyValuePair<int, int> edge in c.EdgeBuffer)
				c.TriangleList.AddLast(new Triangle { V1 = edge.Key, V2 = edge.Value, V3 = p });
			c.EdgeBuffer.Clear();
		}

		/// <summary>
		/// Returns the Delaunay triangles, or null when there was nothing to triangulate.
		/// </summary>
		public List<Triangle> GetResult()
		{
			return _context.Result;
		}
	}

	/// <summary>
	/// The edges of the hole left by removed triangles: an edge shared by two removed triangles is
	/// inside the hole, so adding it a second time takes it out again.
	/// </summary>
	internal class HalfEdgeSet : IEnumerable<KeyValuePair<int, int>>
	{
		private readonly Dictionary<long, KeyValuePair<int, int>> _edges = new Dictionary<long, KeyValuePair<int, int>>();

		public void Toggle(int a, int b)
		{
			long key = (long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b);
			if (!_edges.Remove(key))
				_edges.Add(key, new KeyValuePair<int, int>(a, b));
		}

		public void Clear()
		{
			_edges.Clear();
		}

		public IEnumerator<KeyValuePair<int, int>> GetEnumerator()
		{
			return _edges.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Tests points against the circumcircles of triangles, computing each circle once.
	/// </summary>
	internal class PointTester
	{
		private readonly TriangulatorContext _context;
		private readonly Dictionary<Triangle, double[]> _circles = new Dictionary<Triangle, double[]>();
		private readonly Dictionary<Triangle, double[][]> _minors = new Dictionary<Triangle, double[][]>();

		public PointTester(TriangulatorContext context)
		{
			_context = context;
		}

		public bool IsInCircumcircle(Triangle t, double x, double y)
		{
			if (Math.Max(t.V1, Math.Max(t.V2, t.V3)) >= _context.Count)
				return IsInCircumcircleAtInfinity(t, x, y);
			Point a = Vertex(t.V1), b = Vertex(t.V2), c = Vertex(t.V3);
			double ax = a.X - x, ay = a.Y - y, bx = b.X - x, by = b.Y - y, cx = c.X - x, cy = c.Y - y;
			double det = (ax * ax + ay * ay) * (bx * cy - by * cx) - (bx * bx + by * by) * (ax * cy - ay * cx) + (cx * cx + cy * cy) * (ax * by - ay * bx);
			double orientation = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
			// a flat triangle has an unbounded circle, which every point is in
			return orientation == 0 || Math.Sign(det) == Math.Sign(orientation);
		}

		public bool IsLeftOfCircumcircle(Triangle t, double x)
		{
			if (Math.Max(t.V1, Math.Max(t.V2, t.V3)) >= _context.Count)
				return false;
			double[] circle = Circle(t);
			return circle[0] + Math.Sqrt(circle[2]) < x;
		}

		public void Forget(Triangle t)
		{
			_circles.Remove(t);
			_minors.Remove(t);
		}

		private Point Vertex(int i)
		{
			TriangulatorContext c = _context;
			if (i < c.Count)
				return new Point(c.XColumn[i], c.YColumn[i]);
			return i == c.Count ? c.S0 : i == c.Count + 1 ? c.S1 : c.S2;
		}

		// A corner of the super-triangle lies at its point plus M times its direction, M growing
		// without bound. Taken from the first vertex, the in-circle determinant of a point is then
		// -x m1 + y m2 - (x * x + y * y) m3 + m4, where m3 is the orientation and each minor is a
		// polynomial in M, whose sign is that of its highest term.
		private bool IsInCircumcircleAtInfinity(Triangle t, double x, double y)
		{
			double[][] m;
			if (!_minors.TryGetValue(t, out m))
			{
				Point o = Vertex(t.V1);
				double[][][] rows = { Row(t.V1, o), Row(t.V2, o), Row(t.V3, o) };
				m = new double[4][];
				for (int skip = 0; skip < 4; skip++)
				{
					int[] c = Enumerable.Range(0, 4).Where(j => j != skip).ToArray();
					double[] det = Sum(Times(rows[0][c[0]], Cross(rows, c[1], c[2])), Times(rows[0][c[1]], Cross(rows, c[0], c[2])), -1);
					m[skip] = Sum(new double[5], Sum(det, Times(rows[0][c[2]], Cross(rows, c[0], c[1])), 1), 1);
				}
				_minors.Add(t, m);
			}
			Point v = Vertex(t.V1);
			x -= v.X;
			y -= v.Y;
			int orientation = Sign(m[2]), inside = 0;
			for (int k = 4; k >= 0 && inside == 0; k--)
				inside = Math.Sign(-x * m[0][k] + y * m[1][k] - (x * x + y * y) * m[2][k] + m[3][k]);
			// a flat triangle has an unbounded circle, which every point is in
			return orientation == 0 || inside == orientation;
		}

		// x, y, x * x + y * y and 1 of a vertex less the origin, each as coefficients of 1 and M
		private double[][] Row(int i, Point origin)
		{
			Point p = Vertex(i);
			TriangulatorContext c = _context;
			double[] x = { p.X - origin.X, i == c.Count ? -1 : i == c.Count + 1 ? 1 : 0 };
			double[] y = { p.Y - origin.Y, i < c.Count ? 0 : i == c.Count + 2 ? 1 : -1 };
			return new[] { x, y, Sum(Times(x, x), Times(y, y), 1), new double[] { 1 } };
		}

		// the 2 by 2 minor of the second and third rows in columns i and j
		private static double[] Cross(double[][][] rows, int i, int j)
		{
			return Sum(Times(rows[1][i], rows[2][j]), Times(rows[1][j], rows[2][i]), -1);
		}

		private static double[] Times(double[] a, double[] b)
		{
			double[] r = new double[a.Length + b.Length - 1];
			for (int i = 0; i < a.Length; i++)
				for (int j = 0; j < b.Length; j++)
					r[i + j] += a[i] * b[j];
			return r;
		}

		private static double[] Sum(double[] a, double[] b, double sign)
		{
			double[] r = new double[Math.Max(a.Length, b.Length)];
			for (int i = 0; i < r.Length; i++)
				r[i] = (i < a.Length ? a[i] : 0) + sign * (i < b.Length ? b[i] : 0);
			return r;
		}

		private static int Sign(double[] a)
		{
			for (int i = a.Length - 1; i >= 0; i--)
				if (a[i] != 0)
					return Math.Sign(a[i]);
			return 0;
		}

		// centre X, centre Y and squared radius
		private double[] Circle(Triangle t)
		{
			double[] circle;
			if (_circles.TryGetValue(t, out circle))
				return circle;
			Point a = Vertex(t.V1), b = Vertex(t.V2), p = Vertex(t.V3);
			double d = 2 * (a.X * (b.Y - p.Y) + b.X * (p.Y - a.Y) + p.X * (a.Y - b.Y));
			if (d == 0)
			{
				circle = new[] { double.NaN, double.NaN, double.PositiveInfinity };
				_circles.Add(t, circle);
				return circle;
			}
			double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, p2 = p.X * p.X + p.Y * p.Y;
			double cx = (a2 * (b.Y - p.Y) + b2 * (p.Y - a.Y) + p2 * (a.Y - b.Y)) / d;
			double cy = (a2 * (p.X - b.X) + b2 * (a.X - p.X) + p2 * (b.X - a.X)) / d;
			circle = new[] { cx, cy, (a.X - cx) * (a.X - cx) + (a.Y - cy) * (a.Y - cy) };
			_circles.Add(t, circle);
			return circle;
		}
	}
}
