/*
 * Samples scattered X/Y/Z data onto a regular lattice of MaximumPointsX by MaximumPointsY nodes
 * laid over the X/Y range of the data. Distances are measured in grid cells, so X and Y count
 * alike. A data point is local to each node less than one cell away; each node's Z comes from its
 * local points by the chosen interpolation, or, when it has none, from the closest data point.
 * The grid is recomputed lazily after any change of columns, settings or items, each of which
 * raises CollectionChanged with Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Infragistics
{
/// <summary>
/// Enumerating the grid samples the data only when no cached result exists, so settings can be
/// changed one by one without recomputing in between.
/// </summary>
internal class SurfaceGrid : IEnumerable<XYZ>, INotifyCollectionChanged
{
	private FastItemsSource _fastItemsSource;
	private IFastItemColumn<double> _xColumn;
	private IFastItemColumn<double> _yColumn;
	private IFastItemColumn<double> _zColumn;
	private SurfaceGridDataInterpolation _dataInterpolation = SurfaceGridDataInterpolation.AverageLocalNeighbors;
	private SurfaceGridDistanceMeasure _distanceMeasure = SurfaceGridDistanceMeasure.CityBlock;
	private int _maximumPointsX;
	private int _maximumPointsY;
	/// <summary>
	/// Null means stale; the first enumeration after Invalidate fills it, and it is reused until
	/// the next change.
	/// </summary>
	private List<XYZ> _points;

	public event NotifyCollectionChangedEventHandler CollectionChanged;

	public FastItemsSource FastItemsSource
	{
		get { return _fastItemsSource; }
		set
		{
			// The handler is taken off the old source before the new one is hooked, so changes in
			// a replaced source no longer reset this grid.
			if (_fastItemsSource != null)
				_fastItemsSource.Event -= FastItemsSource_Event;
			_fastItemsSource = value;
			if (_fastItemsSource != null)
				_fastItemsSource.Event += FastItemsSource_Event;
			Invalidate();
		}
	}

	public IFastItemColumn<double> XColumn
	{
		get { return _xColumn; }
		set { _xColumn = value; Invalidate(); }
	}

	public IFastItemColumn<double> YColumn
	{
		get { return _yColumn; }
		set { _yColumn = value; Invalidate(); }
	}

	public IFastItemColumn<double> ZColumn
	{
		get { return _zColumn; }
		set { _zColumn = value; Invalidate(); }
	}

	public SurfaceGridDataInterpolation DataInterpolation
	{
		get { return _dataInterpolation; }
		set { _dataInterpolation = value; Invalidate(); }
	}

	public SurfaceGridDistanceMeasure DistanceMeasure
	{
		get { return _distanceMeasure; }
		set { _distanceMeasure = value; Invalidate(); }
	}

	public int MaximumPointsX
	{
		get { return _maximumPointsX; }
		set { _maximumPointsX = value; Invalidate(); }
	}

	public int MaximumPointsY
	{
		get { return _maximumPointsY; }
		set { _maximumPointsY = value; Invalidate(); }
	}

	public IEnumerator<XYZ> GetEnumerator()
	{
		if (_points == null)
			_points = Sample();
		return _points.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private void FastItemsSource_Event(object sender, FastItemsSourceEventArgs e)
	{
		Invalidate();
	}

	private void Invalidate()
	{
		// The cache is cleared before the event is raised, so a listener that enumerates inside
		// its handler gets a fresh sample.
		_points = null;
		if (CollectionChanged != null)
			CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
	}

	private List<XYZ> Sample()
	{
		List<XYZ> result = new List<XYZ>();
		if (XColumn == null || YColumn == null || ZColumn == null || MaximumPointsX < 1 || MaximumPointsY < 1)
			return result;

		// Only rows present in all three columns are read, and rows where X, Y or Z is NaN are
		// dropped.
		List<int> data = Enumerable.Range(0, Math.Min(XColumn.Count, Math.Min(YColumn.Count, ZColumn.Count)))
			.Where(i => !double.IsNaN(XColumn[i]) && !double.IsNaN(YColumn[i]) && !double.IsNaN(ZColumn[i])).ToList();
		if (data.Count == 0)
			return result;

		double minX = data.Min(i => XColumn[i]), maxX = data.Max(i => XColumn[i]);
		double minY = data.Min(i => YColumn[i]), maxY = data.Max(i => YColumn[i]);
		// For X from 0 to 10 with MaximumPointsX 5, cellX is 2.5 and the node columns sit at 0,
		// 2.5, 5, 7.5 and 10; with one column or equal X values the cell falls back to 1, which
		// avoids dividing by zero.
		double cellX = MaximumPointsX > 1 && maxX > minX ? (maxX - minX) / (MaximumPointsX - 1) : 1;
		double cellY = MaximumPointsY > 1 && maxY > minY ? (maxY - minY) / (MaximumPointsY - 1) : 1;

		GridDictionary nodes = new GridDictionary();
		for (int row = 0; row < MaximumPointsY; row++)
			for (int col = 0; col < MaximumPointsX; col++)
				nodes.Add(new GridLocation { Row = row, Col = col }, new GridPoint(minX + col * cellX, minY + row * cellY));

		// each data point weighs on the nodes less than one cell away
		foreach (int i in data)
		{
			// u and v place the data point in cell units, and the loops visit the up to four nodes
			// around it: u = 1.4 and v = 2 give columns 1 and 2 on row 2 only.
			double u = (XColumn[i] - minX) / cellX, v = (YColumn[i] - minY) / cellY;
			for (int row = (int)Math.Floor(v); row <= (int)Math.Ceiling(v); row++)
				for (int col = (int)Math.Floor(u); col <= (int)Math.Ceiling(u); col++)
				{
					// Positions that are not nodes of the lattice are skipped.
					if (!nodes.Contains(row, col))
						continue;
					GridPoint node = nodes[new GridLocation { Row = row, Col = col }];
					double distance = Distance(u - col, v - row);
					// With CityBlock, a point at u = 1.4 and v = 2.3 is 0.4 + 0.3 = 0.7 from node
					// (2, 1) and weighs on it, but 0.6 + 0.7 = 1.3 from node (3, 2) and does not.
					if (distance < 1)
						node.Weights.Add(new GridWeight(ZColumn[i], new GridDistance(distance)));
				}
		}

		for (int row = 0; row < MaximumPointsY; row++)
			for (int col = 0; col < MaximumPointsX; col++)
			{
				GridPoint node = nodes[new GridLocation { Row = row, Col = col }];
				// A node with no local points takes the Z of the nearest data point.
				node.Z = node.Weights.Count > 0 ? Interpolate(node.Weights) : Closest(data, node, cellX, cellY);
				result.Add(new XYZ(node.X, node.Y, node.Z));
			}
		return result;
	}

	private double Distance(double du, double dv)
	{
		// Any measure other than Pythagorean is treated as CityBlock.
		return DistanceMeasure == SurfaceGridDistanceMeasure.Pythagorean
			? Math.Sqrt(du * du + dv * dv)
			: Math.Abs(du) + Math.Abs(dv);
	}

	private double Interpolate(List<GridWeight> weights)
	{
		switch (DataInterpolation)
		{
			case SurfaceGridDataInterpolation.MaxClosestNeighbors:
				return weights.Max(w => w.Value);

			case SurfaceGridDataInterpolation.InverseDistanceWeight:
				// A point right on the node would divide by zero below, so the average of such
				// points is returned instead.
				List<GridWeight> exact = weights.Where(w => w.Distance.Value == 0).ToList();
				if (exact.Count > 0)
					return exact.Average(w => w.Value);
				// Values 10 at distance 0.5 and 20 at 0.25 weigh 4 and 16, giving (40 + 320) / 20
				// = 18.
				return weights.Sum(w => w.Value / (w.Distance.Value * w.Distance.Value))
					/ weights.Sum(w => 1 / (w.Distance.Value * w.Distance.Value));

			default:
				// nearer points weigh more, falling to nothing at one cell
				double total = weights.Sum(w => 1 - w.Distance.Value);
				// Each distance is below 1, so each weight and the total are positive: 10 at 0.5
				// and 20 at 0.75 give (5 + 5) / 0.75 ≈ 13.33.
				return weights.Sum(w => (1 - w.Distance.Value) * w.Value) / total;
		}
	}

	private double Closest(List<int> data, GridPoint node, double cellX, double cellY)
	{
		// Sample returns before this runs when data is empty, and on a tie the strict comparison
		// keeps the earlier row.
		int closest = data[0];
		double best = double.PositiveInfinity;
		foreach (int i in data)
		{
			double distance = Distance((XColumn[i] - node.X) / cellX, (YColumn[i] - node.Y) / cellY);
			if (distance < best)
			{
				best = distance;
				closest = i;
			}
		}
		return ZColumn[closest];
	}
}

}
