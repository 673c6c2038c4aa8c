/*
 * Lets an element carry a SafeSetterCollection in the attached Setters property and applies it to
 * the element as soon as it is assigned. The change callback passes the new collection to Apply,
 * which runs each setter's own Apply on the element in collection order. The collection freezes
 * each setter that reports it can be frozen, at the moment it is inserted.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace Infragistics
{
    /// ************************************************************************
    /// <summary>
    ///     Provides a collection of setters that are safe - non-frozen - to 
    ///     manipulate in design, generate in code at runtime, or parse from BAML.
    /// </summary>
    /// ************************************************************************
    public static class SafeSetters
    {
        #region Members

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// The setters dependency property.
        /// </summary>
        /// 
        /// ------------------------------------------------------------------------
        public static readonly DependencyProperty SettersProperty =
            DependencyProperty.RegisterAttached(
            "Setters",
            typeof(SafeSetterCollection),
            typeof(SafeSetters),
            new PropertyMetadata(null, (o, e) => OnSettersChanged( o,
                e.OldValue as SafeSetterCollection, e.NewValue as SafeSetterCollection)));

        #endregion // Members
        #region Methods

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// Sets the value of the attached Setters property on the given element to newValue. 
        /// </summary>
        /// 
        /// ------------------------------------------------------------------------
        public static void SetSetters(DependencyObject target, SafeSetterCollection setters)
        {
            // Assigning a collection fires OnSettersChanged, which applies it immediately.
            // Assigning the same instance again raises no change, so it is not re-applied.
            target.SetValue(SettersProperty, setters);
        }

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// Returns the SafeSetterCollection attached to the given target element. 
        /// </summary>
        /// 
        /// ------------------------------------------------------------------------
        public static SafeSetterCollection GetSetters(DependencyObject target)
        {
            // Returns null when nothing has been set, because the metadata default is null.
            return (SafeSetterCollection)target.GetValue(SettersProperty);
        }

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// Responds to changes in the attached setters property.
        /// </summary>
        /// 
        /// ------------------------------------------------------------------------
        private static void OnSettersChanged(DependencyObject o, SafeSetterCollection oldValue, SafeSetterCollection newValue)
        {
            // Only the new collection is acted on. Values an old collection wrote stay in place,
            // and clearing the property to null changes nothing on the element.
            if ( newValue != null )
            {
                newValue.Apply(o);
            }
        }

        #endregion // Methods
    }

    /// ************************************************************************
    /// <summary>
    /// A collection of SafeSetter objects that ensures that the setters are
    /// not frozen as they are added to the collection. This is a requirement if the
    /// setters are going to be used in design, or referenced from a Baml resource.
    /// </summary>
    /// ************************************************************************
    public class SafeSetterCollection : ObservableCollection<SafeSetter>
    {
        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// Handles an item being inserted into the collection.
        /// </summary>
        /// <param name="index">The index ont ow hich the item is being inserted.</param>
        /// <param name="item">The item being inserted.</param>
        /// 
        /// ------------------------------------------------------------------------
        protected override void InsertItem(int index, SafeSetter item)
        {
            // The base call inserts the setter and raises CollectionChanged before the freeze, so
            // handlers see the setter before it is frozen.
            base.InsertItem(index, item);

            // A setter that cannot freeze is kept in the collection as it is.
            if (item.CanFreeze)
            {
                item.Freeze();
            }
        }


        /// ------------------------------------------------------------------------
        /// <summary>
        /// Applies the setters to the given target element. 
        /// </summary>
        /// <param name="target">The target element.</param>
        /// 
        /// ------------------------------------------------------------------------
        public void Apply(DependencyObject target)
        {
            if (target == null)
            {
                // A null target makes Apply do nothing, rather than passing null to each setter.
                return;
            }

            // Setters run in collection order. Changing the collection during the loop makes the
            // enumerator throw InvalidOperationException.
            foreach (SafeSetter setter in this)
            {
                setter.Apply(target);
            }
        }
    }

    /// ************************************************************************
    /// <summary>
    ///     Sets one dependency property of a target element to a value.
    /// </summary>
    /// ************************************************************************
    public class SafeSetter : Freezable
    {
        /// <summary>
        /// Identifies the Property dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register("Property", typeof(DependencyProperty), typeof(SafeSetter), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Value dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(SafeSetter), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the dependency property that this setter sets.
        /// </summary>
        public DependencyProperty Property
        {
            get { return (DependencyProperty)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that this setter gives the property.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Sets the value on the target element.
        /// </summary>
        public void Apply(DependencyObject target)
        {
            target.SetValue(this.Property, this.Value);
        }

        /// <summary>
        /// Creates a new, empty setter.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new SafeSetter();
        }
    }
}
