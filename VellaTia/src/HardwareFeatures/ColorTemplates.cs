using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Colours a gauge arc by the reading's share of the limit the CPU reports: red at or above
    /// the limit, orange from 90 %, else the normal brush. A limit of zero (not read yet) keeps
    /// the normal brush.
    /// </summary>
    [ValueConversion(typeof(float), typeof(Brush))]
    public abstract class LimitColorTemplate : IValueConverter
    {
        protected abstract float Limit { get; }

        public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
        {
            double val = System.Convert.ToDouble(invalue);
            float limit = Limit;
            if (limit <= 0)
                return MainWindow.NormalBrush;
            if (val >= limit)
                return Brushes.Red;
            if (val >= limit * 0.9)
                return Brushes.Orange;
            return MainWindow.NormalBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class PPTColorTemplate : LimitColorTemplate
    {
        protected override float Limit => MainWindow.MainWin.cpu.PPTCurrentLimit;
    }

    public class TDCColorTemplate : LimitColorTemplate
    {
        protected override float Limit => MainWindow.MainWin.cpu.TDCCurrentLimit;
    }

    public class EDCColorTemplate : LimitColorTemplate
    {
        protected override float Limit => MainWindow.MainWin.cpu.EDCCurrentLimit;
    }
}
