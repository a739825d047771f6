/*
 * Sets up per-board hardware features from a motherboard identifier string and reads GPU
 * temperatures for the fan controller. ByMotherBoard is the entry point. It stores the main form
 * in a static field, builds a HardwareFeatures subclass and sets the static flags, colours and fan
 * tables. It then calls FormFactorSetting, recolours the forms and saves the fan settings as
 * defaults. FormFactorSetting and GPUThermalInitialize read the stored form, so ByMotherBoard must
 * run before them. ReadGPUTemperature uses the handles and vendor chosen by GPUThermalInitialize,
 * and GPUThermalRelease frees the AMD buffer and closes the ADL session.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.Win32;

namespace VellaTia.HardwareFeatures
{
    public static class FeaturePreSetting
    {
        /// <summary>
        /// Selects which fan headers and PWM panels FormFactorSetting keeps; ATX stays in
        /// FormFactor when the matched board branch does not set one.
        /// </summary>
        public enum FormFactorType { microATX = 0, ATX = 1, microATXOC = 2, miniITXOC = 3 };
        /// <summary>
        /// Set by GPUThermalInitialize to the vendor whose library answered; None makes
        /// ReadGPUTemperature do nothing.
        /// </summary>
        public enum GPU_Vendor { None = 0, AMD = 1, Nvidia = 2 };
        /// <summary>
        /// Value copied into RGB_IC by the board branches that turn lighting on.
        /// </summary>
        public const int RGB_RL78 = 1;
        public static int SumVersion = 0;
        public static int RGB_IC = 0;
        /// <summary>
        /// Last GPU temperature read; a failed read leaves the previous value, and it is handed to
        /// the SIO as a virtual temperature.
        /// </summary>
        public static UInt32 GPUTemperature;
        /// <summary>
        /// Main form captured by ByMotherBoard; FormFactorSetting and GPUThermalInitialize
        /// dereference it.
        /// </summary>
        private static Form1 form1 = null;
        /// <summary>
        /// Divider chosen by GetBCLK from two bits of an SMBus read; keeps 10 until GetBCLK
        /// overwrites it.
        /// </summary>
        public static int CPUPLLDiv = 10;
        /// <summary>
        /// Physical GPU handles and the thermal settings struct kept between NvReadGPUTemp calls;
        /// only NvHandles[0] is queried.
        /// </summary>
        private static MiscLIB.GPU.Nvidia.NvPhysicalGpuHandle[] NvHandles;
        private static MiscLIB.GPU.Nvidia.NvGPUThermalSettings NvSettings;
        /// <summary>
        /// Adapter list filled by ADL during GPUThermalInitialize and searched for an active
        /// adapter.
        /// </summary>
        private static MiscLIB.GPU.AMD.ADLAdapterInfoArray OSAdapterInfoData;
        /// <summary>
        /// Board-specific feature object chosen by ByMotherBoard; stays null when no branch
        /// matches.
        /// </summary>
        public static HardwareFeatures FeatureSetting = null;
        public static FormFactorType FormFactor = FormFactorType.ATX;
        public static bool OCSupport = true;
        public static bool InternalClkGen = false;
        /// <summary>
        /// ByMotherBoard starts GPU monitoring only when this is true; no branch shown here sets
        /// it.
        /// </summary>
        public static bool GPUThermal = false;
        public static bool LightingSupport = false;
        public static int ChannelNumber = 2;
        public static bool FastBootSupport = false;
        public static bool PWMDC = false;
        public static GPU_Vendor GPU = GPU_Vendor.None;
        /// <summary>
        /// Unmanaged buffer for the ADL adapter list, allocated in GPUThermalInitialize and freed
        /// by GPUThermalRelease.
        /// </summary>
        private static IntPtr AMDAdapterBuffer = IntPtr.Zero;

        /// <summary>
        /// Fills the SIO fan-curve tables with four temperature points per fan, each an offset
        /// below the CPU's TjMax, index 0 lowest. On the smaller layouts it also marks unused
        /// headers NoUse and hides their PWM panels. Quiet curves use offsets 50/40/30/10 and
        /// Stable curves use 50/35/25/10, so with TjMax 100 a Stable curve reads 50, 65, 75, 90.
        /// </summary>
        public static void FormFactorSetting()
        {
            int i, j;
            // ATX leaves all five fan modes as they are and writes Quiet curves for the first two
            // fans only.
            if (FormFactor == FormFactorType.ATX)
            {
                for (i = 0; i < 2; i++)
                {
                    form1.sio.Quiet_FAN_degree[i, 3] = form1.cpu.CPUTjMax - 10;
                    form1.sio.Quiet_FAN_degree[i, 2] = form1.cpu.CPUTjMax - 30;
                    form1.sio.Quiet_FAN_degree[i, 1] = form1.cpu.CPUTjMax - 40;
                    form1.sio.Quiet_FAN_degree[i, 0] = form1.cpu.CPUTjMax - 50;
                }
                for (j = 0; j < 5; j++)
                {
                    form1.sio.Stable_FAN_degree[j, 3] = form1.cpu.CPUTjMax - 10;
                    form1.sio.Stable_FAN_degree[j, 2] = form1.cpu.CPUTjMax - 25;
                    form1.sio.Stable_FAN_degree[j, 1] = form1.cpu.CPUTjMax - 35;
                    form1.sio.Stable_FAN_degree[j, 0] = form1.cpu.CPUTjMax - 50;
                }
            }
            else if (FormFactor == FormFactorType.microATX)
            {
                // A new array holds the enum's zero value in every slot, so only the headers
                // listed here differ from that default mode.
                SIO.SIO.FANMODE[] FANmode = new SIO.SIO.FANMODE[5];
                FANmode[1] = SIO.SIO.FANMODE.NoUse;
                FANmode[4] = SIO.SIO.FANMODE.NoUse;
                form1.sio.FAN_mode = FANmode;
                // Only fan 0 gets a Quiet curve in this layout.
                form1.sio.Quiet_FAN_degree[0, 3] = form1.cpu.CPUTjMax - 10;
                form1.sio.Quiet_FAN_degree[0, 2] = form1.cpu.CPUTjMax - 30;
                form1.sio.Quiet_FAN_degree[0, 1] = form1.cpu.CPUTjMax - 40;
                form1.sio.Quiet_FAN_degree[0, 0] = form1.cpu.CPUTjMax - 50;
                // Kept panels are packed to the left: each goes to the running position, which
                // then moves on by the original gap between panels 0 and 1. With panels at 10 and
                // 110, keeping 0, 2 and 3 places them at 10, 110 and 210.
                Panel[] Panels = new Panel[]{form1.PWMpanel0, form1.PWMpanel1, form1.PWMpanel2, form1.PWMpanel3, form1.PWMpanel4 };
                int PanelLeft = Panels[0].Left;
                for (j = 0; j < 5; j++)
                {
                    if (form1.sio.FAN_mode[j] != SIO.SIO.FANMODE.NoUse)
                    {
                        form1.sio.Stable_FAN_degree[j, 3] = form1.cpu.CPUTjMax - 10;
                        form1.sio.Stable_FAN_degree[j, 2] = form1.cpu.CPUTjMax - 25;
                        form1.sio.Stable_FAN_degree[j, 1] = form1.cpu.CPUTjMax - 35;
                        form1.sio.Stable_FAN_degree[j, 0] = form1.cpu.CPUTjMax - 50;
                        Panels[j].Left = PanelLeft;
                        PanelLeft += Panels[1].Left - Panels[0].Left;
                    }
                    else
                    {
                        Panels[j].Visible = false;
                    }
                }
                
            }
            else if (FormFactor == FormFactorType.microATXOC)
            {
                // Only header 4 is unused here, so panels 0 to 3 keep their places and panel 4 is
                // hidden.
                SIO.SIO.FANMODE[] FANmode = new SIO.SIO.FANMODE[5];
                FANmode[4] = SIO.SIO.FANMODE.NoUse;
                form1.sio.FAN_mode = FANmode;
                for (j = 0; j < 2; j++)
                {
                    form1.sio.Quiet_FAN_degree[j,3] = form1.cpu.CPUTjMax - 10;
                    form1.sio.Quiet_FAN_degree[j,2] = form1.cpu.CPUTjMax - 30;
                    form1.sio.Quiet_FAN_degree[j,1] = form1.cpu.CPUTjMax - 40;
                    form1.sio.Quiet_FAN_degree[j,0] = form1.cpu.CPUTjMax - 50;
                }
                Panel[] Panels = new Panel[] { form1.PWMpanel0, form1.PWMpanel1, form1.PWMpanel2, form1.PWMpanel3, form1.PWMpanel4 };
                int PanelLeft = Panels[0].Left;
                for (j = 0; j < 5; j++)
                {
                    if (form1.sio.FAN_mode[j] != SIO.SIO.FANMODE.NoUse)
                    {
                        form1.sio.Stable_FAN_degree[j, 3] = form1.cpu.CPUTjMax - 10;
                        form1.sio.Stable_FAN_degree[j, 2] = form1.cpu.CPUTjMax - 25;
                        form1.sio.Stable_FAN_degree[j, 1] = form1.cpu.CPUTjMax - 35;
                        form1.sio.Stable_FAN_degree[j, 0] = form1.cpu.CPUTjMax - 50;
                        Panels[j].Left = PanelLeft;
                        PanelLeft += Panels[1].Left - Panels[0].Left;
                    }
                    else
                    {
                        Panels[j].Visible = false;
                    }
                }
            }
            else if (FormFactor == FormFactorType.miniITXOC)
            {
                // Headers 1, 3 and 4 are unused; panels 0 and 2 remain, and panel 2 moves into the
                // second slot.
                SIO.SIO.FANMODE[] FANmode = new SIO.SIO.FANMODE[5];
                FANmode[1] = SIO.SIO.FANMODE.NoUse;
                FANmode[3] = SIO.SIO.FANMODE.NoUse;
                FANmode[4] = SIO.SIO.FANMODE.NoUse;
                form1.sio.FAN_mode = FANmode;
                for (j = 0; j < 2; j++)
                {
                    form1.sio.Quiet_FAN_degree[j,3] = form1.cpu.CPUTjMax - 10;
                    form1.sio.Quiet_FAN_degree[j,2] = form1.cpu.CPUTjMax - 30;
                    form1.sio.Quiet_FAN_degree[j,1] = form1.cpu.CPUTjMax - 40;
                    form1.sio.Quiet_FAN_degree[j,0] = form1.cpu.CPUTjMax - 50;
                }
                Panel[] Panels = new Panel[] { form1.PWMpanel0, form1.PWMpanel1, form1.PWMpanel2, form1.PWMpanel3, form1.PWMpanel4 };
                int PanelLeft = Panels[0].Left;
                for (j = 0; j < 5; j++)
                {
                    if (form1.sio.FAN_mode[j] != SIO.SIO.FANMODE.NoUse)
                    {
                        form1.sio.Stable_FAN_degree[j, 3] = form1.cpu.CPUTjMax - 10;
                        form1.sio.Stable_FAN_degree[j, 2] = form1.cpu.CPUTjMax - 25;
                        form1.sio.Stable_FAN_degree[j, 1] = form1.cpu.CPUTjMax - 35;
                        form1.sio.Stable_FAN_degree[j, 0] = form1.cpu.CPUTjMax - 50;
                        Panels[j].Left = PanelLeft;
                        PanelLeft += Panels[1].Left - Panels[0].Left;
                    }
                    else
                    {
                        Panels[j].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Matches the board string against known models, builds the matching HardwareFeatures
        /// object and adjusts static flags, colours and SIO tables. It returns true only when a
        /// branch matched. The code after the branches runs for every string, so an unknown board
        /// still gets panels hidden by the current flags, the fan layout for the current FormFactor
        /// and recoloured forms. The static flags are not reset here, so a second call starts from
        /// the values left by the first.
        /// </summary>
        public static bool ByMotherBoard(String MB, Form1 _form1, PCH.PCH pch, XTU xtu)
        {
            bool getFeatureFlag = false;
            form1 = _form1;
            // Most comparisons are exact and case-sensitive; only the two later branches
            // upper-case the string, and the last accepts any string with that prefix.
            if (MB == "C7Z170-OCE")
            {
                getFeatureFlag = true;
                FeatureSetting = new C7Z170OCE(form1, pch, xtu);
            }
            else if (MB == "C7Z270-CG-L")
            {
                getFeatureFlag = true;
                form1.colorsystem = Color.Red;
                FeatureSetting = new C7Z270CGL(form1, pch, xtu, MB);
                form1.thermalform.Temp_TH_str.Visible = form1.thermalform.TH_label.Visible = true;
            }
            else if (MB == "C7Z270-CG-M")
            {
                getFeatureFlag = true;
                form1.colorsystem = Color.Green;
                FormFactor = FormFactorType.microATXOC;
                FeatureSetting = new C7Z270CGL(form1, pch, xtu, MB);
                form1.thermalform.Temp_TH_str.Visible = form1.thermalform.TH_label.Visible = true;
            }
            else if (MB == "C7Z270-CG" || MB == "C7Z270-PG")
            {
                if (MB == "C7Z270-PG")
                {
                    form1.colorsystem = Color.Gray;
                }
                getFeatureFlag = true;
                FeatureSetting = new C7Z270CG(form1, pch, xtu);
                // Overwrites the SIO's five-entry per-fan mapping tables for this layout;
                // BIOSFANorder is set to the identity order 0 to 4.
                form1.sio.FANOUT_bank[0] = 2;
                form1.sio.FANOUT_bank[1] = 8;
                form1.sio.FANOUT_bank[2] = 1;
                form1.sio.FANOUT_bank[3] = 3;
                form1.sio.FANOUT_bank[4] = 9;
                form1.sio.FANorder[0] = 2;
                form1.sio.FANorder[1] = 1;
                form1.sio.FANorder[2] = 3;
                form1.sio.FANorder[3] = 4;
                form1.sio.FANorder[4] = 0;
                form1.sio.BIOSFANorder[0] = 0;
                form1.sio.BIOSFANorder[1] = 1;
                form1.sio.BIOSFANorder[2] = 2;
                form1.sio.BIOSFANorder[3] = 3;
                form1.sio.BIOSFANorder[4] = 4;
            }
            else if (MB == "C7H270-CG-ML" || MB == "C7Q270-CB-ML" || MB == "C7B250-CB-ML" || MB == "C7B250-CB-MK")
            {
                getFeatureFlag = true;
                OCSupport = false;
                FormFactor = FormFactorType.microATX;
                form1.colorsystem = Color.Red;
                FeatureSetting = new C7H270CGML(form1, pch, xtu);
                form1.sio.FANOUT_bank[0] = 2;
                form1.sio.FANOUT_bank[1] = 1;
                form1.sio.FANOUT_bank[2] = 8;
                form1.sio.FANOUT_bank[3] = 3;
                form1.sio.FANOUT_bank[4] = 9;
                // BIOSFANorder is not touched in this branch, unlike the one above.
                form1.sio.FANorder[0] = 1;
                form1.sio.FANorder[1] = 0;
                form1.sio.FANorder[2] = 3;
                form1.sio.FANorder[3] = 2;
                form1.sio.FANorder[4] = 0;
                // This variant hides the first DIMM slot of each channel: A1/B1 controls are
                // hidden, and A2/B2 controls move up 20 and 40 pixels to close the gaps. Names
                // shorter than six characters are skipped, so Substring cannot throw.
                if (MB == "C7B250-CB-MK")
                {
                    foreach (Control c in form1.memoryform.DIMMPanel.Controls)
                    {
                        String s = c.Name;
                        if (s.Length >= 6)
                        {
                            String s2 = s.Substring(0, 6);
                            if (s2 == "DIMMA1" || s2 == "DIMMB1")
                            {
                                c.Visible = false;
                            }
                            else if (s2 == "DIMMA2")
                            {
                                c.Top -= 20;
                            }
                            else if (s2 == "DIMMB2")
                            {
                                c.Top -= 40;
                            }
                        }
                    }
                }
            }
            else if (MB == "C7Z370-CG-L")
            {
                getFeatureFlag = true;
                form1.colorsystem = Color.Black;
                FeatureSetting = new C7Z370CGL(form1, pch, xtu, MB);
                form1.thermalform.Temp_TH_str.Visible = form1.thermalform.TH_label.Visible = true;
                PWMDC = true;
                FastBootSupport = true;
                SumVersion = 200;
            }
            else if (MB.ToUpper() == "C7Z370-CG-IW")
            {
                getFeatureFlag = true;
                InternalClkGen = true;
                LightingSupport = true;
                RGB_IC = RGB_RL78;
                FormFactor = FormFactorType.miniITXOC;
                form1.colorsystem = Color.Black;
                FeatureSetting = new C7Z370CGL(form1, pch, xtu, MB);
                PWMDC = true;
                FastBootSupport = true;
                SumVersion = 200;

                // Hides the second slot of each channel; B1 controls move up 20 pixels and A1
                // controls keep their position.
                foreach (Control c in form1.memoryform.DIMMPanel.Controls)
                {
                    String s = c.Name;
                    if (s.Length >= 6)
                    {
                        String s2 = s.Substring(0, 6);
                        if (s2 == "DIMMA2" || s2 == "DIMMB2")
                        {
                            c.Visible = false;
                        }
                        else if (s2 == "DIMMA1")
                        {
                            c.Top = c.Top;
                        }
                        else if (s2 == "DIMMB1")
                        {
                            c.Top -= 20;
                        }
                    }
                }
            }
            else if (MB.ToUpper().StartsWith("C7B360-CB-M"))
            {
                getFeatureFlag = true;
                OCSupport = false;
                InternalClkGen = true;
                LightingSupport = true;
                RGB_IC = RGB_RL78;
                FormFactor = FormFactorType.microATX;
                form1.colorsystem = Color.Black;
                FeatureSetting = new C7B360CBM(form1, pch, xtu, MB);
                PWMDC = true;
                FastBootSupport = true;
                SumVersion = 200;
            }
            // These checks run for every board, matched or not, and use the flags as they stand
            // now.
            if (!OCSupport)
            {
                form1.Text = "BrilaTec Utility";
            }
            // The profile panel stays only when both fast boot and overclocking are supported.
            if (!FastBootSupport || !OCSupport)
            {
                form1.Profilepanel.Enabled = form1.Profilepanel.Visible = false;
            }
            if (!LightingSupport)
            {
                form1.Lightingpanel.Enabled = form1.Lightingpanel.Visible = false;
            }
            if (GPUThermal)
            {
                GPUThermalInitialize();
            }
            // Must follow the branches, since FormFactor picks the fan layout; it reads sio and
            // cpu from form1.
            FormFactorSetting();
            form1.ColorSystem();
            // Each form is recoloured in its own try, so an exception in one form does not stop
            // the others.
            try
            {
                form1.cpuform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            try
            {
                form1.memoryform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            try
            {
                form1.thermalform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            try
            {
                form1.voltageform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            try
            {
                form1.autotuningform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            try
            {
                form1.lightingform.ColorSystem(form1.colorsystem);
            }
            catch (Exception) { }
            // Saves the fan settings after FormFactorSetting has changed them, so the defaults
            // match this board. Clone gives separate arrays, so later edits to the live tables
            // leave the defaults alone. An exception skips the remaining copies.
            try
            {
                form1.sio.default_FAN_mode = (SIO.SIO.FANMODE[])form1.sio.FAN_mode.Clone();
                form1.sio.default_FAN_degree = (double[,])form1.sio.FAN_degree.Clone();
                form1.sio.default_FAN_percent = (double[,])form1.sio.FAN_percent.Clone();
                form1.sio.default_FAN_criticalduty = (int[])form1.sio.FAN_criticalduty.Clone();
            }
            catch (Exception)
            {

            }
            return getFeatureFlag;
        }

        /// <summary>
        /// Reads the base clock set by firmware into form1.cpu.BCLKBIOSsetting, choosing the source
        /// by board string: SW SMI, SMBus registers, or XTU. The SMBus boards also set CPUPLLDiv
        /// and the scroll bar step. Boards not listed keep their earlier setting, and a zero result
        /// becomes 100.
        /// </summary>
        public static void GetBCLK(Form1 form1, CPUForm cpuform)
        {
            if (form1.MB_str.Text == "C7Z270-CG" || form1.MB_str.Text == "C7Z270-PG")
            {
                decimal readbuf;
                SWSMI.Read(1, out readbuf);
                // The SMI value is divided by 100, so a reading of 10000 gives 100.0.
                form1.cpu.BCLKBIOSsetting = (double)readbuf / 100;
                byte[] SMBdata = new byte[15];
                form1.pch.SMB.BlockRead(0x69, 0x35, ref SMBdata);
                // The low two bits pick the divider and step, and their product is 100 in every
                // case; value 1 gives divider 4 and step 25.
                int BIOSPLL = SMBdata[0] & 0x3;
                switch (BIOSPLL)
                {
                    case 0:
                        CPUPLLDiv = 2;
                        cpuform.BCLKscrollBarEx.SmallChange = 50;
                        break;
                    case 1:
                        CPUPLLDiv = 4;
                        cpuform.BCLKscrollBarEx.SmallChange = 25;
                        break;
                    case 2:
                        CPUPLLDiv = 10;
                        cpuform.BCLKscrollBarEx.SmallChange = 10;
                        break;
                    case 3:
                        CPUPLLDiv = 1;
                        cpuform.BCLKscrollBarEx.SmallChange = 100;
                        break;
                }
            }
            else if (form1.MB_str.Text == "C7Z270-CG-L" || form1.MB_str.Text == "C7Z270-CG-M" || form1.MB_str.Text == "C7Z370-CG-L")
            {
                byte[] SMBdata = new byte[15];
                form1.pch.SMB.BlockRead(0x69, 0x35, ref SMBdata);
                int BIOSPLL = SMBdata[0] & 0x3;
                switch (BIOSPLL)
                {
                    case 0:
                        CPUPLLDiv = 2;
                        cpuform.BCLKscrollBarEx.SmallChange = 50;
                        break;
                    case 1:
                        CPUPLLDiv = 4;
                        cpuform.BCLKscrollBarEx.SmallChange = 25;
                        break;
                    case 2:
                        CPUPLLDiv = 10;
                        cpuform.BCLKscrollBarEx.SmallChange = 10;
                        break;
                    case 3:
                        CPUPLLDiv = 1;
                        cpuform.BCLKscrollBarEx.SmallChange = 100;
                        break;
                }
                byte[] CPURatio_Low = new byte[15];
                byte[] CPURatio_High = new byte[15];
                form1.pch.SMB.BlockRead(0x69, 0x2D, ref CPURatio_Low);
                form1.pch.SMB.BlockRead(0x69, 0x2E, ref CPURatio_High);
                // Two single-byte registers make a 16-bit count, high byte times 256. High 3 and
                // low 232 give 1000, which divider 10 turns into 100.0.
                int CPUratio = CPURatio_High[0] * 256 + CPURatio_Low[0];
                form1.cpu.BCLKBIOSsetting = (double)CPUratio / CPUPLLDiv;
            }
            else if (form1.MB_str.Text.ToUpper() == "C7Z370-CG-IW")
            {
                // These boards take the value straight from XTU with a fixed step of 10 and leave
                // CPUPLLDiv unchanged.
                Decimal readbuf = form1.xtu.GetXTU(1);
                form1.cpu.BCLKBIOSsetting = (double)readbuf;
                cpuform.BCLKscrollBarEx.SmallChange = 10;
            }
            else if (form1.MB_str.Text.ToUpper() == "C7Z390-PGW")
            {
                Decimal readbuf = form1.xtu.GetXTU(1);
                form1.cpu.BCLKBIOSsetting = (double)readbuf;
                cpuform.BCLKscrollBarEx.SmallChange = 10;
            }
            else if (form1.MB_str.Text == "C9X299-PG")
            {
                Decimal readbuf = form1.xtu.GetXTU(1);
                form1.cpu.BCLKBIOSsetting = (double)readbuf;
                cpuform.BCLKscrollBarEx.SmallChange = 10;
            }
            // The default is 100 whatever was read.
            form1.cpu.defaultBCLKBIOSsetting = 100;
            if (form1.cpu.BCLKBIOSsetting == 0)
                form1.cpu.BCLKBIOSsetting = 100;
        }

		/// <summary>
		/// Finds a GPU for temperature reading, trying NVAPI first and ADL only when NVAPI is
		/// unavailable. On success it sets GPU, takes a first reading and passes it to the SIO and
		/// the thermal form. Each ADL entry point is checked for null before use, and a failed ADL
		/// call leaves GPU at None.
		/// </summary>
		private static void GPUThermalInitialize()
		{
			if (MiscLIB.GPU.Nvidia.NVAPI.IsAvailable)
			{
				Int32 Count = 0;
				// Room for 64 handles filled by enumeration; later reads use handle 0 only.
				NvHandles = new MiscLIB.GPU.Nvidia.NvPhysicalGpuHandle[64];
				MiscLIB.GPU.Nvidia.NVAPI.NvAPI_EnumPhysicalGPUs(NvHandles, ref Count);
				NvSettings = new MiscLIB.GPU.Nvidia.NvGPUThermalSettings();
				NvSettings.Version = MiscLIB.GPU.Nvidia.NVAPI.GPU_THERMAL_SETTINGS_VER;
				// Asks for up to three sensors; NvReadGPUTemp takes sensor 0.
				NvSettings.Count = 3;
				NvSettings.Sensor = new MiscLIB.GPU.Nvidia.NvSensor[3];

				NvReadGPUTemp();

				GPU = GPU_Vendor.Nvidia;
			}
			else
			{
				Int32 retCode = -1;
				Int32 adapterCount = 0;

				if (null != MiscLIB.GPU.AMD.ADL.ADL_Main_Control_Create)
				{
					// A missing entry point keeps retCode at -1, and a nonzero return also skips
					// the AMD path.
					retCode = MiscLIB.GPU.AMD.ADL.ADL_Main_Control_Create(MiscLIB.GPU.AMD.ADL.ADL_Main_Memory_Alloc, 1);
				}

				if (0 == retCode)
				{
					if (null != MiscLIB.GPU.AMD.ADL.ADL_Adapter_NumberOfAdapters_Get)
					{
						MiscLIB.GPU.AMD.ADL.ADL_Adapter_NumberOfAdapters_Get(ref adapterCount);
					}

					if (0 < adapterCount)
					{
						OSAdapterInfoData = new MiscLIB.GPU.AMD.ADLAdapterInfoArray();
						if (null != MiscLIB.GPU.AMD.ADL.ADL_Adapter_AdapterInfo_Get)
						{
							// The adapter-info struct is marshalled into an unmanaged buffer of
							// its own size, filled by ADL, then copied back into the managed
							// struct.
							int sizeOfADLAdapterInfo = System.Runtime.InteropServices.Marshal.SizeOf(OSAdapterInfoData);

							AMDAdapterBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(sizeOfADLAdapterInfo);

							System.Runtime.InteropServices.Marshal.StructureToPtr(OSAdapterInfoData, AMDAdapterBuffer, false);

							retCode = MiscLIB.GPU.AMD.ADL.ADL_Adapter_AdapterInfo_Get(AMDAdapterBuffer, sizeOfADLAdapterInfo);

							if (0 == retCode)
							{
								OSAdapterInfoData = (MiscLIB.GPU.AMD.ADLAdapterInfoArray)System.Runtime.InteropServices.Marshal.PtrToStructure(AMDAdapterBuffer, OSAdapterInfoData.GetType());

								int isActive = 0;

								for (int i = 0; i < adapterCount; i++)
								{
									if (null != MiscLIB.GPU.AMD.ADL.ADL_Adapter_Active_Get)
									{
										retCode = MiscLIB.GPU.AMD.ADL.ADL_Adapter_Active_Get(OSAdapterInfoData.ADLAdapterInfo[i].AdapterIndex, ref isActive);
									}

									// Takes the first adapter that is active, has a non-empty UDID
									// and reports vendor ID 1002, then stops the loop.
									if ((0 == retCode) && (0 != isActive) && (!string.IsNullOrEmpty(OSAdapterInfoData.ADLAdapterInfo[i].UDID)) && (1002 == OSAdapterInfoData.ADLAdapterInfo[i].VendorID))
									{
										//Found an active AMD card!

										GPU = GPU_Vendor.AMD;

										AMDReadGPUTemp();

										break;
									}
								}
							}
						}
					}
				}
			}

			// Pushes a temperature and relayouts the thermal form only when a vendor was found.
			if (GPU_Vendor.None != GPU)
			{
				form1.sio.SetVirtualTemperature(GPUTemperature);

				// Update the ThermalForm.
				form1.thermalform.GPUThermalRelayout();
			}
		}

		/// <summary>
		/// Frees the adapter buffer if one was allocated and closes the ADL session when its
		/// destroy entry point is loaded.
		/// </summary>
		public static void GPUThermalRelease()
		{
			if (System.IntPtr.Zero != AMDAdapterBuffer)
			{
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(AMDAdapterBuffer);
			}

			if (null != MiscLIB.GPU.AMD.ADL.ADL_Main_Control_Destroy)
			{
				MiscLIB.GPU.AMD.ADL.ADL_Main_Control_Destroy();
			}
		}

		/// <summary>
		/// Refreshes GPUTemperature from the detected vendor and passes it to the SIO; does nothing
		/// while GPU is None.
		/// </summary>
		public static void ReadGPUTemperature(Form1 form1)
		{
			if (GPU_Vendor.None != GPU)
			{
				if (GPU_Vendor.AMD == GPU)
				{
					AMDReadGPUTemp();
				}
				else if (GPU_Vendor.Nvidia == GPU)
				{
					NvReadGPUTemp();
				}

				form1.sio.SetVirtualTemperature(GPUTemperature);
			}
		}

		private static void AMDReadGPUTemp()
		{
			MiscLIB.GPU.AMD.ADLTemperature temperature = new MiscLIB.GPU.AMD.ADLTemperature();
			if (0 == MiscLIB.GPU.AMD.ADL.ADL_Overdrive5_Temperature_Get(0, 0, ref temperature))
			{
				// Queries adapter 0, controller 0. ADL reports thousandths of a degree, and
				// scaling then truncating turns 45500 into 45. A failed call leaves the old value.
				GPUTemperature = (UInt32)(0.001f * temperature.Temperature);
			}
		}
		
		private static void NvReadGPUTemp()
		{
			// A missing entry point or a non-OK status zeroes the sensor count and keeps the old
			// temperature; otherwise sensor 0's current reading is taken.
			if (null == MiscLIB.GPU.Nvidia.NVAPI.NvAPI_GPU_GetThermalSettings
				|| MiscLIB.GPU.Nvidia.NvStatus.OK != MiscLIB.GPU.Nvidia.NVAPI.NvAPI_GPU_GetThermalSettings(NvHandles[0], 15, ref NvSettings))
			{
				NvSettings.Count = 0;
			}
			else
			{
				GPUTemperature = NvSettings.Sensor[0].CurrentTemp;
			}
		}
    }
}
