/*
 * Builds a WPF page that lists the installed memory modules and, on overclock-capable boards,
 * shows and edits memory timings. Page_Initial picks one of three setups from Features flags: a
 * server slot table, a plain slot table for boards without overclocking, or the full timing page.
 * The slot tables are drawn row by row through AddTextBlockToMemoryCanvasForNonOC and filled from
 * the WMI class Win32_PhysicalMemory. On the timing page, a selection change in a timing box flows
 * through SetVARbyBox into the shared Chipset object. Save, Load and Apply all work from that
 * object's values, and the Show/Refresh methods display them. Page_Loaded runs
 * Reload_MultiLanguage, which must cache the localized "Auto" word before it redraws any timing
 * text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Management;
using System.Windows.Media;
using System.Windows.Documents;
using VellaTia.HardwareFeatures;
using VellaTia.Chipset;
using VellaTia.PCH;

namespace VellaTia
{
    public partial class MemoryPage : Page, MyPage
    {
        /// <summary>
        /// Static handle to the last page built. The constructor sets it and page() returns it, so
        /// other code reaches this page through MemoryPage.memorypage rather than through a
        /// reference passed to it.
        /// </summary>
        public static MemoryPage memorypage;
        /// <summary>
        /// Taken from MainWindow.MainWin in the constructor. Every timing value, list, default and
        /// register read on this page goes through this one object. That is why a value a box
        /// writes is the same value that Save, ShowrealTiming and Apply later use.
        /// </summary>
        private Chipset.Chipset chipset;
        /// <summary>
        /// Also taken from MainWindow.MainWin. In this file only the DIMM hover tag reads it,
        /// through its SMB slot order, population, raw card and DRAM maker tables.
        /// </summary>
        private PCH.PCH pch;

        /// <summary>
        /// Built in Reload_MultiLanguage only when overclocking is supported and the board is not a
        /// server board. Otherwise it stays null, and Page_Loaded then puts that null into the main
        /// help viewer.
        /// </summary>
        private TextBlock HelpNoteStr;
        /// <summary>
        /// Localized words read from resources. LANG_Auto is what ConvertTimingString,
        /// ConverttWRString and ConvertForAutoString return for non-numeric or sentinel input, so
        /// it must be loaded before any of them runs.
        /// </summary>
        public string LANG_Auto, LANG_Disable, LANG_Enable;
        public TextBlock EXPOProfileStr;
        public MiscLIB.MyComboBox EXPOProfileBox;
        /// <summary>
        /// Label cells for each timing row. This file never assigns these timing fields; it only
        /// reads them. Each one is null-checked before use because a given board may not expose
        /// every timing.
        /// </summary>
        public TextBlock RealtimeMemoryTimingStr, tCLStr, tRCDStr, tRPStr, tRASStr, tWRStr, tRFCStr, tRRDStr, tWTRStr, tRTPStr, tFAWStr, tCWLStr, tREFIStr, tRCStr, tCMDRateStr;
        /// <summary>
        /// Cells for the value currently in effect. ShowrealTiming fills them from the chipset, and
        /// RefreshrealTiming re-runs some of them through ConvertTimingString after a language
        /// change.
        /// </summary>
        public TextBlock realRealtimeMemoryTimingStr, realtCLStr, realtRCDStr, realtRPStr, realtRASStr, realtWRStr, realtRFCStr, realtRRDStr, realtWTRStr, realtRTPStr, realtFAWStr, realtCWLStr, realtREFIStr, realtRCStr, realtCMDRateStr;
        /// <summary>
        /// Editable timing boxes. SetVARbyBox picks the chipset value to write by each box's Name
        /// string, such as "tCLBox", not by which field holds the box. A renamed box therefore
        /// stops writing anything.
        /// </summary>
        public MiscLIB.MyComboBox RealtimeMemoryTimingBox, tCLBox, tRCDBox, tRPBox, tRASBox, tWRBox, tRFCBox, tRRDBox, tWTRBox, tRTPBox, tFAWBox, tCWLBox, tREFIBox, tRCBox, tCMDRateBox;
        /// <summary>
        /// Default-value cells, filled by ShowdefTiming from the chipset's deft values.
        /// </summary>
        public TextBlock deftCLStr, deftRCDStr, deftRPStr, deftRASStr, deftWRStr, deftRFCStr, deftRRDStr, deftWTRStr, deftRTPStr, deftFAWStr, deftCWLStr, deftREFIStr, deftRCStr, deftCMDRateStr;
        public TextBlock customtCLStr, customtRCDStr, customtRPStr, customtRASStr, customtWRStr, customtRFCStr, customtRRDStr, customtWTRStr, customtRTPStr, customtFAWStr, customtCWLStr, customtREFIStr, customtRCStr, customtCMDRateStr;
        public TextBlock XMP1tCLStr, XMP1tRCDStr, XMP1tRPStr, XMP1tRASStr, XMP1tWRStr, XMP1tRFCStr, XMP1tRRDStr, XMP1tWTRStr, XMP1tRTPStr, XMP1tFAWStr, XMP1tCWLStr, XMP1tREFIStr, XMP1tRCStr, XMP1tCMDRateStr;
        public TextBlock XMP2tCLStr, XMP2tRCDStr, XMP2tRPStr, XMP2tRASStr, XMP2tWRStr, XMP2tRFCStr, XMP2tRRDStr, XMP2tWTRStr, XMP2tRTPStr, XMP2tFAWStr, XMP2tCWLStr, XMP2tREFIStr, XMP2tRCStr, XMP2tCMDRateStr;
        /// <summary>
        /// Per-slot cells for the timing page. DIMMtag_MouseEnter decides which slot a cell belongs
        /// to from the first six characters of its Name, for example "DIMMA1". Every hover-wired
        /// cell's name must keep that prefix.
        /// </summary>
        public TextBlock DIMMA1Str, DIMMA1Size, DIMMA1Manu, DIMMA1PartNo, DIMMA1Freq, DIMMA1XMP1, DIMMA1XMP2;
        public TextBlock DIMMA2Str, DIMMA2Size, DIMMA2Manu, DIMMA2PartNo, DIMMA2Freq, DIMMA2XMP1, DIMMA2XMP2;
        public TextBlock DIMMB1Str, DIMMB1Size, DIMMB1Manu, DIMMB1PartNo, DIMMB1Freq, DIMMB1XMP1, DIMMB1XMP2;
        public TextBlock DIMMB2Str, DIMMB2Size, DIMMB2Manu, DIMMB2PartNo, DIMMB2Freq, DIMMB2XMP1, DIMMB2XMP2;
        public TextBlock DIMMC1Str, DIMMC1Size, DIMMC1Manu, DIMMC1PartNo, DIMMC1Freq, DIMMC1XMP1, DIMMC1XMP2;
        public TextBlock DIMMC2Str, DIMMC2Size, DIMMC2Manu, DIMMC2PartNo, DIMMC2Freq, DIMMC2XMP1, DIMMC2XMP2;
        public TextBlock DIMMD1Str, DIMMD1Size, DIMMD1Manu, DIMMD1PartNo, DIMMD1Freq, DIMMD1XMP1, DIMMD1XMP2;
        public TextBlock DIMMD2Str, DIMMD2Size, DIMMD2Manu, DIMMD2PartNo, DIMMD2Freq, DIMMD2XMP1, DIMMD2XMP2;
        /// <summary>
        /// Scratch table shared by SetVARbyBox and IteminList. SetVARbyBox points it at the list
        /// for the box it is handling, and IteminList then searches it. So IteminList only gives a
        /// meaningful result right after that assignment.
        /// </summary>
        private object[,] alist;
        /// <summary>
        /// Slot-table cells created at run time by AddTextBlockToMemoryCanvasForNonOC through ref
        /// parameters. A slot's label, size and manufacturer cells stay null unless the chosen
        /// layout adds a row for that slot.
        /// </summary>
        public TextBlock ServerDIMMA1Str, ServerDIMMA2Str, ServerDIMMB1Str, ServerDIMMB2Str, ServerDIMMC1Str, ServerDIMMC2Str, ServerDIMMD1Str, ServerDIMMD2Str;
        public TextBlock ServerDIMME1Str, ServerDIMME2Str, ServerDIMMF1Str, ServerDIMMF2Str, ServerDIMMG1Str, ServerDIMMG2Str, ServerDIMMH1Str, ServerDIMMH2Str;
        public TextBlock ServerDIMMA1Size, ServerDIMMA2Size, ServerDIMMB1Size, ServerDIMMB2Size, ServerDIMMC1Size, ServerDIMMC2Size, ServerDIMMD1Size, ServerDIMMD2Size;
        public TextBlock ServerDIMME1Size, ServerDIMME2Size, ServerDIMMF1Size, ServerDIMMF2Size, ServerDIMMG1Size, ServerDIMMG2Size, ServerDIMMH1Size, ServerDIMMH2Size;
        public TextBlock ServerDIMMA1Manufacturer, ServerDIMMA2Manufacturer, ServerDIMMB1Manufacturer, ServerDIMMB2Manufacturer, ServerDIMMC1Manufacturer, ServerDIMMC2Manufacturer, ServerDIMMD1Manufacturer, ServerDIMMD2Manufacturer;
        public TextBlock ServerDIMME1Manufacturer, ServerDIMME2Manufacturer, ServerDIMMF1Manufacturer, ServerDIMMF2Manufacturer, ServerDIMMG1Manufacturer, ServerDIMMG2Manufacturer, ServerDIMMH1Manufacturer, ServerDIMMH2Manufacturer;
        public MsgDialog warningDialog;
        public string LANG_Warning, LANG_Yes, LANG_No;
        public string LANG_TakeEffectAfter, LANG_Apply;

        /// <summary>
        /// Next free row on MemoryCanvas for AddTextBlockToMemoryCanvasForNonOC. Row 0 gets header
        /// styling. Incrementing it between two calls leaves an empty row as a visual gap.
        /// </summary>
        int MemoryCanvasRow;

        public MemoryPage()
        {

            // Reset before Page_Initial so that the first row drawn gets index 0 and the header
            // styling.
            MemoryCanvasRow = 0;
            // Published before InitializeComponent and Page_Initial. Anything called during setup
            // that reads MemoryPage.memorypage therefore already sees this instance.
            memorypage = this;
            chipset = MainWindow.MainWin.chipset;
            pch = MainWindow.MainWin.pch;
            // InitializeComponent must come before Page_Initial, because Page_Initial reads and
            // changes XAML elements such as MemoryCanvas, DIMMCanvas and the four buttons.
            InitializeComponent();
            Page_Initial();
        }

        //server board add for 8 dimm or 16 dimm
        private void AddTextBlockToMemoryCanvasForNonOC(ref TextBlock txtblock1, String txt1, int gap1, ref TextBlock txtblock2, int gap2, ref TextBlock txtblock3, SolidColorBrush backbrush)
        {
            // Draws one table row of three TextBlocks: a label at the page's left margin, then two
            // blank cells at offsets gap1 and gap2 that the caller fills in. The vertical position
            // is BasicYRadix + MemoryCanvasRow * Step. With the default base of 36 and step of 25,
            // row 3 sits at 36 + 75 = 111.
            int BasicXRadix = MainWindow.PageFirstLeft;
            int BasicYRadix = 36;
            int Step = 25;
            double FontSize = 18;
            // Sixteen slots plus a header and a gap row need a tighter grid. Base 33, step 20 and
            // font size 16 put row 17, the last one, at 33 + 340 = 373, inside the 450 canvas
            // height Page_Initial sets for that case.
            if (Features.ServerDIMMSlotNum == 16)
            {
                //for 16 dimm
                BasicYRadix = 33;
                Step = 20;
                FontSize = 16;
            }

            // The EXPO offset replaces whichever base was chosen above, including the 16-slot one,
            // but keeps that step. For example, 16 slots with EXPO put row 3 at 76 + 3 * 20 = 136.
            if (Features.SupportEXPO)
            {
                BasicYRadix = 76;
            }


            txtblock1 = new TextBlock();
            txtblock1.FontStyle = System.Windows.FontStyles.Normal;
            txtblock1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            // Row 0 is the column header: it is underlined and its label is dark gray. Slot names
            // on later rows are white. The two value cells are dark gray on every row.
            if (MemoryCanvasRow == 0)
            {
                txtblock1.TextDecorations = TextDecorations.Underline;
                txtblock1.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
            else
            {
                txtblock1.Foreground = new SolidColorBrush(Colors.White);
            }

            txtblock1.FontSize = FontSize;
            txtblock1.Text = txt1;
            txtblock1.Width = 82;
            txtblock1.SnapsToDevicePixels = true;
            txtblock1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // The caller's brush shades the whole row. The layouts below pass a semi-transparent
            // gray (alpha 88) and Transparent in turn to get striped rows.
            txtblock1.Background = backbrush;

            // All three cells share one top coordinate, so a row stays aligned even though the
            // cell widths differ (82, 88 and 240).
            Canvas.SetLeft(txtblock1, BasicXRadix);
            Canvas.SetTop(txtblock1, BasicYRadix + MemoryCanvasRow * Step);
            MemoryCanvas.Children.Add(txtblock1);

            txtblock2 = new TextBlock();
            txtblock2.FontStyle = System.Windows.FontStyles.Normal;
            txtblock2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {
                txtblock2.TextDecorations = TextDecorations.Underline;
            }
            txtblock2.FontSize = FontSize;
            // Left empty on purpose. The caller sets the header words directly, and the WMI pass
            // later fills slot sizes, so a slot with no matching module stays blank.
            txtblock2.Text = "";
            txtblock2.Width = 88;
            txtblock2.SnapsToDevicePixels = true;
            txtblock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock2.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            txtblock2.Foreground = new SolidColorBrush(Colors.DarkGray);
            txtblock2.Background = backbrush;
            Canvas.SetLeft(txtblock2, BasicXRadix + gap1);
            Canvas.SetTop(txtblock2, BasicYRadix + MemoryCanvasRow * Step);
            MemoryCanvas.Children.Add(txtblock2);

            txtblock3 = new TextBlock();
            txtblock3.FontStyle = System.Windows.FontStyles.Normal;
            txtblock3.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            if (MemoryCanvasRow == 0)
            {
                txtblock3.TextDecorations = TextDecorations.Underline;
            }
            txtblock3.FontSize = FontSize;
            txtblock3.Text = "";
            txtblock3.Width = 240;
            txtblock3.SnapsToDevicePixels = true;
            txtblock3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock3.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            txtblock3.Foreground = new SolidColorBrush(Colors.DarkGray);
            txtblock3.Background = backbrush;
            Canvas.SetLeft(txtblock3, BasicXRadix + gap2);
            Canvas.SetTop(txtblock3, BasicYRadix + MemoryCanvasRow * Step);
            MemoryCanvas.Children.Add(txtblock3);

            // Advancing the shared counter is what places the next call one row lower. Callers
            // that add their own increment create the gap rows seen in the larger layouts.
            MemoryCanvasRow++;
        }

        private void Page_Initial()
        {
            // Loaded here as well as in Reload_MultiLanguage. On the timing path this method calls
            // ShowdefTiming, which uses ConvertTimingString and so needs LANG_Auto, before
            // Page_Loaded has run.
            LANG_Auto = this.FindResource("Common_Auto").ToString();

            // Server-board path. It draws a static slot table with no tuning controls and returns
            // before any timing setup. Its canvas height of 345 is raised to 450 only for sixteen
            // slots.
            if (Features.IsServerBoard)
            {
                MemoryCanvas.Height = 345;

                // The load, save, apply and restore buttons and the DIMM canvas are hidden, so
                // this layout offers no way to edit or apply timings.
                MemoryLoadButton.Visibility = MemorySaveButton.Visibility = MemoryApplyButton.Visibility = MemoryRestoreButton.Visibility = DIMMCanvas.Visibility = System.Windows.Visibility.Hidden;

                // Header row, drawn at row 0 and so underlined. The English words set next are
                // overwritten by the localized resource strings when Reload_MultiLanguage runs.
                AddTextBlockToMemoryCanvasForNonOC(ref SlotStr, "Slot", 102, ref SizeStr, 216, ref ManufacturerStr, new SolidColorBrush(Colors.Transparent));
                SizeStr.Text = "Size";
                ManufacturerStr.Text = "Manufacturer";

                // Sixteen-slot boards draw two groups of eight rows with an empty row between
                // them. The slot order within each group comes from Features.ServerDIMMSlotOrder,
                // and a value matching neither order draws only the header.
                if (Features.ServerDIMMSlotNum == 16)
                {
                    MemoryCanvas.Height = 450;
                    if (Features.ServerDIMMSlotOrder == Features.ServerDIMMSlotOrderCfg.BADCGHEF)
                    {
                        // BADCGHEF order: channels B, A, D, C above the gap, then G, H, E, F below
                        // it. Below the gap each pair lists slot 2 before slot 1, and shading
                        // stays on the slot-1 row.
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD1Str, "DIMMD1", 102, ref ServerDIMMD1Size, 216, ref ServerDIMMD1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD2Str, "DIMMD2", 102, ref ServerDIMMD2Size, 216, ref ServerDIMMD2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC2Str, "DIMMC2", 102, ref ServerDIMMC2Size, 216, ref ServerDIMMC2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        // Extra increment with no row drawn, which leaves one empty row between
                        // the two groups.
                        MemoryCanvasRow++;
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG2Str, "DIMMG2", 102, ref ServerDIMMG2Size, 216, ref ServerDIMMG2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG1Str, "DIMMG1", 102, ref ServerDIMMG1Size, 216, ref ServerDIMMG1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMH2Str, "DIMMH2", 102, ref ServerDIMMH2Size, 216, ref ServerDIMMH2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMH1Str, "DIMMH1", 102, ref ServerDIMMH1Size, 216, ref ServerDIMMH1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME2Str, "DIMME2", 102, ref ServerDIMME2Size, 216, ref ServerDIMME2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF2Str, "DIMMF2", 102, ref ServerDIMMF2Size, 216, ref ServerDIMMF2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF1Str, "DIMMF1", 102, ref ServerDIMMF1Size, 216, ref ServerDIMMF1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));                    
                    }
                    else if (Features.ServerDIMMSlotOrder == Features.ServerDIMMSlotOrderCfg.DCBAEFGH)
                    {
                        // DCBAEFGH order: channels D, C, B, A above the gap, then E, F, G, H below
                        // it, again with slot 2 listed first in the lower group.
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD1Str, "DIMMD1", 102, ref ServerDIMMD1Size, 216, ref ServerDIMMD1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD2Str, "DIMMD2", 102, ref ServerDIMMD2Size, 216, ref ServerDIMMD2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC2Str, "DIMMC2", 102, ref ServerDIMMC2Size, 216, ref ServerDIMMC2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        MemoryCanvasRow++;
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME2Str, "DIMME2", 102, ref ServerDIMME2Size, 216, ref ServerDIMME2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF2Str, "DIMMF2", 102, ref ServerDIMMF2Size, 216, ref ServerDIMMF2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF1Str, "DIMMF1", 102, ref ServerDIMMF1Size, 216, ref ServerDIMMF1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG2Str, "DIMMG2", 102, ref ServerDIMMG2Size, 216, ref ServerDIMMG2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG1Str, "DIMMG1", 102, ref ServerDIMMG1Size, 216, ref ServerDIMMG1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMH2Str, "DIMMH2", 102, ref ServerDIMMH2Size, 216, ref ServerDIMMH2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMH1Str, "DIMMH1", 102, ref ServerDIMMH1Size, 216, ref ServerDIMMH1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));                      
                    }
                }
                else if (Features.ServerDIMMSlotNum == 8)
                {
                    // Eight slots at one DIMM per channel: slot 1 of channels A to D, an empty
                    // row, then slot 1 of channels E to H.
                    if (Features.DimmPerChanel == 1)
                    {
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD1Str, "DIMMD1", 102, ref ServerDIMMD1Size, 216, ref ServerDIMMD1Manufacturer, new SolidColorBrush(Colors.Transparent));
                        MemoryCanvasRow++;
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF1Str, "DIMMF1", 102, ref ServerDIMMF1Size, 216, ref ServerDIMMF1Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG1Str, "DIMMG1", 102, ref ServerDIMMG1Size, 216, ref ServerDIMMG1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMH1Str, "DIMMH1", 102, ref ServerDIMMH1Size, 216, ref ServerDIMMH1Manufacturer, new SolidColorBrush(Colors.Transparent));
                    }
                    else if (Features.DimmPerChanel == 2)
                    {
                        // Eight slots at two DIMMs per channel show four channels in two pairs.
                        // The order value chooses B and A then E and F, or C and A then E and G. A
                        // different DimmPerChanel value draws only the header.
                        if (Features.ServerDIMMSlotOrder == Features.ServerDIMMSlotOrderCfg.DCBAEFGH)
                        {
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            MemoryCanvasRow++;
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME2Str, "DIMME2", 102, ref ServerDIMME2Size, 216, ref ServerDIMME2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF2Str, "DIMMF2", 102, ref ServerDIMMF2Size, 216, ref ServerDIMMF2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF1Str, "DIMMF1", 102, ref ServerDIMMF1Size, 216, ref ServerDIMMF1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        }
                        else if (Features.ServerDIMMSlotOrder == Features.ServerDIMMSlotOrderCfg.ACEG)
                        {
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC2Str, "DIMMC2", 102, ref ServerDIMMC2Size, 216, ref ServerDIMMC2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            MemoryCanvasRow++;
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME2Str, "DIMME2", 102, ref ServerDIMME2Size, 216, ref ServerDIMME2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG2Str, "DIMMG2", 102, ref ServerDIMMG2Size, 216, ref ServerDIMMG2Manufacturer, new SolidColorBrush(Colors.Transparent));
                            AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG1Str, "DIMMG1", 102, ref ServerDIMMG1Size, 216, ref ServerDIMMG1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        }
                    }
                }
                else if (Features.ServerDIMMSlotNum == 4)
                {
                    // Four slots: at one DIMM per channel these are A1, C1, E1 and G1. Any other
                    // per-channel count shows both slots of channels A and B.
                    if (Features.DimmPerChanel == 1)
                    {
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMG1Str, "DIMMG1", 102, ref ServerDIMMG1Size, 216, ref ServerDIMMG1Manufacturer, new SolidColorBrush(Colors.Transparent));
                    }
                    else
                    {
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                        AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    }
                }
                else
                {
                    // Fallback for any other slot count: channels A to C and D to F, two slots
                    // each, split by an empty row into two groups of six.
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC1Str, "DIMMC1", 102, ref ServerDIMMC1Size, 216, ref ServerDIMMC1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMC2Str, "DIMMC2", 102, ref ServerDIMMC2Size, 216, ref ServerDIMMC2Manufacturer, new SolidColorBrush(Colors.Transparent));                   
                    MemoryCanvasRow++;
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD1Str, "DIMMD1", 102, ref ServerDIMMD1Size, 216, ref ServerDIMMD1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMD2Str, "DIMMD2", 102, ref ServerDIMMD2Size, 216, ref ServerDIMMD2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME1Str, "DIMME1", 102, ref ServerDIMME1Size, 216, ref ServerDIMME1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMME2Str, "DIMME2", 102, ref ServerDIMME2Size, 216, ref ServerDIMME2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF1Str, "DIMMF1", 102, ref ServerDIMMF1Size, 216, ref ServerDIMMF1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMF2Str, "DIMMF2", 102, ref ServerDIMMF2Size, 216, ref ServerDIMMF2Manufacturer, new SolidColorBrush(Colors.Transparent)); 
                }

                // Queries every physical memory module through WMI. Each result is matched to a
                // table row by the end of its DeviceLocator, so the display order comes from the
                // layout above, not from the query.
                ManagementScope MS = new ManagementScope();
                ObjectQuery OQ = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");
                ManagementObjectSearcher MOS = new ManagementObjectSearcher(MS, OQ);
                ManagementObjectCollection MOC = MOS.Get();
                foreach (ManagementObject MO in MOC)
                {
                    string strDIMMSlot;
                    try
                    {
                        // Each property read has its own fallback. A module whose locator cannot
                        // be read gets an empty slot string and is skipped below, while its size
                        // and maker reads do not affect one another.
                        strDIMMSlot = Convert.ToString(MO["DeviceLocator"]);
                    }
                    catch
                    {
                        strDIMMSlot = "";
                    }

                    string strDIMMManufacturer;
                    try
                    {
                        strDIMMManufacturer = Convert.ToString(MO["Manufacturer"]);
                    }
                    catch
                    {
                        strDIMMManufacturer = "";
                    }

                    ulong strDIMMCapacity;
                    try
                    {
                        // Capacity is reported in bytes and reduced to whole gigabytes by integer
                        // division. For example, 17179869184 / 1024 / 1024 / 1024 = 16 gives
                        // "16GB", while a 536870912-byte module reduces to 0.
                        strDIMMCapacity = Convert.ToUInt64(MO["Capacity"]);
                        strDIMMCapacity = strDIMMCapacity / 1024 / 1024 / 1024;
                    }
                    catch
                    {
                        strDIMMCapacity = 0;
                    }

                    // Only the last two characters of the locator pick the row. A locator such as
                    // "DIMM_B2" fills the B2 row, and locators shorter than two characters are
                    // ignored.
                    if (!string.IsNullOrEmpty(strDIMMSlot) && strDIMMSlot.Length >= 2)
                    {
                        strDIMMSlot = strDIMMSlot.Substring(strDIMMSlot.Length - 2, 2);
                        switch (strDIMMSlot)
                        {
                            case "A1":
                                {
                                    ServerDIMMA1Manufacturer.Text = strDIMMManufacturer;
                                    // A capacity of 0, whether from a failed read or one below 1
                                    // GB after the division, leaves the size cell empty instead of
                                    // showing "0GB".
                                    ServerDIMMA1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "A2":
                                {
                                    ServerDIMMA2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMA2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "B1":
                                {
                                    ServerDIMMB1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMB1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "B2":
                                {
                                    ServerDIMMB2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMB2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "C1":
                                {
                                    ServerDIMMC1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMC1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "C2":
                                {
                                    ServerDIMMC2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMC2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "D1":
                                {
                                    ServerDIMMD1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMD1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "D2":
                                {
                                    ServerDIMMD2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMD2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "E1":
                                {
                                    ServerDIMME1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMME1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "E2":
                                {
                                    ServerDIMME2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMME2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "F1":
                                {
                                    ServerDIMMF1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMF1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "F2":
                                {
                                    ServerDIMMF2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMF2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "G1":
                                {
                                    ServerDIMMG1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMG1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "G2":
                                {
                                    ServerDIMMG2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMG2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "H1":
                                {
                                    ServerDIMMH1Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMH1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                            case "H2":
                                {
                                    ServerDIMMH2Manufacturer.Text = strDIMMManufacturer;
                                    ServerDIMMH2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                }
                                break;
                        }
                    }
                }
                // The searcher and the collection are disposed separately, each in its own empty
                // catch, so a failure in the first does not stop the second.
                try
                {
                    MOS.Dispose();
                }
                catch { }
                try
                {
                    MOC.Dispose();
                }
                catch { }
                // Server boards that also support overclocking still run the feature-specific
                // memory page setup. They skip the box wiring, hover tags and timing display that
                // the non-server path does below.
                if (Features.OCSupport)
                {
                    Features.FeatureSetting.LoadMemoryPage();
                }

                // Ends server setup here, so none of the overclocking code below runs for server
                // boards.
                return;
            }

            // Boards without overclocking get a slot table like the server one, built on the same
            // row helper. The header is followed by two slots or four.
            if (!Features.OCSupport)
            {
                MemoryCanvas.Height = 345;
                MemoryLoadButton.Visibility = MemorySaveButton.Visibility = MemoryApplyButton.Visibility = MemoryRestoreButton.Visibility = DIMMCanvas.Visibility = System.Windows.Visibility.Hidden;

                AddTextBlockToMemoryCanvasForNonOC(ref SlotStr, "Slot", 102, ref SizeStr, 216, ref ManufacturerStr, new SolidColorBrush(Colors.Transparent));
                SizeStr.Text = "Size";
                ManufacturerStr.Text = "Manufacturer";

                // A two-slot board shows A1 and B1, both with the shaded brush. Any other count
                // shows A1, A2, B1 and B2 with alternating shading.
                if (Features.ServerDIMMSlotNum == 2)
                {
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                }
                else 
                {
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA1Str, "DIMMA1", 102, ref ServerDIMMA1Size, 216, ref ServerDIMMA1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMA2Str, "DIMMA2", 102, ref ServerDIMMA2Size, 216, ref ServerDIMMA2Manufacturer, new SolidColorBrush(Colors.Transparent));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB1Str, "DIMMB1", 102, ref ServerDIMMB1Size, 216, ref ServerDIMMB1Manufacturer, new SolidColorBrush(Color.FromArgb(88, 99, 99, 99)));
                    AddTextBlockToMemoryCanvasForNonOC(ref ServerDIMMB2Str, "DIMMB2", 102, ref ServerDIMMB2Size, 216, ref ServerDIMMB2Manufacturer, new SolidColorBrush(Colors.Transparent));                
                }

                {
                    // Same WMI pass as on the server path, but the switch only knows slots A1
                    // through F2. A module reported in any other slot is left out of the table.
                    ManagementScope MS = new ManagementScope();
                    ObjectQuery OQ = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");
                    ManagementObjectSearcher MOS = new ManagementObjectSearcher(MS, OQ);
                    ManagementObjectCollection MOC = MOS.Get();

                    foreach (ManagementObject MO in MOC)
                    {
                        string strDIMMSlot;
                        try
                        {
                            strDIMMSlot = Convert.ToString(MO["DeviceLocator"]);
                        }
                        catch
                        {
                            strDIMMSlot = "";
                        }

                        string strDIMMManufacturer;
                        try
                        {
                            strDIMMManufacturer = Convert.ToString(MO["Manufacturer"]);
                        }
                        catch
                        {
                            strDIMMManufacturer = "";
                        }

                        ulong strDIMMCapacity;
                        try
                        {
                            strDIMMCapacity = Convert.ToUInt64(MO["Capacity"]);
                            strDIMMCapacity = strDIMMCapacity / 1024 / 1024 / 1024;
                        }
                        catch
                        {
                            strDIMMCapacity = 0;
                        }

                        if (!string.IsNullOrEmpty(strDIMMSlot) && strDIMMSlot.Length >= 2)
                        {
                            strDIMMSlot = strDIMMSlot.Substring(strDIMMSlot.Length - 2, 2);
                            switch (strDIMMSlot)
                            {
                                case "A1":
                                    {
                                        ServerDIMMA1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMA1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "A2":
                                    {
                                        ServerDIMMA2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMA2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "B1":
                                    {
                                        ServerDIMMB1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMB1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "B2":
                                    {
                                        ServerDIMMB2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMB2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "C1":
                                    {
                                        ServerDIMMC1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMC1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "C2":
                                    {
                                        ServerDIMMC2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMC2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "D1":
                                    {
                                        ServerDIMMD1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMD1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "D2":
                                    {
                                        ServerDIMMD2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMD2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "E1":
                                    {
                                        ServerDIMME1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMME1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "E2":
                                    {
                                        ServerDIMME2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMME2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "F1":
                                    {
                                        ServerDIMMF1Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMF1Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                                case "F2":
                                    {
                                        ServerDIMMF2Manufacturer.Text = strDIMMManufacturer;
                                        ServerDIMMF2Size.Text = (strDIMMCapacity > 0) ? string.Format("{0}GB", strDIMMCapacity) : "";
                                    }
                                    break;
                            }
                        }
                    }

                    try
                    {
                        MOS.Dispose();
                    }
                    catch { }

                    try
                    {
                        MOC.Dispose();
                    }
                    catch { }
                }
                // Leaves before the timing setup, so boards without overclocking never subscribe
                // timing boxes or hover tags.
                return;
            }

            // Overclocking path. The feature-specific page setup runs first, and the boxes wired
            // below are each null-checked because a board may not have all of them.
            Features.FeatureSetting.LoadMemoryPage();
            if (Features.OCSupport)
            {
                // Only these seven boxes are subscribed in this method. A change in any of them is
                // routed by timingBox_SelectionChanged to SetVARbyBox, which writes the chosen
                // value into the chipset.
                if (tCLBox != null)
                {
                    tCLBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tRCDBox != null)
                {
                    tRCDBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tRASBox != null)
                {
                    tRASBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tCWLBox != null)
                {
                    tCWLBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tFAWBox != null)
                {
                    tFAWBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tREFIBox != null)
                {
                    tREFIBox.SelectionChanged += timingBox_SelectionChanged;
                }
                if (tRFCBox != null)
                {
                    tRFCBox.SelectionChanged += timingBox_SelectionChanged;
                }
            }

            // Hovering over any cell of a slot shows that slot's raw card and DRAM maker line
            // through DIMMtag_MouseEnter and hides it again on leave.
            if (!Features.DontShowDIMMtag)
            {
                DIMMA1Str.MouseEnter += DIMMtag_MouseEnter;
                DIMMA1Str.MouseLeave += DIMMtag_MouseLeave;

                DIMMA1Size.MouseEnter += DIMMtag_MouseEnter;
                DIMMA1Size.MouseLeave += DIMMtag_MouseLeave;

                DIMMA1Manu.MouseEnter += DIMMtag_MouseEnter;
                DIMMA1Manu.MouseLeave += DIMMtag_MouseLeave;

                DIMMA1PartNo.MouseEnter += DIMMtag_MouseEnter;
                DIMMA1PartNo.MouseLeave += DIMMtag_MouseLeave;

                // One null check on DIMMA1Freq guards the frequency and profile cells of all four
                // A and B slots. It assumes those twelve cells are either all present or all
                // absent.
                if (DIMMA1Freq != null)
                {
                    DIMMA1Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA1Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMA1XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA1XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMA1XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA1XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMA2Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA2Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMA2XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA2XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMA2XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMA2XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB1Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB1Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB1XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB1XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB1XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB1XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB2Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB2Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB2XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB2XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMB2XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMB2XMP2.MouseLeave += DIMMtag_MouseLeave;
                }

                DIMMA2Str.MouseEnter += DIMMtag_MouseEnter;
                DIMMA2Str.MouseLeave += DIMMtag_MouseLeave;

                DIMMA2Size.MouseEnter += DIMMtag_MouseEnter;
                DIMMA2Size.MouseLeave += DIMMtag_MouseLeave;

                DIMMA2Manu.MouseEnter += DIMMtag_MouseEnter;
                DIMMA2Manu.MouseLeave += DIMMtag_MouseLeave;

                DIMMA2PartNo.MouseEnter += DIMMtag_MouseEnter;
                DIMMA2PartNo.MouseLeave += DIMMtag_MouseLeave;

                DIMMB1Str.MouseEnter += DIMMtag_MouseEnter;
                DIMMB1Str.MouseLeave += DIMMtag_MouseLeave;

                DIMMB1Size.MouseEnter += DIMMtag_MouseEnter;
                DIMMB1Size.MouseLeave += DIMMtag_MouseLeave;

                DIMMB1Manu.MouseEnter += DIMMtag_MouseEnter;
                DIMMB1Manu.MouseLeave += DIMMtag_MouseLeave;

                DIMMB1PartNo.MouseEnter += DIMMtag_MouseEnter;
                DIMMB1PartNo.MouseLeave += DIMMtag_MouseLeave;

                DIMMB2Str.MouseEnter += DIMMtag_MouseEnter;
                DIMMB2Str.MouseLeave += DIMMtag_MouseLeave;

                DIMMB2Size.MouseEnter += DIMMtag_MouseEnter;
                DIMMB2Size.MouseLeave += DIMMtag_MouseLeave;

                DIMMB2Manu.MouseEnter += DIMMtag_MouseEnter;
                DIMMB2Manu.MouseLeave += DIMMtag_MouseLeave;

                DIMMB2PartNo.MouseEnter += DIMMtag_MouseEnter;
                DIMMB2PartNo.MouseLeave += DIMMtag_MouseLeave;

                // Likewise, DIMMC1Str alone decides whether every C and D slot cell exists and
                // gets hover handlers.
                if (DIMMC1Str != null)
                {
                    DIMMC1Str.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1Str.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1Size.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1Size.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1Manu.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1Manu.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1PartNo.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1PartNo.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC1XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC1XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2Str.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2Str.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2Size.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2Size.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2Manu.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2Manu.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2PartNo.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2PartNo.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMC2XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMC2XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1Str.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1Str.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1Size.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1Size.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1Manu.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1Manu.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1PartNo.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1PartNo.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD1XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD1XMP2.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2Str.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2Str.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2Size.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2Size.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2Manu.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2Manu.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2PartNo.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2PartNo.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2Freq.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2Freq.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2XMP1.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2XMP1.MouseLeave += DIMMtag_MouseLeave;

                    DIMMD2XMP2.MouseEnter += DIMMtag_MouseEnter;
                    DIMMD2XMP2.MouseLeave += DIMMtag_MouseLeave;
                }
            }

            if (Features.OCSupport)
            {
                // Defaults are drawn first, then the values currently in effect, both read from
                // the same chipset object.
                ShowdefTiming();
                ShowrealTiming();

                // When the CPU page reports OC_LOCK, the file and apply buttons are hidden and the
                // realtime timing label and box are disabled. The timing values stay visible but
                // cannot be saved, loaded or applied from here.
                if (CPUPage.cpupage.OC_LOCK)
                {
                    MemoryLoadButton.Visibility = MemorySaveButton.Visibility = MemoryRestoreButton.Visibility = MemoryApplyButton.Visibility = System.Windows.Visibility.Hidden;
                    if (RealtimeMemoryTimingStr != null)
                        RealtimeMemoryTimingStr.IsEnabled = false;
                    if (RealtimeMemoryTimingBox != null)
                        RealtimeMemoryTimingBox.IsEnabled = false;
                }
            }
            else
            {
                MemoryCanvas.Children.Clear();
                MemoryCanvas.Height = 345;
                Thickness m = DIMMCanvas.Margin;
                m.Top = 3;
                DIMMCanvas.Margin = m;
                MemoryCanvas.Children.Add(DIMMCanvas);
            }
        }

        private void timingBox_SelectionChanged(object sender, EventArgs e)
        {
            // Shared handler for every wired timing box. SetVARbyBox uses the box's Name to decide
            // which chipset value to update.
            MiscLIB.MyComboBox tmp = sender as MiscLIB.MyComboBox;
            SetVARbyBox(tmp);
        }

        //Add line on HelpNoteStr
        public void AddHelpNote(string key)
        {
            // Appends one localized help paragraph, indented by two spaces and followed by two
            // line breaks, which leaves a blank line before the next note. FindResource throws if
            // the key is missing.
            HelpNoteStr.Inlines.Add("  " + this.FindResource(key).ToString());
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());//Add empty line
        }

        public MyPage page()
        {
            // Returns the static instance rather than this, so the answer is whichever MemoryPage
            // was constructed last.
            return memorypage;
        }

        /******************** Language ********************/
        public void Reload_MultiLanguage()
        {
            // The shared help text size depends on the UI language: 12 for Japanese, 16 for Korean
            // and 13 for everything else.
            if (MainWindow.currentLanguage == "ja-JP")
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 12;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 12;
            }
            else if (MainWindow.currentLanguage == "ko-KR")
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 16;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 16;
            }
            else
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 13;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 13;
            }

            // These three header cells exist on every path, so they are localized before the early
            // return below.
            SlotStr.Text = this.FindResource("Memory_Slot").ToString();
            SizeStr.Text = this.FindResource("Memory_Size").ToString();
            ManufacturerStr.Text = this.FindResource("Memory_Manufacturer").ToString();

            // Boards without overclocking stop here. Their help note, localized words and timing
            // texts are never refreshed.
            if (!Features.OCSupport)
            {
                return;
            }

            PNStr.Text = this.FindResource("Memory_PN").ToString();

            // The button Tag holds the localized tooltip text that MainWindow.ShowButtonHelpTag
            // presents on hover.
            MemoryLoadButton.Tag = this.FindResource("Common_LoadTag");
            MemorySaveButton.Tag = this.FindResource("Common_SaveTag");
            MemoryApplyButton.Tag = this.FindResource("Common_ApplyTag");

            // A new help TextBlock is built on each call, so repeated language reloads do not pile
            // up notes. It is built only for non-server boards.
            if (!Features.IsServerBoard)
            {
                HelpNoteStr = new TextBlock();
                HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
                HelpNoteStr.TextWrapping = System.Windows.TextWrapping.Wrap;
                HelpNoteStr.FontSize = 13;
                HelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                HelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                HelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                AddHelpNote("Memory_tCLHelp");
                AddHelpNote("Memory_tRCDHelp");
                AddHelpNote("Memory_tRASHelp");
                AddHelpNote("Memory_tCWLHelp");
                AddHelpNote("Memory_tFAWHelp");
                AddHelpNote("Memory_tREFIHelp");
                // The tRFC note is added only when a tRFC label exists, so the help matches the
                // timings actually shown.
                if (tRFCStr != null)
                    AddHelpNote("Memory_tRFCHelp");
                MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
            }

            // Every localized word is refreshed before the timing texts are redrawn below.
            // ConvertTimingString returns LANG_Auto, so this order is what makes "Auto" appear in
            // the new language.
            LANG_Apply = this.FindResource("Common_Apply").ToString();
            LANG_Warning = this.FindResource("Common_Warning").ToString();
            LANG_Auto = this.FindResource("Common_Auto").ToString();
            LANG_Disable = this.FindResource("Common_Disable").ToString();
            LANG_Enable = this.FindResource("Common_Enable").ToString();
            LANG_Yes = this.FindResource("Common_Yes").ToString();
            LANG_No = this.FindResource("Common_No").ToString();
            LANG_TakeEffectAfter = this.FindResource("Common_TakeEffectAfter").ToString();

            // The defaults are redrawn from the chipset values. The current-value cells are
            // re-converted from their displayed text instead, through RefreshrealTiming.
            ShowdefTiming();
            RefreshrealTiming();
            Features.FeatureSetting.MultiLanguageMemorySetting();
        }

        /******************** Events ********************/
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the page raises Loaded. Reload_MultiLanguage therefore rebuilds the
            // help note and redraws the timing text every time.
            Reload_MultiLanguage();
            // Sets the main window's help viewer to this page's note. Where HelpNoteStr was never
            // built, this sets the viewer's content to null.
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
            MemoryGrid.Focus();
        }

        private uint GetRealTiming(uint offset, uint lo, uint high)
        {
            // Reads through WinIO at the chipset's MCHBAR base plus offset, passing lo and high on
            // unchanged, and returns the value as read.
            return (WinIO.GetMemory(chipset.MCHBAR + offset, lo, high));
        }

        private void ShowrealTiming()
        {
            // Looks up the realtime mode's display text in row 1 of the chipset list, using the
            // chipset's current RealtimeMemoryTiming value as the column.
            if (realRealtimeMemoryTimingStr != null && chipset.RealtimeMemoryTiminglist != null)
            {
                realRealtimeMemoryTimingStr.Text = chipset.RealtimeMemoryTiminglist[1, Convert.ToInt32(chipset.RealtimeMemoryTiming)].ToString();
            }
            if (realtCLStr != null)
            {
                // Each timing is fetched from the chipset by a fixed numeric code passed to
                // GetRealtimeMemoryTiming and shown as returned. Which code serves which cell is
                // set only by these calls.
                realtCLStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(7u));
            }
            if (realtRCDStr != null)
            {
                realtRCDStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(8u));
            }
            if (realtRPStr != null)
            {
                realtRPStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(8u));
            }
            if (realtRASStr != null)
            {
                realtRASStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(10u));
            }

            if (realtCWLStr != null)
            {
                realtCWLStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(45u));
            }
            if (realtFAWStr != null)
            {
                realtFAWStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(40u));
            }
            if (realtREFIStr != null)
            {
                realtREFIStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(44u));
            }
            if (realtRFCStr != null)
            {
                realtRFCStr.Text = string.Format("{0}", chipset.GetRealtimeMemoryTiming(21u));
            }
            if (realtRRDStr != null)
            {
                // These cells use the Str variant, which already returns text, so no formatting or
                // Auto conversion is applied here.
                realtRRDStr.Text = chipset.GetRealtimeMemoryTimingStr(22u);
            }
            if (realtRTPStr != null)
            {
                realtRTPStr.Text = chipset.GetRealtimeMemoryTimingStr(25u);
            }
            if (realtWRStr != null && chipset.tWRlist != null)
            {
                // tWR is a column index, not a timing. Its display text comes from row 1 of
                // tWRlist; for example, tWR = 3 shows tWRlist[1, 3], and an entry of 0 there shows
                // as Auto.
                realtWRStr.Text = ConverttWRString(chipset.tWRlist[1, Convert.ToInt32(chipset.tWR)]);
            }
            if (realtWTRStr != null)
            {
                realtWTRStr.Text = chipset.GetRealtimeMemoryTimingStr(23u);
            }
            if (realtRCStr != null)
            {
                // tRC goes through ConvertTimingString, so a non-numeric value or the
                // decimal.MaxValue sentinel appears as LANG_Auto.
                realtRCStr.Text = ConvertTimingString(chipset.tRC);
            }
            if (realtCMDRateStr != null)
            {
                realtCMDRateStr.Text = chipset.GetRealtimeMemoryTimingStr(24u);
            }

        }

        private void RefreshrealTiming()
        {
            // Re-converts text already on screen rather than reading the chipset again. A numeric
            // "4" stays "4", while an "Auto" written in the previous language fails to parse and
            // becomes the current LANG_Auto.
            if (realtRRDStr != null)
            {
                realtRRDStr.Text = ConvertTimingString(realtRRDStr.Text);
            }
            if (realtRTPStr != null)
            {
                realtRTPStr.Text = ConvertTimingString(realtRTPStr.Text);
            }
            if (realtWRStr != null && chipset.tWRlist != null)
            {
                realtWRStr.Text = ConvertTimingString(realtWRStr.Text);
            }
            if (realtWTRStr != null)
            {
                realtWTRStr.Text = ConvertTimingString(realtWTRStr.Text);
            }
            if (realtRCStr != null)
            {
                realtRCStr.Text = ConvertTimingString(realtRCStr.Text);
            }
            if (realtCMDRateStr != null)
            {
                realtCMDRateStr.Text = ConvertTimingString(realtCMDRateStr.Text);
            }

        }
        private string ConvertTimingString(object obj, bool OnlyEnglish = false)
        {
            // Null becomes an empty string, not Auto, so a missing chipset value leaves its cell
            // blank.
            if (obj == null)
            {
                return "";
            }

            decimal tmp;
            if (decimal.TryParse(obj.ToString(), out tmp))
            {
                // A parsed value equal to decimal.MaxValue is treated as the Auto marker; any
                // other number is returned as its text.
                if (tmp == decimal.MaxValue)
                {
                    // OnlyEnglish returns the literal "Auto" instead of the localized word. Saved
                    // profiles use this, so a file written in one UI language holds the same Auto
                    // text as one written in any other.
                    if (OnlyEnglish == true)
                        return "Auto";
                    else
                        return LANG_Auto;
                }
                else
                {
                    return string.Format("{0}", obj);
                }
            }
            else
            {
                // Any text that is not a number, such as a word already shown in a box, is turned
                // into Auto as well.
                if (OnlyEnglish == true)
                    return "Auto";
                else
                    return LANG_Auto;
            }
        }

        private string ConverttWRString(object obj, bool OnlyEnglish = false)
        {
            decimal tmp;
            // Same idea as ConvertTimingString, but here 0 is the Auto value. The caller must not
            // pass null, because ToString is called on obj directly.
            if (decimal.TryParse(obj.ToString(), out tmp))
            {
                if (tmp == 0)
                {
                    if (OnlyEnglish == true)
                        return "Auto";
                    else
                        return LANG_Auto;
                }
                else
                {
                    return string.Format("{0}", obj);
                }
            }
            else
            {
                if (OnlyEnglish == true)
                    return "Auto";
                else
                    return LANG_Auto;
            }
        }

        private void ShowdefTiming()
        {
            // The first four defaults are formatted straight from the chipset, so a null shows as
            // an empty string and no Auto conversion takes place.
            if (deftCLStr != null)
            {
                deftCLStr.Text = string.Format("{0}", chipset.deftCL);
            }
            if (deftRCDStr != null)
            {
                deftRCDStr.Text = string.Format("{0}", chipset.deftRCD);
            }
            if (deftRPStr != null)
            {
                deftRPStr.Text = string.Format("{0}", chipset.deftRP);
            }
            if (deftRASStr != null)
            {
                deftRASStr.Text = string.Format("{0}", chipset.deftRAS);
            }

            // From here on, defaults go through ConvertTimingString, so the decimal.MaxValue
            // marker or a non-numeric default shows as LANG_Auto.
            if (deftCWLStr != null)
            {
                deftCWLStr.Text = ConvertTimingString(chipset.deftCWL);
            }
            if (deftFAWStr != null)
            {
                deftFAWStr.Text = ConvertTimingString(chipset.deftFAW);
            }
            if (deftREFIStr != null)
            {
                deftREFIStr.Text = ConvertTimingString(chipset.deftREFI);
            }
            if (deftRFCStr != null)
            {
                deftRFCStr.Text = ConvertTimingString(chipset.deftRFC);
            }
            if (deftRRDStr != null)
            {
                deftRRDStr.Text = ConvertTimingString(chipset.deftRRD);
            }
            if (deftRTPStr != null)
            {
                deftRTPStr.Text = ConvertTimingString(chipset.deftRTP);
            }
            if (deftWRStr != null && chipset.deftWR != null)
            {
                // deftWR is a column index into tWRlist like tWR, and row 1 supplies the text.
                // Passing an index of 0 shows tWRlist[1, 0], which is Auto only if that entry is
                // 0.
                deftWRStr.Text = ConverttWRString(chipset.tWRlist[1, Convert.ToInt32(chipset.deftWR)]);
            }
            if (deftWTRStr != null)
            {
                deftWTRStr.Text = ConvertTimingString(chipset.deftWTR);
            }
            if (deftRCStr != null)
            {
                deftRCStr.Text = ConvertTimingString(chipset.deftRC);
            }
            if (deftCMDRateStr != null)
            {
                deftCMDRateStr.Text = ConvertTimingString(chipset.deftCMDRate);
            }

        }
        private void timingBoxRemapping(MiscLIB.MyComboBox box, object[,] array, object selectitem)
        {
            // Appends the row-1 entries of array to the box and selects the one matching a target
            // text. The box is not cleared first, and a null selectitem does nothing.
            if (selectitem == null)
            {
                return;
            }

            if (array != null)
            {
                string selecttext = selectitem.ToString();
                int profileindex = 0;
                // When XMPProfileSelect is above 1, the requested item is replaced by the first
                // row-1 entry of array.
                if (chipset.XMPProfileSelect > 1)
                {
                    selecttext = array[1, 0].ToString();
                }
                // The chosen text is parsed as a column index into tWRlist, and text that fails to
                // parse gives 0. For example, "2" selects tWRlist[1, 2], whose text is then
                // searched for among the items being added.
                int.TryParse(selecttext, out profileindex);
                selecttext = chipset.tWRlist[1, profileindex].ToString();
                for (int i = 0; i < array.GetLength(1); i++)
                {
                    box.Items.Add(array[1, i]);
                    // Items are compared by their text. If several entries match, the last one
                    // wins, because the loop keeps setting SelectedIndex.
                    if (selecttext == array[1, i].ToString())
                    {
                        box.SelectedIndex = i;//Get sync with "selecteditem"
                    }
                }
            }
        }

        private double patchFrequency(double tmp)
        {
            // Snaps a frequency by the third digit of its four-digit rounded form. For example,
            // 2666.6 formats as "2667", and the digit 6 gives 266 * 10 + 6 = 2666.
            string str = string.Format("{0:0000}", tmp);
            // Third digit 0: truncate to hundreds, so 1600.4 gives "1600" and becomes 16 * 100 =
            // 1600.
            if (str.Substring(2, 1) == "0")
            {
                tmp = (int)(tmp / 100) * 100;
            }
            else if (str.Substring(2, 1) == "3")
            {
                // Third digit 3: keep the tens and force the last digit to 3, so 2133.3 becomes
                // 213 * 10 + 3 = 2133.
                tmp = (int)(tmp / 10) * 10 + 3;
            }
            else if (str.Substring(2, 1) == "6")
            {
                tmp = (int)(tmp / 10) * 10 + 6;
            }
            else if (str.Substring(2, 1) == "9")
            {
                // Third digit 9: round up to the next multiple of ten, so 1599 becomes 159 * 10 +
                // 10 = 1600. Any other third digit returns the input unchanged.
                tmp = (int)(tmp / 10) * 10 + 10;
            }

            return tmp;
        }

        private void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button tmp = sender as Button;
            // Buttons pass themselves so that MainWindow can place and fill the shared help tag
            // from the button's Tag text.
            MainWindow.MainWin.ShowButtonHelpTag(tmp, Visibility.Visible);
        }

        private void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button tmp = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(tmp, System.Windows.Visibility.Hidden);
        }

        private void DIMMtag_MouseEnter(object sender, MouseEventArgs e)
        {
            // The first six characters of the cell name select the slot, so "DIMMB2PartNo" maps to
            // "DIMMB2" and position 3. Names matching none of the eight prefixes fall back to
            // position 0.
            string tmp = (sender as TextBlock).Name.Substring(0, 6);
            int order = 0;
            if (tmp == "DIMMA1")
                order = 0;
            else if (tmp == "DIMMA2")
                order = 1;
            else if (tmp == "DIMMB1")
                order = 2;
            else if (tmp == "DIMMB2")
                order = 3;
            else if (tmp == "DIMMC1")
                order = 4;
            else if (tmp == "DIMMC2")
                order = 5;
            else if (tmp == "DIMMD1")
                order = 6;
            else if (tmp == "DIMMD2")
                order = 7;

            // The page's slot position is translated through DIMM_ORDER into the index used by the
            // SMB tables. For example, position 3 reads DIMM_ORDER[3], and every later lookup uses
            // that result.
            order = pch.SMB.DIMM_ORDER[order];
            // Empty slots leave TagStr unchanged, so the tag does not appear. MouseLeave has
            // already hidden it.
            if (pch.SMB.DIMM_POP[order])
            {
                TagStr.Text = "";
                if (!string.IsNullOrEmpty(pch.SMB.RawCard[order]))
                {
                    // Builds "Raw Card: X,  DRAM IC: Y", dropping whichever part is empty. The tag
                    // is shown only if at least one part was found.
                    TagStr.Text = string.Format("Raw Card: {0},  ", pch.SMB.RawCard[order]);
                }
                if (!string.IsNullOrEmpty(pch.SMB.DRAMManufacturerString[order]))
                {
                    TagStr.Text += string.Format("DRAM IC: {0}", pch.SMB.DRAMManufacturerString[order]);
                }

                if (!string.IsNullOrEmpty(TagStr.Text))
                    TagStr.Visibility = Visibility.Visible;
            }
        }

        private void DIMMtag_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the tag without clearing its text. The next hover on a populated slot rewrites
            // the text before showing it.
            TagStr.Visibility = Visibility.Hidden;
        }

        private void MemoryRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            // Each box goes back to its DefaultSelectedIndex inside its own try, so one failure
            // does not stop the rest. For the wired boxes, the change fires SelectionChanged,
            // which writes the default into the chipset through SetVARbyBox.
            try { if (RealtimeMemoryTimingBox != null) { RealtimeMemoryTimingBox.SelectedIndex = RealtimeMemoryTimingBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tCLBox != null) { tCLBox.SelectedIndex = tCLBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tRCDBox != null) { tRCDBox.SelectedIndex = tRCDBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tRPBox != null) { tRPBox.SelectedIndex = tRPBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tRASBox != null) { tRASBox.SelectedIndex = tRASBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tCWLBox != null) { tCWLBox.SelectedIndex = tCWLBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tFAWBox != null) { tFAWBox.SelectedIndex = tFAWBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tREFIBox != null) { tREFIBox.SelectedIndex = tREFIBox.DefaultSelectedIndex; } }
            catch { }
            try { if (tRFCBox != null) { tRFCBox.SelectedIndex = tRFCBox.DefaultSelectedIndex; } }
            catch { }
            // Focus goes back to the grid after the edit, as it does after load, save and apply.
            MemoryGrid.Focus();
        }

        private void MemoryLoadButton_Click(object sender, RoutedEventArgs e)
        {
            // Loads a timing profile from an INI-style .cfg file into the boxes. Only the box text
            // or selection is changed here, and values reach the chipset through the boxes' own
            // handlers.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            bool? result = dlg.ShowDialog();
            // The dialog takes the pointer away from the button, so its help tag is hidden by
            // hand.
            ButtonHelpTag_MouseLeave(sender, null);
            if (result == true)
            {
                // Only files whose Note key reads "Don't modify" are accepted;
                // MemorySaveButton_Click writes that marker last. Any other file is ignored and
                // nothing is changed.
                if ((string)INIFile.ReadValue("Memory Profile", "Note", dlg.FileName) != "Don't modify")
                {
                    MemoryGrid.Focus();
                    return;
                }
                string tmp;
                int buf;
                if (RealtimeMemoryTimingBox != null)
                {
                    try
                    {
                        // The realtime mode is stored as a selection index. If it cannot be read
                        // as an integer, the box falls back to index 0.
                        RealtimeMemoryTimingBox.SelectedIndex = INIFile.ReadInt("Memory Profile", "RealtimeMemoryTiming", dlg.FileName);
                    }
                    catch
                    {
                        RealtimeMemoryTimingBox.SelectedIndex = 0;
                    }
                }
                if (tCLBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tCL", dlg.FileName);
                    // tCL, tRCD, tRP and tRAS are applied only when the stored text parses as an
                    // integer. Otherwise their boxes keep what they had, with no fallback to the
                    // default.
                    if (int.TryParse(tmp, out buf))
                        tCLBox.Text = tmp;
                }
                // This mirrors how Save chooses keys. When the chipset has a tRP value, tRCD and
                // tRP are read separately. Otherwise a single "tRCD/tRP" key is read into the tRCD
                // box.
                if (chipset.tRP != null)
                {
                    if (tRCDBox != null)
                    {
                        tmp = (string)INIFile.ReadValue("Memory Profile", "tRCD", dlg.FileName);
                        if (int.TryParse(tmp, out buf))
                            tRCDBox.Text = tmp;
                    }
                    if (tRPBox != null)
                    {
                        tmp = (string)INIFile.ReadValue("Memory Profile", "tRP", dlg.FileName);
                        if (int.TryParse(tmp, out buf))
                            tRPBox.Text = tmp;
                    }
                }
                else
                {
                    if (tRCDBox != null)
                    {
                        tmp = (string)INIFile.ReadValue("Memory Profile", "tRCD/tRP", dlg.FileName);
                        if (int.TryParse(tmp, out buf))
                            tRCDBox.Text = tmp;
                    }
                }
                if (tRASBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tRAS", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tRASBox.Text = tmp;
                }
                // From tCWL on, a value that is not an integer falls back to the chipset default.
                // A saved "Auto" therefore turns into the default's display text rather than
                // failing silently.
                if (tCWLBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tCWL", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tCWLBox.Text = tmp;
                    else
                        tCWLBox.Text = ConvertTimingString(chipset.deftCWL);
                }
                if (tFAWBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tFAW", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tFAWBox.Text = tmp;
                    else
                        tFAWBox.Text = ConvertTimingString(chipset.deftFAW);
                }
                if (tREFIBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tREFI", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tREFIBox.Text = tmp;
                    else
                        tREFIBox.Text = ConvertTimingString(chipset.deftREFI);
                }
                if (tRFCBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tRFC", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tRFCBox.Text = tmp;
                    else
                        tRFCBox.Text = ConvertTimingString(chipset.deftRFC);
                }
                if (tRRDBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tRRD", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tRRDBox.Text = tmp;
                    else
                        tRRDBox.Text = ConvertTimingString(chipset.deftRRD);
                }
                if (tRTPBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tRTP", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tRTPBox.Text = tmp;
                    else
                        tRTPBox.Text = ConvertTimingString(chipset.deftRTP);
                }
                if (tWRBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tWR", dlg.FileName);
                    // tWR is stored as a column index and bounds-checked against tWRlist before
                    // use. For example, with 8 columns, "9" or "-1" selects item 0, while "3"
                    // shows the converted tWRlist[1, 3].
                    if (int.TryParse(tmp, out buf) && buf >= 0 && buf < chipset.tWRlist.GetLength(1))
                        tWRBox.Text = ConverttWRString(chipset.tWRlist[1, buf]);
                    else
                        tWRBox.SelectedIndex = 0;
                }
                if (tWTRBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tWTR", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tWTRBox.Text = tmp;
                    else
                        tWTRBox.Text = ConvertTimingString(chipset.deftWTR);
                }
                // tRC and tCMDRate are loaded only if the chipset already has a value for them,
                // the same condition under which Save writes them.
                if (chipset.tRC != null && tRCBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tRC", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tRCBox.Text = tmp;
                    else
                        tRCBox.Text = ConvertTimingString(chipset.deftRC);
                }
                if (chipset.tCMDRate != null && tCMDRateBox != null)
                {
                    tmp = (string)INIFile.ReadValue("Memory Profile", "tCMDRate", dlg.FileName);
                    if (int.TryParse(tmp, out buf))
                        tCMDRateBox.Text = tmp;
                    else
                        tCMDRateBox.Text = ConvertTimingString(chipset.deftCMDRate);
                }
            }
            MemoryGrid.Focus();
        }

        private bool IteminList(ComboBox box, string str)
        {
            // Searches alist for an entry equal to str, ignoring case, and selects the box item at
            // the running count. It returns false, leaving the selection alone, when nothing
            // matches.
            int Value = 0;
            object[,] list = alist;
            int imax = list.GetUpperBound(0);
            int jmax = list.GetUpperBound(1);

            for (int i = list.GetLowerBound(0); i <= imax; i++)
                for (int j = list.GetLowerBound(1); j <= jmax; j++)
                {
                    object o = list[i, j];
                    // Both rows are searched in order, first row then second, with Value counting
                    // every cell visited. In a table of 5 columns, a match at [0, 2] selects index
                    // 2 and a match at [1, 2] selects index 7.
                    if (str.ToUpper() == o.ToString().ToUpper())
                    {
                        box.SelectedIndex = Value;
                        return true;
                    }
                    Value++;
                }
            return false;
        }

        private void SetVARbyBox(MiscLIB.MyComboBox box)
        {
            // Writes one box's choice into the matching chipset value. The box Name picks the
            // list, and row 0 of that list supplies the value stored for the selected column.
            if (box.Name == "tCLBox")
            {
                alist = chipset.tCLlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        // A valid selection copies the row-0 entry of that column. For example,
                        // SelectedIndex 4 stores tCLlist[0, 4] into chipset.tCL.
                        chipset.tCL = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        // A negative index means the text typed in the box matched no item. The
                        // typed text is searched first. If that fails, the box is reselected on
                        // the chipset's current value, so an unknown entry reverts instead of
                        // changing anything.
                        if (IteminList(box, box.Text))
                            chipset.tCL = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tCL.ToString());
                    }

                    // When the custom profile (XMPProfileSelect 1) is active, each change is also
                    // copied into the matching custom value. Under other profiles only the working
                    // value changes.
                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtCL = chipset.tCL;
                    }

                }
            }
            else if (box.Name == "tRCDBox")
            {
                alist = chipset.tRCDlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRCD = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRCD = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRCD.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRCD = chipset.tRCD;
                    }

                }
            }
            else if (box.Name == "tRPBox")
            {
                alist = chipset.tRPlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRP = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRP = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRP.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRP = chipset.tRP;
                    }

                }
            }
            else if (box.Name == "tRASBox")
            {
                alist = chipset.tRASlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRAS = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRAS = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRAS.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRAS = chipset.tRAS;
                    }

                }
            }

            else if (box.Name == "tWRBox")
            {
                alist = chipset.tWRlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        // tWR stores the selected column index itself rather than a row-0 value,
                        // matching how ShowrealTiming, Save and Load treat it as an index into
                        // tWRlist.
                        chipset.tWR = box.SelectedIndex;

                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tWR = box.SelectedIndex;
                        else
                        {
                            // Fallback for tWR: the current index is parsed back and, only if it
                            // lies inside the box's item count, reselected. A value that does not
                            // parse gives 0.
                            int Value = 0;
                            int.TryParse(chipset.tWR.ToString(), out Value);
                            if (Value >= 0 && Value < box.Items.Count)
                            {
                                box.SelectedIndex = Value;
                            }
                        }
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtWR = chipset.tWR;
                    }

                }
            }

            else if (box.Name == "tRFCBox")
            {
                alist = chipset.tRFClist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRFC = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRFC = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRFC.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRFC = chipset.tRFC;
                    }

                }
            }

            else if (box.Name == "tRRDBox")
            {
                alist = chipset.tRRDlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRRD = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRRD = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRRD.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRRD = chipset.tRRD;
                    }

                }
            }
            else if (box.Name == "tWTRBox")
            {
                alist = chipset.tWTRlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tWTR = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tWTR = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tWTR.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtWTR = chipset.tWTR;
                    }

                }
            }
            else if (box.Name == "tRTPBox")
            {
                alist = chipset.tRTPlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRTP = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRTP = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRTP.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRTP = chipset.tRTP;
                    }

                }
            }
            else if (box.Name == "tFAWBox")
            {
                alist = chipset.tFAWlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tFAW = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tFAW = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tFAW.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtFAW = chipset.tFAW;
                    }

                }
            }
            else if (box.Name == "tCWLBox")
            {
                alist = chipset.tCWLlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tCWL = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tCWL = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tCWL.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtCWL = chipset.tCWL;
                    }

                }
            }
            else if (box.Name == "tREFIBox")
            {
                alist = chipset.tREFIlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tREFI = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tREFI = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tREFI.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtREFI = chipset.tREFI;
                    }

                }
            }
            else if (box.Name == "tRCBox")
            {
                alist = chipset.tRClist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tRC = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tRC = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tRC.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtRC = chipset.tRC;
                    }

                }
            }
            else if (box.Name == "tCMDRateBox")
            {
                alist = chipset.tCMDRatelist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0)
                    {
                        chipset.tCMDRate = alist[0, box.SelectedIndex];
                    }
                    else
                    {
                        if (IteminList(box, box.Text))
                            chipset.tCMDRate = alist[0, box.SelectedIndex];
                        else
                            IteminList(box, chipset.tCMDRate.ToString());
                    }

                    if (chipset.XMPProfileSelect == 1)
                    {
                        chipset.customtCMDRate = chipset.tCMDRate;
                    }

                }
            }
        }

        private void MemorySaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Writes the chipset's current values, not the box texts, to an INI-style .cfg file
            // under the "Memory Profile" section.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            bool? result = dlg.ShowDialog();
            ButtonHelpTag_MouseLeave(sender, null);
            if (result == true)
            {
                try
                {
                    // Deleting first means the file starts empty. Any key skipped below because
                    // its chipset value is null is absent, not left over from an older profile at
                    // the same path.
                    if (System.IO.File.Exists(dlg.FileName))
                        System.IO.File.Delete(dlg.FileName);
                }
                catch { }

                if (chipset.RealtimeMemoryTiming != null)
                {
                    INIFile.WriteValue("Memory Profile", "RealtimeMemoryTiming", chipset.RealtimeMemoryTiming, dlg.FileName);
                }
                if (chipset.tCL != null)
                {
                    INIFile.WriteValue("Memory Profile", "tCL", chipset.tCL, dlg.FileName);
                }
                // The key layout depends on whether the chipset has a tRP value: separate "tRCD"
                // and "tRP" keys, or one combined "tRCD/tRP" key. Load makes the same check to
                // read the file back.
                if (chipset.tRP != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRCD", chipset.tRCD, dlg.FileName);
                    INIFile.WriteValue("Memory Profile", "tRP", chipset.tRP, dlg.FileName);
                }
                else
                {
                    INIFile.WriteValue("Memory Profile", "tRCD/tRP", chipset.tRCD, dlg.FileName);
                }
                if (chipset.tRAS != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRAS", chipset.tRAS, dlg.FileName);
                }
                if (chipset.tCWL != null)
                {
                    // These values are written with OnlyEnglish, so any Auto value is saved as the
                    // literal "Auto". On load that fails the integer test and falls back to the
                    // default.
                    INIFile.WriteValue("Memory Profile", "tCWL", ConvertTimingString(chipset.tCWL, true), dlg.FileName);
                }
                if (chipset.tFAW != null)
                {
                    INIFile.WriteValue("Memory Profile", "tFAW", ConvertTimingString(chipset.tFAW, true), dlg.FileName);
                }
                if (chipset.tREFI != null)
                {
                    INIFile.WriteValue("Memory Profile", "tREFI", ConvertTimingString(chipset.tREFI, true), dlg.FileName);
                }
                if (chipset.tRFC != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRFC", ConvertTimingString(chipset.tRFC, true), dlg.FileName);
                }
                if (chipset.tRRD != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRRD", ConvertTimingString(chipset.tRRD, true), dlg.FileName);
                }
                if (chipset.tRTP != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRTP", ConvertTimingString(chipset.tRTP, true), dlg.FileName);
                }
                if (chipset.tWR != null)
                {
                    // tWR is saved as its integer column index. A value that does not parse is
                    // written as 0, which Load accepts whenever tWRlist has at least one column.
                    int Value = 0;
                    int.TryParse(chipset.tWR.ToString(), out Value);
                    INIFile.WriteValue("Memory Profile", "tWR", Value, dlg.FileName);
                }
                if (chipset.tWTR != null)
                {
                    INIFile.WriteValue("Memory Profile", "tWTR", ConvertTimingString(chipset.tWTR, true), dlg.FileName);
                }
                if (chipset.tRC != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRC", ConvertTimingString(chipset.tRC, true), dlg.FileName);
                }
                if (chipset.tCMDRate != null)
                {
                    INIFile.WriteValue("Memory Profile", "tCMDRate", ConvertTimingString(chipset.tCMDRate, true), dlg.FileName);
                }
                // The marker is written after every value, and Load refuses any file without it. A
                // save that stops partway is therefore not loaded later.
                INIFile.WriteValue("Memory Profile", "Note", "Don't modify", dlg.FileName);
            }
            MemoryGrid.Focus();
        }

        private void MemoryApplyButton_Click(object sender, RoutedEventArgs e)
        {
            MemoryGrid.Focus();
            // Hands the current chipset values to CheckXTUreboot, then redraws the current-value
            // column so the page shows what is now in effect.
            chipset.CheckXTUreboot();
            ShowrealTiming();
        }

        private string ConvertForAutoString(string str)
        {
            decimal tmp;
            // Returns LANG_Auto for any text that does not parse as a decimal and returns numeric
            // text unchanged. For example, "18" stays "18", while "Auto" becomes the localized
            // word.
            if (!decimal.TryParse(str, out tmp))
            {
                return LANG_Auto;
            }
            else
            {
                return str;
            }
        }
    }
}
