/*
 * Button for a group of CPU cores whose behavior OnApplyTemplate picks from its Name. A GroupRatio
 * or GroupNumbers prefix selects the handler set, and the rest of the name becomes the group index
 * stored in Tag. Arrow clicks, wheel turns over the content and numpad plus or minus parse that
 * index and call one of four procedures that edit MainWindow.MainWin.cpu.rtStruct in place. Each
 * completed edit calls CPUPage.cpupage.CoreButton_Click, plus RefreshCoreButton when an element
 * was removed. IsContextMenuOpen mirrors the ContextMenu's open state, and Items exposes that
 * menu's items.
 */
using VellaTia.CPU;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VellaTia.MiscLIB
{
    /// <summary>
    /// ContentProperty and DefaultProperty name Items, so child elements written inside this button
    /// in XAML are added to its ContextMenu instead of becoming its Content.
    /// </summary>
    [TemplatePart(Name = "arrow", Type = typeof(Button))]

    [System.Windows.Markup.ContentProperty("Items")]
    [System.ComponentModel.DefaultProperty("Items")]
    public class CoreControlButton : Button
    {
        public static readonly DependencyProperty IsContextMenuOpenProperty;
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty TitleFontSizeProperty;
        public static readonly DependencyProperty IsDropDownProperty;

        public static readonly DependencyProperty IsHiddenLeftArrowProperty;
        public static readonly DependencyProperty IsHiddenRightArrowProperty;
        public static readonly DependencyProperty IsHiddenDownArrowProperty;

        static CoreControlButton()
        {
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(CoreControlButton));
            TitleFontSizeProperty = DependencyProperty.Register("TitleFontSize", typeof(double), typeof(CoreControlButton));
            IsDropDownProperty = DependencyProperty.Register("IsDropDown", typeof(bool), typeof(CoreControlButton));

            IsHiddenLeftArrowProperty = DependencyProperty.Register("IsHiddenLeftArrow", typeof(bool), typeof(CoreControlButton));
            IsHiddenRightArrowProperty = DependencyProperty.Register("IsHiddenRightArrow", typeof(bool), typeof(CoreControlButton));
            IsHiddenDownArrowProperty = DependencyProperty.Register("IsHiddenDownArrow", typeof(bool), typeof(CoreControlButton));

            // Only this property gets a change callback; the others are registered without
            // metadata, so they default to null for Title, 0 for TitleFontSize and false for the
            // flags.
            IsContextMenuOpenProperty = DependencyProperty.Register("IsContextMenuOpen", typeof(bool), typeof(CoreControlButton), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsContextMenuOpenChanged)));
        }
        /// <summary>
        /// Opens or closes the ContextMenu to match the new value, setting IsOpen only when it
        /// differs; with no ContextMenu the change is ignored.
        /// </summary>
        private static void OnIsContextMenuOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (CoreControlButton)d;
            if (obj.ContextMenu == null)
                return;
            var isOpen = (bool)e.NewValue;
            if (isOpen && !obj.ContextMenu.IsOpen)
            {
                obj.ContextMenu.IsOpen = true;
            }
            else if (!isOpen && obj.ContextMenu.IsOpen)
            {
                obj.ContextMenu.IsOpen = false;
            }
        }
        /// <summary>
        /// Anchors the menu to this button, then opens it when IsContextMenuOpen is false and
        /// closes it when true.
        /// </summary>
        private void OnDropdown()
        {
            if (this.ContextMenu == null)
                return;
            this.ContextMenu.PlacementTarget = this;
            this.ContextMenu.IsOpen = !this.IsContextMenuOpen;
        }
        private void Dropdown_Click(object sender, RoutedEventArgs e)
        {
            OnDropdown();
        }

        /// <summary>
        /// Lowers group i's ratio by one. It merges on equality with group i+1 here, and the
        /// raising procedure merges with i-1, so rtStruct is treated as ordered by falling ratio.
        /// </summary>
        private void GroupRatio_CorearrowLeft_proc(int i)
        {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            // At 8 or below nothing changes, and CoreButton_Click is not called.
            if (cpu.rtStruct[i].ratio > 8)
            {
                if (i == cpu.rtStruct.Count - 1)
                {
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                    {
                        ratio = cpu.rtStruct[i].ratio - 1,
                        numbers = cpu.rtStruct[i].numbers,
                        cores = cpu.rtStruct[i].cores
                    };
                }
                else if ((cpu.rtStruct[i].ratio - 1 == cpu.rtStruct[i + 1].ratio))
                {
                    // Lowering onto the next group's ratio merges the pair, keeping the later
                    // group's numbers and the summed cores. Example: [{45, 2, 2}, {44, 8, 6}] as
                    // {ratio, numbers, cores} becomes [{44, 8, 8}].
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                    {
                        ratio = cpu.rtStruct[i].ratio - 1,
                        numbers = cpu.rtStruct[i + 1].numbers,
                        cores = cpu.rtStruct[i].cores + cpu.rtStruct[i + 1].cores
                    };
                    // The list has shrunk, so the buttons are rebuilt through RefreshCoreButton
                    // before the common refresh below.
                    cpu.rtStruct.RemoveAt(i + 1);
                    CPUPage.cpupage.RefreshCoreButton();
                }
                else
                {
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                    {
                        ratio = cpu.rtStruct[i].ratio - 1,
                        numbers = cpu.rtStruct[i].numbers,
                        cores = cpu.rtStruct[i].cores
                    };
                }
                CPUPage.cpupage.CoreButton_Click(null, null);
            }
        }
        /// <summary>
        /// Raises group i's ratio by one, up to 99, merging into group i-1 when the ratios meet.
        /// Group 0 has no neighbour above it, so it is only raised.
        /// </summary>
        private void GroupRatio_CorearrowRight_proc(int i)
        {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            if (cpu.rtStruct[i].ratio < 99)
            {
                if (i > 0)
                {
                    if (cpu.rtStruct[i].ratio + 1 == cpu.rtStruct[i - 1].ratio)
                    {
                        // Example: raising index 1 of [{50, 2, 2}, {49, 8, 6}] gives [{50, 8, 8}].
                        // The numbers value comes from group i, the cores are summed, and group
                        // i-1 is removed, so the merged group ends up at index i-1.
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                        {
                            ratio = cpu.rtStruct[i].ratio + 1,
                            numbers = cpu.rtStruct[i].numbers,
                            cores = cpu.rtStruct[i].cores + cpu.rtStruct[i - 1].cores
                        };
                        cpu.rtStruct.RemoveAt(i - 1);
                        CPUPage.cpupage.RefreshCoreButton();
                    }
                    else
                    {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                        {
                            ratio = cpu.rtStruct[i].ratio + 1,
                            numbers = cpu.rtStruct[i].numbers,
                            cores = cpu.rtStruct[i].cores 
                        };
                    }
                }
                else
                {
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct
                    {
                        ratio = cpu.rtStruct[i].ratio + 1,
                        numbers = cpu.rtStruct[i].numbers,
                        cores = cpu.rtStruct[i].cores 
                    };
                }
                CPUPage.cpupage.CoreButton_Click(null, null);
            }
        }
        /// <summary>
        /// Moves one core from group i to group i+1. These edits keep numbers as the running total
        /// of cores through each group, as long as the list starts out that way. Example: [{50, 2,
        /// 2}, {45, 8, 6}] becomes [{50, 1, 1}, {45, 8, 7}].
        /// </summary>
        private void GroupNumbers_CorearrowLeft_proc(int i)
        {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            // The last group has no successor to take the core, so nothing happens and no refresh
            // is called.
            if (i + 1 >= cpu.rtStruct.Count)
                return;
            cpu.rtStruct[i] = new CPU.CPU.RatioStruct
            {
                ratio = cpu.rtStruct[i].ratio,
                numbers = cpu.rtStruct[i].numbers - 1,
                cores = cpu.rtStruct[i].cores- 1,
            };
            cpu.rtStruct[i + 1] = new CPU.CPU.RatioStruct
            {
                ratio = cpu.rtStruct[i + 1].ratio,
                numbers = cpu.rtStruct[i + 1].numbers,
                cores = cpu.rtStruct[i + 1].cores + 1,
            };
            // An emptied group is removed, which leaves its successor at index i.
            if (cpu.rtStruct[i].cores == 0)
            {
                cpu.rtStruct.RemoveAt(i);
                CPUPage.cpupage.RefreshCoreButton();
            }
            CPUPage.cpupage.CoreButton_Click(null, null);
        }
        /// <summary>
        /// Reverse of the move above: one core goes from group i+1 to group i, and group i+1 is
        /// dropped once its cores reach 0. The indexer reads need a group at i+1.
        /// </summary>
        private void GroupNumbers_CorearrowRight_proc(int i)
        {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            cpu.rtStruct[i] = new CPU.CPU.RatioStruct
            {
                ratio = cpu.rtStruct[i].ratio,
                numbers = cpu.rtStruct[i].numbers + 1,
                cores = cpu.rtStruct[i].cores + 1,
            };
            cpu.rtStruct[i + 1] = new CPU.CPU.RatioStruct
            {
                ratio = cpu.rtStruct[i + 1].ratio,
                numbers = cpu.rtStruct[i + 1].numbers,
                cores = cpu.rtStruct[i + 1].cores - 1,
            };
            if (cpu.rtStruct[i+1].cores == 0)
            {
                cpu.rtStruct.RemoveAt(i+1);
                CPUPage.cpupage.RefreshCoreButton();
            }
            CPUPage.cpupage.CoreButton_Click(null, null);
        }

        /// <summary>
        /// Tag holds the index written in OnApplyTemplate; a Tag that does not parse as an integer
        /// makes the click do nothing.
        /// </summary>
        private void OnGroupRatioArrowLeftClicked(object sender, System.EventArgs args)
        {
            string _tag = (sender as Button).Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                GroupRatio_CorearrowLeft_proc(i);
            }
        }
        private void OnGroupRatioArrowRightClicked(object sender, System.EventArgs args)
        {
            string _tag = (sender as Button).Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                GroupRatio_CorearrowRight_proc(i);
            }
        }
        private void OnGroupNumbersArrowLeftClicked(object sender, System.EventArgs args)
        {
            string _tag = (sender as Button).Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                GroupNumbers_CorearrowLeft_proc(i);
            }
        }
        private void OnGroupNumbersArrowRightClicked(object sender, System.EventArgs args)
        {
            string _tag = (sender as Button).Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                GroupNumbers_CorearrowRight_proc(i);
            }
        }
        /// <summary>
        /// A negative Delta (wheel toward the user) lowers the ratio, and any other Delta raises
        /// it. Exceptions from the procedures are swallowed, and the finally marks the event
        /// handled, so the matching bubbling wheel event arrives already handled.
        /// </summary>
        private void OnGroupRatioMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                string _tag = (sender as ContentPresenter).Tag.ToString();
                int i = 0;
                if (Int32.TryParse(_tag, out i))
                {
                    if (e.Delta < 0)
                    {
                        GroupRatio_CorearrowLeft_proc(i);
                    }
                    else
                    {
                        GroupRatio_CorearrowRight_proc(i);
                    }
                }
            }
            catch { }
            finally { e.Handled = true; }
        }
        /// <summary>
        /// Same wheel mapping for core moves: a negative Delta passes a core to the next group, and
        /// any other Delta pulls one from it.
        /// </summary>
        private void OnGroupNumbersMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                string _tag = (sender as ContentPresenter).Tag.ToString();
                int i = 0;
                if (Int32.TryParse(_tag, out i))
                {
                    if (e.Delta < 0)
                    {
                        GroupNumbers_CorearrowLeft_proc(i);
                    }
                    else
                    {
                        GroupNumbers_CorearrowRight_proc(i);
                    }
                }
            }
            catch { }
            finally { e.Handled = true; }
        }
        /// <summary>
        /// Reads the index from this button's own Tag, not the sender's. Key.Add and Key.Subtract
        /// are the numeric keypad plus and minus keys, and all other keys are ignored.
        /// </summary>
        private void OnGroupRatioKeyUp(object sender, KeyEventArgs e)
        {
            string _tag = this.Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                if (e.Key == Key.Add)
                {
                    GroupRatio_CorearrowRight_proc(i);
                }
                else if (e.Key == Key.Subtract)
                {
                    GroupRatio_CorearrowLeft_proc(i);
                }
            }
        }
        private void OnGroupNumbersKeyUp(object sender, KeyEventArgs e)
        {
            string _tag = this.Tag.ToString();
            int i = 0;
            if (Int32.TryParse(_tag, out i))
            {
                if (e.Key == Key.Add)
                {
                    GroupNumbers_CorearrowRight_proc(i);
                }
                else if (e.Key == Key.Subtract)
                {
                    GroupNumbers_CorearrowLeft_proc(i);
                }
            }
        }

        /// <summary>
        /// Wiring waits for the template because the arrow buttons and the content presenter are
        /// template parts found by name, and any part that is absent is skipped. Substring(10) and
        /// Substring(12) strip the GroupRatio and GroupNumbers prefixes, so a button named
        /// GroupRatio3 gets Tag "3".
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Button CorearrowLeft = this.Template.FindName("CorearrowLeft", this) as Button;
            Button CorearrowRight = this.Template.FindName("CorearrowRight", this) as Button;
            ContentPresenter contentPresenter = this.Template.FindName("contentPresenter", this) as ContentPresenter;

            Button b = (Button)this;
            // IndexOf(...) == 0 is a starts-with test; a name matching neither prefix gets no
            // handlers at all.
            if (this.Name.IndexOf("GroupRatio") == 0)
            {
                b.Tag = this.Name.Substring(10);

                b.PreviewKeyUp += OnGroupRatioKeyUp;
                if (contentPresenter != null)
                {
                    contentPresenter.Tag = this.Name.Substring(10);
                    contentPresenter.PreviewMouseWheel += OnGroupRatioMouseWheel;
                }
                if (CorearrowLeft != null)
                {
                    CorearrowLeft.Tag = this.Name.Substring(10);
                    CorearrowLeft.Click += OnGroupRatioArrowLeftClicked;
                }
                if (CorearrowRight != null)
                {
                    CorearrowRight.Tag = this.Name.Substring(10);
                    CorearrowRight.Click += OnGroupRatioArrowRightClicked;
                }
            }
            else if (this.Name.IndexOf("GroupNumbers") == 0)
            {
                b.Tag = this.Name.Substring(12);
                b.PreviewKeyUp += OnGroupNumbersKeyUp;
                if (contentPresenter != null)
                {
                    contentPresenter.Tag = this.Name.Substring(12);
                    contentPresenter.PreviewMouseWheel += OnGroupNumbersMouseWheel;
                }
                if (CorearrowLeft != null)
                {
                    CorearrowLeft.Tag = this.Name.Substring(12);
                    CorearrowLeft.Click += OnGroupNumbersArrowLeftClicked;
                }
                if (CorearrowRight != null)
                {
                    CorearrowRight.Tag = this.Name.Substring(12);
                    CorearrowRight.Click += OnGroupNumbersArrowRightClicked;
                }
            }
        }

        public bool IsContextMenuOpen
        {
            get { return (bool)GetValue(IsContextMenuOpenProperty); }
            set { SetValue(IsContextMenuOpenProperty, value); }
        }
        /// <summary>
        /// Reads ContextMenu.Items directly, so a ContextMenu must already be assigned before XAML
        /// content is added through this property.
        /// </summary>
        public System.Windows.Controls.ItemCollection Items
        {
            get { return this.ContextMenu.Items; }
        }
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }
        public bool IsDropDown
        {
            get { return (bool)GetValue(IsDropDownProperty); }
            set { SetValue(IsDropDownProperty, value); }
        }
        public bool IsHiddenLeftArrow
        {
            get { return (bool)GetValue(IsHiddenLeftArrowProperty); }
            set { SetValue(IsHiddenLeftArrowProperty, value); }
        }
        public bool IsHiddenRightArrow
        {
            get { return (bool)GetValue(IsHiddenRightArrowProperty); }
            set { SetValue(IsHiddenRightArrowProperty, value); }
        }
        public bool IsHiddenDownArrow
        {
            get { return (bool)GetValue(IsHiddenDownArrowProperty); }
            set { SetValue(IsHiddenDownArrowProperty, value); }
        }
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
        }
        /// <summary>
        /// Both right-button overrides mark the event handled without calling the base Button
        /// handlers.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
