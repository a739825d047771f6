/*
 * Board-specific voltage and clock control. The constructor sets warning thresholds and fills the
 * CPU, GT, PCH, CPU IO, CPU SA and memory choice lists on form1 from form1.chipset's two-row
 * tables: row 1 holds the display text, and row 0 holds the raw value matched against the current
 * and default settings. The setters map a list index, or an exact voltage value, to a register
 * byte and write it over the PCH's SMBus only when it differs from the value read back. Most then
 * report the new setting to xtu through SetXTU with a numeric id. BCLKSetting ramps the clock
 * generator at 0x69 one step at a time toward the target and exposes the in-progress value on
 * form1.cpu for display.
 */
using VellaTia.PCH;
using System;
using System.Threading;
using System.Windows.Forms;

namespace VellaTia.HardwareFeatures
{
    public class C7Z270CGL : HardwareFeatures
    {
        /// <summary>
        /// SMBus addresses used below. Device 0x15 holds the PCH (register 0x01), CPU IO (0x02) and
        /// CPU SA (0x03) levels. Device 0x20 holds the CPU core and GT VIDs, with page register
        /// 0x00 choosing between them.
        /// </summary>
        private const uint NCT3933_SMBAddr = 0x15;
        private const uint MP2955_SMBAddr = 0x20;

        private PCH.PCH pch;
        private Form1 form1;
        private XTU xtu;
        /// <summary>
        /// Board model string; VPCHSetting switches to a different step table when it equals the
        /// model string checked there.
        /// </summary>
        private string MB;

        public C7Z270CGL()
        {
        }

        public C7Z270CGL(Form1 _form1, PCH.PCH _pch, XTU _xtu, string _MB)
        {
            form1 = _form1;
            pch = _pch;
            xtu = _xtu;
            MB = _MB;
            // Hides the VDIMM25 readout and shows the CPU SA list; the WarningPoint values are
            // thresholds inherited from HardwareFeatures, with 0 given for CPU IO.
            form1.voltageform.VDIMM25_label.Visible = false;
            form1.voltageform.VDIMM25_str.Visible = false;
            form1.voltageform.VCPUSA_Box.Visible = true;
            VCPU_WarningPoint = 1.8;
            VccGT_WarningPoint = 1.8;
            VCPUSA_WarningPoint = 1.5;
            VCPUIO_WarningPoint = 0;
            VPCH_WarningPoint = 1.3;
            VDIMM_WarningPoint = 1.5;
            //CPU Voltage------------
            if (form1.chipset.CPUVoltagelist != null)
            {
                string CPUstr = form1.chipset.CPUVoltage.ToString();
                string defCPUstr = form1.chipset.defCPUVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.CPUVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);
                    form1.cpuform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);

                    // A value match selects the entry only in the mode held at
                    // CPUVoltageModelist[0, 1]; the same items go to both voltageform and cpuform,
                    // so their indexes stay aligned.
                    if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && CPUstr == form1.chipset.CPUVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPU_Box.SelectedIndex = defVidindex;
                        form1.cpuform.VCPU_Box.SelectedIndex = defVidindex;
                    }

                    if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && defCPUstr == form1.chipset.CPUVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = defVidindex;
                    }


                    defVidindex++;
                }
                // In the mode at CPUVoltageModelist[0, 0], the first entry is selected regardless
                // of value, overriding any match found above.
                if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.SelectedIndex = 0;
                    form1.cpuform.VCPU_Box.SelectedIndex = 0;
                }
                if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = 0;
                }

                // oldSelectedIndex and CurrentRunCPUVoltageSelectedIndex record the starting
                // choice; if neither a match nor mode [0, 0] applied, they take whatever
                // SelectedIndex the box already had.
                form1.voltageform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
                this.CurrentRunCPUVoltageSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
            }


            //CPU GT Voltage------------
            if (form1.chipset.CPUGTVoltagelist != null)
            {
                string CPUstr = form1.chipset.CPUGTVoltage.ToString();
                string defCPUstr = form1.chipset.defCPUGTVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.CPUGTVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VCPUGT_Box.Items.Add(form1.chipset.CPUGTVoltagelist[1, i]);

                    // GT follows the CPU rules but fills only voltageform.
                    if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && CPUstr == form1.chipset.CPUGTVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUGT_Box.SelectedIndex = defVidindex;
                    }

                    if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && defCPUstr == form1.chipset.CPUGTVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = defVidindex;
                    }
                    defVidindex++;
                }
                if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPUGT_Box.SelectedIndex = 0;
                }
                if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = 0;
                }
                form1.voltageform.VCPUGT_Box.oldSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
                this.CurrentRunCPUGTVoltageSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
            }



            //PCH Voltage--------------
            if (form1.chipset.PCHVoltagelist != null)
            {
                string PCHstr = form1.chipset.PCHVoltage.ToString();
                string defPCHstr = form1.chipset.defPCHVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.PCHVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VPCH_Box.Items.Add(form1.chipset.PCHVoltagelist[1, i]);

                    // The PCH, CPU IO, CPU SA and memory lists have no mode check: a value match
                    // sets SelectedIndex and oldSelectedIndex together, and a default match sets
                    // DefaultSelectedIndex.
                    if (PCHstr == form1.chipset.PCHVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VPCH_Box.SelectedIndex = defVidindex;
                        form1.voltageform.VPCH_Box.oldSelectedIndex = defVidindex;
                    }

                    if (defPCHstr == form1.chipset.PCHVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VPCH_Box.DefaultSelectedIndex = defVidindex;
                    }

                    defVidindex++;
                }
            }
            //CPUIO Voltage--------------
            if (form1.chipset.CPUIOVoltagelist != null)
            {
                string CPUstr = form1.chipset.CPUIOVoltage.ToString();
                string defCPUstr = form1.chipset.defCPUIOVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.CPUIOVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VCPUIO_Box.Items.Add(form1.chipset.CPUIOVoltagelist[1, i]);
                    if (CPUstr == form1.chipset.CPUIOVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUIO_Box.SelectedIndex = defVidindex;
                        form1.voltageform.VCPUIO_Box.oldSelectedIndex = defVidindex;
                    }
                    if (defCPUstr == form1.chipset.CPUIOVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUIO_Box.DefaultSelectedIndex = defVidindex;
                    }
                    defVidindex++;
                }
            }
            //CPUSA Voltage--------------
            if (form1.chipset.CPUSAVoltagelist != null)
            {
                string CPUstr = form1.chipset.CPUSAVoltage.ToString();
                string defCPUstr = form1.chipset.defCPUSAVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.CPUSAVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VCPUSA_Box.Items.Add(form1.chipset.CPUSAVoltagelist[1, i]);
                    if (CPUstr == form1.chipset.CPUSAVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUSA_Box.SelectedIndex = defVidindex;
                        form1.voltageform.VCPUSA_Box.oldSelectedIndex = defVidindex;
                    }
                    if (defCPUstr == form1.chipset.CPUSAVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VCPUSA_Box.DefaultSelectedIndex = defVidindex;
                    }
                    defVidindex++;
                }
            }
            //Memory Voltage
            if (form1.chipset.MemoryVoltagelist != null)
            {
                string Memstr = form1.chipset.MemoryVoltage.ToString();
                string defMemstr = form1.chipset.defMemoryVoltage.ToString();
                int defVidindex = 0;
                for (int i = 0; i < form1.chipset.MemoryVoltagelist.GetLength(1); i++)
                {
                    form1.voltageform.VDIMM_Box.Items.Add(form1.chipset.MemoryVoltagelist[1, i]);
                    if (Memstr == form1.chipset.MemoryVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VDIMM_Box.SelectedIndex = defVidindex;
                        form1.voltageform.VDIMM_Box.oldSelectedIndex = defVidindex;
                    }
                    if (defMemstr == form1.chipset.MemoryVoltagelist[0, i].ToString())
                    {
                        form1.voltageform.VDIMM_Box.DefaultSelectedIndex = defVidindex;
                    }
                    defVidindex++;
                }
            }
        }

        /// <summary>
        /// Does nothing on this board.
        /// </summary>
        public override void VCCPLLOCSetting(int index)
        {
        }

        public override void VCPUSetting(int index, double invalue)
        {
            // -1 hands the voltage back: XTU id 2 is set to 0, id 88 is set to mode [0, 0], and
            // the box is flagged to apply after a reboot; no SMBus write is made.
            if (invalue == -1)
            {
                bool rtn;
                xtu.SetXTU(2, 0, out rtn);
                xtu.SetXTU(88, (decimal)form1.chipset.CPUVoltageModelist[0, 0],out rtn);
                form1.voltageform.VCPU_Box.RebootLater = true;
            }
            else
            {
                // Searches VIDs 1 to 0x97 for one whose voltage equals invalue exactly, with
                // voltage = (500 + (iid-1)*10)/1000. So iid 1 is 0.50 V, iid 71 is 1.20 V and iid
                // 0x97 (151) is 2.00 V. A value off this 10 mV grid matches nothing, and the
                // method does nothing.
                for (uint iid = 1; iid <= 0x97; iid++)
                {
                    double dVID = (0x1F4 + ((iid - 1) * 10)) / 1000.0;    //to V
                    if (invalue == dVID)
                    {
                        pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0);             // select CPU voltage
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, 0x97);          //VID Max.
                        // The VID limit register 0x24 is written before the current VID is read
                        // back from 0x21; only when they differ is the new VID written and 0xE4
                        // given the value marked vid_on.
                        uint VID = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);
                        if (iid != VID)
                        {
                            pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, iid);
                            pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, 0xC6CD);    //vid_on
                            bool rtn;
                            // XTU ids 2 and 88 then record the list value at index and mode [0,
                            // 1], and the method returns. If the register already held iid,
                            // nothing is written and XTU is unchanged; the loop runs on, but no
                            // other iid can match.
                            xtu.SetXTU(2, (decimal)form1.chipset.CPUVoltagelist[0, index], out rtn);
                            xtu.SetXTU(88, (decimal)form1.chipset.CPUVoltageModelist[0, 1], out rtn);
                            form1.voltageform.VCPU_Box.RebootLater = false;
                            return;
                        }
                    }
                }
            }
        }

        public override void VCPUGTSetting(int index, double invalue)
        {
            // Same flow as VCPUSetting, with page 1 selected, vid_on value 0xC6CA, and XTU ids 81
            // and 82.
            if (invalue == -1)
            {
                bool rtn;
                xtu.SetXTU(81, 0, out rtn);
                xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 0],out rtn);
                form1.voltageform.VCPUGT_Box.RebootLater = true;
            }
            else
            {
                for (uint iid = 1; iid <= 0x97; iid++)
                {
                    double dVID = (0x1F4 + ((iid - 1) * 10)) / 1000.0;    //to V
                    if (invalue == dVID)
                    {
                        pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 1);             // select Graphic voltage
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, 0x97);          //VID Max.
                        uint VID = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);
                        if (iid != VID)
                        {
                            pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, iid);
                            pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, 0xC6CA);    //vid_on
                            bool rtn;
                            xtu.SetXTU(81, (decimal)form1.chipset.CPUGTVoltagelist[0, index],out rtn);
                            xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 1],out rtn);
                            form1.voltageform.VCPUGT_Box.RebootLater = false;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index-only PCH setting does nothing here; the value overload below does the work.
        /// </summary>
        public override void VPCHSetting(int index)
        {
        }

        public override void VPCHSetting(int index, double invalue)
        {
            // Eleven steps of 0.05 V from 1.00 to 1.50. The byte rises by 4 per step, or by 3 on
            // the model checked below, so 1.10 V gives 0x08 or 0x06. The index argument is used
            // only to pick the value sent to XTU id 38.
            double[] dVID = { 1.0000, 1.0500, 1.1000, 1.1500, 1.2000, 1.2500, 1.3000, 1.3500, 1.4000, 1.4500, 1.5000 };
            byte[] cVID = { 0x00, 0x04, 0x08, 0x0C, 0x10, 0x14, 0x18, 0x1C, 0x20, 0x24, 0x28 };
            if(MB =="C7Z270-CG-M")
            {
                cVID = new byte[] { 0x00, 0x03, 0x06, 0x09, 0x0C, 0x0F, 0x12, 0x15, 0x18, 0x1B, 0x1E };
            }
            for (int vid = 0; vid < dVID.Length; vid++)
            {
                if (invalue == dVID[vid])
                {
                    byte pchreg = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x01);
                    if (cVID[vid] != pchreg)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x01, cVID[vid]);
                        bool rtn;
                        xtu.SetXTU(38, (decimal)form1.chipset.PCHVoltagelist[0, index],out rtn);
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

        public override void LLCSetting(int index)
        {
        }

        public override void VCPUIOSetting(int index)
        {
            // index is the table position directly; after a register change, XTU id 62 receives
            // chipset.CPUIOVoltage rather than the list entry at index.
            byte[] ccdsalevel = { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48, 0x51, 0x5A, 0x63, 0x6C, 0x75, 0x7E };                            //0.95,1,1.05,1.1,1.15,1.2,1.25,1.3,1.35,1.4,1.45,1.5,1.55,1.6,1.65 
            byte ccdsareg = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
            if (ccdsalevel[index] != ccdsareg)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, ccdsalevel[index]);
                bool rtn = false;
                xtu.SetXTU(62, (decimal)form1.chipset.CPUIOVoltage,out rtn);
            }
        }

        public override void VCPUIOSetting(int index, double invalue)
        {
            // Nine steps of 0.05 V, with the byte rising by 9 per step, so 1.10 V is position 3
            // and byte 0x1B; this writes the same register 0x02 as the index overload.
            double[] dVID = { 0.9500, 1.0000, 1.0500, 1.1000, 1.1500, 1.2000, 1.2500, 1.3000, 1.3500 };
            byte[] cVID = { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48 };
            for (int vid = 0; vid < dVID.Length; vid++)
            {
                if (invalue == dVID[vid])
                {
                    byte ccdsareg = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
                    if (cVID[vid] != ccdsareg)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, cVID[vid]);
                        bool rtn;
                        xtu.SetXTU(62, (decimal)form1.chipset.CPUIOVoltagelist[0, index],out rtn);
                    }
                }
            }
        }

        public override void VCCSASetting(int index)
        {
            // Sixteen levels, with the byte rising by 7 per step, written to register 0x03 only on
            // change; this overload makes no XTU call.
            byte[] ccdsalevel = { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69 };                            //1.05,1.1,1.15,1.2,1.25,1.3,1.35,1.4,1.45,1.5,1.55,1.6,1.65,1.7,1.75,1.8
            byte ccdsareg = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
            if (ccdsalevel[index] != ccdsareg)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, ccdsalevel[index]);
            }
        }

        public override void VCCSASetting(int index, double invalue)
        {
            // Extends the index table to 19 steps, up to 1.95 V and byte 0x7E; 1.30 V is position
            // 5, byte 0x23. A change is reported as XTU id 37.
            double[] dVID = { 1.0500, 1.1000, 1.1500, 1.2000, 1.2500, 1.3000, 1.3500, 1.4000, 1.4500, 1.5000, 1.5500, 1.6000, 1.6500, 1.7000, 1.7500, 1.8000, 1.8500, 1.9000, 1.9500 };
            byte[] cVID = { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69, 0x70, 0x77, 0x7E };
            for (int vid = 0; vid < dVID.Length; vid++)
            {
                if (invalue == dVID[vid])
                {
                    byte ccdsareg = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
                    if (cVID[vid] != ccdsareg)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, cVID[vid]);
                        bool rtn;
                        xtu.SetXTU(37, (decimal)form1.chipset.CPUSAVoltagelist[0, index],out rtn);
                    }
                }
            }
        }

        public override void VDIMMSetting(int index)
        {
            //1.2 , 1.25 , 1.3 , 1.35 , 1.4 , 1.45 , 1.5 , 1.55 , 1.6 , 1.65 , 1.7
            byte[] ccdsalevel = { 0x00, 0x05 , 0x0A , 0x0F , 0x14 , 0x19 , 0x1E , 0x23 , 0x28 , 0x2D , 0x32 };
            // Device 0x10, register 0x01, with the byte rising by 5 per step; index 3 writes 0x0F.
            byte ccdsareg = pch.SMB.ReadByte(0x10, 0x01);
            if (ccdsalevel[index] != ccdsareg)
            {
                pch.SMB.WriteByte(0x10, 0x01, ccdsalevel[index]);
            }
            // XTU id 8338 is set after the comparison, so it is updated even when the register
            // already held the level.
            bool rtn;
            xtu.SetXTU(8338, (decimal)form1.chipset.MemoryVoltagelist[0, index],out rtn);
        }

        public override void VDIMMSetting(int index, double invalue)
        {
            // Same table as the index overload, but XTU id 8338 is updated only when the register
            // changes; 1.35 V gives position 3, byte 0x0F.
            double[] dVID = { 1.2000, 1.2500, 1.3000, 1.3500, 1.4000, 1.4500, 1.5000, 1.5500, 1.6000, 1.6500, 1.7000 };
            byte[] cVID = { 0x00 , 0x05 , 0x0A , 0x0F , 0x14 , 0x19 , 0x1E , 0x23 , 0x28 , 0x2D , 0x32 };
            for (int vid = 0; vid < dVID.Length; vid++)
            {
                if (invalue == dVID[vid])
                {
                    byte ccdsareg = pch.SMB.ReadByte(0x10, 0x01);
                    if (cVID[vid] != ccdsareg)
                    {
                        pch.SMB.WriteByte(0x10, 0x01, cVID[vid]);
                        bool rtn;
                        xtu.SetXTU(8338, (decimal)form1.chipset.MemoryVoltagelist[0, index],out rtn);
                    }
                }
            }
        }

        public override void BCLKSetting(double freq)
        {
            // Only element 0 of each read buffer is used, and bclkL[1] carries the high byte when
            // the clock word is written back.
            byte[] data = new byte[15];
            byte[] bclkL = new byte[15];
            byte[] bclkH = new byte[15];
            byte[] pllspread = new byte[15];
            pch.SMB.BlockRead(0x69, 0x2D, ref bclkL);
            pch.SMB.BlockRead(0x69, 0x2E, ref bclkH);
            // Current clock word of device 0x69: register 0x2E is the high byte and 0x2D the low
            // byte.
            int bclk = bclkH[0] << 8 | bclkL[0];
            Thread.Sleep(1);
            pch.SMB.BlockRead(0x69, 0x00, ref data);
            // Sets bit 4 of register 0x00 and writes that one byte back before any frequency step.
            data[0] = (byte)(data[0] | 0x10);
            Thread.Sleep(1);
            pch.SMB.BlockWrite(0x69, 0x00, 0x01, ref data);
            Thread.Sleep(1);
            byte w = 0x01;
            // Target in the same units as the register word: freq times CPUPLLDiv, truncated
            // toward zero by the int cast.
            int targetfreqL = (int)(freq * (FeaturePreSetting.CPUPLLDiv));
            int inc = 1;
            pch.SMB.BlockRead(0x69, 0x09, ref pllspread);
            Thread.Sleep(1);
            // BCLKOneWay shows the in-progress clock while ShowBCLKOneWay is true; the flag is
            // cleared after the ramp.
            form1.cpu.BCLKOneWay = (bclk * 1000) / (FeaturePreSetting.CPUPLLDiv);
            form1.cpu.ShowBCLKOneWay = true;
            // Moves one unit per step toward the target, so going from 1000 to 1003 writes 1001,
            // 1002 and 1003; if the target equals the current word, no step is written.
            if (targetfreqL > bclk)
            {
                bclk += inc;
                while (bclk <= targetfreqL)
                {
                    // Each step sets bit 7 of register 0x09 (keeping bits 3-6 and forcing bit 0)
                    // and writes the two-byte clock word starting at 0x2D. It then waits 800 ms
                    // and clears bit 7 again, so each unit takes about 0.8 s on the calling
                    // thread.
                    pllspread[0] = (byte)((pllspread[0] & 0x78) | 0x80 | w);                            //W Wen
                    pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref pllspread);
                    Thread.Sleep(1);                                            //intervel time for smbus stable

                    bclkL[0] = (byte)(bclk & 0xFF);                         //source BCLK freqL
                    bclkL[1] = (byte)((bclk & 0xFF00) >> 8);                //source BCLK freqH
                    pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref bclkL);
                    Thread.Sleep(1);
                    form1.cpu.BCLKOneWay = (bclk * 1000) / (FeaturePreSetting.CPUPLLDiv);                          //for graph
                    Thread.Sleep(800);
                    pllspread[0] = (byte)((pllspread[0] & 0x78) | w);                                      //W Wen off
                    pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref pllspread);
                    Thread.Sleep(1);
                    bclk += inc;
                }
            }
            else if (targetfreqL < bclk)
            {
                // Downward ramp with the same per-step sequence, counting down until the word
                // passes below the target.
                bclk -= inc;
                while (bclk >= targetfreqL)
                {
                    pllspread[0] = (byte)((pllspread[0] & 0x78) | 0x80 | w);
                    pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref pllspread);
                    Thread.Sleep(1);                                            //intervel time for smbus stable
                    bclkL[0] = (byte)(bclk & 0xFF);                         //source BCLK freqL
                    bclkL[1] = (byte)((bclk & 0xFF00) >> 8);                //source BCLK freqH
                    pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref bclkL);
                    Thread.Sleep(1);
                    form1.cpu.BCLKOneWay = (bclk * 1000) / (FeaturePreSetting.CPUPLLDiv);      //for graph
                    Thread.Sleep(800);
                    pllspread[0] = (byte)((pllspread[0] & 0x78) | w);                                    //W Wen off
                    pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref pllspread);
                    Thread.Sleep(1);
                    bclk -= inc;
                }
            }
            form1.cpu.ShowBCLKOneWay = false;
        }



        public override uint TH_K_type(uint invalue)
        {
            // Returns invalue plus a piecewise offset rounded half away from zero. For example, 10
            // gives 28; 30 gives 30 + round(735/45 = 16.33) = 46; 62 gives 62 + round(14.8) = 77;
            // 67 gives 67 + round(17.2) = 84; 100 gives 100 + 49 = 149. Inputs of 128 and above
            // return 0.
            if (invalue < 15)
                return invalue + 18;
            else if (invalue < 60)
                return invalue + (uint)Math.Round((795 - 2 * invalue) / 45.0, MidpointRounding.AwayFromZero);  //C0.5 = F0.9
            else if (invalue < 65)
                return invalue + (uint)Math.Round((2 * invalue - 50) / 5.0, MidpointRounding.AwayFromZero);
            else if (invalue < 70)
                return invalue + (uint)Math.Round((3 * invalue - 115) / 5.0, MidpointRounding.AwayFromZero);
            else if (invalue < 128)
                return invalue + (uint)Math.Round((7 * invalue - 210) / 10.0, MidpointRounding.AwayFromZero);
            else return 0;
        }

        /// <summary>
        /// Does nothing on this board.
        /// </summary>
        public override void GetPWMDCStatus()
        {
        }

        public override void MultiLanguageSetting()
        {
        }
    }
}
