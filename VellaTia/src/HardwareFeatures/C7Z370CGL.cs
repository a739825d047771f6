/*
 * Board-specific HardwareFeatures implementation that turns voltage, clock and fan choices from
 * the UI into SMBus register writes and XTU calls. The four-argument constructor fills the voltage
 * combo boxes from form1.chipset value lists and marks their current and default entries. Each
 * voltage setter maps a value or index to a raw code, reads the device register back, and writes
 * it and reports to xtu only when the code differs. BCLKSetting ramps the base clock one small
 * step at a time, either through the XTU tuning library or by programming the device at 0x69, and
 * shows progress on form1.cpu. GetPWMDCStatus reads the fan mode bits once into static fields
 * shared by all instances, then relabels fan captions on the UI thread.
 */
using System;
using System.Windows.Forms;

using VellaTia.PCH;


namespace VellaTia.HardwareFeatures
{
    public class C7Z370CGL : HardwareFeatures
    {

        /// <summary>
        /// Source of the chipset value lists, the voltage and CPU forms, the BCLK display fields on
        /// cpu and the fan data on sio; every member except TH_K_type reads through it.
        /// </summary>
        Form1 form1;
        XTU xtu;
        /// <summary>
        /// Gives SMBus access through pch.SMB for every register read and write below.
        /// </summary>
        PCH.PCH pch;
        string MB;

        /// <summary>
        /// The three rail setters share this device and differ only by register: 0x01 for VPCH,
        /// 0x02 for VCPUIO and 0x03 for VCCSA.
        /// </summary>
        const uint NCT3933_SMBAddr = 0x15;
        /// <summary>
        /// Paged device: page 0 is selected before the core voltage is set and page 1 before the GT
        /// voltage, and register 0x21 is read and written on the selected page.
        /// </summary>
        const uint MP2955_SMBAddr = 0x20;

        /// <summary>
        /// Static, so the values are shared by every instance; -1 means the mode bit has not been
        /// read, and GetPWMDCStatus keeps re-reading while SYS_FAN1 stays at -1.
        /// </summary>
        static int PWMDC_SYS_FAN1 = -1, PWMDC_SYS_FAN2 = -1, PWMDC_SYS_FAN3 = -1;

        /// <summary>
        /// Leaves form1, pch and xtu null, so only the four-argument constructor prepares an
        /// instance whose setters and UI methods can run.
        /// </summary>
        public C7Z370CGL()
        {

        }

        /// <summary>
        /// Needs form1.voltageform, form1.cpuform and form1.chipset to exist already, because every
        /// block below reads or fills them.
        /// </summary>
        public C7Z370CGL(Form1 _form1, PCH.PCH _pch, XTU _xtu, string _MB)
        {
            this.form1 = _form1;
            this.pch = _pch;
            this.xtu = _xtu;
            this.MB = _MB;

            // This board shows the VCPUSA box and hides the VDIMM25 readout.
            form1.voltageform.VDIMM25_label.Visible = false;
            form1.voltageform.VDIMM25_str.Visible = false;
            form1.voltageform.VCPUSA_Box.Visible = true;

            // The warning points are fields inherited from HardwareFeatures and are given this
            // board's values here.
            VCPU_WarningPoint = 1.8;
            VccGT_WarningPoint = 1.8;
            VCPUSA_WarningPoint = 1.5;
            VCPUIO_WarningPoint = 0.0;
            VPCH_WarningPoint = 1.3;
            VDIMM_WarningPoint = 1.5;

            // Each value list is two-dimensional: row 0 holds the raw values compared as strings
            // with the chipset's current and default values, and row 1 holds the text placed in
            // the combo boxes.
            if (form1.chipset.CPUVoltagelist != null)
            {
                string compareStr = form1.chipset.CPUVoltage.ToString();
                string defcompareStr = form1.chipset.defCPUVoltage.ToString();
                // i moves in step with k, so a matched index is simply the column number.
                int i = 0;
                for (int k = 0; k < form1.chipset.CPUVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, k]);
                    form1.cpuform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, k]);
                    // A column is selected only when the current mode equals CPUVoltageModelist[0,
                    // 1]; if several columns match, the last one wins. Both the voltage form and
                    // the CPU form box get the same index.
                    if (( (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString())) &&
                        (compareStr == (form1.chipset.CPUVoltagelist[0, k].ToString())))
                    {
                        form1.voltageform.VCPU_Box.SelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex = i;
                    }
                    if ((form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString()) &&
                        (defcompareStr == (form1.chipset.CPUVoltagelist[0, k].ToString())))
                    {
                        form1.voltageform.VCPU_Box.DefaultSelectedIndex =
                            form1.cpuform.VCPU_Box.DefaultSelectedIndex = i;
                    }
                    i++;
                }
                // Mode CPUVoltageModelist[0, 0] forces entry 0 after the loop, overriding any
                // match found above; the default index gets the same treatment just below.
                if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.SelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex = 0;
                }
                if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = 0;
                }

                // Records the chosen index as the box's old index and as the running selection, so
                // both reflect the state after the mode override.
                form1.voltageform.VCPU_Box.oldSelectedIndex = 
                    form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
                CurrentRunCPUVoltageSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
            }
            // Same scheme as the core voltage, but only the voltage form has a GT box.
            if (form1.chipset.CPUGTVoltagelist != null)
            {
                string compareStr = form1.chipset.CPUGTVoltage.ToString();
                string defcompareStr = form1.chipset.defCPUGTVoltage.ToString();
                int i = 0;
                for (int k = 0; k < form1.chipset.CPUGTVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VCPUGT_Box.Items.Add(form1.chipset.CPUGTVoltagelist[1, k]);
                    if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && compareStr == (form1.chipset.CPUGTVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUGT_Box.SelectedIndex = i;
                    }
                    if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && defcompareStr == (form1.chipset.CPUGTVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = i;
                    }
                    i++;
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
                CurrentRunCPUGTVoltageSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
            }
            // These lists have no mode: a match sets both SelectedIndex and oldSelectedIndex, and
            // when nothing matches both stay as the box already had them.
            if (form1.chipset.PCHVoltagelist != null)
            {
                string compareStr = form1.chipset.PCHVoltage.ToString();
                string defcompareStr = form1.chipset.defPCHVoltage.ToString();
                int i = 0;
                for (int k = 0; k < form1.chipset.PCHVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VPCH_Box.Items.Add(form1.chipset.PCHVoltagelist[1, k]);
                    if (compareStr == (form1.chipset.PCHVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VPCH_Box.SelectedIndex = i;
                        form1.voltageform.VPCH_Box.oldSelectedIndex = i;
                    }
                    if (defcompareStr == (form1.chipset.PCHVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VPCH_Box.DefaultSelectedIndex = i;
                    }
                    i++;
                }
            }
            if (form1.chipset.CPUIOVoltagelist != null)
            {
                string compareStr = form1.chipset.CPUIOVoltage.ToString();
                string defcompareStr = form1.chipset.defCPUIOVoltage.ToString();
                int i = 0;
                for (int k = 0; k < form1.chipset.CPUIOVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VCPUIO_Box.Items.Add(form1.chipset.CPUIOVoltagelist[1, k]);
                    if (compareStr == (form1.chipset.CPUIOVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUIO_Box.SelectedIndex = i;
                        form1.voltageform.VCPUIO_Box.oldSelectedIndex = i;
                    }
                    if (defcompareStr == (form1.chipset.CPUIOVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUIO_Box.DefaultSelectedIndex = i;
                    }
                    i++;
                }
            }
            // Fills VCPUSA_Box, which the constructor made visible above.
            if (form1.chipset.CPUSAVoltagelist != null)
            {
                string compareStr = form1.chipset.CPUSAVoltage.ToString();
                string defcompareStr = form1.chipset.defCPUSAVoltage.ToString();
                int i = 0;
                for (int k = 0; k < form1.chipset.CPUSAVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VCPUSA_Box.Items.Add(form1.chipset.CPUSAVoltagelist[1, k]);
                    if (compareStr == (form1.chipset.CPUSAVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUSA_Box.SelectedIndex = i;
                        form1.voltageform.VCPUSA_Box.oldSelectedIndex = i;
                    }
                    if (defcompareStr == (form1.chipset.CPUSAVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VCPUSA_Box.DefaultSelectedIndex = i;
                    }
                    i++;
                }
            }
            if (form1.chipset.MemoryVoltagelist != null)
            {
                string compareStr = form1.chipset.MemoryVoltage.ToString();
                string defcompareStr = form1.chipset.defMemoryVoltage.ToString();
                int i = 0;
                for (int k = 0; k < form1.chipset.MemoryVoltagelist.GetLength(1); k++)
                {
                    form1.voltageform.VDIMM_Box.Items.Add(form1.chipset.MemoryVoltagelist[1, k]);
                    if (compareStr == (form1.chipset.MemoryVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VDIMM_Box.SelectedIndex = i;
                        form1.voltageform.VDIMM_Box.oldSelectedIndex = i;
                    }
                    if (defcompareStr == (form1.chipset.MemoryVoltagelist[0, k].ToString()))
                    {
                        form1.voltageform.VDIMM_Box.DefaultSelectedIndex = i;
                    }
                    i++;
                }
            }

        }

        /// <summary>
        /// Left empty, so calls have no effect on this board.
        /// </summary>
        public override void VCCPLLOCSetting(int index)
        {

        }

        /// <summary>
        /// Sets the core voltage on MP2955_SMBAddr page 0 by turning invalue into a code from 1 to
        /// 151, then reports the UI choice index to XTU.
        /// </summary>
        public override void VCPUSetting(int index, double invalue)
        {
            // -1 means automatic: XTU core gets 0 and the voltage type becomes
            // CPUVoltageModelist[0, 0] (the mode the constructor shows as entry 0), and the box is
            // flagged RebootLater. No SMBus write is made.
            if (invalue == -1)
            {
                Boolean isError;
                xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_CORE, 0, out isError);
                xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_VOLTAGE_TYPE, 
                    (decimal)form1.chipset.CPUVoltageModelist[0, 0], out isError);
                form1.voltageform.VCPU_Box.RebootLater = true;
                return;
            }

            // Code _i gives (500 + (_i - 1) * 10) / 1000, so codes 1 to 151 cover 0.5 to 2.0 in
            // 0.01 steps; for example, invalue 1.2 matches _i = 71 because 500 + 70 * 10 = 1200. A
            // value matching no code writes nothing.
            for (uint _i = 1; _i <= 151; _i++)
            {
                double freqValue = (500 + (_i - 1) * 10) / 1000.0;
                if (invalue == freqValue)
                {

                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x00);   //Select Page0
                    // 151 equals the highest code the loop can produce.
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, 151);    //Set Vout max
                    uint recallVoltage = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);

                    // If the register already holds the code, nothing is written and XTU is not
                    // called.
                    if (_i != recallVoltage)
                    {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, _i);    //Set Vout command
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, 0xC6CD);    //Vout mode


                        // XTU gets the value from column index of the UI list, not the code _i,
                        // and clearing RebootLater marks the change as applied.
                        if (form1.chipset.CPUVoltagelist != null)
                        {
                            Boolean isError;
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_CORE, (decimal)form1.chipset.CPUVoltagelist[0, index], out isError);
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_VOLTAGE_TYPE,
                                (decimal)form1.chipset.CPUVoltageModelist[0, 1], out isError);
                            form1.voltageform.VCPU_Box.RebootLater = false;
                        }
                    }
                    break;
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
        /// Mirrors VCPUSetting for the GT rail: page 1 of the same device, its own mode write and
        /// the GT slice commands to XTU, with -1 again meaning automatic.
        /// </summary>
        public override void VCPUGTSetting(int index, double invalue)
        {
            if (invalue == -1)
            {
                Boolean isError;
                xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_GT_SLICE_0, 0, out isError);
                xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_GT_SLICE_0_TYPE,
                    (decimal)form1.chipset.CPUGTVoltageModelist[0, 0], out isError);
                form1.voltageform.VCPUGT_Box.RebootLater = true;
                return;
            }

            for (uint _i = 1; _i <= 151; _i++)
            {
                double freqValue = (500 + (_i - 1) * 10) / 1000.0;
                if (invalue == freqValue)
                {

                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x01);   //Select Page1
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, 151);    //Set Vout max
                    uint recallVoltage = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);

                    if (_i != recallVoltage)
                    {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, _i);    //Set Vout command
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, 0xC6CA);    //Vout mode


                        if (form1.chipset.CPUGTVoltagelist != null)
                        {
                            Boolean isError;
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_GT_SLICE_0, (decimal)form1.chipset.CPUGTVoltagelist[0, index], out isError);
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_GT_SLICE_0_TYPE,
                                (decimal)form1.chipset.CPUGTVoltageModelist[0, 1], out isError);
                            form1.voltageform.VCPUGT_Box.RebootLater = false;
                        }
                    }
                    break;
                }
            }
        }

        public override void VPCHSetting(int index)
        {

        }
        /// <summary>
        /// Maps invalue from 1.0 to 1.5 in 0.05 steps onto raw codes 0x00 to 0x28 in steps of 4;
        /// for example, 1.2 is entry 4 and writes 0x10. Table values are distinct, so at most one
        /// entry matches.
        /// </summary>
        public override void VPCHSetting(int index, double invalue)
        {
            double[] table = { 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5 };
            byte[] rawdata = { 0x00, 0x04, 0x08, 0x0c, 0x10, 0x14, 0x18, 0x1c, 0x20, 0x24, 0x28 };

            for (int i = 0; i < table.Length; i++)
            {
                if (invalue == table[i])
                {
                    // Reads the register first so an unchanged code causes neither a write nor an
                    // XTU call.
                    byte preByte = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x01);
                    if (rawdata[i] != preByte)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x01, rawdata[i]);
                        // The XTU value comes from column index of PCHVoltagelist, the caller's UI
                        // index, not from table entry i.
                        if (form1.chipset.PCHVoltagelist != null)
                        {
                            Boolean isError;
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_DRAM_VDD2, (decimal)form1.chipset.PCHVoltagelist[0, index], out isError);
                        }
                    }
                }
            }
        }

        public override void LLCSetting(int index)
        {

        }
        /// <summary>
        /// index selects a code directly: 15 codes, 0x00 to 0x7e in steps of 9, so only 0 to 14 are
        /// valid and a larger index throws IndexOutOfRangeException. XTU gets the chipset's current
        /// CPUIOVoltage rather than a list entry.
        /// </summary>
        public override void VCPUIOSetting(int index)
        {
            byte[] rawdata = { 0x00, 0x09, 0x12, 0x1b, 0x24, 0x2d, 0x36, 0x3f, 0x48, 0x51, 0x5a, 0x63, 0x6c, 0x75, 0x7e };

            byte preByte = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
            if (rawdata[index] != preByte)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, rawdata[index]);
                Boolean isError = false;
                xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_DRAM_VCC, (decimal)form1.chipset.CPUIOVoltage, out isError);
            }
        }
        /// <summary>
        /// Maps invalue from 0.95 to 1.35 in 0.05 steps onto codes in steps of 9; for example, 1.1
        /// is entry 3 and writes 0x1b.
        /// </summary>
        public override void VCPUIOSetting(int index, double invalue)
        {
            double[] table = { 0.95, 1.0, 1.05, 1.1, 1.15, 1.20, 1.25, 1.3, 1.35 };
            byte[] rawdata = { 0x00, 0x09, 0x12, 0x1b, 0x24, 0x2d, 0x36, 0x3f, 0x48 };

            for (int i = 0; i < table.Length; i++)
            {
                if (invalue == table[i])
                {
                    byte preByte = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
                    if (rawdata[i] != preByte)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, rawdata[i]);
                        if (form1.chipset.CPUIOVoltagelist != null)
                        {
                            Boolean isError;
                            // As in the other setters, the XTU value comes from the list at the
                            // caller's index.
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_DRAM_VCC, (decimal)form1.chipset.CPUIOVoltagelist[0, index], out isError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// index selects one of 16 codes, 0x00 to 0x69 in steps of 7; unlike the two-argument form,
        /// this one makes no XTU call.
        /// </summary>
        public override void VCCSASetting(int index)
        {
            byte[] rawdata = { 0x00, 0x07, 0x0e, 0x15, 0x1c, 0x23, 0x2a, 0x31, 0x38, 0x3f, 0x46, 0x4d, 0x54, 0x5b, 0x62, 0x69 };

            byte preByte = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
            if (rawdata[index] != preByte)
            {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, rawdata[index]);
            }
        }
        /// <summary>
        /// Maps invalue from 1.05 to 1.95 in 0.05 steps onto codes 0x00 to 0x7e in steps of 7; for
        /// example, 1.5 is entry 9 and writes 0x3f.
        /// </summary>
        public override void VCCSASetting(int index, double invalue)
        {
            double[] table = { 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5, 1.55, 1.6, 1.65, 1.7, 1.75, 1.8, 1.85, 1.9, 1.95 };
            byte[] rawdata = { 0x00, 0x07, 0x0e, 0x15, 0x1c, 0x23, 0x2a, 0x31, 0x38, 0x3f, 0x46, 0x4d, 0x54, 0x5b, 0x62, 0x69, 0x70, 0x77, 0x7e };

            for (int i = 0; i < table.Length; i++)
            {
                if (invalue == table[i])
                {
                    byte preByte = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
                    if (rawdata[i] != preByte)
                    {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, rawdata[i]);
                        if (form1.chipset.CPUSAVoltagelist != null)
                        {
                            Boolean isError;
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_CPU_PLL, (decimal)form1.chipset.CPUSAVoltagelist[0, index], out isError);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes register 0x01 of the device at SMBus address 0x10 from 11 codes in steps of 5, so
        /// valid indexes are 0 to 10. The XTU call below runs whether or not the register changed.
        /// </summary>
        public override void VDIMMSetting(int index)
        {
            byte[] rawdata = { 0x00, 0x05, 0x0a, 0x0f, 0x14, 0x19, 0x1e, 0x23, 0x28, 0x2d, 0x32 };

            byte preByte = pch.SMB.ReadByte(0x10, 0x01);
            if (rawdata[index] != preByte)
            {
                pch.SMB.WriteByte(0x10, 0x01, rawdata[index]);
            }
            Boolean isError;
            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_DRAM_POWER_LIMIT1_STATE, (decimal)form1.chipset.MemoryVoltagelist[0, index], out isError);
        }
        /// <summary>
        /// Maps invalue from 1.20 to 1.70 in 0.05 steps onto codes in steps of 5; for example, 1.35
        /// is entry 3 and writes 0x0f.
        /// </summary>
        public override void VDIMMSetting(int index, double invalue)
        {
            double[] table = { 1.20, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5, 1.55, 1.6, 1.65, 1.7 };
            byte[] rawdata = { 0x00, 0x05, 0x0a, 0x0f, 0x14, 0x19, 0x1e, 0x23, 0x28, 0x2d, 0x32 };

            for (int i = 0; i < table.Length; i++)
            {
                if (invalue == table[i])
                {
                    byte preByte = pch.SMB.ReadByte(0x10, 0x01);
                    if (rawdata[i] != preByte)
                    {
                        pch.SMB.WriteByte(0x10, 0x01, rawdata[i]);
                        if (form1.chipset.MemoryVoltagelist != null)
                        {
                            Boolean isError;
                            xtu.SetXTU(VellaTia.XTU.XTU_CmdID.CMD_ID_DRAM_POWER_LIMIT1_STATE, (decimal)form1.chipset.MemoryVoltagelist[0, index], out isError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the base clock from its current value to freq in small steps with about 0.8 s
        /// between steps, showing each step through form1.cpu.BCLKOneWay while ShowBCLKOneWay is
        /// true. If freq equals the current value, no step is taken.
        /// </summary>
        public override void BCLKSetting(double freq)
        {
            // The internal path ramps through the XTU tuning library, starting from the BIOS
            // setting stored in form1.cpu.
            if(FeaturePreSetting.InternalClkGen)
            {
                double oldFreq = form1.cpu.BCLKBIOSsetting;
                Boolean isError = false;
                // The step is 0.1, and the loops run in decimal so repeated adding stays exact;
                // with old 100 and freq 100.5 the steps are 100.1 up to 100.5, five steps. A freq
                // off this grid stops at the last step short of it: 100.25 ends at 100.2.
                double k = 0.1;
                form1.cpu.ShowBCLKOneWay = true;
                if (freq > oldFreq)
                {
                    for (decimal _i = (decimal)oldFreq + (decimal)k; _i <= (decimal)freq; _i += (decimal)k)
                    {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)_i, out isError);
                        System.Threading.Thread.Sleep(1);
                        // The display value is the clock times 1000, truncated; for example, 100.3
                        // shows as 100300.
                        form1.cpu.BCLKOneWay = (int)(_i * 1000);
                        System.Threading.Thread.Sleep(800);
                    }
                }
                else if (freq < oldFreq)
                {
                    for (decimal _i = (decimal)oldFreq - (decimal)k; _i >= (decimal)freq; _i -= (decimal)k)
                    {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)_i, out isError);
                        System.Threading.Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (int)(_i * 1000);
                        System.Threading.Thread.Sleep(800);
                    }
                }
                form1.cpu.ShowBCLKOneWay = false;
            }
            else
            {
                // The external path works in raw counts on the device at 0x69. Each buffer holds
                // 15 bytes, and only the leading bytes are changed.
                byte[] PLLSetting = new byte[15];
                byte[] PLLSetting40 = new byte[15];
                byte[] PLLSetting41 = new byte[15];
                byte[] PLLSetting9 = new byte[15];
                pch.SMB.BlockRead(0x69, 0x2D, ref PLLSetting40);
                pch.SMB.BlockRead(0x69, 0x2E, ref PLLSetting41);
                // The current count joins the first byte of register 0x2E (high) and of 0x2D
                // (low); for example, 0x01 and 0x90 give 256 + 144 = 400.
                int ogFreq = PLLSetting41[0] * 256 + PLLSetting40[0];

                System.Threading.Thread.Sleep(1);
                pch.SMB.BlockRead(0x69, 0x00, ref PLLSetting);
                // Sets bit 0x10 in register 0x00 before any step and keeps the other bits as read.
                PLLSetting[0] = (byte)(PLLSetting[0] | 0x10);
                System.Threading.Thread.Sleep(1);
                pch.SMB.BlockWrite(0x69, 0x00, 0x01, ref PLLSetting);
                System.Threading.Thread.Sleep(1);

                byte step = 0x01;
                // The target is freq times CPUPLLDiv, truncated; with a divider of 4, freq 100.3
                // gives 401.2, so 401.
                int targetFreq = (int)(freq * FeaturePreSetting.CPUPLLDiv);
                int kk = 1;
                pch.SMB.BlockRead(0x69, 0x09, ref PLLSetting9);
                System.Threading.Thread.Sleep(1);
                // Shows the starting clock as count * 1000 / CPUPLLDiv in integer math; for
                // example, 400 with divider 4 shows 100000.
                form1.cpu.BCLKOneWay = ogFreq * 1000 / FeaturePreSetting.CPUPLLDiv;
                form1.cpu.ShowBCLKOneWay = true;
                // Each step moves the count by one, so a ramp from 400 to 401 takes a single pass
                // of about 0.8 s.
                if (targetFreq > ogFreq)
                {
                    for (int _i = ogFreq + kk; _i <= targetFreq; _i += kk)
                    {
                        // Each step sets bit 0x80 of register 0x09 before writing the count and
                        // clears it after the pause, keeping the 0x78 bits as read and putting
                        // step in the low bits.
                        PLLSetting9[0] = (byte)((PLLSetting9[0] & 0x78) | 0x80 | step);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref PLLSetting9);
                        System.Threading.Thread.Sleep(1);
                        // Writes the low and high bytes of the count as a two-byte block starting
                        // at 0x2D, the same order used when the current count was read.
                        PLLSetting40[0] = (byte)(_i & 0xFF);
                        PLLSetting40[1] = (byte)((_i & 0xFF00) >> 8);
                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref PLLSetting40);
                        System.Threading.Thread.Sleep(1);

                        form1.cpu.BCLKOneWay = _i * 1000 / FeaturePreSetting.CPUPLLDiv;
                        System.Threading.Thread.Sleep(800);

                        PLLSetting9[0] = (byte)((PLLSetting9[0] & 0x78) | step);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref PLLSetting9);
                        System.Threading.Thread.Sleep(1);
                    }
                }
                else if (targetFreq < ogFreq)
                {
                    // The downward ramp follows the same register order as the upward one, one
                    // count per step.
                    for (int _i = ogFreq - kk; _i >= targetFreq; _i -= kk)
                    {
                        PLLSetting9[0] = (byte)((PLLSetting9[0] & 0x78) | 0x80 | step);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref PLLSetting9);
                        System.Threading.Thread.Sleep(1);
                        PLLSetting40[0] = (byte)(_i & 0xFF);
                        PLLSetting40[1] = (byte)((_i & 0xFF00) >> 8);
                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref PLLSetting40);
                        System.Threading.Thread.Sleep(1);

                        form1.cpu.BCLKOneWay = _i * 1000 / FeaturePreSetting.CPUPLLDiv;
                        System.Threading.Thread.Sleep(800);

                        PLLSetting9[0] = (byte)((PLLSetting9[0] & 0x78) | step);
                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref PLLSetting9);
                        System.Threading.Thread.Sleep(1);
                    }
                }
                form1.cpu.ShowBCLKOneWay = false;
            }
        }
        /// <summary>
        /// Piecewise conversion of invalue: below 15 it adds 0x12 (10 gives 28); to 59 it adds
        /// round((795 - 2v) / 45) (30 gives 46); to 64 it adds round((2v - 50) / 5) (60 gives 74);
        /// to 69 it adds round((3v - 115) / 5) (65 gives 81); to 127 it adds round((7v - 210) / 10)
        /// (100 gives 149). 128 and above return 0.
        /// </summary>
        public override uint TH_K_type(uint invalue)
        {
            if (invalue < 15)
                return invalue + 0x12;
            else if (invalue < 60)
                return invalue + (uint)Math.Round((795 - 2.0 * invalue) / 45.0, MidpointRounding.AwayFromZero);
            else if (invalue < 65)
                return invalue + (uint)Math.Round((2.0 * invalue - 50) / 5.0, MidpointRounding.AwayFromZero);
            else if (invalue < 70)
                return invalue + (uint)Math.Round((3.0 * invalue - 115) / 5.0, MidpointRounding.AwayFromZero);
            else if (invalue < 128)
                return invalue + (uint)Math.Round((7.0 * invalue - 210) / 10.0, MidpointRounding.AwayFromZero);
            else return 0;
        }

        /// <summary>
        /// Reads each system fan's mode bit once from physical memory, but only for fans whose SIO
        /// mode is in use; fans marked NoUse keep -1. Then relabels their captions.
        /// </summary>
        public override void GetPWMDCStatus()
        {
            if(PWMDC_SYS_FAN1 == -1)
            {
                if (form1.sio.FAN_mode[2] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xFD348028, 1, 0x1);   //PWM DC Mode SYS_FAN1
                }
                if (form1.sio.FAN_mode[3] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xFD348030, 1, 0x1);   //PWM DC Mode SYS_FAN2
                }
                if (form1.sio.FAN_mode[4] != SIO.SIO.FANMODE.NoUse)
                {
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xFD348038, 1, 0x1);   //PWM DC Mode SYS_FAN3
                }
            }

            // Any exception from Invoke or from the label updates is caught and discarded, so a
            // failed refresh leaves the captions unchanged.
            try
            {
                // A caption gains "(DC)" only when the stored bit is 0 and the fan reports a
                // positive rpm; a -1 value or a stopped fan gives the plain name.
                Action<int> action = (_i) =>
                {
                    if (PWMDC_SYS_FAN1 == 0 && form1.sio.FANrpm[2] > 0)
                    {
                        form1.PWM2.Text = "SYS_FAN1 (DC)";
                    }
                    else form1.PWM2.Text = "SYS_FAN1";
                    if (PWMDC_SYS_FAN2 == 0 && form1.sio.FANrpm[3] > 0)
                    {
                        form1.PWM3.Text = "SYS_FAN2 (DC)";
                    }
                    else form1.PWM3.Text = "SYS_FAN2";
                    if (PWMDC_SYS_FAN3 == 0 && form1.sio.FANrpm[4] > 0)
                    {
                        form1.PWM4.Text = "SYS_FAN3 (DC)";
                    }
                    else form1.PWM4.Text = "SYS_FAN3";
                };
                // Control.Invoke runs the label updates on the thread that owns form1 and blocks
                // until they finish.
                form1.Invoke(action, 1);
            }
            catch
            { }
        }

        /// <summary>
        /// Empty, so multi-language setup has no effect on this board.
        /// </summary>
        public override void MultiLanguageSetting()
        { }

    }
}
