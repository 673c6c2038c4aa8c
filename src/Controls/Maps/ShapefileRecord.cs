/*
 * Holds one shape read from a shapefile: its shape type, its points grouped into parts, and its
 * attribute values with their column names and type labels. Replacing Fields or Points raises
 * PropertyChanged. Any collection change inside the current Fields object is also re-raised as a
 * "Fields" change. When Fields is replaced, the old object is unhooked so it no longer notifies
 * this record.
 */
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Maps
{
    [DontObfuscate]
    [WidgetModule("GeographicMap")]
    public class ShapefileRecord : DependencyObject, System.ComponentModel.INotifyPropertyChanged
    {
        private ShapefileRecordFields _Fields;
        private List<List<Point>> _Points;

        public ShapefileRecord()
            : base()
        {
            // Start empty so the reader can append one name and one type label per column, in the
            // same order as the values in Fields.
            FieldsNames = new List<string>();
            FieldsTypes = new List<string>();
        }

        /// <summary>
        /// Returns the type of the shape record
        /// </summary>
        [DontObfuscate]
        public ShapeType ShapeType { get; internal set; }

        /// <summary>
        /// A list of names of the fields
        /// </summary>
        [DontObfuscate]
        public List<string> FieldsNames { get; internal set; }


        /// <summary>
        /// Holds one label per column in Fields order; the reader adds "double", "float", "string"
        /// or "date".
        /// </summary>
        [DontObfuscate]
        public List<string> FieldsTypes { get; internal set; }

        /// <summary>
        /// Gets fields.
        /// </summary>
        public ShapefileRecordFields Fields
        {
            get
            {
                return _Fields;
            }
            set
            {
                // Reference comparison means assigning the same instance again neither notifies
                // nor subscribes twice.
                if (!object.ReferenceEquals(_Fields, value))
                {
                    if (this.Fields != null)
                    {
                        // Unhook the outgoing collection before the swap so its later edits stop
                        // raising "Fields" on this record.
                        this.Fields.CollectionChanged -= this.Fields_CollectionChanged;
                    }
                    _Fields = value;
                    this.OnPropertyChanged("Fields");
                    if (this.Fields != null)
                    {
                        this.Fields.CollectionChanged += this.Fields_CollectionChanged;
                    }
                }
            }
        }

        private void Fields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("Fields");
        }

        /// <summary>
        /// Returns list of points representing the record's shape
        /// </summary>
        [WFSuppressWidgetMember]
        public List<List<Point>> Points
        {
            get
            {
                return _Points;
            }
            set
            {
                // List<T> does not override Equals, so this is a reference check; editing the
                // current lists in place raises nothing.
                if (!object.Equals(Points, value))
                {
                    _Points = value;
                    OnPropertyChanged("Points");
                }
            }
        }

        /// <summary>
        /// Shared by both properties and by the Fields collection forwarder; raises only when a
        /// handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
