/*
 * Builds, loads and saves a set of valued points and the triangles that join them. Create samples
 * the points through callbacks and passes their X and Y columns to a Triangulator. LoadItf and
 * SaveItf read and write the same two collections as a binary ITF stream. The stream holds a
 * header, then every point record, then every triangle record, and each triangle holds three
 * indices into Points.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

using System.Runtime.CompilerServices;
namespace Infragistics.Controls.Charts
{
	[DontObfuscate]
	public class TriangulationSource
	{
		private const string CRS = "LOCAL_CS[]";
		/// <summary>
		/// Calls getXY and getValue once per index, from 0 to count-1 in order. The point records
		/// and the coordinate columns share that index, so the triangle vertex indices refer to
		/// Points. Triangles is null when the triangulator returns no result.
		/// </summary>
		[WFSuppressWidgetMember]
		public static TriangulationSource Create(

			int count,
			Func<int, Point> getXY,
			Func<int, float> getValue 
			)
		{
			TriangulationSource result = new TriangulationSource();

			ObservableCollection<TriangulationSourcePointRecord> points = new ObservableCollection<TriangulationSourcePointRecord>();
			TriangulationSourcePointRecord item;
			Point p;
			double[] xColumn = new double[count];
			double[] yColumn = new double[count];

			for (int i = 0; i < count; i++)
			{
				item = new TriangulationSourcePointRecord();
				p = getXY(i);
				item.Point = p;
				item.Value = getValue(i);
				points.Add(item);
				xColumn[i] = p.X;
				yColumn[i] = p.Y;
			}

			result.Points = points;

			Triangulator t = new Triangulator(count, xColumn, yColumn);
			t.Triangulate();
			List<Triangle> lt = t.GetResult();
			result.Triangles = lt != null ? new ObservableCollection<Triangle>(lt) : null;

			return result;
		}

		public static TriangulationSource LoadItf(Stream stream)
		{
			return TriangulationSource.LoadItf(new BinaryReader(stream));
		}

		/// <summary>
		/// Reads the fields in the order SaveItf writes them, little-endian as BinaryReader reads.
		/// The header is five magic bytes, then the point, triangle and extra-header counts, then
		/// the CRS length and bytes. Each point is two doubles and a float (20 bytes), and each
		/// triangle is three 32-bit indices (12 bytes). If the stream ends early, a later read
		/// throws EndOfStreamException.
		/// </summary>
		public static TriangulationSource LoadItf(BinaryReader reader)
		{
			reader.ReadBytes(5); // tin01
			int pointCount = reader.ReadInt32();
			int triangleCount = reader.ReadInt32();
			int extraHeaderByteCount = reader.ReadInt32();
			int crsLength = reader.ReadInt32();
			if (pointCount < 0 || triangleCount < 0 || crsLength < 0)
			{
				throw new InvalidDataException("The ITF header contains a negative count.");
			}
			SkipBytes(reader, crsLength);

			TriangulationSource result = new TriangulationSource();

			ObservableCollection<TriangulationSourcePointRecord> points = new ObservableCollection<TriangulationSourcePointRecord>();
			TriangulationSourcePointRecord item;
			for(int i=0; i<pointCount; i++)
			{
				item = new TriangulationSourcePointRecord();
				item.Point = new Point(reader.ReadDouble(), reader.ReadDouble());
				item.Value = reader.ReadSingle();
				points.Add(item);
			}

			result.Points = points;

			ObservableCollection<Triangle> triangles = new ObservableCollection<Triangle>();
			Triangle tri;
			for(int i=0; i<triangleCount; i++)
			{
				tri = new Triangle();
				tri.V1 = ReadVertexIndex(reader, pointCount);
				tri.V2 = ReadVertexIndex(reader, pointCount);
				tri.V3 = ReadVertexIndex(reader, pointCount);
				triangles.Add(tri);
			}

			result.Triangles = triangles;

			return result;
		}

		/// <summary>
		/// Discards count bytes in chunks of at most 4096, so 10000 bytes go as 4096, 4096 and
		/// 1808. It stops quietly when the stream runs out.
		/// </summary>
		private static void SkipBytes(BinaryReader reader, int count)
		{
			int remaining = count;
			while (remaining > 0)
			{
				int read = reader.ReadBytes(Math.Min(remaining, 4096)).Length;
				if (read == 0)
				{
					break;
				}
				remaining -= read;
			}
		}

		/// <summary>
		/// Accepts only 0 to pointCount-1, so with no points any triangle record throws.
		/// </summary>
		private static int ReadVertexIndex(BinaryReader reader, int pointCount)
		{
			int index = reader.ReadInt32();
			if (index < 0 || index >= pointCount)
			{
				throw new InvalidDataException("Triangle vertex index is out of range.");
			}
			return index;
		}

		[WFSuppressWidgetMember]
		public ObservableCollection<TriangulationSourcePointRecord> Points { get; set; }

		public ObservableCollection<Triangle> Triangles { get; set; }

		/// <summary>
		/// BinaryWriter writes chars as UTF-8, so each ASCII char of the magic and of CRS takes one
		/// byte, and CRS.Length equals the byte count LoadItf skips. Closing the writer also closes
		/// the passed stream.
		/// </summary>
		public void SaveItf(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);

			// header
			writer.Write(new char[] { 't', 'i', 'n', '0', '1' });	// magic #
			writer.Write(this.Points.Count);						// xy count
			writer.Write(this.Triangles.Count);						// triangle count
			int crsByteCount = CRS.Length;							// crs string length
			int headerExtra = 21 + crsByteCount;					// total extra header length
			writer.Write(headerExtra);								// extra header length
			writer.Write(crsByteCount);
			writer.Write(CRS.ToCharArray());

			// payload

			// point records
			for (int i = 0; i < this.Points.Count; i++)
			{
				Point p = this.Points[i].Point;
				writer.Write(p.X);
				writer.Write(p.Y);
				writer.Write(this.Points[i].Value);
			}

			// triangle records
			for (int i = 0; i < this.Triangles.Count; i++)
			{
				writer.Write(this.Triangles[i].V1);
				writer.Write(this.Triangles[i].V2);
				writer.Write(this.Triangles[i].V3);
			}

			writer.Close();
			writer.Dispose();
		}
	}
}
