/*
 * Parses shapefile binary data. ReadHeader reads the 100-byte .shp header, made of 9 ints and 8
 * doubles, and, if a .dbf reader is given, the dBASE header and field descriptors. ReadShape then
 * reads one record at a time. It dispatches on the record's shape type to the point, polyline or
 * polygon reader, and the Z variants discard their extra Z and M data. It then reads the matching
 * .dbf row into the record's fields. ReadHeader must run before the first ReadShape. Malformed
 * input throws Exception, and part and point counts are checked against the remaining bytes before
 * arrays are sized from them.
 */
using Infragistics.Controls.Maps;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    internal static class ShapefileUtil
    {
        /// <summary>
        /// Maps the single dBASE type character to a field type; a character not listed makes
        /// ReadHeader throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<char, XBaseDataType> dbfBaseDataTypes;

        public static Header ReadHeader(BinaryReader shpReader, BinaryReader dbfReader)
        {
            Header h = new Header();

            // Read shp header first
            if (ShapefileUtil.swap(shpReader.ReadInt32()) != 9994)
            {
                // The file code is stored big-endian, which is why it goes through swap before
                // comparing with 9994.
                throw new Exception("Corrupt Shp file - incorrect file code");
            }
            // Five unused header ints are skipped to keep the reader aligned.
            shpReader.ReadInt32();
            shpReader.ReadInt32();
            shpReader.ReadInt32();
            shpReader.ReadInt32();
            shpReader.ReadInt32();
            // File length is big-endian; it is decoded but not used, since parsing stops on stream
            // length instead.
            ShapefileUtil.swap(shpReader.ReadInt32());
            shpReader.ReadInt32();
            // Shape type, like the bounds that follow, is little-endian and read directly.
            h.ShapeType = (ShapeType)shpReader.ReadInt32();
            Point xyMin = new Point();
            Point xyMax = new Point();

            xyMin.X = shpReader.ReadDouble();
            xyMin.Y = shpReader.ReadDouble();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();

            // ignore the Z and M values
            shpReader.ReadDouble();
            shpReader.ReadDouble();
            shpReader.ReadDouble();
            shpReader.ReadDouble();

            // Rect takes origin and size, e.g. X from 10 to 30 gives Left 10 and Width 20.
            h.Bounds = new Rect(xyMin.X, xyMin.Y, xyMax.X - xyMin.X, xyMax.Y - xyMin.Y);

            // Read dbf stuff if available
            if (dbfReader != null)
            {
                // Version number
                var version = dbfReader.ReadByte();
                // Only version byte 3 is accepted; anything else aborts the whole import.
                if (version != 3)
                {
                    throw new Exception("Corrupt Dbf file - wrong version number");
                }

                // last modified
                dbfReader.ReadByte();
                // The header is 32 bytes: the reads from here to the descriptor loop skip
                // everything except the record length.
                dbfReader.ReadByte();
                dbfReader.ReadByte();

                // record count
                dbfReader.ReadUInt32();

                // data offset value
                dbfReader.ReadUInt16();

                // record Length
                ushort recLength = dbfReader.ReadUInt16();

                // reserved 
                dbfReader.ReadBytes(2);

                // incomplete transactions
                dbfReader.ReadBytes(1);

                // encryption flag
                dbfReader.ReadBytes(1);

                // Free record thread (reserved)
                dbfReader.ReadBytes(4);

                // reserved multi-user 
                dbfReader.ReadBytes(8);

                // mdx flag
                dbfReader.ReadBytes(1);

                // language ID
                dbfReader.ReadBytes(1);

                // reserved
                dbfReader.ReadBytes(2);

                // field descriptor array
                int fieldsLength = 0;
                // Each descriptor is 32 bytes (11 name, 1 type, 4 offset, 1 length, 15 reserved).
                // Reading stops once the summed field lengths reach recLength - 1, because one
                // byte of each row is the deletion flag. For example, recLength 31 with fields of
                // 10 and 20 stops after two descriptors.
                while (fieldsLength < recLength - 1)
                {
                    XBaseField field = new XBaseField();
                    // Only the first 10 of the 11 name bytes are decoded, and NUL padding is
                    // removed.
                    field.Name = Encoding.UTF8.GetString(dbfReader.ReadBytes(11), 0, 10).Replace("\0", "");
                    var type = Encoding.UTF8.GetString(dbfReader.ReadBytes(1), 0, 1)[0];
                    field.Type = dbfBaseDataTypes[type];

                    // Field offset
                    dbfReader.ReadBytes(4);
                    field.Length = dbfReader.ReadByte();
                    // reserved fields
                    dbfReader.ReadBytes(15);
                    h.dbfBaseFields.Add(field);
                    fieldsLength += field.Length;
                }

                // Verify that the Field terminator is next
                if (dbfReader.ReadByte() != 0x0D)
                {
                    // Byte 0x0D must follow the last descriptor; any other byte means the lengths
                    // did not line up and the file is rejected.
                    throw new Exception("Corrupt Dbf file - Missing field descriptor array terminator");
                }
            }

            return h;
        }

        /// <summary>
        /// Reads one record from the current position; the shape readers must consume exactly its
        /// bytes, since the content length is not used to re-align.
        /// </summary>
        public static ShapefileRecord ReadShape(Header shapeHeader, BinaryReader shpReader, BinaryReader dbfReader)
        {
            // record number and content length are stored big-endian
            var recordNumber = ShapefileUtil.swap(shpReader.ReadInt32());
            var contentLength = ShapefileUtil.swap(shpReader.ReadInt32());

            // The per-record type, not the header's, decides the reader, so a file may mix types.
            var recordType = (ShapeType)shpReader.ReadInt32();
            ShapefileRecord row = null;
            switch (recordType)
            {
                case ShapeType.Point:
                    row = ReadSymbol(shpReader);
                    break;

                case ShapeType.PolyLine:
                    row = ReadPath(shpReader);
                    break;

                case ShapeType.Polygon:
                    row = ReadSurface(shpReader);
                    break;

                case ShapeType.PolyLineZ:
                    row = ReadPathZ(shpReader);
                    break;

                case ShapeType.PolygonZ:
                    row = ReadSurfaceZ(shpReader);
                    break;

                // Unsupported types leave row null and reach the throw below, which ends the whole
                // import.
                case ShapeType.None:
                case ShapeType.PointM:
                case ShapeType.PointZ:
                case ShapeType.PolyLineM:
                case ShapeType.PolygonM:
                case ShapeType.PolyPatch:
                case ShapeType.PolyPoint:
                case ShapeType.PolyPointM:
                case ShapeType.PolyPointZ:
                default:
                    break;
            }

            if (row == null)
            {
                throw new Exception("Corrupt Shp file - failed to read " + recordType.ToString());
            }
            row.ShapeType = recordType;

            // Read dbf stuff
            if (dbfReader != null)
            {
                // Deletion flag
                dbfReader.ReadBytes(1);
                // Rows are read in record order: one deletion flag byte, then each column's
                // fixed-width bytes, so .dbf rows must match .shp records one to one.
                row.Fields = new ShapefileRecordFields();

                foreach (var field in shapeHeader.dbfBaseFields)
                {
                    row.FieldsNames.Add(field.Name);
                    // Each value is a fixed-width text slot, e.g. a 10-byte numeric column holding
                    // "     12.50".
                    var bytes = dbfReader.ReadBytes(field.Length);
                    string strVal = Encoding.UTF8.GetString(bytes, 0, field.Length);

                    // if the dbf has an error, it doesn't necessarily mean the shp is corrupt, just the particular row

                    switch (field.Type)
                    {
                        case XBaseDataType.Number:
                            row.FieldsTypes.Add("double");
                            double val;
                            // A slot that fails to parse, such as all blanks, stores null rather
                            // than failing the record.
                            row.Fields.Add(field.Name, double.TryParse(strVal, NumberStyles.Number, CultureInfo.InvariantCulture, out val) ? (object)val : null);
                            break;

                        case XBaseDataType.FloatingPoint:
                            row.FieldsTypes.Add("float");
                            float fval;
                            row.Fields.Add(field.Name, float.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out fval) ? (object)fval : null);
                            break;

                        case XBaseDataType.Character:
                            row.FieldsTypes.Add("string");
                            // Character slots are padded, so surrounding spaces are removed.
                            string str = strVal.Trim();
                            row.Fields.Add(field.Name, str);
                            break;

                        case XBaseDataType.Date:
                            row.FieldsTypes.Add("date");
                            DateTime dt;
                            // Dates must be exactly eight digits in year-month-day order after
                            // trimming; anything else stores null.
                            row.Fields.Add(field.Name, DateTime.TryParseExact(strVal.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? (object)dt : null);
                            break;

                        default:
                            // Columns of any other type, such as Logical or Memo, throw and end
                            // the import.
                            throw new Exception("Unrecognized field type: " + field.Type);
                    }
                }
            }
            return row;
        }

        private static void FlattenFieldOnRow(ShapefileRecord row, string property, object value)
        {
        }

        private static void CheckPartCounts(BinaryReader shpReader, int numParts, int numPoints)
        {
            // Each part index takes 4 bytes and each point 16 (two doubles). For example, 2 parts
            // and 10 points need 168 bytes. The long arithmetic keeps huge counts from overflowing
            // int.
            long remaining = shpReader.BaseStream.Length - shpReader.BaseStream.Position;
            if (numParts < 0 || numPoints < 0 || (long)numParts * 4 + (long)numPoints * 16 > remaining)
            {
                throw new Exception("Corrupt Shp file - invalid part or point count");
            }
        }

        private static int GetPointsInPart(int[] parts, int i, int numParts, int numPoints)
        {
            int start = parts[i];
            // A part runs to the next part's start, or to numPoints for the last one: parts {0, 4}
            // with 10 points give 4 and 6.
            int end = i < numParts - 1 ? parts[i + 1] : numPoints;
            if (start < 0 || end < start || end > numPoints)
            {
                throw new Exception("Corrupt Shp file - invalid part index");
            }
            return end - start;
        }
        private static int swap(int i)
        {
            // Reverses the four bytes of a 32-bit value to decode big-endian fields, e.g. bytes 00
            // 00 27 0A read as 0x0A270000 become 0x270A (9994).
            return (i & 0xff) << 24 | ((i >> 8) & 0xff) << 16 | ((i >> 16) & 0xff) << 8 | (i >> 24) & 0xff;
        }

        private static ShapefileRecord ReadSymbol(BinaryReader shpReader)
        {
            Point pt = new Point();
            // A point record is just two doubles; it is wrapped as one part holding one point so
            // all shapes share the Points layout.
            pt.X = shpReader.ReadDouble();
            pt.Y = shpReader.ReadDouble();

            // Mock up a list of list so that a symbol can share the same property accessor as a path/surface
            var row = new ShapefileRecord()
            {
                Points = new List<List<Point>>(new List<Point>[] { new List<Point>(new[] { pt }) }),
            };

            return row;
        }

        private static ShapefileRecord ReadPathZ(BinaryReader shpReader)
        {
            int numParts;
            int numPoints;

            // read path information but ignore the bounding box
            ShapefileRecord result = ReadPath(shpReader, out numParts, out numPoints);

            // Read Z bounds
            shpReader.ReadDouble();
            shpReader.ReadDouble();
            // After the XY data come a Z range (2 doubles) and one Z per point, then an M range
            // and one M per point, all discarded. With 5 points that is 14 doubles, or 112 bytes.
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble();
            }

            shpReader.ReadDouble();
            shpReader.ReadDouble();
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble();
            }

            return result;
        }

        private static ShapefileRecord ReadPath(BinaryReader shpReader, out int numParts, out int numPoints)
        {
            Point pt = new Point();

            // discard the bounds
            Point xyMin = new Point();
            // The record's bounding box must be read to advance the stream, but nothing uses it.
            xyMin.X = shpReader.ReadDouble();
            xyMin.Y = shpReader.ReadDouble();

            Point xyMax = new Point();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();
            var bound = new Rect(xyMin.X, xyMin.Y, xyMax.X - xyMin.X, xyMax.Y - xyMin.Y);
            numParts = shpReader.ReadInt32();
            numPoints = shpReader.ReadInt32();
            // Checked before the parts array is allocated, so a corrupt count fails with a clear
            // error instead of a huge allocation.
            CheckPartCounts(shpReader, numParts, numPoints);

            int[] parts = new int[numParts];

            for (int i = 0; i < numParts; i++)
            {
                parts[i] = shpReader.ReadInt32();
            }

            List<List<Point>> points = new List<List<Point>>();
            for (int i = 0; i < numParts; i++)
            {
                int numPointsInPart = GetPointsInPart(parts, i, numParts, numPoints);

                List<Point> pts = new List<Point>(numPointsInPart);
                for (int j = 0; j < numPointsInPart; j++)
                {
                    // Point is a struct, so reusing pt and adding it copies each value.
                    pt.X = shpReader.ReadDouble();
                    pt.Y = shpReader.ReadDouble();
                    pts.Add(pt);
                }

                // Empty parts are dropped, so Points may hold fewer lists than numParts.
                if (pts.Count > 0)
                {
                    points.Add(pts);
                }
            }

            var row = new ShapefileRecord()
            {
                Points = points
            };

            return row;
        }

        private static ShapefileRecord ReadPath(BinaryReader shpReader)
        {
            int numParts;
            int numPoints;
            return ReadPath(shpReader, out numParts, out numPoints);
        }

        private static ShapefileRecord ReadSurfaceZ(BinaryReader shpReader)
        {
            int numParts;
            int numPoints;

            // read path information but ignore the bounding box
            ShapefileRecord result = ReadSurface(shpReader, out numParts, out numPoints);

            // Read Z bounds
            shpReader.ReadDouble();
            shpReader.ReadDouble();
            // Same Z and M trailer as in ReadPathZ, skipped so the stream is at the next record.
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble();
            }

            shpReader.ReadDouble();
            shpReader.ReadDouble();
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble();
            }

            return result;
        }

        private static ShapefileRecord ReadSurface(BinaryReader shpReader)
        {
            int numParts;
            int numPoints;
            return ReadSurface(shpReader, out numParts, out numPoints);
        }

        private static ShapefileRecord ReadSurface(BinaryReader shpReader, out int numParts, out int numPoints)
        {
            Point pt = new Point();

            // discard the bounds
            Point xyMin = new Point();
            xyMin.X = shpReader.ReadDouble();
            xyMin.Y = shpReader.ReadDouble();

            Point xyMax = new Point();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();
            var bound = new Rect(xyMin.X, xyMin.Y, xyMax.X - xyMin.X, xyMax.Y - xyMin.Y);
            numParts = shpReader.ReadInt32();
            numPoints = shpReader.ReadInt32();
            CheckPartCounts(shpReader, numParts, numPoints);

            int[] parts = new int[numParts];

            for (int i = 0; i < numParts; i++)
            {
                parts[i] = shpReader.ReadInt32();
            }

            List<List<Point>> points = new List<List<Point>>();
            for (int i = 0; i < numParts; i++)
            {
                int numPointsInPart = GetPointsInPart(parts, i, numParts, numPoints);

                List<Point> pts = new List<Point>(numPointsInPart);

                // The first vertex of each part is read but not kept; the loop starts at 1. A part
                // of 5 points stores 4.
                pt.X = shpReader.ReadDouble();
                pt.Y = shpReader.ReadDouble();
                for (int j = 1; j < numPointsInPart; j++)
                {
                    pt.X = shpReader.ReadDouble();
                    pt.Y = shpReader.ReadDouble();
                    pts.Add(pt);
                }

                // Parts left with fewer than 2 points, for example a 2-point part that keeps 1,
                // are dropped.
                if (pts.Count > 1)
                {
                    points.Add(pts);
                }
            }

            var row = new ShapefileRecord()
            {
                Points = points
            };

            return row;
        }

        private static void InitDataTypes()
        {
            dbfBaseDataTypes = new Dictionary<char, XBaseDataType>();
            // Only Character, Number, FloatingPoint and Date are handled by ReadShape; the other
            // mapped types pass ReadHeader but throw when a row is read.
            dbfBaseDataTypes['C'] = XBaseDataType.Character;
            dbfBaseDataTypes['N'] = XBaseDataType.Number;
            dbfBaseDataTypes['L'] = XBaseDataType.Logical;
            dbfBaseDataTypes['D'] = XBaseDataType.Date;
            dbfBaseDataTypes['M'] = XBaseDataType.Memo;
            dbfBaseDataTypes['F'] = XBaseDataType.FloatingPoint;
            dbfBaseDataTypes['B'] = XBaseDataType.Binary;
            dbfBaseDataTypes['G'] = XBaseDataType.General;
            dbfBaseDataTypes['P'] = XBaseDataType.Picture;
            dbfBaseDataTypes['Y'] = XBaseDataType.Currency;
            dbfBaseDataTypes['T'] = XBaseDataType.DateTime;
            dbfBaseDataTypes['I'] = XBaseDataType.Integer;
            dbfBaseDataTypes['V'] = XBaseDataType.VariField;
            dbfBaseDataTypes['X'] = XBaseDataType.Variant;
            dbfBaseDataTypes['@'] = XBaseDataType.Timestamp;
            dbfBaseDataTypes['O'] = XBaseDataType.Double;
            dbfBaseDataTypes['+'] = XBaseDataType.AutoIncrement;
        }

        static ShapefileUtil()
        {
            // Runs before any static member is used, so the type table is filled before ReadHeader
            // looks up a field type.
            InitDataTypes();
        }
    }
}
