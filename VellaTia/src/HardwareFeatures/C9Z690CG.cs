
/*
 * Builds the memory, voltage and thermal page controls, fills their combo boxes from two-row
 * chipset option tables (row 0 raw values, row 1 labels), and turns choices into hardware writes
 * through WMIXTUOC SWSMI and XTU calls keyed by numeric IDs, MSR writes and the CPU OC mailbox.
 * The layout helpers share one cursor (locX, locY, dY, count, forecolor, align) that each Load
 * method resets and advances. Selection handlers only confirm risky picks and toggle dependent
 * rows. VoltageApply writes later, after dry runs decide whether to ask for a reboot. Other entry
 * points compute CPU power from a counter, step the base clock and write core ratios.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Management;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;

using Microsoft.Win32;

using VellaTia.MiscLIB;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.Sensor;
using VellaTia.RGB;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Every page it fills is reached through static singletons (MainWindow.MainWin,
    /// MemoryPage.memorypage, VoltagePage.voltagepage, ThermalPage.thermalpage, CPUPage.cpupage),
    /// so those must exist before the constructor and the Load methods run. The layout fields below
    /// are mutable cursor state, not constants, and each is left wherever the last Load method put
    /// it.
    /// </summary>
    public class C9Z690CG : HardwareFeatures
    {
        #region preinitial
        /// <summary>
        /// Shared hardware objects taken from the main window in the constructor. The voltage,
        /// power and ratio code reads and writes their properties directly.
        /// </summary>
        private CPU.CPU cpu;
        private PCH.PCH pch;
        private Chipset.Chipset chipset;
        private Sensor.Sensor sio;
        /// <summary>
        /// Display labels for the load-line combo box, index-aligned with LLCBox items and with the
        /// columns of chipset.LoadLineClist. LLCSetting and the language refresh read labels from
        /// it by index.
        /// </summary>
        private object[] LLCselectitems;
        /// <summary>
        /// Index of the load-line level last loaded or applied. The language refresh uses it to
        /// pick the label to show.
        /// </summary>
        private int realLLC;
        /// <summary>
        /// Index into SVIDBox items that MultiLanguageVoltageSetting uses to rebuild the displayed
        /// SVID text.
        /// </summary>
        private int realSVID;
        private CoreVoltageTemplate corevoltageconverter;
        /// <summary>
        /// Cached value of SWSMI setting 8708, read in the constructor. CoreRatioApply skips cores
        /// whose ratio is unchanged only while this is 2, and CPUCoreRatioSetting writes the
        /// setting only when the new value differs from this cache.
        /// </summary>
        private uint CPUCoreRatioMode;
        /// <summary>
        /// Row counter for the Add helpers. Each visible control is placed at locY + count * dY and
        /// then increments it, so callers reset it to 0 at the start of each column.
        /// </summary>
        private int count;
        /// <summary>
        /// Separate row counter used only by the three-block DIMM row helper. Row 0 is styled as an
        /// underlined header.
        /// </summary>
        private int MemoryCanvasRow;
        private TextAlignment align;
        private object mlock = new Object();
        private char[] spacechar = new char[] { ' ' };
        /// <summary>
        /// Layout cursor: column x, base y and row pitch. Load methods overwrite these and add to
        /// them, so their values depend on which Load method ran last.
        /// </summary>
        private int locX = 17;
        private int locY = 37;
        private int dY = 25;
        private Color forecolor = Colors.White;
        /// <summary>
        /// Base y for every voltage column. RefreshVoltageCanvas restacks from this same value, so
        /// changing it moves both the first layout and every refreshed one.
        /// </summary>
        private int PageLocY = 20;
        /// <summary>
        /// Static caches of one byte read per system fan in GetPWMDCStatus. The value -1 means not
        /// read yet, and a fan whose mode is NoUse keeps -1. Because these are static, the read
        /// happens once per process, not once per instance.
        /// </summary>
        private static int PWMDC_SYS_FAN1 = -1;
        private static int PWMDC_SYS_FAN2 = -1;
        private static int PWMDC_SYS_FAN3 = -1;
        /// <summary>
        /// Requires MainWindow.MainWin with its cpu, pch, chipset and sensor already set. The
        /// warning thresholds are base-class fields. The final read primes CPUCoreRatioMode, so the
        /// first ratio apply compares against the mode the firmware currently holds.
        /// </summary>
        public C9Z690CG()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sio = MainWindow.MainWin.sensor;

            VCPU_WarningPoint = 1.8;
            VCCST_WarningPoint = 2.0;
            VCCST2_WarningPoint = 1.5;
            VCPUSA_WarningPoint = 1.5;

            corevoltageconverter = new CoreVoltageTemplate();

            uint val=0;
            WMIXTUOC.SWSMIRead(8708, out val);
            CPUCoreRatioMode = val;
        }

        /// <summary>
        /// One-way WPF converter that shows a millivolt value as volts. For example, 1250 becomes '
        /// 1.250V', right-aligned in seven characters before the V. The value 0xFFFFFFFE, which the
        /// voltage code sends when a table entry is not a number, becomes the localized Auto label.
        /// Text that does not parse as a decimal counts as 0 and shows '  0.000V'.
        /// </summary>
        [ValueConversion(typeof(string), typeof(string))]
        public class CoreVoltageTemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                decimal val;
                decimal.TryParse(invalue.ToString(), out val);
                if (val == 0xFFFFFFFE)
                {
                    return string.Format("{0}", VoltagePage.voltagepage.LANG_Auto);
                }
                return string.Format("{0,7:0.000}V", val / 1000);
            }

            /// <summary>
            /// TextBlock.Text bindings are one-way by default, so conversion back is never needed
            /// and returns null.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }
        }
        #endregion

        #region PowerTimer

        /// <summary>
        /// State carried between power ticks: the last tick time in DateTime ticks (0 means no
        /// sample yet), the last low 32 bits of the MSR counter, and the number of samples in the
        /// running average.
        /// </summary>
        private long last_elapsed = 0;
        private uint last_consumed = 0;
        private decimal avgcount = 0;
        /// <summary>
        /// Clears the stored sample, so the next tick only primes the counters, and restarts the
        /// average count. cpu.PowerAvgVal itself is kept. The first averaged sample after a reset
        /// still replaces it, because the old average is then weighted by zero.
        /// </summary>
        internal override void PowerTimer_Reset()
        {
            last_elapsed = last_consumed = 0;
            avgcount = 0;
        }

        /// <summary>
        /// Each tick reads the counter at MSR 0x611 and turns the counter delta over wall-clock
        /// time into cpu.PowerVal. It then updates the running average, minimum and maximum kept on
        /// the cpu object, and writes a log line when power logging is on.
        /// </summary>
        internal override void PowerTimer_Tick(Object sender, EventArgs e)
        {
            bool NeedReset = false;
            decimal consume, avg;
            long current_elapsed = 0;
            uint eax = 0, edx = 0;

            // Pins the thread to logical processor 0 (mask 1) for the read and restores the
            // previous affinity right after, so every sample comes from the same processor. The
            // timestamp is taken inside the pinned window, next to the read.
            ulong prevAffinity = ThreadAffinity.Set(1);
            WinIO.RDMSR(0x611, ref eax, ref edx);
            current_elapsed = DateTime.Now.Ticks;
            ThreadAffinity.Set(prevAffinity);

            // The first tick after construction or reset has no previous sample, so it only stores
            // the current pair at the end.
            if (last_elapsed != 0)
            {
                decimal elapsed = (decimal)(new TimeSpan(current_elapsed - last_elapsed)).TotalSeconds;
                // Only the low 32 bits are kept. If they went down, the counter wrapped once, so
                // 2^32 is added back. Example: last 0xFFFFFF00 and now 0x100 give 0x100 +
                // 0x100000000 - 0xFFFFFF00 = 0x200, which is 512 counts.
                if (eax >= last_consumed)
                {
                    consume = (decimal)(eax - last_consumed);
                }
                else
                {
                    consume = (decimal)(eax + 0x100000000L - last_consumed);
                }

                // Power is the count times 61, divided by one million, per elapsed second.
                // Example: 1,000,000 counts over 1.0 s give 61, and the same count over 0.5 s
                // gives 122.
                cpu.PowerVal = consume * 61 / 1000000 / elapsed;

                // Incremental mean: new avg = (old avg * (n - 1) + sample) / n. Example: old 50, n
                // becomes 3 and sample 62 give (100 + 62) / 3 = 54. A non-positive result leaves
                // PowerAvgVal unchanged and restarts the count, so the next sample becomes the new
                // average.
                if (avgcount + 1 > 0)
                {
                    avgcount++;
                    avg = ((cpu.PowerAvgVal) * (avgcount - 1) + cpu.PowerVal) / avgcount;
                    if (avg > 0)
                    {
                        cpu.PowerAvgVal = avg;
                    }
                    else
                    {
                        NeedReset = true;
                    }
                }
                else
                {
                    NeedReset = true;
                }

                if (NeedReset)
                {
                    NeedReset = false;
                    avgcount = 0;
                }

                // A stored minimum or maximum of 0 counts as unset, so the first sample fills
                // both.
                if (cpu.PowerVal < cpu.PowerMinVal || cpu.PowerMinVal == 0)
                {
                    cpu.PowerMinVal = cpu.PowerVal;
                }
                if (cpu.PowerVal > cpu.PowerMaxVal || cpu.PowerMaxVal == 0)
                {
                    cpu.PowerMaxVal = cpu.PowerVal;
                }
                // The log columns are current, maximum and average power, in that order.
                if (CPUPage.cpupage.Ispowerlogging)
                {
                    CPUPage.cpupage.powerlog.CommaWriteLogDebug(String.Format("    {0:####.00},           {1:####.00},   {2:####.00},", cpu.PowerVal, cpu.PowerMaxVal, cpu.PowerAvgVal));
                }
            }
            // Stored on every tick, including the first, so the next delta is measured from here.
            last_elapsed = current_elapsed;
            last_consumed = eax;
        }
        #endregion

        #region MemoryCanvas and DIMMCanvas
        /// <summary>
        /// Creates a text block at the cursor using the current align and forecolor. When IsVisible
        /// is false, the block is still created and positioned but not added to MemoryCanvas, and
        /// count does not advance, so the next row takes its slot.
        /// </summary>
        private void AddTextBlockToMemoryCanvas(ref TextBlock txtblock, string txt, double width = double.NaN, string fntstr = "Calibri", bool IsVisible = true)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily(fntstr);
            txtblock.FontSize = 16;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock);
                count++;
            }
        }


        /// <summary>
        /// Adds one DIMM row as three blocks that share the same top: a label 82 wide at locX, an
        /// empty block 58 wide at locX + gap1, and an empty block 240 wide at locX + gap2, all on
        /// backbrush. Row 0 is underlined with a dark gray label, and later rows get a white label.
        /// It advances MemoryCanvasRow, not count.
        /// </summary>
        private void AddTextBlockToMemoryCanvasForDIMMSlot(ref TextBlock txtblock1, string txt1, int gap1, ref TextBlock txtblock2, int gap2, ref TextBlock txtblock3, SolidColorBrush backbrush)
        {
            double fntsize;
            fntsize = 16;

            txtblock1 = new TextBlock();
            txtblock1.FontStyle = FontStyles.Normal;
            txtblock1.FontFamily = new FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {

                txtblock1.TextDecorations = System.Windows.TextDecorations.Underline;
                txtblock1.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
            else
            {
                txtblock1.Foreground = new SolidColorBrush(Colors.White);
            }

            txtblock1.FontSize = fntsize;
            txtblock1.Text = txt1;
            txtblock1.Width = 82;
            txtblock1.SnapsToDevicePixels = true;
            txtblock1.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock1.VerticalAlignment = VerticalAlignment.Top;
            txtblock1.Background = backbrush;
            Canvas.SetLeft(txtblock1, locX);
            Canvas.SetTop(txtblock1, locY + MemoryCanvasRow * dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock1);

            txtblock2 = new TextBlock();
            txtblock2.FontStyle = FontStyles.Normal;
            txtblock2.FontFamily = new FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {
                txtblock2.TextDecorations = System.Windows.TextDecorations.Underline;

            }
            txtblock2.FontSize = fntsize;
            txtblock2.Text = "";
            txtblock2.Width = 58;
            txtblock2.SnapsToDevicePixels = true;
            txtblock2.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock2.VerticalAlignment = VerticalAlignment.Top;
            txtblock2.Foreground = new SolidColorBrush(Colors.DarkGray);
            txtblock2.Background = backbrush;
            Canvas.SetLeft(txtblock2, locX + gap1);
            Canvas.SetTop(txtblock2, locY + MemoryCanvasRow * dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock2);

            txtblock3 = new TextBlock();
            txtblock3.FontStyle = FontStyles.Normal;
            txtblock3.FontFamily = new FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {
                txtblock3.TextDecorations = System.Windows.TextDecorations.Underline;
            }
            txtblock3.FontSize = fntsize;
            txtblock3.Text = "";
            txtblock3.Width = 158 + 82;
            txtblock3.SnapsToDevicePixels = true;
            txtblock3.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock3.VerticalAlignment = VerticalAlignment.Top;
            txtblock3.Foreground = new SolidColorBrush(Colors.DarkGray);
            txtblock3.Background = backbrush;
            Canvas.SetLeft(txtblock3, locX + gap2);
            Canvas.SetTop(txtblock3, locY + MemoryCanvasRow * dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock3);

            MemoryCanvasRow++;
        }

        /// <summary>
        /// Creates a 24-pixel-high combo box at the cursor. Like the text helper, a hidden box is
        /// built but not added and does not advance count.
        /// </summary>
        private void AddMyComboBoxToMemoryCanvas(ref VellaTia.MiscLIB.MyComboBox box, string name, int width, bool IsVisible = true)
        {
            box = new VellaTia.MiscLIB.MyComboBox();
            box.Name = name;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 13;
            box.Foreground = new SolidColorBrush(forecolor);
            box.Background = new SolidColorBrush(Colors.Black);
            box.Width = width;
            box.Height = 24;
            box.MaxDropDownHeight = 95;

            // A virtualizing panel realizes only the items in view, so long option lists open
            // quickly.
            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + count * dY);
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(box);
                count++;
            }
        }
        #region DIMMCanvas
        /// <summary>
        /// Places a fixed-width Consolas block at an absolute position on DIMMCanvas. It ignores
        /// the shared cursor and count.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock,string name,int left,int top, int width,int px,string txt,Color color,Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily("Consolas");
            txtblock.FontSize = px;
            txtblock.Name = name;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.Foreground = new SolidColorBrush(color);
            txtblock.Background = new SolidColorBrush(bkcolor);
            txtblock.TextAlignment = TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
        }
        #endregion
        /// <summary>
        /// Lays out the realtime timing area in three columns (labels, current values, combo
        /// boxes), then one DIMM row per slot A1, A2, B1 and B2, then fills the boxes from the
        /// chipset tables. locX is advanced with += rather than set, so the columns land at 17, 205
        /// and 276 only when locX is 17 on entry.
        /// </summary>
        internal override void LoadMemoryPage()
        {
            locY =  35;
            align = TextAlignment.Left;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.RealtimeMemoryTimingStr, "Realtime Memory Timing");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCLStr, "tCL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRCDStr, "tRCD/tRP");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRASStr, "tRAS");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCWLStr, "tCWL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tFAWStr, "tFAW");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tREFIStr, "tREFI");
            // Second column: right-aligned placeholder values in dark gray, 50 wide. Restarting
            // count at 0 puts each value on the same row as its label.
            count = 0;
            locX += 188;
            locY = 35;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realRealtimeMemoryTimingStr, "Disable", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCLStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRCDStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRASStr, "5", 50);
            // tCWLStr was added above with the default IsVisible, so this check finds it and the
            // tCWL value and box are placed too. If that label were hidden, the value and box
            // would be skipped the same way.
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCWLStr, "5", 50, "Calibri", MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr));
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtFAWStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtREFIStr, "5", 50);
            count = 0;
            locX += 71;

            locY = 35;
            forecolor = Colors.White;
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.RealtimeMemoryTimingBox, "RealtimeMemoryTimingBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCLBox, "tCLBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRCDBox, "tRCDBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRASBox, "tRASBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCWLBox, "tCWLBox", 70, MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr));
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tFAWBox, "tFAWBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tREFIBox, "tREFIBox", 70);
            // Only the realtime timing switch gets a handler. The timing boxes are enabled or
            // disabled by RealtimeMemoryTimingBox_ConnectTo.
            MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;

            // The DIMM list shows only slot, size, manufacturer and part number. The frequency and
            // XMP headers are hidden, and the part-number header moves to x 293 before its
            // position is read below.
            MemoryPage.memorypage.FreqStr.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.XMP1Str.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.XMP2Str.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.PNStr.SetValue(Canvas.LeftProperty, 293d);

            //Slot A1
            locY = 40;
            // DIMM rows use their own pitch of 20, starting at y 40. dY stays 20 after this method
            // returns.
            dY = 20;
            int i = 0;
            string preSize, preManu, PN, Freq, XMP1, XMP2;
            // Slots are read by index 0 to 3 in the order A1, A2, B1, B2. Only size, manufacturer
            // and part number are shown, and the other outputs are discarded.
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);

            // Each cell takes its x from the matching header block on the page, so moving a header
            // moves its column.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Str, "DIMMA1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16,"DIMMA1",Colors.White,Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Size, "DIMMA1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray,Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Manu, "DIMMA1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 16, preManu, Colors.DarkGray,Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1PartNo, "DIMMA1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 16, PN, Colors.DarkGray,Colors.Transparent);
            locY += dY;
            //Slot A2
            i++;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);

            // The second and fourth rows get a translucent gray background (alpha 88) to stripe
            // the list. The first and third rows stay transparent.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Str, "DIMMA2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMA2", Colors.White,Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Size, "DIMMA2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Manu, "DIMMA2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 16, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2PartNo, "DIMMA2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 16, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            locY += dY;

            //Slot B1
            i++;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);

            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Str, "DIMMB1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB1", Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Size, "DIMMB1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Manu, "DIMMB1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 16, preManu, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1PartNo, "DIMMB1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 16, PN, Colors.DarkGray, Colors.Transparent);
            locY += dY;

            //Slot B2
            i++;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);

            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Str, "DIMMB2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB2", Colors.White, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Size, "DIMMB2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Manu, "DIMMB2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 16, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2PartNo, "DIMMB2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 16, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            Thickness thickness = MemoryPage.memorypage.DIMMCanvas.Margin;

            // The DIMM canvas top margin and the memory canvas height follow whether the tCWL row
            // is on the canvas: 235 and 390 with it, 210 and 370 without it.
            if (MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr))
            {
                thickness.Top = 235;
                MemoryPage.memorypage.MemoryCanvas.Height = 390;
            }
            else
            {
                thickness.Top = 210;
                MemoryPage.memorypage.MemoryCanvas.Height = 370;
            }


            MemoryPage.memorypage.DIMMCanvas.Margin = thickness;
            // Each call adds the labels of a chipset table and selects the entry whose raw value
            // matches the current setting. A null table leaves its box empty.
            ItemsListInit(ref chipset.RealtimeMemoryTiminglist, chipset.RealtimeMemoryTiming, chipset.defRealtimeMemoryTiming, ref MemoryPage.memorypage.RealtimeMemoryTimingBox);
            ItemsListInit(ref chipset.tCLlist, chipset.tCL, chipset.deftCL, ref MemoryPage.memorypage.tCLBox);
            ItemsListInit(ref chipset.tRCDlist, chipset.tRCD, chipset.deftRCD, ref MemoryPage.memorypage.tRCDBox);
            ItemsListInit(ref chipset.tRASlist, chipset.tRAS, chipset.deftRAS, ref MemoryPage.memorypage.tRASBox);
            ItemsListInit(ref chipset.tCWLlist, chipset.tCWL, chipset.deftCWL, ref MemoryPage.memorypage.tCWLBox);
            ItemsListInit(ref chipset.tFAWlist, chipset.tFAW, chipset.deftFAW, ref MemoryPage.memorypage.tFAWBox);
            ItemsListInit(ref chipset.tREFIlist, chipset.tREFI, chipset.deftREFI, ref MemoryPage.memorypage.tREFIBox);
            // When no realtime timing table exists, the switch gets two built-in entries: index 0
            // Disable and index 1 Enable. The handler and RealtimeMemoryTimingBox_ConnectTo rely
            // on these indexes, and the starting index is recorded as saved.
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox!=null &&  MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Count == 0)
            {
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Add(MemoryPage.memorypage.LANG_Disable);
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Add(MemoryPage.memorypage.LANG_Enable);
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex = 0;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.oldSelectedIndex = 0;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SaveIndex();
            }
        }

        /// <summary>
        /// Reentrancy guard. Resetting SelectedIndex after a declined prompt raises
        /// SelectionChanged again, and this flag makes that nested call return at once.
        /// </summary>
        private bool NowInMemory = false;
        /// <summary>
        /// Handles the realtime timing switch. Only a move from Disable (0) to Enable (1) is
        /// confirmed and written. Any other change only updates which timing controls can be used.
        /// </summary>
        private void RealtimeMemoryTimingBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events raised before the features are set up, or while the selected page is not
            // running, are ignored. This keeps initial population from triggering prompts or
            // writes.
            if (Features.FeatureSetting == null)
            {
                return;
            }
            if (MainMenu.Running[MainMenu.SelectedPage] == false)
            {
                return;
            }
            if (NowInMemory)
                return;
            NowInMemory = true;

            MyComboBox receivedsender = sender as MyComboBox;
            // Both the new index and the previous one are checked, so re-selecting Enable while
            // oldSelectedIndex is already 1 skips the prompt.
            if (receivedsender.SelectedIndex==1 && receivedsender.oldSelectedIndex==0)
            {
                receivedsender.needResetting = true;

                MemoryPage.memorypage.warningDialog = new MsgDialog(MemoryPage.memorypage.LANG_Warning, MainWindow.MainWin);
                MemoryPage.memorypage.warningDialog.Height = 200;
                MemoryPage.memorypage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                MemoryPage.memorypage.warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
                MemoryPage.memorypage.warningDialog.ContextString.FontSize = 16;
                MemoryPage.memorypage.warningDialog.Yes_button.Content = MemoryPage.memorypage.LANG_Yes;
                MemoryPage.memorypage.warningDialog.No_button.Content = MemoryPage.memorypage.LANG_No;
                MemoryPage.memorypage.warningDialog.ContextString.Text = MemoryPage.memorypage.LANG_TakeEffectAfter;
                try
                {
                    // The dialog is placed just right of the box, converting the box's offset in
                    // the window to screen coordinates with MainWindow.LayoutScale. If the
                    // transform throws, the dialog is centered instead. YesNoCancel is read as
                    // soon as Display returns.
                    Point point = receivedsender.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    MemoryPage.memorypage.warningDialog.Display((int)(MainWindow.MainWin.Left + point.X + (receivedsender.Width) * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + point.Y));
                }
                catch
                {
                    MemoryPage.memorypage.warningDialog.DisplayCenter();
                }
                // Any answer other than Yes undoes the choice. The box returns to its previous
                // index, and the warning and resetting flags are cleared before the guard is
                // released.
                if (MemoryPage.memorypage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    receivedsender.needResetting = false;
                    receivedsender.ShowWarning = false;
                    receivedsender.SelectedIndex=receivedsender.oldSelectedIndex;
                    NowInMemory = false;
                    return;
                }
            }
            // This runs for every accepted change, so switching back to Disable greys out the
            // timing controls without any hardware write.
            RealtimeMemoryTimingBox_ConnectTo();
            NowInMemory = false;
            // After a confirmed enable, XTU setting 194 is set to 1 and the memory Apply button is
            // disabled. The reboot request then runs on a thread-pool task rather than the UI
            // thread.
            if (receivedsender.SelectedIndex==1 && receivedsender.oldSelectedIndex==0)
            {
                WMIXTUOC.SetXTU(194, 1);
                MemoryPage.memorypage.MemoryApplyButton.IsEnabled = false;
                Task.Run(() =>
                {
                    MainWindow.MainWin.NoAskReboot(true);
                });
            }

        }

        /// <summary>
        /// Index 1 makes the six timing labels white and their boxes usable. Any other index greys
        /// the labels and disables the boxes. The empty catch blocks absorb the case where any of
        /// the named controls has not been created.
        /// </summary>
        private void RealtimeMemoryTimingBox_ConnectTo()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null)
            {
                if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground = MemoryPage.memorypage.tRCDStr.Foreground = MemoryPage.memorypage.tRASStr.Foreground = MemoryPage.memorypage.tCWLStr.Foreground = MemoryPage.memorypage.tFAWStr.Foreground = MemoryPage.memorypage.tREFIStr.Foreground = new SolidColorBrush(Colors.White);
                        MemoryPage.memorypage.tCLBox.IsEnabled = MemoryPage.memorypage.tRCDBox.IsEnabled = MemoryPage.memorypage.tRASBox.IsEnabled = MemoryPage.memorypage.tCWLBox.IsEnabled = MemoryPage.memorypage.tFAWBox.IsEnabled = MemoryPage.memorypage.tREFIBox.IsEnabled = true;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground = MemoryPage.memorypage.tRCDStr.Foreground = MemoryPage.memorypage.tRASStr.Foreground = MemoryPage.memorypage.tCWLStr.Foreground = MemoryPage.memorypage.tFAWStr.Foreground = MemoryPage.memorypage.tREFIStr.Foreground = new SolidColorBrush(Colors.Gray);
                        MemoryPage.memorypage.tCLBox.IsEnabled = MemoryPage.memorypage.tRCDBox.IsEnabled = MemoryPage.memorypage.tRASBox.IsEnabled = MemoryPage.memorypage.tCWLBox.IsEnabled = MemoryPage.memorypage.tFAWBox.IsEnabled = MemoryPage.memorypage.tREFIBox.IsEnabled = false;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Snaps a frequency by the third digit of its zero-padded four-digit text, which is the
        /// tens digit for 1000 to 9999. Digit 0 rounds to the hundred: 4799.8 becomes '4800' and
        /// then 4800. Digits 3 and 6 keep the tens and set the units to that digit: 5333.33 becomes
        /// 5333, and 6666.67 becomes 6666. Digit 9 moves up to the next ten: 5599.2 becomes 5600.
        /// Any other digit returns the value unchanged.
        /// </summary>
        private double patchFrequency(double tmp)
        {
            string tmpstr = string.Format("{0:0000}", tmp);
            if (tmpstr.Substring(2, 1) == "0") { tmp = ((int)(Math.Round(tmp, MidpointRounding.AwayFromZero) / 100)) * 100; }
            else if (tmpstr.Substring(2, 1) == "3") { tmp = (((int)(tmp / 10)) * 10) + 3; }
            else if (tmpstr.Substring(2, 1) == "6") { tmp = (((int)(tmp / 10)) * 10) + 6; }
            else if (tmpstr.Substring(2, 1) == "9") { tmp = (((int)(tmp / 10)) * 10) + 10; }
            return tmp;
        }

        /// <summary>
        /// Fills the display strings for DIMM slot i. An unpopulated slot gives 'N/A' for every
        /// field. For a populated slot, a field that throws while being read or formatted becomes
        /// an empty string, and an XMP frequency of zero or less becomes 'N/A'. Frequencies pass
        /// through patchFrequency and are printed with at least four digits.
        /// </summary>
        private void preGetDIMMinfo(int i, out string preSize, out string preManu, out string PN, out string Freq, out string XMP1, out string XMP2)
        {
            if (pch.SMB.DIMM_POP[i])
            {
                preSize = pch.SMB.Size[i];
                preManu = pch.SMB.ManufacturerString[i];
                try
                {
                    // The part number is held as a byte array and decoded as UTF-8 without
                    // trimming.
                    PN = Encoding.UTF8.GetString(pch.SMB.PartNo[i]);
                }
                catch { PN = ""; }
                try
                {
                    Freq = string.Format("{0:0000}", patchFrequency(pch.SMB.defaultMemoryFrequency[i]));
                }
                catch { Freq = ""; }
                try
                {
                    if (pch.SMB.XMP1[i] > 0)
                    {
                        XMP1 = string.Format("{0:0000}", patchFrequency(pch.SMB.XMP1[i]));
                    }
                    else
                    {
                        XMP1 = "N/A";
                    }
                }
                catch { XMP1 = ""; }
                try
                {
                    if (pch.SMB.XMP2[i] > 0)
                    {
                        XMP2 = string.Format("{0:0000}", patchFrequency(pch.SMB.XMP2[i]));
                    }
                    else
                    {
                        XMP2 = "N/A";
                    }

                }
                catch { XMP2 = ""; }
            }
            else
            {
                preSize = preManu = PN = Freq = XMP1 = XMP2 = "N/A";
            }
        }
        #endregion

        #region VoltageCanvas
        /// <summary>
        /// Creates a text block on VoltageCanvas at the cursor and always advances count. fieldnum
        /// goes into Tag and names the column that RefreshVoltageCanvas restacks: 0 labels, 1
        /// values, 3 and 4 the rail pair (2 is the combo-box column). Consolas blocks are value
        /// cells with font 15 and width 66, so right alignment lines up the numbers. Other fonts
        /// get size 17 and automatic width.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
            if (fntstr == "Consolas")
            {
                txtblock.FontSize = 15;
                txtblock.Width = 66;
            }
            else
            {
                txtblock.FontSize = 17;
            }
            txtblock.FontFamily = new FontFamily(fntstr);
            txtblock.Text = txt;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);

            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count++;
        }

        /// <summary>
        /// Creates an 84-wide voltage combo box at the cursor, tags it with its column and attaches
        /// Voltage_SelectionChanged. Every box built here therefore goes through the same warning
        /// and visibility logic.
        /// </summary>
        private void AddMyComboBoxToVoltageCanvas(int fieldnum, ref VellaTia.MiscLIB.MyComboBox box, string name)
        {
            box = new VellaTia.MiscLIB.MyComboBox();
            box.Tag = fieldnum;
            box.Name = name;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 15;
            box.Width = 84;
            box.Height = 24;
            box.MaxDropDownHeight = 110;

            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            box.Background = new SolidColorBrush(Colors.Black);
            box.Foreground = new SolidColorBrush(Colors.White);
            box.SelectionChanged += new SelectionChangedEventHandler(Voltage_SelectionChanged);
            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(box);
            count++;
        }

        /// <summary>
        /// Reentrancy guard for Voltage_SelectionChanged. It is needed because restoring
        /// oldSelectedIndex after a declined warning raises the event again.
        /// </summary>
        private bool NowIn = false;
        /// <summary>
        /// Shared handler for all voltage boxes. It marks the box for resetting, warns on high or
        /// risky values, and keeps or reverts the choice. For the two mode boxes and SVID it then
        /// re-toggles the dependent rows and restacks the canvas. It writes no hardware;
        /// VoltageApply does that.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Features.FeatureSetting == null)
            {
                return;
            }
            if (MainMenu.Running[MainMenu.SelectedPage] == false)
            {
                return;
            }
            if (NowIn)
                return;
            NowIn = true;
            MyComboBox receivedsender = sender as MyComboBox;

            receivedsender.needResetting = true;
            double tmp_double=0;
            // The selected label is parsed as a number. Labels such as Auto or Disable do not
            // parse and count as 0, so they never reach a warning point.
            if (!double.TryParse(receivedsender.Items[receivedsender.SelectedIndex].ToString(), out tmp_double))
            {
                tmp_double=0;
            }


            // Warns when the box has a nonzero WarningPoint and the value reaches it; for example,
            // MemoryVoltageBox at 1.8 warns for 1.800 and up. It also warns when
            // CoreOverrideVoltageBox or a box named VCPUGTBox picks a non-first entry below 1.0,
            // which includes non-numeric labels past index 0.
            if ((receivedsender.WarningPoint != 0 && tmp_double >= receivedsender.WarningPoint) || (receivedsender.Name == "CoreOverrideVoltageBox" && receivedsender.SelectedIndex != 0 && tmp_double < 1.0) || (receivedsender.Name == "VCPUGTBox" && receivedsender.SelectedIndex != 0 && tmp_double < 1.0))
            {
                VoltagePage.voltagepage.warningDialog = new MsgDialog(VoltagePage.voltagepage.LANG_Warning, MainWindow.MainWin);
                VoltagePage.voltagepage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                VoltagePage.voltagepage.warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
                VoltagePage.voltagepage.warningDialog.ContextString.FontSize = 16;
                VoltagePage.voltagepage.warningDialog.Yes_button.Content = VoltagePage.voltagepage.LANG_Yes;
                VoltagePage.voltagepage.warningDialog.No_button.Content = VoltagePage.voltagepage.LANG_No;
                VoltagePage.voltagepage.warningDialog.ContextString.Text = VoltagePage.voltagepage.LANG_VoltageWarning_PopUpMsg;
                try
                {
                    Point point = receivedsender.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    VoltagePage.voltagepage.warningDialog.Display((int)(MainWindow.MainWin.Left + point.X + (receivedsender.Width) * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + point.Y));
                }
                catch
                {
                    VoltagePage.voltagepage.warningDialog.DisplayCenter();
                }
                // Declining restores the previous index. The nested SelectionChanged this raises
                // returns early because NowIn is still true.
                if (VoltagePage.voltagepage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    receivedsender.needResetting = false;
                    receivedsender.ShowWarning = false;
                    receivedsender.SelectedIndex= receivedsender.oldSelectedIndex;
                    NowIn = false;
                    return;
                }
            }
            // An accepted choice becomes the new baseline for the next revert.
            receivedsender.oldSelectedIndex=receivedsender.SelectedIndex;
            NowIn = false;
            // The core and uncore mode boxes toggle their dependent rows before restacking, SVID
            // only restacks, and other boxes need no layout change. CoreVoltageModeBox_ConnectTo
            // can change SVIDBox's selection, which re-enters this handler through the SVID path
            // because NowIn is already cleared.
            if (receivedsender.Name == "CoreVoltageModeBox")
            {
                CoreVoltageModeBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (receivedsender.Name == "SVIDBox")
            {
                RefreshVoltageCanvas();
            }
            else if (receivedsender.Name == "UncoreVoltageModeBox")
            {
                UncoreVoltageModeBox_ConnectTo();
                RefreshVoltageCanvas();
            }
        }

        /// <summary>
        /// Builds the voltage page once. If the OC feature is off or locked, it lays out only a
        /// monitoring pair of columns (rail names and readings) and returns. Otherwise it builds
        /// five tagged columns, fills every box from the chipset tables, applies the mode-dependent
        /// visibility, restacks, and reads back the current VCCST and VCCST2 values.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            locY = PageLocY;
            dY = 29;
            forecolor = Colors.White;
            align = TextAlignment.Left;

            uint val = 0;


            //layout common part

            if (!WMIXTUOC.OCFeature || CPUPage.cpupage.OC_LOCK)
            {
                //property
                count = 0;
                // Locked layout: nine rail labels at x 17, one every 29 pixels from PageLocY.
                locX = 17;
                forecolor = Colors.White;
                align = TextAlignment.Left;

                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.V12Str, "VCC12");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.V5VCCStr, "VCC5");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VDD2OCStr, "P_VDD2");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.V33DLStr, "VCC3_3_DL");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VBATStr, "VBAT");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.V33VCCStr, "VCC3_3");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCINAUXStr, "P_VCCIN_AUX_CPU");
                AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCPUSTPLLStr, "V1P05A_CPU");

                // The height is locX plus (count - 2) rows, so here 17 + 7 * 29 = 220.
                VoltagePage.voltagepage.VoltageCanvas.Height = locX + (count - 2) * dY;

                //value
                count = 0;
                // Reading column at x 213, placed 2 pixels lower than the labels. locY is not
                // moved back on this path.
                locX = 213;
                forecolor = Colors.DarkGray;
                align = TextAlignment.Right;
                locY += 2;

                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVDD2OCStr, "0.000V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realV33DLStr, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCINAUXStr, "0.000V", "Consolas");
                AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCPUSTPLLStr, "00.00V", "Consolas");


                // Only the VDD2 reading is bound here, to the sensor object's VDD2OC property
                // through the main window's voltage converter. The other readings keep their
                // placeholder text in this method.
                Binding b1 = new Binding { Source = sio, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath("VDD2OC") };
                VoltagePage.voltagepage.realVDD2OCStr.SetBinding(TextBlock.TextProperty, b1);



                // On the locked path the realtime timing switch is forced to Disable and the
                // timing controls are greyed out. This reads the memory page's switch, so
                // LoadMemoryPage must have run first.
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex = 0;
                RealtimeMemoryTimingBox_ConnectTo();
                return;
            }

            //configuration
            locX = 17;
            //property
            count = 0;
            // Full layout, column 0: fifteen configuration labels at x 17. Their order fixes the
            // row order of every other column that starts from count 0.
            forecolor = Colors.White;
            align = TextAlignment.Left;

            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.LLCStr, "Load Line Calibration");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreVoltageModeStr, "Core Voltage Mode");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreExtraVoltageStr, "Core Extra Turbo Voltgae");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.SVIDStr, "SVID");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreOverrideVoltageStr, "Core Voltgae Override");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreVoltageModeStr, "Uncore Voltage Mode");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreExtraVoltageStr, "Uncore Extra Turbo Voltgae");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreOverrideVoltageStr, "Uncore Voltgae Override");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageStr, "Memory Voltage");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageVDDQStr, "Memory Voltage VDDQ");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageVPPStr, "Memory Voltage VPP");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCINAUXStr, "VCCIN_AUX");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VDD2OCStr, "VDD2_OC");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCSTStr, "Vcc_ST1");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCST2Str, "Vcc_ST2");
            // The fifteen rows give 17 + 13 * 29 = 394.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + (count - 2) * dY;

            //real value
            count = 0;
            // Column 1 at x 213, placed 4 pixels lower than the labels. RefreshVoltageCanvas adds
            // the same 4 when it restacks this column, and locY is moved back afterwards.
            locX = 213;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            locY += 4;
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realLLCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realSVIDStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageVDDQStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageVPPStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCINAUXStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVDD2OCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCSTStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCST2Str, "0.000V", "Consolas");
            locY -= 4;

            //configuration
            count = 0;
            // Column 2: one combo box per label row at x 288. Their names are the ones
            // Voltage_SelectionChanged and VoltageApply test for.
            locX = 288;
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.LLCBox, "LLCBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreVoltageModeBox, "CoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreExtraVoltageBox, "CoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.SVIDBox, "SVIDBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreOverrideVoltageBox, "CoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreVoltageModeBox, "UncoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreExtraVoltageBox, "UncoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreOverrideVoltageBox, "UncoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageBox, "MemoryVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageVDDQBox, "MemoryVoltageVDDQBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageVPPBox, "MemoryVoltageVPPBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCINAUXBox, "VCCINAUXBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VDD2OCBox, "VDD2OCBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCSTBox, "VCCSTBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCST2Box, "VCCST2Box");

            //configuration_s property
            count = 0;
            // Columns 3 and 4: fixed rail names at x 395 and readings at x 480, 2 pixels lower.
            // RefreshVoltageCanvas only restacks columns 0 to 2, so these stay where they are
            // placed here.
            locX = 395;
            forecolor = Colors.White;
            align = TextAlignment.Left;

            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "VCC12");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "VCC5");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "VCC3_3");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUSTPLLStr, "V1P05A_CPU");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33DLStr, "VCC3_3_DL");

            //configuration_s value
            count = 0;
            locX = 480;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            locY += 2;
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUSTPLLStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33DLStr, "00.00V", "Consolas");

            //Add items
            if (chipset.LoadLineClist != null)
            {
                // The LLC labels come from the table's width, not its label row. For n = 6 the box
                // shows Disabled, Level 1 to Level 4, then Auto.
                int n = chipset.LoadLineClist.GetLength(1);

                LLCselectitems = new object[n];

                for (int i = 0; i < n; i++)
                {
                    string tmpstr;
                    if (i == 0)
                    {
                        tmpstr = "Disabled";
                    }
                    else if (i == n - 1)
                    {
                        tmpstr = "Auto";
                    }
                    else
                    {
                        tmpstr = string.Format("Level {0:d}", i);
                    }
                    LLCselectitems[i] = tmpstr;
                    VoltagePage.voltagepage.LLCBox.Items.Add(tmpstr);

                }

                int selectedItemsIndex = 0;
                // The current and default entries are found by comparing row 0 values as unsigned
                // 64-bit numbers. If nothing matches, index 0 (Disabled) is used.
                for (int i = 0; i < chipset.LoadLineClist.GetLength(1); i++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, i]) == Convert.ToUInt64(chipset.LoadLineC))
                    {
                        selectedItemsIndex = i;
                        break;
                    }
                }

                try
                {
                    VoltagePage.voltagepage.LLCBox.SelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.LLCBox.SaveIndex();
                    // The displayed LLC label and realLLC are set together. The empty catch lets
                    // page load continue if any of these steps throws.
                    VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[selectedItemsIndex].ToString();
                    realLLC = selectedItemsIndex;
                }
                catch
                {
                }
                int defselectedindex = 0;
                for (int i = 0; i < chipset.LoadLineClist.GetLength(1); i++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, i]) == Convert.ToUInt64(chipset.defLoadLineC))
                    {
                        defselectedindex = i;
                        break;
                    }
                }
                try
                {
                    VoltagePage.voltagepage.LLCBox.DefaultSelectedIndex = defselectedindex;
                }
                catch
                {
                }
            }
            // Core voltage mode entries are matched as text against the current and default modes.
            // The matching label is also shown as the current value.
            if (chipset.CoreVoltageModelist != null)
            {
                string nowval = chipset.CoreVoltageMode.ToString();
                string difval = chipset.defCoreVoltageMode.ToString();
                int selectedItemsIndex = 0;
                for (int i = 0; i < chipset.CoreVoltageModelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreVoltageModeBox.Items.Add(chipset.CoreVoltageModelist[1, i]);
                    if (nowval == chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreVoltageModeBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreVoltageModeBox.SaveIndex();
                        realSVID = selectedItemsIndex;
                        VoltagePage.voltagepage.realCoreVoltageModeStr.Text = chipset.CoreVoltageModelist[1, i].ToString();
                    }
                    if (difval == chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }
            }
            // Extra and override voltages: the current and default values are rewritten with three
            // decimals unless they equal 0xFFFFFFFE, and selection then follows two paths by size.
            // Below 500, the box selects the table entry with the same numeric value, or else the
            // entry whose value is 500 (index 1 if none is 500). At 500 and above, including
            // 0xFFFFFFFE, the second loop selects the entry that matches numerically.
            if (chipset.CoreExtraVoltagelist != null)
            {
                string nowval = chipset.CoreExtraVoltage.ToString();
                string difval = chipset.defCoreExtraVoltage.ToString();
                int selectedItemsIndex = 0;
                int autoindex = 1;
                decimal nowval_dec = 0,difval_dec=0;
                Decimal.TryParse(difval, out difval_dec);
                if (difval_dec != 0xFFFFFFFE)
                {
                    difval = string.Format("{0:0.000}", difval_dec); 
                }
                Decimal.TryParse(nowval, out nowval_dec);
                if (nowval_dec != 0xFFFFFFFE)
                {
                    nowval = string.Format("{0:0.000}", nowval_dec); 
                }
                if (nowval_dec < 500)
                {
                    bool find = false;
                    decimal tmpvaldec = 0;
                    for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.CoreExtraVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (tmpvaldec == 500)
                        {
                            autoindex = i;
                        }
                    }
                    for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.CoreExtraVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (nowval_dec == tmpvaldec)
                        {
                            find = true;
                            selectedItemsIndex = i;
                            break;
                        }

                    }
                    if (!find)
                    {
                        selectedItemsIndex = autoindex;
                    }

                    VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                }

                selectedItemsIndex = 0;
                // Adds every label and sets the default index by text match against the
                // reformatted default value. Whenever a selection is made, the feature value is
                // set to mirror chipset.CoreExtraVoltage.
                for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Add(chipset.CoreExtraVoltagelist[1, i]);
                    if ((nowval_dec >= 500 && Convert.ToDecimal(nowval) == Convert.ToDecimal(chipset.CoreExtraVoltagelist[0, i])))
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                        MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                    }
                    if (difval == chipset.CoreExtraVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }

                // The value column follows MainWindow.features.CoreExtraVoltage through
                // corevoltageconverter, so later writes to that property update the text without
                // touching the block.
                Binding corevoltagebinding = new Binding { Source = MainWindow.features, Converter = corevoltageconverter, Path = new PropertyPath("CoreExtraVoltage") };
                VoltagePage.voltagepage.realCoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, corevoltagebinding);
            }
            // Same procedure as the extra voltage, except that the second loop matches any current
            // value, not only values of 500 and up.
            if (chipset.CoreOverrideVoltagelist != null)
            {
                string nowval = chipset.CoreOverrideVoltage.ToString();
                string difval = chipset.defCoreOverrideVoltage.ToString();
                int selectedItemsIndex = 0;
                int autoindex = 1;
                decimal difval_dec = 0, nowval_dec = 0;
                Decimal.TryParse(difval, out difval_dec);
                if (difval_dec != 0xFFFFFFFE)
                {
                    difval = string.Format("{0:0.000}", difval_dec);
                }
                Decimal.TryParse(nowval, out nowval_dec);
                if (nowval_dec != 0xFFFFFFFE)
                {
                    nowval = string.Format("{0:0.000}", nowval_dec);
                }

                if (nowval_dec < 500)
                {
                    bool find = false;
                    decimal tmpvaldec = 0;
                    for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.CoreOverrideVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (tmpvaldec == 500)
                        {
                            autoindex = i;
                        }

                    }
                    for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.CoreOverrideVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (nowval_dec == tmpvaldec)
                        {
                            find = true;
                            selectedItemsIndex = i;
                            break;
                        }

                    }
                    if (!find)
                    {
                        selectedItemsIndex = autoindex;
                    }

                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                }

                selectedItemsIndex = 0;
                for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Add(chipset.CoreOverrideVoltagelist[1, i]);
                    if (Convert.ToDecimal(nowval) == Convert.ToDecimal(chipset.CoreOverrideVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                    }
                    if (difval == chipset.CoreOverrideVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }

                Binding corevoltagebinding = new Binding { Source = MainWindow.features, Converter = corevoltageconverter, Path = new PropertyPath("CoreOverrideVoltage") };
                VoltagePage.voltagepage.realCoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, corevoltagebinding);
            }




            // SVID entries are matched as text. The matching label is stored in
            // MainWindow.features.SVID and its index in realSVID for the language refresh.
            if (chipset.SVIDVoltagelist != null)
            {
                string nowval = chipset.SVIDVoltage.ToString();
                string difval = chipset.defSVIDVoltage.ToString();
                int selectedItemsIndex = 0;
                for (int i = 0; i < chipset.SVIDVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.SVIDBox.Items.Add(chipset.SVIDVoltagelist[1, i]);
                    if (nowval == chipset.SVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.SVIDBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.SVIDBox.SaveIndex();
                        realSVID = selectedItemsIndex;
                        MainWindow.features.SVID = chipset.SVIDVoltagelist[1, i].ToString();
                    }
                    if (difval == chipset.SVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }
            }
            // Uncore voltage mode follows the core mode pattern: text match for the current and
            // default entries, with the current label shown in the value column.
            if (chipset.UncoreVoltageModelist != null)
            {
                string nowval = chipset.UncoreVoltageMode.ToString();
                string difval = chipset.defUncoreVoltageMode.ToString();
                int selectedItemsIndex = 0;
                for (int i = 0; i < chipset.UncoreVoltageModelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreVoltageModeBox.Items.Add(chipset.UncoreVoltageModelist[1, i]);
                    if (nowval == chipset.UncoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                        VoltagePage.voltagepage.realUncoreVoltageModeStr.Text = chipset.UncoreVoltageModelist[1, i].ToString();
                    }
                    if (difval == chipset.UncoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }
            }
            // Uncore extra voltage uses the same two-path selection as the core extra voltage. Its
            // value text is bound to MainWindow.features.UncoreExtraVoltage.
            if (chipset.UncoreExtraVoltagelist != null)
            {
                string nowval = chipset.UncoreExtraVoltage.ToString();
                string difval = chipset.defUncoreExtraVoltage.ToString();
                int selectedItemsIndex = 0;
                int autoindex = 1;
                decimal difval_dec = 0, nowval_dec = 0;
                Decimal.TryParse(difval, out difval_dec);
                if (difval_dec != 0xFFFFFFFE)
                {
                    difval = string.Format("{0:0.000}", difval_dec);
                }
                Decimal.TryParse(nowval, out nowval_dec);
                if (nowval_dec != 0xFFFFFFFE)
                {
                    nowval = string.Format("{0:0.000}", nowval_dec);
                }
                if (nowval_dec < 500)
                {
                    bool find = false;
                    decimal tmpvaldec = 0;
                    for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.UncoreExtraVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (tmpvaldec == 500)
                        {
                            autoindex = i;
                        }

                    }
                    for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.UncoreExtraVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (nowval_dec == tmpvaldec)
                        {
                            find = true;
                            selectedItemsIndex = i;
                            break;
                        }

                    }
                    if (!find)
                    {
                        selectedItemsIndex = autoindex;
                    }

                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                }
                selectedItemsIndex = 0;
                for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.Items.Add(chipset.UncoreExtraVoltagelist[1, i]);
                    if (nowval_dec >= 500 && Convert.ToDecimal(nowval) == Convert.ToDecimal(chipset.UncoreExtraVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                        MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                    }
                    if (difval == chipset.UncoreExtraVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }

                Binding corevoltagebinding = new Binding { Source = MainWindow.features, Converter = corevoltageconverter, Path = new PropertyPath("UncoreExtraVoltage") };
                VoltagePage.voltagepage.realUncoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, corevoltagebinding);
            }
            // Uncore override voltage mirrors the core override block, including matching in the
            // second loop regardless of size.
            if (chipset.UncoreOverrideVoltagelist != null)
            {
                string nowval = chipset.UncoreOverrideVoltage.ToString();
                string difval = chipset.defUncoreOverrideVoltage.ToString();
                int selectedItemsIndex = 0;
                int autoindex = 1;
                decimal difval_dec = 0, nowval_dec = 0;
                Decimal.TryParse(difval, out difval_dec);
                if (difval_dec != 0xFFFFFFFE)
                {
                    difval = string.Format("{0:0.000}", difval_dec);
                }
                Decimal.TryParse(nowval, out nowval_dec);
                if (nowval_dec != 0xFFFFFFFE)
                {
                    nowval = string.Format("{0:0.000}", nowval_dec);
                }
                if (nowval_dec < 500)
                {
                    bool find = false;
                    decimal tmpvaldec = 0;
                    for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (tmpvaldec == 500)
                        {
                            autoindex = i;
                        }
                    }
                    for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        Decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, i].ToString(), out tmpvaldec);
                        if (nowval_dec == tmpvaldec)
                        {
                            find = true;
                            selectedItemsIndex = i;
                            break;
                        }

                    }
                    if (!find)
                    {
                        selectedItemsIndex = autoindex;
                    }

                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = selectedItemsIndex;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                }
                selectedItemsIndex = 0;
                for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items.Add(chipset.UncoreOverrideVoltagelist[1, i]);
                    if (Convert.ToDecimal(nowval) == Convert.ToDecimal(chipset.UncoreOverrideVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = selectedItemsIndex;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                    }
                    if (difval == chipset.UncoreOverrideVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }

                Binding corevoltagebinding = new Binding { Source = MainWindow.features, Converter = corevoltageconverter, Path = new PropertyPath("UncoreOverrideVoltage") };
                VoltagePage.voltagepage.realUncoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, corevoltagebinding);
            }
            // Visibility is applied after all boxes hold their selections, and the canvas is then
            // restacked once, so hidden rows leave no gaps.
            RealtimeMemoryTimingBox_ConnectTo();
            CoreVoltageModeBox_ConnectTo();
            UncoreVoltageModeBox_ConnectTo();
            RefreshVoltageCanvas();
            // Warning points used by Voltage_SelectionChanged. Choosing 1.8 or more for the two
            // memory rails, or 2.5 or more for VPP, prompts first.
            VoltagePage.voltagepage.MemoryVoltageBox.WarningPoint = 1.8;
            VoltagePage.voltagepage.MemoryVoltageVDDQBox.WarningPoint = 1.8;
            VoltagePage.voltagepage.MemoryVoltageVPPBox.WarningPoint = 2.5;
            ItemsListInit(ref chipset.MemoryVoltagelist, chipset.MemoryVoltage, chipset.defMemoryVoltage, ref VoltagePage.voltagepage.MemoryVoltageBox);
            // If the current memory voltage equals the raw value of the first table entry, that
            // entry's label is shown; this is the entry the language refresh relabels Auto.
            // Otherwise the millivolt value is shown as volts, for example 1350 as '  1.350V'. A
            // value that does not parse shows '  0.000V'.
            if (chipset.MemoryVoltagelist != null && chipset.MemoryVoltage.ToString() == chipset.MemoryVoltagelist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageStr.Text = chipset.MemoryVoltagelist[1, 0].ToString();
            }
            else
            {
                decimal val_mv = 0;
                decimal.TryParse(chipset.MemoryVoltage.ToString(), out val_mv);
                VoltagePage.voltagepage.realMemoryVoltageStr.Text = string.Format("{0,7:0.000}V", val_mv / 1000); ;
            }

            ItemsListInit(ref chipset.MemoryVoltageVDDQlist, chipset.MemoryVoltageVDDQ, chipset.defMemoryVoltageVDDQ, ref VoltagePage.voltagepage.MemoryVoltageVDDQBox);
            if (chipset.MemoryVoltageVDDQlist != null && chipset.MemoryVoltageVDDQ.ToString() == chipset.MemoryVoltageVDDQlist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageVDDQStr.Text = chipset.MemoryVoltageVDDQlist[1, 0].ToString();
            }
            else
            {
                decimal val_mv = 0;
                decimal.TryParse(chipset.MemoryVoltageVDDQ.ToString(), out val_mv);
                VoltagePage.voltagepage.realMemoryVoltageVDDQStr.Text = string.Format("{0,7:0.000}V", val_mv / 1000); ;
            }
            ItemsListInit(ref chipset.MemoryVoltageVPPlist, chipset.MemoryVoltageVPP, chipset.defMemoryVoltageVPP, ref VoltagePage.voltagepage.MemoryVoltageVPPBox);
            if (chipset.MemoryVoltageVPPlist != null && chipset.MemoryVoltageVPP.ToString() == chipset.MemoryVoltageVPPlist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageVPPStr.Text = chipset.MemoryVoltageVPPlist[1, 0].ToString();
            }
            else
            {
                decimal val_mv = 0;
                decimal.TryParse(chipset.MemoryVoltageVPP.ToString(), out val_mv);
                VoltagePage.voltagepage.realMemoryVoltageVPPStr.Text = string.Format("{0,7:0.000}V", val_mv / 1000); ;
            }
            ItemsListInit(ref chipset.VCCINAUXlist, chipset.VCCINAUX, chipset.defVCCINAUX, ref VoltagePage.voltagepage.VCCINAUXBox);

            val = 0;
            // The VDD2 value cell follows the live sensor reading, not the selected setting.
            ItemsListInit(ref chipset.VDD2OClist, chipset.VDD2OC, chipset.defVDD2OC, ref VoltagePage.voltagepage.VDD2OCBox);
            {
                Binding b1 = new Binding { Source = sio, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath("VDD2OC") };
                VoltagePage.voltagepage.realVDD2OCStr.SetBinding(TextBlock.TextProperty, b1);
            }
            ItemsListInit(ref chipset.VCCSTVoltagelist, chipset.VCCSTVoltage, chipset.defVCCSTVoltage, ref VoltagePage.voltagepage.VCCSTBox);
            // VCCST and VCCST2 are read back from SWSMI and stored in volts, so a raw 1050 becomes
            // 1.05. The same conversion runs again after each apply.
            WMIXTUOC.SWSMIRead(8705, out val);
            MainWindow.features.VCCST = (((decimal)val) / 1000);
            ItemsListInit(ref chipset.VCCST2Voltagelist, chipset.VCCST2Voltage, chipset.defVCCST2Voltage, ref VoltagePage.voltagepage.VCCST2Box);
            WMIXTUOC.SWSMIRead(8713, out val);
            MainWindow.features.VCCST2 = (((decimal)val) / 1000);
        }
        /// <summary>
        /// Restacks columns 0, 1 and 2 of VoltageCanvas. For each column, visible tagged text
        /// blocks and combo boxes are placed top to bottom from PageLocY at a 29-pixel pitch, in
        /// child order, skipping hidden ones so the rows close up. Example: with SVID and core
        /// override hidden, the LLC, mode and extra rows sit at 20, 49 and 78, and the uncore mode
        /// row moves up to 107.
        /// </summary>
        private void RefreshVoltageCanvas()
        {
            //Refresh
            for (int fieldnum = 0; fieldnum < 3; fieldnum++)
            {
                int tmploc = 0;
                int tmplocY = PageLocY;
                int tmpdY = 29;
                // Column 1 is offset by 4 pixels, matching its placement in LoadVoltagePageOnce.
                if (fieldnum == 1)
                {
                    tmplocY += 4;
                }
                foreach (UIElement uiElement in VoltagePage.voltagepage.VoltageCanvas.Children)
                {
                    uiElement.GetValue(FrameworkElement.NameProperty);
                    string tmp = uiElement.GetType().Name;
                    int tmpfieldnum;
                    if (tmp == "TextBlock")
                    {
                        TextBlock txtblock = uiElement as TextBlock;
                        tmpfieldnum = -1;
                        // Tag holds the column number set by the Add helpers. int.TryParse writes
                        // 0 when parsing fails, so a non-numeric tag lands in column 0 despite the
                        // -1 preset.
                        int.TryParse(txtblock.Tag.ToString(), out tmpfieldnum);
                        if (tmpfieldnum != fieldnum)
                            continue;
                    }
                    else if (tmp == "MyComboBox")
                    {
                        MyComboBox box = uiElement as MyComboBox;
                        tmpfieldnum = -1;
                        int.TryParse(box.Tag.ToString(), out tmpfieldnum);
                        if (tmpfieldnum != fieldnum)
                            continue;
                    }
                    else
                    {
                        continue;
                    }

                    // Hidden elements keep their old top and take no slot.
                    if (uiElement.Visibility == Visibility.Visible)
                    {
                        Canvas.SetTop(uiElement, tmplocY + tmploc * (tmpdY));
                        uiElement.Visibility = Visibility.Visible;
                        tmploc++;
                    }


                }

            }
            // Asks the canvas to measure again after the moves.
            VoltagePage.voltagepage.VoltageCanvas.InvalidateMeasure();
        }
        /// <summary>
        /// Index 0 of the core mode box shows the extra-voltage row and hides SVID and override,
        /// and index 1 does the reverse. Other indexes change nothing. The empty catch blocks cover
        /// controls that the locked layout never creates.
        /// </summary>
        private void CoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 0)
                {

                    try
                    {
                        // Forces SVID to index 1 whenever this mode is chosen. The SVID row is
                        // then hidden, and CoreVoltage_Changed does not compare SVID while the
                        // mode stays 0.
                        VoltagePage.voltagepage.SVIDBox.SelectedIndex = 1;
                        VoltagePage.voltagepage.SVIDStr.Visibility = VoltagePage.voltagepage.realSVIDStr.Visibility = VoltagePage.voltagepage.SVIDBox.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.CoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.realCoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.CoreOverrideVoltageBox.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.CoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.realCoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.CoreExtraVoltageBox.Visibility = Visibility.Visible;
                    }
                    catch
                    {

                    }

                }
                else if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 1)
                {
                    try
                    {
                        VoltagePage.voltagepage.SVIDStr.Visibility = VoltagePage.voltagepage.realSVIDStr.Visibility = VoltagePage.voltagepage.SVIDBox.Visibility = Visibility.Visible;
                        VoltagePage.voltagepage.CoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.realCoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.CoreOverrideVoltageBox.Visibility = Visibility.Visible;
                        VoltagePage.voltagepage.CoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.realCoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.CoreExtraVoltageBox.Visibility = Visibility.Hidden;
                    }
                    catch
                    {

                    }

                }
            }
        }
        /// <summary>
        /// The same switch for uncore: index 0 shows the extra row and hides override, index 1 does
        /// the reverse, and other indexes leave visibility alone.
        /// </summary>
        private void UncoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.UncoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex == 0)
                {
                    try
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.realUncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.UncoreOverrideVoltageBox.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.UncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.realUncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.UncoreExtraVoltageBox.Visibility = Visibility.Visible;
                    }
                    catch
                    {

                    }

                }
                else if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex == 1)
                {
                    try
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.realUncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.UncoreExtraVoltageBox.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.UncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.realUncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.UncoreOverrideVoltageBox.Visibility = Visibility.Visible;
                    }
                    catch
                    {

                    }

                }
            }
        }
        /// <summary>
        /// Fills a box from a two-row table. The row 1 labels are added in order, and the entries
        /// whose row 0 text equals the current and default values become the selected index
        /// (recorded as saved) and the default index. With duplicate values the last match wins.
        /// With no match the box keeps whatever selection it had. A null table leaves the box
        /// untouched.
        /// </summary>
        private void ItemsListInit(ref object[,] list, object obj, object defobj, ref MyComboBox box)
        {
            if (list != null)
            {
                string nowval = obj.ToString();
                string difval = defobj.ToString();
                int selectedItemsIndex = 0;
                for (int i = 0; i < list.GetLength(1); i++)
                {
                    box.Items.Add(list[1, i]);
                    if (nowval == list[0, i].ToString())
                    {
                        box.SelectedIndex = selectedItemsIndex;
                        box.oldSelectedIndex = selectedItemsIndex;
                        box.SaveIndex();
                    }
                    if (difval == list[0, i].ToString())
                    {
                        box.DefaultSelectedIndex = selectedItemsIndex;
                    }
                    selectedItemsIndex++;
                }
            }
        }

        /// <summary>
        /// Compares two objects as integers parsed from their text. A failed parse counts as 0, so
        /// two non-numeric values compare equal.
        /// </summary>
        private bool IntEqual(object objA, object objB)
        {
            int intA = 0;
            int intB = 0;
            Int32.TryParse(objA.ToString(), out intA);
            Int32.TryParse(objB.ToString(), out intB);

            if (intA == intB)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Memory voltage write: the raw row 0 value at the chosen index is sent both as SWSMI
        /// setting 8338 and as XTU setting 8338. A non-numeric raw value writes nothing. The VDDQ
        /// and VPP methods below do the same with IDs 8339 and 8340.
        /// </summary>
        internal override void MemoryVoltageSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.MemoryVoltagelist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8338, tmp);
                WMIXTUOC.SetXTU(8338, tmp);
            }
        }

        internal override void MemoryVoltageVDDQSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.MemoryVoltageVDDQlist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8339, tmp);
                WMIXTUOC.SetXTU(8339, tmp);
            }
        }
        internal override void MemoryVoltageVPPSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.MemoryVoltageVPPlist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8340, tmp);
                WMIXTUOC.SetXTU(8340, tmp);
            }
        }

        /// <summary>
        /// LLC is sent to SWSMI 8192 as the box index but to XTU 8192 as the table's raw value. The
        /// label and realLLC are updated only when the table exists.
        /// </summary>
        internal override void LLCSetting(int index)
        {
            WMIXTUOC.SWSMIWrite(8192, Convert.ToUInt32(index));
            if (chipset.LoadLineClist != null)
            {
                WMIXTUOC.SetXTU(8192, Convert.ToUInt32(chipset.LoadLineClist[0, index]));
                VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[index].ToString();
                realLLC = index;
            }
        }
        /// <summary>
        /// VCCIN_AUX uses ID 8724 for both writes and reads the value back afterwards.
        /// </summary>
        internal override void VCCINAUXSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.VCCINAUXlist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8724, tmp);
                WMIXTUOC.SetXTU(8724, tmp);
                uint val;
                WMIXTUOC.SWSMIRead(8724,out val);
            }
        }

        /// <summary>
        /// VDD2 uses ID 8725 for both writes.
        /// </summary>
        internal override void VDD2OCSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.VDD2OClist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8725, tmp);
                WMIXTUOC.SetXTU(8725, tmp);
            }
        }

        /// <summary>
        /// VCCST writes ID 8705, then refreshes MainWindow.features.VCCST in volts from the
        /// read-back. VCCST2Setting does the same with 8713.
        /// </summary>
        internal override void VCCSTSetting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.VCCSTVoltagelist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8705, tmp);
                WMIXTUOC.SetXTU(8705, tmp);
                uint val;
                WMIXTUOC.SWSMIRead(8705, out val);
                MainWindow.features.VCCST = (((decimal)val) / 1000);
            }
        }

        internal override void VCCST2Setting(int index)
        {
            uint tmp;
            if (UInt32.TryParse(chipset.VCCST2Voltagelist[0, index].ToString(), out tmp))
            {
                WMIXTUOC.SWSMIWrite(8713, tmp);
                WMIXTUOC.SetXTU(8713, tmp);
                uint val;
                WMIXTUOC.SWSMIRead(8713, out val);
                MainWindow.features.VCCST2 = (((decimal)val) / 1000);
            }
        }

        /// <summary>
        /// Walks the base clock from the BIOS value to freq one step at a time, working in
        /// thousandths: both values and the step are multiplied by 1000. Each step is written to
        /// SWSMI setting 1 and published to cpu.BCLKOneWay, after which the thread sleeps.
        /// ShowBCLKOneWay stays raised for the whole walk. Equal values write nothing.
        /// </summary>
        internal override void BCLKSetting(double freq)
        {
            double OldBCLK = cpu.BCLKBIOSsetting;
            double StepBCLK = chipset.BCLK_step * 1000;
            cpu.ShowBCLKOneWay = true;

            double ForwardBCLK;
            if (freq > OldBCLK)
            {
                // Example: BIOS 100.00, target 100.30 and step 0.10 give writes of 100100, 100200
                // and 100300. The loop stops once the next step would pass the target, so a target
                // between steps is left at the last step below it.
                ForwardBCLK = OldBCLK * 1000 + StepBCLK;
                while (ForwardBCLK <= freq * 1000)
                {
                    WMIXTUOC.SWSMIWrite(1, (uint)ForwardBCLK);
                    Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)ForwardBCLK;
                    // This blocks the calling thread for about 801 ms per step, so a ten-step
                    // change takes about eight seconds.
                    Thread.Sleep(800);
                    ForwardBCLK = ForwardBCLK + StepBCLK;
                }
            }
            else if (freq < OldBCLK)
            {
                ForwardBCLK = OldBCLK * 1000 - StepBCLK;
                while (ForwardBCLK >= freq * 1000)
                {
                    WMIXTUOC.SWSMIWrite(1, (uint)ForwardBCLK);
                    Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)ForwardBCLK;
                    Thread.Sleep(800);
                    ForwardBCLK = ForwardBCLK - StepBCLK;
                }
            }

            cpu.ShowBCLKOneWay = false;
        }

        /// <summary>
        /// Marks system fans 1 to 3 as DC on the main window. The first call reads one byte per
        /// used fan from fixed physical addresses through WinIO, and later calls reuse the cached
        /// static values. A fan is labeled DC only when its byte was read as 0 and it reports a
        /// speed above 0.
        /// </summary>
        internal override void GetPWMDCStatus()
        {
            if (PWMDC_SYS_FAN1 == -1)
            {
                if (sio.FAN_mode[2] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xE06B0960, 1, 1);
                }
                if (sio.FAN_mode[3] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xE06B0950, 1, 1);
                }
                if (sio.FAN_mode[4] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xE06B0970, 1, 1);
                }
            }
            // The label update is queued to the main window dispatcher, so this method can be
            // called from a non-UI thread.
            MainWindow.MainWin.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (PWMDC_SYS_FAN1 == 0 && sio.FANrpm[2]>0)
                {
                    MainWindow.MainWin.PWM2.Text = "SYS_FAN1 (DC)";
                }
                else
                {
                    MainWindow.MainWin.PWM2.Text = "SYS_FAN1";
                } 
                if (PWMDC_SYS_FAN2 == 0 && sio.FANrpm[3] > 0)
                {
                    MainWindow.MainWin.PWM3.Text = "SYS_FAN2 (DC)";
                }
                else
                {
                    MainWindow.MainWin.PWM3.Text = "SYS_FAN2";
                }
                if (PWMDC_SYS_FAN3 == 0 && sio.FANrpm[4] > 0)
                {
                    MainWindow.MainWin.PWM4.Text = "SYS_FAN3 (DC)";
                }
                else
                {
                    MainWindow.MainWin.PWM4.Text = "SYS_FAN3";
                }
            }));
        }

        /// <summary>
        /// Relabels the realtime timing switch after a language change. The handler is detached
        /// first, so replacing the items does not run the confirmation logic. The index is put back
        /// afterwards, because replacing an item can clear the selection. The value text and
        /// features.RealtimeMemoryTiming show the label at the index given by
        /// chipset.RealtimeMemoryTiming, not the box's current index.
        /// </summary>
        internal override void MultiLanguageMemorySetting()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null && MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Count > 0)
            {
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged -= RealtimeMemoryTimingBox_SelectionChanged;
                int tmpselectedIndex = MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[0] = MemoryPage.memorypage.LANG_Disable;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[1] = MemoryPage.memorypage.LANG_Enable;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex = tmpselectedIndex;
                MemoryPage.memorypage.realRealtimeMemoryTimingStr.Text = MainWindow.features.RealtimeMemoryTiming = MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[Convert.ToInt32(chipset.RealtimeMemoryTiming)].ToString();
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;
            }



        }

        /// <summary>
        /// Relabels the voltage boxes with the same detach, replace and restore pattern. SVID gets
        /// Disable and Enable at indexes 0 and 1. LLC gets Disable and Auto at its first and last
        /// entries, which are also updated in LLCselectitems. The voltage boxes get Auto at index
        /// 0. The displayed values are rebuilt from realSVID, realLLC and the chipset values, not
        /// from pending selections.
        /// </summary>
        internal override void MultiLanguageVoltageSetting()
        {
            if (VoltagePage.voltagepage.SVIDBox != null && VoltagePage.voltagepage.SVIDBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.SVIDBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmpselectedIndex = VoltagePage.voltagepage.SVIDBox.SelectedIndex;
                VoltagePage.voltagepage.SVIDBox.Items[0] = VoltagePage.voltagepage.LANG_Disable;
                VoltagePage.voltagepage.SVIDBox.Items[1] = VoltagePage.voltagepage.LANG_Enable;
                VoltagePage.voltagepage.SVIDBox.SelectedIndex = tmpselectedIndex;
                MainWindow.features.SVID = VoltagePage.voltagepage.SVIDBox.Items[realSVID].ToString();
                VoltagePage.voltagepage.SVIDBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.LLCBox.SelectionChanged -= Voltage_SelectionChanged;
                LLCselectitems[0] = VoltagePage.voltagepage.LANG_Disable;
                LLCselectitems[LLCselectitems.Length - 1] = VoltagePage.voltagepage.LANG_Auto;
                int tmpselectedIndex = VoltagePage.voltagepage.LLCBox.SelectedIndex;
                VoltagePage.voltagepage.LLCBox.Items[0] = LLCselectitems[0];
                VoltagePage.voltagepage.LLCBox.Items[LLCselectitems.Length - 1] = LLCselectitems[LLCselectitems.Length - 1];
                VoltagePage.voltagepage.LLCBox.SelectedIndex = tmpselectedIndex;
                VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[realLLC].ToString();
                VoltagePage.voltagepage.LLCBox.SelectionChanged += Voltage_SelectionChanged;
            }

            if (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmpselectedIndex = VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreExtraVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = tmpselectedIndex;
                MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmpselectedIndex = VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = tmpselectedIndex;
                MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }

            if (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmpselectedIndex = VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.UncoreExtraVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = tmpselectedIndex;
                MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmpselectedIndex = VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = tmpselectedIndex;
                MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }



            // Every box in this list gets Auto as the label of its first entry.
            MyComboBox[] boxlist = new[] { VoltagePage.voltagepage.MemoryVoltageBox, VoltagePage.voltagepage.MemoryVoltageVDDQBox, VoltagePage.voltagepage.MemoryVoltageVPPBox,
                VoltagePage.voltagepage.VCCINAUXBox,VoltagePage.voltagepage.VDD2OCBox,VoltagePage.voltagepage.VCCSTBox,VoltagePage.voltagepage.VCCST2Box  };
            foreach (var box in boxlist)
            {
                if (box != null && box.Items.Count > 0)
                {
                    box.SelectionChanged -= Voltage_SelectionChanged;
                    int tmpselectedIndex = box.SelectedIndex;
                    box.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                    box.SelectedIndex = tmpselectedIndex;
                    box.SelectionChanged += Voltage_SelectionChanged;
                }
            }
            TextBlock[] txtblocklist = new[] { VoltagePage.voltagepage.realMemoryVoltageStr, VoltagePage.voltagepage.realMemoryVoltageVDDQStr, VoltagePage.voltagepage.realMemoryVoltageVPPStr,
                VoltagePage.voltagepage.realVCCINAUXStr,VoltagePage.voltagepage.realVDD2OCStr,VoltagePage.voltagepage.realVCCSTStr,VoltagePage.voltagepage.realVCCST2Str  };
            // A value cell whose text, minus its last character, is not a number holds a label, so
            // it is replaced by the localized Auto. Numeric cells such as '  1.350V' keep their
            // text.
            foreach (var txtblock in txtblocklist)
            {
                if (txtblock != null && txtblock.Text.Length > 0)
                {
                    string strval = txtblock.Text.Substring(0, txtblock.Text.Length - 1);
                    decimal val = 0;
                    if (!decimal.TryParse(strval, out val))
                    {
                        txtblock.Text = VoltagePage.voltagepage.LANG_Auto;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the voltage page. Core, uncore, memory and LLC changes are first checked for
        /// whether they need a reboot. If one does, nothing is written unless PreviewNoAskReboot
        /// returns true; a false result returns before the other boxes are applied too. LLC,
        /// VCCIN_AUX, VDD2, VCCST and VCCST2 are then applied one by one, and NoAskReboot runs last
        /// when the preview was accepted.
        /// </summary>
        internal override void VoltageApply()
        {
            bool need_ask_reboot = false;
            bool have_ask_reboot = false;
            if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.SVIDBox != null && VoltagePage.voltagepage.SVIDBox.IsChanged) || (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.MemoryVoltageBox != null && VoltagePage.voltagepage.MemoryVoltageBox.IsChanged) || (VoltagePage.voltagepage.MemoryVoltageVDDQBox != null && VoltagePage.voltagepage.MemoryVoltageVDDQBox.IsChanged) || (VoltagePage.voltagepage.MemoryVoltageVPPBox != null && VoltagePage.voltagepage.MemoryVoltageVPPBox.IsChanged) || (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged))
            {
                // Dry run: with prechange true, CoreVoltage_Changed writes nothing and returns
                // true when the mode, or the SVID outside mode 0, differs from the current
                // setting.
                if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.SVIDBox != null && VoltagePage.voltagepage.SVIDBox.IsChanged) || (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged))
                {
                    need_ask_reboot = CoreVoltage_Changed(true);
                }
                // Each later group is checked only while no reboot is needed yet, since one reason
                // is enough.
                if (!need_ask_reboot)
                {
                    if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                    {
                        need_ask_reboot = UncoreVoltage_Changed(true);
                    }
                }
                if (!need_ask_reboot)
                {
                    // Any change to a memory rail needs a reboot.
                    if ((VoltagePage.voltagepage.MemoryVoltageBox != null && VoltagePage.voltagepage.MemoryVoltageBox.IsChanged) || (VoltagePage.voltagepage.MemoryVoltageVDDQBox != null && VoltagePage.voltagepage.MemoryVoltageVDDQBox.IsChanged) || (VoltagePage.voltagepage.MemoryVoltageVPPBox != null && VoltagePage.voltagepage.MemoryVoltageVPPBox.IsChanged))
                    {
                        need_ask_reboot = true;
                    }
                }
                if (!need_ask_reboot)
                {
                    // An LLC change needs a reboot only while the current SVID setting is 1.
                    if (chipset.SVIDVoltage.ToString() == "1")
                    {
                        if (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged)
                        {
                            need_ask_reboot = true;
                        }
                    }
                }
                if (need_ask_reboot)
                {
                    // When the preview is accepted, every changed group is written, including the
                    // memory rails, which only this branch applies.
                    have_ask_reboot = MainWindow.MainWin.PreviewNoAskReboot();
                    if (have_ask_reboot)
                    {
                        if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.SVIDBox != null && VoltagePage.voltagepage.SVIDBox.IsChanged) || (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged))
                        {
                            CoreVoltage_Changed();
                        }
                        if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                        {
                            UncoreVoltage_Changed();
                        }
                        if (VoltagePage.voltagepage.MemoryVoltageBox != null && VoltagePage.voltagepage.MemoryVoltageBox.IsChanged)
                        {
                            MemoryVoltageBox_Changed();
                        }
                        if (VoltagePage.voltagepage.MemoryVoltageVDDQBox != null && VoltagePage.voltagepage.MemoryVoltageVDDQBox.IsChanged)
                        {
                            MemoryVoltageVDDQBox_Changed();
                        }
                        if (VoltagePage.voltagepage.MemoryVoltageVPPBox != null && VoltagePage.voltagepage.MemoryVoltageVPPBox.IsChanged)
                        {
                            MemoryVoltageVPPBox_Changed();
                        }
                    }
                    else
                    {
                        // A false preview leaves all changes pending, including the independent
                        // boxes below.
                        return;
                    }
                }
                else
                {
                    // No reboot is needed, so core and uncore changes are written live. The memory
                    // rails cannot be pending here, because any change to them would have required
                    // a reboot.
                    if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.SVIDBox != null && VoltagePage.voltagepage.SVIDBox.IsChanged) || (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged))
                    {
                        CoreVoltage_Changed();
                    }
                    if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) || (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) || (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                    {
                        UncoreVoltage_Changed();
                    }
                }
            }
            // These boxes are applied whether or not a reboot was involved, and needResetting is
            // cleared before each write.
            if (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged)
            {
                VoltagePage.voltagepage.LLCBox.needResetting = false;
                LLCBox_Changed();
            }
            if (VoltagePage.voltagepage.VCCINAUXBox != null && VoltagePage.voltagepage.VCCINAUXBox.IsChanged)
            {
                VoltagePage.voltagepage.VCCINAUXBox.needResetting = false;
                VCCINAUXBox_Changed();
            }

            if (VoltagePage.voltagepage.VDD2OCBox != null && VoltagePage.voltagepage.VDD2OCBox.IsChanged)
            {
                VoltagePage.voltagepage.VDD2OCBox.needResetting = false;
                VDD2OCBox_Changed();
            }

            if (VoltagePage.voltagepage.VCCSTBox != null && VoltagePage.voltagepage.VCCSTBox.IsChanged)
            {
                VoltagePage.voltagepage.VCCSTBox.needResetting = false;
                VCCSTBox_Changed();
            }
            if (VoltagePage.voltagepage.VCCST2Box != null && VoltagePage.voltagepage.VCCST2Box.IsChanged)
            {
                VoltagePage.voltagepage.VCCST2Box.needResetting = false;
                VCCST2Box_Changed();
            }
            // The reboot request goes out only after every write.
            if (have_ask_reboot)
                MainWindow.MainWin.NoAskReboot(true);
        }

        #region Voltage
        /// <summary>
        /// Compares the core mode and SVID now in the chipset with the selected ones, and either
        /// reports the result (prechange true) or performs the change. The same mode 0, or the same
        /// mode with the same SVID, is a live change: the selected extra or override voltage is
        /// written to ID 2 by both XTU and SWSMI, and the feature value is updated. Any other
        /// combination writes only XTU settings 2, 88 (mode) and 75 (SVID). It returns true only in
        /// the dry run of that second case.
        /// </summary>
        public bool CoreVoltage_Changed(bool prechange = false)
        {
            // A real apply clears needResetting on all four core boxes up front. The dry run
            // leaves them set.
            if (!prechange)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox!=null)
                    VoltagePage.voltagepage.CoreVoltageModeBox.needResetting = false;
                if (VoltagePage.voltagepage.CoreExtraVoltageBox!=null)
                    VoltagePage.voltagepage.CoreExtraVoltageBox.needResetting = false;
                if (VoltagePage.voltagepage.SVIDBox!=null)
                    VoltagePage.voltagepage.SVIDBox.needResetting = false;
                if (VoltagePage.voltagepage.CoreOverrideVoltageBox!=null)
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.needResetting = false;
            }
            // If a table lookup below throws, its voltage keeps this starting value.
            uint nowCoreVoltageMode = 0, nowSVID = 0;
            uint newCoreVoltageMode = 0, newSVID = 0;
            uint newCoreExtraVoltageV = 0;
            uint newCoreOverrideVoltageV = 0x4B0;//default is 1.2V

            try
            {
                UInt32.TryParse(MainWindow.MainWin.chipset.CoreVoltageMode.ToString(), out nowCoreVoltageMode);
                UInt32.TryParse(MainWindow.MainWin.chipset.SVIDVoltage.ToString(), out nowSVID);
            }
            catch
            {

            }

            try
            {
                UInt32.TryParse(MainWindow.MainWin.chipset.CoreVoltageModelist[0, VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex].ToString(), out newCoreVoltageMode);
            }
            catch
            {

            }
            try
            {
                UInt32.TryParse(MainWindow.MainWin.chipset.SVIDVoltagelist[0, VoltagePage.voltagepage.SVIDBox.SelectedIndex].ToString(), out newSVID);
            }
            catch
            {
            }
            // A table value that is not numeric is sent as 0xFFFFFFFE, the value
            // corevoltageconverter shows as Auto.
            try
            {
                if (!UInt32.TryParse(MainWindow.MainWin.chipset.CoreExtraVoltagelist[0, VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex].ToString(), out newCoreExtraVoltageV))
                {
                    newCoreExtraVoltageV = 0XFFFFFFFE;
                }
            }
            catch
            {

            }
            try
            {
                if (!UInt32.TryParse(MainWindow.MainWin.chipset.CoreOverrideVoltagelist[0, VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex].ToString(), out newCoreOverrideVoltageV))
                {
                    newCoreOverrideVoltageV = 0XFFFFFFFE;
                }
            }
            catch
            {

            }

            // Nothing happens unless the mode box has a valid selection.
            if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex >= 0 && VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex < VoltagePage.voltagepage.CoreVoltageModeBox.Items.Count)
            {
                // Example: mode 1 with SVID 1, and the user picks SVID 0. The modes match but the
                // SVIDs differ, so this is the reboot case. Mode 0 to mode 0 with SVID changed
                // stays live, because SVID is not compared in mode 0.
                if ((nowCoreVoltageMode == newCoreVoltageMode && nowCoreVoltageMode == 0) || ((nowCoreVoltageMode == newCoreVoltageMode) && (nowSVID == newSVID)))
                {
                    if (prechange)
                        return false;
                    // The current mode picks which selected voltage goes live: mode 0 sends the
                    // extra voltage, and any other mode sends the override voltage.
                    if (nowCoreVoltageMode == 0)
                    {
                        WMIXTUOC.SetXTU(2, newCoreExtraVoltageV);
                        WMIXTUOC.SWSMIWrite(2, newCoreExtraVoltageV);
                        MainWindow.features.CoreExtraVoltage = (decimal)newCoreExtraVoltageV;
                        
                    }
                    else
                    {
                        WMIXTUOC.SetXTU(2, newCoreOverrideVoltageV);
                        WMIXTUOC.SWSMIWrite(2, newCoreOverrideVoltageV);
                        MainWindow.features.CoreOverrideVoltage = (decimal)newCoreOverrideVoltageV;
                    }
                    return false;
                }
                else
                {
                    // Only XTU settings are written here, and the mode and SVID only when they
                    // differ. There is no SWSMI write, and the feature values are not updated.
                    if (prechange)
                        return true;

                    if (newCoreVoltageMode == 0)
                    {
                        WMIXTUOC.SetXTU(2, newCoreExtraVoltageV);
                    }
                    else
                    {
                        WMIXTUOC.SetXTU(2, newCoreOverrideVoltageV);
                    }

                    if (nowCoreVoltageMode != newCoreVoltageMode)
                    {
                        WMIXTUOC.SetXTU(88, newCoreVoltageMode);
                    }

                    if (nowSVID != newSVID)
                    {
                        WMIXTUOC.SetXTU(75, newSVID);
                    }




                }
            }
            return false;
        }
        /// <summary>
        /// Same pattern for uncore, with four mode cases. Same mode 1 or same mode 0 writes the
        /// override or extra voltage live to ID 37 through XTU and SWSMI. A switch from 1 to 0 or
        /// from 0 to 1 is the reboot case and writes only XTU settings 8715 (mode) and 37.
        /// SaveIndex is called on the boxes involved. A mode other than 0 or 1 does nothing and
        /// returns false.
        /// </summary>
        public bool UncoreVoltage_Changed(bool prechange = false)
        {
            if (!prechange)
            {
                if (VoltagePage.voltagepage.UncoreVoltageModeBox != null)
                    VoltagePage.voltagepage.UncoreVoltageModeBox.needResetting = false;
                if (VoltagePage.voltagepage.UncoreExtraVoltageBox != null)
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.needResetting = false;
                if (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null)
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.needResetting = false;
            }
            uint nowUncoreVoltageMode = 0;
            uint newUncoreVoltageMode = 0;
            uint newUncoreExtraVoltageV = 0;
            uint newUncoreOverrideVoltageV = 0x4B0;//default is 1.2
            try
            {
                UInt32.TryParse(MainWindow.MainWin.chipset.UncoreVoltageMode.ToString(), out nowUncoreVoltageMode);
            }
            catch
            {

            }

            try
            {
                UInt32.TryParse(MainWindow.MainWin.chipset.UncoreVoltageModelist[0, VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex].ToString(), out newUncoreVoltageMode);
            }
            catch
            {

            }
            try
            {
                if (!UInt32.TryParse(MainWindow.MainWin.chipset.UncoreExtraVoltagelist[0, VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex].ToString(), out newUncoreExtraVoltageV))
                {
                    newUncoreExtraVoltageV = 0XFFFFFFFE;
                }
            }
            catch
            {

            }
            try
            {
                if (!UInt32.TryParse(MainWindow.MainWin.chipset.UncoreOverrideVoltagelist[0, VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex].ToString(), out newUncoreOverrideVoltageV))
                {
                    newUncoreOverrideVoltageV = 0XFFFFFFFE;
                }
            }
            catch
            {

            }

            if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex >= 0 && VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex < VoltagePage.voltagepage.UncoreVoltageModeBox.Items.Count)
            {
                if (nowUncoreVoltageMode == 1 && newUncoreVoltageMode == 1)
                {
                    if (prechange)
                        return false;
                    WMIXTUOC.SetXTU(37, newUncoreOverrideVoltageV);
                    WMIXTUOC.SWSMIWrite(37, newUncoreOverrideVoltageV);
                    MainWindow.features.UncoreOverrideVoltage = (decimal)newUncoreOverrideVoltageV;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();

                }
                else if (nowUncoreVoltageMode == 0 && newUncoreVoltageMode == 0)
                {
                    if (prechange)
                        return false;
                    WMIXTUOC.SetXTU(37, newUncoreExtraVoltageV);
                    WMIXTUOC.SWSMIWrite(37, newUncoreExtraVoltageV);
                    MainWindow.features.UncoreExtraVoltage = (decimal)newUncoreExtraVoltageV;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                }
                else if (nowUncoreVoltageMode == 1 && newUncoreVoltageMode == 0)
                {
                    if (prechange)
                        return true;
                    WMIXTUOC.SetXTU(8715, newUncoreVoltageMode);
                    WMIXTUOC.SetXTU(37, newUncoreExtraVoltageV);
                    MainWindow.features.UncoreExtraVoltage = (decimal)newUncoreExtraVoltageV;
                    VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                }
                else if (nowUncoreVoltageMode == 0 && newUncoreVoltageMode == 1)
                {
                    if (prechange)
                        return true;
                    WMIXTUOC.SetXTU(8715, newUncoreVoltageMode);
                    WMIXTUOC.SetXTU(37, newUncoreOverrideVoltageV);
                    MainWindow.features.UncoreOverrideVoltage = (decimal)newUncoreOverrideVoltageV;
                    VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                }
            }
            return false;
        }
        #region SWSMI
        /// <summary>
        /// Selector placed in bits 8 to 15 of the OCMail command word.
        /// </summary>
        public enum OCMail_Para1 : int
        {
            IA = 0x0,
            GTSlice = 0x1,
            CLR = 0x2,
            GTUnslice = 0x3,
            SA = 0x4,
        }
        /// <summary>
        /// Reads through MSR 0x150 with a busy-wait handshake. It spins until bit 31 of the high
        /// half clears, then writes a command with bit 31 set, 0x10 in the low byte and para1 in
        /// bits 8 to 15; para1 SA gives 0x80000410. It spins again until bit 31 clears and returns
        /// the low half. Neither spin has a limit, so the calling thread waits for as long as bit
        /// 31 stays set.
        /// </summary>
        public UInt32 OCMail(OCMail_Para1 para1 = OCMail_Para1.IA)
        {
            UInt32 b;
            UInt32 pmval = 0x0;
            UInt32 a = 0x0;
            do
            {
                WinIO.RDMSR(0x150, ref pmval, ref a);
            }
            while ((a & ((UInt32)1 << 31)) != 0);
            b = 0x80000010 | ((UInt32)para1 << 8);
            WinIO.WRMSR(0x150, 0x00, b);
            do
            {
                WinIO.RDMSR(0x150, ref pmval, ref a);
            }
            while ((a & ((UInt32)1 << 31)) != 0);
            return pmval;
        }

        #endregion
        /// <summary>
        /// Applies LLCBox's selection through LLCSetting, stores the index in chipset.LoadLineC and
        /// records the box as saved. A negative index returns without writing.
        /// </summary>
        private void LLCBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.LLCBox;
            if (receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            LLCSetting(receivedsender.SelectedIndex);
            MainWindow.MainWin.chipset.LoadLineC = receivedsender.SelectedIndex;
            receivedsender.SaveIndex();
        }
        /// <summary>
        /// Each of these methods applies one box. It returns without writing when its chipset table
        /// is null or the index is negative. Otherwise it calls the matching Setting method with
        /// the box index, then SaveIndex.
        /// </summary>
        private void MemoryVoltageBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.MemoryVoltageBox;
            if (MainWindow.MainWin.chipset.MemoryVoltagelist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            MemoryVoltageSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }
        private void MemoryVoltageVDDQBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.MemoryVoltageVDDQBox;
            if (MainWindow.MainWin.chipset.MemoryVoltageVDDQlist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            MemoryVoltageVDDQSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }

        private void MemoryVoltageVPPBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.MemoryVoltageVPPBox;
            if (MainWindow.MainWin.chipset.MemoryVoltageVPPlist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            MemoryVoltageVPPSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }
        private void VCCINAUXBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.VCCINAUXBox;
            if (MainWindow.MainWin.chipset.VCCINAUXlist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            VCCINAUXSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }
        private void VDD2OCBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.VDD2OCBox;
            if (MainWindow.MainWin.chipset.VDD2OClist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            VDD2OCSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }
        private void VCCSTBox_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.VCCSTBox;
            if (MainWindow.MainWin.chipset.VCCSTVoltagelist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            VCCSTSetting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }

        private void VCCST2Box_Changed()
        {

            MyComboBox receivedsender = VoltagePage.voltagepage.VCCST2Box;
            if (MainWindow.MainWin.chipset.VCCST2Voltagelist == null || receivedsender.SelectedIndex < 0 || receivedsender.SelectedIndex > receivedsender.Items.Count)
                return;
            VCCST2Setting(receivedsender.SelectedIndex);
            receivedsender.SaveIndex();
        }
        #endregion
        #endregion
        #region ShowVRM
        /// <summary>
        /// The override has an empty body, so no VRM temperature is shown.
        /// </summary>
        internal override void ShowVRMTemperature()
        {
        }
        #endregion

        #region PowerLimit
        /// <summary>
        /// Target values used by the power-limit check and write: the two MSR limit fields and the
        /// two VR mailbox limits, all read and written through SVID_VR_HANDLE.
        /// </summary>
        private const uint SVID_VR_HANDLE = 0x18;
        private const uint PL1OC = 34048;
        private const uint PL2OC = 34368;
        private const uint VRCurrentLimitOC = 1023;
        private const uint VRVoltageLimitOC = 65528;
        public enum BIOSMailboxSubCommands : int
        {
            GET_MAX_ICC = 0x05,
            SET_MAX_ICC = 0x06,
            GET_VR_VOLTAGE_LIMIT = 0x07,
            SET_VR_VOLTAGE_LIMIT = 0x08
        }

        private uint PL1, PL2, VRCurrentLimit, VRVoltageLimit;
        /// <summary>
        /// Reads the low 16 bits of each half of MSR 0x610 into PL1 and PL2, and the VR current and
        /// voltage limits from the BIOS mailbox, caching all four in fields. Returns true only when
        /// every one is at or above its target.
        /// </summary>
        private bool IsAdvCPUOCSetting()
        {
            bool Result = false;
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x610, ref eax, ref edx);
            PL1 = eax & 0xFFFF;
            PL2 = edx & 0xFFFF;
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_MAX_ICC, 0, out VRCurrentLimit);
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_VR_VOLTAGE_LIMIT, 0, out VRVoltageLimit);
            if (PL1 >= PL1OC && PL2 >= PL2OC && VRCurrentLimit >= VRCurrentLimitOC && VRVoltageLimit >= VRVoltageLimitOC)
            {
                Result = true;
            }
            else
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Writes only what differs from the targets, using the values cached by IsAdvCPUOCSetting.
        /// That method must run first; otherwise all four fields are 0 and every write is issued.
        /// </summary>
        private void SetPowerLimit()
        {
            uint eax = 0, edx = 0;
            if (PL1 != PL1OC || PL2 != PL2OC)
            {
                edx = 0xDD8500;
                eax = 0x428640;
                WinIO.WRMSR(0x610, edx, eax);
            }
            if (VRCurrentLimit != VRCurrentLimitOC)
            {
                chipset.SetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.SET_MAX_ICC, 0, VRCurrentLimitOC);
            }
            if (VRVoltageLimit != VRVoltageLimitOC)
            {
                chipset.SetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.SET_VR_VOLTAGE_LIMIT, 0, VRVoltageLimitOC);
            }
        }
        #endregion

        #region CoreRatio
        /// <summary>
        /// Writes core ratios in two layers. First, MSR 0x1AD gets the highest requested P-core
        /// ratio in every byte, and when E-core clusters exist, MSRs 0x651 and 0x650 get
        /// per-cluster bytes. Then each logical processor is visited under pinned affinity, and the
        /// primary threads of each core type get their ratio through XTU and the OC mailbox.
        /// Finally the ratio mode is set to 0 for defaults or 2 otherwise.
        /// </summary>
        internal override void CoreRatioApply(bool IsCoreRatioDefault)
        {
            int PIndex = 0;
            int EIndex = 0;
            byte[] ECX_Return = new byte[16];
            UInt64 CPUMask = 1;
            uint edx = 0, eax = 0;
            bool issetcoreratio = false;

            UInt64 prevAffinity;

            uint maxval = 0;
            // Scans the first cpu.PCores requested ratios for the largest.
            for (int Setcount = 0; Setcount < cpu.PCores; Setcount++)
            {
                uint val = CPUPage.cpupage.CoreRatioChanged[Setcount];
                if (val > maxval)
                {
                    maxval = val;
                }
            }
            // Shifting in the same byte eight times leaves it in all four bytes of the 32-bit
            // value, so a maximum of 0x34 gives 0x34343434.
            for (int Setcount = 0; Setcount < 8; Setcount++)
            {
                eax = (eax << 8) | maxval;
            }
            WinIO.WRMSR(0x1AD, eax, eax);
            if (cpu.ECoresClusters>0)
            {
                eax = 0;
                // Byte i gets (i + 1) * 4, built from the top cluster down. Two clusters give
                // 0x0804, and four give 0x100C0804.
                for (int Setcount = (int)cpu.ECoresClusters; Setcount >0; Setcount--)
                {
                    eax = (eax << 8) | (uint)(Setcount * 4);
                    
                }
                WinIO.WRMSR((uint)0x651, eax, edx);

                eax = 0;
                // The requested cluster ratios use the same byte order, so byte i holds cluster
                // i's ratio. edx is still 0 in both writes.
                for (int Setcount = (int)cpu.ECoresClusters-1; Setcount >=0; Setcount--)
                {
                    eax = (eax << 8) |CPUPage.cpupage.ECoreClusterRatioChanged[Setcount];

                }
                WinIO.WRMSR((uint)0x650, eax, edx);
            }



            // CPUMask starts at processor 0 and shifts one bit per iteration, so iteration i runs
            // pinned to logical processor i. The affinity from before the loop is restored at the
            // end of each iteration.
            prevAffinity = ThreadAffinity.Set((ulong)CPUMask);
            for (int i = 0; i < cpu.Threads; i++)
            {
                ThreadAffinity.Set((ulong)CPUMask);
                // Byte 3 of the CPUID leaf 0x1A result selects the branch: 32 takes the E-core
                // branch, 64 the P-core branch, and any other value is skipped.
                CPUID_EAX hybridLeaf = new CPUID_EAX(0x1A);
                hybridLeaf.ECX(0, ECX_Return);
                //E core
                if (ECX_Return[3] == 32)
                {
                    // Second threads of a core are skipped, so EIndex and PIndex count physical
                    // cores.
                    if (!cpu.IsSecondaryThread())
                    {
                        // Each group of four E cores is one cluster: EIndex 0-3 is cluster 0 and
                        // 4-7 is cluster 1. The first core of a group decides, from the mode and
                        // the cached ratio, whether the cluster is rewritten through XTU. That
                        // decision carries to the other three cores through issetcoreratio. In
                        // mode 2 an unchanged cluster is skipped.
                        if (EIndex % 4 == 0)
                        {
                            if (CPUCoreRatioMode != 2 || (cpu.ECoreClusterRatio[EIndex / 4] != CPUPage.cpupage.ECoreClusterRatioChanged[EIndex / 4]))
                            {
                                issetcoreratio = true;
                                WMIXTUOC.SetXTU(WMIXTUOC.ECoreCluster_Id[EIndex / 4], CPUPage.cpupage.ECoreClusterRatioChanged[EIndex / 4]);
                                cpu.ECoreClusterRatio[EIndex / 4] = CPUPage.cpupage.ECoreClusterRatioChanged[EIndex / 4];
                            }
                            else
                            {
                                issetcoreratio = false;
                            }
                        }
                        // Every core of a rewritten cluster also gets the ratio through the OC
                        // mailbox while the thread is pinned to it.
                        if (issetcoreratio)
                        {
                            eax = cpu.SetOCMailbox(OCMailboxAddr.CoreRatioWrite, 0, 0, CPUPage.cpupage.ECoreClusterRatioChanged[EIndex / 4]);
                        }
                        EIndex++;
                    }

                }
                //P core
                else if (ECX_Return[3] == 64)
                {
                    if (!cpu.IsSecondaryThread())
                    {
                        // P cores are decided one by one. Outside mode 2, or when the ratio
                        // changed, the ratio goes through XTU and the OC mailbox and is cached in
                        // cpu.CoreRatio.
                        if (CPUCoreRatioMode != 2 || (cpu.CoreRatio[PIndex] != CPUPage.cpupage.CoreRatioChanged[PIndex]))
                        {
                            WMIXTUOC.SetXTU(WMIXTUOC.Active_Core_Id[PIndex], CPUPage.cpupage.CoreRatioChanged[PIndex]);
                            cpu.SetOCMailbox(OCMailboxAddr.CoreRatioWrite, 0, 0, CPUPage.cpupage.CoreRatioChanged[PIndex]);
                            cpu.CoreRatio[PIndex] = CPUPage.cpupage.CoreRatioChanged[PIndex];
                        }
                        PIndex++;
                    }
                }

                ThreadAffinity.Set((ulong)prevAffinity);
                CPUMask = CPUMask << 1;
            }

            // Setting mode 2 after a custom apply lets the next apply skip unchanged cores.
            if (IsCoreRatioDefault)
            {
                CPUCoreRatioSetting(0);
            }
            else
            {
                CPUCoreRatioSetting(2);
            }

        }
        #endregion

        #region M2AICWarning


        /// <summary>
        /// Writes SWSMI setting 8708 and updates the cache only when the value differs, so repeated
        /// calls with the same mode write nothing.
        /// </summary>
        internal override void CPUCoreRatioSetting(uint setval)
        {
            if (CPUCoreRatioMode != setval)
            {
                WMIXTUOC.SWSMIWrite(8708, setval);
                CPUCoreRatioMode = setval;
            }
        }



        const uint M2_SSD1_Location = 0x1B04;
        const uint M2_SSD2_Location = 0x1D00;
        const uint M2_SSD3_Location = 0x600;

        #endregion
        /// <summary>
        /// Shows the model and serial tooltips for the M.2 slot named by the sender's Tag ('1', '2'
        /// or '3'). Each is cut to 30 characters, or to 27 when LayoutStyle is 0. Nothing is shown
        /// for a slot whose model string is null or empty.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string tag = ((sender as TextBlock).Tag.ToString());
            int maxlen = 30;
            if (MainWindow.LayoutStyle == 0)
                maxlen = 27;
            if (tag == "1" && !String.IsNullOrEmpty(PCIeM2M1))
            {
                if (PCIeM2M1.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1;
                }
                ThermalPage.thermalpage.PCIeM2M1tag.Visibility = Visibility.Visible;


                if (PCIeM2M1SN.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN;
                }
                ThermalPage.thermalpage.PCIeM2M1tag2.Visibility = Visibility.Visible;
            }
            else if (tag == "2" && !String.IsNullOrEmpty(PCIeM2M2))
            {
                if (PCIeM2M2.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2;
                }
                ThermalPage.thermalpage.PCIeM2M2tag.Visibility = Visibility.Visible;


                if (PCIeM2M2SN.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN;
                }
                ThermalPage.thermalpage.PCIeM2M2tag2.Visibility = Visibility.Visible;
            }
            else if (tag == "3" && !String.IsNullOrEmpty(PCIeM2M3))
            {
                if (PCIeM2M3.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3;
                }
                ThermalPage.thermalpage.PCIeM2M3tag.Visibility = Visibility.Visible;


                if (PCIeM2M3SN.Length > maxlen)
                {
                    ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN.Substring(0, maxlen);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN;
                }
                ThermalPage.thermalpage.PCIeM2M3tag2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides both tooltip lines of the slot named by the sender's Tag.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            string tag = ((sender as TextBlock).Tag.ToString());
            if (tag == "1")
            {
                ThermalPage.thermalpage.PCIeM2M1tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M1tag2.Visibility = Visibility.Hidden;
            }
            else if (tag == "2")
            {
                ThermalPage.thermalpage.PCIeM2M2tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2tag2.Visibility = Visibility.Hidden;
            }
            else if (tag == "3")
            {
                ThermalPage.thermalpage.PCIeM2M3tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3tag2.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Hides the three M.2 slot entries and places the four temperature source rows 25 pixels
        /// apart. Their values are offset 41, 41, 64 and 88 pixels after the labels, and all use
        /// font size 19.
        /// </summary>
        internal override void LoadThermalPage()
        {
            ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.ThermalPageRightCanvas.Margin = new Thickness(403, 44, 0, 0);
            ThermalPage.thermalpage.TemperatureSourceCanvas.Margin = new Thickness(0, 133, 0, 0);

            ThermalPage.thermalpage.CPUStr.Margin = new Thickness(0, 0, 0, 0);
            ThermalPage.thermalpage.PCHStr.Margin = new Thickness(0, 25, 0, 0);
            ThermalPage.thermalpage.SystemStr.Margin = new Thickness(0, 50, 0, 0);
            ThermalPage.thermalpage.PeripheralStr.Margin = new Thickness(0, 75, 0, 0);

            ThermalPage.thermalpage.TempCPUStr.Margin = new Thickness(41, 0, 0, 0);
            ThermalPage.thermalpage.TempPCHStr.Margin = new Thickness(41, 25, 0, 0);
            ThermalPage.thermalpage.TempSystemStr.Margin = new Thickness(64, 50, 0, 0);
            ThermalPage.thermalpage.TempPeripheralStr.Margin = new Thickness(88, 75, 0, 0);

            TextBlock t1 = ThermalPage.thermalpage.CPUStr;
            TextBlock t2 = ThermalPage.thermalpage.PCHStr;
            TextBlock t3 = ThermalPage.thermalpage.SystemStr;
            TextBlock t4 = ThermalPage.thermalpage.PeripheralStr;
            TextBlock t1val = ThermalPage.thermalpage.TempCPUStr;
            TextBlock t2val = ThermalPage.thermalpage.TempPCHStr;
            TextBlock t3val = ThermalPage.thermalpage.TempSystemStr;
            TextBlock t4val = ThermalPage.thermalpage.TempPeripheralStr;
            
            
            t1val.FontSize = t2val.FontSize = t3val.FontSize = t4val.FontSize = t4.FontSize = t3.FontSize = t2.FontSize = t1.FontSize = 19;
        }


        /// <summary>
        /// Creates the IT8297 lighting controller and initializes it. The three methods below call
        /// into RGBLuminous, so this must run first.
        /// </summary>
        internal override void LoadRGB()
        {
            RGBLuminous = new VellaTia.RGB.IT8297();
            RGBLuminous.Initial();
            
        }

        internal override void MultiLanguageLuminousSetting()
        {
            RGBLuminous.Reload_MultiLanguage();
        }
        internal override void LuminousSaveButton(SaveFileDialog dc)
        {
            RGBLuminous.SaveButtonClick(dc);
        }
        internal override void LuminousLoadButton(OpenFileDialog dc)
        {
            RGBLuminous.LoadButtonClick(dc);
        }
    }
}
