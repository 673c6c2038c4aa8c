/*
 * Abstract WPF control that carries a stripe's stroke brush, stroke thickness and fill brush as
 * dependency properties, so derived stripe controls can be configured from XAML or styles. The
 * defaults are a gray stroke, a thickness of 1.0 and a light-gray fill. Every property registers
 * the same change callback, whose body is empty, so changing a value runs no code in this class.
 * Any visual effect comes from whatever template or subclass reads the properties.
 */
using System.Linq;
using System.Windows;
using Infragistics;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace Infragistics
{
    /// <summary>
    /// This class wraps an FrameworkElement visualization so it can easily be configured from XAML.
    /// </summary>
	public abstract class StripeBase : System.Windows.Controls.Control
	{
		#region Constructor


		protected StripeBase() 
		{
			// The key is typeof(StripeBase), not GetType(), so derived classes look up the
			// StripeBase default style unless they set their own key.
			this.DefaultStyleKey = typeof(StripeBase);
		}
		#endregion Constructor



        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #region Stroke
        /// <summary>
        /// The Identifier for Stroke Dependency Property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(System.Windows.Media.Brush), typeof(StripeBase), new PropertyMetadata(new System.Windows.Media.SolidColorBrush(Colors.Gray), OnPropertyChanged));

        /// <summary>
		/// Gets or sets the border brush.
		/// </summary>
		/// <value>The border brush.</value>
		public Brush Stroke {
			// The value may come from a local setting, a style or the gray default brush
			// registered on StrokeProperty.
			get { return (Brush)this.GetValue( StrokeProperty ); }
			set { this.SetValue( StrokeProperty, value ); }
		}
        #endregion //Stroke

        #region StrokeThickness
        /// <summary>
        /// The Identifier for StrokeThickness Dependency Property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(StripeBase), new PropertyMetadata(1.0, OnPropertyChanged));

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        public double StrokeThickness
        {
            // It defaults to 1.0, and the stored value is not validated here.
            get { return (double)this.GetValue(StrokeThicknessProperty); }
            set { this.SetValue(StrokeThicknessProperty, value); }
        }

        #endregion //StrokeThickness


        #region Fill
        /// <summary>
        /// The Identifier for Fill Dependency Property.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(System.Windows.Media.Brush), typeof(StripeBase), new PropertyMetadata(new System.Windows.Media.SolidColorBrush(Colors.LightGray), OnPropertyChanged));

        /// <summary>
        /// Gets or sets the fill brush.
        /// </summary>
        public Brush Fill
        {
            // It defaults to a light-gray solid brush when nothing else supplies a value.
            get { return (Brush)this.GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }
        #endregion // Fill


	}
}
