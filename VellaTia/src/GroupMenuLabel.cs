/*
 * Presents labels that act as a single-choice group, each tracking a checked state and drawing
 * itself in normal, active or hover colors. Every label registers itself, in creation order, with
 * one shared GroupMenuLabelSingletonLock. A click compares the label's integer Tag against the
 * static SelectedIndex and uses that index to uncheck the previous label, so a label's Tag must
 * equal its position in the registration list. While the cursor is over a label, a drop shadow
 * points away from the cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace VellaTia {
    public class GroupMenuLabel : Label {

        public bool IsChecked {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(GroupMenuLabel));



        // 備用顏色
        public SolidColorBrush? NormalColor {
            get { return GetValue(NormalColorProperty) as SolidColorBrush; }
            set { SetValue(NormalColorProperty, value); }
        }
        public static readonly DependencyProperty NormalColorProperty =
            DependencyProperty.Register("NormalColor", typeof(SolidColorBrush), typeof(GroupMenuLabel));


        // 作用顏色
        public SolidColorBrush? ActiveColor {
            get { return GetValue(ActiveColorProperty) as SolidColorBrush; }
            set { SetValue(ActiveColorProperty, value); }
        }

        public static readonly DependencyProperty ActiveColorProperty =
            DependencyProperty.Register("ActiveColor", typeof(SolidColorBrush), typeof(GroupMenuLabel));



        // 滑鼠游標移過之後顏色
        public SolidColorBrush? HotColor {
            get { return GetValue(HotColorProperty) as SolidColorBrush; }
            set { SetValue(HotColorProperty, value); }
        }
        public static readonly DependencyProperty HotColorProperty =
            DependencyProperty.Register("HotColor", typeof(SolidColorBrush), typeof(GroupMenuLabel));

        public GroupMenuLabelSingletonLock singletonlock;
        private double X;
        private double Y;
        public DropShadowEffect? effect;

        public GroupMenuLabel() {
            singletonlock = GroupMenuLabelSingletonLock.GetInstance();
            singletonlock.AddGroupMenuLabel(this);
        }

        /// <summary>
        /// Initial colors are applied here, after property values have been set, and the shared
        /// shadow is created here; OnMouseMove and SetShadowEffect write to this effect, so they
        /// rely on EndInit having run.
        /// </summary>
        public override void EndInit() {
            base.EndInit();

            if (IsChecked) {
                Foreground = ActiveColor;
            } else {
                Foreground = NormalColor;
            }

            effect = new DropShadowEffect();
            // Opaque black in scRGB.
            effect.Color = new Color { ScA = 1, ScR = 0f, ScG = 0f, ScB = 0f };
            effect.Direction = 315;
            effect.BlurRadius = 8;
        }

        protected override void OnMouseEnter(MouseEventArgs e) {
            // The shadow appears only while the main window is active, but the hover color is
            // applied either way.
            if (MainWindow.MainWin.IsActive) {
                Effect = effect;
            }

            Foreground = HotColor;

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// The shadow direction is the cursor's angle from the label's centre plus 180 degrees, so
        /// the shadow falls away from the cursor, and depth grows with horizontal distance to reach
        /// 16 at the edge. Example: Width 100, Height 50, cursor at (75, 0) gives atan2(25, 25) =
        /// 45, so Direction is 225 and depth is 16 × 25 / 50 = 8.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            X = Width / 2;
            Y = Height / 2;
            Point MousePoint = e.GetPosition(this);

            if (MousePoint.X == X) {
                if (MousePoint.Y <= Y) {
                    effect.Direction = 270;
                } else {
                    effect.Direction = 90;
                }
                // When the cursor is exactly on the vertical centre line, depth is fixed at 5
                // instead of the formula, which would give 0.
                effect.ShadowDepth = 5;
            } else if (MousePoint.X > X) {
                if (MousePoint.Y < Y) {
                    effect.Direction = 180 + Math.Atan2(Y - MousePoint.Y, MousePoint.X - X) * (180 / Math.PI);
                } else if (MousePoint.Y > Y) {
                    effect.Direction = 180 - Math.Atan2(MousePoint.Y - Y, MousePoint.X - X) * (180 / Math.PI);
                } else {
                    effect.Direction = 180;
                }
                effect.ShadowDepth = 16 * (MousePoint.X - X) / X;
            } else if (MousePoint.X < X) {
                if (MousePoint.Y < Y) {
                    effect.Direction = 360 - Math.Atan2(Y - MousePoint.Y, X - MousePoint.X) * (180 / Math.PI);
                } else if (MousePoint.Y > Y) {
                    effect.Direction = Math.Atan2(MousePoint.Y - Y, X - MousePoint.X) * (180 / Math.PI);
                } else {
                    effect.Direction = 0;
                }
                effect.ShadowDepth = 16 * (X - MousePoint.X) / X;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e) {
            Effect = null;

            Foreground = IsChecked ? ActiveColor : NormalColor;

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Any mouse button counts. A Tag that does not parse, or a click on the label already
        /// selected, changes nothing.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e) {
            int index;

            if (int.TryParse(Tag.ToString(), out index)) {
                if (index != GroupMenuLabelSingletonLock.SelectedIndex) {
                    IsChecked = true;
                    Refresh();
                    // The old index is read before it is overwritten, because it is the only link
                    // to the previously checked label.
                    singletonlock.ctrls[GroupMenuLabelSingletonLock.SelectedIndex].IsChecked = false;
                    singletonlock.ctrls[GroupMenuLabelSingletonLock.SelectedIndex].Refresh();
                    GroupMenuLabelSingletonLock.SelectedIndex = index;
                }
            }

            base.OnMouseUp(e);
        }

        private void Refresh() {
            Foreground = IsChecked ? ActiveColor : NormalColor;
        }
    }

    /// <summary>
    /// Holds one process-wide list of every GroupMenuLabel ever constructed; labels are never
    /// removed from it.
    /// </summary>
    public class GroupMenuLabelSingletonLock {
        private GroupMenuLabelSingletonLock() { this.ctrls = new List<GroupMenuLabel>(); }

        private static readonly object syncRoot = new Object();
        private static GroupMenuLabelSingletonLock? instance = null;

        public List<GroupMenuLabel> ctrls;
        /// <summary>
        /// Starts at 0, so the label registered first is treated as selected until a click changes
        /// this.
        /// </summary>
        public static int SelectedIndex = 0;

        /// <summary>
        /// Double-checked locking means only the first caller pays for the lock, and two threads
        /// racing cannot create two instances.
        /// </summary>
        public static GroupMenuLabelSingletonLock GetInstance() {
            if (instance == null) {
                lock (syncRoot) {
                    if (instance == null) {
                        instance = new GroupMenuLabelSingletonLock();
                    }
                }
            }
            return instance;
        }

        public void AddGroupMenuLabel(GroupMenuLabel item) {
            ctrls.Add(item);
        }

        /// <summary>
        /// Sets the same grey level, scRGB 0 to 1 on each channel, on every registered label's
        /// shadow; 0 is black.
        /// </summary>
        public void SetShadowEffect(float rgb) {
            Color color = new Color { ScA = 1, ScR = rgb, ScG = rgb, ScB = rgb };
            foreach (GroupMenuLabel item in ctrls) item.effect.Color = color;
        }
    }
}
