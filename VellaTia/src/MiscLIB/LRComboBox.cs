/*
 * A combo box stepped by two template arrows: a click moves the selection by SmallChangeIndex and
 * a double click by LargeChangeIndex, each clamped to the first and last item. Value holds the
 * selected value parsed as a double.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VellaTia.MiscLIB {
    public class LRComboBox : MyComboBox {
        #region Dependency Property
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(LRComboBox), new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// Registered as SmallChange and LargeChange, though the wrappers are named
        /// SmallChangeIndex and LargeChangeIndex.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(int), typeof(LRComboBox), new FrameworkPropertyMetadata(1));
        public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register("LargeChange", typeof(int), typeof(LRComboBox), new FrameworkPropertyMetadata(100));
        #endregion

        #region Properties
        public double Value {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int SmallChangeIndex {
            get => (int)GetValue(SmallChangeProperty);
            set => SetValue(SmallChangeProperty, value);
        }
        public int LargeChangeIndex {
            get => (int)GetValue(LargeChangeProperty);
            set => SetValue(LargeChangeProperty, value);
        }
        #endregion

        #region Constructor
        public LRComboBox() { }
        #endregion

        #region ComboBox Events
        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            // A null or non-numeric selection parses to 0, so Value becomes 0.0 instead of keeping
            // the old number.
            double.TryParse(SelectedValue?.ToString(), out double num);
            Value = num;
            base.OnSelectionChanged(e);
        }
        #endregion

        #region LRComboBox Events
        /// <summary>
        /// Example: index 40 with LargeChangeIndex 100 goes to 0.
        /// </summary>
        internal void OnDecDoubleClicked(object sender, MouseButtonEventArgs e) {
            if (this.SelectedIndex - this.LargeChangeIndex >= 0) {
                this.SelectedIndex -= this.LargeChangeIndex;
            } else {
                this.SelectedIndex = 0;
            }
        }

        internal void OnDecClicked(object sender, RoutedEventArgs e) {
            if (this.SelectedIndex - this.SmallChangeIndex >= 0) {
                this.SelectedIndex -= this.SmallChangeIndex;
            } else {
                this.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// With the default ClickMode a double click also fires Click on both releases, so from
        /// index 5 with steps 1 and 100 and 300 items the selection moves to 6, then 106, then 107.
        /// With no items the clamp sets -1, clearing the selection.
        /// </summary>
        internal void OnIncDoubleClicked(object sender, MouseButtonEventArgs e) {
            if (this.SelectedIndex + this.LargeChangeIndex < this.Items.Count) {
                this.SelectedIndex += this.LargeChangeIndex;
            } else {
                this.SelectedIndex = this.Items.Count - 1;
            }
        }

        /// <summary>
        /// Single step; at the last item a further click leaves the selection there.
        /// </summary>
        internal void OnIncClicked(object sender, RoutedEventArgs e) {
            if (this.SelectedIndex + this.SmallChangeIndex < this.Items.Count) {
                this.SelectedIndex += this.SmallChangeIndex;
            } else {
                this.SelectedIndex = this.Items.Count - 1;
            }
        }
        #endregion LRComboBox Events

        #region Overriden Methods
        /// <summary>
        /// Both template buttons are required here: they are not null-checked before subscribing.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            Button arrowLeft = Template.FindName("CorearrowLeft", this) as Button;
            Button arrowRight = Template.FindName("CorearrowRight", this) as Button;
            arrowLeft.MouseDoubleClick += new MouseButtonEventHandler(this.OnDecDoubleClicked);
            arrowLeft.Click += new RoutedEventHandler(this.OnDecClicked);
            arrowRight.MouseDoubleClick += new MouseButtonEventHandler(this.OnIncDoubleClicked);
            arrowRight.Click += new RoutedEventHandler(this.OnIncClicked);
        }
        #endregion
    }
}
