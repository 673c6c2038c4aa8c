/*
 * Abstract WPF control base for chart axes that holds three dependency properties: AutoRange,
 * ScrollScale and ScrollPosition. All three share one static change callback. That callback
 * forwards to a virtual instance method, so a subclass reacts to any of them in a single override
 * by checking e.Property. The class also follows the dispose pattern: the public Dispose and the
 * finalizer both go through Dispose(bool). In this base class Dispose(bool) only marks the object
 * as disposed.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace Infragistics
{        
    /// <summary>
    /// Base class for axis controls
    /// </summary>
    public abstract class AxisBase : System.Windows.Controls.Control, IDisposable
    {
        /// <summary>
        /// This flag is set by Dispose(bool) on both the explicit path and the finalizer path, and
        /// it is never reset here.
        /// </summary>
        private bool _disposed = false;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected AxisBase()
        {
        }

        #endregion




        #region AutoRange
        /// <summary>
        /// Identifies the <see cref="AutoRange"/> dependency property;
        /// </summary>
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(bool), typeof(AxisBase), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Gets or sets a boolean value that determines if axis will auto range its Minimum and Maximum values
        /// </summary>
        public bool AutoRange
        {
            // It defaults to true, so a new axis ranges itself automatically unless told
            // otherwise.
            get { return (bool)GetValue(AutoRangeProperty); }
            set { SetValue(AutoRangeProperty, value); }
        }
        #endregion //AutoRange


        #region ScrollScale
        /// <summary>
        /// Identifies the <see cref="ScrollScale"/> dependency property;
        /// </summary>
        public static readonly DependencyProperty ScrollScaleProperty = DependencyProperty.Register("ScrollScale", typeof(double), typeof(AxisBase), new PropertyMetadata((double)1, OnPropertyChanged));

        /// <summary>
        /// Gets or sets a double value that determines what fraction of the total scroll range that the scrollbar thumb occupies.
        /// </summary>
        /// <remarks>
        /// <p class="body">This should be a value between 0 and 1 where 0 means no thumb and 1 means 100% of the scroll range.
        /// Any value higher or lower than this will be clamped to 0 or 1.</p>
        /// </remarks>
        public double ScrollScale
        {
            // It defaults to 1, which by the property's remarks means the thumb spans the whole
            // scroll range.
            get { return (double)GetValue(ScrollScaleProperty); }
            set { SetValue(ScrollScaleProperty, value); }
        }
        #endregion //ScrollScale

        #region ScrollPosition
        /// <summary>
        /// Identifies the <see cref="ScrollPosition"/> dependency property;
        /// </summary>
        public static readonly DependencyProperty ScrollPositionProperty = DependencyProperty.Register("ScrollPosition", typeof(double), typeof(AxisBase), new PropertyMetadata((double)0, OnPropertyChanged));

        /// <summary>
        /// Gets or sets a double value that determines the current position of the thumb of the scroll bar.
        /// </summary>
        /// <remarks>
        /// <p class="body">This should be a value between 0 and 1 where 0 means at the start and 1 means at the end.
        /// Any value higher or lower than this will be clamped to 0 or 1.</p>
        /// </remarks>
        public double ScrollPosition
        {
            // It defaults to 0, which by the property's remarks means the thumb sits at the start.
            get { return (double)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }
        #endregion //ScrollPosition

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast yields null for any object that is not an AxisBase.
            AxisBase instance = d as AxisBase;

            if (d != null)
            {
                // The event arguments carry Property, OldValue and NewValue, so one override can
                // tell which of the three properties changed and by how much.
                instance.OnPropertyChanged(e);
            }
        }

        /// <summary>
        /// Raises when a dependency property changed
        /// </summary>
        protected virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {

        }


        #region Proteced Properties
        /// <summary>
        /// Gets or sets whether this object has been disposed.
        /// </summary>
        protected bool Disposed
        {
            // Derived classes can check this flag to skip work after disposal.
            get { return _disposed; }
            set { _disposed = value; }
        }
        #endregion //Protected Properties

        #region Destructor
        /// <summary>
        /// Called during garbage collection
        /// </summary>
        ~AxisBase()
        {
            // Passing false tells overrides that the call comes from the garbage collector, where
            // other managed objects may already be finalized and should not be touched.
            Dispose(false);
        }
        #endregion //Destructor

        #region Dispose
        /// <summary>
        /// Called by the dispose method to perform cleanup logic specific to classes deriving from <see cref="AxisBase"/>
        /// </summary>
        /// <param name="disposing">true if this method is called from the Dispose method, false if it is called from the <see cref="GC"/></param>
        protected virtual void Dispose(bool disposing)
        {
            // Both paths end here, so an override should call the base method or Disposed will
            // stay false.
            Disposed = true;
        }

        /// <summary>
        /// Implements logic to free resources (and perform other cleanup operations) before the <see cref="AxisBase"/> is reclaimed by garbage collection
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Once Dispose(true) has run, suppressing finalization stops the finalizer from
            // running Dispose(false) a second time.
            GC.SuppressFinalize(this);
        }

        #endregion //Dispose



    }
}
