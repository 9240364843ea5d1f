/*
 * A FrameworkElement that carries any object in a bindable Value dependency property, so XAML can
 * pass data to objects such as validation rules. Value defaults to 0.
 */
using System.Windows;

namespace Titanium.RIAGenerator.Validators
{
    public class ObjectContainer : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(ObjectContainer), new UIPropertyMetadata(0));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
