/*
 * Drives a two-strip RGB LED controller over SMBus at address 0x66 and builds the effect picker on
 * the luminous page. Initial must run first: it fills per-strip effect tables and Slow/Normal/Fast
 * timing presets, creates the strip selector, reads each strip's current 32-byte effect block from
 * registers 0x20 and 0x21, and adds one clickable label per effect. User input flows through the
 * label and selector handlers. These update SelectedEffect, SelectedEffect0 and SelectedEffect1,
 * move the page controls with SelectedEffectsRestore, copy the controls back into the tables with
 * SelectedEffectsSetup, and send the result with Apply, which does nothing unless the initial read
 * succeeded.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VellaTia.MiscLIB;

namespace VellaTia.RGB
{
    public partial class IT8297 : RGB
    {
        /// <summary>
        /// Passed to every effect label's TextAlignment; it is not assigned in the shown code, so
        /// labels get the enum's zero value, TextAlignment.Left.
        /// </summary>
        TextAlignment align;
        /// <summary>
        /// count is the number of visible rows placed on the canvas so far (the selector takes row
        /// 0) and sets each new label's top. effects numbers every label, visible or not, and
        /// becomes its Tag.
        /// </summary>
        int count = 0, effects = 0;
        /// <summary>
        /// 0x01: Brightness Features，是呈現 Strip Brightness 數值
        /// 0x02: Color Features，是呈現 Strip RGB 數值
        /// </summary>
        const int FeatureBrightness = 0x01, FeatureColor = 0x02;
        /// <summary>
        /// One per EffectsEnum member; it sizes every effect table and the label array.
        /// </summary>
        const int EffectsNum = 9;

        /// <summary>
        /// Member order is the index into every effect table and the label Tag. In the tables,
        /// Mode_Sel is index + 1, except for Lighting_OFF, which is sent as mode 1 with zero
        /// brightness.
        /// </summary>
        enum EffectsEnum
        {
            Lighting_Static = 0,
            Lighting_Breathing,
            Lighting_Flash,
            Lighting_ColorCycle,
            Lighting_Meteoric,
            Lighting_Rainbow,
            Lighting_Ripple,
            Lighting_Random,
            Lighting_OFF
        };

        /// <summary>
        /// Pack = 1 lays the fields out with no padding, so the struct marshals to exactly the
        /// 32-byte block used on the bus: 2 zone bytes + 7 reserved + 3 bytes + 2 ints (8) + 4
        /// shorts (8) + 4 control bytes = 32. Zone_Start and Zone_End are bytes 0 and 1, which
        /// Apply patches directly in the buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct EffectStruct
        {
            public byte Zone_Start;
            public byte Zone_End;
            /// <summary>
            /// ByValArray with SizeConst 7 marshals the array inline as seven bytes rather than as
            /// a reference.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] Reserved0;
            public byte Mode_Sel;
            public byte Max_brigntness;     //default = 100
            public byte Min_brigntness;

            /// <summary>
            /// Holds a packed 0xRRGGBB value: SelectedEffectsRestore splits it into ColorR/G/B, and
            /// SelectedEffectsSetup rebuilds it.
            /// </summary>
            public int Color0;              //default =0x00
            public int Color1;              //default =0x00

            public short Time_base0;
            public short Time_base1;
            public short Time_base2;
            public short Time_base3;        //default =0x0000 of all

            public byte Ctrl_value0;
            public byte Ctrl_value1;
            public byte Ctrl_value2;
            public byte Ctrl_value3;

            /// <summary>
            /// The argument is ignored; it only selects this constructor. The constructor sets the
            /// defaults below, whereas default(EffectStruct) would leave Reserved0 null and every
            /// field zero.
            /// </summary>
            public EffectStruct(object _obj)
            {
                Zone_Start = 0;
                // Zone 0..11 matches Strip1_Start/Strip1_End; the strip 2 table overrides it with
                // 12..23.
                Zone_End = 11;
                Reserved0 = new byte[7];
                Mode_Sel = 0;
                Max_brigntness = 100;
                Min_brigntness = 0;

                Color0 = 0;
                Color1 = 0;

                Time_base0 = 0;
                Time_base1 = 0;
                Time_base2 = 0;
                Time_base3 = 0;

                Ctrl_value0 = 0;
                Ctrl_value1 = 0;
                Ctrl_value2 = 0;
                Ctrl_value3 = 0;
            }
        }

		public IT8297()
		{
		}

        /// <summary>
        /// Canvas position of the first row and the row pitch. Row n is placed at top locY + n *
        /// dY; for example, the first effect label (row 1) sits at 39 + 32 = 71.
        /// </summary>
        private int locX = 48, locY = 39, dY = 32;
        /// <summary>
        /// Previous selector index. StripBox_SelectionChanged compares it to detect a switch
        /// between the strip-1 pair (0, 1) and the strip-2 pair (2, 3).
        /// </summary>
        private int LastStripBoxSelectedIndex;
        /// <summary>
        /// Set by CustomizeOnlyStrip2; when it is true, LoadButtonClick skips strip 1.
        /// </summary>
        private bool IsOnlyStrip2 = false;

        /// <summary>
        /// LED zone ranges written into Zone_Start/Zone_End: strip 1 covers 0..11 and strip 2
        /// covers 12..23.
        /// </summary>
        const byte Strip1_Start = 0;
        const byte Strip1_End = 11;
        const byte Strip2_Start = 12;
        const byte Strip2_End = 23;

        /// <summary>
        /// Label looks: idle labels use the static background with normal text, hovered or focused
        /// labels use the mouse-over background with white text, and the selected effect uses the
        /// active text color.
        /// </summary>
        Brush StaticBackground = new SolidColorBrush(Color.FromArgb(0x58, 0x63, 0x63, 0x63));
        Brush MouseOverBackground = new SolidColorBrush(Color.FromRgb(0x5C, 0x5C, 0x5C));
        Brush NormalForeground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
        Brush ActiveForeground = new SolidColorBrush(Color.FromRgb(0x6A, 0xB6, 0xF8));
        Brush HotForeground = new SolidColorBrush(Colors.White);

        /// <summary>
        /// Enum member names in value order. They serve as label text at creation and as resource
        /// keys in Reload_MultiLanguage.
        /// </summary>
        string[] EffectsName;

        /// <summary>
        /// PeriodSlider values that stand for the three timing presets; SelectedEffectsSetup treats
        /// any other slider value as Normal.
        /// </summary>
        const short PeriodSlow = 36, PeriodNormal = 68, PeriodFast = 100;
        /// <summary>
        /// Per-strip selected effect index. Index 8 is Lighting_OFF, which stays selected until
        /// Initial reads the device.
        /// </summary>
        int SelectedEffect0 = 8, SelectedEffect1 = 8;
        /// <summary>
        /// Current parameters per strip, one entry per effect index. Apply sends only the entry at
        /// the selected index.
        /// </summary>
        EffectStruct[] EffectsParameter0, EffectsParameter1;
        /// <summary>
        /// Fixed timing presets per effect, of which only Time_base0..3 are copied. For example,
        /// breathing uses 2700 in Normal, 4000 in Slow and 1350 in Fast.
        /// </summary>
        EffectStruct[] EffectsParameterSlow, EffectsParameterNormal, EffectsParameterFast;

        /// <summary>
        /// Strip selector: 0 is strip 1, 1 is strip 1 mirrored to strip 2, 2 is strip 2, and 3 is
        /// strip 2 mirrored to strip 1.
        /// </summary>
        internal MyComboBox StripBox;

        /// <summary>
        /// True only when both registers returned 32 bytes and both mode values were in range;
        /// while it is false, Apply returns at once.
        /// </summary>
        bool IsInitialSuccess = false;

        /// <summary>
        /// Creates a label in the ref slot and tags it with the running effects counter, so the
        /// handlers can parse its index back. It places the label at row count; only visible labels
        /// are added to the canvas and advance count, so a hidden label shares the next label's
        /// position.
        /// </summary>
        void AddEffectTextBlockToLuminousCanvas(ref TextBlock txtblock, string txt, double width = 88.0, double height = 28.0, string fntstr = "Calibri", bool IsVisible = true)
        {
            txtblock = new TextBlock();

            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily(fntstr);
            txtblock.FontSize = 17;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.Height = height;
            txtblock.TextAlignment = align;

            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Padding = new Thickness(8, 4, 0, 0);
            txtblock.Foreground = NormalForeground;
            txtblock.Background = StaticBackground;
            txtblock.Tag = effects;

            // Focusable lets keyboard focus reach the label, which drives the GotFocus, LostFocus
            // and Return-key handlers.
            txtblock.Focusable = true;
            effects++;

            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);

            if (IsVisible)
            {
                LuminousPage.luminouspage.LuminousCanvas.Children.Add(txtblock);
                count++;
            }

            txtblock.MouseLeftButtonDown += EffectTextBlock_MouseLeftButtonDown;
            txtblock.MouseEnter += EffectTextBlock_MouseEnter;
            txtblock.MouseLeave += EffectTextBlock_MouseLeave;
            txtblock.GotFocus += EffectTextBlock_GotFocus;
            txtblock.LostFocus += EffectTextBlock_LostFocus;
            txtblock.PreviewKeyDown += EffectTextBlock_PreviewKeyDown;
        }

        /// <summary>
        /// Must run before any other member here, because it creates the tables, selector and
        /// labels that everything else indexes.
        /// </summary>
        internal override void Initial()
        {
            LuminousPage.luminouspage.EffectStr = new TextBlock[EffectsNum];
            EffectsName = Enum.GetNames(typeof(EffectsEnum));

            // Strip 1's working table starts with the same values as the Normal presets and zone
            // 0..11. Index 8 (OFF) is mode 1 with Max_brigntness 0.
            EffectsParameter0 = new EffectStruct[EffectsNum] {
                new EffectStruct(0) { Mode_Sel = 1, Time_base0 = 2000, },
                new EffectStruct(0) { Mode_Sel = 2, Color0 = 0xff0000 , Time_base0 = 2700, Time_base1 = 2700, Time_base2 =    0, },
                new EffectStruct(0) { Mode_Sel = 3, Color0 = 0x00ff00 , Time_base0 =  200, Time_base1 =  200, Time_base2 = 1300, Ctrl_value2 = 1 },
                new EffectStruct(0) { Mode_Sel = 4, Time_base0 = 2000, Time_base1 = 1200, Ctrl_value0 = 7, },
                new EffectStruct(0) { Mode_Sel = 5, Color0 = 0xffffff, Time_base0 =   50, Time_base1 =  300, Time_base2 =  500, },
                new EffectStruct(0) { Mode_Sel = 6,  Time_base0 = 120, Time_base3 = 240, Ctrl_value0 = 7, Ctrl_value2 = 1, Ctrl_value3 = 1, },
                new EffectStruct(0) { Mode_Sel = 7, Color0 = 0xff0000 , Time_base0 =  60, Time_base1 =  500, Time_base2 = 2000, },
                new EffectStruct(0) { Mode_Sel = 8, Time_base0 = 1500, Ctrl_value0 = 3, },
                new EffectStruct(0) { Mode_Sel = 1, Max_brigntness = 0, }
            };
            // Slow presets, with longer time bases than Normal; for example, static uses 4000
            // instead of 2000.
            EffectsParameterSlow = new EffectStruct[EffectsNum] {
                new EffectStruct(0) { Mode_Sel = 1, Time_base0 = 4000, },
                new EffectStruct(0) { Mode_Sel = 2, Color0 = 0xff0000 , Time_base0 = 4000, Time_base1 = 4000, Time_base2 =    0, },
                new EffectStruct(0) { Mode_Sel = 3, Color0 = 0x00ff00 , Time_base0 =  400, Time_base1 =  400, Time_base2 = 2600, Ctrl_value2 = 1 },
                new EffectStruct(0) { Mode_Sel = 4, Time_base0 = 4000, Time_base1 = 2400, Ctrl_value0 = 7, },
                new EffectStruct(0) { Mode_Sel = 5, Color0 = 0xffffff, Time_base0 =  100, Time_base1 =  600, Time_base2 = 1000, },
                new EffectStruct(0) { Mode_Sel = 6, Time_base0 = 360, Time_base3 = 720, Ctrl_value0 = 7, Ctrl_value2 = 1, Ctrl_value3 = 1, },
                new EffectStruct(0) { Mode_Sel = 7, Color0 = 0xff0000 , Time_base0 = 120, Time_base1 = 1000, Time_base2 = 4000, },
                new EffectStruct(0) { Mode_Sel = 8, Time_base0 = 3000, Ctrl_value0 = 0, },
                new EffectStruct(0) { Mode_Sel = 1, Max_brigntness = 0, }
            };
            EffectsParameterNormal = new EffectStruct[EffectsNum] {
                new EffectStruct(0) { Mode_Sel = 1, Time_base0 = 2000, },
                new EffectStruct(0) { Mode_Sel = 2, Color0 = 0xff0000 , Time_base0 = 2700, Time_base1 = 2700, Time_base2 =    0, },
                new EffectStruct(0) { Mode_Sel = 3, Color0 = 0x00ff00 , Time_base0 =  200, Time_base1 =  200, Time_base2 = 1300, Ctrl_value2 = 1 },
                new EffectStruct(0) { Mode_Sel = 4, Time_base0 = 2000, Time_base1 = 1200, Ctrl_value0 = 7, },
                new EffectStruct(0) { Mode_Sel = 5, Color0 = 0xffffff, Time_base0 =   50, Time_base1 =  300, Time_base2 =  500, },
                new EffectStruct(0) { Mode_Sel = 6, Time_base0 = 120, Time_base3 = 240, Ctrl_value0 = 7, Ctrl_value2 = 1, Ctrl_value3 = 1, },
                new EffectStruct(0) { Mode_Sel = 7, Color0 = 0xff0000 , Time_base0 =  60, Time_base1 =  500, Time_base2 = 2000, },
                new EffectStruct(0) { Mode_Sel = 8, Time_base0 = 1500, Ctrl_value0 = 3, },
                new EffectStruct(0) { Mode_Sel = 1, Max_brigntness = 0, }
            };
            // Fast presets, most of which halve Normal; for example, flash 200/200/1300 becomes
            // 100/100/650.
            EffectsParameterFast = new EffectStruct[EffectsNum] {
                new EffectStruct(0) { Mode_Sel = 1, Time_base0 = 1000, },
                new EffectStruct(0) { Mode_Sel = 2, Color0 = 0xff0000 , Time_base0 = 1350, Time_base1 = 1350, Time_base2 =    0, },
                new EffectStruct(0) { Mode_Sel = 3, Color0 = 0x00ff00 , Time_base0 =  100, Time_base1 =  100, Time_base2 =  650, Ctrl_value2 = 1 },
                new EffectStruct(0) { Mode_Sel = 4, Time_base0 = 1000, Time_base1 =  600, Ctrl_value0 = 7, },
                new EffectStruct(0) { Mode_Sel = 5, Color0 = 0xffffff, Time_base0 =   25, Time_base1 =  150, Time_base2 =  250, },
                new EffectStruct(0) { Mode_Sel = 6, Time_base0 =  60, Time_base3 = 120, Ctrl_value0 = 7, Ctrl_value2 = 1, Ctrl_value3 = 1, },
                new EffectStruct(0) { Mode_Sel = 7, Color0 = 0xff0000, Time_base0 =  30, Time_base1 =  250, Time_base2 = 1000, },
                new EffectStruct(0) { Mode_Sel = 8, Time_base0 = 200, Ctrl_value0 = 5, },
                new EffectStruct(0) { Mode_Sel = 1, Max_brigntness = 0, }
            };

            // Strip 2's table matches Normal except for zone 12..23 and the breathing color.
            EffectsParameter1 = new EffectStruct[EffectsNum] {
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 1, Time_base0 = 2000, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 2, Color0 = 0xff32eb , Time_base0 = 2700, Time_base1 = 2700, Time_base2 =    0, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 3, Color0 = 0x00ff00 , Time_base0 =  200, Time_base1 =  200, Time_base2 = 1300, Ctrl_value2 = 1 },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 4, Time_base0 = 2000, Time_base1 = 1200, Ctrl_value0 = 7, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 5, Color0 = 0xffffff, Time_base0 =   50, Time_base1 =  300, Time_base2 =  500, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 6, Time_base0 = 120, Time_base3 = 240, Ctrl_value0 = 7, Ctrl_value2 = 1, Ctrl_value3 = 1, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 7, Color0 = 0xff0000 , Time_base0 =  60, Time_base1 =  500, Time_base2 = 2000, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 8, Time_base0 = 1500, Ctrl_value0 = 3, },
                new EffectStruct(0) { Zone_Start = Strip2_Start, Zone_End = Strip2_End, 
                                      Mode_Sel = 1, Max_brigntness = 0, }
            };

            StripBox = new MyComboBox();
            StripBox.FontStyle = FontStyles.Normal;
            StripBox.FontFamily = new FontFamily("Calibri");
            StripBox.FontSize = 17;
            StripBox.Foreground = new SolidColorBrush(Colors.White);
            StripBox.Background = new SolidColorBrush(Colors.Black);

            StripBox.Width = 105;
            StripBox.Height = 28;
            StripBox.MaxDropDownHeight = 95;
            StripBox.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            Canvas.SetLeft(StripBox, locX);
            // Four pixels above row 0, where the selector sits.
            Canvas.SetTop(StripBox, locY - 4);
            LuminousPage.luminouspage.LuminousCanvas.Children.Add(StripBox);
            StripBox.Items.Add(" Strip 1");
            StripBox.Items.Add(" Strip 1, 2");
            StripBox.Items.Add(" Strip 2");
            StripBox.Items.Add(" Strip 2, 1");
            // The index is set before the handler is attached, so the handler does not run here.
            StripBox.SelectedIndex = 0;
            StripBox.SelectionChanged += StripBox_SelectionChanged;

            // Reserves row 0 for the selector, so the first label lands one dY lower.
            count++;
            const byte i2cAddr = 0x66;
            const byte i2cReg0 = 0x20;
            const byte i2cReg1 = 0x21;
            // Fallback blocks kept when the bus read fails: strip 1 becomes static (mode 1 with a
            // nonzero Time_base0) and strip 2 becomes breathing (mode 2).
            EffectStruct effect0 = new EffectStruct(0) { Mode_Sel = 1, Time_base0 = 4000, Color0 = 0xff, };
            EffectStruct effect1 = new EffectStruct(0) { Mode_Sel = 2, Color0 = 0xff0000, Time_base0 = 250, Time_base1 = 250, Time_base2 = 30, };
            Byte[] rData = new Byte[32];
            Byte[] NextData = new Byte[32];
            Byte[] Feature_v = new Byte[256];

            // Register 0xE1 is set to 1 before the reads and back to 0 after them, with 50 ms
            // pauses around each step.
            System.Threading.Thread.Sleep(50);
            MainWindow.MainWin.pch.SMB.WriteByte(i2cAddr, 0xE1, 1);

            // Makes up to three attempts 100 ms apart. An attempt counts only when both block
            // reads return all 32 bytes; otherwise the fallback blocks are kept and
            // IsInitialSuccess stays false.
            for (int i = 0; i < 3; i++)
            {
                System.Threading.Thread.Sleep(100);
                if (MainWindow.MainWin.pch.SMB.BlockRead(i2cAddr, i2cReg0, ref rData) == 32 &&
                    MainWindow.MainWin.pch.SMB.BlockRead(i2cAddr, i2cReg1, ref NextData) == 32
                    )
                {
                    // One 32-byte unmanaged buffer is reused for both strips. Each raw block is
                    // copied in and marshalled into an EffectStruct following the packed layout
                    // (byte 0 becomes Zone_Start, and so on), then the buffer is freed.
                    IntPtr Effect0Data = Marshal.AllocHGlobal(32);
                    Marshal.Copy(rData, 0, Effect0Data, 32);
                    effect0 = (EffectStruct)Marshal.PtrToStructure(Effect0Data, typeof(EffectStruct));
                    Marshal.Copy(NextData, 0, Effect0Data, 32);
                    effect1 = (EffectStruct)Marshal.PtrToStructure(Effect0Data, typeof(EffectStruct));
                    Marshal.FreeHGlobal(Effect0Data);
                    IsInitialSuccess = true;
                    break;
                }
            }
            System.Threading.Thread.Sleep(50);
            MainWindow.MainWin.pch.SMB.WriteByte(i2cAddr, 0xE1, 0);

            try
            {
                // Mode_Sel maps to index Mode_Sel - 1. Mode 1 is both static and OFF; OFF's preset
                // has Time_base0 0, so mode 1 with Time_base0 0 selects index 8. A mode of 0 or
                // above 9 gives an index outside the tables, and the table assignment below throws
                // into the catch.
                SelectedEffect0 = effect0.Mode_Sel - 1;
                if (SelectedEffect0 == 0 && effect0.Time_base0 == 0) SelectedEffect0 = EffectsNum - 1;

                SelectedEffect1 = effect1.Mode_Sel - 1;
                if (SelectedEffect1 == 0 && effect1.Time_base0 == 0) SelectedEffect1 = EffectsNum - 1;

                // For ColorCycle, Rainbow and Random (indices 3, 5, 7), Color0 is replaced with
                // 0xff, so the color controls restored from it show R 0, G 0, B 255.
                if (SelectedEffect0 == 0x03 || SelectedEffect0 == 0x05 || SelectedEffect0 == 0x07) effect0.Color0 = 0xff;
                if (SelectedEffect1 == 0x03 || SelectedEffect1 == 0x05 || SelectedEffect1 == 0x07) effect1.Color0 = 0xff;

                // The read block replaces the table entry for the matching effect, so the labels
                // and sliders start from the device's state.
                SelectedEffect = SelectedEffect0;
                EffectsParameter0[SelectedEffect0] = effect0;
                EffectsParameter1[SelectedEffect1] = effect1;
            }
            catch
            {
                // An out-of-range mode sends both strips to OFF, stores the read blocks in the OFF
                // slots, and blocks Apply by clearing IsInitialSuccess.
                SelectedEffect0 = EffectsNum - 1;
                SelectedEffect1 = EffectsNum - 1;
                SelectedEffect  = SelectedEffect0;
                EffectsParameter0[SelectedEffect0] = effect0;
                EffectsParameter1[SelectedEffect1] = effect1;
                IsInitialSuccess = false;
            }

            // Labels are created in enum order, so each label's Tag equals its index in EffectStr.
            for (int i = 0; i < EffectsNum; i++)
            {
                AddEffectTextBlockToLuminousCanvas(ref LuminousPage.luminouspage.EffectStr[i], EffectsName[i]);
            }
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Background = StaticBackground;
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = ActiveForeground;

            // Shows strip 1's state in the controls, since the selector starts on index 0.
            // SelectedEffectsSetup then copies the controls back into
            // EffectsParameter0[SelectedEffect] and sets which panels are enabled.
            SelectedEffectsRestore(effect0);
            SelectedEffectsSetup();
        }

        /// <summary>
        /// Must follow Initial, which creates StripBox. Setting index 2 runs
        /// StripBox_SelectionChanged, which loads strip 2's state into the controls; the selector
        /// is then disabled and hidden so strip 1 cannot be chosen.
        /// </summary>
        internal override void CustomizeOnlyStrip2()
        {
            StripBox.SelectedIndex = 2;
            StripBox.IsEnabled = false;
            StripBox.Visibility = Visibility.Hidden;
            IsOnlyStrip2 = true;
        }

        /// <summary>
        /// Indices 0 and 1 show strip 1's entry, and 2 and 3 show strip 2's. Integer division by 2
        /// groups 0,1 and 2,3, so SelectedEffectsSetup runs only when the selection crosses groups,
        /// e.g. from 1 to 2 (0 vs 1) but not from 0 to 1. When it runs, it writes the restored
        /// control values back into the tables and refreshes the panels' enabled state.
        /// </summary>
        private void StripBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = NormalForeground;
            if (StripBox.SelectedIndex <= 1)
            {
                SelectedEffect = SelectedEffect0;
                SelectedEffectsRestore(EffectsParameter0[SelectedEffect]);
            }
            else
            {
                SelectedEffect = SelectedEffect1;
                SelectedEffectsRestore(EffectsParameter1[SelectedEffect]);
            }
            if (LastStripBoxSelectedIndex / 2 != StripBox.SelectedIndex / 2) SelectedEffectsSetup();
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = ActiveForeground;
            LuminousPage.luminouspage.Refresh();
            LastStripBoxSelectedIndex = StripBox.SelectedIndex;
        }

        /// <summary>
        /// Copies the controls into the tables with SelectedEffectsSetup, then sends the selected
        /// strip's entry as a 32-byte block. In the mirrored modes it also sends the same block
        /// with the other strip's zone, and a final write to register 0x28 follows. Every bus write
        /// is followed by a 50 ms pause.
        /// </summary>
        internal override void Apply()
        {
            if (!IsInitialSuccess) return;
            const byte i2cAddr = 0x66;
            const byte i2cReg0 = 0x20;
            const byte i2cReg1 = 0x21;

            SelectedEffectsSetup();
            if (StripBox.SelectedIndex <= 1)
            {
                // Marshals the struct to unmanaged memory and back into a byte array to get its
                // packed form; Marshal.SizeOf gives 32 here, matching the block length written.
                IntPtr soEffect = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EffectStruct)));
                Marshal.StructureToPtr(EffectsParameter0[SelectedEffect], soEffect, false);
                byte[] temp = new byte[Marshal.SizeOf(typeof(EffectStruct))];
                Marshal.Copy(soEffect, temp, 0, Marshal.SizeOf(typeof(EffectStruct)));
                Marshal.FreeHGlobal(soEffect);

                MainWindow.MainWin.pch.SMB.BlockWrite(i2cAddr, i2cReg0, 32, temp);
                System.Threading.Thread.Sleep(50);
                
                // In mode "Strip 1, 2", strip 2 takes the same effect and values. temp[0] and
                // temp[1] are Zone_Start and Zone_End in the packed layout, so setting them to 12
                // and 23 retargets the same bytes to strip 2, and the table entry is updated to
                // match.
                if (StripBox.SelectedIndex == 1)
                {
                    SelectedEffect1 = SelectedEffect;
                    EffectsParameter1[SelectedEffect] = EffectsParameter0[SelectedEffect];
                    EffectsParameter1[SelectedEffect].Zone_Start=temp[0]= Strip2_Start;
                    EffectsParameter1[SelectedEffect].Zone_End=temp[1] = Strip2_End;
                    MainWindow.MainWin.pch.SMB.BlockWrite(i2cAddr, i2cReg1, 32, temp);
                    System.Threading.Thread.Sleep(50);
                }
            }
            else
            {
                IntPtr soEffect = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EffectStruct)));
                Marshal.StructureToPtr(EffectsParameter1[SelectedEffect], soEffect, false);
                byte[] temp = new byte[Marshal.SizeOf(typeof(EffectStruct))];
                Marshal.Copy(soEffect, temp, 0, Marshal.SizeOf(typeof(EffectStruct)));
                Marshal.FreeHGlobal(soEffect);

                MainWindow.MainWin.pch.SMB.BlockWrite(i2cAddr, i2cReg1, 32, temp);
                System.Threading.Thread.Sleep(50);

                // Mode "Strip 2, 1" mirrors the other way: it rewrites the zone to 0..11 and sends
                // the block to register 0x20.
                if (StripBox.SelectedIndex == 0x03)
                {
                    SelectedEffect0 = SelectedEffect;
                    EffectsParameter0[SelectedEffect] = EffectsParameter1[SelectedEffect];
                    EffectsParameter0[SelectedEffect].Zone_Start=temp[0] = Strip1_Start;
                    EffectsParameter0[SelectedEffect].Zone_End=temp[1] = Strip1_End;
                    MainWindow.MainWin.pch.SMB.BlockWrite(i2cAddr, i2cReg0, 32, temp);
                    System.Threading.Thread.Sleep(50);
                }
            }
            MainWindow.MainWin.pch.SMB.WriteByte(i2cAddr, 0x28, 3);     //Sent to Effect into led
            System.Threading.Thread.Sleep(50);
        }

        /// <summary>
        /// Replaces each label's text with the page resource keyed by the enum member name;
        /// FindResource throws if a key is missing.
        /// </summary>
        internal override void Reload_MultiLanguage()
        {
            for (int i = 0; i < EffectsNum; i++)
            {
                LuminousPage.luminouspage.EffectStr[i].Text = LuminousPage.luminouspage.FindResource(EffectsName[i]).ToString();
            }
        }

        /// <summary>
        /// Pushes one entry into the page controls: color, brightness and the period slider. The
        /// period is chosen by comparing all four time bases with the Slow and Fast presets for
        /// SelectedEffect, so SelectedEffect must already name the entry's effect. Anything else,
        /// including custom values, shows Normal, and OFF always shows the Normal period with
        /// brightness 100.
        /// </summary>
        private void SelectedEffectsRestore(EffectStruct aEffect)
        {
            // Color0 is 0xRRGGBB; for example, 0xff32eb gives R 0xff, G 0x32 and B 0xeb.
            LuminousPage.luminouspage.ColorR = (aEffect.Color0 & (0xff << (2 * 8))) >> (2 * 8);
            LuminousPage.luminouspage.ColorG = (aEffect.Color0 & (0xff << (1 * 8))) >> (1 * 8);
            LuminousPage.luminouspage.ColorB = (aEffect.Color0 & (0xff << (0 * 8)));

            LuminousPage.luminouspage.BrightnessSlider.Value = aEffect.Max_brigntness;

            if (SelectedEffect == EffectsNum - 1)
            {
                LuminousPage.luminouspage.PeriodSlider.Value = PeriodNormal;
                LuminousPage.luminouspage.BrightnessSlider.Value = 100;
            }
            else if (aEffect.Time_base0 == EffectsParameterSlow[SelectedEffect].Time_base0 &&
                     aEffect.Time_base1 == EffectsParameterSlow[SelectedEffect].Time_base1 &&
                     aEffect.Time_base2 == EffectsParameterSlow[SelectedEffect].Time_base2 &&
                     aEffect.Time_base3 == EffectsParameterSlow[SelectedEffect].Time_base3)
            {
                LuminousPage.luminouspage.PeriodSlider.Value = PeriodSlow;
            }
            else if (aEffect.Time_base0 == EffectsParameterFast[SelectedEffect].Time_base0 &&
                     aEffect.Time_base1 == EffectsParameterFast[SelectedEffect].Time_base1 &&
                     aEffect.Time_base2 == EffectsParameterFast[SelectedEffect].Time_base2 &&
                     aEffect.Time_base3 == EffectsParameterFast[SelectedEffect].Time_base3)
            {
                LuminousPage.luminouspage.PeriodSlider.Value = PeriodFast;
            }
            else
            {
                LuminousPage.luminouspage.PeriodSlider.Value = PeriodNormal;
            }
        }

        /// <summary>
        /// Reverse of SelectedEffectsRestore: writes the controls into strip 1's selected entry
        /// when the selector is 0, 1 or 3, and into strip 2's when it is 1, 2 or 3, so both
        /// mirrored modes update both tables. It then enables or dims the color, brightness and
        /// period panels for the effect.
        /// </summary>
        private void SelectedEffectsSetup()
        {
            if (StripBox.SelectedIndex != 2)
            {
                // The cast to byte drops any fractional part of the slider value.
                EffectsParameter0[SelectedEffect].Max_brigntness = (byte)LuminousPage.luminouspage.BrightnessSlider.Value;

                // OFF always stores color 0. Other effects rebuild 0xRRGGBB from the controls; for
                // example, R 0, G 255, B 0 gives 0x00ff00.
                if (SelectedEffect == EffectsNum - 1)
                    EffectsParameter0[SelectedEffect].Color0 = 0;
                else
                    EffectsParameter0[SelectedEffect].Color0 =
                        (LuminousPage.luminouspage.ColorR << (2 * 8)) +
                        (LuminousPage.luminouspage.ColorG << (1 * 8)) +
                        (LuminousPage.luminouspage.ColorB << (0 * 8));

                // Ripple (index 6) also has Color1 cleared.
                if (SelectedEffect == 6)
                    EffectsParameter0[SelectedEffect].Color1 = 0;
                // Only the four time bases come from the preset; other preset fields, such as
                // Ctrl_value0, keep the entry's own values.
                if (LuminousPage.luminouspage.PeriodSlider.Value == PeriodSlow)
                {
                    EffectsParameter0[SelectedEffect].Time_base0 = EffectsParameterSlow[SelectedEffect].Time_base0;
                    EffectsParameter0[SelectedEffect].Time_base1 = EffectsParameterSlow[SelectedEffect].Time_base1;
                    EffectsParameter0[SelectedEffect].Time_base2 = EffectsParameterSlow[SelectedEffect].Time_base2;
                    EffectsParameter0[SelectedEffect].Time_base3 = EffectsParameterSlow[SelectedEffect].Time_base3;
                }
                else if (LuminousPage.luminouspage.PeriodSlider.Value == PeriodFast)
                {
                    EffectsParameter0[SelectedEffect].Time_base0 = EffectsParameterFast[SelectedEffect].Time_base0;
                    EffectsParameter0[SelectedEffect].Time_base1 = EffectsParameterFast[SelectedEffect].Time_base1;
                    EffectsParameter0[SelectedEffect].Time_base2 = EffectsParameterFast[SelectedEffect].Time_base2;
                    EffectsParameter0[SelectedEffect].Time_base3 = EffectsParameterFast[SelectedEffect].Time_base3;
                }
                else
                {
                    EffectsParameter0[SelectedEffect].Time_base0 = EffectsParameterNormal[SelectedEffect].Time_base0;
                    EffectsParameter0[SelectedEffect].Time_base1 = EffectsParameterNormal[SelectedEffect].Time_base1;
                    EffectsParameter0[SelectedEffect].Time_base2 = EffectsParameterNormal[SelectedEffect].Time_base2;
                    EffectsParameter0[SelectedEffect].Time_base3 = EffectsParameterNormal[SelectedEffect].Time_base3;
                }
            }
            if (StripBox.SelectedIndex != 0)
            {
                EffectsParameter1[SelectedEffect].Max_brigntness = (byte)LuminousPage.luminouspage.BrightnessSlider.Value;

                if (SelectedEffect == EffectsNum - 1)
                    EffectsParameter1[SelectedEffect].Color0 = 0;
                else
                    EffectsParameter1[SelectedEffect].Color0 =
                        (LuminousPage.luminouspage.ColorR << (2 * 8)) +
                        (LuminousPage.luminouspage.ColorG << (1 * 8)) +
                        (LuminousPage.luminouspage.ColorB << (0 * 8));

                if (SelectedEffect == 6)
                    EffectsParameter1[SelectedEffect].Color1 = 0;
                if (LuminousPage.luminouspage.PeriodSlider.Value == PeriodSlow)
                {
                    EffectsParameter1[SelectedEffect].Time_base0 = EffectsParameterSlow[SelectedEffect].Time_base0;
                    EffectsParameter1[SelectedEffect].Time_base1 = EffectsParameterSlow[SelectedEffect].Time_base1;
                    EffectsParameter1[SelectedEffect].Time_base2 = EffectsParameterSlow[SelectedEffect].Time_base2;
                    EffectsParameter1[SelectedEffect].Time_base3 = EffectsParameterSlow[SelectedEffect].Time_base3;
                }
                else if (LuminousPage.luminouspage.PeriodSlider.Value == PeriodFast)
                {
                    EffectsParameter1[SelectedEffect].Time_base0 = EffectsParameterFast[SelectedEffect].Time_base0;
                    EffectsParameter1[SelectedEffect].Time_base1 = EffectsParameterFast[SelectedEffect].Time_base1;
                    EffectsParameter1[SelectedEffect].Time_base2 = EffectsParameterFast[SelectedEffect].Time_base2;
                    EffectsParameter1[SelectedEffect].Time_base3 = EffectsParameterFast[SelectedEffect].Time_base3;
                }
                else
                {
                    EffectsParameter1[SelectedEffect].Time_base0 = EffectsParameterNormal[SelectedEffect].Time_base0;
                    EffectsParameter1[SelectedEffect].Time_base1 = EffectsParameterNormal[SelectedEffect].Time_base1;
                    EffectsParameter1[SelectedEffect].Time_base2 = EffectsParameterNormal[SelectedEffect].Time_base2;
                    EffectsParameter1[SelectedEffect].Time_base3 = EffectsParameterNormal[SelectedEffect].Time_base3;
                }
            }
            // Dimmed panels are disabled and drawn at opacity 0.33. Color is dimmed for
            // ColorCycle, Rainbow, Random and OFF, period for Static and OFF, and brightness only
            // for OFF.
            switch (SelectedEffect)
            {
                case 0: //Lighting_Static
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 0.33;
                        break;
                    }
                case 1: //Lighting_Breathing
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 2: //Lighting_Flash
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 3: //Lighting_ColorCycle
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 0.33;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 4: //Lighting_Meteoric
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 5: //Lighting_Rainbow
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 0.33;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 6: //Lighting_Ripple
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 7: //Lighting_Random
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 0.33;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 1.0;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = true;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 1.0;
                        break;
                    }
                case 8: //Lighting_OFF
                    {
                        LuminousPage.luminouspage.ColorCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.ColorCanvas.Opacity = 0.33;
                        LuminousPage.luminouspage.BrightnessCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.BrightnessCanvas.Opacity = 0.33;
                        LuminousPage.luminouspage.PeriodCanvas.IsEnabled = false;
                        LuminousPage.luminouspage.PeriodCanvas.Opacity = 0.33;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// A click on a label selects its effect for strip 1, strip 2 or both, depending on the
        /// selector, and sends it at once with Apply. The Return-key path also calls this with a
        /// null event, so e must not be used.
        /// </summary>
        private void EffectTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock txtblock = sender as TextBlock;
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = NormalForeground;
            // Tag holds the label's index, set when the label was created.
            SelectedEffect = int.Parse(txtblock.Tag.ToString());
            LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = ActiveForeground;
            if (StripBox.SelectedIndex <= 1)
            {
                SelectedEffect0 = SelectedEffect;
                if (StripBox.SelectedIndex == 1) SelectedEffect1 = SelectedEffect;
            }
            else
            {
                SelectedEffect1 = SelectedEffect;
                if (StripBox.SelectedIndex == 3) SelectedEffect0 = SelectedEffect;
            }
            Apply();
        }

        /// <summary>
        /// Hover highlight; GotFocus also calls this with a null event, which it does not read.
        /// </summary>
        private void EffectTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock txtblock = sender as TextBlock;
            int i = int.Parse(txtblock.Tag.ToString());

            LuminousPage.luminouspage.EffectStr[i].Background = MouseOverBackground;
            LuminousPage.luminouspage.EffectStr[i].Foreground = HotForeground;
        }

        /// <summary>
        /// Clears the hover look and sets the text to the active or normal color, depending on
        /// whether the label is the current selection.
        /// </summary>
        private void EffectTextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock txtblock = sender as TextBlock;
            int i = int.Parse(txtblock.Tag.ToString());
            LuminousPage.luminouspage.EffectStr[i].Background = StaticBackground;
            if (i == SelectedEffect)
                LuminousPage.luminouspage.EffectStr[i].Foreground = ActiveForeground;
            else
                LuminousPage.luminouspage.EffectStr[i].Foreground = NormalForeground;
        }

        /// <summary>
        /// Focus looks the same as hover.
        /// </summary>
        private void EffectTextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            EffectTextBlock_MouseEnter(sender, null);
        }

        /// <summary>
        /// Losing focus looks the same as the mouse leaving.
        /// </summary>
        private void EffectTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            EffectTextBlock_MouseLeave(sender, null);
        }

        /// <summary>
        /// Return acts as a click on the focused label.
        /// </summary>
        private void EffectTextBlock_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                EffectTextBlock_MouseLeftButtonDown(sender, null);
        }
    }
}
