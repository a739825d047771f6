/*
 * Builds a lighting settings page with up to four effect columns (MB, PCH, IO, Memory) and a
 * shared 24-swatch color grid, and sends MB and Memory choices to hardware through form1's pch.SMB
 * object. The constructor builds the grid and turns on the Memory column only when every populated
 * DIMM reports one manufacturer ID and the first one's part number is listed. Initial reads the
 * current MB effect and color back from the device. On Load the column builders lay out the
 * enabled columns left to right. Clicks update per-slot index arrays, redraw highlights and call
 * ApplyMB or ApplyMemory; Save and Load round-trip slot 0 through an INI file.
 */
using MiscLIB;
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace VellaTia
{
    public partial class LightingForm : Form
    {
        public bool Running = false;
        /// <summary>
        /// Owning main form; its pch.SMB object carries every register access made here, and it
        /// also supplies colorsystem, Invoke and the hover help tag.
        /// </summary>
        private Form1 form1;
        /// <summary>
        /// Help text collector bound to HelpnoteRichTextBox; Reload_MultiLanguage clears and
        /// refills it.
        /// </summary>
        MyStrings HelpStr;
        /// <summary>
        /// Hidden label passed by ref to HelpStr.Add2; its font is switched to 9.75pt while the
        /// help lines are added and back to 12pt afterwards.
        /// </summary>
        Label test_str;    // 不要刪掉, 刪掉會影響其他label的fonr
        /// <summary>
        /// range is LightingPanel's height minus the form's height; step turns a scroll bar value
        /// into a Top offset for the panel (worked example in LightForm_Load).
        /// </summary>
        private int range;
        private float step;
        /// <summary>
        /// Active column: 0 MB, 1 PCH, 2 IO, 3 Memory. BorderButton_Click, RefreshSelectedPanel,
        /// FocusSelectedColor and the Ctrl+arrow keys all branch on it.
        /// </summary>
        private int SelectedPanel;
        /// <summary>
        /// Which columns are shown. Memory starts off and is turned on only by the constructor's
        /// DIMM check; PCH and IO are turned off by Initial when RGB_IC is 1.
        /// </summary>
        public bool MemoryLighting = false;
        public bool MBLighting = true;
        public bool PCHLighting = true;
        public bool IOLighting = true;
        /// <summary>
        /// Chooses slot 0 or 1 in the two-slot effect and color arrays for display and editing; the
        /// Apply calls, Save and Load always work on slot 0.
        /// </summary>
        private int ModeSelect;
        /// <summary>
        /// Index of the first populated DIMM, or -1 while none has been found; the part number is
        /// read from this DIMM.
        /// </summary>
        private int firstDIMMPOP = -1;
        /// <summary>
        /// Two-byte manufacturer ID; it stays 0x859B only if every populated DIMM reports that
        /// value, otherwise it is set to 0.
        /// </summary>
        private int MemoryVendor;

        /// <summary>
        /// Working hardware color tables, cloned from the constant tables when the matching
        /// lighting is enabled and null otherwise.
        /// </summary>
        private Color[] Memorycolor24;
        private Color[] MBcolor24;
        /// <summary>
        /// Resource manager for localized strings, stored by Reload_MultiLanguage.
        /// </summary>
        private ResourceManager rm;

        /// <summary>
        /// On-screen palette of 24 swatches; entry i becomes ColorButton[i]'s BackColor and the
        /// color shown in the preview boxes. The values sent to hardware come from a separate table
        /// at the same index: index 0 shows (119, 28, 13) while the MB table sends (12, 0, 0).
        /// </summary>
        readonly Color[] color24 = new Color[]
        {
            Color.FromArgb(119, 28, 13),
            Color.FromArgb(241, 149, 108),
            Color.FromArgb(97, 119, 171),
            Color.FromArgb(90, 103, 39),
            Color.FromArgb(164, 131, 196),
            Color.FromArgb(140, 253, 153),
            Color.FromArgb(255, 116, 21),
            Color.FromArgb(7, 47, 122),

            Color.FromArgb(150, 0, 0),
            Color.FromArgb(69, 0, 68),
            Color.FromArgb(87, 165, 19),
            Color.FromArgb(185, 62, 00),
            Color.FromArgb(0, 0, 255),
            Color.FromArgb(0, 255, 0),
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 217, 0),
            Color.FromArgb(207, 3, 124),
            Color.FromArgb(0, 148, 189),

            Color.FromArgb(255, 255, 255),
            Color.FromArgb(224, 224, 224),
            Color.FromArgb(180, 180, 180),
            Color.FromArgb(117, 117, 117),

            Color.FromArgb(53, 53, 53),
            Color.FromArgb(25, 25, 25),


        };

        /// <summary>
        /// Values written to the memory modules for each palette index once the vendor and part
        /// number checks pass; index 12 holds (0, 0, 255), the DefaultColor entry.
        /// </summary>
        readonly Color[] Memorycolor24_0x859B = new Color[]
        {
            Color.FromArgb(64, 0, 2),
            Color.FromArgb(211, 35, 38),
            Color.FromArgb(39, 0, 131),
            Color.FromArgb(50, 73, 29),
            Color.FromArgb(194, 11, 166),
            Color.FromArgb(140, 253, 153),
            Color.FromArgb(255, 44, 21),
            Color.FromArgb(7, 12, 177),

            Color.FromArgb(150, 0, 0),
            Color.FromArgb(69, 0, 68),
            Color.FromArgb(87, 165, 19),
            Color.FromArgb(185, 22, 00),
            Color.FromArgb(0, 0, 255),
            Color.FromArgb(0, 255, 0),
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 88, 0),
            Color.FromArgb(207, 3, 124),
            Color.FromArgb(0, 33, 249),

            Color.FromArgb(255, 66, 255),
            Color.FromArgb(204, 53, 204),
            Color.FromArgb(153, 40, 153),
            Color.FromArgb(102, 26, 102),

            Color.FromArgb(51, 13, 51),
            Color.FromArgb(25, 6, 25),

        };

        /// <summary>
        /// Values written to the MB controller for each palette index when RGB_IC is 1, and matched
        /// against the R, G, B bytes read back in Initial.
        /// </summary>
        readonly Color[] MBcolor24_RL78 = new Color[]
        {
            Color.FromArgb(12 , 0, 0),
            Color.FromArgb(62, 30, 2),
            Color.FromArgb(27, 0, 92),
            Color.FromArgb(35, 123, 10),
            Color.FromArgb(95, 22, 81),
            Color.FromArgb(56, 253, 11),
            Color.FromArgb(200, 59, 0),
            Color.FromArgb(4, 10, 33),

            Color.FromArgb(150, 0, 0),
            Color.FromArgb(69, 0, 68),
            Color.FromArgb(27, 165, 1),
            Color.FromArgb(185, 22, 0),
            Color.FromArgb(0, 0, 255),
            Color.FromArgb(0, 255, 0),
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 88, 0),
            Color.FromArgb(207, 3, 124),
            Color.FromArgb(0, 88, 189),

            Color.FromArgb(255, 88, 88),
            Color.FromArgb(204, 70, 70),
            Color.FromArgb(153, 53, 53),
            Color.FromArgb(102, 35, 35),

            Color.FromArgb(51, 17, 17),
            Color.FromArgb(25, 8, 8),

        };

        /// <summary>
        /// One button per palette entry; each button's ID equals its index, which is the number the
        /// color index arrays store.
        /// </summary>
        BorderButton[] ColorButton = new BorderButton[24];

        /// <summary>
        /// Default palette index; color24, the MB table and the memory table all hold (0, 0, 255)
        /// at index 12.
        /// </summary>
        readonly int DefaultColor = 12;
 
        /// <summary>
        /// Default effect indexes for slot 0 and slot 1; in MBStruct, 5 is Play Harder and 4 is
        /// Overclocking.
        /// </summary>
        readonly int[] MBEffectDefault = new int[] { 5, 4 };
        /// <summary>
        /// Per-slot effect indexes into MBStruct and color indexes into the palette; PCH, IO and
        /// Memory below use the same two-slot layout.
        /// </summary>
        int[] MBEffect = new int[2];
        int[] MBColor = new int[2];

        int[] PCHEffect = new int[2];
        int[] PCHColor = new int[2];

        int[] IOEffect = new int[2];
        int[] IOColor = new int[2];

        /// <summary>
        /// Default memory effect indexes: 2 is Constant On and 4 is Virbate in MemoryStruct.
        /// </summary>
        readonly int[] MemoryEffectDefault = new int[] { 2, 4 };
        int[] MemoryEffect = new int[2];
        int[] MemoryColor = new int[2];

        /// <summary>
        /// Column layout: MB sits at x = 15 and each later enabled column adds 141, so PCH, IO and
        /// Memory land at 156, 297 and 438 when all four are shown.
        /// </summary>
        private const int LightingLayout_GapX = 141;
        private int LightingLayout_LocX = 15;

        /// <summary>
        /// One effect entry: the button label, whether the color grid and color registers apply,
        /// and the value sent to the device.
        /// </summary>
        private struct FunctionStructType
        {
            public string Function;
            public bool WithColor;
            /// <summary>
            /// For MB this is both the byte matched in Initial and the register address of
            /// ApplyMB's final write; for Memory it equals the entry's index, and 5 marks OFF.
            /// </summary>
            public int Command;
        }
        /// <summary>
        /// Effect tables plus the buttons and panel built from them for each column; the controls
        /// stay null until the column builders run on Load.
        /// </summary>
        private FunctionStructType[] MemoryStruct = null;
        MyButton[] MemoryLightingButton = null;
        TransparentPanelwithBackimage MemoryLightingPanel = null;

        private FunctionStructType[] MBStruct = null;
        MyButton[] MBLightingButton = null;
        TransparentPanelwithBackimage MBLightingPanel = null;

        /// <summary>
        /// Effect names for the PCH column, filled from outside this class; if left null the PCH
        /// column gets no panel or buttons.
        /// </summary>
        public string[] PCHFunctions = null;
        MyButton[] PCHLightingButton = null;
        TransparentPanelwithBackimage PCHLightingPanel = null;

        /// <summary>
        /// Effect names for the IO column, filled from outside; null leaves the IO column without a
        /// panel or buttons.
        /// </summary>
        public string[] IOFunctions = null;
        MyButton[] IOLightingButton = null;
        TransparentPanelwithBackimage IOLightingPanel = null;

        /// <summary>
        /// Highlight and hover colors chosen by ColorSystem; until it runs they hold
        /// default(Color).
        /// </summary>
        private Color SelectedColor;
        private Color mouseOverBackColor;
        private TransparentPanelwithBackimage ColorsPanel;
        /// <summary>
        /// Builds the color grid, then decides whether Memory lighting is available. Each grid cell
        /// is GridX = 34 + 2 * 5 = 44 wide and GridY = 20 + 2 * 5 = 30 tall, so 12 columns by 2
        /// rows give a panel of 44 * 12 + 6 = 534 by 30 * 2 + 6 = 66.
        /// </summary>
        public LightingForm(Form1 _form)
        {
            InitializeComponent();

            form1 = _form;

            // test_str joins LightingPanel but stays hidden; only its font and the Add2 calls use
            // it.
            test_str = new Label();
            LightingPanel.Controls.Add(test_str);
            test_str.Location = new Point(0, 0);
            test_str.Name = "test_str";
            test_str.AutoSize = true;
            test_str.TabIndex = 999;
            test_str.Text = "test_str";
            test_str.Visible = false;

            MainHelpLeftString.AutoSize = true;
            // AutoSize lets the left hint label grow with the Alt-key lines built in
            // Reload_MultiLanguage.
            HelpStr = new MyStrings(HelpnoteRichTextBox);

            // 顏色選擇區
            int Baseloc_x = ColorsLabel.Left - 3;
            // With the designer's ColorsLabel at (12, 259) and height 19, the grid panel starts at
            // (9, 275), just under the label.
            int Baseloc_y = ColorsLabel.Top + ColorsLabel.Height - 3;

            int dx = 34;    // 適用於Calibri(12.75f, FontStyle.Regular) gap>1
            int dy = 20;    // 適用於Calibri(12.75f, FontStyle.Regular) gap>1
            int gap = 5;

            int GridX = dx + gap * 2;
            int GridY = dy + gap * 2;

            ColorsPanel = new TransparentPanelwithBackimage()
            {
                BorderStyle = BorderStyle.FixedSingle,
                Location = new Point(Baseloc_x, Baseloc_y),
                Size = new Size(GridX * 12 + 6, GridY * 2 + 6),
                TabIndex = 204,
            };
            // The grid lives inside LightingPanel, so it scrolls with the columns.
            LightingPanel.Controls.Add(ColorsPanel);

            Baseloc_x = 2;
            Baseloc_y = 3;
            for (int i = 0; i < ColorButton.Length; i++)
            {
                ColorButton[i] = new BorderButton()
                {
                    BackColor = color24[i],
                    FlatStyle = FlatStyle.Flat,
                    ID = i,
                    TabIndex = 100 + i,
                    Visible = true
                };
                // Button i goes in column i % 12 and row i / 12; for i = 13 that is x = 2 + 1 * 44
                // + 5 = 51 and y = 3 + 1 * 30 + 5 = 38. OrgLocation and OrgSize keep this first
                // placement next to the live values.
                ColorButton[i].OrgLocation = ColorButton[i].Location = new Point(Baseloc_x + ((i % 12) * GridX) + gap, Baseloc_y + ((i / 12) * GridY) + gap);
                ColorButton[i].OrgSize = ColorButton[i].Size = new Size(dx, dy);
                ColorsPanel.Controls.Add(ColorButton[i]);
                // Every swatch shares BorderButton_Click, which reads the clicked button's ID.
                ColorButton[i].Click += new System.EventHandler(this.BorderButton_Click);
            }

            // Scans the populated DIMMs: the first sets firstDIMMPOP, and any DIMM with a
            // different ID resets MemoryVendor to 0 and ends the scan. With no populated DIMM,
            // MemoryVendor keeps its default 0 and Memory lighting stays off.
            for (int i = 0; i < form1.pch.SMB.DIMM_POP.Length; i++)
            {
                if (form1.pch.SMB.DIMM_POP[i])
                {
                    if (firstDIMMPOP == -1)
                        firstDIMMPOP = i;

                    // The two ID bytes combine high byte first: bytes 0x85 and 0x9B give 0x85 *
                    // 256 + 0x9B = 0x859B.
                    MemoryVendor = form1.pch.SMB.ManufacturerID[i, 0] * 256 + form1.pch.SMB.ManufacturerID[i, 1];
                    if (MemoryVendor != 0x859B)
                    {
                        MemoryVendor = 0x0000;
                        break;
                    }
                }
            }

            if (MemoryVendor == 0x859B)
            {
                // Accepted part numbers, compared as exact strings, trailing space included, with
                // what ReadSPDPN returns.
                string[] Teamkit = new string[]
                {
                    "42 4C 53 31 36 47 34 44 32 34 30 46 53 45 2E 31 36 46 42 44 "
                };

                // Only the first populated DIMM's part number is checked; the others passed the ID
                // check above.
                string PartNumber = form1.pch.SMB.ReadSPDPN(firstDIMMPOP);
                bool support = false;
                foreach(var pn in Teamkit)
                    if (pn == PartNumber)
                        support = true;

                if(support)
                { 
                    MemoryLighting = true;

                    // Clone gives the form its own arrays, so later edits never touch the readonly
                    // defaults.
                    Memorycolor24 = (Color[])Memorycolor24_0x859B.Clone();

                    MemoryEffect = (int[])MemoryEffectDefault.Clone();
                    MemoryColor[0] = MemoryColor[1] = DefaultColor;

                    MemoryStruct = new FunctionStructType[]
                    {
                    new FunctionStructType{ Function = "Rainbow",       WithColor = false,   Command = 0},
                    new FunctionStructType{ Function = "Breathing",     WithColor = true,    Command = 1},
                    new FunctionStructType{ Function = "Constant On",   WithColor = true,    Command = 2},
                    new FunctionStructType{ Function = "Alarm",         WithColor = true,    Command = 3},
                    new FunctionStructType{ Function = "Virbate",       WithColor = true,    Command = 4},
                    new FunctionStructType{ Function = "OFF",           WithColor = false,   Command = 5}
                    };
                    // Sends the default memory setting right away: effect index 2 (Constant On)
                    // with palette index 12, which ApplyMemory turns into R 0, G 0, B 255 and
                    // effect 2.
                    ApplyMemory(0);
                }
            }
        }
        
        /// <summary>
        /// Sets up MB lighting from HardwareFeatures and reads the device's current effect and
        /// color into slot 0. MBLightingSetting reads MBStruct.Length on Load, so MBStruct has to
        /// be filled here first.
        /// </summary>
        public void Initial()
        {
            // With RGB_IC equal to 1 the PCH and IO columns are disabled, and MB gets seven
            // effects and the MB color table.
            if (HardwareFeatures.FeaturePreSetting.RGB_IC == 1)
            {
                PCHLighting = false;
                IOLighting = false;

                MBcolor24 = (Color[])MBcolor24_RL78.Clone();

                MBEffect = (int[])MBEffectDefault.Clone();
                MBColor[0] = MBColor[1] = DefaultColor;

                MBStruct = new FunctionStructType[]
                {
                    new FunctionStructType{ Function = "Alarm",         WithColor = true,    Command = 0x31},
                    new FunctionStructType{ Function = "Breathing",     WithColor = true,    Command = 0x30},
                    new FunctionStructType{ Function = "Meteoric",      WithColor = true,    Command = 0x33},
                    new FunctionStructType{ Function = "Rainbow",       WithColor = false,   Command = 0x35},
                    new FunctionStructType{ Function = "Overclocking",  WithColor = false,   Command = 0x32},
                    new FunctionStructType{ Function = "Play Harder",   WithColor = false,   Command = 0x36},
                    new FunctionStructType{ Function = "OFF",           WithColor = false,   Command = 0x3E}
                };
            }

            // Starting from the defaults means an effect byte that matches no Command leaves slot
            // 0 at index 5.
            if (MBLighting)
            {
                MBEffect[0] = MBEffectDefault[0];
                MBEffect[1] = MBEffectDefault[1];

                try
                {
                    // Reads the effect byte from device 0x25, register 0x7C, and takes the index
                    // of the entry whose Command equals it; a read of 0x30 selects index 1,
                    // Breathing.
                    int effect = form1.pch.SMB.ReadByte(0x25, 0x7C);
                    int i = 0;
                    foreach (FunctionStructType func in MBStruct)
                    {
                        if (effect == func.Command)
                        {
                            MBEffect[0] = i;
                            break;
                        }
                        i++;
                    }

                    int colorR, colorG, colorB;
                    // R, G and B come from registers 0x60, 0x64 and 0x68 and must match a
                    // MBcolor24 entry exactly; with no match MBColor[0] keeps its earlier value.
                    colorR = form1.pch.SMB.ReadByte(0x25, 0x60);
                    colorG = form1.pch.SMB.ReadByte(0x25, 0x64);
                    colorB = form1.pch.SMB.ReadByte(0x25, 0x68);

                    i = 0;
                    foreach (Color c in MBcolor24)
                    {
                        if (Color.FromArgb(colorR, colorG, colorB) == c)
                        {
                            MBColor[0] = i;
                            break;
                        }
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during read-back, including MBStruct or MBcolor24 still being
                    // null when RGB_IC is not 1, restores the default effect; MBColor[0] is left
                    // as it was.
                    MBEffect[0] = MBEffectDefault[0]; 
                }
            }
        }

        /// <summary>
        /// Builds the MB column: a panel under MBLabel with one toggle button per MBStruct entry,
        /// 27 pixels apart, plus the color preview beside the label. With MBLabel at Top 66 and
        /// height 19, the panel starts at y 63 and is 259 - 63 + 19 - 2 = 213 tall, room for seven
        /// buttons whose last top is 22 + 6 * 27 = 184.
        /// </summary>
        private void MBLightingSetting()
        {
            if (MBLighting)
            {
                // 初始化鎂光燈panel
                MBLabel.Left = LightingLayout_LocX;
                int Baseloc_x = MBLabel.Left - 3;
                int Baseloc_y = MBLabel.Top - 3;
                // MB buttons are 106 wide, 6 more than the other columns.
                int dx = 100 + 6;
                int dy = 27;

                // With an empty table nothing is built and MBLightingPanel stays null;
                // RefreshSelectedPanel checks for null and LightForm_Load checks the length.
                if (MBStruct.Length == 0)
                    return;

                MBLightingButton = new MyButton[MBStruct.Length];
                MBLightingPanel = new TransparentPanelwithBackimage()
                {
                    Name = "MBLightingPanel",
                    BorderStyle = BorderStyle.None,
                    Location = new Point(Baseloc_x - 3, Baseloc_y),
                    Size = new Size(dx + 5 + 3, ColorsLabel.Top - Baseloc_y + ColorsLabel.Height - 2),
                    TabIndex = 200,
                };
                LightingPanel.Controls.Add(MBLightingPanel);

                // Clicking the label or the preview selects this column through their Tag, which
                // is 0.
                MBLabel.Click += new System.EventHandler(SelectedPanel_Click);
                MBPictureBox.Click += new System.EventHandler(SelectedPanel_Click);

                Baseloc_x = 3;
                // Buttons start just below the label's height inside the panel.
                Baseloc_y = MBLabel.Height + 3;
                for (int i = 0; i < MBStruct.Length; i++)
                {
                    MBLightingButton[i] = new MyButton()
                    {
                        WaterMark = true,
                        Text = MBStruct[i].Function,
                        TextAlign = ContentAlignment.MiddleLeft,
                        ColorSystem = Color.Green,
                        UseVisualStyleBackColor = false,
                        ForeColor = Color.FromArgb(212, 212, 212),
                        BackColor = Color.Transparent,
                        Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                        FlatStyle = FlatStyle.Flat,

                        FlatAppearance =
                        {
                            BorderSize = 0,
                            MouseOverBackColor = Color.ForestGreen
                        },

                        Location = new Point(Baseloc_x, Baseloc_y + i * dy),
                        Size = new Size(dx, dy),
                        TabIndex = 20 + i,
                        ID = i,
                    };

                    MBLightingPanel.Controls.Add(MBLightingButton[i]);
                    // ID = i lets the shared click handler store the clicked index straight into
                    // MBEffect.
                    MBLightingButton[i].Click += new System.EventHandler(this.MBLightingWaterMark_Click);
                }

                // Highlights the stored effect; MBEffect[ModeSelect] has to be a valid index into
                // MBLightingButton here.
                MBLightingButton[MBEffect[ModeSelect]].BackColor = SelectedColor;
                MBLightingButton[MBEffect[ModeSelect]].Checked = true;

                MBPictureBox.Size = new Size(32, MBLabel.Height - 2);
                MBPictureBox.Location = new Point(MBLabel.Left + MBLabel.Width + 3, MBLabel.Top);
                // The preview shows the on-screen swatch color, not the value written to the
                // device.
                MBPictureBox.BackColor = ColorButton[MBColor[ModeSelect]].BackColor;
                MBPictureBox.Visible = true;
            }
            else
            {
                MBLabel.Visible = false;
            }
        }

        /// <summary>
        /// Same layout as the MB column but 100 wide, fed by PCHFunctions and placed one
        /// LightingLayout_GapX further right. LightingLayout_LocX advances before the null check,
        /// so a PCH column without functions still pushes later columns right.
        /// </summary>
        private void PCHLightingSetting()
        {
            if (PCHLighting)
            {
                LightingLayout_LocX += LightingLayout_GapX;

                PCHLabel.Left = LightingLayout_LocX;
                int Baseloc_x = PCHLabel.Left - 3;
                int Baseloc_y = PCHLabel.Top - 3;
                int dx = 100;
                int dy = 27;
             
                if (PCHFunctions == null)
                    return;

                // 初始化PCH panel
                PCHLightingButton = new MyButton[PCHFunctions.Length];
                PCHLightingPanel = new TransparentPanelwithBackimage()
                {
                    Name = "PCHLightingPanel",
                    BorderStyle = BorderStyle.None,
                    Location = new Point(Baseloc_x - 3, Baseloc_y),
                    Size = new Size(dx + 5 + 3, ColorsLabel.Top - Baseloc_y + ColorsLabel.Height - 2),
                    TabIndex = 201,
                };
                LightingPanel.Controls.Add(PCHLightingPanel);

                PCHLabel.Click += new System.EventHandler(SelectedPanel_Click);
                PCHPictureBox.Click += new System.EventHandler(SelectedPanel_Click);

                // menu button的位置
                Baseloc_x = 3;
                Baseloc_y = PCHLabel.Height + 3;
                for (int i = 0; i < PCHFunctions.Length; i++)
                {
                    PCHLightingButton[i] = new MyButton()
                    {
                        WaterMark = true,
                        Text = PCHFunctions[i],
                        TextAlign = ContentAlignment.MiddleLeft,
                        ColorSystem = Color.Green,
                        UseVisualStyleBackColor = false,
                        ForeColor = Color.FromArgb(212, 212, 212),
                        BackColor = Color.Transparent,
                        Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                        FlatStyle = FlatStyle.Flat,

                        FlatAppearance =
                        {
                            BorderSize = 0,
                            MouseOverBackColor = Color.ForestGreen
                        },

                        Location = new Point(Baseloc_x, Baseloc_y + i * dy),
                        Size = new Size(dx, dy),
                        TabIndex = 40 + i,
                        ID = i,
                    };

                    PCHLightingPanel.Controls.Add(PCHLightingButton[i]);
                    PCHLightingButton[i].Click += new System.EventHandler(this.PCHLightingWaterMark_Click);
                }

                PCHLightingButton[PCHEffect[ModeSelect]].BackColor = SelectedColor;
                PCHLightingButton[PCHEffect[ModeSelect]].Checked = true;

                PCHPictureBox.Size = new Size(32, PCHLabel.Height - 2);
                PCHPictureBox.Location = new Point(PCHLabel.Left + PCHLabel.Width + 3, PCHLabel.Top);
                PCHPictureBox.BackColor = ColorButton[PCHColor[ModeSelect]].BackColor;
                PCHPictureBox.Visible = true;
            }
            else
            {
                // A disabled column only hides its label; its preview box keeps the hidden state
                // set in the designer.
                PCHLabel.Visible = false;
            }
        }
        /// <summary>
        /// Same as the PCH column but fed by IOFunctions, with tab indexes from 60 and selected
        /// through Tag 2 on IOLabel and IOPictureBox.
        /// </summary>
        private void IOLightingSetting()
        {
            if (IOLighting)
            {
                LightingLayout_LocX += LightingLayout_GapX;

                IOLabel.Left = LightingLayout_LocX;
                int Baseloc_x = IOLabel.Left - 3;
                int Baseloc_y = IOLabel.Top - 3;
                int dx = 100;
                int dy = 27;

                if (IOFunctions == null)
                    return;

                // 初始化IO panel
                IOLightingButton = new MyButton[IOFunctions.Length];
                IOLightingPanel = new TransparentPanelwithBackimage()
                {
                    Name = "IOLightingPanel",
                    BorderStyle = BorderStyle.None,
                    Location = new Point(Baseloc_x - 3, Baseloc_y),
                    Size = new Size(dx + 5 + 3, ColorsLabel.Top - Baseloc_y + ColorsLabel.Height - 2),
                    TabIndex = 202,
                };
                LightingPanel.Controls.Add(IOLightingPanel);

                IOLabel.Click += new System.EventHandler(SelectedPanel_Click);
                IOPictureBox.Click += new System.EventHandler(SelectedPanel_Click);
 
                Baseloc_x = 3;
                Baseloc_y = IOLabel.Height + 3;
                for (int i = 0; i < IOFunctions.Length; i++)
                {
                    IOLightingButton[i] = new MyButton()
                    {
                        WaterMark = true,
                        Text = IOFunctions[i],
                        TextAlign = ContentAlignment.MiddleLeft,
                        ColorSystem = Color.Green,
                        UseVisualStyleBackColor = false,
                        ForeColor = Color.FromArgb(212, 212, 212),
                        BackColor = Color.Transparent,
                        Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                        FlatStyle = FlatStyle.Flat,

                        FlatAppearance =
                        {
                            BorderSize = 0,
                            MouseOverBackColor = Color.ForestGreen
                        },

                        Location = new Point(Baseloc_x, Baseloc_y + i * dy),
                        Size = new Size(dx, dy),
                        TabIndex = 60 + i,
                        ID = i,
                    };

                    IOLightingPanel.Controls.Add(IOLightingButton[i]);
                    IOLightingButton[i].Click += new System.EventHandler(this.IOLightingWaterMark_Click);
                }

                IOLightingButton[IOEffect[ModeSelect]].BackColor = SelectedColor;
                IOLightingButton[IOEffect[ModeSelect]].Checked = true;

                IOPictureBox.Size = new Size(32, IOLabel.Height - 2);
                IOPictureBox.Location = new Point(IOLabel.Left + IOLabel.Width + 3, IOLabel.Top);
                IOPictureBox.BackColor = ColorButton[IOColor[ModeSelect]].BackColor;
                IOPictureBox.Visible = true;
            }
            else
            {
                IOLabel.Visible = false;
            }
        }

        /// <summary>
        /// Same as the PCH column but fed by MemoryStruct, and its panel sits at Baseloc_x without
        /// the extra 3 pixel shift. When PCH and IO are off, as with RGB_IC 1, the Memory label
        /// lands at 15 + 141 = 156.
        /// </summary>
        private void MemoryLightingSetting()
        {
            if (MemoryLighting)
            {
                LightingLayout_LocX += LightingLayout_GapX;

                MemoryLabel.Left = LightingLayout_LocX;
                int Baseloc_x = MemoryLabel.Left - 3;
                int Baseloc_y = MemoryLabel.Top - 3;
                int dx = 100;
                int dy = 27;

                // MemoryStruct is filled only by the constructor's part number branch, the same
                // branch that sets MemoryLighting.
                if (MemoryStruct.Length == 0)
                    return;

                // 初始化Memory panel
                MemoryLightingButton = new MyButton[MemoryStruct.Length];
                MemoryLightingPanel = new TransparentPanelwithBackimage()
                {
                    Name = "MemoryLightingPanel",
                    BorderStyle = BorderStyle.None,
                    Location = new Point(Baseloc_x, Baseloc_y),
                    Size = new Size(dx + 5 + 3, ColorsLabel.Top - Baseloc_y + ColorsLabel.Height - 2),
                    TabIndex = 203,
                };
                LightingPanel.Controls.Add(MemoryLightingPanel);

                MemoryLabel.Click += new System.EventHandler(SelectedPanel_Click);
                MemoryPictureBox.Click += new System.EventHandler(SelectedPanel_Click);

                // menu button的位置
                Baseloc_x = 3;
                Baseloc_y = MemoryLabel.Height + 3;
                for (int i = 0; i < MemoryStruct.Length; i++)
                {
                    MemoryLightingButton[i] = new MyButton()
                    {
                        WaterMark = true,
                        Text = MemoryStruct[i].Function,
                        TextAlign = ContentAlignment.MiddleLeft,
                        ColorSystem = Color.Green,
                        UseVisualStyleBackColor = false,
                        ForeColor = Color.FromArgb(212, 212, 212),
                        BackColor = Color.Transparent,

                        Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                        FlatStyle = FlatStyle.Flat,

                        FlatAppearance =
                        {
                            BorderSize = 0,
                            MouseOverBackColor = Color.ForestGreen
                        },

                        Location = new Point(Baseloc_x, Baseloc_y + i * dy),
                        Size = new Size(dx, dy),
                        TabIndex = 80 + i,
                        ID = i,
                    };

                    MemoryLightingPanel.Controls.Add(MemoryLightingButton[i]);
                    MemoryLightingButton[i].Click += new System.EventHandler(this.MemoryLightingWaterMark_Click);
                }

                MemoryLightingButton[MemoryEffect[ModeSelect]].BackColor = SelectedColor;
                MemoryLightingButton[MemoryEffect[ModeSelect]].Checked = true;

                MemoryPictureBox.Size = new Size(32, MemoryLabel.Height - 2);
                MemoryPictureBox.Location = new Point(MemoryLabel.Left + MemoryLabel.Width + 3, MemoryLabel.Top);
                MemoryPictureBox.BackColor = ColorButton[MemoryColor[ModeSelect]].BackColor;
                MemoryPictureBox.Visible = true;
            }
            else
            {
                MemoryLabel.Visible = false;
            }
        }

        /// <summary>
        /// 0x02000000 is WS_EX_COMPOSITED; it is OR'd into whatever extended style the base class
        /// already sets.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;// 開啟雙緩衝功能，解決Flicking
                return cp;
            }

        }

        /// <summary>
        /// Sets a control's text from resource key txt and gives it a Calibri font whose GDI
        /// charset byte depends on lang: 0 for en-US, 136 for both Chinese cultures, 128 for ja-JP
        /// and 129 for ko-KR. For any other culture ft stays null and null is assigned, which in
        /// WinForms makes the control take its parent's font. Exceptions from building or setting
        /// the font are swallowed.
        /// </summary>
        private void CtrlFontGDI(Control ctrl, string lang, float emSize, FontStyle style, string txt)
        {
            ctrl.Text = rm.GetString(txt);
            try
            {
                Font ft = null;
                if (lang == "en-US")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, ((byte)(0)));
                else if (lang == "zh-TW")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, ((byte)(136)));
                else if (lang == "zh-CN")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, ((byte)(136)));
                else if (lang == "ja-JP")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, ((byte)(128)));
                else if (lang == "ko-KR")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, ((byte)(129)));

                ctrl.Font = ft;
            }

            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the help box text and the Alt-key hint labels for the current UI culture. Each
        /// of the five listed cultures picks a code page and charset, adds three help strings
        /// through HelpStr.Add2 and sets the hint fonts; any other culture adds no help strings and
        /// keeps code page 850. The stored rm serves later GetString calls such as in CtrlFontGDI.
        /// </summary>
        public void Reload_MultiLanguage(ResourceManager _rm)
        {
            // 多國語言
            string multilanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            rm = _rm;

            // Both the shown text and the stored list are cleared, so a second call does not
            // append to the first.
            HelpStr.Clear();
            HelpStr.Strings.Clear();

            // Fallback values for cultures not listed below.
            int CodePage = 850;
            int Nchar = 177;
            //// lable的語言處理     
            if (multilanguage == "en-US")
            {
                CodePage = 28591;
                Nchar = 177;
                // test_str takes the help box's 9.75pt size while the lines are added, then
                // returns to 12pt at the end of the branch.
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                HelpStr.Add2(rm.GetString("Help_KeyInst"), CodePage, ref test_str, Nchar, "  ");

                {
                    Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    MainHelpLeftString.Font = ft;
                    MainHelpRightString.Font = ft;
                }
                HelpStr.Add2(rm.GetString("Help_CtrlLeftRight"), CodePage, ref test_str, Nchar, "  ");
                HelpStr.Add2(rm.GetString("Help_CtrlDown"), CodePage, ref test_str, Nchar, "  ");
                test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                
            }
            else if (multilanguage == "zh-TW")
            {
                CodePage = 950;
                Nchar = 177;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
                HelpStr.Add2(rm.GetString("Help_KeyInst"), CodePage, ref test_str, Nchar, "  ");

                {
                    Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
                    MainHelpLeftString.Font = ft;
                    MainHelpRightString.Font = ft;
                }
                HelpStr.Add2(rm.GetString("Help_CtrlLeftRight"), CodePage, ref test_str, Nchar, "  ");
                HelpStr.Add2(rm.GetString("Help_CtrlDown"), CodePage, ref test_str, Nchar, "  ");
                test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            }
            else if (multilanguage == "zh-CN")
            {
                CodePage = 936;
                Nchar = 177;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
                HelpStr.Add2(rm.GetString("Help_KeyInst"), CodePage, ref test_str, Nchar, "  ");

                {
                    Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
                    MainHelpLeftString.Font = ft;
                    MainHelpRightString.Font = ft;
                }
                HelpStr.Add2(rm.GetString("Help_CtrlLeftRight"), CodePage, ref test_str, Nchar, "  ");
                HelpStr.Add2(rm.GetString("Help_CtrlDown"), CodePage, ref test_str, Nchar, "  ");
                test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            }
            else if (multilanguage == "ja-JP")
            {
                CodePage = 932;
                Nchar = 177;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                HelpStr.Add2(rm.GetString("Help_KeyInst"), CodePage, ref test_str, Nchar, "  ");

                {
                    // Japanese hint labels use 8pt, the other cultures 9pt.
                    Font ft = new Font("Calibri", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                    MainHelpLeftString.Font = ft;
                    MainHelpRightString.Font = ft;
                }
                HelpStr.Add2(rm.GetString("Help_CtrlLeftRight"), CodePage, ref test_str, Nchar, "  ");
                HelpStr.Add2(rm.GetString("Help_CtrlDown"), CodePage, ref test_str, Nchar, "  ");
                test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            }
            else if (multilanguage == "ko-KR")
            {
                CodePage = 949;
                Nchar = 177;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
                HelpStr.Add2(rm.GetString("Help_KeyInst"), CodePage, ref test_str, Nchar, "  ");

                {
                    Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
                    MainHelpLeftString.Font = ft;
                    MainHelpRightString.Font = ft;
                }
                HelpStr.Add2(rm.GetString("Help_CtrlLeftRight"), CodePage, ref test_str, Nchar, "  ");
                HelpStr.Add2(rm.GetString("Help_CtrlDown"), CodePage, ref test_str, Nchar, "  ");
                test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            }
            
            HelpStr.Show();

            // Help_LeftStr
            MainHelpLeftString.Text = "";
            // The Alt+P line appears only with OCSupport and the Alt+L line only with
            // LightingSupport; the other lines are always listed, with Alt+B last and no trailing
            // line break.
            if (HardwareFeatures.FeaturePreSetting.OCSupport)
                MainHelpLeftString.Text = string.Format("Alt+P: {0}\r\n", rm.GetString("Main_Profile"));

            MainHelpLeftString.Text += string.Format("Alt+C: CPU\r\nAlt+M: {0}\r\nAlt+T: {1}\r\nAlt+V: {2}\r\n", rm.GetString("Main_Memory"), rm.GetString("Main_Thermal"), rm.GetString("Main_Voltage"));

            // Help_RightStr
            if (HardwareFeatures.FeaturePreSetting.LightingSupport)
                MainHelpLeftString.Text += string.Format("Alt+L: {0}\r\n", rm.GetString("Main_Luminous"));
            
            MainHelpLeftString.Text += string.Format("Alt+B: {0}", rm.GetString("Main_BIOSUPDATE"));

            // Right hint label holds two resource strings, one per line.
            MainHelpRightString.Text = string.Format("{0}\r\n{1}", rm.GetString("Main_TabMove"), rm.GetString("Main_SpaceSelect"));
        }
        
        /// <summary>
        /// Runs when the form loads: sets paint styles, loads strings, computes the scroll factors,
        /// builds the columns in the order MB, PCH, IO, Memory, recolors their buttons and shows
        /// the stored selection. The order matters because each builder after MB advances
        /// LightingLayout_LocX.
        /// </summary>
        private void LightForm_Load(object sender, EventArgs e)
        {
            // Set the graphics mode to preserve the bitmap and alpha channel.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true); // don't erase the background
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true); // render via a memory buffer
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);// support a transparent background colour

            // A transparent form background works together with the SupportsTransparentBackColor
            // style set just above.
            BackColor = Color.Transparent;

            // 多國語言
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
            Reload_MultiLanguage(rm);
            rm.ReleaseAllResources();

            // 原來的scrollbar高
            range = LightingPanel.Height - Height;
            step = (-range / 100.0f);

            // 鎂光燈GroupBox的設置
            MBLightingSetting();
            PCHLightingSetting();
            IOLightingSetting();
            MemoryLightingSetting();
            
            // Parent BackColor 注入
            if (MBLighting == true)
            {
                // ColorSystem reaches only direct children of LightingPanel, so the effect buttons
                // inside each column panel get form1.colorsystem and the hover color here.
                // Matching is by exact type name, so a subclass of MyButton would be skipped.
                if(MBStruct.Length != 0)
                { 
                    foreach (Control ctrl in MBLightingPanel.Controls)
                    {
                        string ttt = ctrl.GetType().Name;
                       
                        // Panel button
                        if (ttt == "MyButton")
                        {
                            MyButton b = ctrl as MyButton;
                            b.ColorSystem = form1.colorsystem;
                            b.FlatAppearance.MouseOverBackColor = mouseOverBackColor;
                        }
                    }
                }
            }

            if (PCHLighting == true)
            {
                // Guarded by the same null check as PCHLightingSetting, since without functions
                // PCHLightingPanel was never created.
                if (PCHFunctions != null)
                {
                    foreach (Control ctrl in PCHLightingPanel.Controls)
                    {
                        string ttt = ctrl.GetType().Name;

                        // Panel button
                        if (ttt == "MyButton")
                        {
                            MyButton b = ctrl as MyButton;
                            b.ColorSystem = form1.colorsystem;
                            b.FlatAppearance.MouseOverBackColor = mouseOverBackColor;
                        }
                    }
                }
            }

            if (IOLighting == true)
            {
                if (IOFunctions != null)
                {
                    foreach (Control ctrl in IOLightingPanel.Controls)
                    {
                        string ttt = ctrl.GetType().Name;

                        // Panel button
                        if (ttt == "MyButton")
                        {
                            MyButton b = ctrl as MyButton;
                            b.ColorSystem = form1.colorsystem;
                            b.FlatAppearance.MouseOverBackColor = mouseOverBackColor;
                        }
                    }
                }
            }

            if (MemoryLighting == true)
            {
                if (MemoryStruct.Length != 0)
                { 
                    foreach (Control ctrl in MemoryLightingPanel.Controls)
                    {
                        string ttt = ctrl.GetType().Name;

                        // Panel button
                        if (ttt == "MyButton")
                        {
                            MyButton b = ctrl as MyButton;
                            b.ColorSystem = form1.colorsystem;
                            b.FlatAppearance.MouseOverBackColor = mouseOverBackColor;
                        }
                    }
                }
            }

            // Highlights the stored effects and sets the previews now that every column's buttons
            // exist.
            ShowModeSelect();
        }

        /// <summary>
        /// Marks column select as active: it gets a single border and the other three none,
        /// skipping columns that were never built. The color grid then follows the current effect's
        /// WithColor for MB and Memory; for PCH and IO its visibility is left unchanged. A value
        /// outside 0 to 3 removes every border.
        /// </summary>
        private void RefreshSelectedPanel(int select)
        {
            SelectedPanel = select;

            // draw selected panel's border
            for (int i=0; i<4; i++)
            {
                BorderStyle BS = (i == SelectedPanel ? BorderStyle.FixedSingle : BorderStyle.None);
                switch (i)
                {
                    case 0: if (MBLightingPanel != null) MBLightingPanel.BorderStyle = BS; break;
                    case 1: if (PCHLightingPanel != null) PCHLightingPanel.BorderStyle = BS; break;
                    case 2: if (IOLightingPanel != null) IOLightingPanel.BorderStyle = BS; break;
                    case 3: if (MemoryLightingPanel != null) MemoryLightingPanel.BorderStyle = BS; break;
                }
            }
            // draw color panel selected
            switch (SelectedPanel)
            {
                // MBStruct and MemoryStruct are indexed directly, so selecting column 0 or 3 needs
                // that table filled.
                case 0:
                    ColorsPanel.Visible = MBStruct[MBEffect[ModeSelect]].WithColor;
                    break;
                case 1:
                case 2:
                    break;
                case 3:
                    ColorsPanel.Visible = MemoryStruct[MemoryEffect[ModeSelect]].WithColor;
                    break;
            }
        }

        /// <summary>
        /// Moves the whole LightingPanel by step times the scroll value.
        /// </summary>
        private void RefreshScrollPanel()
        {
            LightingPanel.Top = (int)(step * scrollBarEx9.Value);
        }

        private void scrollBarEx9_Scroll(object sender, ScrollEventArgs e)
        {
            RefreshScrollPanel();
        }

        /// <summary>
        /// Each wheel notch moves the scroll value by LargeChange, back on forward rotation and
        /// ahead on backward, then repositions the panel; nothing happens while the scroll bar is
        /// hidden, as it is in the designer.
        /// </summary>
        private void scrollBarEx9_MouseWheel(object sender, MouseEventArgs e)
        {
            // Allow if ScrollBar is visible.
            if (scrollBarEx9.Visible == true)
            {
                if (e.Delta > 0)// Forward.
                {
                    scrollBarEx9.Value = scrollBarEx9.Value - scrollBarEx9.LargeChange;
                }
                else// Backward.
                {
                    scrollBarEx9.Value = scrollBarEx9.Value + scrollBarEx9.LargeChange;
                }

                RefreshScrollPanel();
            }
        }

        /// <summary>
        /// Owner-draw handler for MyComboBox items: a selected item is redrawn with the Selected
        /// flag cleared and the box's ColorSystem as background, and text is always white. The
        /// index check skips the text for -1, which arrives when there is no item to draw.
        /// </summary>
        private void LightingForm_myComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            MyComboBox comboBox = sender as MyComboBox;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e = new DrawItemEventArgs(e.Graphics,
                                   e.Font,
                                   e.Bounds,
                                   e.Index,
                                   e.State ^ DrawItemState.Selected,
                                   e.ForeColor,
                                   comboBox.ColorSystem);
            }

            e.DrawBackground();
            if (e.Index >= 0 && e.Index < comboBox.Items.Count)
                e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, Brushes.White, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Picks highlight and hover colors for the theme, then recolors the direct children of
        /// LightingPanel and the swatch borders. The comparisons use Color equality, which also
        /// compares the known-color name, so Color.FromArgb(255, 0, 0) is not Color.Red and falls
        /// into the green branch.
        /// </summary>
        public void ColorSystem(Color colorsystem)
        {
            if (colorsystem == Color.Red)
            {
                SelectedColor = Color.FromArgb(88, 255, 0, 0);
                mouseOverBackColor = Color.Firebrick;
            }
            else if ((colorsystem == Color.Gray) || (colorsystem == Color.Black))
            {
                SelectedColor = Color.FromArgb(88, 99, 99, 99);
                mouseOverBackColor = Color.DimGray;
            }
            else
            {
                SelectedColor = Color.FromArgb(36, 0, 255, 0);
                mouseOverBackColor = Color.ForestGreen;
            }

            // Parent BackColor 注入
            foreach (Control ctrl in LightingPanel.Controls)
            {
                string ttt = ctrl.GetType().Name;
                // Panel button
                if (ttt == "MyComboBox")
                {
                    MyComboBox b = ctrl as MyComboBox;
                    b.ColorSystem = colorsystem;
                }

                // 套用到面板的button
                if (ttt == "MyButton")
                {
                    MyButton b = ctrl as MyButton;
                    b.ColorSystem = colorsystem;
                    b.BackColor = SelectedColor;
                    b.FlatAppearance.MouseOverBackColor = mouseOverBackColor;
                }
            }

            // Every swatch gets a DarkGray color system whatever the theme.
            foreach (Control ctrl in ColorsPanel.Controls)
            {
                string ttt = ctrl.GetType().Name;
                if (ttt == "BorderButton")
                {
                    BorderButton b = ctrl as BorderButton;
                    b.ColorSystem = Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Stores the clicked swatch's index as the active column's color in the current slot and
        /// updates its preview. MB and Memory also send slot 0 to hardware at once; PCH and IO only
        /// change the screen.
        /// </summary>
        private void BorderButton_Click(object sender, EventArgs e)
        {
            BorderButton button = sender as BorderButton;

            switch (SelectedPanel)
            {
                case 0:
                    // button.ID is the swatch index 0 to 23, the same index used into MBcolor24
                    // when ApplyMB writes it.
                    MBColor[ModeSelect] = button.ID;
                    MBPictureBox.BackColor = ColorButton[button.ID].BackColor;
                    MBPictureBox.Invalidate();
                    ApplyMB(0);
                    break;
                case 1:
                    PCHColor[ModeSelect] = button.ID;
                    PCHPictureBox.BackColor = ColorButton[button.ID].BackColor;
                    break;
                case 2:
                    IOColor[ModeSelect] = button.ID;
                    IOPictureBox.BackColor = ColorButton[button.ID].BackColor;
                    break;
                case 3:
                    MemoryColor[ModeSelect] = button.ID;
                    MemoryPictureBox.BackColor = ColorButton[button.ID].BackColor;
                    MemoryPictureBox.Invalidate();
                    ApplyMemory(0);
                    break;
            }
        }

        private object mLock = new object();
        /// <summary>
        /// Sends the Memory effect and color in slot mode to every populated DIMM at device address
        /// 0x20 plus the DIMM index, e.g. 0x22 for DIMM 2. Each of registers 0x60 to 0x63 is set
        /// through three SMB.ReadByte calls: 0x4F, the register, then the value as the offset
        /// argument. OFF (Command 5) sends 0, 0, 0 and 2; otherwise R, G, B from Memorycolor24 and
        /// the effect index, which in MemoryStruct equals its Command.
        /// </summary>
        private void ApplyMemory(int mode)
        {
            Thread t;
            // The lock covers only creating and starting the thread; the worker just hands the
            // action to form1.Invoke, so the register accesses run on form1's UI thread, one
            // Invoke at a time.
            lock (mLock)
            {
                ParameterizedThreadStart ts = delegate (object obj)
                {
                    Action<int> act = delegate (int _s)
                    {
                        for (int i = 0; i < form1.pch.SMB.DIMM_POP.Length; i++)
                        {
                            if (form1.pch.SMB.DIMM_POP[i] == true)
                            {
                                // 模糊控制值讀取
                                if (MemoryStruct[MemoryEffect[mode]].Command == 5)  // 若為關閉功能則讀取數值不變
                                {
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x60);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x00);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x61);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x00);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x62);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x00);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x63);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x02);
                                }
                                else
                                {
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x60);
                                    // The color comes from Memorycolor24, not from the on-screen
                                    // swatch, at the same palette index.
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), (uint)Memorycolor24[MemoryColor[mode]].R);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x61);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), (uint)Memorycolor24[MemoryColor[mode]].G);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x62);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), (uint)Memorycolor24[MemoryColor[mode]].B);

                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x4F);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), 0x63);
                                    form1.pch.SMB.ReadByte((uint)(0x20 + i), (uint)MemoryEffect[mode]);
                                }
                            }
                        }
                    };

                    // Invoke blocks the worker until the UI thread has run the action.
                    form1.Invoke(act, 0);
                };

                t = new Thread(ts);
                t.SetApartmentState(ApartmentState.MTA);
                t.IsBackground = true;
                t.Start();
            }
        }

        /// <summary>
        /// Writes the MB effect and color in slot mode to device 0x25, and only when RGB_IC is 1.
        /// The sequence is 0x0F to 0x20, 0 to 0x3F, the MBcolor24 R, G, B to 0x28 to 0x2A for
        /// effects with color, 0 to 0x40, then an effect-specific step whose last write uses the
        /// effect's Command as the register address.
        /// </summary>
        private void ApplyMB(int mode)
        {
            Thread t;
            lock (mLock)
            {
                ParameterizedThreadStart ts = delegate (object obj)
                {
                    Action<int> act = delegate (int _s)
                    {
                        if (HardwareFeatures.FeaturePreSetting.RGB_IC == 1)
                        {
                            form1.pch.SMB.WriteByte(0x25, 0x20, 0xF);
                            form1.pch.SMB.WriteByte(0x25, 0x3F, 0x00);

                            if (MBStruct[MBEffect[mode]].WithColor)
                            {
                                form1.pch.SMB.WriteByte(0x25, 0x28, MBcolor24[MBColor[mode]].R);
                                form1.pch.SMB.WriteByte(0x25, 0x29, MBcolor24[MBColor[mode]].G);
                                form1.pch.SMB.WriteByte(0x25, 0x2A, MBcolor24[MBColor[mode]].B);
                            }
                            form1.pch.SMB.WriteByte(0x25, 0x40, 0x00);
                            // Breathing sets 0x41 to 27 and Alarm sets 0x41 and 0x42 to 200 and
                            // 130 before their last write; OFF instead zeroes the three color
                            // registers. 0x3F, like 0x34, writes nothing further, and neither
                            // appears in MBStruct.
                            switch (MBStruct[MBEffect[mode]].Command)
                            {
                                case 0x34: // 0x34為以密碼開啟模式的效果, 不列入功能
                                case 0x3F:
                                    break;
                                case 0x3E: // OFF
                                    form1.pch.SMB.WriteByte(0x25, 0x28, 0);
                                    form1.pch.SMB.WriteByte(0x25, 0x29, 0);
                                    form1.pch.SMB.WriteByte(0x25, 0x2A, 0);
                                    break;
                                case 0x30: // Breathing
                                    form1.pch.SMB.WriteByte(0x25, 0x41, 27);
                                    form1.pch.SMB.WriteByte(0x25, (uint)MBStruct[MBEffect[mode]].Command, 0x00);
                                    break;
                                case 0x31: // Alarm
                                    form1.pch.SMB.WriteByte(0x25, 0x41, 200);
                                    form1.pch.SMB.WriteByte(0x25, 0x42, 130);
                                    form1.pch.SMB.WriteByte(0x25, (uint)MBStruct[MBEffect[mode]].Command, 0x00);
                                    break;
                                case 0x32: // Overclocking
                                case 0x33: // Meteoric
                                case 0x35: // Rainbow
                                    form1.pch.SMB.WriteByte(0x25, (uint)MBStruct[MBEffect[mode]].Command, 0x00);
                                    break;
                                case 0x36: // Play Harder 以測試功能為主,HIDE
                                    form1.pch.SMB.WriteByte(0x25, (uint)MBStruct[MBEffect[mode]].Command, 0x00);
                                    break;
                            }
                        }
                    };

                    form1.Invoke(act, 0);
                };

                t = new Thread(ts);
                t.SetApartmentState(ApartmentState.MTA);
                t.IsBackground = true;
                t.Start();
            }
        }

        /// <summary>
        /// The tag's vertical position adds LightingPanel.Top, so it follows the button when the
        /// panel is scrolled.
        /// </summary>
        private void ButtonHelpTag_MouseEnter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            form1.ShowButtonHelpTag(c, LightingPanel.Top + c.Top);
            form1.ButtonHelpTag_Str.Visible = true;
        }

        private void ButtonHelpTag_MouseLeave(object sender, EventArgs e)
        {
            form1.ButtonHelpTag_Str.Visible = false;
        }
        
        /// <summary>
        /// Switches the MB effect. The old highlight is cleared first, since it is found through
        /// MBEffect[ModeSelect] before that index is overwritten. RefreshSelectedPanel still sees
        /// the old effect, so the grid visibility it sets is corrected right after by the new
        /// effect's WithColor, which also shows or hides the preview. Ends by sending slot 0 to
        /// hardware.
        /// </summary>
        private void MBLightingWaterMark_Click(object sender, EventArgs e)
        {
            MBLightingButton[MBEffect[ModeSelect]].BackColor = Color.Transparent;
            MBLightingButton[MBEffect[ModeSelect]].Checked = false;

            MyButton button = sender as MyButton;
            RefreshSelectedPanel(0);

            MBEffect[ModeSelect] = button.ID;
            button.BackColor = SelectedColor;
            button.Checked = true;

            if (MBStruct[MBEffect[ModeSelect]].WithColor == false)
            {
                if (MBPictureBox.Visible == true)
                    MBPictureBox.Visible = false;
                if (ColorsPanel.Visible == true)
                    ColorsPanel.Visible = false;
            }
            else
            {
                if (MBPictureBox.Visible == false)
                    MBPictureBox.Visible = true;
                if (ColorsPanel.Visible == false)
                    ColorsPanel.Visible = true;
            }

            ApplyMB(0);
        }
        
        /// <summary>
        /// Selects a PCH effect on screen only; nothing is written to hardware and the color grid
        /// is shown whatever the effect.
        /// </summary>
        private void PCHLightingWaterMark_Click(object sender, EventArgs e)
        {
            PCHLightingButton[PCHEffect[ModeSelect]].BackColor = Color.Transparent;
            PCHLightingButton[PCHEffect[ModeSelect]].Checked = false;

            MyButton button = sender as MyButton;
            RefreshSelectedPanel(1);

            PCHEffect[ModeSelect] = button.ID;
            button.BackColor = SelectedColor;
            button.Checked = true;

            ColorsPanel.Visible = true;
        }

        /// <summary>
        /// As with PCH, only the screen changes and the color grid is shown regardless of the
        /// effect.
        /// </summary>
        private void IOLightingWaterMark_Click(object sender, EventArgs e)
        {
            IOLightingButton[IOEffect[ModeSelect]].BackColor = Color.Transparent;
            IOLightingButton[IOEffect[ModeSelect]].Checked = false;

            MyButton button = sender as MyButton;
            RefreshSelectedPanel(2);

            IOEffect[ModeSelect] = button.ID;
            button.BackColor = SelectedColor;
            button.Checked = true;

            ColorsPanel.Visible = true;
        }

        /// <summary>
        /// Same flow as the MB handler, ending in ApplyMemory(0).
        /// </summary>
        private void MemoryLightingWaterMark_Click(object sender, EventArgs e)
        {
            MemoryLightingButton[MemoryEffect[ModeSelect]].BackColor = Color.Transparent;
            MemoryLightingButton[MemoryEffect[ModeSelect]].Checked = false;

            MyButton button = sender as MyButton;
            // A call with null EventArgs changes the effect without making Memory the active
            // column.
            if (e != null)
                RefreshSelectedPanel(3);

            MemoryEffect[ModeSelect] = button.ID;
            button.BackColor = SelectedColor;
            button.Checked = true;

            if (MemoryStruct[MemoryEffect[ModeSelect]].WithColor == false)
            {
                if (MemoryPictureBox.Visible == true)
                    MemoryPictureBox.Visible = false;
                if (ColorsPanel.Visible == true)
                    ColorsPanel.Visible = false;
            }
            else
            {
                if (MemoryPictureBox.Visible == false)
                    MemoryPictureBox.Visible = true;
                if (ColorsPanel.Visible == false)
                    ColorsPanel.Visible = true;
            }

            ApplyMemory(0);
        }
        /// <summary>
        /// Label and preview Tags hold the column number as text, 0 to 3; a Tag that does not parse
        /// as an integer is ignored.
        /// </summary>
        private void SelectedPanel_Click(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (Int32.TryParse(ctrl.Tag.ToString(), out int i))
                RefreshSelectedPanel(i);
        }

        /// <summary>
        /// Ctrl+Left and Ctrl+Right move to the nearest enabled column, skipping disabled ones, and
        /// focus its checked effect; Ctrl+Down focuses the swatch of the active column's color and
        /// Ctrl+Up focuses LoadButton. The key is always passed on to the base handler afterwards.
        /// With PCH and IO off, Ctrl+Left from Memory goes straight to MB.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bCtrl = false;

            #region 組合鍵
            // KeyCode strips the modifier bits, so the comparisons below see the bare arrow key.
            Keys key = keyData & Keys.KeyCode;
            if ((keyData & Keys.Control) == Keys.Control)
            {
                bCtrl = true;
            }
            #endregion
            // From MB there is no branch for Ctrl+Left, so nothing changes; the same holds for
            // Ctrl+Right from Memory.
            if (bCtrl && (key == Keys.Left))
            {
                if (SelectedPanel == 1)
                {
                    if (MBLighting == true)
                    {
                        RefreshSelectedPanel(0);
                        FocusChecked();
                    }
                }
                else if (SelectedPanel == 2)
                {
                    if (PCHLighting == true)
                    {
                        RefreshSelectedPanel(1);
                        FocusChecked();
                    }
                    else if (MBLighting == true)
                    {
                        RefreshSelectedPanel(0);
                        FocusChecked();
                    }
                }
                else if (SelectedPanel == 3)
                {
                    if (IOLighting == true)
                    {
                        RefreshSelectedPanel(2);
                        FocusChecked();
                    }
                    else if (PCHLighting == true)
                    {
                        RefreshSelectedPanel(1);
                        FocusChecked();
                    }
                    else if (MBLighting == true)
                    {
                        RefreshSelectedPanel(0);
                        FocusChecked();
                    }
                }
            }
            else if (bCtrl && (key == Keys.Right))
            {
                if (SelectedPanel == 2)
                {
                    if (MemoryLighting == true)
                    {
                        RefreshSelectedPanel(3);
                        FocusChecked();
                    }
                }
                else if (SelectedPanel == 1)
                {
                    if (IOLighting == true)
                    {
                        RefreshSelectedPanel(2);
                        FocusChecked();
                    }
                    else if (MemoryLighting == true)
                    {
                        RefreshSelectedPanel(3);
                        FocusChecked();
                    }
                }
                else if (SelectedPanel == 0)
                {
                    if (PCHLighting == true)
                    {
                        RefreshSelectedPanel(1);
                        FocusChecked();
                    }
                    else if (IOLighting == true)
                    {
                        RefreshSelectedPanel(2);
                        FocusChecked();
                    }
                    else if (MemoryLighting == true)
                    {
                        RefreshSelectedPanel(3);
                        FocusChecked();
                    }
                }
            }
            else if (bCtrl && (key == Keys.Down))
            {
                FocusSelectedColor();
            }
            else if (bCtrl && (key == Keys.Up))
            {
                LoadButton.Focus();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Focuses the swatch matching the active column's stored color; any SelectedPanel outside
        /// 0 to 3 falls back to swatch 0.
        /// </summary>
        private void FocusSelectedColor()
        {
            int selectedColor = 0;
            if (SelectedPanel == 0)
                selectedColor = MBColor[ModeSelect];
            else if (SelectedPanel == 1)
                selectedColor = PCHColor[ModeSelect];
            else if (SelectedPanel == 2)
                selectedColor = IOColor[ModeSelect];
            else if (SelectedPanel == 3)
                selectedColor = MemoryColor[ModeSelect];

            ColorButton[selectedColor].Focus();
        }

        /// <summary>
        /// Focuses the first checked effect button found in the active column; if none is checked,
        /// focus stays where it was.
        /// </summary>
        private void FocusChecked()
        {
            switch (SelectedPanel)
            {
                case 0:
                    if (MBStruct.Length > 0)
                    {
                        foreach (MyButton button in MBLightingButton)
                        {
                            if (button.Checked == true)
                            {
                                button.Focus();
                                break;
                            }
                        }
                    }
                    break;
                case 1:
                    if (PCHFunctions.Length > 0)
                    {
                        foreach (MyButton button in PCHLightingButton)
                        {
                            if (button.Checked == true)
                            {
                                button.Focus();
                                break;
                            }
                        }
                    }
                    break;
                case 2:
                    if (IOFunctions.Length > 0)
                    {
                        foreach (MyButton button in IOLightingButton)
                        {
                            if (button.Checked == true)
                            {
                                button.Focus();
                                break;
                            }
                        }
                    }
                    break;
                case 3:
                    if (MemoryStruct.Length > 0)
                    {
                        foreach (MyButton button in MemoryLightingButton)
                        {
                            if (button.Checked == true)
                            {
                                button.Focus();
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets both slots of MB and Memory to DefaultColor and their default effects.
        /// ClearDisplay runs first because it finds the highlighted buttons through the old
        /// indexes; ShowModeSelect then highlights the new ones. PCH and IO values and the hardware
        /// are not touched here.
        /// </summary>
        private void DefaultButton_Click(object sender, EventArgs e)
        {
            ClearDisplay();

            if (MBLighting == true)
            {
                MBColor[0] = MBColor[1] = DefaultColor;
                MBEffect[0] = MBEffectDefault[0];
                MBEffect[1] = MBEffectDefault[1];
            }
            
            if (MemoryLighting == true)
            {
                MemoryColor[0] = MemoryColor[1] = DefaultColor;
                MemoryEffect[0] = MemoryEffectDefault[0];
                MemoryEffect[1] = MemoryEffectDefault[1];
            }

            ShowModeSelect();
        }

        /// <summary>
        /// Writes the Luminous section of a .cfg INI file: the RGB key only when RGB_IC is 1, slot
        /// 0 of MB and Memory when those columns are enabled, and a Note line. An existing file at
        /// the chosen path is deleted first so only these keys end up in it; a failed delete is
        /// ignored. MBLabel takes focus afterwards even if the dialog was cancelled.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog save_file_dialog = new SaveFileDialog();
            save_file_dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            save_file_dialog.RestoreDirectory = true;

            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (File.Exists(save_file_dialog.FileName))
                        File.Delete(save_file_dialog.FileName);
                }
                catch { }

                // Write Global Config :OC
                if (HardwareFeatures.FeaturePreSetting.RGB_IC == 1)
                    INIFile.WriteValue("Luminous", "RGB", HardwareFeatures.FeaturePreSetting.RGB_IC, save_file_dialog.FileName);

                // Write Global Config :PROFILE
                try
                {
                    if (MBLighting == true)
                    {
                        INIFile.WriteValue("Luminous", "MBEffect", MBEffect[0], save_file_dialog.FileName);
                        INIFile.WriteValue("Luminous", "MBColor", MBColor[0], save_file_dialog.FileName);
                    }

                    if (MemoryLighting == true)
                    {
                        INIFile.WriteValue("Luminous", "MemoryEffect", MemoryEffect[0], save_file_dialog.FileName);
                        INIFile.WriteValue("Luminous", "MemoryColor", MemoryColor[0], save_file_dialog.FileName);
                    }
                }
                catch
                {

                }

                // Comment
                INIFile.WriteValue("Luminous", "Note", "Don't modify", save_file_dialog.FileName);
            }
            MBLabel.Focus();
        }

        /// <summary>
        /// Reads slot 0 back from a chosen .cfg file. MB values load only when the file's RGB key
        /// equals the current RGB_IC; if reading that key throws, MB is left untouched. A failure
        /// while reading a column's keys restores that column's defaults. ShowModeSelect uses the
        /// numbers directly as button and swatch indexes, so they must lie within the effect and
        /// palette tables.
        /// </summary>
        private void LoadButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog open_file_dialog = new OpenFileDialog();
            open_file_dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            open_file_dialog.RestoreDirectory = true;

            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                // Cleared before the indexes change, for the same reason as in
                // DefaultButton_Click.
                ClearDisplay();

                if (MBLighting == true)
                {
                    try
                    {
                        if (INIFile.ReadInt("Luminous", "RGB", open_file_dialog.FileName) == HardwareFeatures.FeaturePreSetting.RGB_IC)
                        {
                            // Read Config
                            try
                            {
                                MBEffect[0] = INIFile.ReadInt("Luminous", "MBEffect", open_file_dialog.FileName);
                                MBColor[0] = INIFile.ReadInt("Luminous", "MBColor", open_file_dialog.FileName);
                            }
                            catch
                            {
                                MBEffect[0] = MBEffectDefault[0];
                                MBColor[0] = DefaultColor;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (MemoryLighting == true)
                {
                    // Read Config
                    try
                    {
                        MemoryEffect[0] = INIFile.ReadInt("Luminous", "MemoryEffect", open_file_dialog.FileName);
                        MemoryColor[0] = INIFile.ReadInt("Luminous", "MemoryColor", open_file_dialog.FileName);
                    }
                    catch
                    {
                        MemoryEffect[0] = MemoryEffectDefault[0];
                        MemoryColor[0] = DefaultColor;
                    }
                }

                ShowModeSelect();
            }
        }

        /// <summary>
        /// Removes the highlight and check from the current effect button of each built column,
        /// found through the stored indexes; it has to run while those indexes still point at the
        /// highlighted buttons.
        /// </summary>
        private void ClearDisplay()
        {
            if (MBLighting == true)
            {
                if (MBLightingButton != null)
                {
                    MBLightingButton[MBEffect[ModeSelect]].BackColor = Color.Transparent;
                    MBLightingButton[MBEffect[ModeSelect]].Checked = false;
                }
            }
            if (PCHLighting == true)
            {
                if (PCHLightingButton != null)
                {
                    PCHLightingButton[PCHEffect[ModeSelect]].BackColor = Color.Transparent;
                    PCHLightingButton[PCHEffect[ModeSelect]].Checked = false;
                }
            }
            if (IOLighting == true)
            {
                if (IOLightingButton != null)
                {
                    IOLightingButton[IOEffect[ModeSelect]].BackColor = Color.Transparent;
                    IOLightingButton[IOEffect[ModeSelect]].Checked = false;
                }
            }
            if (MemoryLighting == true)
            {
                if (MemoryLightingButton != null)
                {
                    MemoryLightingButton[MemoryEffect[ModeSelect]].BackColor = Color.Transparent;
                    MemoryLightingButton[MemoryEffect[ModeSelect]].Checked = false;
                }
            }
        }

        /// <summary>
        /// Redraws MB and Memory from their stored indexes: preview colors, preview visibility by
        /// WithColor, and the highlighted effect button. The active column is saved first and
        /// restored at the end, and when it is MB or Memory the color grid follows that column's
        /// WithColor.
        /// </summary>
        private void ShowModeSelect()
        {
            int pretab = SelectedPanel;

            ClearDisplay();

            if (MBLighting)
            {
                MBPictureBox.BackColor = ColorButton[MBColor[ModeSelect]].BackColor;
                // Effects without color hide the preview, e.g. index 5, Play Harder, has WithColor
                // false.
                MBPictureBox.Visible = MBStruct[MBEffect[ModeSelect]].WithColor;

                MyButton button = MBLightingButton[MBEffect[ModeSelect]];
                MBEffect[ModeSelect] = button.ID;
                button.BackColor = SelectedColor;
                button.Checked = true;
            }

            if (MemoryLighting)
            {
                MemoryPictureBox.BackColor = ColorButton[MemoryColor[ModeSelect]].BackColor;
                MemoryPictureBox.Visible = MemoryStruct[MemoryEffect[ModeSelect]].WithColor;

                MyButton button = MemoryLightingButton[MemoryEffect[ModeSelect]];
                MemoryEffect[ModeSelect] = button.ID;
                button.BackColor = SelectedColor;
                button.Checked = true;
            }

            // ** Change ColorsPanel visibility **
            switch (pretab)
            {
                case 0:
                    // The grid and preview are tied only for the active column; for PCH or IO the
                    // grid keeps its current state.
                    MBPictureBox.Visible = ColorsPanel.Visible = MBStruct[MBEffect[ModeSelect]].WithColor;
                    break;
                case 3:
                    MemoryPictureBox.Visible = ColorsPanel.Visible = MemoryStruct[MemoryEffect[ModeSelect]].WithColor;
                    break;
            }
            MBLabel.Focus();    // 使MBLabel開啟時有藍色框, 不知為何LightingForm.DefaultControl=MBLabel(tag=0)無效
            RefreshSelectedPanel(pretab);
        }

        #region mode select

        private void NormalMode_button_Click(object sender, EventArgs e)
        {
        }

        private void OCMode_button_Click(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
