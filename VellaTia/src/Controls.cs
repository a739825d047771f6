/*
 * Two WPF scroll controls, one derived from ScrollViewer and one from ScrollBar, each add a bool
 * dependency property named DisplayIt that defaults to false, so XAML styles, triggers and
 * bindings can set or read it like any built-in property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VellaTia
{
    public class HScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Registered with this class as owner, so this DisplayIt and the one on HScrollBar are
        /// separate properties despite the shared name; each change invokes the callback below.
        /// </summary>
        public static readonly DependencyProperty DisplayItProperty = DependencyProperty.Register("DisplayIt", typeof(bool), typeof(HScrollViewer), new PropertyMetadata(false, new PropertyChangedCallback(DisplatItChangedCallback)));
        public bool DisplayIt
        {
            get { return (bool)GetValue(DisplayItProperty); }
            set { SetValue(DisplayItProperty, value); }
        }
        private static void DisplatItChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
        }
    }

    public class HScrollBar : ScrollBar
    {
        public static readonly DependencyProperty DisplayItProperty = DependencyProperty.Register("DisplayIt", typeof(bool), typeof(HScrollBar), new PropertyMetadata(false, new PropertyChangedCallback(DisplatItChangedCallback)));
        public bool DisplayIt
        {
            get { return (bool)GetValue(DisplayItProperty); }
            set { SetValue(DisplayItProperty, value); }
        }
        private static void DisplatItChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
    }

}
