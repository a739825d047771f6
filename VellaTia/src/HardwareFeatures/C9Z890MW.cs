/*
 * Builds this board's memory and voltage pages in the WPF UI at run time and sends the user's
 * choices to firmware through WMIXTUOC calls and model-specific register writes. Each combo box is
 * filled from a two-row chipset table: row 0 holds the raw setting value and row 1 the text shown.
 * The Add* helpers share one layout cursor (locX, locY, dY, count, forecolor, align), so each
 * loader resets these fields before it starts a column, and the helpers advance count as they
 * place rows. Selection handlers use NowIn and NowInMemory to block re-entry, ask for confirmation
 * on risky values, and show or hide dependent rows before RefreshVoltageCanvas restacks them.
 * VoltageApply first dry-runs the core and SA logic to learn whether a reboot is needed and only
 * then commits, while CoreRatioApply packs ratio tables into MSRs and then visits the logical
 * processors one by one to push per-core values.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Win32;
using VellaTia.CPU;
using VellaTia.MiscLIB;
using VellaTia.PCH;
using VellaTia.RGB;
using VellaTia.Sensor;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Needs MainWindow.MainWin to hold cpu, pch, chipset and sensor when it is constructed. It
    /// also needs MemoryPage.memorypage and VoltagePage.voltagepage to exist before the page
    /// loaders run, because every helper writes straight into those static page instances.
    /// </summary>
    public class C9Z890MW : HardwareFeatures
    {
        /// <summary>
        /// These are the shared hardware objects copied from MainWindow.MainWin. The loaders read
        /// table values and current settings from chipset, and the apply paths write chosen values
        /// back to it.
        /// </summary>
        private CPU.CPU cpu;
        private PCH.PCH pch;
        private Chipset.Chipset chipset;
        private Sensor.Sensor sio;
        /// <summary>
        /// Holds the display labels of the load-line options in table order. LoadVoltagePageOnce
        /// builds it and MultiLanguageVoltageSetting relabels its first and last entries. Its
        /// length equals the number of LLCBox items, so LLCSetting can index it with the box index.
        /// </summary>
        private object[] LLCselectitems;
        /// <summary>
        /// Index of the load-line option last loaded or applied. After a language switch it selects
        /// which localized label goes to the LLC readout.
        /// </summary>
        private int realLLC;
        /// <summary>
        /// Index into the SASVIDBox items; MultiLanguageVoltageSetting copies the item text at this
        /// index into features.SASVID. It is set while the SA mode and SVID tables are loaded.
        /// </summary>
        private int realSASVID;
        /// <summary>
        /// Index into the ExtVRMOverrideBox items. It picks the localized text stored in
        /// features.ExtVRMOverride after a language switch.
        /// </summary>
        private int realExtVRMOverride;
        /// <summary>
        /// One converter instance shared by the four bindings that format millivolt values for the
        /// core and SA adaptive and override readouts.
        /// </summary>
        private CoreVoltageTemplate corevoltageconverter;
        /// <summary>
        /// Row counter used only by AddTextBlockToMemoryCanvasForDIMMSlot. Row 0 is styled as an
        /// underlined header.
        /// </summary>
        private int MemoryCanvasRow;
        /// <summary>
        /// Set while RealtimeMemoryTimingBox_SelectionChanged runs. When the handler reverts the
        /// selection itself, the SelectionChanged that this raises returns at once instead of
        /// opening the dialog a second time.
        /// </summary>
        private bool NowInMemory;
        /// <summary>
        /// Alignment applied to the next text blocks that the memory and voltage helpers create.
        /// The loaders switch it per column.
        /// </summary>
        private TextAlignment align;
        /// <summary>
        /// Re-entry guard for Voltage_SelectionChanged, used the same way as NowInMemory for the
        /// voltage page.
        /// </summary>
        private bool NowIn;
        private object mlock = new object();
        private char[] spacechar = new char[] { ' ' };
        /// <summary>
        /// Layout cursor shared by the Add* helpers: the next element goes at (locX, locY + count ×
        /// dY). LoadMemoryPage moves locX by relative steps, while LoadVoltagePageOnce sets
        /// absolute values for each column.
        /// </summary>
        private int locX = 17;
        private int locY = 37;
        private int dY = 25;
        /// <summary>
        /// Text colour for the next helper-created element. Labels use white and value readouts use
        /// dark grey.
        /// </summary>
        private Color forecolor = Colors.White;
        /// <summary>
        /// Top of the first voltage row. LoadVoltagePageOnce and RefreshVoltageCanvas both start
        /// from it, so the relayout lands on the same grid as the first layout.
        /// </summary>
        private int PageLocY = 20;

        /// <summary>
        /// Must run after MainWindow.MainWin has created cpu, pch, chipset and sensor. It reads the
        /// current core ratio mode from firmware setting 8708 into CPUCoreRatioMode.
        /// CPUCoreRatioSetting compares against that value to skip redundant writes, and
        /// CoreRatioApply uses it to decide whether unchanged ratios may be skipped.
        /// </summary>
        public C9Z890MW()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sio = MainWindow.MainWin.sensor;
            VCPU_WarningPoint = 1.5;
            VCPUSA_WarningPoint = 1.5;
            // This board shows no profile area, so the canvas is both hidden and disabled, which
            // also stops it from taking input.
            MainWindow.MainWin.ProfileCanvas.IsEnabled = false;
            MainWindow.MainWin.ProfileCanvas.Visibility = Visibility.Hidden;
            corevoltageconverter = new CoreVoltageTemplate();
            WMIXTUOC.SWSMIRead(8708u, out CPUCoreRatioMode);
        }
        /// <summary>
        /// Zeroing last_elapsed makes the next tick only record a baseline. Zeroing avgcount
        /// restarts the running average, so the first new sample becomes the whole average.
        /// </summary>
        internal override void PowerTimer_Reset()
        {
            last_elapsed = 0;
            last_consumed = 0;
            avgcount = 0;
        }

        /// <summary>
        /// Each tick reads the low half of MSR 0x611 as a 32-bit running counter and takes the
        /// change since the previous tick. That change is scaled and divided by the elapsed seconds
        /// to give cpu.PowerVal, which is then folded into a running average, a minimum and a
        /// maximum. The first tick after construction or a reset only stores the baseline.
        /// </summary>
        internal override void PowerTimer_Tick(object sender, EventArgs e)
        {
            bool necessarytoreset = false;
            decimal currBeatClocks;
            decimal avgtemp;
            long elapsed = 0;
            uint msrLow = 0;
            uint msrHigh = 0;
            // Pins the thread to the first logical processor for the MSR read. The mask returned
            // by Set is restored right after, so the timer thread does not stay pinned.
            ulong AffinityMask = ThreadAffinity.Set(1UL);
            WinIO.RDMSR(0x611u, ref msrLow, ref msrHigh);
            // The timestamp is taken right after the read, so the time delta and the counter delta
            // cover the same interval.
            elapsed = DateTime.Now.Ticks;
            ThreadAffinity.Set(AffinityMask);
            // last_elapsed is zero only before the first sample, so no power value is computed
            // without a baseline.
            if (last_elapsed != 0)
            {
                // DateTime ticks are 100 ns units, so a difference of 10,000,000 ticks is 1
                // second. The power below is the counter delta × 0.000061 / deltaTime; for
                // example, 16,393 counts over 1 s give about 1.0.
                var deltaTime = (decimal)new TimeSpan(elapsed - last_elapsed).TotalSeconds;
                // The counter is 32 bits wide and wraps, so when the new reading is smaller, 2^32
                // is added back. Example: a last reading of 4294967200 and a new one of 100 give
                // 100 + 4294967296 − 4294967200 = 196 counts.
                if (msrLow >= last_consumed)
                {
                    currBeatClocks = msrLow - last_consumed;
                }
                else
                {
                    currBeatClocks = msrLow + 4294967296 - last_consumed;
                }
                //Power
                cpu.PowerVal = currBeatClocks * 0.000061m / deltaTime;
                // avgcount + 1 > 0 holds for any non-negative count. When it fails, the average is
                // restarted instead of updated.
                if (avgcount + 1m > 0)
                {
                    avgcount++;
                    // This is an incremental mean. With an average of 10 over 2 samples and a new
                    // reading of 16, avgcount becomes 3 and the average becomes (10 × 2 + 16) / 3
                    // = 12.
                    avgtemp = (cpu.PowerAvgVal * (avgcount - 1) + cpu.PowerVal) / avgcount;
                    // A non-positive result is not stored. The count is reset instead, so the next
                    // sample starts a fresh average.
                    if (avgtemp > 0)
                    {
                        cpu.PowerAvgVal = avgtemp;
                    }
                    else
                    {
                        necessarytoreset = true;
                    }
                }
                else
                {
                    necessarytoreset = true;
                }

                // A restart sets avgcount to 0, so the next sample's weight in the average is 1.
                if (necessarytoreset)
                {
                    necessarytoreset = false;
                    avgcount = 0;
                }

                // A zero in PowerMinVal or PowerMaxVal means no value has been recorded yet, so
                // the first computed sample sets both.
                if (cpu.PowerVal < cpu.PowerMinVal || cpu.PowerMinVal == 0)
                {
                    cpu.PowerMinVal = cpu.PowerVal;
                }
                if (cpu.PowerVal > cpu.PowerMaxVal || cpu.PowerMaxVal == 0)
                {
                    cpu.PowerMaxVal = cpu.PowerVal;
                }
                // While power logging is on, each sample appends the current, maximum and average
                // power with two decimals.
                if (CPUPage.cpupage.Ispowerlogging)
                    CPUPage.cpupage.powerlog.CommaWriteLogDebug($"    {cpu.PowerVal:####.00},           {cpu.PowerMaxVal:####.00},   {cpu.PowerAvgVal:####.00},");
            }
            // The baseline for the next tick is stored on every call, including the first.
            last_elapsed = elapsed;
            last_consumed = msrLow;
        }
        /// <summary>
        /// Creates a 16 pt text block at the cursor with the current align and forecolor, and hands
        /// it back through ref so the page keeps a field pointing to it. With IsVisible false the
        /// block is created but not added, and count is not advanced, so the next row takes its
        /// place without a gap.
        /// </summary>
        private void AddTextBlockToMemoryCanvas(ref TextBlock txtblock, string txt, double width = double.NaN, string fntstr = "Calibri", bool IsVisible = true)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily(fntstr);
            txtblock.FontSize = 16.0;
            txtblock.Text = txt;
            // A NaN width lets the block size itself to its text. Callers pass 50 for the
            // right-aligned value column.
            txtblock.Width = width;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            if (IsVisible)
            {
                // Only visible rows are added and counted, but the caller gets a block through ref
                // either way. Later code calls Children.Contains on such blocks to learn whether a
                // row is on the canvas.
                MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock);
                count++;
            }
        }
        /// <summary>
        /// Places three cells on one row: a label cell 82 wide at locX, and two empty cells at locX
        /// + gap1 (58 wide) and locX + gap2 (240 wide), all with the given background. Row 0 is
        /// drawn as an underlined grey header. Unlike the other helpers it advances
        /// MemoryCanvasRow, not count.
        /// </summary>
        void AddTextBlockToMemoryCanvasForDIMMSlot(ref TextBlock txtblock1, string txt1, int gap1, ref TextBlock txtblock2, int gap2, ref TextBlock txtblock3, SolidColorBrush backbrush)
        {
            var px = 16.0;
            txtblock1 = new TextBlock();
            txtblock1.FontStyle = FontStyles.Normal;
            txtblock1.FontFamily = new FontFamily("Calibri");
            // Only the first row gets the underline and the grey label colour. Later rows use
            // white labels.
            if (MemoryCanvasRow == 0)
            {
                txtblock1.TextDecorations = TextDecorations.Underline;
                txtblock1.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
            else
            {
                txtblock1.Foreground = new SolidColorBrush(Colors.White);
            }
            txtblock1.FontSize = px;
            txtblock1.Text = txt1;
            txtblock1.Width = 82;
            // Snaps the cell edges to device pixels so neighbouring cells with a background render
            // with crisp edges.
            txtblock1.SnapsToDevicePixels = true;
            txtblock1.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock1.VerticalAlignment = VerticalAlignment.Top;
            txtblock1.Background = backbrush;
            Canvas.SetLeft(txtblock1, locX);
            // All three cells share the row's top, computed from MemoryCanvasRow and dY.
            Canvas.SetTop(txtblock1, locY + MemoryCanvasRow * dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock1);

            txtblock2 = new TextBlock();
            txtblock2.FontStyle = FontStyles.Normal;
            txtblock2.FontFamily = new FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {
                txtblock2.TextDecorations = TextDecorations.Underline;
            }
            txtblock2.FontSize = px;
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
                txtblock3.TextDecorations = TextDecorations.Underline;
            }
            txtblock3.FontSize = px;
            txtblock3.Text = "";
            txtblock3.Width = 240;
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
        /// Combo box counterpart of AddTextBlockToMemoryCanvas, with the same cursor and IsVisible
        /// rules. The Name set here is the text that handlers compare against.
        /// </summary>
        private void AddMyComboBoxToMemoryCanvas(ref MyComboBox box, string name, int width, bool IsVisible = true)
        {
            box = new MyComboBox();
            box.Name = name;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 13.0;
            box.Foreground = new SolidColorBrush(forecolor);
            box.Background = new SolidColorBrush(Colors.Black);
            box.Width = width;
            box.Height = 24;
            box.MaxDropDownHeight = 95;
            // A virtualizing items panel creates containers only for the entries on screen, which
            // keeps long value lists cheap to open.
            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + count * dY);
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(box);
                count++;
            }
        }
        /// <summary>
        /// Places a Consolas text block at an absolute left and top on the DIMM canvas. It neither
        /// reads nor advances count, so the caller moves locY itself between slot rows.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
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
        /// <summary>
        /// Builds the timing grid as three columns (labels, current values, combo boxes) plus one
        /// row per DIMM slot, then fills the boxes from chipset tables. It does nothing when
        /// overclocking is not supported, and the memory controls are then never created.
        /// </summary>
        internal override void LoadMemoryPage()
        {
            if (!Features.OCSupport)
                return;
            // Stores the mapping 0→2, 1→3, 2→0, 3→1 in the SMBus object. The DIMM rows below read
            // slots in the same order, 2, 3, 0 and 1, for A1, A2, B1 and B2.
            pch.SMB.DIMM_ORDER[0] = 2;
            pch.SMB.DIMM_ORDER[1] = 3;
            pch.SMB.DIMM_ORDER[2] = 0;
            pch.SMB.DIMM_ORDER[3] = 1;
            locY = 35;
            align = TextAlignment.Left;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.RealtimeMemoryTimingStr, "Realtime Memory Timing");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCLStr, "tCL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRCDStr, "tRCD/tRP");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRASStr, "tRAS");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCWLStr, "tCWL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tFAWStr, "tFAW");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tREFIStr, "tREFI");

            // Second column: count restarts so the values line up with the label rows. locX moves
            // 188 right, and the text turns grey and right-aligned in 50-wide cells.
            count = 0;
            locX += 188;
            locY = 35;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realRealtimeMemoryTimingStr, "Disable", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCLStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRCDStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRASStr, "5", 50);
            // The tCWL value is added to the canvas only when the tCWL label is on it. Otherwise
            // the block is created but skipped, and the rows below it move up one step.
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCWLStr, "5", 50, "Calibri", MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr));
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtFAWStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtREFIStr, "5", 50);

            // Third column: combo boxes 70 wide, placed 71 right of the value column, with white
            // text again.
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

            // The handler is attached before ItemsListInit fills the box. Selections made while
            // filling it below therefore also reach the handler, where its early-return guards
            // apply.
            MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;

            // With the frequency and XMP headers hidden, the Freq and XMP outputs of
            // preGetDIMMinfo are not used below. The part-number column takes its left from PNStr,
            // so moving the header to 293 moves that column too.
            MemoryPage.memorypage.FreqStr.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.XMP1Str.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.XMP2Str.Visibility = Visibility.Hidden;
            MemoryPage.memorypage.PNStr.SetValue(Canvas.LeftProperty, 293d);

            // DIMM rows start at 40 and step by 20. Each cell takes its left from the matching
            // header block, truncated to an int, so the columns stay aligned with the headers.
            locY = 40;
            dY = 20;
            preGetDIMMinfo(2, out var preSize, out var preManu, out var PN, out var Freq, out var XMP1,
                out var XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Str, "DIMMA1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMA1", Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Size, "DIMMA1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Manu, "DIMMA1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 14, preManu, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1PartNo, "DIMMA1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 14, PN, Colors.DarkGray, Colors.Transparent);
            locY += dY;
            preGetDIMMinfo(3, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            // The second and fourth slot rows get a translucent grey background, which gives
            // alternating row shading.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Str, "DIMMA2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMA2", Colors.White, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Size, "DIMMA2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Manu, "DIMMA2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 14, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2PartNo, "DIMMA2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 14, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            locY += dY;
            preGetDIMMinfo(0, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Str, "DIMMB1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB1", Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Size, "DIMMB1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Manu, "DIMMB1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 14, preManu, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1PartNo, "DIMMB1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 14, PN, Colors.DarkGray, Colors.Transparent);
            locY += dY;
            preGetDIMMinfo(1, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Str, "DIMMB2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB2", Colors.White, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Size, "DIMMB2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Manu, "DIMMB2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 140, 14, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2PartNo, "DIMMB2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 270, 14, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));

            // Thickness is a struct, so the margin is copied, edited and assigned back. With the
            // tCWL row present the DIMM table moves down to 235 and the canvas grows to 390;
            // without it the values are 210 and 370.
            Thickness nowMargin = MemoryPage.memorypage.DIMMCanvas.Margin;
            if (MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr))
            { nowMargin.Top = 235; MemoryPage.memorypage.MemoryCanvas.Height = 390; }
            else
            { nowMargin.Top = 210; MemoryPage.memorypage.MemoryCanvas.Height = 370; }
            MemoryPage.memorypage.DIMMCanvas.Margin = nowMargin;

            // Each timing box gets its items from row 1 of its chipset table. Its selection is the
            // entry whose row-0 value matches the current setting. A null table leaves the box
            // empty.
            ItemsListInit(ref chipset.RealtimeMemoryTiminglist, chipset.RealtimeMemoryTiming, chipset.defRealtimeMemoryTiming, ref MemoryPage.memorypage.RealtimeMemoryTimingBox);
            ItemsListInit(ref chipset.tCLlist, chipset.tCL, chipset.deftCL, ref MemoryPage.memorypage.tCLBox);
            ItemsListInit(ref chipset.tRCDlist, chipset.tRCD, chipset.deftRCD, ref MemoryPage.memorypage.tRCDBox);
            ItemsListInit(ref chipset.tRASlist, chipset.tRAS, chipset.deftRAS, ref MemoryPage.memorypage.tRASBox);
            ItemsListInit(ref chipset.tCWLlist, chipset.tCWL, chipset.deftCWL, ref MemoryPage.memorypage.tCWLBox);
            ItemsListInit(ref chipset.tFAWlist, chipset.tFAW, chipset.deftFAW, ref MemoryPage.memorypage.tFAWBox);
            ItemsListInit(ref chipset.tREFIlist, chipset.tREFI, chipset.deftREFI, ref MemoryPage.memorypage.tREFIBox);

            // When no realtime-timing table exists the box would be empty, so a Disable/Enable
            // pair is added with Disable selected. Setting both SelectedIndex and oldSelectedIndex
            // to 0 makes the first switch to Enable count as a 0→1 change.
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null && MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Count == 0)
            {
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Add(MemoryPage.memorypage.LANG_Disable);
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Add(MemoryPage.memorypage.LANG_Enable);
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex = 0;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.oldSelectedIndex = 0;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SaveIndex();
            }
        }
        /// <summary>
        /// Switching realtime timing from Disable (0) to Enable (1) needs confirmation. If the user
        /// confirms, the timing controls are enabled, firmware setting 194 is set to 1, memory
        /// apply is disabled and a reboot is requested from a worker task. Any other change only
        /// updates which timing controls are enabled.
        /// </summary>
        private void RealtimeMemoryTimingBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes before settings are loaded, while the memory page is not the running
            // page, and while this handler is already running.
            if (Features.FeatureSetting == null)
                return;
            if (!MainMenu.Running[MainMenu.SelectedPage])
                return;
            if (NowInMemory)
                return;
            NowInMemory = true;
            var box = sender as MyComboBox;

            if (box.SelectedIndex == 1 && box.oldSelectedIndex == 0)
            {
                // needResetting is raised before the question is asked, and cleared again if the
                // user declines.
                box.needResetting = true;
                MemoryPage.memorypage.warningDialog = new MsgDialog(MemoryPage.memorypage.LANG_Warning, MainWindow.MainWin);
                MemoryPage.memorypage.warningDialog.Height = 200;
                MemoryPage.memorypage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                MemoryPage.memorypage.warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
                MemoryPage.memorypage.warningDialog.ContextString.FontSize = 16;
                MemoryPage.memorypage.warningDialog.Yes_button.Content = MemoryPage.memorypage.LANG_Yes;
                MemoryPage.memorypage.warningDialog.No_button.Content = MemoryPage.memorypage.LANG_No;
                MemoryPage.memorypage.warningDialog.ContextString.Text = MemoryPage.memorypage.LANG_TakeEffectAfter;
                // Opens the dialog beside the box. TransformToAncestor throws when the box is not
                // in the window's visual tree, and the dialog is then centred instead.
                try
                {
                    var location = box.TransformToAncestor(MainWindow.MainWin)
                                  .Transform(new Point(0, 0));
                    // The dialog's x is the window's left plus the box's offset plus the box width
                    // scaled by LayoutScale; its y matches the box's top.
                    MemoryPage.memorypage.warningDialog.Display((int)(MainWindow.MainWin.Left + location.X + box.Width * MainWindow.LayoutScale),
                                                (int)(MainWindow.MainWin.Top + location.Y));
                }
                catch
                {
                    MemoryPage.memorypage.warningDialog.DisplayCenter();
                }
                // Any answer other than Yes restores the previous index. NowInMemory is still set
                // at that moment, so the SelectionChanged raised by the restore returns
                // immediately.
                if (MemoryPage.memorypage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    box.needResetting = false;
                    box.ShowWarning = false;
                    box.SelectedIndex = box.oldSelectedIndex;
                    NowInMemory = false;
                    return;
                }
            }

            // Runs for a confirmed enable and for every other change. For example, going back to
            // Disable greys out the timing rows.
            RealtimeMemoryTimingBox_ConnectTo();

            // The guard is lowered before the firmware write so that later selection changes are
            // handled again.
            NowInMemory = false;
            if (box.SelectedIndex == 1 && box.oldSelectedIndex == 0)
            {
                // Writes 1 to firmware setting 194 through SetXTU and disables memory apply before
                // the restart prompt.
                WMIXTUOC.SetXTU(194u, 1u);
                MemoryPage.memorypage.MemoryApplyButton.IsEnabled = false;

                // NoAskReboot runs on a thread-pool task, so this UI handler can return first.
                Task.Run(() =>
                {
                    MainWindow.MainWin.NoAskReboot(true);
                });
            }
        }
        /// <summary>
        /// Index 1 turns the six timing labels white and enables their boxes; any other index greys
        /// them and disables the boxes. The empty catch keeps a control that was never created from
        /// throwing out of here; LoadVoltagePageOnce also calls this method.
        /// </summary>
        private void RealtimeMemoryTimingBox_ConnectTo()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null)
            {
                if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground =
                        MemoryPage.memorypage.tRCDStr.Foreground =
                        MemoryPage.memorypage.tRASStr.Foreground =
                        MemoryPage.memorypage.tCWLStr.Foreground =
                        MemoryPage.memorypage.tFAWStr.Foreground =
                        MemoryPage.memorypage.tREFIStr.Foreground = new SolidColorBrush(Colors.White);
                        MemoryPage.memorypage.tCLBox.IsEnabled =
                        MemoryPage.memorypage.tRCDBox.IsEnabled =
                        MemoryPage.memorypage.tRASBox.IsEnabled =
                        MemoryPage.memorypage.tCWLBox.IsEnabled =
                        MemoryPage.memorypage.tFAWBox.IsEnabled =
                        MemoryPage.memorypage.tREFIBox.IsEnabled = true;
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground =
                        MemoryPage.memorypage.tRCDStr.Foreground =
                        MemoryPage.memorypage.tRASStr.Foreground =
                        MemoryPage.memorypage.tCWLStr.Foreground =
                        MemoryPage.memorypage.tFAWStr.Foreground =
                        MemoryPage.memorypage.tREFIStr.Foreground = new SolidColorBrush(Colors.Gray);
                        MemoryPage.memorypage.tCLBox.IsEnabled =
                        MemoryPage.memorypage.tRCDBox.IsEnabled =
                        MemoryPage.memorypage.tRASBox.IsEnabled =
                        MemoryPage.memorypage.tCWLBox.IsEnabled =
                        MemoryPage.memorypage.tFAWBox.IsEnabled =
                        MemoryPage.memorypage.tREFIBox.IsEnabled = false;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Adjusts a frequency by its tens digit after formatting it to four digits. A tens digit
        /// of 0 truncates to the hundred (3200.4 → 3200). 3 and 6 keep the tens and force the unit
        /// digit (2933.3 → 2933, 2666.7 → 2666). 9 goes up to the next ten (2399 → 2400). Values
        /// with any other tens digit are returned unchanged.
        /// </summary>
        double patchFrequency(double tmp)
        {
            // The "0000" format rounds before the digit is read, so 2666.67 becomes "2667" and its
            // third character is '6'.
            var str = $"{tmp:0000}";
            if (str.Substring(2, 1) == "0")
            {
                // Rounds away from zero first, then truncates to the hundred, so 3205 becomes
                // 3200.
                tmp = (int)(Math.Round(tmp, MidpointRounding.AwayFromZero) / 100.0) * 100;
            }
            else if (str.Substring(2, 1) == "3")
            {
                tmp = (int)(tmp / 10.0) * 10 + 3;
            }
            else if (str.Substring(2, 1) == "6")
            {
                tmp = (int)(tmp / 10.0) * 10 + 6;
            }
            else if (str.Substring(2, 1) == "9")
            {
                tmp = (int)(tmp / 10.0) * 10 + 10;
            }
            return tmp;
        }
        /// <summary>
        /// Collects display strings for SMBus slot i. An unpopulated slot gives "N/A" for every
        /// field. Each field is guarded separately, so one unreadable field becomes an empty string
        /// without blanking the others.
        /// </summary>
        private void preGetDIMMinfo(int i, out string preSize, out string preManu, out string PN, out string Freq, out string XMP1, out string XMP2)
        {
            if (!pch.SMB.DIMM_POP[i])
            {
                preSize = preManu = PN = Freq = XMP1 = XMP2 = "N/A";
                return;
            }

            preSize = pch.SMB.Size[i];
            preManu = pch.SMB.ManufacturerString[i];
            try
            {
                // The part number is decoded from its raw bytes as UTF-8. A failure, such as a
                // missing array, leaves it empty.
                PN = System.Text.Encoding.UTF8.GetString(pch.SMB.PartNo[i]);
            }
            catch
            {
                PN = "";
            }
            try
            {
                // Freq is the patched frequency formatted as a four-digit integer; for example,
                // 3199.9 becomes "3200".
                Freq = $"{patchFrequency(pch.SMB.defaultMemoryFrequency[i]):0000}";
            }
            catch
            {
                Freq = "";
            }
            try
            {
                // A value of 0 or less shows "N/A". A missing array or index throws and gives an
                // empty string instead.
                if (pch.SMB.XMP1[i] > 0)
                {
                    XMP1 = $"{patchFrequency(pch.SMB.XMP1[i]):0000}";
                }
                else
                {
                    XMP1 = "N/A";
                }
            }
            catch
            {
                XMP1 = "";
            }
            try
            {
                if (pch.SMB.XMP2[i] > 0)
                {
                    XMP2 = $"{patchFrequency(pch.SMB.XMP2[i]):0000}";
                }
                else
                {
                    XMP2 = "N/A";
                }
            }
            catch
            {
                XMP2 = "";
            }
        }
        /// <summary>
        /// Tag stores the column number: 0 for labels, 1 for value readouts, 2 for combo boxes, 3
        /// for sensor labels and 4 for sensor readings. RefreshVoltageCanvas uses it to relayout
        /// columns 0 to 2. Consolas blocks are fixed at 66 wide and 14 pt so the right-aligned
        /// readouts line up. Unlike the memory helper, every call adds the block and advances
        /// count.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
            if (fntstr == "Consolas")
            {
                txtblock.FontSize = 14.0;
                txtblock.Width = 66;
            }
            else
            {
                txtblock.FontSize = 16.0;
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
        /// All voltage boxes share Voltage_SelectionChanged, which tells them apart by the Name set
        /// here. The names passed in must stay in step with the strings compared there.
        /// </summary>
        private void AddMyComboBoxToVoltageCanvas(int fieldnum, ref MyComboBox box, string name)
        {
            box = new MyComboBox();
            // Tag 2 marks the combo column for RefreshVoltageCanvas.
            box.Tag = fieldnum;
            box.Name = name;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 14.0;
            box.Width = 84;
            box.Height = 24;
            box.MaxDropDownHeight = 110;
            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            box.Background = new SolidColorBrush(Colors.Black);
            box.Foreground = new SolidColorBrush(Colors.White);
            // The handler is attached before the loaders select values, so those selections pass
            // through it as well, where its guards decide whether anything happens.
            box.SelectionChanged += Voltage_SelectionChanged;
            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(box);
            count++;
        }
        /// <summary>
        /// Confirms risky picks, commits the index as oldSelectedIndex and updates dependent rows.
        /// A pick shows a warning when the box has a nonzero WarningPoint and the item parses to at
        /// least that value (for example 1.55 on a 1.5 box). It also warns when
        /// CoreOverrideVoltageBox or VCPUGTBox picks a non-first item below 1, such as 0.95.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Features.FeatureSetting == null)
                return;
            if (!MainMenu.Running[MainMenu.SelectedPage])
                return;
            if (NowIn)
                return;

            NowIn = true;
            var box = sender as MyComboBox;
            // needResetting is raised as soon as a pick is handled, and cleared again if the
            // warning is declined.
            box.needResetting = true;

            // Items that do not parse, such as text labels, count as 0. Such an item passes the
            // WarningPoint test but still trips the below-1 test for the two named boxes when it
            // is not at index 0.
            if (!double.TryParse(box.Items[box.SelectedIndex].ToString(), out double tmp))
                tmp = 0;
            if ((box.WarningPoint != 0 && tmp >= box.WarningPoint) ||
                (box.Name == "CoreOverrideVoltageBox" && box.SelectedIndex != 0 && tmp < 1) ||
                (box.Name == "VCPUGTBox" && box.SelectedIndex != 0 && tmp < 1))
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
                    var location = box.TransformToAncestor(MainWindow.MainWin)
                                  .Transform(new Point(0, 0));
                    // The dialog is placed beside the box in the same way as on the memory page,
                    // and is centred when the transform throws.
                    VoltagePage.voltagepage.warningDialog.Display((int)(MainWindow.MainWin.Left + location.X + box.Width * MainWindow.LayoutScale),
                                                (int)(MainWindow.MainWin.Top + location.Y));
                }
                catch
                {
                    VoltagePage.voltagepage.warningDialog.DisplayCenter();
                }
                // Declining restores oldSelectedIndex while NowIn is still set, so the resulting
                // SelectionChanged is ignored.
                if (VoltagePage.voltagepage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    box.needResetting = false;
                    box.ShowWarning = false;
                    box.SelectedIndex = box.oldSelectedIndex;
                    NowIn = false;
                    return;
                }
            }

            // oldSelectedIndex becomes the index that the next declined warning reverts to.
            box.oldSelectedIndex = box.SelectedIndex;
            // The guard drops before the dependent updates, so selection changes that they cause
            // also run through this handler. UncoreVoltageModeBox_ConnectTo setting SASVIDBox is
            // one such case.
            NowIn = false;

            // Mode and override switches change which rows are visible, so each one is followed by
            // RefreshVoltageCanvas to restack the rows.
            if (box.Name == "CoreVoltageModeBox")
            {
                CoreVoltageModeBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (box.Name == "ExtVRMOverrideBox")
            {
                ExtVRMOverrideBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (box.Name == "UncoreVoltageModeBox")
            {
                UncoreVoltageModeBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (box.Name == "SASVIDBox")
            {
                RefreshVoltageCanvas();
            }
            else if (box.Name == "MemoryVoltageBox")
            {
                // Memory voltage drives VDDQ to the same index. That assignment raises VDDQ's own
                // SelectionChanged, which runs the warning check for VDDQ.
                VoltagePage.voltagepage.MemoryVoltageVDDQBox.SelectedIndex = VoltagePage.voltagepage.MemoryVoltageBox.SelectedIndex;
            }
        }
        /// <summary>
        /// Builds the voltage page: 19 setting rows across three aligned columns (labels, readouts,
        /// combo boxes) and a 7-row sensor block in two more columns. It then fills each box from
        /// its chipset table, binds the millivolt readouts, applies mode-dependent visibility and
        /// restacks the rows. Row i of columns 0, 1 and 2 describes the same setting, so adding or
        /// moving a row needs the same change in all three lists.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            locY = PageLocY;
            dY = 29;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            // Label column: absolute x 17, with rows every 29 px from PageLocY.
            locX = 17;
            count = 0;
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.LLCStr, "Load Line Calibration", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.ExtVRMOverrideStr, "External Vout Voltage override", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.ExtVRMVcoreVoltageStr, "External Vout Voltage", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreVoltageModeStr, "Core Voltage Mode", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreExtraVoltageStr, "P-core Adaptive Voltage", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreOverrideVoltageStr, "Core Voltgae Override", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreVoltageModeStr, "SA Voltage Mode", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreExtraVoltageStr, "SA Adaptive Voltgae", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.SASVIDStr, "SA SVID", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreOverrideVoltageStr, "SA Voltgae Override", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageStr, "Memory Voltage", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageVDDQStr, "Memory Voltage VDDQ", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.MemoryVoltageVPPStr, "Memory Voltage VPP", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCIOStr, "VCCIO", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCC1P8Str, "Vcc1p8 QUIET", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VDD2Str, "VccDD2", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCC1P8DDRStr, "DDR Vcc1p8", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCC1P8CPUStr, "CPU Vcc1p8", "Calibri");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VNNAONStr, "VNNAON", "Calibri");
            // The canvas height is taken from the cursor after the label column. With locX 17,
            // count 19 and dY 29 it comes to 17 + 17 × 29 = 510.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + (count - 2) * dY;
            count = 0;
            // Readout column at x 213, grey and right-aligned.
            locX = 213;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            // Readouts sit 4 px lower than their labels. RefreshVoltageCanvas adds the same 4 px
            // for column 1, so the first layout and the relayout agree.
            locY += 4;
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realLLCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realExtVRMOverrideStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realExtVRMVcoreVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realSASVIDStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageVDDQStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realMemoryVoltageVPPStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCIOStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCC1P8Str, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVDD2Str, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCC1P8DDRStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCC1P8CPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVNNAONStr, "0.000V", "Consolas");
            locY -= 4;
            count = 0;
            // Combo column at x 288, on the same rows as the labels. locY was moved back, so the
            // boxes use the unshifted top.
            locX = 288;
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.LLCBox, "LLCBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.ExtVRMOverrideBox, "ExtVRMOverrideBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.ExtVRMVcoreVoltageBox, "ExtVRMVcoreVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreVoltageModeBox, "CoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreExtraVoltageBox, "CoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreOverrideVoltageBox, "CoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreVoltageModeBox, "UncoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreExtraVoltageBox, "UncoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.SASVIDBox, "SASVIDBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreOverrideVoltageBox, "UncoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageBox, "MemoryVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageVDDQBox, "MemoryVoltageVDDQBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.MemoryVoltageVPPBox, "MemoryVoltageVPPBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCIOBox, "VCCIOBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCC1P8Box, "VCC1P8Box");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VDD2Box, "VDD2Box");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCC1P8DDRBox, "VCC1P8DDRBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCC1P8CPUBox, "VCC1P8CPUBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VNNAONBox, "VNNAONBox");
            count = 0;
            // Sensor label column with tag 3. RefreshVoltageCanvas does not touch tags 3 and 4, so
            // these keep the positions given here.
            locX = 395;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "VCC12", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "VCC5", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUStr, "VCC_CORE", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VDIMMStr, "VDD2", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "VCC3_3", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");
            count = 0;
            locX = 480;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            // Sensor readings sit 2 px below their labels.
            locY += 2;
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");



            // Option labels come from the number of columns in LoadLineClist: the first is
            // Disabled, the last is Auto and the rest are Level 1 to n. For example, 9 columns
            // give Disabled, Level 1 to 7, and Auto. LLCselectitems keeps the same labels so they
            // can be relabelled and indexed later.
            if (chipset.LoadLineClist != null)
            {
                int length = chipset.LoadLineClist.GetLength(1);
                LLCselectitems = new object[length];
                for (int i = 0; i < length; i++)
                {
                    string item;
                    if (i == 0)
                    {
                        item = "Disabled";
                    }
                    else if (i == length - 1)
                    {
                        item = "Auto";
                    }
                    else
                    {
                        item = $"Level {i}";
                    }
                    LLCselectitems[i] = item;
                    VoltagePage.voltagepage.LLCBox.Items.Add(item);
                }
                // The current load-line value is matched against row 0 with Convert.ToUInt64, so
                // values of different numeric types compare by value. If nothing matches, the
                // index stays 0, which is Disabled.
                int num2 = 0;
                for (int j = 0; j < chipset.LoadLineClist.GetLength(1); j++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, j]) == Convert.ToUInt64(chipset.LoadLineC))
                    {
                        num2 = j;
                        break;
                    }
                }
                // The selected label also goes to the LLCalibration readout, and realLLC records
                // the index for relabelling.
                try
                {
                    VoltagePage.voltagepage.LLCBox.SelectedIndex = num2;
                    VoltagePage.voltagepage.LLCBox.SaveIndex();
                    VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[num2].ToString();
                    realLLC = num2;
                }
                catch { }

                // The default index is found the same way, using defLoadLineC.
                int num3 = 0;
                for (int j = 0; j < chipset.LoadLineClist.GetLength(1); j++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, j]) == Convert.ToUInt64(chipset.defLoadLineC))
                    {
                        num3 = j;
                        break;
                    }
                }
                try
                {
                    VoltagePage.voltagepage.LLCBox.DefaultSelectedIndex = num3;
                }
                catch { }
            }

            // Mode items come from row 1. The entry whose row-0 text equals the current mode is
            // selected and saved, and its label is shown in the readout. The entry that matches
            // the default mode sets DefaultSelectedIndex. j counts in step with i.
            if (chipset.CoreVoltageModelist != null)
            {
                var voltmode = chipset.CoreVoltageMode.ToString();
                var defvoltmode = chipset.defCoreVoltageMode.ToString();
                int j = 0;
                for (int i = 0; i < chipset.CoreVoltageModelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreVoltageModeBox.Items.Add(chipset.CoreVoltageModelist[1, i]);
                    if (voltmode == chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreVoltageModeBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreVoltageModeBox.SaveIndex();
                        VoltagePage.voltagepage.realCoreVoltageModeStr.Text = chipset.CoreVoltageModelist[1, i].ToString();
                    }
                    if (defvoltmode == chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            // The current and default values are rewritten as three-decimal text unless they equal
            // 0xFFFFFFFE (4294967294). Text that does not parse becomes 0. The current value is
            // compared with the table as a decimal, the default as text.
            if (chipset.CoreExtraVoltagelist != null)
            {
                var voltmode = chipset.CoreExtraVoltage.ToString();
                var defvoltmode = chipset.defCoreExtraVoltage.ToString();
                int j = 0;
                int k = 1;
                decimal buf1_2;
                decimal buf1_3 = 0;
                decimal.TryParse(defvoltmode, out buf1_3);
                if (buf1_3 != 0xFFFFFFFE) defvoltmode = $"{buf1_3:0.000}";
                decimal.TryParse(voltmode, out buf1_2);
                if (buf1_2 != 0xFFFFFFFE) voltmode = $"{buf1_2:0.000}";
                // For current values below 500, an index is chosen before the items are added. It
                // is the exact match if one exists; otherwise it is the last table entry equal to
                // 500, or 1 if there is none. Example: a current value of 0 with no 0 entry and a
                // 500 entry at column 3 selects 3. This branch also sets features.CoreExtraVoltage
                // from the chipset value.
                if (buf1_2 < 500)
                {
                    bool found = false;
                    decimal buf1 = 0;
                    for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.CoreExtraVoltagelist[0, i].ToString(), out buf1);
                        if (buf1 == 500)
                        {
                            k = i;
                        }
                    }
                    for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.CoreExtraVoltagelist[0, i].ToString(), out buf1);
                        if (buf1_2 == buf1)
                        {
                            found = true;
                            j = i;
                            break;
                        }
                    }
                    if (!found) j = k;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                    j = 0;
                }
                // The items are added here. An exact decimal match with the current value
                // overrides any index chosen above and sets the bound features value. A matching
                // default text sets DefaultSelectedIndex.
                for (int i = 0; i < chipset.CoreExtraVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Add(chipset.CoreExtraVoltagelist[1, i]);
                    if (Convert.ToDecimal(voltmode) == Convert.ToDecimal(chipset.CoreExtraVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                        MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                    }
                    if (defvoltmode == chipset.CoreExtraVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
                // The readout shows features.CoreExtraVoltage through CoreVoltageTemplate; for
                // example, 1250 appears as "  1.250V" and 0 or 0xFFFFFFFE as the Auto text.
                Binding binding = new Binding
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new PropertyPath("CoreExtraVoltage")
                };
                VoltagePage.voltagepage.realCoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, binding);
            }
            // Same normalisation, fallback, selection and binding scheme as the adaptive voltage
            // above, applied to the core override value and features.CoreOverrideVoltage.
            if (chipset.CoreOverrideVoltagelist != null)
            {
                var voltmode = chipset.CoreOverrideVoltage.ToString();
                var defvoltmode = chipset.defCoreOverrideVoltage.ToString();
                int j = 0;
                int k = 1;
                decimal buf1_2;
                decimal buf1_3 = 0;
                decimal.TryParse(defvoltmode, out buf1_3);
                if (buf1_3 != 0xFFFFFFFE) defvoltmode = $"{buf1_3:0.000}";
                decimal.TryParse(voltmode, out buf1_2);
                if (buf1_2 != 0xFFFFFFFE) voltmode = $"{buf1_2:0.000}";
                if (buf1_2 < 500)
                {
                    bool found = false;
                    decimal buf1 = 0;
                    for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.CoreOverrideVoltagelist[0, i].ToString(), out buf1);
                        if (buf1 == 500)
                        {
                            k = i;
                        }
                    }
                    for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.CoreOverrideVoltagelist[0, i].ToString(), out buf1);
                        if (buf1_2 == buf1)
                        {
                            found = true;
                            j = i;
                            break;
                        }
                    }
                    if (!found) j = k;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                    j = 0;
                }
                for (int i = 0; i < chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Add(chipset.CoreOverrideVoltagelist[1, i]);
                    if (Convert.ToDecimal(voltmode) == Convert.ToDecimal(chipset.CoreOverrideVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                    }
                    if (defvoltmode == chipset.CoreOverrideVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
                Binding binding = new Binding
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new PropertyPath("CoreOverrideVoltage")
                };
                VoltagePage.voltagepage.realCoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, binding);
            }
            // Matched by text on row 0. The matching index is kept in realExtVRMOverride, and its
            // label is stored in features.ExtVRMOverride.
            if (chipset.ExtVRMOverridelist != null)
            {
                var voltmode = chipset.ExtVRMOverride.ToString();
                var defvoltmode = chipset.defExtVRMOverride.ToString();
                int j = 0;
                for (int i = 0; i < chipset.ExtVRMOverridelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.ExtVRMOverrideBox.Items.Add(chipset.ExtVRMOverridelist[1, i]);
                    if (voltmode == chipset.ExtVRMOverridelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.ExtVRMOverrideBox.SelectedIndex = j;
                        VoltagePage.voltagepage.ExtVRMOverrideBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.ExtVRMOverrideBox.SaveIndex();
                        realExtVRMOverride = j;
                        MainWindow.features.ExtVRMOverride = chipset.ExtVRMOverridelist[1, i].ToString();
                    }
                    if (defvoltmode == chipset.ExtVRMOverridelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.ExtVRMOverrideBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            // The SA mode list is matched by text like the core mode list, and the matching label
            // is shown in its readout.
            if (chipset.UncoreVoltageModelist != null)
            {
                var voltmode = chipset.UncoreVoltageMode.ToString();
                var defvoltmode = chipset.defUncoreVoltageMode.ToString();
                int j = 0;
                for (int i = 0; i < chipset.UncoreVoltageModelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreVoltageModeBox.Items.Add(chipset.UncoreVoltageModelist[1, i]);
                    if (voltmode == chipset.UncoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex = j;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                        realSASVID = j;
                        VoltagePage.voltagepage.realUncoreVoltageModeStr.Text = chipset.UncoreVoltageModelist[1, i].ToString();
                    }
                    if (defvoltmode == chipset.UncoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            // Same scheme as the core adaptive voltage, applied to the SA adaptive value and
            // features.UncoreExtraVoltage.
            if (chipset.UncoreExtraVoltagelist != null)
            {
                var voltmode = chipset.UncoreExtraVoltage.ToString();
                var defvoltmode = chipset.defUncoreExtraVoltage.ToString();
                int j = 0;
                int k = 1;
                decimal buf1_2;
                decimal buf1_3 = 0;
                decimal.TryParse(defvoltmode, out buf1_3);
                if (buf1_3 != 0xFFFFFFFE) defvoltmode = $"{buf1_3:0.000}";
                decimal.TryParse(voltmode, out buf1_2);
                if (buf1_2 != 0xFFFFFFFE) voltmode = $"{buf1_2:0.000}";
                if (buf1_2 < 500)
                {
                    bool found = false;
                    decimal buf1 = 0;
                    for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.UncoreExtraVoltagelist[0, i].ToString(), out buf1);
                        if (buf1 == 500)
                        {
                            k = i;
                        }
                    }
                    for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.UncoreExtraVoltagelist[0, i].ToString(), out buf1);
                        if (buf1_2 == buf1)
                        {
                            found = true;
                            j = i;
                            break;
                        }
                    }
                    if (!found) j = k;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                    j = 0;
                }
                for (int i = 0; i < chipset.UncoreExtraVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.Items.Add(chipset.UncoreExtraVoltagelist[1, i]);
                    if (Convert.ToDecimal(voltmode) == Convert.ToDecimal(chipset.UncoreExtraVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                        MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                    }
                    if (defvoltmode == chipset.UncoreExtraVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
                Binding binding = new Binding
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new PropertyPath("UncoreExtraVoltage")
                };
                VoltagePage.voltagepage.realUncoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, binding);
            }
            // Same scheme again, for the SA override value and features.UncoreOverrideVoltage.
            if (chipset.UncoreOverrideVoltagelist != null)
            {
                var voltmode = chipset.UncoreOverrideVoltage.ToString();
                var defvoltmode = chipset.defUncoreOverrideVoltage.ToString();
                int j = 0;
                int k = 1;
                decimal buf1_2;
                decimal buf1_3 = 0;
                decimal.TryParse(defvoltmode, out buf1_3);
                if (buf1_3 != 0xFFFFFFFE) defvoltmode = $"{buf1_3:0.000}";
                decimal.TryParse(voltmode, out buf1_2);
                if (buf1_2 != 0xFFFFFFFE) voltmode = $"{buf1_2:0.000}";
                if (buf1_2 < 500)
                {
                    bool found = false;
                    decimal buf1 = 0;
                    for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, i].ToString(), out buf1);
                        if (buf1 == 500)
                        {
                            k = i;
                        }
                    }
                    for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, i].ToString(), out buf1);
                        if (buf1_2 == buf1)
                        {
                            found = true;
                            j = i;
                            break;
                        }
                    }
                    if (!found) j = k;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                    j = 0;
                }
                for (int i = 0; i < chipset.UncoreOverrideVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items.Add(chipset.UncoreOverrideVoltagelist[1, i]);
                    if (Convert.ToDecimal(voltmode) == Convert.ToDecimal(chipset.UncoreOverrideVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                    }
                    if (defvoltmode == chipset.UncoreOverrideVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
                Binding binding = new Binding
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new PropertyPath("UncoreOverrideVoltage")
                };
                VoltagePage.voltagepage.realUncoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, binding);
            }
            // The matching index goes to realSASVID, which MultiLanguageVoltageSetting later uses
            // to reread the localized label. This block runs after the SA mode block, so its value
            // is the one that remains when both match.
            if (chipset.SASVIDVoltagelist != null)
            {
                var voltmode = chipset.SASVIDVoltage.ToString();
                var defvoltmode = chipset.defSASVIDVoltage.ToString();
                int j = 0;
                for (int i = 0; i < chipset.SASVIDVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.SASVIDBox.Items.Add(chipset.SASVIDVoltagelist[1, i]);
                    if (voltmode == chipset.SASVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SASVIDBox.SelectedIndex = j;
                        VoltagePage.voltagepage.SASVIDBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.SASVIDBox.SaveIndex();
                        realSASVID = j;
                        MainWindow.features.SASVID = chipset.SASVIDVoltagelist[1, i].ToString();
                    }
                    if (defvoltmode == chipset.SASVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SASVIDBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            // Visibility must be settled before RefreshVoltageCanvas, which stacks only visible
            // rows. RealtimeMemoryTimingBox_ConnectTo also runs here so the memory timing controls
            // reflect the loaded switch.
            RealtimeMemoryTimingBox_ConnectTo();
            ExtVRMOverrideBox_ConnectTo();
            CoreVoltageModeBox_ConnectTo();
            UncoreVoltageModeBox_ConnectTo();
            RefreshVoltageCanvas();

            // These thresholds are read by Voltage_SelectionChanged. Picks at or above 1.5
            // (memory, VDDQ, VDD2), 2.5 (VPP) or 1.1 (VNNAON) ask for confirmation.
            VoltagePage.voltagepage.MemoryVoltageBox.WarningPoint = 1.5;
            VoltagePage.voltagepage.MemoryVoltageVDDQBox.WarningPoint = 1.5;
            VoltagePage.voltagepage.MemoryVoltageVPPBox.WarningPoint = 2.5;
            VoltagePage.voltagepage.VDD2Box.WarningPoint = 1.5;
            VoltagePage.voltagepage.VNNAONBox.WarningPoint = 1.1;
            ItemsListInit(ref chipset.MemoryVoltagelist, chipset.MemoryVoltage, chipset.defMemoryVoltage, ref VoltagePage.voltagepage.MemoryVoltageBox);
            // When the current memory voltage equals the first table entry, that entry's label is
            // shown as it is. Otherwise the millivolt value is shown in volts, e.g. 1350 as "
            // 1.350V".
            if (chipset.MemoryVoltagelist != null && chipset.MemoryVoltage.ToString() == chipset.MemoryVoltagelist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageStr.Text = chipset.MemoryVoltagelist[1, 0].ToString();
            }
            else
            {
                // Text that does not parse is shown as 0.000V.
                decimal.TryParse(chipset.MemoryVoltage.ToString(), out var buf1_2);
                VoltagePage.voltagepage.realMemoryVoltageStr.Text = $"{buf1_2 / 1000,7:0.000}V";
            }
            ItemsListInit(ref chipset.MemoryVoltageVDDQlist, chipset.MemoryVoltageVDDQ, chipset.defMemoryVoltageVDDQ, ref VoltagePage.voltagepage.MemoryVoltageVDDQBox);
            if (chipset.MemoryVoltageVDDQlist != null && chipset.MemoryVoltageVDDQ.ToString() == chipset.MemoryVoltageVDDQlist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageVDDQStr.Text = chipset.MemoryVoltageVDDQlist[1, 0].ToString();
            }
            else
            {
                decimal.TryParse(chipset.MemoryVoltageVDDQ.ToString(), out var buf1_2);
                VoltagePage.voltagepage.realMemoryVoltageVDDQStr.Text = $"{buf1_2 / 1000,7:0.000}V";
            }
            ItemsListInit(ref chipset.MemoryVoltageVPPlist, chipset.MemoryVoltageVPP, chipset.defMemoryVoltageVPP, ref VoltagePage.voltagepage.MemoryVoltageVPPBox);
            if (chipset.MemoryVoltageVPPlist != null && chipset.MemoryVoltageVPP.ToString() == chipset.MemoryVoltageVPPlist[0, 0].ToString())
            {
                VoltagePage.voltagepage.realMemoryVoltageVPPStr.Text = chipset.MemoryVoltageVPPlist[1, 0].ToString();
            }
            else
            {
                decimal.TryParse(chipset.MemoryVoltageVPP.ToString(), out var buf1_2);
                VoltagePage.voltagepage.realMemoryVoltageVPPStr.Text = $"{buf1_2 / 1000,7:0.000}V";
            }
            uint WMIRead;
            WMIRead = 0;

            ItemsListInit(ref chipset.VCCIOlist, chipset.VCCIO, chipset.defVCCIO, ref VoltagePage.voltagepage.VCCIOBox);
            // Rail readouts come from a firmware read of the same setting id that the matching
            // Setting method writes (8731 for VCCIO), converted from millivolts; for example, 1050
            // gives 1.05.
            WMIXTUOC.SWSMIRead(8731u, out WMIRead);
            MainWindow.features.VCCIO = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.VCC1P8list, chipset.VCC1P8, chipset.defVCC1P8, ref VoltagePage.voltagepage.VCC1P8Box);
            WMIXTUOC.SWSMIRead(8732u, out WMIRead);
            MainWindow.features.VCC1P8 = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.VDD2list, chipset.VDD2, chipset.defVDD2, ref VoltagePage.voltagepage.VDD2Box);
            WMIXTUOC.SWSMIRead(8733u, out WMIRead);
            MainWindow.features.VDD2 = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.VCC1P8DDRlist, chipset.VCC1P8DDR, chipset.defVCC1P8DDR, ref VoltagePage.voltagepage.VCC1P8DDRBox);
            WMIXTUOC.SWSMIRead(8734u, out WMIRead);
            MainWindow.features.VCC1P8DDR = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.VCC1P8CPUlist, chipset.VCC1P8CPU, chipset.defVCC1P8CPU, ref VoltagePage.voltagepage.VCC1P8CPUBox);
            WMIXTUOC.SWSMIRead(8735u, out WMIRead);
            MainWindow.features.VCC1P8CPU = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.VNNAONlist, chipset.VNNAON, chipset.defVNNAON, ref VoltagePage.voltagepage.VNNAONBox);
            WMIXTUOC.SWSMIRead(8736u, out WMIRead);
            MainWindow.features.VNNAON = (decimal)WMIRead / 1000;

            ItemsListInit(ref chipset.ExtVRMVcoreVoltagelist, chipset.ExtVRMVcoreVoltage, chipset.defExtVRMVcoreVoltage, ref VoltagePage.voltagepage.ExtVRMVcoreVoltageBox);
            // External Vout is read through GetBIOSSetting for id 8743, not SWSMIRead. A value
            // that does not parse leaves features.ExtVRMVcoreVoltage unchanged.
            if (decimal.TryParse(WMIXTUOC.GetBIOSSetting(8743u).ToString(), out var buff))
            {
                MainWindow.features.ExtVRMVcoreVoltage = buff / 1000;
            }

        }

        /// <summary>
        /// One-way converter for millivolt readouts. 0 and 0xFFFFFFFE display as the localized Auto
        /// text; any other value displays as volts right-aligned in 7 characters, e.g. 1250 → "
        /// 1.250V". Input that does not parse becomes 0 and so shows Auto. ConvertBack returns
        /// null, so bindings that use this converter must not write back.
        /// </summary>
        [ValueConversion(typeof(string), typeof(string))]
        public class CoreVoltageTemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType,
                          object parameter, CultureInfo culture)
            {
                decimal.TryParse(invalue.ToString(), out decimal volt);
                if (volt == 0xFFFFFFFE || volt == 0)
                {
                    return $"{VoltagePage.voltagepage.LANG_Auto}";
                }
                return $"{volt / 1000,7:0.000}V";
            }

            public object ConvertBack(object value, Type targetType,
                              object parameter, CultureInfo culture)
            {
                return null;
            }
        }
        /// <summary>
        /// Restacks columns 0, 1 and 2 after visibility changes. For each column it walks the
        /// canvas children in insertion order and places every visible TextBlock or MyComboBox with
        /// that Tag at PageLocY (+4 for column 1) plus index × 29. Example: hiding the External
        /// Vout row moves Core Voltage Mode from row 3 to row 2, at top 20 + 2 × 29 = 78.
        /// </summary>
        private void RefreshVoltageCanvas()
        {
            for (int tag = 0; tag < 3; tag++)
            {
                int index = 0;
                int initlocY = PageLocY;
                if (tag == 1)
                    initlocY += 4;
                int initdY = 29;
                foreach (UIElement subel in VoltagePage.voltagepage.VoltageCanvas.Children)
                {
                    var name = subel.GetValue(FrameworkElement.NameProperty);
                    // Types are matched by exact runtime name, so an element of any other type,
                    // including a subclass, is skipped.
                    var eltype = subel.GetType().Name;
                    if (eltype == "TextBlock")
                    {
                        var blk = subel as TextBlock;
                        // A Tag that does not parse gives 0, so such an element is treated as part
                        // of the label column.
                        int.TryParse(blk.Tag.ToString(), out int getTag);
                        if (getTag != tag)
                            continue;
                    }
                    else if (eltype == "MyComboBox")
                    {
                        var blk = subel as MyComboBox;
                        int.TryParse(blk.Tag.ToString(), out int getTag);
                        if (getTag != tag)
                            continue;
                    }
                    else
                        continue;
                    // Hidden elements keep their old Top and take no index, so the visible rows
                    // close up around them.
                    if (subel.Visibility == Visibility.Visible)
                    {
                        Canvas.SetTop(subel, initlocY + index * initdY);
                        subel.Visibility = Visibility.Visible;
                        index++;
                    }
                }
            }
            // Queues a new measure pass so the canvas picks up the moved children.
            VoltagePage.voltagepage.VoltageCanvas.InvalidateMeasure();
        }
        /// <summary>
        /// Index 0 hides the External Vout label, readout and box; any other index shows them.
        /// RefreshVoltageCanvas then skips the hidden ones, because it stacks only Visible
        /// elements.
        /// </summary>
        private void ExtVRMOverrideBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.ExtVRMOverrideBox != null)
            {
                if (VoltagePage.voltagepage.ExtVRMOverrideBox.SelectedIndex == 0)
                {
                    try
                    {
                        VoltagePage.voltagepage.ExtVRMVcoreVoltageBox.Visibility = VoltagePage.voltagepage.realExtVRMVcoreVoltageStr.Visibility = VoltagePage.voltagepage.ExtVRMVcoreVoltageStr.Visibility = Visibility.Hidden;
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        VoltagePage.voltagepage.ExtVRMVcoreVoltageBox.Visibility = VoltagePage.voltagepage.realExtVRMVcoreVoltageStr.Visibility = VoltagePage.voltagepage.ExtVRMVcoreVoltageStr.Visibility = Visibility.Visible;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Index 0 shows the adaptive-voltage rows and hides the override rows; index 1 does the
        /// reverse. Other indices leave both as they are. CoreVoltage_Changed chooses which value
        /// to write by whether the mode value is 0, not by the index.
        /// </summary>
        private void CoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 0)
                {
                    try
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.Visibility =
                        VoltagePage.voltagepage.realCoreOverrideVoltageStr.Visibility =
                        VoltagePage.voltagepage.CoreOverrideVoltageStr.Visibility =
                        Visibility.Hidden;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.Visibility
                         = VoltagePage.voltagepage.realCoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.CoreExtraVoltageStr.Visibility = Visibility.Visible;
                    }
                    catch { }
                }
                else if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 1)
                {
                    try
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.Visibility =
                         VoltagePage.voltagepage.realCoreOverrideVoltageStr.Visibility =
                         VoltagePage.voltagepage.CoreOverrideVoltageStr.Visibility =
                         Visibility.Visible;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.Visibility
                         = VoltagePage.voltagepage.realCoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.CoreExtraVoltageStr.Visibility = Visibility.Hidden;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Index 0 forces SASVIDBox to index 1, hides the SVID and override rows and shows the
        /// adaptive rows. Index 1 shows SVID and override and hides adaptive. Forcing the SVID
        /// index raises SASVIDBox's SelectionChanged when the selection changes.
        /// </summary>
        private void UncoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.UncoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex == 0)
                {
                    try
                    {
                        VoltagePage.voltagepage.SASVIDBox.SelectedIndex = 1;
                        VoltagePage.voltagepage.SASVIDBox.Visibility = VoltagePage.voltagepage.realSASVIDStr.Visibility = VoltagePage.voltagepage.SASVIDStr.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.Visibility = VoltagePage.voltagepage.realUncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.UncoreOverrideVoltageStr.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.Visibility = VoltagePage.voltagepage.realUncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.UncoreExtraVoltageStr.Visibility = Visibility.Visible;
                    }
                    catch { }
                }
                else if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex == 1)
                {
                    try
                    {
                        VoltagePage.voltagepage.SASVIDBox.Visibility = VoltagePage.voltagepage.realSASVIDStr.Visibility = VoltagePage.voltagepage.SASVIDStr.Visibility = Visibility.Visible;
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.Visibility = VoltagePage.voltagepage.realUncoreExtraVoltageStr.Visibility = VoltagePage.voltagepage.UncoreExtraVoltageStr.Visibility = Visibility.Hidden;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.Visibility = VoltagePage.voltagepage.realUncoreOverrideVoltageStr.Visibility = VoltagePage.voltagepage.UncoreOverrideVoltageStr.Visibility = Visibility.Visible;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Fills box from a two-row table: row 1 supplies the items. The entry whose row-0 text
        /// equals obj's text is selected, saved and made oldSelectedIndex, and the entry that
        /// matches defobj becomes DefaultSelectedIndex. If nothing matches, the selection is left
        /// untouched, and a null table leaves the box as it is. The comparison is by string, so
        /// 1350 matches "1350" but a decimal 1350.0 does not.
        /// </summary>
        private void ItemsListInit(ref Object[,] list, Object obj, Object defobj, ref MyComboBox box)
        {
            if (list != null)
            {
                var chipsetsetval = obj.ToString();
                var chipsetdefval = defobj.ToString();
                int k = 0;
                for (int i = 0; i < list.GetLength(1); i++)
                {
                    box.Items.Add(list[1, i]);
                    if (chipsetsetval == list[0, i].ToString())
                    {
                        box.SelectedIndex = k;
                        box.oldSelectedIndex = k;
                        box.SaveIndex();
                    }
                    if (chipsetdefval == list[0, i].ToString())
                    {
                        box.DefaultSelectedIndex = k;
                    }
                    k++;
                }
            }
        }
        /// <summary>
        /// Compares two values as integers after parsing their text. Text that does not parse
        /// counts as 0, so "abc" equals "0", and "12.0" also counts as 0.
        /// </summary>
        private bool IntEqual(Object objA, Object objB)
        {
            int numA = 0;
            int numB = 0;
            int.TryParse(objA.ToString(), out numA);
            int.TryParse(objB.ToString(), out numB);
            if (numA == numB)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Writes the row-0 value of the chosen entry to setting 8338 through both SWSMIWrite and
        /// SetXTU. An entry that is not an unsigned integer, such as a text label, writes nothing.
        /// </summary>
        internal override void MemoryVoltageSetting(int index)
        {
            if (uint.TryParse(chipset.MemoryVoltagelist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8338u, tmp);
                WMIXTUOC.SetXTU(8338u, tmp);
            }
        }
        /// <summary>
        /// Same as MemoryVoltageSetting, for VDDQ with id 8339.
        /// </summary>
        internal override void MemoryVoltageVDDQSetting(int index)
        {
            if (uint.TryParse(chipset.MemoryVoltageVDDQlist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8339u, tmp);
                WMIXTUOC.SetXTU(8339u, tmp);
            }
        }
        /// <summary>
        /// Same pattern, for VPP with id 8340.
        /// </summary>
        internal override void MemoryVoltageVPPSetting(int index)
        {
            if (uint.TryParse(chipset.MemoryVoltageVPPlist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8340u, tmp);
                WMIXTUOC.SetXTU(8340u, tmp);
            }
        }
        /// <summary>
        /// SWSMIWrite receives the box index itself, while SetXTU receives the table's row-0 value
        /// at that index; both use id 8192. The readout label and realLLC are updated only when the
        /// table exists.
        /// </summary>
        internal override void LLCSetting(int index)
        {
            WMIXTUOC.SWSMIWrite(8192u, Convert.ToUInt32(index));
            if (chipset.LoadLineClist != null)
            {
                WMIXTUOC.SetXTU(8192u, Convert.ToUInt32(chipset.LoadLineClist[0, index]));
                VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[index].ToString();
                realLLC = index;
            }
        }
        /// <summary>
        /// Writes the value, then reads the same id back. features.VCCIO therefore shows what
        /// firmware reports rather than the value requested; for example, a read of 1050 shows
        /// 1.05.
        /// </summary>
        internal override void VCCIOSetting(int index)
        {
            if (uint.TryParse(chipset.VCCIOlist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8731u, tmp);
                WMIXTUOC.SetXTU(8731u, tmp);
                WMIXTUOC.SWSMIRead(8731u, out var WMIRead);
                MainWindow.features.VCCIO = (decimal)WMIRead / 1000;
            }
        }
        /// <summary>
        /// Same write-and-read-back pattern, with id 8733 for VDD2.
        /// </summary>
        internal override void VDD2Setting(int index)
        {
            if (uint.TryParse(chipset.VDD2list[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8733u, tmp);
                WMIXTUOC.SetXTU(8733u, tmp);
                WMIXTUOC.SWSMIRead(8733u, out var WMIRead);
                MainWindow.features.VDD2 = (decimal)WMIRead / 1000;
            }
        }
        /// <summary>
        /// Same pattern with id 8732.
        /// </summary>
        internal override void VCC1P8Setting(int index)
        {
            if (uint.TryParse(chipset.VCC1P8list[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8732u, tmp);
                WMIXTUOC.SetXTU(8732u, tmp);
                WMIXTUOC.SWSMIRead(8732u, out var WMIRead);
                MainWindow.features.VCC1P8 = (decimal)WMIRead / 1000;
            }
        }
        /// <summary>
        /// Same pattern with id 8734.
        /// </summary>
        internal override void VCC1P8DDRSetting(int index)
        {
            if (uint.TryParse(chipset.VCC1P8DDRlist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8734u, tmp);
                WMIXTUOC.SetXTU(8734u, tmp);
                WMIXTUOC.SWSMIRead(8734u, out var WMIRead);
                MainWindow.features.VCC1P8DDR = (decimal)WMIRead / 1000;
            }
        }
        /// <summary>
        /// Same pattern with id 8735.
        /// </summary>
        internal override void VCC1P8CPUSetting(int index)
        {
            if (uint.TryParse(chipset.VCC1P8CPUlist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SWSMIWrite(8735u, tmp);
                WMIXTUOC.SetXTU(8735u, tmp);
                WMIXTUOC.SWSMIRead(8735u, out var WMIRead);
                MainWindow.features.VCC1P8CPU = (decimal)WMIRead / 1000;
            }
        }
        /// <summary>
        /// Only SetXTU is called for id 8742; no SWSMIWrite is issued for this setting.
        /// </summary>
        private void ExtVRMOverrideSetting(int index)
        {
            if (uint.TryParse(chipset.ExtVRMOverridelist[0, index].ToString(), out var tmp))
            {
                WMIXTUOC.SetXTU(8742u, tmp);
            }
        }
        /// <summary>
        /// The readout is set from the requested millivolts (1200 → 1.2), whether or not the
        /// immediate write ran.
        /// </summary>
        private void ExtVRMVcoreVoltageSetting(int index, bool rebootRequired)
        {
            if (uint.TryParse(chipset.ExtVRMVcoreVoltagelist[0, index].ToString(), out var tmp))
            {
                if (!rebootRequired)  //if required reboot, only commit before reboot
                    WMIXTUOC.SWSMIWrite(8743u, tmp);
                WMIXTUOC.SetXTU(8743u, tmp);
                MainWindow.features.ExtVRMVcoreVoltage = (decimal)tmp / 1000;
            }
        }
        /// <summary>
        /// Steps BCLK from the BIOS setting towards freq one BCLK_step at a time. Each value is
        /// scaled by 1000 and written through SWSMI id 1, with a pause of about 0.8 s between
        /// steps; cpu.BCLKOneWay mirrors the current step while ShowBCLKOneWay is raised. Example:
        /// base 100, step 0.1 and target 100.3 write 100100, 100200 and 100300. An equal target
        /// writes nothing. The calling thread blocks for the whole ramp.
        /// </summary>
        internal override void BCLKSetting(double freq)
        {
            double dblBase = cpu.BCLKBIOSsetting;
            double dblMHz = chipset.BCLK_step * 1000;
            cpu.ShowBCLKOneWay = true;
            // The loop steps up when freq is above the base and down when it is below. In both
            // directions the last value written is the furthest step that does not pass freq.
            if (freq > dblBase)
            {
                for (double tmp = dblBase * 1000 + dblMHz; tmp <= freq * 1000; tmp += dblMHz)
                {
                    WMIXTUOC.SWSMIWrite(1u, (uint)tmp);
                    Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)tmp;
                    Thread.Sleep(800);
                }
            }
            else if (freq < dblBase)
            {
                for (double tmp = dblBase * 1000 - dblMHz; tmp >= freq * 1000; tmp -= dblMHz)
                {
                    WMIXTUOC.SWSMIWrite(1u, (uint)tmp);
                    Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)tmp;
                    Thread.Sleep(800);
                }
            }
            cpu.ShowBCLKOneWay = false;
        }
        /// <summary>
        /// Relabels the two realtime-timing items after a language change. The handler is detached
        /// so replacing the items cannot open the confirmation dialog. The previous index is put
        /// back in case the replacement changed it.
        /// </summary>
        internal override void MultiLanguageMemorySetting()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null && MemoryPage.memorypage.RealtimeMemoryTimingBox.Items.Count > 0)
            {
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged -= RealtimeMemoryTimingBox_SelectionChanged;
                int tmp = MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[0] = MemoryPage.memorypage.LANG_Disable;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[1] = MemoryPage.memorypage.LANG_Enable;
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex = tmp;
                // chipset.RealtimeMemoryTiming is used as the item index, so 0 gives the Disable
                // text and 1 the Enable text.
                MemoryPage.memorypage.realRealtimeMemoryTimingStr.Text =
                    MainWindow.features.RealtimeMemoryTiming =
                    MemoryPage.memorypage.RealtimeMemoryTimingBox.Items[Convert.ToInt32(chipset.RealtimeMemoryTiming)].ToString();
                MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;
            }
        }
        /// <summary>
        /// Relabels the Disable and Enable items of SASVIDBox and ExtVRMOverrideBox, and the first
        /// and last LLC items, with the handler detached, restoring each selection afterwards. The
        /// stored real* indices pick which localized label goes to the features and LLC readouts.
        /// Readouts whose value is 0 or 0xFFFFFFFE are then set to the localized Auto text.
        /// </summary>
        internal override void MultiLanguageVoltageSetting()
        {
            if (VoltagePage.voltagepage.SASVIDBox != null && VoltagePage.voltagepage.SASVIDBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.SASVIDBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmp = VoltagePage.voltagepage.SASVIDBox.SelectedIndex;
                VoltagePage.voltagepage.SASVIDBox.Items[0] = VoltagePage.voltagepage.LANG_Disable;
                VoltagePage.voltagepage.SASVIDBox.Items[1] = VoltagePage.voltagepage.LANG_Enable;
                VoltagePage.voltagepage.SASVIDBox.SelectedIndex = tmp;
                // realSASVID, not the current selection, picks the text for features.SASVID, so it
                // shows the value recorded at load rather than a pick that has not been applied.
                MainWindow.features.SASVID = VoltagePage.voltagepage.SASVIDBox.Items[realSASVID].ToString();
                VoltagePage.voltagepage.SASVIDBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.ExtVRMOverrideBox != null && VoltagePage.voltagepage.ExtVRMOverrideBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.ExtVRMOverrideBox.SelectionChanged -= Voltage_SelectionChanged;
                int tmp = VoltagePage.voltagepage.ExtVRMOverrideBox.SelectedIndex;
                VoltagePage.voltagepage.ExtVRMOverrideBox.Items[0] = VoltagePage.voltagepage.LANG_Disable;
                VoltagePage.voltagepage.ExtVRMOverrideBox.Items[1] = VoltagePage.voltagepage.LANG_Enable;
                VoltagePage.voltagepage.ExtVRMOverrideBox.SelectedIndex = tmp;
                MainWindow.features.ExtVRMOverride = VoltagePage.voltagepage.ExtVRMOverrideBox.Items[realExtVRMOverride].ToString();
                VoltagePage.voltagepage.ExtVRMOverrideBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.LLCBox.SelectionChanged -= Voltage_SelectionChanged;
                // LLCselectitems is updated too, so later LLCSetting calls show the localized
                // label.
                LLCselectitems[0] = VoltagePage.voltagepage.LANG_Disable;
                LLCselectitems[LLCselectitems.Length - 1] = VoltagePage.voltagepage.LANG_Auto;
                int tmp = VoltagePage.voltagepage.LLCBox.SelectedIndex;
                VoltagePage.voltagepage.LLCBox.Items[0] = LLCselectitems[0];
                VoltagePage.voltagepage.LLCBox.Items[LLCselectitems.Length - 1] = LLCselectitems[LLCselectitems.Length - 1];
                VoltagePage.voltagepage.LLCBox.SelectedIndex = tmp;
                VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[realLLC].ToString();
                VoltagePage.voltagepage.LLCBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (MainWindow.features.CoreExtraVoltage == 0xFFFFFFFE || MainWindow.features.CoreExtraVoltage == 0)
            {
                VoltagePage.voltagepage.realCoreExtraVoltageStr.Text = VoltagePage.voltagepage.LANG_Auto;
            }
            if (MainWindow.features.CoreOverrideVoltage == 0xFFFFFFFE || MainWindow.features.CoreOverrideVoltage == 0)
            {
                VoltagePage.voltagepage.realCoreOverrideVoltageStr.Text = VoltagePage.voltagepage.LANG_Auto;
            }
            if (MainWindow.features.UncoreExtraVoltage == 0xFFFFFFFE || MainWindow.features.UncoreExtraVoltage == 0)
            {
                VoltagePage.voltagepage.realUncoreExtraVoltageStr.Text = VoltagePage.voltagepage.LANG_Auto;
            }
            if (MainWindow.features.UncoreOverrideVoltage == 0xFFFFFFFE || MainWindow.features.UncoreOverrideVoltage == 0)
            {
                VoltagePage.voltagepage.realUncoreOverrideVoltageStr.Text = VoltagePage.voltagepage.LANG_Auto;
            }
        }
        /// <summary>
        /// Applies the voltage page in two phases. Core and SA changes are first dry-run with
        /// prechange true to learn whether they need a reboot; changes to memory voltages, LLC or
        /// the external Vout override always need one. If a reboot is needed, PreviewNoAskReboot
        /// decides: declining returns before anything is written, and accepting commits every
        /// changed group and ends with NoAskReboot(true). After that, the External Vout level and
        /// the VCCIO, VCC1P8, VDD2, VCC1P8DDR, VCC1P8CPU and VNNAON rails are applied in either
        /// case.
        /// </summary>
        internal override void VoltageApply()
        {
            bool rebootRequired = false, noaskreboot = false;
            // Only these twelve boxes can make a reboot necessary. When none of them changed, the
            // method goes straight to the settings that apply at once.
            if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged) ||
                (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) ||
                (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.SASVIDBox != null && VoltagePage.voltagepage.SASVIDBox.IsChanged) ||
                (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.MemoryVoltageBox != null && VoltagePage.voltagepage.MemoryVoltageBox.IsChanged) ||
                (VoltagePage.voltagepage.MemoryVoltageVDDQBox != null && VoltagePage.voltagepage.MemoryVoltageVDDQBox.IsChanged) ||
                (VoltagePage.voltagepage.MemoryVoltageVPPBox != null && VoltagePage.voltagepage.MemoryVoltageVPPBox.IsChanged) ||
                (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged) ||
                (VoltagePage.voltagepage.ExtVRMOverrideBox != null && VoltagePage.voltagepage.ExtVRMOverrideBox.IsChanged))
            {
                if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged ||
               (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) ||
               (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged)))
                {
                    // Dry run: with prechange true these calls only decide and return, so nothing
                    // reaches firmware yet.
                    rebootRequired = CoreVoltage_Changed(true);
                }
                if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) ||
                    (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) ||
                    (VoltagePage.voltagepage.SASVIDBox != null && VoltagePage.voltagepage.SASVIDBox.IsChanged) ||
                    (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                {
                    // The |= keeps a reboot that the core group already required.
                    rebootRequired |= UncoreVoltage_Changed(true);
                }
                // Changes to memory voltage, LLC or the external override each force a reboot. The
                // !rebootRequired tests only skip checks whose answer no longer matters.
                if (!rebootRequired)
                {
                    if ((VoltagePage.voltagepage.MemoryVoltageBox != null && VoltagePage.voltagepage.MemoryVoltageBox.IsChanged) ||
                    (VoltagePage.voltagepage.MemoryVoltageVDDQBox != null && VoltagePage.voltagepage.MemoryVoltageVDDQBox.IsChanged) ||
                    (VoltagePage.voltagepage.MemoryVoltageVPPBox != null && VoltagePage.voltagepage.MemoryVoltageVPPBox.IsChanged))
                    {
                        rebootRequired = true;
                    }
                }
                if (!rebootRequired && VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged)
                {
                    rebootRequired = true;
                }
                if (!rebootRequired && VoltagePage.voltagepage.ExtVRMOverrideBox != null && VoltagePage.voltagepage.ExtVRMOverrideBox.IsChanged)
                {
                    rebootRequired = true;
                }
                if (rebootRequired)
                {
                    // PreviewNoAskReboot's answer gates the whole commit. A false answer abandons
                    // every pending change, including the rails that would otherwise apply at once
                    // below.
                    noaskreboot = MainWindow.MainWin.PreviewNoAskReboot();
                    if (noaskreboot)
                    {
                        // Accepted reboot: each changed group is committed. Core and SA go through
                        // the Changed methods with prechange false, and the others through their
                        // *_Changed helpers.
                        if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged ||
                  (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) ||
                  (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged)))
                        {
                            CoreVoltage_Changed(false);
                        }
                        if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) ||
                        (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) ||
                        (VoltagePage.voltagepage.SASVIDBox != null && VoltagePage.voltagepage.SASVIDBox.IsChanged) ||
                        (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                        {
                            UncoreVoltage_Changed(false);
                        }
                        // The external Vout override is committed only on this path, because
                        // changing it always requires a reboot.
                        if (VoltagePage.voltagepage.ExtVRMOverrideBox != null && VoltagePage.voltagepage.ExtVRMOverrideBox.IsChanged)
                        {
                            ExtVRMOverride_Changed();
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
                        return;
                }
                else
                {
                    // No reboot is needed: only core and SA changes can reach this branch, because
                    // every other member of the first group forces a reboot.
                    if ((VoltagePage.voltagepage.CoreVoltageModeBox != null && VoltagePage.voltagepage.CoreVoltageModeBox.IsChanged ||
                  (VoltagePage.voltagepage.CoreExtraVoltageBox != null && VoltagePage.voltagepage.CoreExtraVoltageBox.IsChanged) ||
                  (VoltagePage.voltagepage.CoreOverrideVoltageBox != null && VoltagePage.voltagepage.CoreOverrideVoltageBox.IsChanged)))
                    {
                        CoreVoltage_Changed(false);
                    }
                    if ((VoltagePage.voltagepage.UncoreVoltageModeBox != null && VoltagePage.voltagepage.UncoreVoltageModeBox.IsChanged) ||
                        (VoltagePage.voltagepage.UncoreExtraVoltageBox != null && VoltagePage.voltagepage.UncoreExtraVoltageBox.IsChanged) ||
                        (VoltagePage.voltagepage.SASVIDBox != null && VoltagePage.voltagepage.SASVIDBox.IsChanged) ||
                        (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null && VoltagePage.voltagepage.UncoreOverrideVoltageBox.IsChanged))
                    {
                        UncoreVoltage_Changed(false);
                    }
                }
            }
            // LLC is applied here rather than in the commit block. It is reached only on the
            // accepted-reboot path, because an LLC change always sets rebootRequired.
            if (VoltagePage.voltagepage.LLCBox != null && VoltagePage.voltagepage.LLCBox.IsChanged)
            {
                VoltagePage.voltagepage.LLCBox.needResetting = false;
                LLCBox_Changed();
            }
            // rebootRequired is passed on, which makes ExtVRMVcoreVoltageSetting skip the
            // immediate write and only stage the value through SetXTU.
            if (VoltagePage.voltagepage.ExtVRMVcoreVoltageBox != null && VoltagePage.voltagepage.ExtVRMVcoreVoltageBox.IsChanged)
            {
                ExtVRMVcoreVoltage_Changed(rebootRequired);
            }
            // These rails apply at once: each write is followed by a read-back into its features
            // readout.
            if (VoltagePage.voltagepage.VCCIOBox != null && VoltagePage.voltagepage.VCCIOBox.IsChanged)
            {
                VoltagePage.voltagepage.VCCIOBox.needResetting = false;
                VCCIOBox_Changed();
            }
            if (VoltagePage.voltagepage.VDD2Box != null && VoltagePage.voltagepage.VDD2Box.IsChanged)
            {
                VoltagePage.voltagepage.VDD2Box.needResetting = false;
                VDD2Box_Changed();
            }
            if (VoltagePage.voltagepage.VCC1P8Box != null && VoltagePage.voltagepage.VCC1P8Box.IsChanged)
            {
                VoltagePage.voltagepage.VCC1P8Box.needResetting = false;
                VCC1P8Box_Changed();
            }
            if (VoltagePage.voltagepage.VCC1P8DDRBox != null && VoltagePage.voltagepage.VCC1P8DDRBox.IsChanged)
            {
                VoltagePage.voltagepage.VCC1P8DDRBox.needResetting = false;
                VCC1P8DDRBox_Changed();
            }
            if (VoltagePage.voltagepage.VCC1P8CPUBox != null && VoltagePage.voltagepage.VCC1P8CPUBox.IsChanged)
            {
                VoltagePage.voltagepage.VCC1P8CPUBox.needResetting = false;
                VCC1P8CPUBox_Changed();
            }
            if (VoltagePage.voltagepage.VNNAONBox != null && VoltagePage.voltagepage.VNNAONBox.IsChanged)
            {
                VoltagePage.voltagepage.VNNAONBox.needResetting = false;
                VNNAONBox_Changed();
            }
            // The reboot request comes last, so every staged value has been written before it.
            if (noaskreboot)
            {
                MainWindow.MainWin.NoAskReboot(true);
            }
        }
        /// <summary>
        /// With prechange true this only decides whether applying would need a reboot: a mode
        /// change does, and so does keeping mode 0, or keeping an override mode while
        /// features.CoreOverrideVoltage is 0. Otherwise it applies the selection through id 2
        /// (value) and id 88 (mode). When the mode is unchanged it tries an immediate SWSMIWrite;
        /// when the mode changes it only stages both values with SetXTU.
        /// </summary>
        public bool CoreVoltage_Changed(bool prechange = false)
        {
            // needResetting is cleared only on a real apply, not on the dry run.
            if (!prechange)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
                    VoltagePage.voltagepage.CoreVoltageModeBox.needResetting = false;
                if (VoltagePage.voltagepage.CoreExtraVoltageBox != null)
                    VoltagePage.voltagepage.CoreExtraVoltageBox.needResetting = false;
                if (VoltagePage.voltagepage.CoreOverrideVoltageBox != null)
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.needResetting = false;
            }
            uint nowMode = 0;
            uint newMode = 0;
            uint extraVolt = 0;
            // These defaults apply when a lookup throws, for example on a null table or
            // SelectedIndex −1: mode 0, adaptive 0 and override 1200. A table entry that exists
            // but is not a number becomes 0xFFFFFFFE instead, which is the value the readouts show
            // as Auto.
            uint overrideVolt = 1200;
            try
            {
                // The current mode comes from the chipset object; the new one comes from row 0 of
                // the mode table at the box index.
                uint.TryParse(MainWindow.MainWin.chipset.CoreVoltageMode.ToString(), out nowMode);
            }
            catch { }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.CoreVoltageModelist[0, VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex].ToString(), out newMode);
            }
            catch { }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.CoreExtraVoltagelist[0, VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex].ToString(), out extraVolt))
                    extraVolt = 0xFFFFFFFE;
            }
            catch { }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.CoreOverrideVoltagelist[0, VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex].ToString(), out overrideVolt))
                    overrideVolt = 0xFFFFFFFE;
            }
            catch { }
            // An out-of-range mode index skips everything and returns false.
            if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex >= 0 && VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex < VoltagePage.voltagepage.CoreVoltageModeBox.Items.Count)
            {
                if (nowMode == newMode)
                {
                    if (prechange)
                    {
                        // Dry-run answer for an unchanged mode: adaptive mode (0) returns true,
                        // and override mode returns true only while features.CoreOverrideVoltage
                        // is 0.
                        if (nowMode == 0)
                            return true;
                        if (MainWindow.features.CoreOverrideVoltage == 0)
                            return true;
                        return false;
                    }
                    if (nowMode == 0)
                    {
                        // SWSMIWrite's result decides the path. On success the value is also
                        // staged with SetXTU, the bound readout is updated and the index saved. On
                        // failure the value is only staged, and the method reports that a reboot
                        // is needed.
                        if (WMIXTUOC.SWSMIWrite(2u, extraVolt))
                        {
                            WMIXTUOC.SetXTU(2u, extraVolt);
                            MainWindow.features.CoreExtraVoltage = extraVolt;
                            VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                        }
                        else
                        {
                            WMIXTUOC.SetXTU(2u, extraVolt);
                            return true;
                        }
                    }
                    else if (WMIXTUOC.SWSMIWrite(2u, overrideVolt))
                    {
                        WMIXTUOC.SetXTU(2u, overrideVolt);
                        MainWindow.features.CoreOverrideVoltage = overrideVolt;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                    }
                    else
                    {
                        // A failed override write reports a reboot only when no override is active
                        // yet (0). Otherwise the box goes back to its active index and nothing is
                        // staged.
                        if (MainWindow.features.CoreOverrideVoltage == 0)
                        {
                            WMIXTUOC.SetXTU(2u, overrideVolt);
                            return true;
                        }
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.RestoreActiveIndex();
                    }
                }
                else
                {
                    // Mode switch: the value that matches the new mode is staged on id 2 and the
                    // mode on id 88, without an immediate write.
                    if (prechange)
                        return true;
                    if (newMode == 0)
                        WMIXTUOC.SetXTU(2u, extraVolt);
                    else
                        WMIXTUOC.SetXTU(2u, overrideVolt);
                    if (nowMode != newMode)
                        WMIXTUOC.SetXTU(88u, newMode);
                }
            }
            return false;
        }
        /// <summary>
        /// Same scheme as CoreVoltage_Changed, for the SA rail: value id 37, mode id 8715 and SVID
        /// id 8741. The unchanged case needs the same mode and, outside mode 0, the same SVID. For
        /// example, mode 1 with SVID going from 0 to 1 takes the switch path, which in a dry run
        /// means a reboot.
        /// </summary>
        public bool UncoreVoltage_Changed(bool prechange = false)
        {
            if (!prechange)
            {
                if (VoltagePage.voltagepage.UncoreVoltageModeBox != null)
                    VoltagePage.voltagepage.UncoreVoltageModeBox.needResetting = false;
                if (VoltagePage.voltagepage.UncoreExtraVoltageBox != null)
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.needResetting = false;
                if (VoltagePage.voltagepage.SASVIDBox != null)
                    VoltagePage.voltagepage.SASVIDBox.needResetting = false;
                if (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null)
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.needResetting = false;
            }
            uint nowMode = 0;
            uint nowSVID = 0;
            uint newMode = 0;
            uint newSVID = 0;
            uint extraVolt = 0;
            uint overrideVolt = 1200;
            try
            {
                // The current SVID is read together with the mode, because the unchanged test
                // compares both.
                uint.TryParse(MainWindow.MainWin.chipset.UncoreVoltageMode.ToString(), out nowMode);
                uint.TryParse(MainWindow.MainWin.chipset.SASVIDVoltage.ToString(), out nowSVID);
            }
            catch { }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.UncoreVoltageModelist[0, VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex].ToString(), out newMode);
            }
            catch { }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.SASVIDVoltagelist[0, VoltagePage.voltagepage.SASVIDBox.SelectedIndex].ToString(), out newSVID);
            }
            catch { }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.UncoreExtraVoltagelist[0, VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex].ToString(), out extraVolt))
                    extraVolt = 0xFFFFFFFE;
            }
            catch { }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.UncoreOverrideVoltagelist[0, VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex].ToString(), out overrideVolt))
                    overrideVolt = 0xFFFFFFFE;
            }
            catch { }
            if (VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex >= 0 && VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex < VoltagePage.voltagepage.UncoreVoltageModeBox.Items.Count)
            {
                // In mode 0 the SVID comparison is skipped.
                if ((nowMode == newMode && nowMode == 0) || (nowMode == newMode && nowSVID == newSVID))
                {
                    if (prechange)
                    {
                        if (nowMode == 0)
                            return true;
                        if (MainWindow.features.UncoreOverrideVoltage == 0)
                            return true;
                        return false;
                    }
                    if (nowMode == 0)
                    {
                        if (WMIXTUOC.SWSMIWrite(37u, extraVolt))
                        {
                            WMIXTUOC.SetXTU(37u, extraVolt);
                            MainWindow.features.UncoreExtraVoltage = extraVolt;
                            VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                        }
                        else
                        {
                            WMIXTUOC.SetXTU(37u, extraVolt);
                            return true;
                        }
                    }
                    else if (WMIXTUOC.SWSMIWrite(37u, overrideVolt))
                    {
                        WMIXTUOC.SetXTU(37u, overrideVolt);
                        MainWindow.features.UncoreOverrideVoltage = overrideVolt;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                    }
                    else
                    {
                        if (MainWindow.features.UncoreOverrideVoltage == 0)
                        {
                            WMIXTUOC.SetXTU(37u, overrideVolt);
                            return true;
                        }
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.RestoreActiveIndex();
                    }
                }
                else
                {
                    if (prechange)
                        return true;
                    if (newMode == 0)
                        WMIXTUOC.SetXTU(37u, extraVolt);
                    else
                        WMIXTUOC.SetXTU(37u, overrideVolt);
                    // Mode and SVID are each staged only when they differ from the current chipset
                    // values.
                    if (nowMode != newMode)
                        WMIXTUOC.SetXTU(8715u, newMode);
                    if (nowSVID != newSVID)
                        WMIXTUOC.SetXTU(8741u, newSVID);
                }
            }
            return false;
        }
        /// <summary>
        /// Runs one mailbox transaction on MSR 0x150. It waits while bit 31 of the high dword is
        /// set, writes the command into the high dword with a low dword of 0, waits again, and
        /// returns the low dword as the reply. The command is 0x80000010 with para1 in bits 8–15;
        /// for example, SA (4) gives 0x80000410.
        /// </summary>
        public uint OCMail(OCMail_Para1 para1 = OCMail_Para1.Core)
        {
            uint command;
            uint msrLow = 0;
            uint msrHigh = 0;
            do
            {
                WinIO.RDMSR(0x150u, ref msrLow, ref msrHigh);
            } while ((msrHigh & 0x80000000u) != 0);
            command = 0x80000010u | (uint)para1 << 8;
            WinIO.WRMSR(0x150u, 0u, command);
            do
            {
                WinIO.RDMSR(0x150u, ref msrLow, ref msrHigh);
            } while ((msrHigh & 0x80000000u) != 0);
            return msrLow;
        }
        /// <summary>
        /// Ignores a negative index and applies the setting. chipset.LoadLineC receives the box
        /// index, not the table value that LLCSetting passes to SetXTU.
        /// </summary>
        private void LLCBox_Changed()
        {
            var box = VoltagePage.voltagepage.LLCBox;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            LLCSetting(box.SelectedIndex);
            MainWindow.MainWin.chipset.LoadLineC = box.SelectedIndex;
            box.SaveIndex();
        }
        /// <summary>
        /// After the table value is staged, chipset.ExtVRMOverride receives the box index.
        /// </summary>
        private void ExtVRMOverride_Changed()
        {
            var box = VoltagePage.voltagepage.ExtVRMOverrideBox;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            ExtVRMOverrideSetting(box.SelectedIndex);
            chipset.ExtVRMOverride = VoltagePage.voltagepage.ExtVRMOverrideBox.SelectedIndex;
            box.SaveIndex();
        }
        /// <summary>
        /// Passes rebootRequired through, then stores the box index in chipset.ExtVRMVcoreVoltage.
        /// </summary>
        private void ExtVRMVcoreVoltage_Changed(bool rebootRequired)
        {
            var box = VoltagePage.voltagepage.ExtVRMVcoreVoltageBox;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            ExtVRMVcoreVoltageSetting(box.SelectedIndex, rebootRequired);
            chipset.ExtVRMVcoreVoltage = VoltagePage.voltagepage.ExtVRMVcoreVoltageBox.SelectedIndex;
            box.SaveIndex();
        }
        /// <summary>
        /// The *Box_Changed methods from here on share one shape. Each returns when its table is
        /// missing or the index is negative, calls the matching Setting method with the box index,
        /// and saves the index on the box.
        /// </summary>
        private void MemoryVoltageBox_Changed()
        {
            var box = VoltagePage.voltagepage.MemoryVoltageBox;
            if (MainWindow.MainWin.chipset.MemoryVoltagelist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            MemoryVoltageSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void MemoryVoltageVDDQBox_Changed()
        {
            var box = VoltagePage.voltagepage.MemoryVoltageVDDQBox;
            if (MainWindow.MainWin.chipset.MemoryVoltageVDDQlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            MemoryVoltageVDDQSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void MemoryVoltageVPPBox_Changed()
        {
            var box = VoltagePage.voltagepage.MemoryVoltageVPPBox;
            if (MainWindow.MainWin.chipset.MemoryVoltageVPPlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            MemoryVoltageVPPSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        /// <summary>
        /// Ends in VCCIOSetting, which reads setting 8731 back into features.VCCIO.
        /// </summary>
        private void VCCIOBox_Changed()
        {
            var box = VoltagePage.voltagepage.VCCIOBox;
            if (MainWindow.MainWin.chipset.VCCIOlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VCCIOSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        /// <summary>
        /// Ends in VDD2Setting, which reads setting 8733 back into features.VDD2.
        /// </summary>
        private void VDD2Box_Changed()
        {
            var box = VoltagePage.voltagepage.VDD2Box;
            if (MainWindow.MainWin.chipset.VDD2list == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VDD2Setting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void VCC1P8Box_Changed()
        {
            var box = VoltagePage.voltagepage.VCC1P8Box;
            if (MainWindow.MainWin.chipset.VCC1P8list == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VCC1P8Setting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void VCC1P8DDRBox_Changed()
        {
            var box = VoltagePage.voltagepage.VCC1P8DDRBox;
            if (MainWindow.MainWin.chipset.VCC1P8DDRlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VCC1P8DDRSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void VCC1P8CPUBox_Changed()
        {
            var box = VoltagePage.voltagepage.VCC1P8CPUBox;
            if (MainWindow.MainWin.chipset.VCC1P8CPUlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VCC1P8CPUSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        private void VNNAONBox_Changed()
        {
            var box = VoltagePage.voltagepage.VNNAONBox;
            if (MainWindow.MainWin.chipset.VNNAONlist == null || box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            VNNAONSetting(box.SelectedIndex);
            box.SaveIndex();
        }
        /// <summary>
        /// The override has an empty body, so calling it has no effect for this board.
        /// </summary>
        internal override void ShowVRMTemperature()
        {
        }

        /// <summary>
        /// Reads MSR 0x610, and reads two VR limits through the BIOS mailbox, into the PL1, PL2,
        /// VRCurrentLimit and VRVoltageLimit fields. It then reports whether all four are at least
        /// the OC constants. SetPowerLimit compares against these cached fields, so this method
        /// must run first for it to see current values.
        /// </summary>
        private bool IsAdvCPUOCSetting()
        {
            bool result = false;
            uint msrLow = 0;
            uint msrHigh = 0;
            WinIO.RDMSR(0x610u, ref msrLow, ref msrHigh);
            // Only bits 0–15 of each half are kept, which is the width the OC constants occupy.
            PL1 = msrLow & 0xFFFF;
            PL2 = msrHigh & 0xFFFF;
            // The VR limits are read with subcommands 5 and 7 and stored in the cached fields.
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_MAX_ICC, 0, out VRCurrentLimit);
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_VR_VOLTAGE_LIMIT, 0, out VRVoltageLimit);

            if (PL1 >= PL1OC && PL2 >= PL2OC && VRCurrentLimit >= VRCurrentLimitOC && VRVoltageLimit >= VRVoltageLimitOC)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Handle 0x18 is passed as the first argument of every BIOS mailbox call in this class.
        /// </summary>
        const uint SVID_VR_HANDLE = 0x18;
        /// <summary>
        /// Writes MSR 0x610 only when a cached limit differs from its OC constant, and writes each
        /// VR limit only when it differs. The low dword is PL1OC with bits 15 and 16 set and 0x6E
        /// from bit 17, which gives 0x00DD8500. The high dword is PL2OC with bit 15 set and 0x21
        /// from bit 17, which gives 0x00428640.
        /// </summary>
        private void SetPowerLimit()
        {
            uint msrLow = 0;
            uint msrHigh = 0;
            if (PL1 != PL1OC || PL2 != PL2OC)
            {
                msrLow = PL1OC | (1u << 15) | (1u << 16) | (0x6Eu << 17);
                msrHigh = PL2OC | (1u << 15) | (0x21u << 17);
                WinIO.WRMSR(0x610u, msrLow, msrHigh);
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

        /// <summary>
        /// Returns the position of idx in cpu.rtOrder among the first cpu.PCores entries; with
        /// rtOrder {4, 0, 2}, idx 0 gives 1. An idx that is not found returns 0, the same result as
        /// a match at position 0.
        /// </summary>
        internal override int PickupOrder(int idx)
        {
            for (int i = 0; i < cpu.PCores; i++)
            {
                if (cpu.rtOrder[i] == idx)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// Subcommand numbers passed to chipset.GetBIOSMailbox and SetBIOSMailbox. Each get and set
        /// pair differs by one.
        /// </summary>
        public enum BIOSMailboxSubCommands
        {
            GET_MAX_ICC = 5,
            SET_MAX_ICC = 6,
            GET_VR_VOLTAGE_LIMIT = 7,
            SET_VR_VOLTAGE_LIMIT = 8,
        }
        /// <summary>
        /// Domain selectors that OCMail shifts into bits 8–15 of its command.
        /// </summary>
        public enum OCMail_Para1
        {
            Core = 0,
            GT = 0x01,
            Ring = 0x02,
            SA = 0x4,
            MemSS = 0x6,
            NGU = 0x7
        }

        /// <summary>
        /// Targets for IsAdvCPUOCSetting and SetPowerLimit. PL1OC is 34048 (0x8500) and PL2OC is
        /// PL1OC + 320 = 34368 (0x8640); all four constants fit in 16 bits.
        /// </summary>
        const uint PL1OC = 34048u;
        const uint PL2OC = 34048u + 320;
        const uint VRCurrentLimitOC = 1023u;
        const uint VRVoltageLimitOC = 65528u;
        /// <summary>
        /// The last values read by IsAdvCPUOCSetting.
        /// </summary>
        uint PL1;
        uint PL2;
        uint VRCurrentLimit;
        uint VRVoltageLimit;

        /// <summary>
        /// Cached value of firmware setting 8708. A value of 2 lets CoreRatioApply skip unchanged
        /// ratios; any other value makes it rewrite every ratio.
        /// </summary>
        private uint CPUCoreRatioMode;
        /// <summary>
        /// Power sampling state: the last tick time in DateTime ticks, the last counter reading,
        /// and the number of samples in PowerAvgVal. count is the shared row counter of the layout
        /// helpers.
        /// </summary>
        long last_elapsed;
        uint last_consumed;
        decimal avgcount;
        int count;
        /// <summary>
        /// Programs core ratios in three stages. It packs the P-core ratio runs into MSRs 0x1AD and
        /// 0x1AE, and per-cluster E-core data into 0x651 and 0x650. It then visits each logical
        /// processor in turn, pinned by affinity, and pushes ratios through SetXTU and
        /// SetOCMailbox, either only to the cores that differ or to all of them when
        /// CPUCoreRatioMode is not 2. Finally it stores mode 0 for default ratios and 2 otherwise.
        /// </summary>
        internal override void CoreRatioApply(bool IsCoreRatioDefault)
        {
            int biglittleidx = 0;
            int ecoreclususteridx = 0;
            byte[] CPUID = new byte[16];

            UInt64 previdxtmp, curridxtmp, cbrtmp;
            ulong AffinityMask = 1; bool NeedUpdate = false;
            int swtmp = 1;
            var core = CPUPage.cpupage.CoreRatioChanged[0];
            ulong bigMSR, LittleMSR;
            // bigMSR holds one byte per run of equal adjacent ratios, with the first run in the
            // low byte and at most 8 runs. Ratios {57,57,55,55,55,55,53,53} give the bytes 57, 55
            // and 53, i.e. 0x353739.
            bigMSR = core;
            for (int i = 1; i < cpu.PCores; i++)
            {
                if (CPUPage.cpupage.CoreRatioChanged[i] != core)
                {
                    core = CPUPage.cpupage.CoreRatioChanged[i];
                    // Each new run's ratio is shifted into the next byte: the second run goes to
                    // bits 8–15, the third to bits 16–23, and so on.
                    bigMSR += core << swtmp * 8;
                    swtmp++;
                    if (swtmp == 8) break;
                }
            }
            // For each run, LittleMSR holds the number of cores up to the end of that run. For the
            // same ratios it gets 2, 6 and finally 8 (PCores), i.e. 0x080602, so byte k of both
            // registers describes the same run.
            previdxtmp = 1; swtmp = 0; LittleMSR = 0;
            core = CPUPage.cpupage.CoreRatioChanged[0];
            for (int i = 1; i < cpu.PCores; i++)
            {
                if (CPUPage.cpupage.CoreRatioChanged[i] != core)
                {
                    core = CPUPage.cpupage.CoreRatioChanged[i];
                    // At a ratio change, the number of cores before the change closes the previous
                    // run in byte swtmp.
                    LittleMSR += previdxtmp << swtmp * 8;
                    previdxtmp++;
                    swtmp++;
                    if (swtmp == 8) break;
                    continue;
                }
                previdxtmp++;
            }
            // The closing count for the last run is added only when fewer than 8 runs were
            // written.
            if (swtmp < 8) LittleMSR += previdxtmp << swtmp * 8;
            // Each 64-bit value is split into its low and high dwords for WRMSR.
            WinIO.WRMSR(0x1ADu, (uint)(bigMSR & 0xFFFFFFFF), (uint)(bigMSR >> 32));
            WinIO.WRMSR(0x1AEu, (uint)(LittleMSR & 0xFFFFFFFF), (uint)(LittleMSR >> 32));

            uint ererclustertmp = 0;
            // 0x651 gets 4, 8, 12 and so on from the low byte up, one byte per cluster, so two
            // clusters give 0x0804. 0x650 gets each cluster's requested ratio with cluster 0 in
            // the low byte; for example, {42, 40} gives 0x282A.
            if (cpu.ECoresClusters > 0)
            {
                ererclustertmp = 0;
                for (int i = (int)cpu.ECoresClusters; i > 0; i--)
                {
                    ererclustertmp <<= 8;
                    ererclustertmp |= (uint)(i * 4);
                }
                WinIO.WRMSR(0x651u, ererclustertmp, 0);
                ererclustertmp = 0;
                for (int i = (int)cpu.ECoresClusters - 1; i >= 0; i--)
                {
                    ererclustertmp <<= 8;
                    ererclustertmp |= CPUPage.cpupage.ECoreClusterRatioChanged[i];
                }
                WinIO.WRMSR(0x650u, ererclustertmp, 0);
            }

            // cbrtmp holds the thread's mask from before pinning and is restored after each
            // processor. AffinityMask shifts one bit per pass to reach the next logical processor.
            cbrtmp = ThreadAffinity.Set(AffinityMask);
            for (int cbr = 0; cbr < cpu.Threads; cbr++)
            {
                ThreadAffinity.Set(AffinityMask);
                // CPUID leaf 0x1A is read on the pinned processor, and byte 3 of EAX selects the
                // path. A value of 32 is handled as an E-core and 64 as a P-core; any other value
                // does nothing.
                CPUID_EAX cpuideax = new CPUID_EAX(0x1A);
                cpuideax.ECX(0, CPUID);
                if (CPUID[3] == 32)
                {
                    // Secondary hyperthreads are skipped, so each physical core is counted once.
                    if (!cpu.IsSecondaryThread())
                    {
                        // E-cores are grouped four per cluster in visit order. The first core of
                        // each group decides NeedUpdate for cluster index/4 and stages the ratio.
                        // With 8 E-cores, cores 0 and 4 make the decisions for clusters 0 and 1.
                        if ((ecoreclususteridx % 4) == 0)
                        {
                            // The write is skipped only in mode 2 when the cached ratio is
                            // unchanged; any other mode rewrites the cluster.
                            if (CPUCoreRatioMode != 2 || cpu.ECoreClusterRatio[ecoreclususteridx / 4] != CPUPage.cpupage.ECoreClusterRatioChanged[ecoreclususteridx / 4])
                            {
                                NeedUpdate = true;
                                // The cluster id from ECoreCluster_Id is staged with SetXTU, and
                                // the cached ratio is updated so the next apply can skip it.
                                WMIXTUOC.SetXTU((uint)WMIXTUOC.ECoreCluster_Id[ecoreclususteridx / 4], CPUPage.cpupage.ECoreClusterRatioChanged[ecoreclususteridx / 4]);
                                cpu.ECoreClusterRatio[ecoreclususteridx / 4] = CPUPage.cpupage.ECoreClusterRatioChanged[ecoreclususteridx / 4];
                            }
                            else
                                NeedUpdate = false;
                        }
                        if (NeedUpdate)
                            curridxtmp = cpu.SetOCMailbox(29u, 0u, 0, CPUPage.cpupage.ECoreClusterRatioChanged[ecoreclususteridx / 4]);
                        ecoreclususteridx++;
                    }
                }
                else if (CPUID[3] == 64)
                {
                    if (!cpu.IsSecondaryThread())
                    {
                        // The logical processor number is mapped to the core's slot through
                        // rtOrder. That slot indexes the ratio arrays and Active_Core_Id.
                        int rtidx = PickupOrder(cbr);
                        if (CPUCoreRatioMode != 2 || cpu.CoreRatio[rtidx] != CPUPage.cpupage.CoreRatioChanged[rtidx])
                        {
                            // The P-core ratio is staged with SetXTU under Active_Core_Id for the
                            // slot and sent to the mailbox on the pinned processor. The cache is
                            // updated so later applies can skip it.
                            WMIXTUOC.SetXTU((uint)WMIXTUOC.Active_Core_Id[rtidx], CPUPage.cpupage.CoreRatioChanged[rtidx]);
                            cpu.SetOCMailbox(29u, 0u, 0, CPUPage.cpupage.CoreRatioChanged[rtidx]);
                            cpu.CoreRatio[rtidx] = CPUPage.cpupage.CoreRatioChanged[rtidx];
                        }
                        biglittleidx++;
                    }
                }

                // Affinity goes back to the original mask before the next processor is chosen.
                ThreadAffinity.Set(cbrtmp);
                AffinityMask <<= 1;
            }

            // Mode 0 is stored after restoring defaults and 2 otherwise, which lets the next apply
            // skip cores whose ratio is unchanged.
            if (IsCoreRatioDefault)
            {
                CPUCoreRatioSetting(0);
            }
            else
            {
                CPUCoreRatioSetting(2);
            }
        }

        /// <summary>
        /// Writes setting 8708 only when the value differs from the cached mode, then updates the
        /// cache. This relies on the constructor having read the initial value.
        /// </summary>
        internal override void CPUCoreRatioSetting(uint setval)
        {
            if (CPUCoreRatioMode != setval)
            {
                WMIXTUOC.SWSMIWrite(8708u, setval);
                CPUCoreRatioMode = setval;
            }
        }

        /// <summary>
        /// Hides the three M.2 temperature items and picks one of two layouts. With exactly 7 fans
        /// the temperature list is packed tighter (17 px steps at 15 pt), fan names come from the
        /// sensor, and tabs 1, 2, 3 and 6 are hidden. Any other fan count keeps the roomier list
        /// with 25 px steps at 19 pt.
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

            if (Features.FanNum == 7)
            {
                MainWindow.MainWin.PWM0.FontSize = MainWindow.MainWin.PWM1.FontSize = MainWindow.MainWin.PWM2.FontSize = MainWindow.MainWin.PWM3.FontSize = MainWindow.MainWin.PWM4.FontSize = MainWindow.MainWin.PWM5.FontSize = MainWindow.MainWin.PWM6.FontSize = 13;
                MainWindow.MainWin.PWM0.Text = sio.FANName[0];
                MainWindow.MainWin.PWM1.Text = sio.FANName[1];
                MainWindow.MainWin.PWM2.Text = sio.FANName[2];
                MainWindow.MainWin.PWM3.Text = sio.FANName[3];
                MainWindow.MainWin.PWM4.Text = sio.FANName[4];
                MainWindow.MainWin.PWM5.Text = sio.FANName[5];
                MainWindow.MainWin.PWM6.Text = sio.FANName[6];
                ThermalPage.thermalpage.TemperatureSourceCanvas.Margin = new Thickness(0, 75, 0, 0);
                ThermalPage.thermalpage.CPUStr.Margin = new Thickness(0, 0, 0, 0);
                ThermalPage.thermalpage.PCHStr.Margin = new Thickness(0, 17, 0, 0);
                ThermalPage.thermalpage.SystemStr.Margin = new Thickness(0, 34, 0, 0);
                ThermalPage.thermalpage.PeripheralStr.Margin = new Thickness(0, 51, 0, 0);
                ThermalPage.thermalpage.TempCPUStr.Margin = new Thickness(41, 0, 0, 0);
                ThermalPage.thermalpage.TempPCHStr.Margin = new Thickness(41, 17, 0, 0);
                ThermalPage.thermalpage.TempSystemStr.Margin = new Thickness(64, 34, 0, 0);
                ThermalPage.thermalpage.TempPeripheralStr.Margin = new Thickness(88, 51, 0, 0);
                ThermalPage.thermalpage.CPUStr.FontSize =
                ThermalPage.thermalpage.PCHStr.FontSize =
                ThermalPage.thermalpage.SystemStr.FontSize =
                ThermalPage.thermalpage.PeripheralStr.FontSize =
                ThermalPage.thermalpage.TempCPUStr.FontSize =
                ThermalPage.thermalpage.TempPCHStr.FontSize =
                ThermalPage.thermalpage.TempSystemStr.FontSize =
                ThermalPage.thermalpage.TempPeripheralStr.FontSize = 15;
                // The placement loop below skips the hidden tabs.
                ThermalPage.thermalpage.TabCtrl[1].Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.TabCtrl[2].Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.TabCtrl[3].Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.TabCtrl[6].Visibility = Visibility.Hidden;
                // All seven fan zones share one top. Each PWM label sits 15 px below it, and the
                // RPM and fan text 28 px below.
                int linetop = 5;
                MainWindow.MainWin.ZONE0.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE0, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM0, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr0, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr0, linetop + 28);
                MainWindow.MainWin.ZONE1.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE1, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM1, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr1, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr1, linetop + 28);
                MainWindow.MainWin.ZONE2.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE2, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM2, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr2, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr2, linetop + 28);
                MainWindow.MainWin.ZONE3.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE3, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM3, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr3, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr3, linetop + 28);
                MainWindow.MainWin.ZONE4.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE4, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM4, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr4, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr4, linetop + 28);
                MainWindow.MainWin.ZONE5.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE5, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM5, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr5, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr5, linetop + 28);
                MainWindow.MainWin.ZONE6.Visibility = Visibility.Visible;
                Canvas.SetTop(MainWindow.MainWin.ZONE6, linetop);
                Canvas.SetTop(MainWindow.MainWin.PWM6, linetop + 15);
                Canvas.SetTop(MainWindow.MainWin.FANRPMStr6, linetop + 28);
                Canvas.SetTop(MainWindow.MainWin.FANStr6, linetop + 28);
                // k counts only visible tabs, so hidden ones leave no gap. With tabs 0, 4 and 5
                // visible, they go to 0, 78 and 156.
                int k = 0;
                for (int i = 0; i < Features.FanNum; i++)
                {
                    if (ThermalPage.thermalpage.TabCtrl[i].Visibility == Visibility.Visible)
                    {
                        ThermalPage.thermalpage.TabCtrl[i].Margin = new Thickness(k * 78, 296, 0, 0);
                        k++;
                    }
                }
            }
            else
            {
                ThermalPage.thermalpage.TemperatureSourceCanvas.Margin = new Thickness(0, 133, 0, 0);
                ThermalPage.thermalpage.CPUStr.Margin = new Thickness(0, 0, 0, 0);
                ThermalPage.thermalpage.PCHStr.Margin = new Thickness(0, 25, 0, 0);
                ThermalPage.thermalpage.SystemStr.Margin = new Thickness(0, 50, 0, 0);
                ThermalPage.thermalpage.PeripheralStr.Margin = new Thickness(0, 75, 0, 0);
                ThermalPage.thermalpage.TempCPUStr.Margin = new Thickness(41, 0, 0, 0);
                ThermalPage.thermalpage.TempPCHStr.Margin = new Thickness(41, 25, 0, 0);
                ThermalPage.thermalpage.TempSystemStr.Margin = new Thickness(64, 50, 0, 0);
                ThermalPage.thermalpage.TempPeripheralStr.Margin = new Thickness(88, 75, 0, 0);
                ThermalPage.thermalpage.CPUStr.FontSize =
                ThermalPage.thermalpage.PCHStr.FontSize =
                ThermalPage.thermalpage.SystemStr.FontSize =
                ThermalPage.thermalpage.PeripheralStr.FontSize =
                ThermalPage.thermalpage.TempCPUStr.FontSize =
                ThermalPage.thermalpage.TempPCHStr.FontSize =
                ThermalPage.thermalpage.TempSystemStr.FontSize =
                ThermalPage.thermalpage.TempPeripheralStr.FontSize = 19;
            }
        }

        #region Luminous
        /// <summary>
        /// Creates the lighting controller and initializes it before CustomizeOnlyStrip2. The other
        /// Luminous overrides forward to RGBLuminous, so they need this method to have run first.
        /// </summary>
        internal override void LoadRGB()
        {
            RGBLuminous = new IT8297();
            RGBLuminous.Initial();
            RGBLuminous.CustomizeOnlyStrip2();
        }
        /// <summary>
        /// Each of these forwards to the controller created in LoadRGB.
        /// </summary>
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
        #endregion
        /// <summary>
        /// Shows a note only when overclocking is supported and under-voltage protection is
        /// reported on. The enabled word comes from the Common_Enable resource, so it follows the
        /// current language resources. Otherwise the help viewer's content is left as it was.
        /// </summary>
        internal override void ShowVoltagePageHelpNote()
        {
            if (Features.OCSupport && cpu.IsUnderVoltProtection)
            {
                // A new text block is built on each call and set as the help viewer's content,
                // replacing whatever it showed.
                VoltagePage.voltagepage.HelpNoteStr = new TextBlock();
                VoltagePage.voltagepage.HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
                VoltagePage.voltagepage.HelpNoteStr.TextWrapping = TextWrapping.Wrap;
                VoltagePage.voltagepage.HelpNoteStr.FontSize = 13;
                VoltagePage.voltagepage.HelpNoteStr.FontFamily = new FontFamily("Calibri");
                VoltagePage.voltagepage.HelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
                VoltagePage.voltagepage.HelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
                VoltagePage.voltagepage.HelpNoteStr.Inlines.Add($"UnderVoltage Protection = {VoltagePage.voltagepage.FindResource("Common_Enable")}");
                MainWindow.MainWin.HelpScrollViewer.Content = VoltagePage.voltagepage.HelpNoteStr;
            }
        }
    }
}
