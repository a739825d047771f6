/*
 * Turns CPU page bindings into display strings: a power reading, the fields of a ratio entry, a
 * core multiplier scaled by the BCLK slider, and per-core frequencies picked out of observable
 * collections by the binding's converter parameter. Each ConvertBack returns null, so nothing is
 * converted back. The indexed converters need the parameter as a boxed int.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

namespace VellaTia {
    public partial class CPUPage {
        [ValueConversion(typeof(string), typeof(string))]
        public class PowerTemplate : IValueConverter {
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
                decimal decVal;
                // A value that does not parse leaves decVal at 0, so it shows as "0.0"; a null
                // invalue throws on ToString.
                _ = decimal.TryParse(invalue.ToString(), out decVal);

                // From 100 up the fraction is rounded away, e.g. 123.6 gives "124"; below 100 one
                // decimal stays, e.g. 45.27 gives "45.3".
                if (decVal >= 100) {
                    return string.Format("{0:####}", decVal);
                }

                return string.Format("{0:0.0}", decVal);
            }

            public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
                return null;
            }
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class CoreRatioConverter0 : IValueConverter {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
            // invalue must be a boxed RatioStruct; anything else throws InvalidCastException.
            CPU.CPU.RatioStruct rs = (CPU.CPU.RatioStruct)invalue;
            return $"{rs.ratio}x";
        }
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class CoreRatioConverter1 : IValueConverter {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
            CPU.CPU.RatioStruct rs = (CPU.CPU.RatioStruct)invalue;
            return $"{rs.numbers}";
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class CoreRatioConverter2 : IValueConverter {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
            CPU.CPU.RatioStruct rs = (CPU.CPU.RatioStruct)invalue;
            return $"{rs.cores}";
        }
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }


    [ValueConversion(typeof(string), typeof(string))]
    public class CoreActConverter : IValueConverter {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
            double MHzFrequency;

            try {
                // Unboxing needs a boxed double; any failure, including a null page or slider,
                // falls back to 800 MHz.
                MHzFrequency = (double)invalue * CPUPage.cpupage.BCLKslider.Value;
            } catch {
                MHzFrequency = 800.0f;
            }

            // Below 10000 one decimal with a minimum width of 5: 36 × 100 gives "3600.0M" and the
            // fallback gives "800.0M". From 10000 up it shows five whole digits, e.g. 10234.6
            // gives "10235M".
            if (MHzFrequency < 10000) {
                return string.Format("{0,5:#.0}M", MHzFrequency);
            }

            return string.Format("{0:00000}M", MHzFrequency);
        }
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class CoreFrequencyConverter : IValueConverter {
        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture) {
            ObservableCollection<double> ocs = (ObservableCollection<double>)invalue;
            // parameter must be a boxed int inside the collection; F0 rounds, so 3599.6 gives
            // "3600".
            return $"{ocs[(int)parameter]:F0}";
        }
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }


    [ValueConversion(typeof(string), typeof(string))]
    public class EffectiveFrequencyConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values != null) {
                ObservableCollection<double>? occ0 = null, occ1 = null;
                ObservableCollection<byte>? occ2 = null;

                // Any failure is caught and yields an empty string. That covers fewer than three
                // values, a collection of another type (which as turns into null) and an index out
                // of range.
                try {
                    if (values[0] != null) {
                        occ0 = values[0] as ObservableCollection<double>;
                    }
                    if (values[1] != null) {
                        occ1 = values[1] as ObservableCollection<double>;
                    }
                    if (values[2] != null) {
                        occ2 = values[2] as ObservableCollection<byte>;
                    }

                    // A zero in the byte collection at that index shows "Sleep" in place of the
                    // second frequency. For example 3600.4, 1200 and 1 give two columns of width
                    // 8: "    3600     1200".
                    if (occ2[(int)parameter] != 0) {
                        return string.Format("{0,8} {1,8}", occ0[(int)parameter].ToString("F0"), occ1[(int)parameter].ToString("F0"));
                    } else {
                        return string.Format("{0,8} {1,8}", occ0[(int)parameter].ToString("F0"), "Sleep");
                    }
                } catch (Exception) {
                }
            }

            return "";
        }
        public object[]? ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
