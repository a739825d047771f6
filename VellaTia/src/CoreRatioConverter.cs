/*
 * Turns a boxed uint ratio into display text with an x suffix for WPF bindings, and returns null
 * for any conversion back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VellaTia
{
    [ValueConversion (typeof (string), typeof (string))]
    public class CoreRatioConverter : IValueConverter
    {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast requires a boxed uint: 45 gives "45x", and any other boxed type
            // throws.
            return String.Format("{0}x", (uint)invalue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
