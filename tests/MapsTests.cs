/*
 * Builds a one-record shapefile pair in memory, byte by byte, and checks that ShapefileUtil reads
 * the header bounds, the record's point list and its attribute values, including a blank number
 * and a date. A second test checks how ArcGISOnlineTileSource turns a level and two tile
 * coordinates into tile URIs from its server settings, with and without a public map and a user
 * token.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Infragistics.Controls.Maps;
using Xunit;

namespace DataVisualization.Tests
{
	public class MapsTests
	{
		// A .shp with one PolyLine record of two points, and a .dbf with a character, a numeric
		// and a date field; the numeric value is blank.
		private static byte[] Shp()
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			// Writes an int most significant byte first, for the fields the format stores
			// big-endian; BinaryWriter.Write(int) on its own writes little-endian.
			Action<int> big = i => w.Write(new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i });
			big(9994);
			for (int i = 0; i < 5; i++) w.Write(0);
			big(0); w.Write(1000); w.Write((int)ShapeType.PolyLine);
			// Bounding box as Xmin, Ymin, Xmax, Ymax, then the Z and M ranges; Rect(1, 2, 2, 2) is
			// expected, a width of 3 - 1 and a height of 4 - 2.
			foreach (var d in new double[] { 1, 2, 3, 4, 0, 0, 0, 0 }) w.Write(d);
			big(1); big(0); w.Write((int)ShapeType.PolyLine);
			foreach (var d in new double[] { 1, 2, 3, 4 }) w.Write(d);
			// One part and two points, with the part starting at point 0.
			w.Write(1); w.Write(2); w.Write(0);
			foreach (var d in new double[] { 1, 2, 3, 4 }) w.Write(d);
			return ms.ToArray();
		}

		private static byte[] Dbf()
		{
			var fields = new[] { Tuple.Create("NAME", 'C', 5, "Alpha"), Tuple.Create("POP", 'N', 4, "    "), Tuple.Create("DAY", 'D', 8, "20200315") };
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			// Record length 18 is the deletion flag byte plus the field widths 5 + 4 + 8; the
			// record count is 1.
			w.Write((byte)3); w.Write(new byte[3]); w.Write(1); w.Write((ushort)0); w.Write((ushort)18); w.Write(new byte[20]);
			foreach (var f in fields)
			{
				var name = new byte[11];
				Encoding.ASCII.GetBytes(f.Item1).CopyTo(name, 0);
				w.Write(name); w.Write((byte)f.Item2); w.Write(new byte[4]); w.Write((byte)f.Item3); w.Write(new byte[15]);
			}
			w.Write((byte)0x0D);
			// A space deletion flag marks the record as live; the values follow with no
			// separators, so each one fills its field width exactly.
			w.Write((byte)' ');
			foreach (var f in fields) w.Write(Encoding.ASCII.GetBytes(f.Item4));
			return ms.ToArray();
		}

		[Fact]
		public void ReadsShapesWithAlignedFieldsAndDates()
		{
			var shp = new BinaryReader(new MemoryStream(Shp()));
			var dbf = new BinaryReader(new MemoryStream(Dbf()));
			var header = ShapefileUtil.ReadHeader(shp, dbf);
			var record = ShapefileUtil.ReadShape(header, shp, dbf);

			Assert.Equal(new Rect(1, 2, 2, 2), header.Bounds);
			Assert.Equal(new[] { new Point(1, 2), new Point(3, 4) }, record.Points[0]);
			Assert.Equal(record.FieldsNames.Count, record.Fields.Count);
			Assert.Equal("Alpha", record.Fields["NAME"]);
			Assert.Null(record.Fields["POP"]);
			Assert.Equal(new DateTime(2020, 3, 15), record.Fields["DAY"]);
		}

		[Fact]
		public void TileUrisComeFromTheMapServerSettings()
		{
			var source = new ArcGISOnlineTileSource { MapServerUri = "http://maps.example/rest/MapServer", LevelOfDetail = 5 };
			// The first argument 10 comes out as level 2 and 8 gives no tile; the other two
			// arguments appear in the path in reverse order.
			Assert.Equal(new object[] { new Uri("http://maps.example/rest/MapServer/tile/2/7/3") }, source.GetTileLayerSources(10, 3, 7));
			Assert.Empty(source.GetTileLayerSources(8, 3, 7));

			// A private map yields no tiles until a token is set, and the token is trimmed before
			// it goes into the query string.
			source.IsMapPublic = false;
			Assert.Empty(source.GetTileLayerSources(10, 3, 7));
			source.UserToken = " abc ";
			Assert.Equal(new object[] { new Uri("http://maps.example/rest/MapServer/tile/2/7/3?token=abc") }, source.GetTileLayerSources(10, 3, 7));
		}
	}
}
