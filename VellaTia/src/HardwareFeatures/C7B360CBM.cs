/*
 * Adapts the shared CPU and voltage forms and the hardware hooks to one board. The constructor
 * hides, recolours and restacks controls on form1's cpuform and voltageform. The setter overrides
 * turn a requested value or index into a code from a fixed table, read the current register over
 * pch.SMB, and write only when it differs. A write is usually followed by a SetXTU call so XTU
 * reflects the new value. BCLKSetting ramps the base clock in small timed steps, either through
 * XTU's tuning library or by writing a clock device at SMBus address 0x69, and shows each step on
 * form1.cpu. GetPWMDCStatus caches one byte per fan in static fields and relabels the fan captions
 * on the UI thread.
 */
namespace VellaTia.HardwareFeatures
{
    using System;
    using MiscLIB;
    using System.Windows.Forms;
    using System.Threading;
    using WinIO_NET;
    using VellaTia.SIO;
    using VellaTia.PCH;
    using System.Drawing;

    public class C7B360CBM : HardwareFeatures
    {
        /// <summary>
        /// Static, so every instance shares these cached fan bytes. -1 means "not read yet".
        /// GetPWMDCStatus fills them and treats 0 as the case that earns the "(DC)" caption.
        /// </summary>
        private static int PWMDC_SYS_FAN1 = -1;
        private static int PWMDC_SYS_FAN2 = -1;
        private static int PWMDC_SYS_FAN3 = -1;

        /// <summary>
        /// SMBus addresses used by the setters. The NCT3933 device takes the VPCH, VCPUIO and VCCSA
        /// codes in registers 0x01, 0x02 and 0x03. The MP2955 device takes the VCPU and VCPUGT
        /// codes in register 0x21.
        /// </summary>
        private const uint NCT3933_SMBAddr = 0x15;
        private const uint MP2955_SMBAddr = 0x20;

        private VellaTia.PCH.PCH pch;
        private Form1 form1;
        private XTU xtu;
        private string MB; 

        public C7B360CBM()
            :base()
        {
        }

        /// <summary>
        /// Keeps the collaborators every override relies on, then reworks the forms. It must run
        /// after form1 has built cpuform and voltageform, because every layout line dereferences
        /// them.
        /// </summary>
        public C7B360CBM(Form1 _form1, VellaTia.PCH.PCH _pch, XTU _xtu, string _MB)
        {
            form1 = _form1;
            pch = _pch;
            xtu = _xtu;
            MB = _MB;

            form1.voltageform.VDIMM25_label.Visible = false;
            form1.voltageform.VDIMM25_str.Visible = false;
            form1.voltageform.VCPUSA_Box.Visible = true;
            form1.cpuform.customLabel1.Visible = false;
            form1.cpuform.BCLKtextBox.Enabled = false;
            form1.cpuform.BCLKtextBox.Visible = false;
            form1.cpuform.BCLKscrollBarEx.Enabled = false;
            form1.cpuform.BCLKscrollBarEx.Visible = false;
            form1.cpuform.SpeedStep_Label.Visible = false;
            form1.cpuform.SpeedStep_Box.Visible = false;
            form1.cpuform.TurboMode_Label.Visible = false;
            form1.cpuform.TurboMode_Box.Visible = false;
            

            // Sorts CPUPanel children by name prefix: Core* controls are disabled and hidden,
            // CPUinfo_* text turns white, and Cache* controls move up 66 pixels. The length checks
            // keep the 8- and 5-character Substring calls in range.
            foreach (Control ctrl in form1.cpuform.CPUPanel.Controls)
            {
                if (ctrl.Name.Substring(0, 4) == "Core")
                {
                    ctrl.Enabled = false;
                    ctrl.Visible = false;
                }
                else if (ctrl.Name.Length > 8 && ctrl.Name.Substring(0, 8) == "CPUinfo_")
                    ctrl.ForeColor = Color.White;
                else if (ctrl.Name.Length > 5 && ctrl.Name.Substring(0, 5) == "Cache")
                    ctrl.Top -= 66;
            }
            form1.cpuform.ScrollViewRange_Label.Top = form1.cpuform.VCPU_label.Top;
            form1.cpuform.ScrollViewRange_Box.Top = form1.cpuform.VCPU_Box.Top;

            form1.cpuform.CPUinfo_Cores.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_CoresLabel.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_Threads.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_ThreadsLabel.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_TDP.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_TDPLabel.BackColor = Color.Transparent;
            // Restacks the three CPUinfo rows 24 pixels apart from y 67, so Threads lands at 91
            // and TDP at 115. Values share CPUinfo_Cores.Left and labels share x 90.
            form1.cpuform.CPUinfo_Cores.Top = 67;
            form1.cpuform.CPUinfo_CoresLabel.Left = 90;
            form1.cpuform.CPUinfo_Cores.TextAlign = ContentAlignment.TopLeft;
            form1.cpuform.CPUinfo_CoresLabel.Top = form1.cpuform.CPUinfo_Cores.Top;
            form1.cpuform.CPUinfo_Threads.Left = form1.cpuform.CPUinfo_Cores.Left;
            form1.cpuform.CPUinfo_Threads.Top = form1.cpuform.CPUinfo_Cores.Top + 24;
            form1.cpuform.CPUinfo_Threads.TextAlign = ContentAlignment.TopLeft;
            form1.cpuform.CPUinfo_ThreadsLabel.Left = form1.cpuform.CPUinfo_CoresLabel.Left;
            form1.cpuform.CPUinfo_ThreadsLabel.Top = form1.cpuform.CPUinfo_CoresLabel.Top + 24;
            form1.cpuform.CPUinfo_TDP.Left = form1.cpuform.CPUinfo_Cores.Left;
            form1.cpuform.CPUinfo_TDP.Top = form1.cpuform.CPUinfo_Threads.Top + 24;
            form1.cpuform.CPUinfo_TDP.TextAlign = ContentAlignment.TopLeft;
            form1.cpuform.CPUinfo_TDPLabel.Left = form1.cpuform.CPUinfo_CoresLabel.Left;
            form1.cpuform.CPUinfo_TDPLabel.Top = form1.cpuform.CPUinfo_ThreadsLabel.Top + 24;

            form1.cpuform.VCPU_Box.Visible = false;
            form1.cpuform.VCPU_label.Visible = false;

            form1.cpuform.CPUPanel.Height = 342;
            form1.cpuform.scrollBarEx9.Visible = false;
            int lineheight = 21;
            // With the panel fixed at 342 and 21-pixel lines, the cache header starts at 342 - 168
            // - 6 = 168 and its rows at 189, 210, 231 and 252. These absolute tops replace the
            // 66-pixel shift the loop above gave these Cache controls.
            int CPUPanel_Cachestart = form1.cpuform.CPUPanel.Height - lineheight * 8 - 6;//-6 is bottom line space
            form1.cpuform.CacheLabel.Top = CPUPanel_Cachestart;
            form1.cpuform.CacheL1Data.Top = form1.cpuform.CacheL1DataSizeLabel.Top = form1.cpuform.CacheL1DataWayLabel.Top = CPUPanel_Cachestart + lineheight;
            form1.cpuform.CacheL1Inst.Top = form1.cpuform.CacheL1InstSizeLabel.Top = form1.cpuform.CacheL1InstWayLabel.Top = CPUPanel_Cachestart + lineheight * 2;
            form1.cpuform.CacheL2.Top = form1.cpuform.CacheL2SizeLabel.Top = form1.cpuform.CacheL2WayLabel.Top = CPUPanel_Cachestart + lineheight * 3;
            form1.cpuform.CacheL3.Top = form1.cpuform.CacheL3SizeLabel.Top = form1.cpuform.CacheL3WayLabel.Top = CPUPanel_Cachestart + lineheight * 4;

            // Rows start from the Cores top set above and step by 27, giving 67, 94 and 121.
            // Column 0 is the label, and each further column in a row gets the same top. This
            // replaces the ScrollViewRange tops copied from the VCPU controls earlier.
            int top = form1.cpuform.CPUinfo_Cores.Top;
            int spacing = 27;
            object[,] ctrls = { 
                                  {form1.cpuform.FastBoot_Label, form1.cpuform.FastBoot_Box}, 
                                  {form1.cpuform.CPUWarningTemp_Label, form1.cpuform.CPUWarningTemp_Box}, 
                                  {form1.cpuform.ScrollViewRange_Label, form1.cpuform.ScrollViewRange_Box} };

            for (int i = 0; i < ctrls.GetLength(0); i++)
            {
                Control ctrl = ctrls[i, 0] as Control;
                ctrl.Top = top;
                for (int j = 1; j < ctrls.GetLength(1); j++)
                {
                    Control c = ctrls[i, j] as Control;
                    c.Top = top;
                }
                top += spacing;
            }

            form1.voltageform.VCPUSA_Box.Visible = true;

            // Matching on the exact runtime type name hides only controls whose class is named
            // MyButton and that sit directly on voltageform; a subclass with another name stays
            // visible. The next loop does the same for MyComboBox inside panel1.
            foreach (Control c in form1.voltageform.Controls)
            {
                string typename = c.GetType().Name;
                if (typename == "MyButton")
                    ((MyButton)c).Visible = false;           
            }

            foreach (Control c in form1.voltageform.panel1.Controls)
            {
                string typename = c.GetType().Name;
                if (typename == "MyComboBox")
                    ((MyComboBox)c).Visible = false;
            }
        }

        /// <summary>
        /// Accepted and ignored on this board, like the other empty overrides below.
        /// </summary>
        public override void VCCPLLOCSetting(int index)
        {

        }

        public override void VCPUSetting(int index, double invalue)
        {
            // The -1 sentinel skips the SMBus entirely. It gives XTU item 8194 a 0 and item 8280
            // the first mode entry, then marks the box for reboot; a successful write instead uses
            // the second mode entry and clears RebootLater.
            if (invalue == -1)
            {
                bool status;
                xtu.SetXTU(8194, 0, out status);
                xtu.SetXTU(8280, (decimal)form1.chipset.CPUVoltageModelist[0, 0], out status);
                form1.voltageform.VCPU_Box.RebootLater = true;
                return;
            }
            // Code i stands for (500 + (i - 1) * 10) / 1000, covering 0.50 to 2.00 in 0.01 steps;
            // invalue 1.2 matches i = 71. The comparison is exact on doubles, so a value with no
            // exactly equal entry writes nothing and leaves RebootLater as it was.
            for (uint i = 1; i <= 151; i++)
            {
                double temp = (500 + (i - 1) * 10) / 1000.0;
                if (invalue == temp)
                {
                    // Writes 0x00 to register 0x00 and 0x097 to register 0x24 before reading the
                    // current code from 0x21. VCPUGTSetting runs the same sequence but writes 0x01
                    // to register 0x00.
                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x00);
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x024, 0x097);
                    uint VRReg = pch.SMB.ReadWord(MP2955_SMBAddr, 0x021);
                    // A code already in place ends the work, XTU update included. A new code is
                    // written first, then 0xC6CD goes to register 0xE4.
                    if (i != VRReg)
                    {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x021, i);
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x0E4, 0xC6CD);

                        // The XTU column comes from index, not from i, so the caller's index and
                        // invalue must name the same entry. XTU is updated and RebootLater cleared
                        // only when the chipset list exists.
                        if (form1.chipset.CPUVoltagelist != null)
                        {
                            bool status;
                            xtu.SetXTU(8194, (decimal)form1.chipset.CPUVoltagelist[0, index], out status);
                            xtu.SetXTU(8280, (decimal)form1.chipset.CPUVoltageModelist[0, 1], out status);
                            form1.voltageform.VCPU_Box.RebootLater = false;
                            return;
                        }
                    }
                }
            }
        }

        public override void VPCHEnableSetting()
        {

        }

        public override void VCCINSetting(int index, double value)
        {

        }

        /// <summary>
        /// Same scheme as VCPUSetting, with the same 0.50 to 2.00 range and exact matching. XTU
        /// items 81 and 82 replace 8194 and 8280, register 0x00 gets 0x01, and register 0xE4 gets
        /// 0xC6CA.
        /// </summary>
        public override void VCPUGTSetting(int index, double invalue)
        {
            if (invalue == -1)
            {
                bool status;
                xtu.SetXTU(81, 0, out status);
                xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 0], out status);
                form1.voltageform.VCPUGT_Box.RebootLater = true;
                return;
            }

            for (uint i = 1; i <= 151; i++)
            {
                double temp = (500 + (i - 1) * 10) / 1000.0;
                if (invalue == temp)
                {
                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x01);
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x024, 0x097);
                    uint VRReg = pch.SMB.ReadWord(MP2955_SMBAddr, 0x021);
                    if (i != VRReg)
                    {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x021, i);
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x0E4, 0xC6CA);

                        if (form1.chipset.CPUGTVoltagelist != null)
                        {
                            bool status;
                            xtu.SetXTU(81, (decimal)form1.chipset.CPUGTVoltagelist[0, index], out status);
                            xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 1], out status);
                            form1.voltageform.VCPUGT_Box.RebootLater = false;
                            return;
                        }
                    }
                }
            }
        }

        public override void VPCHSetting(int index)
        {

        }

        /// <summary>
        /// Eleven values from 1.0 to 1.5 in 0.05 steps map by position to codes stepping by 4 in
        /// register 0x01; 1.2 is entry 4 and writes 0x10. XTU item 38 follows only a real write and
        /// takes column index, not entry i.
        /// </summary>
        public override void VPCHSetting(int index, double invalue)
        {
            double[] PCHVoltage = { 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5 };
            byte[] PCHData = { 0x00, 0x04, 0x08, 0x0C, 0x10, 0x14, 0x18, 0x1C, 0x20, 0x24, 0x28 };
            for (int i = 0; i < PCHVoltage.Length; i++)
            {
                if (invalue == PCHVoltage[i])
                {
                    byte data = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x01);
                    if (PCHData[i] != data)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x01, PCHData[i]);

                        if (form1.chipset.PCHVoltagelist != null)
                        {
                            bool status;
                            xtu.SetXTU(38, (decimal)form1.chipset.PCHVoltagelist[0, index], out status);
                        }
                    }
                }
            }
        }

        public override void LLCSetting(int index)
        {
        }

        /// <summary>
        /// Index selects one of 15 codes stepping by 9, so index 3 writes 0x1B; callers must keep
        /// it between 0 and 14. After a write, XTU item 62 takes the single CPUIOVoltage value
        /// rather than a per-index list.
        /// </summary>
        public override void VCPUIOSetting(int index)
        {
            byte[] CPUIOData = { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48, 0x51, 0x5A, 0x63, 0x6C, 0x75, 0x7E };
            byte data = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);

            if (CPUIOData[index] != data)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, CPUIOData[index]);

                bool status = false;
                xtu.SetXTU(62, (decimal)form1.chipset.CPUIOVoltage, out status);
            }
        }

        /// <summary>
        /// Nine values from 0.95 to 1.35 map to the first nine codes of the int overload's table,
        /// so 1.1 is entry 3 and writes 0x1B to register 0x02. XTU item 62 then takes column index
        /// of CPUIOVoltagelist.
        /// </summary>
        public override void VCPUIOSetting(int index, double invalue)
        {
            double[] CPUIOVoltage = { 0.95, 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35 };
            byte[] CPUIOData = { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48 };
            for (int i = 0; i < CPUIOVoltage.Length; i++)
            {
                if (invalue == CPUIOVoltage[i])
                {
                    byte data = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
                    if (CPUIOData[i] != data)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, CPUIOData[i]);

                        if (form1.chipset.CPUIOVoltagelist != null)
                        {
                            bool status;
                            xtu.SetXTU(62, (decimal)form1.chipset.CPUIOVoltagelist[0, index], out status);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index picks one of 16 codes stepping by 7 for register 0x03, so index 4 gives 0x1C; it
        /// must stay between 0 and 15. This overload updates no XTU item.
        /// </summary>
        public override void VCCSASetting(int index)
        {
            byte[] CPUSAData = { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69 };
            byte data = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);

            if (CPUSAData[index] != data)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, CPUSAData[index]);
            }
        }

        /// <summary>
        /// Nineteen values from 1.05 to 1.95 map to codes 0x00 to 0x7E in steps of 7. For example
        /// 1.25 is entry 4 and writes 0x1C, the same code the int overload gives for index 4. XTU
        /// item 37 follows a write.
        /// </summary>
        public override void VCCSASetting(int index, double invalue)
        {
            double[] CPUSAVoltage = { 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5, 1.55, 1.6, 1.65, 1.7, 1.75, 1.8, 1.85, 1.9, 1.95 };
            byte[] CPUSAData = { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69, 0x70, 0x77, 0x7E };
            for (int i = 0; i < CPUSAVoltage.Length; i++)
            {
                if (invalue == CPUSAVoltage[i])
                {
                    byte data = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
                    if (CPUSAData[i] != data)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, CPUSAData[i]);

                        if (form1.chipset.CPUSAVoltagelist != null)
                        {
                            bool status;
                            xtu.SetXTU(37, (decimal)form1.chipset.CPUSAVoltagelist[0, index], out status);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes register 0x01 at SMBus address 0x10 from 11 codes stepping by 5, so index 3 gives
        /// 0x0F. Index must be 0 to 10 and also a valid column of MemoryVoltagelist.
        /// </summary>
        public override void VDIMMSetting(int index)
        {

            byte[] DIMMData = { 0x00, 0x05, 0x0A, 0x0F, 0x14, 0x19, 0x1E, 0x23, 0x28, 0x2D, 0x32 };
            byte data = pch.SMB.ReadByte(0x10, 0x01);
            if (DIMMData[index] != data)
            {
                pch.SMB.WriteByte(0x10, 0x01, DIMMData[index]);
            }

            // XTU item 8338 is set on every call, whether or not the register was rewritten.
            var status = false;
            xtu.SetXTU(8338, (decimal)form1.chipset.MemoryVoltagelist[0, index], out status);
        }

        public override void VDIMMSetting(int index, double invalue)
        {
            // Values from 1.2 to 1.7 pick the same 11 codes, so 1.35 is entry 3 and writes 0x0F.
            // Here XTU is updated only after a write and only when MemoryVoltagelist exists.
            double[] DIMMVoltage = { 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5, 1.55, 1.6, 1.65, 1.7 };
            byte[] DIMMData = { 0x00, 0x05, 0x0A, 0x0F, 0x14, 0x19, 0x1E, 0x23, 0x28, 0x2D, 0x32 };
            for (int i = 0; i < DIMMVoltage.Length; i++)
            {
                if (invalue == DIMMVoltage[i])
                {
                    byte data = pch.SMB.ReadByte(0x10, 0x01);
                    if (DIMMData[i] != data)
                    {
                        pch.SMB.WriteByte(0x10, 0x01, DIMMData[i]);

                        if (form1.chipset.MemoryVoltagelist != null)
                        {
                            var status = false;
                            xtu.SetXTU(8338, (decimal)form1.chipset.MemoryVoltagelist[0, index], out status);
                        }
                    }
                }
            }
        }

        public override void BCLKSetting(double freq)
        {
            // Steps from the BIOS value by 0.1 in decimal, so repeated additions stay exact. The
            // last step is the largest not past freq: orgBCLK 100 and freq 100.35 tune 100.1,
            // 100.2 and 100.3. Equal values tune nothing. Each step shows i * 1000 (100300 for
            // 100.3) and blocks about 800 ms.
            if (FeaturePreSetting.InternalClkGen)
            {
                double orgBCLK = form1.cpu.BCLKBIOSsetting;
                bool status = false;
                double Clkstep = 0.1;
                form1.cpu.ShowBCLKOneWay = true;
                if (freq > orgBCLK)
                {
                    for (decimal i = (decimal)orgBCLK + (decimal)Clkstep; i <= (decimal)freq; i += (decimal)Clkstep)
                    {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)i, out status);
                        Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (int)(i * 1000); 
                        Thread.Sleep(800);
                    }
                }
                else if (freq < orgBCLK)
                {
                    for (decimal i = (decimal)orgBCLK - (decimal)Clkstep; i >= (decimal)freq; i -= (decimal)Clkstep)
                    {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)i, out status);
                        Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (int)(i * 1000); 
                        Thread.Sleep(800);
                    }
                }
                form1.cpu.ShowBCLKOneWay = false;
            }
            else
            {
                byte[] CK505_RD939 = new byte[15];
                byte[] CK505_RD93K = new byte[15];
                byte[] CK505_RD93L = new byte[15];
                byte[] CK505_RD949 = new byte[15]; 

                pch.SMB.BlockRead(0x69, 0x2D, ref CK505_RD93K);
                pch.SMB.BlockRead(0x69, 0x2E, ref CK505_RD93L);
                // The first byte of command 0x2E is the high byte and the first of 0x2D the low
                // byte of the current count, so 0x03 and 0x20 give 800.
                int oriBCLK = (int)CK505_RD93L[0] * 256 + CK505_RD93K[0];
                Thread.Sleep(1);
               
                pch.SMB.BlockRead(0x69, 0x00, ref CK505_RD939);

                // Sets bit 0x10 in the first byte of block 0x00 and writes that single byte back
                // before any count changes.
                CK505_RD939[0] = (byte)(CK505_RD939[0] | 0x10);
                Thread.Sleep(1);
                pch.SMB.BlockWrite(0x69, 0x00, 0x01, ref CK505_RD939);
                Thread.Sleep(1);

                byte orgM = 0x1;
                // The target count is freq times CPUPLLDiv, truncated: with a divisor of 8, freq
                // 100.5 gives 804, shown as 804 * 1000 / 8 = 100500.
                int setBCLK = (int)(freq * FeaturePreSetting.CPUPLLDiv);
                int BCLKstep = 1;

                pch.SMB.BlockRead(0x69, 0x09, ref CK505_RD949);
                Thread.Sleep(1);

                form1.cpu.BCLKOneWay = oriBCLK * 1000 / FeaturePreSetting.CPUPLLDiv;
                form1.cpu.ShowBCLKOneWay = true;

                // Each pass moves one count, from one past the current count up to setBCLK
                // inclusive. It sets bit 0x80 in byte 0x09, keeping bits 0x78 and forcing 0x01,
                // writes the count low byte first to 0x2D, and waits 800 ms. Then it clears 0x80
                // again.
                if (setBCLK > oriBCLK)
                {
                    oriBCLK += BCLKstep;
                    while (oriBCLK <= setBCLK)
                    {
                        CK505_RD949[0] = (byte)((CK505_RD949[0] & 0x78) | 0x80 | orgM);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref CK505_RD949);
                        Thread.Sleep(1);

                        CK505_RD93K[0] = (byte)(oriBCLK & 0xFF);
                        CK505_RD93K[1] = (byte)((oriBCLK & 0xFF00) >> 8);
                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref CK505_RD93K);
                        Thread.Sleep(1);

                        form1.cpu.BCLKOneWay = oriBCLK * 1000 / FeaturePreSetting.CPUPLLDiv;
                        Thread.Sleep(800);

                        CK505_RD949[0] = (byte)((CK505_RD949[0] & 0x78) | orgM);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref CK505_RD949);
                        Thread.Sleep(1);

                        oriBCLK += BCLKstep;
                    }
                }
                else if (setBCLK < oriBCLK)
                {
                    // Mirror of the upward ramp, counting down to setBCLK inclusive. Only the
                    // first two bytes of the count buffer are sent, rebuilt from oriBCLK on each
                    // pass.
                    oriBCLK -= BCLKstep;
                    while (oriBCLK >= setBCLK)
                    {
                        CK505_RD949[0] = (byte)((CK505_RD949[0] & 0x78) | 0x80 | orgM);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref CK505_RD949);
                        Thread.Sleep(1);

                        CK505_RD93K[0] = (byte)(oriBCLK & 0xFF);
                        CK505_RD93K[1] = (byte)((oriBCLK & 0xFF00) >> 8);
                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref CK505_RD93K);
                        Thread.Sleep(1);

                        form1.cpu.BCLKOneWay = oriBCLK * 1000 / FeaturePreSetting.CPUPLLDiv;
                        Thread.Sleep(800);

                        CK505_RD949[0] = (byte)((CK505_RD949[0] & 0x78) | orgM);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref CK505_RD949);
                        Thread.Sleep(1);

                        oriBCLK -= BCLKstep;
                    }
                }
                form1.cpu.ShowBCLKOneWay = false;
            }
        }

        /// <summary>
        /// Piecewise conversion: below 15 it adds 18, and each later band adds a linear term
        /// rounded half away from zero; 128 and up return 0. Examples: 10 gives 28, 30 gives 30 +
        /// round(735 / 45) = 46, 62 gives 62 + round(14.8) = 77, 100 gives 149. Each band's
        /// subtraction stays non-negative, so the uint arithmetic does not wrap.
        /// </summary>
        public override uint TH_K_type(uint invalue)
        {
            if (invalue < 15)
                return (invalue + 18);
            else if (invalue < 60)
                return (invalue + (uint)Math.Round((795 - 2 * invalue) / 45.0, MidpointRounding.AwayFromZero));
            else if (invalue < 65)
                return (invalue + (uint)Math.Round((2 * invalue - 50) / 5.0, MidpointRounding.AwayFromZero));
            else if (invalue < 70)
                return (invalue + (uint)Math.Round((3 * invalue - 115) / 5.0, MidpointRounding.AwayFromZero));
            else if (invalue < 128)
                return (invalue + (uint)Math.Round((7 * invalue - 210) / 10.0, MidpointRounding.AwayFromZero));
            else
                return 0;
        }

        public override void GetPWMDCStatus()
        {
            // Reads run only while PWMDC_SYS_FAN1 is still -1, so if fan mode 2 is NoUse the whole
            // block runs again on the next call. Each read takes one byte through WinIO.GetMemory
            // from a fixed address per fan, and a NoUse fan keeps -1.
            if (PWMDC_SYS_FAN1 == -1)
            {
                if (form1.sio.FAN_mode[2] != SIO.FANMODE.NoUse)
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xFD6D0740, 0x1, 0x1);

                if (form1.sio.FAN_mode[3] != SIO.FANMODE.NoUse)
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xFD6D0750, 0x1, 0x1);

                if (form1.sio.FAN_mode[4] != SIO.FANMODE.NoUse)
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xFD6D0760, 0x1, 0x1);
            }

            try
            {
                // The captions are changed inside a delegate passed to form1.Invoke, so they are
                // set on the form's UI thread. A fan gets "(DC)" only when its cached byte is 0
                // and the SIO reports a nonzero speed; entries 2 to 4 go with PWM2 to PWM4.
                Action<int> action1 = new Action<int>((_i) =>
                {
                    #region new Action<int>((_i) =>
                    if (PWMDC_SYS_FAN1 == 0 && form1.sio.FANrpm[2] > 0)
                        form1.PWM2.Text = "SYS_FAN1 (DC)";
                    else
                        form1.PWM2.Text = "SYS_FAN1";

                    if (PWMDC_SYS_FAN2 == 0 && form1.sio.FANrpm[3] > 0)
                        form1.PWM3.Text = "SYS_FAN2 (DC)";
                    else
                        form1.PWM3.Text = "SYS_FAN2";

                    if (PWMDC_SYS_FAN3 == 0 && form1.sio.FANrpm[4] > 0)
                        form1.PWM4.Text = "SYS_FAN3 (DC)";
                    else
                        form1.PWM4.Text = "SYS_FAN3";
                    #endregion ..new Action<int>((_i) =>
                });
                form1.Invoke(action1, 1);
            }
            catch
            {
                // whatever failed to invoke form, return at once
            }
        }


        public override void MultiLanguageSetting()
        {

        }
    }
}
