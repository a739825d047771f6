/*
 * Edits the ratio-group table MainWindow.MainWin.cpu.rtStruct from combo boxes whose Name carries
 * the group kind and index. OnApplyTemplate copies the index into Tag and wires the template
 * arrows and key-up. Arrow clicks, numpad plus and minus, the mouse wheel and closing the
 * drop-down all end in four step procedures. Ratio steps move a group's ratio by one within 8 to
 * 99 and merge it with a neighbour it meets. Core steps shift one core across the boundary between
 * group i and i+1 and drop a group left with no cores. Every accepted step ends with
 * CPUPage.cpupage.CoreButton_Click, preceded by RefreshCoreButton when a group was removed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VellaTia.MiscLIB {
    /// <summary>
    /// The Name must be GroupRatio or GroupNumbers followed by the group index, such as
    /// GroupRatio0; other names get none of the group handling.
    /// </summary>
    public class CoreControlComboBox : MyComboBox {
        #region Constructor
        public CoreControlComboBox() { }
        #endregion Constructor

        #region CoreControlComboBox Custom Events
        /// <summary>
        /// Lowers group i's ratio by one, never below 8. The list is treated as ordered by falling
        /// ratio, so the lower neighbour is i+1; if the new ratio equals it, both merge at index i
        /// with i+1's numbers and summed cores. Example: {45, numbers 2, cores 2} then {44, numbers
        /// 6, cores 4} become {44, numbers 6, cores 6}.
        /// </summary>
        private void GroupRatio_CorearrowLeft_proc(int i) {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            if (cpu.rtStruct[i].ratio > 8) {
                if (i == cpu.rtStruct.Count - 1) {
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                        ratio = cpu.rtStruct[i].ratio - 1,
                        numbers = cpu.rtStruct[i].numbers,
                        cores = cpu.rtStruct[i].cores
                    };
                } else {
                    if ((cpu.rtStruct[i].ratio - 1) == cpu.rtStruct[i + 1].ratio) {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                            ratio = cpu.rtStruct[i].ratio - 1,
                            numbers = cpu.rtStruct[i + 1].numbers,
                            cores = cpu.rtStruct[i].cores + cpu.rtStruct[i + 1].cores
                        };
                        // Removing shifts later groups down an index, so the core buttons are
                        // rebuilt before the page refresh.
                        cpu.rtStruct.RemoveAt(i + 1);
                        CPUPage.cpupage.RefreshCoreButton();
                    } else {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                            ratio = cpu.rtStruct[i].ratio - 1,
                            numbers = cpu.rtStruct[i].numbers,
                            cores = cpu.rtStruct[i].cores
                        };
                    }
                }
                CPUPage.cpupage.CoreButton_Click(null, null);
            }
        }

        /// <summary>
        /// Mirror of the left step, capped at 99: on meeting the higher ratio at i-1, the group
        /// keeps its own numbers, adds that group's cores and, after the removal, sits at index
        /// i-1.
        /// </summary>
        private void GroupRatio_CorearrowRight_proc(int i) {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            if (cpu.rtStruct[i].ratio < 99) {
                if (i > 0) {
                    if ((cpu.rtStruct[i].ratio + 1) == cpu.rtStruct[i - 1].ratio) {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                            ratio = cpu.rtStruct[i].ratio + 1,
                            numbers = cpu.rtStruct[i].numbers,
                            cores = cpu.rtStruct[i].cores + cpu.rtStruct[i - 1].cores
                        };
                        cpu.rtStruct.RemoveAt(i - 1);
                        CPUPage.cpupage.RefreshCoreButton();
                    } else {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                            ratio = cpu.rtStruct[i].ratio + 1,
                            numbers = cpu.rtStruct[i].numbers,
                            cores = cpu.rtStruct[i].cores
                        };
                    }
                } else {
                    cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                        ratio = cpu.rtStruct[i].ratio + 1,
                        numbers = cpu.rtStruct[i].numbers,
                        cores = cpu.rtStruct[i].cores
                    };
                }
                CPUPage.cpupage.CoreButton_Click(null, null);
            }
        }

        /// <summary>
        /// Group i hands one core to group i+1: its cores and numbers both drop by one, while the
        /// neighbour gains a core but keeps its numbers. Example: {cores 2, numbers 2} and {cores
        /// 4, numbers 6} become {cores 1, numbers 1} and {cores 5, numbers 6}.
        /// </summary>
        private void GroupNumbers_CorearrowLeft_proc(int i) {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            // The last group has no group i+1 to take the core, so nothing moves.
            if (i + 1 >= cpu.rtStruct.Count) { return; }
            cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                ratio = cpu.rtStruct[i].ratio,
                numbers = cpu.rtStruct[i].numbers - 1,
                cores = cpu.rtStruct[i].cores - 1
            };
            cpu.rtStruct[i + 1] = new CPU.CPU.RatioStruct {
                ratio = cpu.rtStruct[i + 1].ratio,
                numbers = cpu.rtStruct[i + 1].numbers,
                cores = cpu.rtStruct[i + 1].cores + 1
            };
            // An emptied group is removed, so the former i+1 now sits at i.
            if (cpu.rtStruct[i].cores == 0) {
                cpu.rtStruct.RemoveAt(i);
                CPUPage.cpupage.RefreshCoreButton();
            }
            CPUPage.cpupage.CoreButton_Click(null, null);
        }

        /// <summary>
        /// Reverse move: group i takes one core from group i+1, and group i+1 is removed once it
        /// has none left. Group i+1 must exist, as it is indexed without a check.
        /// </summary>
        private void GroupNumbers_CorearrowRight_proc(int i) {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            cpu.rtStruct[i] = new CPU.CPU.RatioStruct {
                ratio = cpu.rtStruct[i].ratio,
                numbers = cpu.rtStruct[i].numbers + 1,
                cores = cpu.rtStruct[i].cores + 1
            };
            cpu.rtStruct[i + 1] = new CPU.CPU.RatioStruct {
                ratio = cpu.rtStruct[i + 1].ratio,
                numbers = cpu.rtStruct[i + 1].numbers,
                cores = cpu.rtStruct[i + 1].cores - 1
            };
            if (cpu.rtStruct[i + 1].cores == 0) {
                cpu.rtStruct.RemoveAt(i + 1);
                CPUPage.cpupage.RefreshCoreButton();
            }
            CPUPage.cpupage.CoreButton_Click(null, null);
        }

        /// <summary>
        /// The arrow handlers parse this control's own Tag, set in OnApplyTemplate, not the
        /// sender's; a non-numeric tag does nothing.
        /// </summary>
        private void OnGroupRatioArrowLeftClicked(object sender, System.EventArgs args) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                GroupRatio_CorearrowLeft_proc(i);
            }
        }

        private void OnGroupRatioArrowRightClicked(object sender, System.EventArgs args) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                GroupRatio_CorearrowRight_proc(i);
            }
        }

        private void OnGroupNumbersArrowLeftClicked(object sender, System.EventArgs args) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                GroupNumbers_CorearrowLeft_proc(i);
            }
        }

        private void OnGroupNumbersArrowRightClicked(object sender, System.EventArgs args) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                GroupNumbers_CorearrowRight_proc(i);
            }
        }

        /// <summary>
        /// Takes the index from the sender's Tag, so it expects a ContentPresenter carrying one.
        /// Wheel down lowers the ratio, wheel up raises it. Any exception, such as a different
        /// sender type, is swallowed, and the event is marked handled either way.
        /// </summary>
        private void OnGroupRatioMouseWheel(object sender, MouseWheelEventArgs e) {
            try {
                string tag = (sender as ContentPresenter).Tag.ToString();
                if (int.TryParse(tag, out int i)) {
                    if (e.Delta < 0) {
                        GroupRatio_CorearrowLeft_proc(i);
                    } else {
                        GroupRatio_CorearrowRight_proc(i);
                    }
                }
            } catch {
            } finally {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Wheel down gives a core to the next group, wheel up takes one back.
        /// </summary>
        private void OnGroupNumbersMouseWheel(object sender, MouseWheelEventArgs e) {
            try {
                string tag = (sender as ContentPresenter).Tag.ToString();
                if (int.TryParse(tag, out int i)) {
                    if (e.Delta < 0) {
                        GroupNumbers_CorearrowLeft_proc(i);
                    } else {
                        GroupNumbers_CorearrowRight_proc(i);
                    }
                }
            } catch {
            } finally {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Key.Add and Key.Subtract are the numeric keypad plus and minus, caught through the
        /// PreviewKeyUp subscription made in OnApplyTemplate.
        /// </summary>
        private void OnGroupRatioKeyUp(object sender, KeyEventArgs e) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                if (e.Key == Key.Add) {
                    GroupRatio_CorearrowRight_proc(i);
                } else if (e.Key == Key.Subtract) {
                    GroupRatio_CorearrowLeft_proc(i);
                }
            }
        }

        private void OnGroupNumbersKeyUp(object sender, KeyEventArgs e) {
            string tag = Tag.ToString();
            if (int.TryParse(tag, out int i)) {
                if (e.Key == Key.Add) {
                    GroupNumbers_CorearrowRight_proc(i);
                } else if (e.Key == Key.Subtract) {
                    GroupNumbers_CorearrowLeft_proc(i);
                }
            }
        }
        #endregion CoreControlComboBox Custom Events

        #region ComboBox Events
        /// <summary>
        /// Item k of the list stands for ratio k+8, matching the lower bound. The group is walked
        /// to the target one step at a time so merges and refreshes happen on the way; steps past 8
        /// or 99 change nothing. Example: SelectedIndex 36 and ratio 40 give target 44 and four
        /// right steps.
        /// </summary>
        protected override void OnDropDownClosed(System.EventArgs e) {
            CPU.CPU cpu = MainWindow.MainWin.cpu;
            if (Name.IndexOf("GroupRatio") == 0) {
                // GroupRatio is 10 characters long, so the rest of the name is the index.
                string tag = Name.Substring(10);
                if (int.TryParse(tag, out int i)) {
                    if (SelectedIndex + 8 > cpu.rtStruct[i].ratio) {
                        int num = (SelectedIndex + 8) - (int)cpu.rtStruct[i].ratio;
                        for (int j = 0; j < num; j++) {
                            int count = cpu.rtStruct.Count;
                            GroupRatio_CorearrowRight_proc(i);
                            // A merge moves the group to index i-1; this follows it.
                            if (cpu.rtStruct.Count < count) { i--; }
                        }
                    } else {
                        // Lowering merges into index i itself, so i needs no adjustment.
                        int num = (int)cpu.rtStruct[i].ratio - (SelectedIndex + 8);
                        for (int j = 0; j < num; j++) {
                            GroupRatio_CorearrowLeft_proc(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mapping is the reverse of the ContentPresenter handlers: wheel down raises the ratio
        /// or takes a core from the next group, and wheel up lowers it or gives a core away. A
        /// direction acts only while its arrow is shown, and both IsHidden flags default to true in
        /// MyComboBox. Handled is set in finally so the bubbling wheel event arrives already
        /// handled.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e) {
            if (Name.IndexOf("GroupRatio") == 0) {
                try {
                    string tag = Name.Substring(10);
                    if (int.TryParse(tag, out int i)) {
                        if (e.Delta < 0) {
                            if (!IsHiddenRightArrow) {
                                GroupRatio_CorearrowRight_proc(i);
                            }
                        } else {
                            if (!IsHiddenLeftArrow) {
                                GroupRatio_CorearrowLeft_proc(i);
                            }
                        }
                    }
                } catch {
                } finally {
                    e.Handled = true;
                }
            } else if (Name.IndexOf("GroupNumbers") == 0) {
                try {
                    string tag = Name.Substring(12);
                    if (int.TryParse(tag, out int i)) {
                        if (e.Delta < 0) {
                            if (!IsHiddenRightArrow) {
                                GroupNumbers_CorearrowRight_proc(i);
                            }
                        } else {
                            if (!IsHiddenLeftArrow) {
                                GroupNumbers_CorearrowLeft_proc(i);
                            }
                        }
                    }
                } catch {
                } finally {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// CorearrowLeft and CorearrowRight are optional here and skipped when absent. For
        /// GroupNumbers names the index starts after 12 characters.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            Button arrowLeft = Template.FindName("CorearrowLeft", this) as Button;
            Button arrowRight = Template.FindName("CorearrowRight", this) as Button;
            ComboBox comboBox = this;
            if (this.Name.IndexOf("GroupRatio") == 0) {
                comboBox.Tag = this.Name.Substring(10);
                comboBox.PreviewKeyUp += new KeyEventHandler(OnGroupRatioKeyUp);
                if (!(arrowLeft is null)) {
                    arrowLeft.Tag = this.Name.Substring(10);
                    arrowLeft.Click += new RoutedEventHandler(OnGroupRatioArrowLeftClicked);
                }
                if (!(arrowRight is null)) {
                    arrowRight.Tag = this.Name.Substring(10);
                    arrowRight.Click += new RoutedEventHandler(OnGroupRatioArrowRightClicked);
                }
            } else if (this.Name.IndexOf("GroupNumbers") == 0) {
                comboBox.Tag = this.Name.Substring(12);
                comboBox.PreviewKeyUp += new KeyEventHandler(OnGroupNumbersKeyUp);
                if (!(arrowLeft is null)) {
                    arrowLeft.Tag = this.Name.Substring(12);
                    arrowLeft.Click += new RoutedEventHandler(OnGroupNumbersArrowLeftClicked);
                }
                if (!(arrowRight is null)) {
                    arrowRight.Tag = this.Name.Substring(12);
                    arrowRight.Click += new RoutedEventHandler(OnGroupNumbersArrowRightClicked);
                }
            }
        }
        #endregion
    }
}
