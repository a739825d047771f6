/*
 * Lays out the board's memory and voltage pages and applies voltage, LLC, BCLK and power settings
 * through SWSMI, XTU, WinIO and the chipset mailbox. The Add* helpers share one layout cursor
 * (locX, locY, dY, count, forecolor, align), so each column is drawn by resetting that cursor and
 * calling a helper once per row. Voltage boxes are filled from two-row chipset tables, where row 0
 * holds raw values and row 1 the display text, and both current and default selections are
 * recorded. User picks pass through Voltage_SelectionChanged, which can warn and roll back; the
 * *Setting overrides then write values and read some back into MainWindow.features.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Controls;
using IntelOverclockingSDK;
    
namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Every method here works through the static singletons MemoryPage.memorypage and
    /// VoltagePage.voltagepage and the hardware objects copied from MainWindow.MainWin. Those pages
    /// and objects must therefore exist before an instance is built or any override is called.
    /// </summary>
    public class C9Z490PG : HardwareFeatures
    {   
        Object mlock = new Object();
        // for MemoryPage
        private int locX = 12, locY = 37, dY = 25;
        /// <summary>
        /// Colour of the next text block the helpers create. Columns switch it between White for
        /// labels and DarkGray for value cells, and the memory combo boxes also take it as their
        /// foreground.
        /// </summary>
        private Color forecolor = Colors.White;
        
        // extern class connect
        private CPU.CPU cpu;
        /// <summary>
        /// These fields are copied once in the constructor from MainWindow.MainWin and never
        /// reassigned afterwards, so this class always works on the main window's shared instances.
        /// </summary>
        private PCH.PCH pch;
        private XTU xtu;
        private Chipset.Chipset chipset;
        private SIO.SIO sio;

        /// <summary>
        /// Holds the display names of the LLC levels, one per column of LoadLineClist, and is built
        /// in LoadVoltagePage. LLCSetting and MultiLanguageSetting index into it, so both depend on
        /// LoadVoltagePage having run with a non-null LoadLineClist.
        /// </summary>
        private object[] LLCselectitems;
        /// <summary>
        /// Index of the LLC level currently in effect. It is set on load and by LLCSetting, and
        /// MultiLanguageSetting uses it to refresh the LLC text after the level names are
        /// translated.
        /// </summary>
        private int realLLC;
        /// <summary>
        /// Index into SVIDBox.Items that MultiLanguageSetting uses to rebuild features.SVID. Both
        /// the CoreVoltageMode and the SVID sections of LoadVoltagePage write it, and the SVID
        /// section runs later, so its match takes effect when one exists.
        /// </summary>
        private int realSVID;
        /// <summary>
        /// One converter instance serves both the CoreExtraVoltage and the CoreOverrideVoltage text
        /// bindings.
        /// </summary>
        private CoreVoltageTemplate corevoltageconverter;
        /// <summary>
        /// Row counter of the shared layout cursor. Each Add*Canvas helper places its control at
        /// top = locY + count * dY and then increments count, so callers reset it to 0 before each
        /// new column. For example, locY 37, dY 25 and count 3 give a top of 112.
        /// </summary>
        private int count;
        /// <summary>
        /// Text alignment used only by AddTextBlockToVoltageCanvas. The voltage label columns set
        /// it to Left and the value columns set it to Right.
        /// </summary>
        private TextAlignment align;
        /// <summary>
        /// Reentrancy guard for Voltage_SelectionChanged. While it is true, the SelectionChanged
        /// raised by the handler's own rollback to oldSelectedIndex returns immediately instead of
        /// prompting again.
        /// </summary>
        private bool NowIn;

        public C9Z490PG() : base()
        {
            // These lines dereference MainWindow.MainWin immediately, so the main window and its
            // cpu, pch, xtu, chipset and sio must already be assigned when this constructor runs.
            this.cpu = MainWindow.MainWin.cpu;
            this.pch = MainWindow.MainWin.pch;
            this.xtu = MainWindow.MainWin.xtu;
            this.chipset = MainWindow.MainWin.chipset;
            this.sio = MainWindow.MainWin.sio;

            // Hide LuminousCanvas
            MainWindow.MainWin.LuminousCanvas.IsEnabled = false;
            // The canvas is disabled and also set to Hidden, so it can neither be seen nor receive
            // input. Hidden, unlike Collapsed, still reserves its space in the layout.
            MainWindow.MainWin.LuminousCanvas.Visibility = Visibility.Hidden;

            // locationthreshold of value mark for danger
            this.VCPU_WarningPoint          = 1.80;
            this.VCCGT_WarningPoint         = 1.80;
            this.VCPUSA_WarningPoint        = 1.50;
            // Zero is treated as no threshold. Voltage_SelectionChanged runs the val >=
            // WarningPoint test only when a box's WarningPoint is nonzero.
            this.VCPUIO_WarningPoint        = 00.0;
            this.VPCH_WarningPoint          = 1.30;
            this.VDIMM_WarningPoint         = 1.50;
            this.VCCPLL_WarningPoint        = 1.50;
            this.VCCST_WarningPoint         = 1.50;
            this.VCCDMI_WarningPoint        = 2.00;
            this.CPUPLL_WarningPoint        = 2.15;
            this.VPCH18_WarningPoint        = 2.10;

            // The converter is created before any Load*Page call because LoadVoltagePage passes it
            // to its bindings.
            this.corevoltageconverter = new CoreVoltageTemplate();
        }

        /// <summary>
        /// Creates a 16 px text block at the cursor on MemoryCanvas and then advances count.
        /// Because the control is passed by ref, the new TextBlock is stored straight into the
        /// MemoryPage field the caller named. For example, with locX 12, locY 37, dY 25 and count 0
        /// the block lands at (12, 37), and the next call lands at (12, 62).
        /// </summary>
        private void AddTextBlockToMemoryCanvas(ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.FontStyle              = FontStyles.Normal;
            txtblock.FontFamily             = new FontFamily(fntstr);
            txtblock.FontSize               = 16;
            txtblock.Text                   = txt;
            txtblock.Foreground             = new SolidColorBrush(forecolor);
            txtblock.Background             = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock,                                        this.locX );
            Canvas.SetTop (txtblock,                                        this.locY + this.count * this.dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock);
            this.count++;
        }

        /// <summary>
        /// Places a memory combo box on the shared cursor, in the same way as the text helper, with
        /// a caller-chosen width. Unlike AddMyComboBoxToVoltageCanvas, it attaches no
        /// SelectionChanged handler.
        /// </summary>
        private void AddMyComboBoxToMemoryCanvas(ref MiscLIB.MyComboBox box, string name, int width)
        {
            box = new MiscLIB.MyComboBox();
            box.Name                        = name;
            box.FontStyle                   = FontStyles.Normal;
            box.FontFamily                  = new FontFamily("Calibri");
            box.FontSize                    = 13;
            box.Foreground                  = new SolidColorBrush(forecolor);
            box.Background                  = new SolidColorBrush(Colors.Black);
            box.Width                       = width;
            box.Height                      = 24;
            box.MaxDropDownHeight           = 95;
            // A VirtualizingStackPanel items panel only generates containers for the items in
            // view, which keeps long lists in a 95 px drop-down light.
            box.ItemsPanel                  = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            
            Canvas.SetLeft(box,                                             this.locX);
            Canvas.SetTop (box,                                             this.locY + this.count * this.dY);
            MemoryPage.memorypage.MemoryCanvas.Children.Add(box);
            this.count++;
        }

        /// <summary>
        /// Places a text block at an absolute left and top that the caller computes. It neither
        /// reads nor moves the shared cursor, so count stays as it was.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref System.Windows.Controls.TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle              = FontStyles.Normal;
            txtblock.FontFamily             = new FontFamily("Calibri");
            txtblock.FontSize               = px;
            txtblock.Name                   = name;
            txtblock.Text                   = txt;
            txtblock.Width                  = width;
            txtblock.Foreground             = new SolidColorBrush(color);
            txtblock.Background             = new SolidColorBrush(bkcolor);
            txtblock.TextAlignment          = TextAlignment.Left;

            Canvas.SetLeft(txtblock,                                        left);
            Canvas.SetTop(txtblock,                                         top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
            
        }
        
        /// <summary>
        /// The first three columns are positioned relative to whatever locX, locY, dY and count
        /// hold on entry. Only from the field start values (12, 37, 25, 0) do those columns land at
        /// x 12, 91 and 162. The method leaves locX at 512, locY at 106 and dY at 20.
        /// </summary>
        internal override void LoadMemoryPage()
        {
            #region MemorySetup
            // This column holds thirteen labels, the Memory Frequency row and then twelve timings,
            // spaced 25 px apart starting at y 37.
            AddTextBlockToMemoryCanvas (ref MemoryPage.memorypage.MemoryMultiplierStr,      "Memory Frequency",     "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCLStr,                    "tCL",                  "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRCDStr,                   "tRCD/tRP",             "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRASStr,                   "tRAS",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCWLStr,                   "tCWL",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tFAWStr,                   "tFAW",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tREFIStr,                  "tREFI",                "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRFCStr,                   "tRFC",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRRDStr,                   "tRRD",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tRTPStr,                   "tRTP",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tWRStr,                    "tWR",                  "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tWTRStr,                   "tWTR",                 "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.tCMDRateStr,               "NMode",                "Calibri");
            count = 0;
            
            // locX becomes 12 + 79 = 91 and locY becomes 62, which is one row below 37. The twelve
            // current-timing cells therefore start on the tCL row and leave the Memory Frequency
            // row empty.
            this.locX += 79;
            this.locY = 62;
            forecolor = Colors.DarkGray;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCLStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRCDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRASStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCWLStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtFAWStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtREFIStr,              "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRFCStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRRDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtRTPStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtWRStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtWTRStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.realtCMDRateStr,           "5",                    "Calibri");
            count = 0;
            
            // locX becomes 91 + 71 = 162 and locY returns to 37. This combo column has a 110-wide
            // box on the frequency row and 62-wide boxes on the twelve timing rows.
            this.locX += 71;
            this.locY = 37;
            forecolor = Colors.White;
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.MemoryMultiplierBox,      "MemoryMultiplierBox",  110);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCLBox,                   "tCLBox",               62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRCDBox,                  "tRCDBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRASBox,                  "tRASBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCWLBox,                  "tCWLBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tFAWBox,                  "tFAWBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tREFIBox,                 "tREFIBox",             62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRFCBox,                  "tRFCBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRRDBox,                  "tRRDBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tRTPBox,                  "tRTPBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tWRBox,                   "tWRBox",               62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tWTRBox,                  "tWTRBox",              62);
            AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.tCMDRateBox,              "tCMDRateBox",          62);
            count = 0;

            // The remaining four columns use absolute x positions 308, 377, 443 and 512 and start
            // at 62. Each timing's cells therefore line up across the columns.
            locX = 308;
            this.locY = 62;
            forecolor = Colors.DarkGray;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftCLStr,                 "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftRCDStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftRASStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftCWLStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftFAWStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftREFIStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftRFCStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftRRDStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftRTPStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftWRStr,                 "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftWTRStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.deftCMDRateStr,            "5",                    "Calibri");
            count = 0;

            locX = 377;
            this.locY = 62;
            forecolor = Colors.DarkGray;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtCLStr,              "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtRCDStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtRASStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtCWLStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtFAWStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtREFIStr,            "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtRFCStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtRRDStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtRTPStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtWRStr,              "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtWTRStr,             "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.customtCMDRateStr,         "5",                    "Calibri");
            count = 0;

            locX = 443;
            this.locY = 62;
            forecolor = Colors.DarkGray;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tCLStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tRCDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tRASStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tCWLStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tFAWStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tREFIStr,              "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tRFCStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tRRDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tRTPStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tWRStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tWTRStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP1tCMDRateStr,           "5",                    "Calibri");
            count = 0;
            
            locX = 512;
            this.locY = 62;
            forecolor = Colors.DarkGray;
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tCLStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tRCDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tRASStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tCWLStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tFAWStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tREFIStr,              "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tRFCStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tRRDStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tRTPStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tWRStr,                "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tWTRStr,               "5",                    "Calibri");
            AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.XMP2tCMDRateStr,           "5",                    "Calibri");

            #endregion

            #region DIMMStatus
            // DIMMA1
            this.locY = 46;
            // DIMM rows are 20 px apart starting at 46, so A1 sits at 46, A2 at 66, B1 at 86 and
            // B2 at 106. Slot index i runs 0 to 3 in that order and selects the SMB array entries.
            this.dY = 20;
            int i = 0;
            string sSize, sMan, sPN, sFreq, sXMP1, sXMP2;
            // The six strings for a slot are fetched once and reused for its seven cells. The slot
            // name cell is a literal.
            preGetDIMMinfo(i, out sSize, out sMan, out sPN, out sFreq, out sXMP1, out sXMP2);
            // Each cell's x is read from the left of the matching header TextBlock on the page.
            // The manufacturer cell is shifted 7 px right of its header.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Str,       "DIMMA1Str",    (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr),             this.locY,       (int)66, (int)16, "DIMMA1",                 Colors.White, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Size,      "DIMMA1Size",   (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr) ,            this.locY,       (int)52, (int)16,  sSize,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Manu,      "DIMMA1Manu",   (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr)+7,  this.locY,       (int)83, (int)13,  sMan,                    Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1PartNo,    "DIMMA1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr),               this.locY,       (int)150, (int)13, sPN,                     Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1Freq,      "DIMMA1Freq",   (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr),             this.locY,       (int)36, (int)15,  sFreq,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1XMP1,      "DIMMA1XMP1",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str),             this.locY,       (int)36, (int)15,  sXMP1,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA1XMP2,      "DIMMA1XMP2",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str),             this.locY,       (int)36, (int)15,  sXMP2,                   Colors.DarkGray, Colors.Transparent);

            // DIMMA2
            this.locY += this.dY;
            i++;
            preGetDIMMinfo(i, out sSize, out sMan, out sPN, out sFreq, out sXMP1, out sXMP2);
            // Rows A2 and B2 get a translucent gray background with alpha 0x58, while A1 and B1
            // stay transparent, so the table rows alternate.
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Str,       "DIMMA2Str",    (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr),             this.locY,       (int)66, (int)16, "DIMMA2",                 Colors.White,  Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Size,      "DIMMA2Size",   (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr),             this.locY,       (int)52, (int)16,  sSize,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Manu,      "DIMMA2Manu",   (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr)+7,  this.locY,       (int)83, (int)13,  sMan,                    Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2PartNo,    "DIMMA2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr),               this.locY,       (int)150, (int)13, sPN,                     Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2Freq,      "DIMMA2Freq",   (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr),             this.locY,       (int)36, (int)15,  sFreq,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2XMP1,      "DIMMA2XMP1",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str),             this.locY,       (int)36, (int)15,  sXMP1,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMA2XMP2,      "DIMMA2XMP2",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str),             this.locY,       (int)36, (int)15,  sXMP2,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));

            // DIMMB1
            this.locY += this.dY;
            i++;
            preGetDIMMinfo(i, out sSize, out sMan, out sPN, out sFreq, out sXMP1, out sXMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Str,       "DIMMB1Str",    (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr),             this.locY,       (int)66, (int)16, "DIMMB1",                 Colors.White,  Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Size,      "DIMMB1Size",   (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr) ,            this.locY,       (int)52, (int)16,  sSize,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Manu,      "DIMMB1Manu",   (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr)+7,  this.locY,       (int)83, (int)13,  sMan,                    Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1PartNo,    "DIMMB1PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr),               this.locY,       (int)150, (int)13, sPN,                     Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1Freq,      "DIMMB1Freq",   (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr),             this.locY,       (int)36, (int)15,  sFreq,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1XMP1,      "DIMMB1XMP1",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str),             this.locY,       (int)36, (int)15,  sXMP1,                   Colors.DarkGray, Colors.Transparent);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB1XMP2,      "DIMMB1XMP2",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str),             this.locY,       (int)36, (int)15,  sXMP2,                   Colors.DarkGray, Colors.Transparent);

            // DIMMB2
            this.locY += this.dY;
            i++;
            preGetDIMMinfo(i, out sSize, out sMan, out sPN, out sFreq, out sXMP1, out sXMP2);
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Str,       "DIMMB2Str",    (int)Canvas.GetLeft(MemoryPage.memorypage.SlotStr),             this.locY,       (int)66, (int)16, "DIMMB2",                 Colors.White,  Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Size,      "DIMMB2Size",   (int)Canvas.GetLeft(MemoryPage.memorypage.SizeStr),             this.locY,       (int)52, (int)16,  sSize,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Manu,      "DIMMB2Manu",   (int)Canvas.GetLeft(MemoryPage.memorypage.ManufacturerStr)+7,  this.locY,       (int)83, (int)13,  sMan,                    Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2PartNo,    "DIMMB2PartNo", (int)Canvas.GetLeft(MemoryPage.memorypage.PNStr),               this.locY,       (int)150, (int)13, sPN,                     Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2Freq,      "DIMMB2Freq",   (int)Canvas.GetLeft(MemoryPage.memorypage.FreqStr),             this.locY,       (int)36, (int)15,  sFreq,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2XMP1,      "DIMMB2XMP1",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP1Str),             this.locY,       (int)36, (int)15,  sXMP1,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));
            AddTextBlockToDIMMCanvas(ref MemoryPage.memorypage.DIMMB2XMP2,      "DIMMB2XMP2",   (int)Canvas.GetLeft(MemoryPage.memorypage.XMP2Str),             this.locY,       (int)36, (int)15,  sXMP2,                   Colors.DarkGray, Color.FromArgb(0x58, 0x63, 0x63, 0x63));

            // Margin is a Thickness struct, so m is a copy. The canvas only moves when the changed
            // copy is assigned back to Margin.
            Thickness m = MemoryPage.memorypage.DIMMCanvas.Margin;
            m.Top = 365;
            MemoryPage.memorypage.DIMMCanvas.Margin = m;
            MemoryPage.memorypage.MemoryCanvas.Height = 621;
            // Each timing item beyond 11 pushes the DIMM canvas down and grows the memory canvas
            // by 25 px. For example, a count of 13 gives a top of 415 and a height of 671, which
            // becomes 576 after the 95 px cut below. A count of 11 or less gives a top of 365 and
            // a height of 526.
            if (this.chipset.MemoryTimingItemsCount > 11)
            {
                m.Top += (this.chipset.MemoryTimingItemsCount - 11) * 25;
                MemoryPage.memorypage.DIMMCanvas.Margin = m;
                MemoryPage.memorypage.MemoryCanvas.Height += (this.chipset.MemoryTimingItemsCount - 11) * 25;
            }
            MemoryPage.memorypage.MemoryCanvas.Height -= 95;

            // Only the seven boxes from tCL to tRFC get the hover help handlers. The frequency box
            // and the remaining timing boxes do not.
            MemoryPage.memorypage.tCLBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tCLBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tRCDBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tRCDBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tRASBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tRASBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tCWLBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tCWLBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tFAWBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tFAWBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tREFIBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tREFIBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            MemoryPage.memorypage.tRFCBox.MouseEnter += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseEnter;
            MemoryPage.memorypage.tRFCBox.MouseLeave += MemoryPage.memorypage.RealtimeTuningHelpTag_MouseLeave;
            #endregion
        }

        /// <summary>
        /// Snaps a frequency to a tidy value based on its tens digit. A tens digit of 0 rounds to
        /// the nearest hundred, 3 or 6 keeps that digit with the ones set to zero, and 9 moves up
        /// to the next ten. Any other digit returns the input unchanged.
        /// </summary>
        private double patchFrequency(double tmp)
        {
            // The zero-padded four-digit form is rounded, so 2666.67 becomes "2667". Substring(2,
            // 1) is the tens digit only when the value lies between 1000 and 9999.
            var amp = String.Format("{0:0000}", tmp);
            if(amp.Substring(2, 1) == "0")
            {
                // For example, 2401.2 becomes 2401 after rounding, 24.01 after dividing by 100, 24
                // after the int cast, and 2400 at the end.
                tmp = (int)(Math.Round(tmp, MidpointRounding.AwayFromZero) /100 )* 100 ;
            }
            else if(amp.Substring(2, 1) == "3")
            {
                // For example, 2133.33 gives (int)213.333 * 10 + 3 = 2133.
                tmp = (int)(tmp /10 )* 10 +3 ;
            }
            else if(amp.Substring(2, 1) == "6")
            {
                // For example, 2666.67 is formatted as "2667" and its tens digit is 6, so it
                // becomes 266 * 10 + 6 = 2666.
                tmp = (int)(tmp /10 )* 10 +6 ;
            }
            else if(amp.Substring(2, 1) == "9")
            {
                // For example, 2390 becomes 239 * 10 + 10 = 2400.
                tmp = (int)(tmp /10 )* 10 +10 ;
            }
            return tmp;
        }

        /// <summary>
        /// Produces the six display strings for DIMM slot i from the SMB arrays. "N/A" marks an
        /// empty slot or an XMP profile whose value is zero or below, and an empty string marks a
        /// field whose read or formatting threw.
        /// </summary>
        private void preGetDIMMinfo(int i, out string preSize, out string preManu, out string PN, out string Freq, out string XMP1, out string XMP2)
        {
            // An unpopulated slot fills all six outputs with "N/A" and reads no other SMB array
            // for that index.
            if (!this.pch.SMB.DIMM_POP[i])
            {
                preSize = preManu = PN = Freq = XMP1 = XMP2 = "N/A";
                return;
            }
            preSize = this.pch.SMB.Size[i];
            preManu = this.pch.SMB.ManufacturerString[i];
            // The part number bytes are decoded as UTF-8. Any exception, such as a missing entry,
            // leaves the part number empty instead of aborting the whole row.
            try { PN = Encoding.UTF8.GetString(this.pch.SMB.PartNo[i]); }
            catch { PN = ""; }
            // The default frequency is snapped by patchFrequency and printed as four digits, so
            // 2133.33 is shown as "2133".
            try { Freq = String.Format("{0:0000}", patchFrequency(this.pch.SMB.defaultMemoryFrequency[i])); }
            catch { Freq = ""; }
            try
            {
                // A value of zero or below is shown as "N/A", while a positive value is snapped
                // and formatted in the same way as the default frequency.
                if (this.pch.SMB.XMP1[i] > 0)
                { XMP1 = String.Format("{0:0000}", patchFrequency(this.pch.SMB.XMP1[i])); }
                else { XMP1 = "N/A"; }
            }
            catch { XMP1 = ""; }
            try
            {
                if (this.pch.SMB.XMP2[i] > 0)
                { XMP2 = String.Format("{0:0000}", patchFrequency(this.pch.SMB.XMP2[i])); }
                else { XMP2 = "N/A"; }
            }
            catch { XMP2 = ""; }
        }

        #region VoltageSetup
        /// <summary>
        /// Value cells (Consolas) are 15 px with a fixed width of 66, which gives the Right
        /// alignment a box to align within. Labels (any other font) are 17 px and size to their
        /// text. The control is placed at the cursor on VoltageCanvas and count is advanced.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(ref System.Windows.Controls.TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.FontStyle              = FontStyles.Normal;
            if (fntstr == "Consolas")
            {
                txtblock.FontSize           = 15;
                txtblock.Width              = 66;
            }
            else
            {
                txtblock.FontSize           = 17;
            }
            txtblock.FontFamily             = new FontFamily(fntstr);
            txtblock.Text                   = txt;
            txtblock.TextAlignment          = this.align;
            txtblock.HorizontalAlignment    = System.Windows.HorizontalAlignment.Left;
            txtblock.Foreground             = new SolidColorBrush(forecolor);
            txtblock.Background             = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock,                                        this.locX);
            Canvas.SetTop (txtblock,                                        this.locY + this.count * this.dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            this.count++;
        }
        /// <summary>
        /// Every voltage combo box gets Voltage_SelectionChanged at creation. Selections that
        /// LoadVoltagePage makes later while filling the boxes therefore also raise the handler,
        /// which only acts when its guards pass.
        /// </summary>
        private void AddMyComboBoxToVoltageCanvas(ref MiscLIB.MyComboBox box, string name)
        {
            box = new MiscLIB.MyComboBox();
            box.Name                        = name;
            box.FontStyle                   = FontStyles.Normal;
            box.FontFamily                  = new FontFamily("Calibri");
            box.FontSize                    = 15;
            box.Width                       = 84;
            box.Height                      = 24;
            box.MaxDropDownHeight           = 110;
            box.ItemsPanel                  = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            box.Background                  = new SolidColorBrush(Colors.Black);
            box.Foreground                  = new SolidColorBrush(Colors.White);
            box.SelectionChanged            += Voltage_SelectionChanged;

            Canvas.SetLeft(box,                                             this.locX);
            Canvas.SetTop (box,                                             this.locY + this.count * this.dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(box);
            this.count++;
        }
        /// <summary>
        /// Checks each user selection against the box's warning rules and asks for confirmation
        /// before it is kept. On refusal it restores oldSelectedIndex, and on acceptance it makes
        /// the new index the rollback target. A change on CoreVoltageModeBox also re-runs
        /// CoreVoltageModeBox_ConnectTo.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Part of the code may execute before LoadFeatureSetting
            if (Features.FeatureSetting == null)
                return;

            // Selections are ignored unless the page selected in MainMenu is marked running.
            if (!MainMenu.Running[MainMenu.SelectedPage])
                return;
            
            if (this.NowIn)
                return;
            this.NowIn = true;
            // The cast relies on the handler only ever being attached to MyComboBox instances.
            // needResetting is set before any test, and only the rollback path clears it.
            MiscLIB.MyComboBox thiscombo = sender as MiscLIB.MyComboBox;
            thiscombo.needResetting = true;

            double val;
            // Items that do not parse as a number, such as "Auto", count as 0. With index 0
            // excluded, that makes them fall under the "below 1" rule for the two core boxes.
            if (!Double.TryParse(thiscombo.Items[thiscombo.SelectedIndex].ToString(), out val))
                val = 0;

            // A warning is raised in three cases. The first is when the value reaches a nonzero
            // WarningPoint, for example choosing 1.52 where the WarningPoint is 1.50. The second
            // and third are when CoreOverrideVoltageBox or VCPUGTBox has any entry other than the
            // first selected and its value is below 1.
            if ((thiscombo.WarningPoint != 0.0 && val >= thiscombo.WarningPoint)
                || (thiscombo.Name == "CoreOverrideVoltageBox" && thiscombo.SelectedIndex != 0 && val < 1)
                || (thiscombo.Name == "VCPUGTBox" && thiscombo.SelectedIndex != 0 && val < 1)
                )
            {
                VoltagePage.voltagepage.warningDialog 
                    = new MsgDialog(VoltagePage.voltagepage.LANG_Warning, MainWindow.MainWin);
                VoltagePage.voltagepage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                VoltagePage.voltagepage.warningDialog.ContextString.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                VoltagePage.voltagepage.warningDialog.ContextString.FontSize = 16;
                VoltagePage.voltagepage.warningDialog.Yes_button.Content = VoltagePage.voltagepage.LANG_Yes;
                VoltagePage.voltagepage.warningDialog.No_button.Content = VoltagePage.voltagepage.LANG_No;
                VoltagePage.voltagepage.warningDialog.ContextString.Text = VoltagePage.voltagepage.LANG_VoltageWarning_PopUpMsg;
                
                // pop dlg under push button
                try
                {
                    // The dialog opens just right of the combo box. For example, a window Left of
                    // 100, a box offset X of 265, a width of 84 and a LayoutScale of 1.0 give x =
                    // 449, and y is the window Top plus the box offset Y.
                    Point point = thiscombo.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    VoltagePage.voltagepage.warningDialog.Display(
                          (int)(MainWindow.MainWin.Left + point.X + thiscombo.Width * MainWindow.LayoutScale),
                          (int)(MainWindow.MainWin.Top + point.Y)
                          );
                }
                catch
                {
                    // if get location failed, just pop to center of MainWin
                    VoltagePage.voltagepage.warningDialog.DisplayCenter();
                }
                // Any answer other than OK restores the previous index. Assigning SelectedIndex
                // raises SelectionChanged again, but NowIn is still true at that point, so the
                // nested call returns at once. NowIn is cleared only afterwards.
                if (VoltagePage.voltagepage.warningDialog.YesNoCancel != MsgDialog.AnsResult.OK)
                {
                    thiscombo.needResetting = false;
                    thiscombo.ShowWarning = false;
                    thiscombo.SelectedIndex = thiscombo.oldSelectedIndex;
                    this.NowIn = false;
                    return;
                }
                else if (VoltagePage.voltagepage.warningDialog.YesNoCancel == MsgDialog.AnsResult.Cancel)
                {
                    this.NowIn = false;
                    return;
                }
            }
            // The accepted index becomes the rollback target for the next change. NowIn is cleared
            // before CoreVoltageModeBox_ConnectTo runs.
            thiscombo.oldSelectedIndex = thiscombo.SelectedIndex;
            this.NowIn = false;
            if (thiscombo.Name == "CoreVoltageModeBox")
            {
                CoreVoltageModeBox_ConnectTo();
            }
        }
        
        
        /// <summary>
        /// Builds five columns on VoltageCanvas: the left labels, their value cells, the combo
        /// boxes, the right labels and their value cells. It then fills each combo box from its
        /// chipset table, marks the current and default entries, binds the core voltage texts and
        /// reads back live values. Row positions come only from count, so the label, value and
        /// combo calls must keep the same order.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            // Setup left row label of voltage
            this.locX = 16; this.locY = 20;
            // Rows are 29 px apart starting at y 20. The sixteen labels end with count equal to
            // 16.
            this.dY = 29;
            this.forecolor = System.Windows.Media.Colors.White;
            this.align = TextAlignment.Left;
            this.count = 0;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.LLCStr,                      "Load Line Calibration",    "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.CoreVoltageModeStr,          "Core Voltage Mode",        "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.CoreExtraVoltageStr,         "  Extra Turbo Voltgae",    "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.SVIDStr,                     "  SVID",                   "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.CoreOverrideVoltageStr,      "  Core Voltgae Override",  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUGTStr,                   "VCPU_GT",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMStr,                    "VDIMM",                    "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPPStr,                      "VPP",                      "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.CPUPLLStr,                   "CPU PLL",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUIOStr,                   "VCPU_IO",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUSAStr,                   "VCCSA",                    "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCDMIStr,                   "VCC DMI",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCSTStr,                    "Vcc_ST",                   "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCPLLStr,                   "Vcc_PLL",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCHStr,                     "PCH 1.05V",                "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Str,                   "PCH 1.8V",                "Calibri");
            // With locX 16 and count 16, this sets the height to 16 + 16 * 29 = 480.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + count * dY;

            // Setup real value from HWMonR
            count = 0;
            // Value cells start at x 190 and are right-aligned within their fixed width of 66.
            this.locX = 190;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            // Value rows sit 4 px below the label rows (24, 53, ...). locY is put back to 20 after
            // the column so the combo boxes share the label rows.
            this.locY += 4;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realLLCStr,                  "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realCoreVoltageModeStr,      "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realCoreExtraVoltageStr,     "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realSVIDStr,                 "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realCoreOverrideVoltageStr,  "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUGTStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVDIMMStr,                "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPPStr,                  "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realCPUPLLStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUIOStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUSAStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCDMIStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCSTStr,                "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCPLLStr,               "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCHStr,                 "0.000V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCH18Str,               "0.000V",                   "Consolas");
            this.locY -= 4;

            // Setup right combobox of voltage
            count = 0;
            // The combo boxes sit at x 265 on the same rows as the labels. LLCBox is on row 0 and
            // VPCH18Box on row 15.
            this.locX = 265;
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.LLCBox,                     "LLCBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.CoreVoltageModeBox,         "CoreVoltageModeBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.CoreExtraVoltageBox,        "CoreExtraVoltageBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.SVIDBox,                    "SVIDBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.CoreOverrideVoltageBox,     "CoreOverrideVoltageBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCPUGTBox,                  "VCPUGTBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMBox,                   "VDIMMBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VPPBox,                     "VPPBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.CPUPLLBox,                  "CPUPLLBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCPUIOBox,                  "VCPUIOBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCPUSABox,                  "VCPUSABox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCCDMIBox,                  "VCCDMIBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCCSTBox,                   "VCCSTBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VCCPLLBox,                  "VCCPLLBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VPCHBox,                    "VPCHBox");
            AddMyComboBoxToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Box,                  "VPCH18Box");
            
            // Setup right row label of voltage
            count = 0;
            // The second label column, with seven rows, starts at x 385 and uses the same row
            // spacing.
            this.locX = 385;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V12Str,                  "12V",                      "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VCCStr,                "5VCC",                     "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33VCCStr,               "3.3VCC",                   "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33DLStr,                "3.3V_DL",                  "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VSBStr,                  "VSB",                      "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VBATStr,                 "VBAT",                     "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUSTPLLStr,            "VCPU_STPLL",               "Calibri");

            // Setup right row real valye of voltage from HWMonR
            count = 0;
            // These right value cells also sit 4 px lower. locY is not restored afterwards, so it
            // stays at 24 when the method returns.
            this.locX = 475;
            forecolor = Colors.DarkGray;
            align = TextAlignment.Right;
            this.locY += 4;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV12Str,              "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VCCStr,            "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33VCCStr,           "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33DLStr,            "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVSBStr,              "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVBATStr,             "00.00V",                   "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUSTPLLStr,        "00.00V",                   "Consolas");

            #region ItemsCreate
            #region CPUGTItems
            // Every entry from row 1 is added. The current GT voltage selects a row by raw value
            // only while its mode equals the second mode entry (CPUGTVoltageModelist[0, 1]). When
            // the mode equals the first mode entry, index 0 is selected instead, after the loop.
            // The default index follows the same rules.
            if (this.chipset.CPUGTVoltagelist != null)
            {
                string gtvol = this.chipset.CPUGTVoltage.ToString();
                string defgtvol = this.chipset.defCPUGTVoltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.CPUGTVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VCPUGTBox.Items.Add(this.chipset.CPUGTVoltagelist[1, i]);
                    if (this.IntEqual(this.chipset.CPUGTVoltageMode, this.chipset.CPUGTVoltageModelist[0, 1])
                        && gtvol == this.chipset.CPUGTVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUGTBox.SelectedIndex = j;
                        VoltagePage.voltagepage.VCPUGTBox.SaveIndex();
                    }
                    if (this.IntEqual(this.chipset.defCPUGTVoltageMode, this.chipset.CPUGTVoltageModelist[0, 1])
                        && defgtvol == this.chipset.CPUGTVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUGTBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
                if (this.IntEqual(this.chipset.CPUGTVoltageMode, this.chipset.CPUGTVoltageModelist[0, 0]))
                {
                    VoltagePage.voltagepage.VCPUGTBox.SelectedIndex = 0;
                    VoltagePage.voltagepage.VCPUGTBox.SaveIndex();
                }
                if (this.IntEqual(this.chipset.defCPUGTVoltageMode, this.chipset.CPUGTVoltageModelist[0, 0]))
                {
                    VoltagePage.voltagepage.VCPUGTBox.DefaultSelectedIndex = 0;
                }
                // The starting index is recorded both as the rollback target and in
                // CurrentRunCPUGTVoltageSelectedIndex.
                VoltagePage.voltagepage.VCPUGTBox.oldSelectedIndex = VoltagePage.voltagepage.VCPUGTBox.SelectedIndex;
                this.CurrentRunCPUGTVoltageSelectedIndex = VoltagePage.voltagepage.VCPUGTBox.SelectedIndex;
            }
            #endregion
            #region CPUSAItems
            // The current SA voltage is compared with the display text in row 1, while the default
            // is compared with the raw value in row 0. If nothing matches, the selection and
            // DefaultSelectedIndex stay unset.
            if (this.chipset.CPUSAVoltagelist != null)
            {
                string savol = this.chipset.CPUSAVoltage.ToString();
                string defsavol = this.chipset.defCPUSAVoltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.CPUSAVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VCPUSABox.Items.Add(this.chipset.CPUSAVoltagelist[1, i]);

                    if (savol == this.chipset.CPUSAVoltagelist[1, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUSABox.SelectedIndex = j;
                        VoltagePage.voltagepage.VCPUSABox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.VCPUSABox.SaveIndex();
                    }
                    if (defsavol == this.chipset.CPUSAVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUSABox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region CPUIOItems
            // Follows the same pattern as the SA box: the current value is matched against row 1
            // text and the default against row 0 text.
            if (this.chipset.CPUIOVoltagelist != null)
            {
                string iovol = this.chipset.CPUIOVoltage.ToString();
                string defiovol = this.chipset.defCPUIOVoltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.CPUIOVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VCPUIOBox.Items.Add(this.chipset.CPUIOVoltagelist[1, i]);
                    if (iovol == this.chipset.CPUIOVoltagelist[1, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUIOBox.SelectedIndex = j;
                        VoltagePage.voltagepage.VCPUIOBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.VCPUIOBox.SaveIndex();
                    }
                    if (defiovol == this.chipset.CPUIOVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VCPUIOBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region MemoryItems
            // Follows the same pattern: the current memory voltage is matched against row 1 and
            // the default against row 0. The last matching column wins.
            if(this.chipset.MemoryVoltagelist != null)
            {
                string mevol = this.chipset.MemoryVoltage.ToString();
                string defmevol = this.chipset.defMemoryVoltage.ToString();
                int j =0;
                for (int i = 0; i < this.chipset.MemoryVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VDIMMBox.Items.Add(this.chipset.MemoryVoltagelist[1, i]);
                    if (mevol == this.chipset.MemoryVoltagelist[1, i].ToString())
                    {
                        VoltagePage.voltagepage.VDIMMBox.SelectedIndex = j;
                        VoltagePage.voltagepage.VDIMMBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.VDIMMBox.SaveIndex();
                    }
                    if (defmevol == this.chipset.MemoryVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VDIMMBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region LLCItems
            // Names come from position only, not from the table values. For example, with 8
            // columns the names are Disabled, Level 1 to Level 6, and Auto. The same names are
            // kept in LLCselectitems for later translation.
            if (this.chipset.LoadLineClist != null)
            {
                int itemcount = chipset.LoadLineClist.GetLength(1);
                this.LLCselectitems = new object[itemcount];
                for (int i = 0; i < itemcount; i++)
                {
                    string n;
                    if (i == 0) n = "Disabled";
                    else if (i == (itemcount - 1)) n = "Auto";
                    else n = string.Format("Level {0}", i);
                    this.LLCselectitems[i] = n;
                    VoltagePage.voltagepage.LLCBox.Items.Add(n);
                }

                // The current LoadLineC is matched against row 0 after converting both sides to
                // UInt64, and the first match wins. Without a match the index stays 0, which is
                // Disabled.
                int LLCuswit = 0;
                for (int i = 0; i < this.chipset.LoadLineClist.GetLength(1); i++)
                {
                    if (Convert.ToUInt64(this.chipset.LoadLineClist[0, i]) == Convert.ToUInt64(this.chipset.LoadLineC))
                    {
                        LLCuswit = i;
                        break;
                    }
                }
                // Exceptions here are swallowed. If the selection fails, realLLC keeps its
                // previous value.
                try
                {
                    VoltagePage.voltagepage.LLCBox.SelectedIndex = LLCuswit;
                    VoltagePage.voltagepage.LLCBox.SaveIndex();
                    VoltagePage.voltagepage.LLCalibration.realLLCStr = this.LLCselectitems[LLCuswit].ToString();
                    this.realLLC = LLCuswit;
                }
                catch
                {
                }
                // The default index is found the same way from defLoadLineC and falls back to 0
                // when nothing matches.
                int defLLCUswit = 0;
                for (int i = 0; i < this.chipset.LoadLineClist.GetLength(1); i++)
                {
                    if (Convert.ToUInt64(this.chipset.LoadLineClist[0, i]) == Convert.ToUInt64(this.chipset.defLoadLineC))
                    {
                        defLLCUswit = i;
                        break;
                    }
                }
                try
                {
                    VoltagePage.voltagepage.LLCBox.DefaultSelectedIndex = defLLCUswit;
                }
                catch
                {
                }
            }
            #endregion
            #region PCH18Items
            // Follows the same pattern: the current PCH 1.8 voltage is matched against row 1 and
            // the default against row 0.
            if (this.chipset.PCH18Voltagelist != null)
            {
                string pch18vol = this.chipset.PCH18Voltage.ToString();
                string defpch18vol = this.chipset.defPCH18Voltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.PCH18Voltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VPCH18Box.Items.Add(this.chipset.PCH18Voltagelist[1, i]);
                    if (pch18vol == this.chipset.PCH18Voltagelist[1, i].ToString())
                    {
                        VoltagePage.voltagepage.VPCH18Box.SelectedIndex = j;
                        VoltagePage.voltagepage.VPCH18Box.oldSelectedIndex = j;
                        VoltagePage.voltagepage.VPCH18Box.SaveIndex();
                    }
                    if (defpch18vol == this.chipset.PCH18Voltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VPCH18Box.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region PCHItems
            // Follows the same pattern: the current PCH voltage is matched against row 1 and the
            // default against row 0.
            if (this.chipset.PCHVoltagelist != null)
            {
                string pchvol = this.chipset.PCHVoltage.ToString();
                string defpchvol = this.chipset.defPCHVoltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.PCHVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.VPCHBox.Items.Add(this.chipset.PCHVoltagelist[1, i]);
                    if (pchvol == this.chipset.PCHVoltagelist[1, i].ToString())
                    {
                        VoltagePage.voltagepage.VPCHBox.SelectedIndex = j;
                        VoltagePage.voltagepage.VPCHBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.VPCHBox.SaveIndex();
                    }
                    if (defpchvol == this.chipset.PCHVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.VPCHBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region CoreVoltageModeItems
            // Both the current and the default mode are matched against raw row 0. The matching
            // row's display text is shown in realCoreVoltageModeStr, and its index is also written
            // to realSVID.
            if (this.chipset.CoreVoltageModelist != null)
            {
                string cvm = this.chipset.CoreVoltageMode.ToString();
                string defcvm = this.chipset.defCoreVoltageMode.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.CoreVoltageModelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreVoltageModeBox.Items.Add(this.chipset.CoreVoltageModelist[1, i]);
                    if (cvm == this.chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreVoltageModeBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreVoltageModeBox.SaveIndex();
                        this.realSVID = j;
                        VoltagePage.voltagepage.realCoreVoltageModeStr.Text = this.chipset.CoreVoltageModelist[1, i].ToString();
                    }
                    if (defcvm == this.chipset.CoreVoltageModelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreVoltageModeBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion
            #region CoreExtraVoltageItems
            // Both values are reparsed as decimals and reformatted to three decimals. For example,
            // "1.2" becomes "1.200". Decimal.MaxValue, which CoreVoltageTemplate shows as Auto, is
            // left unformatted. A string that fails to parse becomes 0 and so takes the path for
            // values below 0.05.
            if (this.chipset.CoreExtraVoltagelist != null)
            {
                string cev = this.chipset.CoreExtraVoltage.ToString();
                string defcev = this.chipset.defCoreExtraVoltage.ToString();
                int j = 0;
                int set05 = 1;
                decimal cevd = 0; decimal defcevd = 0;
                Decimal.TryParse(defcev, out defcevd);
                if (defcevd != Decimal.MaxValue)
                {
                    defcev = String.Format("{0:0.000}", defcevd);
                }
                Decimal.TryParse(cev, out cevd);
                if (cevd != Decimal.MaxValue)
                {
                    cev = string.Format("{0:0.000}", cevd);
                }

                // A value below 0.05 selects an exact match from row 0 when one exists. Otherwise
                // it selects the row whose raw value is 0.05, or index 1 if no such row exists.
                // For example, 0.02 with 0.05 at index 3 selects 3.
                if (cevd < 0.05M)
                {
                    bool isset = false;
                    decimal temp = 0M;
                    for (int i = 0; i < this.chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(this.chipset.CoreExtraVoltagelist[0, i].ToString(), out temp);
                        if (temp == 0.05M) { set05 = i; }
                    }
                    for (int i = 0; i < this.chipset.CoreExtraVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(this.chipset.CoreExtraVoltagelist[0, i].ToString(), out temp);
                        if (cevd == temp)
                        {
                            isset = true;
                            j = i;
                            break;
                        }
                    }
                    if (isset == false)
                        j = set05;

                    VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                    MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(this.chipset.CoreExtraVoltage);
                }

                // For values of 0.05 or more, the current value is matched numerically against row
                // 0, which includes the Decimal.MaxValue entry. The default is matched as a
                // string, so only row-0 entries whose ToString has exactly three decimals can
                // match it.
                j = 0;
                for (int i = 0; i < this.chipset.CoreExtraVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Add(this.chipset.CoreExtraVoltagelist[1, i]);
                    if (cevd >= 0.05M && Convert.ToDecimal(cev) == Convert.ToDecimal(this.chipset.CoreExtraVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreExtraVoltageBox.SaveIndex();
                        MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(this.chipset.CoreExtraVoltage);
                    }
                    if (defcev == this.chipset.CoreExtraVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreExtraVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }

                // The value cell follows features.CoreExtraVoltage through the converter. For
                // example, 1.25 is shown as "  1.250V" and Decimal.MaxValue as the Auto text.
                Binding bf = new Binding()
                {
                    Source = MainWindow.features,
                    Path = new PropertyPath("CoreExtraVoltage"),
                    Converter = this.corevoltageconverter
                };
                VoltagePage.voltagepage.realCoreExtraVoltageStr.SetBinding(TextBlock.TextProperty, bf);
            }
            #endregion
            #region CoreOverrideVoltateItems
            // Works like the extra voltage block, except that the second loop matches the current
            // value at any size. A value below 0.05 that exists in row 0 is therefore selected
            // twice.
            if (this.chipset.CoreOverrideVoltagelist != null)
            {
                string cov = this.chipset.CoreOverrideVoltage.ToString();
                string defcov = this.chipset.defCoreOverrideVoltage.ToString();
                int j = 0;
                int set05 = 1;
                decimal cevd = 0; decimal defcevd = 0;
                Decimal.TryParse(defcov, out defcevd);
                if (defcevd != Decimal.MaxValue)
                {
                    defcov = String.Format("{0:0.000}", defcevd);
                }
                Decimal.TryParse(cov, out cevd);
                if (cevd != Decimal.MaxValue)
                {
                    cov = string.Format("{0:0.000}", cevd);
                }

                if (cevd < 0.05M)
                {
                    bool isset = false;
                    decimal temp = 0M;
                    for (int i = 0; i < this.chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(this.chipset.CoreOverrideVoltagelist[0, i].ToString(), out temp);
                        if (temp == 0.05M) { set05 = i; }
                    }
                    for (int i = 0; i < this.chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                    {
                        decimal.TryParse(this.chipset.CoreOverrideVoltagelist[0, i].ToString(), out temp);
                        if (cevd == temp)
                        {
                            isset = true;
                            j = i;
                            break;
                        }
                    }

                    if (isset == false)
                        j = set05;

                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = j;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = j;
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                    MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(this.chipset.CoreOverrideVoltage);
                }
                j = 0;
                for (int i = 0; i < this.chipset.CoreOverrideVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Add(this.chipset.CoreOverrideVoltagelist[1, i]);
                    if (Convert.ToDecimal(cov) == Convert.ToDecimal(this.chipset.CoreOverrideVoltagelist[0, i]))
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = j;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.SaveIndex();
                        MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(this.chipset.CoreOverrideVoltage);
                    }
                    if (defcov == this.chipset.CoreOverrideVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }

                Binding bf = new Binding()
                {
                    Source = MainWindow.features,
                    Path = new PropertyPath("CoreOverrideVoltage"),
                    Converter = this.corevoltageconverter
                };
                VoltagePage.voltagepage.realCoreOverrideVoltageStr.SetBinding(TextBlock.TextProperty, bf);
            }
            #endregion
            #region SvidItems
            // The current and default SVID values are matched against raw row 0. A match also sets
            // realSVID and features.SVID to that row's display text.
            if (this.chipset.SVIDVoltagelist != null)
            {
                string svid = this.chipset.SVIDVoltage.ToString();
                string s_svid = this.chipset.defSVIDVoltage.ToString();
                int j = 0;
                for (int i = 0; i < this.chipset.SVIDVoltagelist.GetLength(1); i++)
                {
                    VoltagePage.voltagepage.SVIDBox.Items.Add(this.chipset.SVIDVoltagelist[1, i]);
                    if (svid == this.chipset.SVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.SelectedIndex = j;
                        VoltagePage.voltagepage.SVIDBox.oldSelectedIndex = j;
                        VoltagePage.voltagepage.SVIDBox.SaveIndex();
                        this.realSVID = j;
                        MainWindow.features.SVID = this.chipset.SVIDVoltagelist[1, i].ToString();
                    }
                    if (s_svid == this.chipset.SVIDVoltagelist[0, i].ToString())
                    {
                        VoltagePage.voltagepage.SVIDBox.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
            #endregion

            // Runs after every box is filled so the enabled and greyed states match the loaded
            // core voltage mode.
            CoreVoltageModeBox_ConnectTo();

            decimal vol;
            #region VPP
            vol = 0;
            // After the box is filled, the live value is read back and stored scaled by 1/1000.
            // For example, a reading of 1200 is stored as 1.2.
            VoltageItemsInit(ref this.chipset.VPPVoltagelist, this.chipset.VPPVoltage, this.chipset.defVPPVoltage, ref VoltagePage.voltagepage.VPPBox);
            SWSMI.Read(0x2205, out vol);
            MainWindow.features.VPP = vol / 1000;
            #endregion
            #region CPUPLL
            VoltageItemsInit(ref this.chipset.CPUPLLVoltagelist, this.chipset.CPUPLLVoltage, this.chipset.defCPUPLLVoltage, ref VoltagePage.voltagepage.CPUPLLBox);
            SWSMI.Read(0x3D, out vol);
            MainWindow.features.CPUPLL = vol / 1000;
            #endregion
            #region VCCDMI
            VoltageItemsInit(ref this.chipset.VCCDMIVoltagelist, this.chipset.VCCDMIVoltage, this.chipset.defVCCDMIVoltage, ref VoltagePage.voltagepage.VCCDMIBox);
            SWSMI.Read(0x2203, out vol);
            MainWindow.features.VCCDMI = vol / 1000;
            #endregion
            #region VCCST
            VoltageItemsInit(ref this.chipset.VCCSTVoltagelist, this.chipset.VCCSTVoltage, this.chipset.defVCCSTVoltage, ref VoltagePage.voltagepage.VCCSTBox);
            SWSMI.Read(0x2201, out vol);
            MainWindow.features.VCCST = vol / 1000;
            #endregion
            #region VCCPLL
            VoltageItemsInit(ref this.chipset.VCCPLLVoltagelist, this.chipset.VCCPLLVoltage, this.chipset.defVCCPLLVoltage, ref VoltagePage.voltagepage.VCCPLLBox);
            SWSMI.Read(0x2200, out vol);
            MainWindow.features.VCCPLL = vol / 1000;
            #endregion
            #region VPCH18
            // VPCH18Box was already filled in the PCH18Items region, so only the live value is
            // read here.
            SWSMI.Read(0x2202, out vol);
            MainWindow.features.VPCH18 = vol / 1000;
            #endregion
            #endregion
        }

        /// <summary>
        /// Enables the rows that belong to the chosen core voltage mode and greys out the others.
        /// At index 0 the SVID and override rows are disabled and the extra voltage row is enabled,
        /// and index 1 does the reverse. Any other index leaves the states unchanged.
        /// </summary>
        private void CoreVoltageModeBox_ConnectTo()
        {
            if (VoltagePage.voltagepage.CoreVoltageModeBox != null)
            {
                if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 0)
                {
                    // Auto
                    try
                    {
                        VoltagePage.voltagepage.SVIDStr.Foreground =
                        VoltagePage.voltagepage.realSVIDStr.Foreground =
                        VoltagePage.voltagepage.CoreOverrideVoltageStr.Foreground =
                        VoltagePage.voltagepage.realCoreOverrideVoltageStr.Foreground
                            = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                        VoltagePage.voltagepage.SVIDBox.IsEnabled =
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.IsEnabled =
                            false;

                        VoltagePage.voltagepage.CoreExtraVoltageStr.Foreground =
                        VoltagePage.voltagepage.realCoreExtraVoltageStr.Foreground
                            = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        VoltagePage.voltagepage.CoreExtraVoltageBox.IsEnabled =
                            true;
                    }
                    catch { }
                }
                else if (VoltagePage.voltagepage.CoreVoltageModeBox.SelectedIndex == 1)
                {
                    // Dynamic
                    try
                    {
                        VoltagePage.voltagepage.SVIDStr.Foreground =
                        VoltagePage.voltagepage.realSVIDStr.Foreground =
                        VoltagePage.voltagepage.CoreOverrideVoltageStr.Foreground =
                        VoltagePage.voltagepage.realCoreOverrideVoltageStr.Foreground
                            = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        VoltagePage.voltagepage.SVIDBox.IsEnabled =
                        VoltagePage.voltagepage.CoreOverrideVoltageBox.IsEnabled =
                            true;

                        VoltagePage.voltagepage.CoreExtraVoltageStr.Foreground =
                        VoltagePage.voltagepage.realCoreExtraVoltageStr.Foreground
                            = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                        VoltagePage.voltagepage.CoreExtraVoltageBox.IsEnabled =
                            false;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Adds every display entry from row 1 of the list to the box. The current value is matched
        /// against row 1 text and the default against row 0 text, and matching sets SelectedIndex,
        /// oldSelectedIndex and the saved index. A null list leaves the box empty.
        /// </summary>
        private void VoltageItemsInit(ref object[,] list, object obj, object defobj, ref MiscLIB.MyComboBox box)
        {
            if (list != null)
            {
                string vol = obj.ToString();
                string defvol = defobj.ToString();
                int j = 0;
                for (int i = 0; i < list.GetLength(1); i++)
                {
                    box.Items.Add(list[1, i]);
                    if (vol == list[1, i].ToString())
                    {
                        box.SelectedIndex = j;
                        box.oldSelectedIndex = j;
                        box.SaveIndex();
                    }
                    if (defvol == list[0, i].ToString())
                    {
                        box.DefaultSelectedIndex = j;
                    }
                    j++;
                }
            }
        }

        /// <summary>
        /// Compares two values as integers after converting each to text. Text that does not parse
        /// becomes 0, so two non-numeric values compare equal. A null argument throws from
        /// ToString.
        /// </summary>
        private bool IntEqual(object objA, object objB)
        {
            int intA = 0, intB = 0;
            int.TryParse(objA.ToString(), out intA);
            int.TryParse(objB.ToString(), out intB);
            if (intA == intB) return true;
            else return false;
        }
        #endregion

        internal override void VCPUSetting(int index, double invalue)
        {
        }

        /// <summary>
        /// An invalue of -1 selects the automatic path, and any other value selects the fixed path.
        /// With prechange set, nothing is written and the method only reports the branch's answer:
        /// true when the SVID value is 1 or the GT mode equals the first mode entry. Every call
        /// that writes returns false.
        /// </summary>
        internal override bool VCPUGTSetting(int index, double invalue, bool prechange = false)
        {
            if (invalue == -1)
            {
                Decimal optstatus = Decimal.One;
                // A failed parse sets optstatus to 0, not to the initial One, so it takes the else
                // branch below.
                Decimal.TryParse(MainWindow.MainWin.chipset.SVIDVoltage.ToString(), out optstatus);
                // Function Auto => Only OC via OS, svid = 1. Turn off 0x15, set Userbenchmark (optbenchmark) to 0
                if (prechange == true)
                {
                    if (optstatus == Decimal.One)
                    {
                        return true;
                    }
                    return false;
                }

                bool flag;
                // The automatic path always sends the first raw GT value to XTU before the SWSMI
                // writes.
                this.xtu.SetXTU(0x51, (decimal)this.chipset.CPUGTVoltagelist[0, 0], out flag);
                if (optstatus == Decimal.One)
                {
                    //Off 0x15
                    SWSMI.Write(0x52, 0);
                    //Off userbenchmark
                    SWSMI.Write(0x62, 0);
                }
                else
                {
                    SWSMI.Write(0x51, 0xFFFFFFFE);
                }
            }
            else // Fixed
            {
                bool flag;
                // When the GT mode equals the first mode entry, the chosen raw value goes to XTU
                // and 1 is written to both 0x52 and 0x62. Otherwise the value is also written to
                // 0x51 scaled by 1000, so 1.25 becomes 1250.
                if (this.IntEqual(this.chipset.CPUGTVoltageMode , this.chipset.CPUGTVoltageModelist[0, 0]))
                {
                    if (prechange == true)
                    {
                        return true;
                    }
                    
                    this.xtu.SetXTU(0x51, (decimal)this.chipset.CPUGTVoltagelist[0, index], out flag);
                    //Fixed Mode
                    SWSMI.Write(0x52, 1);
                    //User benchmark
                    SWSMI.Write(0x62, 1);
                }
                else
                {
                    if (prechange == true)
                    {
                        return false;
                    }

                    this.xtu.SetXTU(0x51, (decimal)this.chipset.CPUGTVoltagelist[0, index], out flag);
                    SWSMI.Write(0x51, Convert.ToUInt32(invalue * 1000));
                    //Let's always using Setup mode. So I didn't care about optbenchmark.
                    SWSMI.Write(0x62, 1);
                    //if the overcloking on Benchmark, it should show on xTU,not caused trouble.
                }
            }
            // Every call that reaches the writes ends here and returns false.
            return false;
        }

        /// <summary>
        /// Parses row 0 at index and skips everything if it is not a number. Decimal.MaxValue, the
        /// Auto value, is sent to SWSMI as 0xFFFFFFFE, but XTU always receives the unaltered table
        /// value. The same pattern repeats in VCPUIOSetting, VPCHSetting and VDIMMSetting.
        /// </summary>
        internal override void VCCSASetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.CPUSAVoltagelist[0, index].ToString(), out vol))
            {
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x25, Convert.ToUInt32(vol));
                xtu.SetXTU(0x25, (decimal)chipset.CPUSAVoltagelist[0, index], out flag);
            }
            else { }
        }
        /// <summary>
        /// Applies the IO voltage at index using the same write pattern as VCCSASetting.
        /// </summary>
        internal override void VCPUIOSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.CPUIOVoltagelist[0, index].ToString(), out vol))
            {
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x3E, Convert.ToUInt32(vol));
                xtu.SetXTU(0x3E, (decimal)chipset.CPUIOVoltagelist[0, index], out flag);
            }
            else { }
        }
        /// <summary>
        /// Applies the PCH voltage at index using the same write pattern as VCCSASetting.
        /// </summary>
        internal override void VPCHSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.PCHVoltagelist[0, index].ToString(), out vol))
            {
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x26, Convert.ToUInt32(vol));
                xtu.SetXTU(0x26, (decimal)chipset.PCHVoltagelist[0, index], out flag);
            }
            else { }
        }
        /// <summary>
        /// Applies the memory voltage at index using the same write pattern as VCCSASetting.
        /// </summary>
        internal override void VDIMMSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.MemoryVoltagelist[0, index].ToString(), out vol))
            {
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2092, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2092, (decimal)chipset.MemoryVoltagelist[0, index], out flag);
            }
            else { }
        }
        /// <summary>
        /// SWSMI receives the index itself, while XTU receives the raw value from row 0. The
        /// displayed level and realLLC are updated only when the table exists.
        /// </summary>
        internal override void LLCSetting(int index)
        {
            SWSMI.Write(0x2000, Convert.ToUInt32(index));
            
            if (this.chipset.LoadLineClist != null)
            {
                bool flag;
                this.xtu.SetXTU(0x2000, (decimal)this.chipset.LoadLineClist[0, index], out flag);
                VoltagePage.voltagepage.LLCalibration.realLLCStr = this.LLCselectitems[index].ToString();
                this.realLLC = index;
            }
        }
        /// <summary>
        /// Follows the same write pattern, but reads the value back after both writes.
        /// features.VPCH18 therefore shows what SWSMI reports, divided by 1000, rather than the
        /// requested value. The four methods that follow do the same for their own keys.
        /// </summary>
        internal override void VPCH18Setting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.PCH18Voltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x2202, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2202, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2202, (decimal)chipset.PCH18Voltagelist[0, index], out flag);
                SWSMI.Read(0x2202, out tmp);
                MainWindow.features.VPCH18 = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Writes VPP, then reads it back into features.VPP scaled by 1/1000.
        /// </summary>
        internal override void VPPSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.VPPVoltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x2205, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2205, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2205, (decimal)chipset.VPPVoltagelist[0, index], out flag);
                SWSMI.Read(0x2205, out tmp);
                MainWindow.features.VPP = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Writes CPU PLL, then reads it back into features.CPUPLL scaled by 1/1000.
        /// </summary>
        internal override void CPUPLLSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.CPUPLLVoltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x3D, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x3D, Convert.ToUInt32(vol));
                xtu.SetXTU(0x3D, (decimal)chipset.CPUPLLVoltagelist[0, index], out flag);
                SWSMI.Read(0x3D, out tmp);
                MainWindow.features.CPUPLL = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Writes VCC DMI, then reads it back into features.VCCDMI scaled by 1/1000.
        /// </summary>
        internal override void VCCDMISetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.VCCDMIVoltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x2203, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2203, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2203, (decimal)chipset.VCCDMIVoltagelist[0, index], out flag);
                SWSMI.Read(0x2203, out tmp);
                MainWindow.features.VCCDMI = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Writes Vcc ST, then reads it back into features.VCCST scaled by 1/1000.
        /// </summary>
        internal override void VCCSTSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.VCCSTVoltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x2201, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2201, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2201, (decimal)chipset.VCCSTVoltagelist[0, index], out flag);
                SWSMI.Read(0x2201, out tmp);
                MainWindow.features.VCCST = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Writes Vcc PLL, then reads it back into features.VCCPLL scaled by 1/1000.
        /// </summary>
        internal override void VCCPLLSetting(int index)
        {
            bool flag;
            decimal vol;
            if (decimal.TryParse(chipset.VCCPLLVoltagelist[0, index].ToString(), out vol))
            {
                decimal tmp;
                SWSMI.Read(0x2200, out tmp);
                if (vol == Decimal.MaxValue) vol = 0xFFFFFFFE;
                SWSMI.Write(0x2200, Convert.ToUInt32(vol));
                xtu.SetXTU(0x2200, (decimal)chipset.VCCPLLVoltagelist[0, index], out flag);
                SWSMI.Read(0x2200, out tmp);
                MainWindow.features.VCCPLL = tmp / 1000;
            }
            else { }
        }
        /// <summary>
        /// Ramps BCLK from the BIOS setting, not from the current value, toward freq one step at a
        /// time, writing each step times 1000 to SWSMI. For example, BIOS 100, a step of 0.05 and a
        /// target of 100.2 give writes of 100050, 100100, 100150 and 100200. Each step sleeps 801
        /// ms on the calling thread. A target equal to the BIOS value writes nothing.
        /// </summary>
        internal override void BCLKSetting(double freq)
        {
            double biosbclk = this.cpu.BCLKBIOSsetting;
            double stepbclk = this.chipset.BCLK_step * 1000;
            this.cpu.ShowBCLKOneWay = true;
            if (freq > biosbclk)
            {
                for (double x = biosbclk * 1000 + stepbclk; x <= freq*1000; x += stepbclk)
                {
                    SWSMI.Write(1, (uint)x);
                    System.Threading.Thread.Sleep(1);
                    this.cpu.BCLKOneWay = (int)x;
                    System.Threading.Thread.Sleep(800);
                }
            }
            else if (freq < biosbclk)
            {
                for (double x = biosbclk * 1000 - stepbclk; x >= freq*1000; x -= stepbclk)
                {
                    SWSMI.Write(1, (uint)x);
                    System.Threading.Thread.Sleep(1);
                    this.cpu.BCLKOneWay = (int)x;
                    System.Threading.Thread.Sleep(800);
                }
            }
            this.cpu.ShowBCLKOneWay = false;
        }
        /// <summary>
        /// These are static, so every instance shares them. A value of -1 means not read yet.
        /// </summary>
        static int PWMDC_SYS_FAN1 = -1, PWMDC_SYS_FAN2 = -1, PWMDC_SYS_FAN3 = -1;
        /// <summary>
        /// Reads the three fan registers once, then relabels the PWM2 to PWM4 texts. A fan gets the
        /// "(DC)" suffix only when its register reads 0 and its rpm is above 0. The read block runs
        /// again on each call while PWMDC_SYS_FAN1 is still -1, for example when fan 2 is NoUse.
        /// </summary>
        internal override void GetPWMDCStatus()
        {
            if (PWMDC_SYS_FAN1 == -1)
            {
                if (this.sio.FAN_mode[2] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xFD6D06D0, 1, 1);
                }
                if (this.sio.FAN_mode[3] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xFD6D06C0, 1, 1);
                }
                if (this.sio.FAN_mode[4] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xFD6D06E0, 1, 1);
                }
            }
            
            // BeginInvoke queues the label update on the UI thread and returns without waiting.
            // This lets the method be called from a non-UI thread.
            MainWindow.MainWin.Dispatcher.BeginInvoke ((Action)(() =>
            {
                if (PWMDC_SYS_FAN1 == 0 && this.sio.FANrpm[2] > 0)
                {
                    MainWindow.MainWin.PWM2.Text = "SYS_FAN1 (DC)";
                }else
                {
                    MainWindow.MainWin.PWM2.Text = "SYS_FAN1";
                }
                if (PWMDC_SYS_FAN2 == 0 && this.sio.FANrpm[3] > 0)
                {
                    MainWindow.MainWin.PWM3.Text = "SYS_FAN2 (DC)";
                }else
                {
                    MainWindow.MainWin.PWM3.Text = "SYS_FAN2";
                }
                if (PWMDC_SYS_FAN3 == 0 && this.sio.FANrpm[4] > 0)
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
        /// Translates the first (and for LLC also the last) item of each voltage box while keeping
        /// its selection. The handler is detached around each replacement, so the selection change
        /// caused by swapping an item cannot trigger the warning or rollback logic.
        /// </summary>
        internal override void MultiLanguageSetting()
        {
            //SVIDBox
            VoltagePage.voltagepage.SVIDBox.SelectionChanged -= Voltage_SelectionChanged;
            int selected = VoltagePage.voltagepage.SVIDBox.SelectedIndex;
            // SVIDBox is assumed to hold at least two items, because there is no count check here,
            // unlike for the other boxes.
            VoltagePage.voltagepage.SVIDBox.Items[0] = VoltagePage.voltagepage.LANG_Disable;
            VoltagePage.voltagepage.SVIDBox.Items[1] = VoltagePage.voltagepage.LANG_Enable;
            VoltagePage.voltagepage.SVIDBox.SelectedIndex = selected;
            MainWindow.features.SVID 
                = VoltagePage.voltagepage.SVIDBox.Items[this.realSVID].ToString();
            VoltagePage.voltagepage.SVIDBox.SelectionChanged += Voltage_SelectionChanged;

            //LLCbox
            VoltagePage.voltagepage.LLCBox.SelectionChanged -= Voltage_SelectionChanged;
            if (VoltagePage.voltagepage.LLCBox.Items.Count > 0)
            {
                // The translated names are stored in LLCselectitems as well, so later LLCSetting
                // calls show the translated text.
                this.LLCselectitems[0] = VoltagePage.voltagepage.LANG_Disable;
                this.LLCselectitems[this.LLCselectitems.Length - 1] = VoltagePage.voltagepage.LANG_Auto;
                int index = VoltagePage.voltagepage.LLCBox.SelectedIndex;
                VoltagePage.voltagepage.LLCBox.Items[0] = this.LLCselectitems[0];
                VoltagePage.voltagepage.LLCBox.Items[this.LLCselectitems.Length - 1] = this.LLCselectitems[this.LLCselectitems.Length - 1];
                VoltagePage.voltagepage.LLCBox.SelectedIndex = index;
                VoltagePage.voltagepage.LLCalibration.realLLCStr = this.LLCselectitems[this.realLLC].ToString();
            }
            VoltagePage.voltagepage.LLCBox.SelectionChanged += Voltage_SelectionChanged;

            //CoreExtraVoltage
            VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
            if (VoltagePage.voltagepage.CoreExtraVoltageBox.Items.Count > 0)
            {
                int index = VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreExtraVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreExtraVoltageBox.SelectedIndex = index;
                MainWindow.features.CoreExtraVoltage = Convert.ToDecimal(this.chipset.CoreExtraVoltage);
            }
            VoltagePage.voltagepage.CoreExtraVoltageBox.SelectionChanged += Voltage_SelectionChanged;

            //CoreOverrideVoltage
            VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged -= Voltage_SelectionChanged;
            if (VoltagePage.voltagepage.CoreOverrideVoltageBox.Items.Count > 0)
            {
                int index = VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectedIndex = index;
                MainWindow.features.CoreOverrideVoltage = Convert.ToDecimal(this.chipset.CoreOverrideVoltage);
            }
            VoltagePage.voltagepage.CoreOverrideVoltageBox.SelectionChanged += Voltage_SelectionChanged;

            //VCPUGTBox
            VoltagePage.voltagepage.VCPUGTBox.SelectionChanged -= Voltage_SelectionChanged;
            if (VoltagePage.voltagepage.VCPUGTBox.Items.Count > 0)
            {
                int index = VoltagePage.voltagepage.VCPUGTBox.SelectedIndex;
                VoltagePage.voltagepage.VCPUGTBox.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                VoltagePage.voltagepage.VCPUGTBox.SelectedIndex = index;
            }
            VoltagePage.voltagepage.VCPUGTBox.SelectionChanged += Voltage_SelectionChanged;

            //Other box
            MiscLIB.MyComboBox[] listboxes = new MiscLIB.MyComboBox[]
                {   VoltagePage.voltagepage.VDIMMBox,
                    VoltagePage.voltagepage.VPPBox,
                    VoltagePage.voltagepage.CPUPLLBox,
                    VoltagePage.voltagepage.VCPUIOBox,
                    VoltagePage.voltagepage.VCPUSABox,
                    VoltagePage.voltagepage.VCCDMIBox,
                    VoltagePage.voltagepage.VCCSTBox,
                    VoltagePage.voltagepage.VCCPLLBox,
                    VoltagePage.voltagepage.VPCHBox,
                    VoltagePage.voltagepage.VPCH18Box
                };

            foreach (MiscLIB.MyComboBox obj in listboxes)
            {
                if (obj.Items.Count > 0)
                {
                    obj.SelectionChanged -= Voltage_SelectionChanged;
                    int index = obj.SelectedIndex;
                    obj.Items[0] = VoltagePage.voltagepage.LANG_Auto;
                    obj.SelectedIndex = index;
                    obj.SelectionChanged += Voltage_SelectionChanged;
                }
            }

            //Other textblock
            TextBlock[] numberlabels = new TextBlock[]
                {
                    VoltagePage.voltagepage.realVPPStr,
                    VoltagePage.voltagepage.realCPUPLLStr,
                    VoltagePage.voltagepage.realVCPUIOStr,
                    VoltagePage.voltagepage.realVCPUSAStr,
                    VoltagePage.voltagepage.realVCCDMIStr,
                    VoltagePage.voltagepage.realVCCSTStr,
                    VoltagePage.voltagepage.realVCCPLLStr,
                    VoltagePage.voltagepage.realVPCHStr,
                    VoltagePage.voltagepage.realVPCH18Str
                };
            // The last character, the unit "V", is dropped before parsing. Any cell that is not
            // then a number is set to the current Auto text. For example, "1.200V" is kept, while
            // an earlier "Auto" fails to parse as "Aut" and is retranslated.
            foreach (TextBlock obj in numberlabels)
            {
                string content = obj.Text.Substring(0, obj.Text.Length - 1);
                decimal value = 0;
                if (!decimal.TryParse(content, out value))
                    obj.Text = VoltagePage.voltagepage.LANG_Auto;
            }
        }

        internal override void ShowVRMTemperature()
        {
            
        }
        
        //消費功耗優化設定
        const uint SVID_VR_HANDLE = 0x18;
        /// <summary>
        /// Only the first member is given a value, so the others follow as 6, 7 and 8.
        /// </summary>
        public enum BIOSMailboxSubCommands : int
        {
            GET_MAX_ICC = 0x5,
            SET_MAX_ICC,
            GET_VR_VOLTAGE_LIMIT,
            SET_VR_VOLTAGE_LIMIT,
        }

        /// <summary>
        /// These are the levels IsAdvCPUOCSetting tests against and SetPowerLimit writes. PL1OC is
        /// 0x8500 and PL2OC is 0x8640.
        /// </summary>
        private const uint PL1OC = 34048;
        private const uint PL2OC = 34368;
        private const uint VRCurrentLimitOC = 1023;
        private const uint VRVoltageLimitOC = 65528;

        /// <summary>
        /// Values cached by IsAdvCPUOCSetting. SetPowerLimit compares against them, so it should
        /// run after IsAdvCPUOCSetting; otherwise all four are 0 and every write happens.
        /// </summary>
        private uint PL1;
        private uint PL2;
        private uint VRCurrentLimit;
        private uint VRVoltageLimit;
        /// <summary>
        /// Reads the two values from the MSR and the two mailbox values. It returns true only when
        /// all four are at or above their OC constants. The four readings are also cached for
        /// SetPowerLimit.
        /// </summary>
        private bool IsAdvCPUOCSetting()
        {
            bool flag = false;
            uint RegEax1 = 0;
            uint RegEax2 = 0;

            WinIO.RDMSR(0x610, ref RegEax1, ref RegEax2);
            // Only the low 16 bits of each register half are kept and compared.
            this.PL1 = RegEax1 & 0xFFFF;
            this.PL2 = RegEax2 & 0xFFFF;
            this.chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_MAX_ICC, 0x0, out this.VRCurrentLimit);
            this.chipset.GetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.GET_VR_VOLTAGE_LIMIT, 0x0, out this.VRVoltageLimit);

            if (this.PL1 >= PL1OC && this.PL2 >= PL2OC && this.VRCurrentLimit >= VRCurrentLimitOC && this.VRVoltageLimit >= VRVoltageLimitOC)
                flag = true;
            else
                flag = false;

            return flag;
        }
        private void SetPowerLimit()
        {
            //Advanced CPU OC切換至ActiveOC
            if (this.PL1 != PL1OC || this.PL2 != PL2OC)
            {
                // The low 16 bits of eax and edx are 0x8500 and 0x8640, which equal PL1OC and
                // PL2OC. A later IsAdvCPUOCSetting therefore reads them back as matching.
                uint eax = 0xDD8500, edx = 0x428640;
                WinIO.WRMSR(0x610, eax, edx);
            }
            if (this.VRCurrentLimit != VRCurrentLimitOC)
            {
                // Each limit is written only when the cached reading differs from its OC constant.
                this.chipset.SetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.SET_MAX_ICC, 0x0, VRCurrentLimitOC);
            }
            if (this.VRVoltageLimit != VRVoltageLimitOC)
            {
                this.chipset.SetBIOSMailbox(SVID_VR_HANDLE, (uint)BIOSMailboxSubCommands.SET_VR_VOLTAGE_LIMIT, 0x0, VRVoltageLimitOC);
            }
        }
        /// <summary>
        /// 2 is written to SWSMI key 0x2204 only when the value read there is not already 2, so a
        /// repeated call causes no extra write.
        /// </summary>
        internal override void CPUCoreRatioSetting()
        {
            decimal CPUCoreRatio=Decimal.Zero;
            SWSMI.Read(0x2204, out CPUCoreRatio);
            if (CPUCoreRatio != 0x2)
            {
                SWSMI.Write(0x2204,0x2);
                
            }
        }

        /// <summary>
        /// One-way converter for the core voltage cells. Decimal.MaxValue is shown as the Auto
        /// text, and any other value as a three-decimal number padded to 7 characters followed by
        /// V.
        /// </summary>
        [ValueConversion(typeof(string), typeof(string))]
        public class CoreVoltageTemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                decimal vol;
                // The input is reparsed from its text. Text that fails to parse becomes 0 and is
                // shown as "  0.000V". A null input throws from ToString.
                decimal.TryParse(invalue.ToString(), out vol);
                if (vol == Decimal.MaxValue)
                    return string.Format("{0}", VoltagePage.voltagepage.LANG_Auto);
                return string.Format("{0,7:0.000}V", vol);
            }
            /// <summary>
            /// Returning null means the displayed text is never converted back into the source.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }
        }
    }
}
