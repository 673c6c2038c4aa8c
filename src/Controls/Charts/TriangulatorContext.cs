/*
 * Holds, with no behavior of its own, the fields of one triangulation run: input count and X/Y
 * columns, triangle lists, index and edge buffers, and step and async settings.
 */
using System.Windows;
using System.Collections.Generic;
namespace Infragistics.Controls.Charts
{
	internal class TriangulatorContext
	{
		public int Count;
		public IList<double> XColumn;
		public IList<double> YColumn;
		public List<Triangle> Result;
		public Point S0;
		public Point S1;
		public Point S2;
		public LinkedList<Triangle> TriangleList;
		public LinkedList<Triangle> CompletedList;
		public List<int> Indices;
		public HalfEdgeSet EdgeBuffer;
		public PointTester PointTester;
		public int StepSize;
		public int CurrentStart;
		public int CurrentEnd;
		public bool Async;
	}
}
