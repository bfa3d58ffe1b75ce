/*
 * WPF converter that passes bound values through unchanged but turns null into
 * DependencyProperty.UnsetValue, so the target uses its fallback or default; ConvertBack never
 * writes to the source.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ELBELIA.Common
{
    public class BindingCheckConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
