/*
 * A button whose template arrow toggles its ContextMenu, with IsContextMenuOpen mirroring the
 * menu's state in both directions. Setting the property opens or closes the menu through
 * OnIsContextMenuOpenChanged. An arrow click flips the menu and writes the result back with
 * SetCurrentValue, which leaves any binding on the property in place. Items forwards to the menu's
 * items, so XAML content ends up in the menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.ComponentModel;
using System;

namespace VellaTia.MiscLIB {
    [TemplatePart(Name = "arrow", Type = typeof(Button))]
    [DefaultProperty("Items")]
    [ContentProperty("Items")]
    public class FanControlButton : Button {
        #region DependencyProperty        
        public static readonly DependencyProperty IsContextMenuOpenProperty = DependencyProperty.Register("IsContextMenuOpen", typeof(bool), typeof(FanControlButton), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsContextMenuOpenChanged)));
        public static readonly DependencyProperty IsDropDownProperty = DependencyProperty.Register("IsDropDown", typeof(bool), typeof(FanControlButton), new PropertyMetadata(false));
        #endregion

        #region Properties
        public bool IsContextMenuOpen {
            get { return (bool)this.GetValue(IsContextMenuOpenProperty); }
            set { this.SetValue(IsContextMenuOpenProperty, value); }
        }
        public ItemCollection Items { get { return ContextMenu.Items; } }

        public bool IsDropDown {
            get { return (bool)GetValue(IsDropDownProperty); }
            set { SetValue(IsDropDownProperty, value); }
        }
        #endregion

        static FanControlButton() {
        }

        #region ContextMenu show/hide
        /// <summary>
        /// Acts only when the menu's IsOpen differs, so the write-back from OnDropdown does not
        /// toggle the menu a second time.
        /// </summary>
        private static void OnIsContextMenuOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            FanControlButton fan = (FanControlButton)d;
            if (fan.ContextMenu == null) { return; }
            bool value = (bool)e.NewValue;
            if (value && !fan.ContextMenu.IsOpen) {
                fan.ContextMenu.IsOpen = true;
            } else if (!value && fan.ContextMenu.IsOpen) {
                fan.ContextMenu.IsOpen = false;
            }
        }

        private void OnDropdown() {
            if (ContextMenu == null) { return; }
            // PlacementTarget anchors the popup to this button.
            ContextMenu.PlacementTarget = this;
            // Toggles from the menu's own IsOpen and keeps IsContextMenuOpen in step with it.
            bool open = !ContextMenu.IsOpen;
            ContextMenu.IsOpen = open;
            SetCurrentValue(IsContextMenuOpenProperty, open);
        }

        private void Dropdown_Click(object sender, RoutedEventArgs e) {
            OnDropdown();
        }

        /// <summary>
        /// Same visibility rule as OnApplyTemplate, for use after the ContextMenu is set or removed
        /// later; Hidden still keeps the arrow's layout space.
        /// </summary>
        internal void Refresh() {
            if (Template.FindName("FANarrow", this) is ButtonBase fanArrow) {
                if (ContextMenu == null) {
                    fanArrow.Visibility = Visibility.Hidden;
                } else {
                    fanArrow.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The template part looked up is FANarrow, and any ButtonBase will do.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            if (Template.FindName("FANarrow", this) is ButtonBase fanArrow) {
                fanArrow.Click += new RoutedEventHandler(Dropdown_Click);
                if (ContextMenu == null) {
                    fanArrow.Visibility = Visibility.Hidden;
                } else {
                    fanArrow.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Right button down and up are marked handled and base is not called, so neither travels
        /// further up the tree.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e) {
            e.Handled = true;
        }
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e) {
            e.Handled = true;
        }
        #endregion
    }
}
