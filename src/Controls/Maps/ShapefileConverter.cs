/*
 * Loads a shapefile's geometry (.shp) and attribute table (.dbf) from two URIs and exposes the
 * parsed records as a list that raises collection-change events. Setting either source goes
 * through PropertyUpdated. Once both sources are non-null, ImportAsync fetches both streams
 * through MultiUriProcessor, copies a non-seekable .shp stream into memory and hands both readers
 * to ParseShapes. ParseShapes clears the list, reads the header into ShapeHeader and WorldRect,
 * then reads records until the stream ends. ImportCompleted reports the end of the import along
 * with any load or parse error.
 */
using Infragistics.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Resources;

namespace Infragistics.Controls.Maps
{
    [DontObfuscate]
    [WidgetModule("GeographicMap")]
    public class ShapefileConverter : DependencyObjectNotifier, IList<ShapefileRecord>, INotifyCollectionChanged
    {
        /// <summary>
        /// Backing value for WorldRect; only ParseShapes sets it, from the header bounds.
        /// </summary>
        private Rect _worldRect;
        private const string WorldRectPropertyName = nameof(WorldRect);
        private const string ShapefileSourcePropertyName = nameof(ShapefileSource);
        private const string DatabaseSourcePropertyName = nameof(DatabaseSource);
        /// <summary>
        /// Holds the parsed records; every IList member of this class forwards to it.
        /// </summary>
        private ObservableCollection<ShapefileRecord> _records;

        public ShapefileConverter()
        {
            // Created up front so list members work before any import. Each change is re-raised
            // with the converter as sender, so bound views see each record added during parsing.
            Records = new ObservableCollection<ShapefileRecord>();
            Records.CollectionChanged += (sender, e) =>
            {
                if (CollectionChanged != null)
                {
                    CollectionChanged(this, e);
                }
            };
        }

        /// <summary>
        /// Gets the WorldRect of the shapefile
        /// </summary>
        [DontObfuscate]
        public Rect WorldRect
        {
            get
            {
                return _worldRect;
            }

            private set
            {
                // Notifies only on a real change; PropertyUpdated with this name skips the import
                // branch and just raises property-changed.
                if (_worldRect != value)
                {
                    var old = _worldRect;
                    _worldRect = value;
                    PropertyUpdated(WorldRectPropertyName, old, _worldRect);
                }
            }
        }

        /// <summary>
        /// Returns the type of shape in the shapefile from the header
        /// </summary>
        [DontObfuscate]
        public ShapeType ShapeType
        {
            get
            {
                // ShapeHeader stays null until a header has been read, so this getter throws
                // NullReferenceException before the first import reaches ReadHeader.
                return ShapeHeader.ShapeType;
            }
        }

        /// <summary>
        ///  Returns the header containing the file information
        /// </summary>
        [DontObfuscate]
        public Header ShapeHeader { get; private set; }

        /// <summary>
        /// Gets or sets the uri representing the SHP file.
        /// </summary>
        [DontObfuscate]
        public Uri ShapefileSource
        {
            get { return (Uri)GetValue(ShapefileSourceProperty); }
            set { SetValue(ShapefileSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the uri representing the DBF file.
        /// </summary>
        [DontObfuscate]
        public Uri DatabaseSource
        {
            get { return (Uri)GetValue(DatabaseSourceProperty); }
            set { SetValue(DatabaseSourceProperty, value); }
        }

        private void PropertyUpdated(string propertyName, object oldValue, object newValue)
        {
            // Setting the first source while the other is null does nothing. Once both are set,
            // each later change of either one starts a fresh import.
            if (propertyName == ShapefileSourcePropertyName || propertyName == DatabaseSourcePropertyName)
            {
                if (ShapefileSource != null && DatabaseSource != null)
                {
                    // Not awaited; results arrive through the collection events and
                    // ImportCompleted.
                    ImportAsync();
                }
            }

            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Event fired when the shapefile import has completed.
        /// </summary>
        public event AsyncCompletedEventHandler ImportCompleted;

        private void OnImportCompleted(AsyncCompletedEventArgs e)
        {
            if (ImportCompleted != null)
            {
                ImportCompleted(this, e);
            }
        }

        private void ImportAsync()
        {
            // Both readers come back in one result keyed by Uri; the handler below matches them
            // against the current source properties.
            MultiUriProcessor processor = new MultiUriProcessor(new[] { ShapefileSource, DatabaseSource });
            processor.GetBinaryReadersCompleted += (sender, e) =>
            {
                // When loading fails, every reader that did open is closed and the error is
                // reported without parsing.
                if (e.Error != null)
                {
                    // A source that failed to load ends the import with its error.
                    foreach (BinaryReader reader in e.Result.Values)
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                    }
                    OnImportCompleted(new AsyncCompletedEventArgs(e.Error, false, null));
                    return;
                }
                Exception error = null;
                BinaryReader shpReader = null;
                BinaryReader dbfReader = null;
                // Readers are picked by equality with the current properties, so a source changed
                // mid-load may leave a reader unmatched and null.
                var uris = e.Result.Keys;
                foreach (var uri in uris)
                {
                    if (uri == ShapefileSource)
                    {
                        shpReader = e.Result[uri];
                    }
                    if (uri == DatabaseSource)
                    {
                        dbfReader = e.Result[uri];
                    }
                }

                using (shpReader)
                {
                    // ParseShapes relies on BaseStream.Position and Length, so a forward-only
                    // stream is first copied into a MemoryStream in 512-byte chunks, rewound and
                    // wrapped in a new reader.
                    if (!shpReader.BaseStream.CanSeek)
                    {
                        MemoryStream seekableStreamCopy = new MemoryStream();
                        byte[] buffer = new byte[512];
                        // Starts at 1 only so the loop runs; it stops once Read returns 0 at end
                        // of stream.
                        int bytesRead = 1;
                        while (bytesRead > 0)
                        {
                            bytesRead = shpReader.Read(buffer, 0, buffer.Length);
                            seekableStreamCopy.Write(buffer, 0, bytesRead);
                        }

                        seekableStreamCopy.Seek(0, SeekOrigin.Begin);
                        shpReader = new BinaryReader(seekableStreamCopy);
                    }
                    // Parse failures are caught here so they reach callers through ImportCompleted
                    // rather than escaping the callback; records read before the failure stay in
                    // the list.
                    try
                    {
                        ParseShapes(shpReader, dbfReader);
                    }
                    catch (Exception ex)
                    {
                        // A malformed file still closes the readers and ends the import, with
                        // its error.
                        error = ex;
                    }
                    if (!shpReader.BaseStream.CanSeek)
                    {
                        shpReader.Close();
                    } 
                }

                // The .dbf reader is closed whether or not parsing succeeded.
                if (dbfReader != null)
                {
                    dbfReader.Close();
                    dbfReader.Dispose();
                }
                // A null error means every record up to the end of the .shp stream was read.
                OnImportCompleted(new AsyncCompletedEventArgs(error, false, null));
            };

            processor.GetBinaryReadersAsync();
        }

        /// <summary>
        /// Clears first so a re-import replaces rather than appends. ReadHeader leaves both readers
        /// at their first record, and each ReadShape consumes one .shp record and its matching .dbf
        /// row. Position and Length are re-read after every record, and the loop ends once the
        /// position reaches the length.
        /// </summary>
        private void ParseShapes(BinaryReader shpReader, BinaryReader dbfReader)
        {
            Records.Clear();
            ShapeHeader = ShapefileUtil.ReadHeader(shpReader, dbfReader);
            WorldRect = ShapeHeader.Bounds;
            var curPos = shpReader.BaseStream.Position;
            var end = shpReader.BaseStream.Length;
            while (curPos < end)
            {
                ShapefileRecord row = ShapefileUtil.ReadShape(ShapeHeader, shpReader, dbfReader);
                Records.Add(row);
                curPos = shpReader.BaseStream.Position;
                end = shpReader.BaseStream.Length;
            }
        }

        /// <summary>
        /// Identifies the ShapefileSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapefileSourceProperty =
            DependencyProperty.Register(ShapefileSourcePropertyName, typeof(Uri), typeof(ShapefileConverter),
                new PropertyMetadata(null,
                    (sender, e) => (sender as ShapefileConverter).PropertyUpdated(ShapefileSourcePropertyName, e.OldValue, e.NewValue)));

        /// <summary>
        /// Identifies the DatabaseSource dependency property.
        /// </summary>
        public static readonly DependencyProperty DatabaseSourceProperty =
            DependencyProperty.Register(DatabaseSourcePropertyName, typeof(Uri), typeof(ShapefileConverter),
                new PropertyMetadata(null,
                    (sender, e) => (sender as ShapefileConverter).PropertyUpdated(DatabaseSourcePropertyName, e.OldValue, e.NewValue)));

        [DontObfuscate]
        private ObservableCollection<ShapefileRecord> Records
        {
            get
            {
                return _records;
            }

            set
            {
                _records = value;
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #region Implementation of IList<ShapefileRecord>

        public int IndexOf(ShapefileRecord item)
        {
            return _records.IndexOf(item);
        }

        public void Insert(int index, ShapefileRecord item)
        {
            _records.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _records.RemoveAt(index);
        }

        public ShapefileRecord this[int index]
        {
            get
            {
                return _records[index];
            }
            set
            {
                _records[index] = value;
            }
        }

        public void Add(ShapefileRecord item)
        {
            _records.Add(item);
        }

        public void Clear()
        {
            _records.Clear();
        }

        public bool Contains(ShapefileRecord item)
        {
            return _records.Contains(item);
        }

        public void CopyTo(ShapefileRecord[] array, int arrayIndex)
        {
            _records.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _records.Count; }
        }

        public bool IsReadOnly
        {
            // Reports read-only status through the non-generic IList view of the inner collection.
            get { return ((IList)_records).IsReadOnly; }
        }

        public bool Remove(ShapefileRecord item)
        {
            return _records.Remove(item);
        }

        public IEnumerator<ShapefileRecord> GetEnumerator()
        {
            return _records.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _records.GetEnumerator();
        }

        #endregion
    }

}
