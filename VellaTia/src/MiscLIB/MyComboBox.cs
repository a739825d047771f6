using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VellaTia.MiscLIB {
    /// <summary>
    /// Base combo box that compares a committed index, ActiveSelectedIndex, with the current
    /// selection. Left and right arrows are hidden by default and the down arrow is shown.
    /// </summary>
    public class MyComboBox : ComboBox {
        #region Dependency Properties
        public static readonly DependencyProperty IsHiddenLeftArrowProperty = DependencyProperty.Register("IsHiddenLeftArrow", typeof(bool), typeof(MyComboBox), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty IsHiddenRightArrowProperty = DependencyProperty.Register("IsHiddenRightArrow", typeof(bool), typeof(MyComboBox), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty IsHiddenDownArrowProperty = DependencyProperty.Register("IsHiddenDownArrow", typeof(bool), typeof(MyComboBox), new FrameworkPropertyMetadata(false));
        #endregion

        #region Variables
        public bool RebootLater;
        public bool needResetting;
        public double WarningPoint;
        public bool ShowWarning = true;
        #endregion

        #region Complex Properties 
        public bool IsHiddenLeftArrow {
            get => (bool)GetValue(IsHiddenLeftArrowProperty);
            set => SetValue(IsHiddenLeftArrowProperty, value);
        }
        public bool IsHiddenRightArrow {
            get => (bool)GetValue(IsHiddenRightArrowProperty);
            set => SetValue(IsHiddenRightArrowProperty, value);
        }
        public bool IsHiddenDownArrow {
            get => (bool)GetValue(IsHiddenDownArrowProperty);
            set => SetValue(IsHiddenDownArrowProperty, value);
        }
        #endregion

        #region Normal Propeties
        public int oldSelectedIndex;
        public int DefaultSelectedIndex;
        public int ActiveSelectedIndex;
        public bool IsChanged;
        #endregion Normal Properties

        #region Overriden Methods
        //Comboboxes are tough to enclose in a button to capture the return key (which is how registry settings are saved).  To get around this,
        //a custom style is used.  The custom enclosing button style was not setting off ButtonBase.Click event (the handled flag was getting set to true, but I don't
        //know where).  It's probably because this button doesn't support the IsDefaulted property or the IsDefaulting event.  So I had to check for keyup for the
        //enter key and simulate a Click of a button that holds a setting in the registry.
        protected override void OnKeyDown(KeyEventArgs e) {
            // Enter with the list open commits the focused item's Content and closes the list. The
            // event is marked handled so base does not also act, and focus returns to the box.
            if(e.Key == Key.Return && IsDropDownOpen) {
                ComboBoxItem item = FocusManager.GetFocusedElement(Window.GetWindow(this)) as ComboBoxItem;
                if(item != null) { this.SelectedItem = item.Content; }
                this.IsDropDownOpen = false;
                e.Handled = true;
                Focus();
            } else {
                base.OnKeyDown(e);
            }
        }
        #endregion

        #region ComboBox Events
        /// <summary>
        /// Commits the current selection. IsChanged stays false until the selection moves away.
        /// </summary>
        internal void SaveIndex() {
            ActiveSelectedIndex = SelectedIndex;
            IsChanged = false;
        }
        /// <summary>
        /// When the index differs, this raises OnSelectionChanged, which clears IsChanged.
        /// </summary>
        internal void RestoreActiveIndex() {
            SelectedIndex = ActiveSelectedIndex;
        }
        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            IsChanged = !(ActiveSelectedIndex == SelectedIndex);
            base.OnSelectionChanged(e);
        }
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e) {
            // With exactly two items, a right-click flips between them while the list is closed.
            // The event still reaches base.
            if (!IsDropDownOpen && Items.Count == 2) {
                //Do the toggle.
                SelectedIndex = (SelectedIndex + 1) % 2;
            }
            base.OnPreviewMouseRightButtonDown(e);
        }
        /// <summary>
        /// Sizes the popup to at most five rows of the toggle button's height, with a 3 px margin
        /// on each side. E.g. 8 items, 24 px high, 100 px wide: outer 106 x 120, inner 100 x 114. A
        /// list with one item or none closes at once.
        /// </summary>
        protected override void OnDropDownOpened(System.EventArgs e) {
            base.OnDropDownOpened(e);
            Border dropDownBorderOut = Template.FindName("dropDownBorderOut", this) as Border;
            // Without this template part nothing is sized, and even a one-item list stays open.
            if(dropDownBorderOut is null) { return; }
            int itemsCount = Items.Count;
            if(itemsCount <= 1) {
                IsDropDownOpen = false;
                return;
            }
            if(itemsCount > 5) {
                itemsCount = 5;
            }
            Border dropDownBorder = Template.FindName("dropDownBorder", this) as Border;
            ToggleButton toggleButton = Template.FindName("toggleButton", this) as ToggleButton;
            Popup popup = Template.FindName("PART_Popup", this) as Popup;
            dropDownBorder.Width = toggleButton.ActualWidth;
            dropDownBorderOut.Width = toggleButton.ActualWidth + 6;
            dropDownBorderOut.Height = itemsCount * toggleButton.ActualHeight;
            dropDownBorder.Height = dropDownBorderOut.Height - 6;
            popup.VerticalOffset = 3;
        }
        #endregion ComboBox Events
    }
}
