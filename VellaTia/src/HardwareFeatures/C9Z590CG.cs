/*
 * Implements the HardwareFeatures overrides for one board: it builds the memory, voltage and
 * thermal page controls at run time and moves user choices between those controls, the shared
 * chipset, pch and sensor objects, and the WMIXTUOC, WinIO and BIOS mailbox calls. Layout runs
 * through a shared cursor (locX, locY, dY, count, forecolor, align). The Add*To*Canvas helpers
 * read and advance that cursor, so each load method resets it before starting a column. Most combo
 * boxes are filled from two-row lists, where row 0 holds raw values and row 1 holds display text.
 * The selection handlers confirm risky picks in a dialog, and the *_ConnectTo methods with
 * RefreshVoltageCanvas show, hide and restack the dependent rows. VoltageApply writes the changed
 * boxes, after a write-free pass over the core and uncore methods that decides whether a reboot
 * must be confirmed first.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using VellaTia.MiscLIB;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Derives from HardwareFeatures and overrides its internal page-loading and setting hooks.
    /// Every member reaches the UI through static page instances such as MemoryPage.memorypage,
    /// VoltagePage.voltagepage and ThermalPage.thermalpage, so those pages must exist before the
    /// load methods run.
    /// </summary>
    public class C9Z590CG : HardwareFeatures
    {
        private Object mlock = new Object();
        /// <summary>
        /// References to the shared CPU, PCH, chipset and sensor objects, copied from
        /// MainWindow.MainWin in the constructor. Every later read of current settings, DIMM data
        /// and fan state goes through these references.
        /// </summary>
        private CPU.CPU cpu;
        private PCH.PCH pch;
        private Chipset.Chipset chipset;
        private Sensor.Sensor sio;
        /// <summary>
        /// Display labels for the load-line box, kept parallel to LLCBox.Items so that LLCSetting
        /// and the language switch can look up a label by box index.
        /// </summary>
        private object[] LLCselectitems;
        /// <summary>
        /// Indexes of the load-line entry and SVID entry last loaded or applied.
        /// MultiLanguageVoltageSetting uses them to rebuild the shown text after it swaps in
        /// translated items.
        /// </summary>
        private int realLLC, realSVID;
        /// <summary>
        /// One converter instance is shared by all four voltage readback bindings created in
        /// LoadVoltagePageOnce.
        /// </summary>
        private CoreVoltageTemplate corevoltageconverter;
        /// <summary>
        /// Compared with each disk's BusDevFun in LoadThermalPage to decide whether a drive belongs
        /// to M.2 slot 1, 2 or 3.
        /// </summary>
        private const uint M2_SSD1_Location = 6916;
        private const uint M2_SSD2_Location = 7424;
        private const uint M2_SSD3_Location = 1536;
        /// <summary>
        /// Row cursor shared by all Add*To*Canvas helpers. A control goes to (locX, locY + count *
        /// dY), and count advances afterwards, so callers reset count, locX and locY at the start
        /// of each column. For example, with locY 35, dY 25 and count 3, the fourth row lands at
        /// top 110.
        /// </summary>
        private int count;
        /// <summary>
        /// Alignment applied to the next TextBlock created; load methods switch it per column.
        /// </summary>
        private TextAlignment align;
        private int locX = 17;
        private int locY = 37;
        private int dY = 25;
        /// <summary>
        /// Text color for the next TextBlocks. Labels use white and value columns use dark gray.
        /// </summary>
        private Color forecolor = Colors.White;
        /// <summary>
        /// Top of the first voltage row. RefreshVoltageCanvas restacks rows from this same value,
        /// so the initial layout and a restacked layout line up.
        /// </summary>
        private int PageLocY = 20;
        /// <summary>
        /// Separator passed to TrimEnd when disk model, serial and drive-letter strings are cleaned
        /// for the hover tags.
        /// </summary>
        char[] spacechar = { ' ' };

        /// <summary>
        /// Fan mode values per SYS_FAN header, where -1 means not read yet. These fields are
        /// static, so a single read is shared by every instance for the rest of the process.
        /// </summary>
        private static int PWMDC_SYS_FAN1 = -1, PWMDC_SYS_FAN2 = -1, PWMDC_SYS_FAN3 = -1;
        /// <summary>
        /// Needs MainWindow.MainWin to already hold cpu, pch, chipset and sensor. Only the
        /// references are stored here, and later methods use them without null checks.
        /// </summary>
        public C9Z590CG()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sio = MainWindow.MainWin.sensor;

            // Warning thresholds in volts handed to the base class; VCPUIO is given 0.0.
            VCPU_WarningPoint = 1.8;
            VCPUSA_WarningPoint = 1.5;
            VDIMM_WarningPoint = 1.5;
            VCPUIO_WarningPoint = 0.0;
            VPP_WarningPoint = 2.6;
            CPUPLL_WarningPoint = 2.15;
            VCCDMI_WarningPoint = 2.0;
            VCCST_WarningPoint = 1.5;
            VCCST2_WarningPoint = 1.5;
            VCCPLL_WarningPoint = 1.5;
            corevoltageconverter = new CoreVoltageTemplate();
        }

        /// <summary>
        /// Creates a label and writes it back through ref into the MemoryPage field. The control is
        /// always created and positioned, but it is added to MemoryCanvas and given a row slot only
        /// when IsVisible is true. A hidden row therefore leaves no gap, and the next control takes
        /// its place. A width of NaN keeps the automatic width.
        /// </summary>
        private void AddTextBlockToMemoryCanvas(ref TextBlock txtblock, string txt, double width = Double.NaN, string fntstr = "Calibri", bool IsVisible = true)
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
            // Position comes from the shared cursor; count is read here before it is incremented
            // below.
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock);
                count++;
            }
        }

        /// <summary>
        /// Same placement and visibility rule as the TextBlock helper. The VirtualizingStackPanel
        /// items panel lets long timing lists avoid building every item container at once.
        /// </summary>
        private void AddMyComboBoxToMemoryCanvas(ref MyComboBox box, string name, int width, bool IsVisible = true)
        {
            box = new MyComboBox();
            box.Name = name;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 13;
            box.Foreground = new SolidColorBrush(forecolor);
            box.Background = new SolidColorBrush(Colors.Black);
            box.Width = width;
            box.Height = 24;
            box.MaxDropDownHeight = 95;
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
        /// Places one cell of the DIMM table at explicit coordinates instead of using the row
        /// cursor. count is not touched, and the cell is always added to DIMMCanvas.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily("Calibri");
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
        /// Builds three aligned columns on MemoryCanvas (labels, current values, combo boxes), then
        /// the DIMM table on DIMMCanvas, then fills the boxes from chipset lists. The handler is
        /// hooked before the lists are filled, so the initial selections raise
        /// RealtimeMemoryTimingBox_SelectionChanged. That handler returns early unless
        /// FeatureSetting is set and the current page is marked running.
        /// </summary>
        internal override void LoadMemoryPage()
        {
            // The label column starts from the current locX and count. With the field start values
            // (17 and 0), the first label sits at 17, 35.
            locY = 35;
            align = TextAlignment.Left;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.RealtimeMemoryTimingStr, "Realtime Memory Timing");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCLStr, "tCL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRCDStr, "tRCD/tRP");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRASStr, "tRAS");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCWLStr, "tCWL");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tFAWStr, "tFAW");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tREFIStr, "tREFI");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRFCStr, "tRFC");

            // Value column: 188 to the right of the labels, restarted at row 0, and right-aligned
            // in a 50-wide box so the values share one right edge.
            count = 0;
            locX = locX + 188;
            locY = 35;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;

            // Placeholder texts. realRealtimeMemoryTimingStr is rewritten by
            // MultiLanguageMemorySetting.
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realRealtimeMemoryTimingStr, "Disable", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCLStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRCDStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRASStr, "5", 50);
            // Shown only when the tCWL label is on the canvas, so value and box rows stay lined up
            // with label rows; a hidden one takes no slot.
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCWLStr, "5", 50, "Calibri", MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr));
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtFAWStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtREFIStr, "5", 50);
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRFCStr, "5", 50);

            // Combo column, 71 further right, with white text again.
            count = 0;
            locX = locX + 71;
            locY = 35;
            forecolor = Colors.White;

            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.RealtimeMemoryTimingBox, "RealtimeMemoryTimingBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCLBox, "tCLBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRCDBox, "tRCDBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRASBox, "tRASBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCWLBox, "tCWLBox", 70, MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr));
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tFAWBox, "tFAWBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tREFIBox, "tREFIBox", 70);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRFCBox, "tRFCBox", 70);

            // Only the timing-enable box gets a handler here. The seven timing boxes are enabled
            // or disabled through RealtimeMemoryTimingBox_ConnectTo.
            MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;

            // DIMM rows start at 40 and sit 20 apart, so A1, A2, B1 and B2 land at 40, 60, 80 and
            // 100. dY is a shared field and stays 20 after this method.
            locY = 40;
            dY = 20;

            // The index selects the slot in the pch.SMB arrays: 0 is A1, 1 is A2, 2 is B1 and 3 is
            // B2. Each cell's left edge is copied from the matching header TextBlock so the data
            // sits under its column title.
            int i = 0;
            string preSize, preManu, PN, Freq, XMP1, XMP2;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Str, "DIMMA1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMA1", Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Size, "DIMMA1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Manu, "DIMMA1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 83, 13, preManu, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1PartNo, "DIMMA1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 160, 13, PN, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Freq, "DIMMA1Freq", (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr), locY, 36, 15, Freq, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1XMP1, "DIMMA1XMP1", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str), locY, 36, 15, XMP1, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1XMP2, "DIMMA1XMP2", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str), locY, 36, 15, XMP2, Colors.DarkGray, Colors.Transparent);

            locY = locY + dY;
            i = 1;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            // The second and fourth rows get a translucent gray background (alpha 88 of 255) to
            // stripe the table.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Str, "DIMMA2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMA2", Colors.White, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Size, "DIMMA2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Manu, "DIMMA2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 83, 13, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2PartNo, "DIMMA2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 160, 13, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Freq, "DIMMA2Freq", (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr), locY, 36, 15, Freq, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2XMP1, "DIMMA2XMP1", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str), locY, 36, 15, XMP1, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2XMP2, "DIMMA2XMP2", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str), locY, 36, 15, XMP2, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));

            locY = locY + dY;
            i = 2;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Str, "DIMMB1Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB1", Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Size, "DIMMB1Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Manu, "DIMMB1Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 83, 13, preManu, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1PartNo, "DIMMB1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 160, 13, PN, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Freq, "DIMMB1Freq", (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr), locY, 36, 15, Freq, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1XMP1, "DIMMB1XMP1", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str), locY, 36, 15, XMP1, Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1XMP2, "DIMMB1XMP2", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str), locY, 36, 15, XMP2, Colors.DarkGray, Colors.Transparent);

            locY = locY + dY;
            i = 3;
            preGetDIMMinfo(i, out preSize, out preManu, out PN, out Freq, out XMP1, out XMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Str, "DIMMB2Str", (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr), locY, 66, 16, "DIMMB2", Colors.White, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Size, "DIMMB2Size", (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr), locY, 52, 16, preSize, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Manu, "DIMMB2Manu", (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr), locY, 83, 13, preManu, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2PartNo, "DIMMB2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr), locY, 160, 13, PN, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Freq, "DIMMB2Freq", (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr), locY, 36, 15, Freq, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2XMP1, "DIMMB2XMP1", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str), locY, 36, 15, XMP1, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2XMP2, "DIMMB2XMP2", (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str), locY, 36, 15, XMP2, Colors.DarkGray, Color.FromArgb(88, 99, 99, 99));

            // DIMMCanvas moves down by one more memory row (25, the memory dY) when the tCWL row
            // is present. In that case the top is 235 and MemoryCanvas height is 390; otherwise
            // they are 210 and 370. Thickness is a struct, so the copy is edited and then assigned
            // back.
            Thickness tmp = MemoryPage.memorypage.DIMMCanvas.Margin;
            if (MemoryPage.memorypage.MemoryCanvas.Children.Contains(MemoryPage.memorypage.tCWLStr))
            {
                tmp.Top = 235;
                MemoryPage.memorypage.MemoryCanvas.Height = 390;
            }
            else
            {
                tmp.Top = 210;
                MemoryPage.memorypage.MemoryCanvas.Height = 370;
            }
            MemoryPage.memorypage.DIMMCanvas.Margin = tmp;

            // Each box is filled from its two-row chipset list. The current value picks the
            // selection, and the default value picks DefaultSelectedIndex.
            ItemsListInit(ref chipset.RealtimeMemoryTiminglist, chipset.RealtimeMemoryTiming, chipset.defRealtimeMemoryTiming, ref MemoryPage.memorypage.RealtimeMemoryTimingBox);
            ItemsListInit(ref chipset.tCLlist, chipset.tCL, chipset.deftCL, ref MemoryPage.memorypage.tCLBox);
            ItemsListInit(ref chipset.tRCDlist, chipset.tRCD, chipset.deftRCD, ref MemoryPage.memorypage.tRCDBox);
            ItemsListInit(ref chipset.tRASlist, chipset.tRAS, chipset.deftRAS, ref MemoryPage.memorypage.tRASBox);
            ItemsListInit(ref chipset.tCWLlist, chipset.tCWL, chipset.deftCWL, ref MemoryPage.memorypage.tCWLBox);
            ItemsListInit(ref chipset.tFAWlist, chipset.tFAW, chipset.deftFAW, ref MemoryPage.memorypage.tFAWBox);
            ItemsListInit(ref chipset.tREFIlist, chipset.tREFI, chipset.deftREFI, ref MemoryPage.memorypage.tREFIBox);
            ItemsListInit(ref chipset.tRFClist, chipset.tRFC, chipset.deftRFC, ref MemoryPage.memorypage.tRFCBox);
        }


        /// <summary>
        /// Re-entrancy guard. Restoring SelectedIndex inside the handler raises SelectionChanged
        /// again, and this flag makes that nested call return at once.
        /// </summary>
        bool NowInMemory = false;
        /// <summary>
        /// Only a change from index 0 to index 1 asks for confirmation. Every change that gets past
        /// the guards refreshes the enabled state of the seven timing rows.
        /// </summary>
        private void RealtimeMemoryTimingBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Features.FeatureSetting == null)
            {
                return;
            }
            if (!MainMenu.Running[MainMenu.SelectedPage])
            {
                return;
            }

            if (NowInMemory == true)
            {
                return;
            }
            NowInMemory = true;
            MyComboBox temp = sender as MyComboBox;

            // The 0-to-1 test reads oldSelectedIndex, which this handler never updates, so the
            // same test further down still sees the change after the dialog.
            if (temp.SelectedIndex == 1 && temp.oldSelectedIndex == 0)
            {
                temp.needResetting = true;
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
                    // Places the dialog just right of the box: window position, plus the box's
                    // offset inside the window, plus its width scaled by LayoutScale. For example,
                    // Left 100, p.X 300, Width 70 and scale 1.5 give x = 100 + 300 + 105 = 505.
                    // TransformToAncestor throws when the box is not under MainWin, so the catch
                    // centers the dialog instead.
                    Point p = temp.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    MemoryPage.memorypage.warningDialog.Display((int)(MainWindow.MainWin.Left + p.X + temp.Width * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + p.Y));
                }
                catch
                {
                    MemoryPage.memorypage.warningDialog.DisplayCenter();
                }
                // Any answer other than Yes undoes the pick: the flags are cleared and the old
                // index is restored. The guard is released only after that reset, so the nested
                // SelectionChanged it raises is ignored.
                if (MemoryPage.memorypage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    temp.needResetting = false;
                    temp.ShowWarning = false;
                    temp.SelectedIndex = temp.oldSelectedIndex;
                    NowInMemory = false;
                    return;
                }
            }
            // Gray or enable the timing rows for the index now selected.
            RealtimeMemoryTimingBox_ConnectTo();
            NowInMemory = false;
            // On an accepted 0-to-1 change, SetXTU(194, 1) is sent and Apply is disabled.
            // NoAskReboot(true) then runs on a thread-pool task, so this UI handler returns
            // without waiting for it.
            if (temp.SelectedIndex == 1 && temp.oldSelectedIndex == 0)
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
        /// Index 0 grays the seven timing labels and disables their boxes, and index 1 makes them
        /// white and enabled; any other index leaves them as they are. The null check covers calls
        /// made before LoadMemoryPage has built the box, such as the one from LoadVoltagePageOnce.
        /// The empty catch absorbs a null label or box.
        /// </summary>
        private void RealtimeMemoryTimingBox_ConnectTo()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox != null)
            {
                if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 0)
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground = MemoryPage.memorypage.tRCDStr.Foreground = MemoryPage.memorypage.tRASStr.Foreground = MemoryPage.memorypage.tCWLStr.Foreground
                                                    = MemoryPage.memorypage.tFAWStr.Foreground = MemoryPage.memorypage.tREFIStr.Foreground = MemoryPage.memorypage.tRFCStr.Foreground = new SolidColorBrush(Colors.Gray);
                        MemoryPage.memorypage.tCLBox.IsEnabled = MemoryPage.memorypage.tRCDBox.IsEnabled = MemoryPage.memorypage.tRASBox.IsEnabled = MemoryPage.memorypage.tCWLBox.IsEnabled
                                                    = MemoryPage.memorypage.tFAWBox.IsEnabled = MemoryPage.memorypage.tREFIBox.IsEnabled = MemoryPage.memorypage.tRFCBox.IsEnabled = false;
                    }
                    catch
                    {
                    }
                }
                else if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
                {
                    try
                    {
                        MemoryPage.memorypage.tCLStr.Foreground = MemoryPage.memorypage.tRCDStr.Foreground = MemoryPage.memorypage.tRASStr.Foreground = MemoryPage.memorypage.tCWLStr.Foreground
                                                    = MemoryPage.memorypage.tFAWStr.Foreground = MemoryPage.memorypage.tREFIStr.Foreground = MemoryPage.memorypage.tRFCStr.Foreground = new SolidColorBrush(Colors.White);
                        MemoryPage.memorypage.tCLBox.IsEnabled = MemoryPage.memorypage.tRCDBox.IsEnabled = MemoryPage.memorypage.tRASBox.IsEnabled = MemoryPage.memorypage.tCWLBox.IsEnabled
                                                    = MemoryPage.memorypage.tFAWBox.IsEnabled = MemoryPage.memorypage.tREFIBox.IsEnabled = MemoryPage.memorypage.tRFCBox.IsEnabled = true;
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Snaps a raw frequency to a display value by its tens digit, taken as the third character
        /// of the number rounded to at least four digits. A tens digit of 0 rounds to the nearest
        /// hundred, 3 and 6 keep hundreds and tens and force the units to 3 or 6, and 9 rounds up
        /// to the next ten. Any other digit returns the input unchanged.
        /// </summary>
        private double patchFrequency(double tmp)
        {
            string str = string.Format("{0:0000}", tmp);
            // Examples: 3199.8 formats as "3200", the tens digit is 0, and the result is 3200.
            // 2666.4 gives "2666" and (int)266.64 * 10 + 6 = 2666. 2399.2 gives "2399" and 2390 +
            // 10 = 2400. 2133.2 gives 2133. For five-digit values, the third character is the
            // hundreds digit instead.
            if (str.Substring(2, 1) == "0")
            {
                tmp = (int)(Math.Round(tmp, MidpointRounding.AwayFromZero) / 100) * 100;
            }
            else if (str.Substring(2, 1) == "3")
            {
                tmp = (int)(tmp / 10) * 10 + 3;
            }
            else if (str.Substring(2, 1) == "6")
            {
                tmp = (int)(tmp / 10) * 10 + 6;
            }
            else if (str.Substring(2, 1) == "9")
            {
                tmp = (int)(tmp / 10) * 10 + 10;
            }
            return tmp;
        }

        /// <summary>
        /// Builds the six table strings for slot i from the pch.SMB arrays. An unpopulated slot
        /// gets "N/A" in every field. For a populated slot, each field has its own try, so a
        /// failure blanks only that field to an empty string.
        /// </summary>
        private void preGetDIMMinfo(int i, out string preSize, out string preManu, out string PN, out string Freq, out string XMP1, out string XMP2)
        {
            if (pch.SMB.DIMM_POP[i] == false)
            {
                preSize = "N/A";
                preManu = "N/A";
                PN = "N/A";
                Freq = "N/A";
                XMP1 = "N/A";
                XMP2 = "N/A";
                return;
            }
            preSize = pch.SMB.Size[i];
            preManu = pch.SMB.ManufacturerString[i];
            try
            {
                // The part number is stored as raw bytes and decoded as UTF-8.
                PN = System.Text.Encoding.UTF8.GetString(pch.SMB.PartNo[i]);
            }
            catch
            {
                PN = "";
            }
            try
            {
                // The default frequency passes through patchFrequency and prints with at least
                // four digits, for example 800 as "0800".
                Freq = string.Format("{0:0000}", patchFrequency(pch.SMB.defaultMemoryFrequency[i]));
            }
            catch
            {
                Freq = "";
            }
            try
            {
                // An XMP frequency of zero or less is shown as "N/A" rather than formatted.
                if (pch.SMB.XMP1[i] > 0.0)
                {
                    XMP1 = string.Format("{0:0000}", patchFrequency(pch.SMB.XMP1[i]));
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
                if (pch.SMB.XMP2[i] > 0.0)
                {
                    XMP2 = string.Format("{0:0000}", patchFrequency(pch.SMB.XMP2[i]));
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
        /// Tag holds the column number 0 to 4, which RefreshVoltageCanvas uses to restack rows.
        /// Consolas cells get size 15 and a fixed width of 66 so right-aligned readings share one
        /// right edge; other fonts get size 17 and automatic width. Unlike the memory helper, every
        /// block is added and takes a slot.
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
        /// Voltage boxes are 84 wide and all share Voltage_SelectionChanged, which tells them apart
        /// by Name. The names given in LoadVoltagePageOnce must therefore match the strings tested
        /// in that handler.
        /// </summary>
        private void AddMyComboBoxToVoltageCanvas(int fieldnum, ref MyComboBox box, string name)
        {
            box = new MyComboBox();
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
            box.SelectionChanged += Voltage_SelectionChanged;
            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(box);
            count++;
        }

        /// <summary>
        /// Re-entrancy guard for Voltage_SelectionChanged, working the same way as NowInMemory.
        /// </summary>
        bool NowIn = false;
        /// <summary>
        /// Same guards as the memory handler. The selected item's text is parsed as a number, and
        /// text that is not numeric, such as an Auto label, becomes 0. A warning dialog appears
        /// when the value reaches the box's WarningPoint, or when CoreOverrideVoltageBox or
        /// VCPUGTBox picks a non-first item below 1.0.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Features.FeatureSetting == null)
            {
                return;
            }
            if (!MainMenu.Running[MainMenu.SelectedPage])
            {
                return;
            }

            if (NowIn == true)
            {
                return;
            }
            NowIn = true;
            MyComboBox temp = sender as MyComboBox;
            // Marked as needing reset before the check; VoltageApply and the core/uncore apply
            // methods clear the flag when they write the box.
            temp.needResetting = true;

            double tempwarningpoint;
            // Example: with WarningPoint 1.5, the item "1.520" gives 1.52 >= 1.5, so the dialog
            // shows. A WarningPoint of 0.0 turns the threshold test off.
            if (!double.TryParse(temp.Items[temp.SelectedIndex].ToString(), out tempwarningpoint)) tempwarningpoint = 0.0;

            // Example for the second clause: CoreOverrideVoltageBox at index 3 showing "0.900"
            // parses to 0.9 < 1.0 and warns, while index 0 never triggers this clause.
            if ((temp.WarningPoint != 0.0 && tempwarningpoint >= temp.WarningPoint) || (temp.Name == "CoreOverrideVoltageBox" && temp.SelectedIndex != 0 && tempwarningpoint < 1.0) || (temp.Name == "VCPUGTBox" && temp.SelectedIndex != 0 && tempwarningpoint < 1.0))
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
                    Point p = temp.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    VoltagePage.voltagepage.warningDialog.Display((int)(MainWindow.MainWin.Left + p.X + temp.Width * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + p.Y));
                }
                catch
                {
                    VoltagePage.voltagepage.warningDialog.DisplayCenter();
                }
                // Anything but Yes restores the previous index while NowIn is still set, so the
                // nested selection event returns immediately.
                if (VoltagePage.voltagepage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    temp.needResetting = false;
                    temp.ShowWarning = false;
                    temp.SelectedIndex = temp.oldSelectedIndex;
                    NowIn = false;
                    return;
                }
            }
            // Accepted, or no warning needed: this index becomes the one to restore the next time
            // a warning is declined.
            temp.oldSelectedIndex = temp.SelectedIndex;
            // NowIn is released before the cascade below. A SelectedIndex forced by a ConnectTo
            // method therefore runs this handler again for that box when the guards pass. For
            // example, CoreVoltageModeBox at 0 sets SVIDBox to 1, and that pass records SVIDBox's
            // index and updates the uncore row.
            NowIn = false;
            // Mode boxes change which rows exist, so they update visibility down the chain of
            // dependent boxes and then restack the rows.
            if (temp.Name == "CoreVoltageModeBox")
            {
                CoreVoltageModeBox_ConnectTo();
                SVIDBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (temp.Name == "SVIDBox")
            {
                SVIDBox_ConnectTo();
                RefreshVoltageCanvas();
            }
            else if (temp.Name == "UncoreVoltageModeBox")
            {
                UncoreVoltageModeBox_ConnectTo();
                RefreshVoltageCanvas();
            }
        }

        /// <summary>
        /// Builds five columns on VoltageCanvas, tagged 0 to 4: setting labels, current readbacks,
        /// setting boxes, sensor labels and sensor readings. It then fills the boxes from chipset
        /// lists, sets the initial visibility through the ConnectTo methods and restacks the rows.
        /// Finally it reads back the live values of the simpler rails. Nothing is removed first, so
        /// a second call would add a second set of controls.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            locX = 16;
            locY = PageLocY;

            // Voltage rows sit 29 apart, starting at PageLocY.
            dY = 29;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            count = 0;
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.LLCStr, "Load Line Calibration");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreVoltageModeStr, "Core Voltage Mode");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreExtraVoltageStr, "Core Extra Turbo Voltgae");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.SVIDStr, "SVID");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CoreOverrideVoltageStr, "Core Voltgae Override");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreVoltageModeStr, "Uncore Voltage Mode");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreExtraVoltageStr, "Uncore Extra Turbo Voltgae");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.UncoreOverrideVoltageStr, "Uncore Voltgae Override");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VDIMMStr, "Memory Voltage");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCPUIOStr, "CPU_IO Voltage");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VPPStr, "VPP Voltage");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.CPUPLLStr, "VCC PLL OC");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCDMIStr, "VCC DMI Voltage");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCSTStr, "Vcc_ST1");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCST2Str, "Vcc_ST2");
            AddTextBlockToVoltageCanvas(0, ref VoltagePage.voltagepage.VCCPLLStr, "Vcc_PLL");
            // Canvas height comes from the row count. With 16 labels, 16 + (16 - 2) * 29 = 422.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + (count - 2) * dY;
            count = 0;
            locX = 213;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            // Readbacks sit 4 pixels lower than their labels; RefreshVoltageCanvas applies the
            // same +4 to column 1.
            locY = locY + 4;
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realLLCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realSVIDStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreVoltageModeStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreExtraVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realUncoreOverrideVoltageStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCPUIOStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVPPStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realCPUPLLStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCDMIStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCSTStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCST2Str, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(1, ref VoltagePage.voltagepage.realVCCPLLStr, "0.000V", "Consolas");
            // Undo the 4-pixel shift so the combo column lines up with the labels.
            locY = locY - 4;
            count = 0;
            locX = 288;
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.LLCBox, "LLCBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreVoltageModeBox, "CoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreExtraVoltageBox, "CoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.SVIDBox, "SVIDBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CoreOverrideVoltageBox, "CoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreVoltageModeBox, "UncoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreExtraVoltageBox, "UncoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.UncoreOverrideVoltageBox, "UncoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VDIMMBox, "VDIMMBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCPUIOBox, "VCPUIOBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VPPBox, "VPPBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.CPUPLLBox, "CPUPLLBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCDMIBox, "VCCDMIBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCSTBox, "VCCSTBox");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCST2Box, "VCCST2Box");
            AddMyComboBoxToVoltageCanvas(2, ref VoltagePage.voltagepage.VCCPLLBox, "VCCPLLBox");

            // Tags 3 and 4 fall outside the range RefreshVoltageCanvas restacks, so these sensor
            // rows keep the fixed positions given here.
            count = 0;
            locX = 395;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "12V");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCCSAStr, "VCCSA");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "5VCC");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCCINAUXStr, "VCCIN_AUX");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "3.3VCC");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUSTPLLStr, "VCPU_STPLL");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VSBStr, "VCC3_ALW");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33DLStr, "3.3V_DL");

            count = 0;
            locX = 480;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            // Sensor readings sit 2 pixels lower than their labels.
            locY = locY + 2;
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCCSAStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCCINAUXStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUSTPLLStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVSBStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33DLStr, "00.00V", "Consolas");

            // A current memory voltage of "0" is treated as unset, and the default is selected
            // instead. Matching is done by string, so the list's row-0 values must print exactly
            // as the chipset values do.
            if (chipset.MemoryVoltagelist != null)
            {
                string value = chipset.MemoryVoltage.ToString();
                string val = chipset.defMemoryVoltage.ToString();
                int idx = 0;
                if (value == "0")
                {
                    value = val;
                }
                // GetLength(1) is the number of entries; row 1 supplies the shown text.
                for (int j = 0; j < chipset.MemoryVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.VDIMMBox.Items.Add(chipset.MemoryVoltagelist[1, j]);
                    if (value == chipset.MemoryVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.VDIMMBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.VDIMMBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.VDIMMBox.SaveIndex();
                    }
                    if (val == chipset.MemoryVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.VDIMMBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
            }
            // Labels are built from the list length rather than from row 1: the first is Disabled,
            // the last is Auto, and the others are Level n. For example, 6 entries give Disabled,
            // Level 1, Level 2, Level 3, Level 4, Auto.
            if (chipset.LoadLineClist != null)
            {
                int cnt = chipset.LoadLineClist.GetLength(1);
                LLCselectitems = new object[cnt];
                for (int j = 0; j < cnt; j++)
                {
                    string strtowrite;
                    if (j == 0)
                    {
                        strtowrite = "Disabled";
                    }
                    else if (j == cnt - 1)
                    {
                        strtowrite = "Auto";
                    }
                    else
                    {
                        strtowrite = string.Format("Level {0}", j);
                    }
                    LLCselectitems[j] = strtowrite;
                    VoltagePage.voltagepage.LLCBox.Items.Add(strtowrite);
                }
                // The current LoadLineC is found by comparing row-0 values as UInt64, taking the
                // first match. With no match the index stays 0, which is the Disabled entry.
                int idx = 0;
                for (int j = 0; j < chipset.LoadLineClist.GetLength(1); j++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, j]) == Convert.ToUInt64(chipset.LoadLineC))
                    {
                        idx = j;
                        break;
                    }
                }
                // For an empty list, LLCselectitems[0] does not exist, and the catch absorbs that
                // along with any selection error.
                try
                {
                    VoltagePage.voltagepage.LLCBox.SelectedIndex = idx;
                    VoltagePage.voltagepage.LLCBox.SaveIndex();
                    VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[idx].ToString();
                    realLLC = idx;
                }
                catch
                {
                }
                // The default index is found the same way, from defLoadLineC.
                int idxx = 0;
                for (int j = 0; j < chipset.LoadLineClist.GetLength(1); j++)
                {
                    if (Convert.ToUInt64(chipset.LoadLineClist[0, j]) == Convert.ToUInt64(chipset.defLoadLineC))
                    {
                        idxx = j;
                        break;
                    }
                }
                try
                {
                    VoltagePage.voltagepage.LLCBox.DefaultSelectedIndex = idxx;
                }
                catch
                {
                }
            }
            // The matching entry's display text is also written to realCoreVoltageModeStr, which
            // has no binding, so it shows the mode read at load time.
            if (chipset.CoreVoltageModelist != null)
            {
                string value = chipset.CoreVoltageMode.ToString();
                string val = chipset.defCoreVoltageMode.ToString();
                int idx = 0;
                for (int j = 0; j < chipset.CoreVoltageModelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.CoreVoltageModeBox.Items.Add(chipset.CoreVoltageModelist[1, j]);
                    if (value == chipset.CoreVoltageModelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.CoreVoltageModeBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.CoreVoltageModeBox.SaveIndex();
                        realSVID = idx;
                        VoltagePage.voltagepage.realCoreVoltageModeStr.Text = chipset.CoreVoltageModelist[1, j].ToString();
                    }
                    if (val == chipset.CoreVoltageModelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
            }
            // Current and default values are parsed to decimal and reformatted with three
            // decimals, except 4294967294 (0xFFFFFFFE), which stays as is. CoreVoltageTemplate
            // shows that value as the Auto text. The default string is later compared with row-0
            // text, so row 0 has to use the same form.
            if (chipset.CoreExtraVoltagelist != null)
            {
                string value = chipset.CoreExtraVoltage.ToString();
                string val = chipset.defCoreExtraVoltage.ToString();
                int idx = 0;
                int retidx = 1;
                decimal valuevalue;
                decimal.TryParse(value, out valuevalue);
                decimal valvalue;
                decimal.TryParse(val, out valvalue);
                if ((valvalue) != 4294967294)
                {
                    val = string.Format("{0:0.000}", valvalue);
                }
                if ((valuevalue) != 4294967294)
                {
                    value = string.Format("{0:0.000}", valuevalue);
                }
                // A value under 500, including text that failed to parse and became 0, is matched
                // numerically. If no row equals it, the last row whose value is 500 is chosen, or
                // index 1 when there is none. For example, 123 with no matching row and 500 at
                // index 7 selects index 7.
                if ((valuevalue) < 500)
                {
                    bool found = false;
                    decimal tempvalue = 0;
                    for (int j = 0; j < chipset.CoreExtraVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.CoreExtraVoltagelist[0, j].ToString(), out tempvalue);
                        if (tempvalue == 500)
                        {
                            retidx = j;
                        }
                    }

                    for (int j = 0; j < chipset.CoreExtraVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.CoreExtraVoltagelist[0, j].ToString(), out tempvalue);
                        if (valuevalue == tempvalue)
                        {
                            found = true;
                            idx = j;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        idx = retidx;
                    }

                    VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = idx;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = idx;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                    // The feature property feeds the bound readback below, so setting it here
                    // makes the readback show the chipset value.
                    MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);

                }
                // Items are added in this loop. Values of 500 or more, including 4294967294, are
                // matched here by decimal comparison.
                idx = 0;
                for (int j = 0; j < chipset.CoreExtraVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Add(chipset.CoreExtraVoltagelist[1, j]);
                    if ((valuevalue) >= 500)
                    {
                        if (Convert.ToDecimal(value) == Convert.ToDecimal(chipset.CoreExtraVoltagelist[0, j]))
                        {
                            VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = idx;
                            VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = idx;
                            VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                            MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                        }
                    }
                    // The default is matched by text against row 0, using the reformatted string
                    // from above.
                    if (val == chipset.CoreExtraVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
                // The readback text follows MainWindow.features.CoreExtraVoltage through
                // CoreVoltageTemplate, so CoreVoltage_Changed updating that property also updates
                // the screen. For example, 1250 shows as "  1.250V".
                Binding myBinding = new Binding()
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new System.Windows.PropertyPath("CoreExtraVoltage")
                };
                VoltagePage.voltagepage.realCoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, myBinding);
            }
            // Same scheme as the core extra voltage, except that the item loop compares every row
            // without the 500 guard. Any row equal to the value is selected there, whatever its
            // size.
            if (chipset.CoreOverrideVoltagelist != null)
            {
                string value = chipset.CoreOverrideVoltage.ToString();
                string val = chipset.defCoreOverrideVoltage.ToString();
                int idx = 0;
                int retidx = 1;
                decimal valuevalue;
                decimal.TryParse(value, out valuevalue);
                decimal valvalue;
                decimal.TryParse(val, out valvalue);
                if ((valvalue) != 4294967294)
                {
                    val = string.Format("{0:0.000}", valvalue);
                }
                if ((valuevalue) != 4294967294)
                {
                    value = string.Format("{0:0.000}", valuevalue);
                }
                if ((valuevalue) < 500)
                {
                    bool found = false;
                    decimal tempvalue = 0;
                    for (int j = 0; j < chipset.CoreOverrideVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.CoreOverrideVoltagelist[0, j].ToString(), out tempvalue);
                        if (tempvalue == 500)
                        {
                            retidx = j;
                        }
                    }

                    for (int j = 0; j < chipset.CoreOverrideVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.CoreOverrideVoltagelist[0, j].ToString(), out tempvalue);
                        if (valuevalue == tempvalue)
                        {
                            found = true;
                            idx = j;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        idx = retidx;
                    }

                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = idx;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = idx;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);

                }
                idx = 0;
                for (int j = 0; j < chipset.CoreOverrideVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Add(chipset.CoreOverrideVoltagelist[1, j]);
                    if (Convert.ToDecimal(value) == Convert.ToDecimal(chipset.CoreOverrideVoltagelist[0, j]))
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                    }
                    if (val == chipset.CoreOverrideVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
                Binding myBinding = new Binding()
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new System.Windows.PropertyPath("CoreOverrideVoltage")
                };
                VoltagePage.voltagepage.realCoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, myBinding);
            }
            // features.SVID receives the matching display text, and realSVID keeps its index for
            // relabeling.
            if (chipset.SVIDVoltagelist != null)
            {
                string value = chipset.SVIDVoltage.ToString();
                string val = chipset.defSVIDVoltage.ToString();
                int idx = 0;
                for (int j = 0; j < chipset.SVIDVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.SVIDBox.Items.Add(chipset.SVIDVoltagelist[1, j]);
                    if (value == chipset.SVIDVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.SVIDBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.SVIDBox.SaveIndex();
                        realSVID = idx;
                        MainWindow.features.SVID = chipset.SVIDVoltagelist[1, j].ToString();
                    }
                    if (val == chipset.SVIDVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
            }
            // The matching display text is copied once into realUncoreVoltageModeStr, which has no
            // binding.
            if (chipset.UncoreVoltageModelist != null)
            {
                string value = chipset.UncoreVoltageMode.ToString();
                string val = chipset.defUncoreVoltageMode.ToString();
                int idx = 0;
                for (int j = 0; j < chipset.UncoreVoltageModelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.UncoreVoltageModeBox.Items.Add(chipset.UncoreVoltageModelist[1, j]);
                    if (value == chipset.UncoreVoltageModelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                        VoltagePage.voltagepage.realUncoreVoltageModeStr.Text = chipset.UncoreVoltageModelist[1, j].ToString();
                    }
                    if (val == chipset.UncoreVoltageModelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
            }
            // Same scheme as the core extra voltage, using the uncore lists, the feature property
            // and the readback.
            if (chipset.UncoreExtraVoltagelist != null)
            {
                string value = chipset.UncoreExtraVoltage.ToString();
                string val = chipset.defUncoreExtraVoltage.ToString();
                int idx = 0;
                int retidx = 1;
                decimal valuevalue;
                decimal.TryParse(value, out valuevalue);
                decimal valvalue;
                decimal.TryParse(val, out valvalue);
                if ((valvalue) != 4294967294)
                {
                    val = string.Format("{0:0.000}", valvalue);
                }
                if ((valuevalue) != 4294967294)
                {
                    value = string.Format("{0:0.000}", valuevalue);
                }
                if ((valuevalue) < 500)
                {
                    bool found = false;
                    decimal tempvalue = 0;
                    for (int j = 0; j < chipset.UncoreExtraVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.UncoreExtraVoltagelist[0, j].ToString(), out tempvalue);
                        if (tempvalue == 500)
                        {
                            retidx = j;
                        }
                    }

                    for (int j = 0; j < chipset.UncoreExtraVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.UncoreExtraVoltagelist[0, j].ToString(), out tempvalue);
                        if (valuevalue == tempvalue)
                        {
                            found = true;
                            idx = j;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        idx = retidx;
                    }

                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = idx;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = idx;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);

                }
                idx = 0;
                for (int j = 0; j < chipset.UncoreExtraVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.Items.Add(chipset.UncoreExtraVoltagelist[1, j]);
                    if (valuevalue >= 500)
                    {
                        if (Convert.ToDecimal(value) == Convert.ToDecimal(chipset.UncoreExtraVoltagelist[0, j]))
                        {
                            VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = idx;
                            VoltagePage.voltagepage.UncoreExtraVoltageBox.oldSelectedIndex = idx;
                            VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                            MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                        }
                    }
                    if (val == chipset.UncoreExtraVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.UncoreExtraVoltageBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
                Binding myBinding = new Binding()
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new System.Windows.PropertyPath("UncoreExtraVoltage")
                };
                VoltagePage.voltagepage.realUncoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, myBinding);
            }
            // Same scheme as the core override voltage, using the uncore lists, the feature
            // property and the readback.
            if (chipset.UncoreOverrideVoltagelist != null)
            {
                string value = chipset.UncoreOverrideVoltage.ToString();
                string val = chipset.defUncoreOverrideVoltage.ToString();
                int idx = 0;
                int retidx = 1;
                decimal valuevalue;
                decimal.TryParse(value, out valuevalue);
                decimal valvalue;
                decimal.TryParse(val, out valvalue);
                if ((valvalue) != 4294967294)
                {
                    val = string.Format("{0:0.000}", valvalue);
                }
                if ((valuevalue) != 4294967294)
                {
                    value = string.Format("{0:0.000}", valuevalue);
                }
                if ((valuevalue) < 500)
                {
                    bool found = false;
                    decimal tempvalue = 0;
                    for (int j = 0; j < chipset.UncoreOverrideVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, j].ToString(), out tempvalue);
                        if (tempvalue == 500)
                        {
                            retidx = j;
                        }
                    }

                    for (int j = 0; j < chipset.UncoreOverrideVoltagelist.GetLength(1); j++)
                    {
                        decimal.TryParse(chipset.UncoreOverrideVoltagelist[0, j].ToString(), out tempvalue);
                        if (valuevalue == tempvalue)
                        {
                            found = true;
                            idx = j;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        idx = retidx;
                    }

                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = idx;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = idx;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);

                }
                idx = 0;
                for (int j = 0; j < chipset.UncoreOverrideVoltagelist.GetLength(1); j++)
                {
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items.Add(chipset.UncoreOverrideVoltagelist[1, j]);
                    if (Convert.ToDecimal(value) == Convert.ToDecimal(chipset.UncoreOverrideVoltagelist[0, j]))
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = idx;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.oldSelectedIndex = idx;
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                    }
                    if (val == chipset.UncoreOverrideVoltagelist[0, j].ToString())
                    {
                        VoltagePage.voltagepage.UncoreOverrideVoltageBox.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
                Binding myBinding = new Binding()
                {
                    Source = MainWindow.features,
                    Converter = corevoltageconverter,
                    Path = new System.Windows.PropertyPath("UncoreOverrideVoltage")
                };
                VoltagePage.voltagepage.realUncoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, myBinding);
            }


            // Apply the show/hide chain for the selections just loaded, then restack the rows
            // before the page is shown. The memory call does nothing if the memory page has not
            // been built yet.
            RealtimeMemoryTimingBox_ConnectTo();
            CoreVoltageModeBox_ConnectTo();
            SVIDBox_ConnectTo();
            UncoreVoltageModeBox_ConnectTo();
            RefreshVoltageCanvas();

            // For each remaining rail, the box is filled, then the live value is read from the
            // same id its setter writes and stored divided by 1000. For example, a reading of 1200
            // becomes 1.2.
            uint tempsense = 0;
            ItemsListInit(ref chipset.VPPVoltagelist, chipset.VPPVoltage, chipset.defVPPVoltage, ref VoltagePage.voltagepage.VPPBox);
            WMIXTUOC.SWSMIRead(8709, out tempsense);
            MainWindow.features.VPP = Convert.ToDecimal(tempsense) / 1000;
            ItemsListInit(ref chipset.CPUPLLVoltagelist, chipset.CPUPLLVoltage, chipset.defCPUPLLVoltage, ref VoltagePage.voltagepage.CPUPLLBox);
            WMIXTUOC.SWSMIRead(61, out tempsense);
            MainWindow.features.CPUPLL = Convert.ToDecimal(tempsense) / 1000;
            ItemsListInit(ref chipset.CPUIOVoltagelist, chipset.CPUIOVoltage, chipset.defCPUIOVoltage, ref VoltagePage.voltagepage.VCPUIOBox);
            WMIXTUOC.SWSMIRead(62, out tempsense);
            ItemsListInit(ref chipset.VCCDMIVoltagelist, chipset.VCCDMIVoltage, chipset.defVCCDMIVoltage, ref VoltagePage.voltagepage.VCCDMIBox);
            WMIXTUOC.SWSMIRead(8707, out tempsense);
            MainWindow.features.VCCDMI = Convert.ToDecimal(tempsense) / 1000;
            ItemsListInit(ref chipset.VCCSTVoltagelist, chipset.VCCSTVoltage, chipset.defVCCSTVoltage, ref VoltagePage.voltagepage.VCCSTBox);
            WMIXTUOC.SWSMIRead(8705, out tempsense);
            MainWindow.features.VCCST = Convert.ToDecimal(tempsense) / 1000;
            ItemsListInit(ref chipset.VCCST2Voltagelist, chipset.VCCST2Voltage, chipset.defVCCST2Voltage, ref VoltagePage.voltagepage.VCCST2Box);
            WMIXTUOC.SWSMIRead(8713, out tempsense);
            MainWindow.features.VCCST2 = Convert.ToDecimal(tempsense) / 1000;
            ItemsListInit(ref chipset.VCCPLLVoltagelist, chipset.VCCPLLVoltage, chipset.defVCCPLLVoltage, ref VoltagePage.voltagepage.VCCPLLBox);
            WMIXTUOC.SWSMIRead(8704, out tempsense);
            MainWindow.features.VCCPLL = Convert.ToDecimal(tempsense) / 1000;
        }
        /// <summary>
        /// Restacks columns 0 to 2. For each column it walks the VoltageCanvas children in the
        /// order they were added, skips other tags and other types, and gives each visible control
        /// the next row top, PageLocY + n * 29 (+4 for column 1). Hidden controls keep their old
        /// top and take no slot. For example, with core mode 0 hiding the SVID and override rows,
        /// the LLC, mode, extra and uncore mode rows land at 20, 49, 78 and 107.
        /// </summary>
        private void RefreshVoltageCanvas()
        {
            for (int i = 0; i < 3; i++)
            {
                // Local counters shadow the layout fields, so restacking leaves the shared cursor
                // untouched.
                int count = 0;
                int locy = PageLocY;
                int dy = 29;
                if (i == 1) locy += 4;
                
                foreach (UIElement child in VoltagePage.voltagepage.VoltageCanvas.Children)
                {
                    object name = child.GetValue(FrameworkElement.NameProperty);
                    // Type names are matched exactly, so subclasses of TextBlock or of other
                    // controls are skipped. Every TextBlock reaching the Tag parse needs a
                    // non-null Tag, which the voltage helper always sets.
                    string type = child.GetType().Name;
                    if (type == "TextBlock")
                    {
                        TextBlock textBlock = child as TextBlock;
                        int tmp = -1;
                        int.TryParse(textBlock.Tag.ToString(), out tmp);
                        if (tmp != i)
                        {
                            continue;
                        }
                    }
                    else if (type == "MyComboBox")
                    {
                        MyComboBox myComboBox = child as MyComboBox;
                        int tmp = -1;
                        int.TryParse(myComboBox.Tag.ToString(), out tmp);
                        if (tmp != i)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                    // Only Visible counts, so both Hidden and Collapsed controls drop out of the
                    // stack without leaving a gap.
                    if ((byte)child.Visibility == (byte)Visibility.Visible)
                    {
                        Canvas.SetTop(child, locy + count * dy);
                        child.Visibility = Visibility.Visible;
                        count++;
                    }
                }
            }
            // Ask the canvas to measure again after the tops changed.
            VoltagePage.voltagepage.VoltageCanvas.InvalidateMeasure();
        }
        /// <summary>
        /// Index 0 forces SVIDBox to index 1, hides the SVID and override rows and shows the
        /// extra-voltage row; index 1 does the reverse. Other indexes change nothing. Setting
        /// SVIDBox.SelectedIndex raises its SelectionChanged, so SVIDBox's own handler pass can
        /// follow.
        /// </summary>
        private void CoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 0)
                {
                    try
                    {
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
        /// Index 0 forces UncoreVoltageModeBox to index 1 and hides that row. Any other index,
        /// including -1, shows it.
        /// </summary>
        private void SVIDBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.SVIDBox != null)
            {
                if (VoltagePage.voltagepage.SVIDBox.SelectedIndex == 0)
                {
                    try
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex = 1;
                        VoltagePage.voltagepage.UncoreVoltageModeStr.Visibility = VoltagePage.voltagepage.realUncoreVoltageModeStr.Visibility = VoltagePage.voltagepage.UncoreVoltageModeBox.Visibility = Visibility.Hidden;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        VoltagePage.voltagepage.UncoreVoltageModeStr.Visibility = VoltagePage.voltagepage.realUncoreVoltageModeStr.Visibility = VoltagePage.voltagepage.UncoreVoltageModeBox.Visibility = Visibility.Visible;
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Index 0 shows the uncore extra row and hides the override row, and index 1 does the
        /// opposite. Other indexes leave the rows as they are.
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
        /// Fills a box from a 2 x N list: row 1 is shown, and row 0 is compared as text with the
        /// current and default values. There is no break, so when two rows match, the later one
        /// wins. With no match, the box keeps its previous SelectedIndex. A null list leaves the
        /// box empty, and a null obj or defobj throws on ToString.
        /// </summary>
        private void ItemsListInit(ref object[,] list, object obj, object defobj, ref MyComboBox box)
        {
            if (list != null)
            {
                string value = obj.ToString();
                string val = defobj.ToString();
                int idx = 0;
                for (int j = 0; j < list.GetLength(1); j++)
                {
                    box.Items.Add(list[1, j]);
                    if (value == list[0, j].ToString())
                    {
                        box.SelectedIndex = idx;
                        box.oldSelectedIndex = idx;
                        box.SaveIndex();
                    }
                    if (val == list[0, j].ToString())
                    {
                        box.DefaultSelectedIndex = idx;
                    }
                    idx++;
                }
            }
        }
        /// <summary>
        /// Compares two values as ints. Text that does not parse counts as 0, so "abc" equals "0",
        /// and "12" equals 12.
        /// </summary>
        bool IntEqual(object objA, object objB)
        {
            int A = 0, B = 0;
            int.TryParse(objA.ToString(), out A);
            int.TryParse(objB.ToString(), out B);
            if (A == B)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the row-0 value at index with id 62 through both SWSMIWrite and SetXTU. A row
        /// that is not a whole unsigned number writes nothing. index must be a valid column of the
        /// list.
        /// </summary>
        internal override void VCPUIOSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.CPUIOVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(62, value);
                WMIXTUOC.SetXTU(62, value);
            }
        }
        /// <summary>
        /// Same pattern with id 8338 for the memory voltage; no readback follows.
        /// </summary>
        internal override void VDIMMSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.MemoryVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8338, value);
                WMIXTUOC.SetXTU(8338, value);
            }
        }

        /// <summary>
        /// SWSMIWrite receives the box index itself, while SetXTU receives the list's row-0 value
        /// for that index. The shown text and realLLC follow the index.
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
        /// After writing id 8709, the same id is read back and stored in volts (reading / 1000), so
        /// features.VPP holds what the read returns, not the chosen item.
        /// </summary>
        internal override void VPPSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.VPPVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8709, value);
                WMIXTUOC.SetXTU(8709, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(8709, out tempsense);
                MainWindow.features.VPP = Convert.ToDecimal(tempsense) / 1000;
            }
        }
        /// <summary>
        /// Same write-then-read-back pattern with id 61, storing features.CPUPLL.
        /// </summary>
        internal override void CPUPLLSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.CPUPLLVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(61, value);
                WMIXTUOC.SetXTU(61, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(61, out tempsense);
                MainWindow.features.CPUPLL = Convert.ToDecimal(tempsense) / 1000;
            }
        }
        /// <summary>
        /// Same write-then-read-back pattern with id 8707, storing features.VCCDMI.
        /// </summary>
        internal override void VCCDMISetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.VCCDMIVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8707, value);
                WMIXTUOC.SetXTU(8707, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(8707, out tempsense);
                MainWindow.features.VCCDMI = Convert.ToDecimal(tempsense) / 1000;
            }
        }
        /// <summary>
        /// Same write-then-read-back pattern with id 8705, storing features.VCCST.
        /// </summary>
        internal override void VCCSTSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.VCCSTVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8705, value);
                WMIXTUOC.SetXTU(8705, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(8705, out tempsense);
                MainWindow.features.VCCST = Convert.ToDecimal(tempsense) / 1000;
            }
        }
        /// <summary>
        /// Same write-then-read-back pattern with id 8713, storing features.VCCST2.
        /// </summary>
        internal override void VCCST2Setting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.VCCST2Voltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8713, value);
                WMIXTUOC.SetXTU(8713, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(8713, out tempsense);
                MainWindow.features.VCCST2 = Convert.ToDecimal(tempsense) / 1000;
            }
        }
        /// <summary>
        /// Same write-then-read-back pattern with id 8704, storing features.VCCPLL.
        /// </summary>
        internal override void VCCPLLSetting(int index)
        {
            uint value;
            if (uint.TryParse(chipset.VCCPLLVoltagelist[0, index].ToString(), out value))
            {
                WMIXTUOC.SWSMIWrite(8704, value);
                WMIXTUOC.SetXTU(8704, value);
                uint tempsense = 0;
                WMIXTUOC.SWSMIRead(8704, out tempsense);
                MainWindow.features.VCCPLL = Convert.ToDecimal(tempsense) / 1000;
            }
        }

        /// <summary>
        /// Sub-command codes passed with SVID_VR_HANDLE to chipset.GetBIOSMailbox and
        /// SetBIOSMailbox in IsAdvCPUOCSetting and SetPowerLimit.
        /// </summary>
        public enum BIOSMailboxSubCommands
        {
            GET_MAX_ICC = 0x05,
            SET_MAX_ICC = 0x06,
            GET_VR_VOLTAGE_LIMIT = 0x07,
            SET_VR_VOLTAGE_LIMIT = 0x08,
        }

        /// <summary>
        /// Handle argument for every BIOS mailbox call in this class.
        /// </summary>
        private const uint SVID_VR_HANDLE = 0x18;

        /// <summary>
        /// Target power-limit fields. SetPowerLimit's MSR write carries exactly these in the low 16
        /// bits: 0x8500 = 34048 and 0x8640 = 34368.
        /// </summary>
        private const uint PL1OC = 34048;
        private const uint PL2OC = 34368;

        /// <summary>
        /// Target VR limits, compared with the mailbox readings and written by SetPowerLimit when
        /// they differ.
        /// </summary>
        private const uint VRCurrentLimitOC = 1023;
        private const uint VRVoltageLimitOC = 65528;


        /// <summary>
        /// Values last read by IsAdvCPUOCSetting. SetPowerLimit compares against them, so it needs
        /// that read first; otherwise every field is still 0 and counts as different.
        /// </summary>
        uint PL1;
        uint PL2;
        uint VRCurrentLimit;
        uint VRVoltageLimit;

        /// <summary>
        /// Walks from the BIOS BCLK to the target in steps of BCLK_step, all scaled by 1000,
        /// writing each step with SWSMIWrite id 1 and publishing it in cpu.BCLKOneWay. Each step
        /// waits about 0.8 s, so this blocks its thread for seconds. For example, BIOS 100, step
        /// 0.5 and target 102 write 100500, 101000, 101500 and 102000. An equal target writes
        /// nothing, and BCLK_step must be positive for the loop to advance.
        /// </summary>
        internal override void BCLKSetting(double freq)
        {
            double bios = cpu.BCLKBIOSsetting;
            double step = chipset.BCLK_step * 1000;
            // Raised for the whole walk and lowered at the end, so cpu.BCLKOneWay is marked as
            // live only while stepping.
            cpu.ShowBCLKOneWay = true;
            if (freq > bios)
            {
                for (double i = bios * 1000 + step; i <= freq * 1000; i = i + step)
                {
                    WMIXTUOC.SWSMIWrite(1, (uint)i);
                    System.Threading.Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)i;
                    System.Threading.Thread.Sleep(800);
                }
            }
            else if (freq < bios)
            {
                for (double i = bios * 1000 - step; i >= freq * 1000; i = i - step)
                {
                    WMIXTUOC.SWSMIWrite(1, (uint)i);
                    System.Threading.Thread.Sleep(1);
                    cpu.BCLKOneWay = (int)i;
                    System.Threading.Thread.Sleep(800);
                }
            }
            cpu.ShowBCLKOneWay = false;
        }

        /// <summary>
        /// Reads one value per SYS_FAN header from fixed memory addresses through WinIO.GetMemory,
        /// only for headers whose sensor mode is not NoUse. The fan names are then relabeled: a
        /// value of 0 together with a nonzero RPM adds "(DC)". While PWMDC_SYS_FAN1 is still -1,
        /// for example because SYS_FAN1 is NoUse, the read block runs again on every call.
        /// </summary>
        internal override void GetPWMDCStatus()
        {
            if (PWMDC_SYS_FAN1 == -1)
            {
                if (sio.FAN_mode[2] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xFD6D0870, 1, 1);
                }
                if (sio.FAN_mode[3] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xFD6D0860, 1, 1);
                }
                if (sio.FAN_mode[4] != Sensor.Sensor.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xFD6D0880, 1, 1);
                }
            }
            // BeginInvoke queues the label update on MainWin's dispatcher and returns at once, so
            // this method can be called from a worker thread. The labels change later on the UI
            // thread.
            MainWindow.MainWin.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (PWMDC_SYS_FAN1 == 0 && sio.FANrpm[2] > 0)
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
        /// Swaps in translated Disable and Enable items. The handler is detached during the swap so
        /// that replacing items and restoring the index cannot open the confirmation dialog or send
        /// a setting. This needs at least two items and a chipset.RealtimeMemoryTiming value that
        /// is a valid item index.
        /// </summary>
        internal override void MultiLanguageMemorySetting()
        {
            MyComboBox timingBox = MemoryPage.memorypage.RealtimeMemoryTimingBox;
            if (timingBox != null && timingBox.Items.Count > 0)
            {
                timingBox.SelectionChanged -= RealtimeMemoryTimingBox_SelectionChanged;
                // The index is read before the items change and set back afterwards, so the box
                // keeps showing the same choice under its new label.
                int idx = timingBox.SelectedIndex;
                timingBox.Items[0] = MemoryPage.memorypage.LANG_Disable;
                timingBox.Items[1] = MemoryPage.memorypage.LANG_Enable;
                timingBox.SelectedIndex = idx;
                MemoryPage.memorypage.realRealtimeMemoryTimingStr.Text = MainWindow.features.RealtimeMemoryTiming = timingBox.Items[Convert.ToInt32(chipset.RealtimeMemoryTiming)].ToString();
                timingBox.SelectionChanged += RealtimeMemoryTimingBox_SelectionChanged;
            }
        }

        /// <summary>
        /// Applies the same detach, replace and restore pattern to each voltage box. Only fixed
        /// positions are relabeled: SVID items 0 and 1, the LLC first and last items, and item 0 of
        /// the other boxes, while numeric items keep their text. The readback texts are rebuilt
        /// from realSVID and realLLC or from chipset values.
        /// </summary>
        internal override void MultiLanguageVoltageSetting()
        {
            if (VoltagePage.voltagepage.SVIDBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.SVIDBox.SelectionChanged -= Voltage_SelectionChanged;
                int idx = VoltagePage.voltagepage.SVIDBox.SelectedIndex;
                VoltagePage.voltagepage.SVIDBox.Items[0] = VoltagePage.voltagepage.LANG_Disable;
                VoltagePage.voltagepage.SVIDBox.Items[1] = VoltagePage.voltagepage.LANG_Enable;
                VoltagePage.voltagepage.SVIDBox.SelectedIndex = idx;
                MainWindow.features.SVID = VoltagePage.voltagepage.SVIDBox.Items[realSVID].ToString();
                VoltagePage.voltagepage.SVIDBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.LLCBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.LLCBox.SelectionChanged -= Voltage_SelectionChanged;
                // LLCselectitems is updated first, so later lookups by index, such as in
                // LLCSetting, also return the translated labels.
                int last = LLCselectitems.Length - 1;
                LLCselectitems[0] = VoltagePage.voltagepage.LANG_Disable;
                LLCselectitems[last] = VoltagePage.voltagepage.LANG_Auto;
                int idx = VoltagePage.voltagepage.LLCBox.SelectedIndex;
                VoltagePage.voltagepage.LLCBox.Items[0] = LLCselectitems[0];
                VoltagePage.voltagepage.LLCBox.Items[last] = LLCselectitems[last];
                VoltagePage.voltagepage.LLCBox.SelectedIndex = idx;
                VoltagePage.voltagepage.LLCalibration.realLLCStr = LLCselectitems[realLLC].ToString();
                VoltagePage.voltagepage.LLCBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int idx = VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreExtraVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = idx;
                // Reassigns the property behind the bound readback from the chipset value, so the
                // converter can produce the text again with the new Auto label.
                MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(chipset.CoreExtraVoltage);
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int idx = VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = idx;
                MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(chipset.CoreOverrideVoltage);
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.UncoreExtraVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int idx = VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.UncoreExtraVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex = idx;
                MainWindow.features.UncoreExtraVoltage = Convert.ToDecimal(chipset.UncoreExtraVoltage);
                VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            if (VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items.Count > 0)
            {
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
                int idx = VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex = idx;
                MainWindow.features.UncoreOverrideVoltage = Convert.ToDecimal(chipset.UncoreOverrideVoltage);
                VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectionChanged += Voltage_SelectionChanged;
            }
            // Boxes whose only translatable entry is item 0.
            MyComboBox[] autoBoxes =
            {
                VoltagePage.voltagepage.VDIMMBox, VoltagePage.voltagepage.VPPBox, VoltagePage.voltagepage.CPUPLLBox, VoltagePage.voltagepage.VCPUIOBox,
                VoltagePage.voltagepage.VCCDMIBox, VoltagePage.voltagepage.VCCSTBox, VoltagePage.voltagepage.VCCST2Box, VoltagePage.voltagepage.VCCPLLBox
            };
            foreach (MyComboBox box in autoBoxes)
            {
                if (box.Items.Count > 0)
                {
                    box.SelectionChanged -= Voltage_SelectionChanged;
                    int idx = box.SelectedIndex;
                    box.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                    box.SelectedIndex = idx;
                    box.SelectionChanged += Voltage_SelectionChanged;
                }
            }
            // A readback whose text, minus its last character, is not a number is taken to be an
            // old Auto label and is replaced with the new one. For example, "1.200V" parses as
            // 1.200 and stays, while "Auto" becomes "Aut", fails to parse and is replaced. Empty
            // texts are left alone.
            TextBlock[] realStrs =
            {
                VoltagePage.voltagepage.realVPPStr, VoltagePage.voltagepage.realCPUPLLStr, VoltagePage.voltagepage.realVCPUIOStr, VoltagePage.voltagepage.realVCCDMIStr,
                VoltagePage.voltagepage.realVCCSTStr, VoltagePage.voltagepage.realVCCST2Str, VoltagePage.voltagepage.realVCCPLLStr
            };
            foreach (TextBlock realStr in realStrs)
            {
                if (realStr.Text.Length > 0)
                {
                    decimal tmp;
                    if (!decimal.TryParse(realStr.Text.Substring(0, realStr.Text.Length - 1), out tmp))
                    {
                        realStr.Text = VoltagePage.voltagepage.LANG_Auto;
                    }
                }
            }
        }

        /// <summary>
        /// A missing box counts as unchanged, so apply code can test boxes that were never created.
        /// </summary>
        private bool IsBoxChanged(MyComboBox box)
        {
            return box != null && box.IsChanged;
        }

        /// <summary>
        /// True if any of the four core boxes differs from its saved state.
        /// </summary>
        private bool IsCoreVoltageChanged()
        {
            return IsBoxChanged(VoltagePage.voltagepage.CoreVoltageModeBox) || IsBoxChanged(VoltagePage.voltagepage.CoreExtraVoltageBox)
                || IsBoxChanged(VoltagePage.voltagepage.SVIDBox) || IsBoxChanged(VoltagePage.voltagepage.CoreOverrideVoltageBox);
        }

        /// <summary>
        /// True if any of the three uncore boxes differs from its saved state.
        /// </summary>
        private bool IsUncoreVoltageChanged()
        {
            return IsBoxChanged(VoltagePage.voltagepage.UncoreVoltageModeBox) || IsBoxChanged(VoltagePage.voltagepage.UncoreExtraVoltageBox)
                || IsBoxChanged(VoltagePage.voltagepage.UncoreOverrideVoltageBox);
        }

        /// <summary>
        /// Applies every changed voltage box. Core and uncore changes come first, in two passes.
        /// The prechange pass writes nothing and only reports whether a reboot is needed; if one
        /// is, PreviewNoAskReboot asks the user. A refusal returns before any box, core or not, is
        /// written. The reboot itself happens only at the end, after all writes.
        /// </summary>
        internal override void VoltageApply()
        {
            bool needReboot = false;
            bool reboot = false;
            if (IsCoreVoltageChanged() || IsUncoreVoltageChanged())
            {
                if (IsCoreVoltageChanged())
                {
                    needReboot = CoreVoltage_Changed(true);
                }
                // Uncore is pre-checked only when core did not already require a reboot, since one
                // confirmation covers both.
                if (!needReboot && IsUncoreVoltageChanged())
                {
                    needReboot = UncoreVoltage_Changed(true);
                }
                if (needReboot)
                {
                    reboot = MainWindow.MainWin.PreviewNoAskReboot();
                    if (!reboot)
                    {
                        return;
                    }
                }
                // Second pass: the same methods with prechange false actually write the values.
                if (IsCoreVoltageChanged())
                {
                    CoreVoltage_Changed(false);
                }
                if (IsUncoreVoltageChanged())
                {
                    UncoreVoltage_Changed(false);
                }
            }
            // For each remaining box, needResetting is cleared and then the value is written. The
            // *_Changed helpers return silently on a null list or a negative index.
            if (IsBoxChanged(VoltagePage.voltagepage.VCPUIOBox))
            {
                VoltagePage.voltagepage.VCPUIOBox.needResetting = false;
                VCPUIOBox_Changed();
            }
            // VCPUIO2Box only has its flag cleared; nothing is written for it here.
            if (IsBoxChanged(VoltagePage.voltagepage.VCPUIO2Box))
            {
                VoltagePage.voltagepage.VCPUIO2Box.needResetting = false;
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VDIMMBox))
            {
                VoltagePage.voltagepage.VDIMMBox.needResetting = false;
                VDIMMBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.LLCBox))
            {
                VoltagePage.voltagepage.LLCBox.needResetting = false;
                LLCBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.CPUPLLBox))
            {
                VoltagePage.voltagepage.CPUPLLBox.needResetting = false;
                CPUPLLBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VCCPLLBox))
            {
                VoltagePage.voltagepage.VCCPLLBox.needResetting = false;
                VCCPLLBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VCCSTBox))
            {
                VoltagePage.voltagepage.VCCSTBox.needResetting = false;
                VCCSTBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VCCST2Box))
            {
                VoltagePage.voltagepage.VCCST2Box.needResetting = false;
                VCCST2Box_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VPPBox))
            {
                VoltagePage.voltagepage.VPPBox.needResetting = false;
                VPPBox_Changed();
            }
            if (IsBoxChanged(VoltagePage.voltagepage.VCCDMIBox))
            {
                VoltagePage.voltagepage.VCCDMIBox.needResetting = false;
                VCCDMIBox_Changed();
            }
            if (reboot)
            {
                MainWindow.MainWin.NoAskReboot(true);
            }
        }

        /// <summary>
        /// With prechange true, this only decides. It returns true when the mode changes, or when
        /// the SVID changes while the mode is nonzero, and it writes nothing. With prechange false,
        /// it clears needResetting on the four core boxes and writes, and it always returns false.
        /// </summary>
        public bool CoreVoltage_Changed(bool prechange = false)
        {
            if (!prechange)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
                {
                    VoltagePage.voltagepage.CoreVoltageModeBox.needResetting = false;
                }
                if (VoltagePage.voltagepage.CoreExtraVoltageBox != null)
                {
                    VoltagePage.voltagepage.CoreExtraVoltageBox.needResetting = false;
                }
                if (VoltagePage.voltagepage.SVIDBox != null)
                {
                    VoltagePage.voltagepage.SVIDBox.needResetting = false;
                }
                if (VoltagePage.voltagepage.CoreOverrideVoltageBox != null)
                {
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.needResetting = false;
                }
            }
            // These starting values remain if a lookup throws, for example at SelectedIndex -1:
            // mode and SVID 0, extra voltage 0, override 1200. A row whose value does not parse as
            // uint becomes 4294967294, which CoreVoltageTemplate shows as Auto.
            uint oldMode = 0, oldSVID = 0, newMode = 0, newSVID = 0, extraVoltage = 0, overrideVoltage = 1200;
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.CoreVoltageMode.ToString(), out oldMode);
                uint.TryParse(MainWindow.MainWin.chipset.SVIDVoltage.ToString(), out oldSVID);
            }
            catch
            {
            }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.CoreVoltageModelist[0, VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex].ToString(), out newMode);
            }
            catch
            {
            }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.SVIDVoltagelist[0, VoltagePage.voltagepage.SVIDBox.SelectedIndex].ToString(), out newSVID);
            }
            catch
            {
            }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.CoreExtraVoltagelist[0, VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex].ToString(), out extraVoltage))
                {
                    extraVoltage = 4294967294;
                }
            }
            catch
            {
            }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.CoreOverrideVoltagelist[0, VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex].ToString(), out overrideVoltage))
                {
                    overrideVoltage = 4294967294;
                }
            }
            catch
            {
            }
            MyComboBox modeBox = VoltagePage.voltagepage.CoreVoltageModeBox;
            // Nothing is written when the mode box has no valid selection, and the method then
            // returns false even in the prechange pass.
            if (modeBox.SelectedIndex >= 0 && modeBox.SelectedIndex < modeBox.Items.Count)
            {
                // Same mode, and either mode 0 or an unchanged SVID, means the voltage can be
                // written live. Mode 0 writes the extra voltage and other modes write the override
                // voltage, to id 2 through both SetXTU and SWSMIWrite, and the feature property
                // updates the bound readback. For example, mode 0 with SVID going from 0 to 1
                // still takes this path, because the SVID is ignored in mode 0.
                if (oldMode == newMode && (oldMode == 0 || oldSVID == newSVID))
                {
                    if (prechange)
                    {
                        return false;
                    }
                    if (oldMode == 0)
                    {
                        WMIXTUOC.SetXTU(2, extraVoltage);
                        WMIXTUOC.SWSMIWrite(2, extraVoltage);
                        MainWindow.features.CoreExtraVoltage = extraVoltage;
                    }
                    else
                    {
                        WMIXTUOC.SetXTU(2, overrideVoltage);
                        WMIXTUOC.SWSMIWrite(2, overrideVoltage);
                        MainWindow.features.CoreOverrideVoltage = overrideVoltage;
                    }
                }
                else
                {
                    // A mode change, or an SVID change in a nonzero mode, reports a reboot in the
                    // prechange pass. The apply pass writes only through SetXTU: the voltage for
                    // the new mode to id 2, the mode to id 88 if it changed and the SVID to id 75
                    // if it changed. For example, mode 0 to 1 with an unchanged SVID writes ids 2
                    // and 88.
                    if (prechange)
                    {
                        return true;
                    }
                    if (newMode == 0)
                    {
                        WMIXTUOC.SetXTU(2, extraVoltage);
                    }
                    else
                    {
                        WMIXTUOC.SetXTU(2, overrideVoltage);
                    }
                    if (oldMode != newMode)
                    {
                        WMIXTUOC.SetXTU(88, newMode);
                    }
                    if (oldSVID != newSVID)
                    {
                        WMIXTUOC.SetXTU(75, newSVID);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Handles the four combinations of old and new mode in {0, 1}; any other mode pair writes
        /// nothing and returns false. An unchanged mode writes live to id 37 through SetXTU and
        /// SWSMIWrite. A mode switch asks for a reboot in the prechange pass, and in the apply pass
        /// sends the new mode to 8715 and the voltage to 37 through SetXTU only.
        /// </summary>
        public bool UncoreVoltage_Changed(bool prechange = false)
        {
            if (!prechange)
            {
                if (VoltagePage.voltagepage.UncoreVoltageModeBox != null)
                {
                    VoltagePage.voltagepage.UncoreVoltageModeBox.needResetting = false;
                }
                if (VoltagePage.voltagepage.UncoreExtraVoltageBox != null)
                {
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.needResetting = false;
                }
                if (VoltagePage.voltagepage.UncoreOverrideVoltageBox != null)
                {
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.needResetting = false;
                }
            }
            // Same fallbacks as the core method: 1200 for the override if the lookup throws, and
            // 4294967294 for an unparsable row.
            uint oldMode = 0, newMode = 0, extraVoltage = 0, overrideVoltage = 1200;
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.UncoreVoltageMode.ToString(), out oldMode);
            }
            catch
            {
            }
            try
            {
                uint.TryParse(MainWindow.MainWin.chipset.UncoreVoltageModelist[0, VoltagePage.voltagepage.UncoreVoltageModeBox.SelectedIndex].ToString(), out newMode);
            }
            catch
            {
            }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.UncoreExtraVoltagelist[0, VoltagePage.voltagepage.UncoreExtraVoltageBox.SelectedIndex].ToString(), out extraVoltage))
                {
                    extraVoltage = 4294967294;
                }
            }
            catch
            {
            }
            try
            {
                if (!uint.TryParse(MainWindow.MainWin.chipset.UncoreOverrideVoltagelist[0, VoltagePage.voltagepage.UncoreOverrideVoltageBox.SelectedIndex].ToString(), out overrideVoltage))
                {
                    overrideVoltage = 4294967294;
                }
            }
            catch
            {
            }
            MyComboBox modeBox = VoltagePage.voltagepage.UncoreVoltageModeBox;
            if (modeBox.SelectedIndex >= 0 && modeBox.SelectedIndex < modeBox.Items.Count)
            {
                // Staying in mode 1 writes the override voltage live, and SaveIndex makes the
                // current selection the new baseline for IsChanged.
                if (oldMode == 1 && newMode == 1)
                {
                    if (prechange)
                    {
                        return false;
                    }
                    WMIXTUOC.SetXTU(37, overrideVoltage);
                    WMIXTUOC.SWSMIWrite(37, overrideVoltage);
                    MainWindow.features.UncoreOverrideVoltage = overrideVoltage;
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                }
                else if (oldMode == 0 && newMode == 0)
                {
                    if (prechange)
                    {
                        return false;
                    }
                    WMIXTUOC.SetXTU(37, extraVoltage);
                    WMIXTUOC.SWSMIWrite(37, extraVoltage);
                    MainWindow.features.UncoreExtraVoltage = extraVoltage;
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                }
                else if (oldMode == 1 && newMode == 0)
                {
                    if (prechange)
                    {
                        return true;
                    }
                    WMIXTUOC.SetXTU(8715, newMode);
                    WMIXTUOC.SetXTU(37, extraVoltage);
                    MainWindow.features.UncoreExtraVoltage = extraVoltage;
                    VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                    VoltagePage.voltagepage.UncoreExtraVoltageBox.SaveIndex();
                }
                else if (oldMode == 0 && newMode == 1)
                {
                    if (prechange)
                    {
                        return true;
                    }
                    WMIXTUOC.SetXTU(8715, newMode);
                    WMIXTUOC.SetXTU(37, overrideVoltage);
                    MainWindow.features.UncoreOverrideVoltage = overrideVoltage;
                    VoltagePage.voltagepage.UncoreVoltageModeBox.SaveIndex();
                    VoltagePage.voltagepage.UncoreOverrideVoltageBox.SaveIndex();
                }
            }
            return false;
        }

        /// <summary>
        /// Domain selector shifted into bits 8 and up of the OCMail command word; the values run 0
        /// to 4 in declaration order.
        /// </summary>
        public enum OCMail_Para1
        {
            IA = 0,
            GTSlice,
            CLR,
            GTUnslice,
            SA
        }

        /// <summary>
        /// Overclocking Key Requests
        /// </summary>
        public uint OCMail(OCMail_Para1 para1 = OCMail_Para1.IA)
        {
            // Waits until bit 31 of the MSR's high dword is clear, then writes a command with the
            // high dword 0x80000010 OR para1 shifted left by 8 and a low dword of 0. It waits for
            // bit 31 to clear again and returns the low dword read last. For example, SA (4) gives
            // 0x80000410. Both waits spin with no timeout or sleep.
            uint OCMailboxInterface;
            uint eax = 0, edx = 0;
            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            }
            while ((edx & 0x80000000u) != 0);
            OCMailboxInterface = 0x80000010 | ((uint)para1 << 8);
            WinIO.WRMSR(0x150, 0, OCMailboxInterface);
            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            }
            while ((edx & 0x80000000u) != 0);
            return eax;
        }

        /// <summary>
        /// Writes the selected index through LLCSetting, stores that index in chipset.LoadLineC,
        /// and saves it as the box's baseline.
        /// </summary>
        private void LLCBox_Changed()
        {
            MyComboBox LLCBox = VoltagePage.voltagepage.LLCBox;
            if (LLCBox.SelectedIndex < 0 || LLCBox.SelectedIndex > LLCBox.Items.Count)
            {
                return;
            }
            LLCSetting(LLCBox.SelectedIndex);
            MainWindow.MainWin.chipset.LoadLineC = LLCBox.SelectedIndex;
            LLCBox.SaveIndex();
        }

        /// <summary>
        /// The guard tests chipset.CPUIOVoltage for null, then writes through VCPUIOSetting and
        /// saves the index.
        /// </summary>
        private void VCPUIOBox_Changed()
        {
            MyComboBox VCPUIOBox = VoltagePage.voltagepage.VCPUIOBox;
            if (MainWindow.MainWin.chipset.CPUIOVoltage == null || VCPUIOBox.SelectedIndex < 0 || VCPUIOBox.SelectedIndex > VCPUIOBox.Items.Count)
            {
                return;
            }
            VCPUIOSetting(VCPUIOBox.SelectedIndex);
            VCPUIOBox.SaveIndex();
        }

        /// <summary>
        /// Returns early without a memory voltage list or selection; otherwise it writes and saves
        /// the index.
        /// </summary>
        private void VDIMMBox_Changed()
        {
            MyComboBox VDIMMBox = VoltagePage.voltagepage.VDIMMBox;
            if (MainWindow.MainWin.chipset.MemoryVoltagelist == null || VDIMMBox.SelectedIndex < 0 || VDIMMBox.SelectedIndex > VDIMMBox.Items.Count)
            {
                return;
            }
            VDIMMSetting(VDIMMBox.SelectedIndex);
            VDIMMBox.SaveIndex();
        }

        /// <summary>
        /// Write the VPP choice and save the index. VPPSetting also refreshes features.VPP from a
        /// read-back.
        /// </summary>
        private void VPPBox_Changed()
        {
            MyComboBox VPPBox = VoltagePage.voltagepage.VPPBox;
            if (MainWindow.MainWin.chipset.VPPVoltagelist == null || VPPBox.SelectedIndex < 0 || VPPBox.SelectedIndex > VPPBox.Items.Count)
            {
                return;
            }
            VPPSetting(VPPBox.SelectedIndex);
            VPPBox.SaveIndex();
        }

        /// <summary>
        /// Write the CPU PLL choice and save the index; CPUPLLSetting refreshes features.CPUPLL.
        /// </summary>
        private void CPUPLLBox_Changed()
        {
            MyComboBox CPUPLLBox = VoltagePage.voltagepage.CPUPLLBox;
            if (MainWindow.MainWin.chipset.CPUPLLVoltagelist == null || CPUPLLBox.SelectedIndex < 0 || CPUPLLBox.SelectedIndex > CPUPLLBox.Items.Count)
            {
                return;
            }
            CPUPLLSetting(CPUPLLBox.SelectedIndex);
            CPUPLLBox.SaveIndex();
        }

        /// <summary>
        /// Write the VCC DMI choice and save the index; VCCDMISetting refreshes features.VCCDMI.
        /// </summary>
        private void VCCDMIBox_Changed()
        {
            MyComboBox VCCDMIBox = VoltagePage.voltagepage.VCCDMIBox;
            if (MainWindow.MainWin.chipset.VCCDMIVoltagelist == null || VCCDMIBox.SelectedIndex < 0 || VCCDMIBox.SelectedIndex > VCCDMIBox.Items.Count)
            {
                return;
            }
            VCCDMISetting(VCCDMIBox.SelectedIndex);
            VCCDMIBox.SaveIndex();
        }

        /// <summary>
        /// Write the Vcc_ST1 choice and save the index; VCCSTSetting refreshes features.VCCST.
        /// </summary>
        private void VCCSTBox_Changed()
        {
            MyComboBox VCCSTBox = VoltagePage.voltagepage.VCCSTBox;
            if (MainWindow.MainWin.chipset.VCCSTVoltagelist == null || VCCSTBox.SelectedIndex < 0 || VCCSTBox.SelectedIndex > VCCSTBox.Items.Count)
            {
                return;
            }
            VCCSTSetting(VCCSTBox.SelectedIndex);
            VCCSTBox.SaveIndex();

        }

        /// <summary>
        /// Write the Vcc_ST2 choice and save the index; VCCST2Setting refreshes features.VCCST2.
        /// </summary>
        private void VCCST2Box_Changed()
        {
            MyComboBox VCCST2Box = VoltagePage.voltagepage.VCCST2Box;
            if (MainWindow.MainWin.chipset.VCCST2Voltagelist == null || VCCST2Box.SelectedIndex < 0 || VCCST2Box.SelectedIndex > VCCST2Box.Items.Count)
            {
                return;
            }
            VCCST2Setting(VCCST2Box.SelectedIndex);
            VCCST2Box.SaveIndex();
        }

        /// <summary>
        /// Write the Vcc_PLL choice and save the index; VCCPLLSetting refreshes features.VCCPLL.
        /// </summary>
        private void VCCPLLBox_Changed()
        {
            MyComboBox VCCPLLBox = VoltagePage.voltagepage.VCCPLLBox;
            if (MainWindow.MainWin.chipset.VCCPLLVoltagelist == null || VCCPLLBox.SelectedIndex < 0 || VCCPLLBox.SelectedIndex > VCCPLLBox.Items.Count)
            {
                return;
            }
            VCCPLLSetting(VCCPLLBox.SelectedIndex);
            VCCPLLBox.SaveIndex();

        }

        /// <summary>
        /// Reads id 8708 first and writes setval only when it differs, so repeating the current
        /// value sends no write.
        /// </summary>
        internal override void CPUCoreRatioSetting(uint setval)
        {
            uint volt;
            WMIXTUOC.SWSMIRead(8708, out volt);
            if (volt != setval)
            {
                WMIXTUOC.SWSMIWrite(8708, setval);
            }
        }

        internal override void ShowVRMTemperature()
        {
        }

        /// <summary>
        /// Reads two power-limit fields from MSR 0x610 (the low 16 bits of each dword) and two VR
        /// limits from the BIOS mailbox into fields. It returns true only when all four reach their
        /// target constants, and it also fills the fields SetPowerLimit compares against.
        /// </summary>
        private bool IsAdvCPUOCSetting()
        {
            bool ret = false;
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x610, ref eax, ref edx);
            PL1 = eax & 0xFFFF;
            PL2 = edx & 0xFFFF;
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_MAX_ICC, 0, out VRCurrentLimit);
            chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_VR_VOLTAGE_LIMIT, 0, out VRVoltageLimit);
            if (PL1 >= PL1OC && PL2 >= PL2OC && VRCurrentLimit >= VRCurrentLimitOC && VRVoltageLimit >= VRVoltageLimitOC)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Writes each target only where the cached reading differs. The MSR pair is written whole
        /// if either PL1 or PL2 differs, and its low 16 bits match PL1OC and PL2OC.
        /// </summary>
        private void SetPowerLimit()
        {
            uint eax = 0, edx = 0;
            if (PL1 != PL1OC || PL2 != PL2OC)
            {
                eax = 0x00DD8500;
                edx = 0x00428640;
                WinIO.WRMSR(0x610, eax, edx);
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
        /// Shows the hovered slot's model and its serial and drive text, cut to 30 characters, or
        /// 27 in the Mini layout; a 34-character model shows its first 30. The hovered element's
        /// Tag, 1 to 3, picks the slot. Nothing shows when that slot's model is empty, and any
        /// other tag does nothing.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            string tag = (sender as TextBlock).Tag.ToString();
            int len = 30;
            if (MainWindow.LayoutStyle == MainWindow.LayoutStyles.Mini)
            {
                len = 27;
            }
            if (tag == "1" && !string.IsNullOrEmpty(PCIeM2M1))
            {
                if (PCIeM2M1.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1;
                }
                ThermalPage.thermalpage.PCIeM2M1tag.Visibility = Visibility.Visible;
                if (PCIeM2M1SN.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN;
                }
                ThermalPage.thermalpage.PCIeM2M1tag2.Visibility = Visibility.Visible;
            }
            else if (tag == "2" && !string.IsNullOrEmpty(PCIeM2M2))
            {
                if (PCIeM2M2.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2;
                }
                ThermalPage.thermalpage.PCIeM2M2tag.Visibility = Visibility.Visible;
                if (PCIeM2M2SN.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN;
                }
                ThermalPage.thermalpage.PCIeM2M2tag2.Visibility = Visibility.Visible;
            }
            else if (tag == "3" && !string.IsNullOrEmpty(PCIeM2M3))
            {
                if (PCIeM2M3.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3;
                }
                ThermalPage.thermalpage.PCIeM2M3tag.Visibility = Visibility.Visible;
                if (PCIeM2M3SN.Length > len)
                {
                    ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN.Substring(0, len);
                }
                else
                {
                    ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN;
                }
                ThermalPage.thermalpage.PCIeM2M3tag2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides both hover texts for the slot named by the sender's Tag.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            string tag = (sender as TextBlock).Tag.ToString();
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
        /// Scans up to 56 diskinfo entries, stopping at the first with PhysicalDriveId -1, and maps
        /// entries that have a serial number to an M.2 slot by BusDevFun. Each match stores the
        /// temperature in sio, binds the value text to sio with a °C format, and keeps the model
        /// and "serial  drive-letter" strings for the hover tags. A later entry at the same
        /// location overwrites an earlier one.
        /// </summary>
        internal override void LoadThermalPage()
        {
            for (int i = 0; i < 56; i++)
            {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                {
                    break;
                }
                if (!(string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber)))
                {
                    uint tmp = MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun;
                    switch (tmp)
                    {
                        case M2_SSD1_Location:
                            sio.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            ThermalPage.thermalpage.PCIeM2M1Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();
                            // SetBinding replaces the local Text set just above, so from here on
                            // the text comes from the binding to sio.
                            Binding tempBinding = new Binding()
                            {
                                Source = sio,
                                StringFormat = "{0}°C",
                                Path = new System.Windows.PropertyPath(" M2_SSD1Temp"),
                            };
                            ThermalPage.thermalpage.PCIeM2M1Str.SetBinding(TextBlock.TextProperty, tempBinding);
                            PCIeM2M1 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                            PCIeM2M1SN = String.Format("{0}  {1}", MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar), MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar));
                            break;
                        case M2_SSD2_Location:
                            sio.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            ThermalPage.thermalpage.PCIeM2M2Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();
                            Binding tempBinding2 = new Binding()
                            {
                                Source = sio,
                                StringFormat = "{0}°C",
                                Path = new System.Windows.PropertyPath(" M2_SSD2Temp"),
                            };
                            ThermalPage.thermalpage.PCIeM2M2Str.SetBinding(TextBlock.TextProperty, tempBinding2);
                            PCIeM2M2 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                            PCIeM2M2SN = String.Format("{0}  {1}", MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar), MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar));
                            break;
                        case M2_SSD3_Location:
                            sio.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            ThermalPage.thermalpage.PCIeM2M3Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();
                            Binding tempBinding3 = new Binding()
                            {
                                Source = sio,
                                StringFormat = "{0}°C",
                                Path = new System.Windows.PropertyPath(" M2_SSD3Temp"),
                            };
                            ThermalPage.thermalpage.PCIeM2M3Str.SetBinding(TextBlock.TextProperty, tempBinding3);
                            PCIeM2M3 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                            PCIeM2M3SN = String.Format("{0}  {1}", MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar), MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar));
                            break;
                    }
                }
            }
            // With no M.2 drive found, the slot labels and values are hidden. Otherwise one
            // refresh runs at once, a 2-second DispatcherTimer drives later refreshes, and hover
            // handlers are hooked on both the label and the value of all three slots.
            if (string.IsNullOrEmpty(PCIeM2M1) && string.IsNullOrEmpty(PCIeM2M2) && string.IsNullOrEmpty(PCIeM2M3))
            {
                ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;
            }
            else
            {
                ThermalPage.thermalpage.RefreshSmartInfoTimer_Tick(null, null);
                ThermalPage.thermalpage.RefreshSmartInfoTimer = new System.Windows.Threading.DispatcherTimer();
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Interval = TimeSpan.FromSeconds(2);
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Tick += ThermalPage.thermalpage.RefreshSmartInfoTimer_Tick;
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Start();
                ThermalPage.thermalpage.PCIeM2M1.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M2.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M3.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M1.MouseLeave += PCIeM2tag_MouseLeave;
                ThermalPage.thermalpage.PCIeM2M2.MouseLeave += PCIeM2tag_MouseLeave;
                ThermalPage.thermalpage.PCIeM2M3.MouseLeave += PCIeM2tag_MouseLeave;
                ThermalPage.thermalpage.PCIeM2M1Str.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M2Str.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M3Str.MouseEnter += PCIeM2tag_MouseEnter;
                ThermalPage.thermalpage.PCIeM2M1Str.MouseLeave += PCIeM2tag_MouseLeave;
                ThermalPage.thermalpage.PCIeM2M2Str.MouseLeave += PCIeM2tag_MouseLeave;
                ThermalPage.thermalpage.PCIeM2M3Str.MouseLeave += PCIeM2tag_MouseLeave;
            }
        }

        /// <summary>
        /// One-way converter for the voltage readbacks, reading its input as a decimal in
        /// thousandths. 4294967294 shows the Auto text; anything else is divided by 1000 and
        /// right-aligned in 7 characters with three decimals and a V. For example, 1250 gives "
        /// 1.250V", and unparsable text gives "  0.000V".
        /// </summary>
        [ValueConversion(typeof(string), typeof(string))]
        public class CoreVoltageTemplate : IValueConverter

        {
            public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                decimal value;
                decimal.TryParse(invalue.ToString(), out value);
                if (value == 4294967294)
                {
                    return string.Format("{0}", VoltagePage.voltagepage.LANG_Auto);
                }
                else
                {
                    return string.Format("{0,7:0.000}V", value / 1000);
                }
            }
            /// <summary>
            /// Returns null; the readback bindings target TextBlock.Text, which binds one way by
            /// default, so nothing is converted back.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }
        }
    }
}
