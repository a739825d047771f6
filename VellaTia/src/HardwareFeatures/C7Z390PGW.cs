/*
 * Adjusts board voltages, the base clock and fan-label text for one motherboard by writing codes
 * to SMBus chips, and mirrors each change into the XTU settings store. The constructor fills the
 * voltage combo boxes on the voltage and CPU forms from the chipset's two-row lists, where row 0
 * holds raw values and row 1 the display text, and selects the current and default entries. The
 * Setting overrides take either a list index or a voltage value, map it through a fixed table or
 * formula to a chip code, and write only when the chip's register differs. BCLKSetting ramps the
 * clock one step at a time and reports progress to the CPU form. GetPWMDCStatus reads fan modes
 * once into static fields and relabels the fan captions on the UI thread.
 */
using System;
using System.Windows.Forms;
using VellaTia.PCH;
using VellaTia.SIO;
using VellaTia.CPU;

namespace VellaTia.HardwareFeatures {
    public class C7Z390PGW : HardwareFeatures {
        // *** SMBus slave device address definition ***
        private const uint NCT3933_SMBAddr      = 0x15;     // NCT3933: Onboard voltage control chip
        private const uint MP2955_SMBAddr     = 0x0020;     // MP2955: CPU core / GT voltage regulator

        /// <summary>
        /// Shared by every instance because they are static; -1 means the mode has not been read
        /// yet, and GetPWMDCStatus fills them at most once per fan whose header is in use.
        /// </summary>
        private static int PWMDC_SYS_FAN1 = -1;   // 0: DC 1: SMART
        private static int PWMDC_SYS_FAN2 = -1;   // 0: DC 1: SMART
        private static int PWMDC_SYS_FAN3 = -1;   // 0: DC 1: SMART

        /// <summary>
        /// These are set only by the four-argument constructor; the parameterless one leaves them
        /// null, so any override that touches the form, the SMBus or XTU needs an instance built
        /// the other way.
        /// </summary>
        private PCH.PCH pch;
        private Form1 form1;
        private XTU xtu;
        private string MB;


        public C7Z390PGW() {

        }
        /// <summary>
        /// Stores the references, then fills each voltage combo box whose chipset list is non-null.
        /// Each column i of a list becomes item i, so item index and column index stay equal. The
        /// Setting overrides rely on that when they take an index.
        /// </summary>
        public C7Z390PGW(Form1 _form1, PCH.PCH _pch, XTU _xtu, string _MB) {
            form1 = _form1;
            pch = _pch;
            xtu = _xtu;
            MB = _MB;
            // Swaps the form layout for this board: the second DIMM voltage row is hidden and the
            // system-agent voltage box is shown.
            form1.voltageform.VDIMM25_label.Visible = false;
            form1.voltageform.VDIMM25_str.Visible = false;
            form1.voltageform.VCPUSA_Box.Visible = true;

            VCPU_WarningPoint = 1.80;
            VccGT_WarningPoint = 1.80;
            VCPUSA_WarningPoint = 1.50;
            VCPUIO_WarningPoint = 0;
            VPCH_WarningPoint = 1.30;
            VDIMM_WarningPoint = 1.50;
            string _VCPU, _defVCPU;
            int _count;

            if (form1.chipset.CPUVoltagelist != null) {
                _VCPU = form1.chipset.CPUVoltage.ToString();
                _defVCPU = form1.chipset.defCPUVoltage.ToString();
                _count = 0;
                // GetLength(1) is the number of columns, meaning one combo item per selectable
                // voltage.
                for (int i = 0; i < form1.chipset.CPUVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);
                    form1.cpuform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);
                    // A column is selected only when the current mode equals the mode in
                    // CPUVoltageModelist[0, 1] and its raw value, compared as strings, matches the
                    // current voltage. The same selection is made on both forms so the two stay in
                    // step.
                    if ((form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString()) && (_VCPU == form1.chipset.CPUVoltagelist[0, i].ToString())) {
                        form1.voltageform.VCPU_Box.SelectedIndex  =
                        form1.cpuform.VCPU_Box.SelectedIndex = _count;
                    }
                    if ((form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString()) && (_defVCPU == form1.chipset.CPUVoltagelist[0, i].ToString())) {
                        form1.voltageform.VCPU_Box.DefaultSelectedIndex =
                        form1.cpuform.VCPU_Box.DefaultSelectedIndex = _count;
                    }
                    _count++;
                }
                // When the mode equals the one in CPUVoltageModelist[0, 0], item 0 is selected
                // whatever value matched above. If neither mode matches, no index is set here.
                if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString()) {
                    form1.voltageform.VCPU_Box.SelectedIndex =
                    form1.cpuform.VCPU_Box.SelectedIndex = 0;
                }
                if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString()) {
                    form1.voltageform.VCPU_Box.DefaultSelectedIndex =
                    form1.cpuform.VCPU_Box.DefaultSelectedIndex = 0;
                }
                // The starting selection is recorded as the previous one on both boxes and as the
                // current-run index, so later code can tell whether the user changed it.
                form1.voltageform.VCPU_Box.oldSelectedIndex =
                form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
                CurrentRunCPUVoltageSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
            }

            string _VCPUGT, _defVCPUGT;
            int _count2;

            if (form1.chipset.CPUGTVoltagelist != null) {
                _VCPUGT = form1.chipset.CPUGTVoltage.ToString();
                _defVCPUGT = form1.chipset.defCPUGTVoltage.ToString();
                _count2 = 0;
                for (int i = 0; i < form1.chipset.CPUGTVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VCPUGT_Box.Items.Add(form1.chipset.CPUGTVoltagelist[1, i]);
                    // Same selection rule as the core voltage list, but only the voltage form gets
                    // a GT box.
                    if ((form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString()) && (_VCPUGT == form1.chipset.CPUGTVoltagelist[0, i].ToString())) {
                        form1.voltageform.VCPUGT_Box.SelectedIndex = _count2;
                    }
                    if ((form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString()) && (_defVCPUGT == form1.chipset.CPUGTVoltagelist[0, i].ToString())) {
                        form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = _count2;
                    }
                    _count2++;
                }
                if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString()) {
                    form1.voltageform.VCPUGT_Box.SelectedIndex = 0;
                }
                if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString()) {
                    form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = 0;
                }
                form1.voltageform.VCPUGT_Box.oldSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
                CurrentRunCPUGTVoltageSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
            }

            string _VPCH, _defVPCH;
            int _count3;

            if (form1.chipset.PCHVoltagelist != null) {
                _VPCH = form1.chipset.PCHVoltage.ToString();
                _defVPCH = form1.chipset.defPCHVoltage.ToString();
                _count3 = 0;
                for (int i = 0; i < form1.chipset.PCHVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VPCH_Box.Items.Add(form1.chipset.PCHVoltagelist[1, i]);
                    // Unlike the CPU and GT lists, the PCH, IO, SA and DIMM lists have no mode, so
                    // only the value match decides the selection, and the previous index is set at
                    // the moment of the match.
                    if (_VPCH == form1.chipset.PCHVoltagelist[0, i].ToString()) {
                        form1.voltageform.VPCH_Box.SelectedIndex = _count3;
                        form1.voltageform.VPCH_Box.oldSelectedIndex = _count3;
                    }
                    if (_defVPCH == form1.chipset.PCHVoltagelist[0, i].ToString()) {
                        form1.voltageform.VPCH_Box.DefaultSelectedIndex = _count3;
                    }
                    _count3++;
                }
            }

            string _VCPUIO, _defVCPUIO;
            int _count4;

            if (form1.chipset.CPUIOVoltagelist != null) {
                _VCPUIO = form1.chipset.CPUIOVoltage.ToString();
                _defVCPUIO = form1.chipset.defCPUIOVoltage.ToString();
                _count4 = 0;
                for (int i = 0; i < form1.chipset.CPUIOVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VCPUIO_Box.Items.Add(form1.chipset.CPUIOVoltagelist[1, i]);
                    if (_VCPUIO == form1.chipset.CPUIOVoltagelist[0, i].ToString()) {
                        form1.voltageform.VCPUIO_Box.SelectedIndex = _count4;
                        form1.voltageform.VCPUIO_Box.oldSelectedIndex = _count4;
                    }
                    if (_defVCPUIO == form1.chipset.CPUIOVoltagelist[0, i].ToString()) {
                        form1.voltageform.VCPUIO_Box.DefaultSelectedIndex = _count4;
                    }
                    _count4++;
                }
            }

            string _VCPUSA, _defVCPUSA;
            int _count5;

            if (form1.chipset.CPUSAVoltagelist != null) {
                _VCPUSA = form1.chipset.CPUSAVoltage.ToString();
                _defVCPUSA = form1.chipset.defCPUSAVoltage.ToString();
                _count5 = 0;
                for (int i = 0; i < form1.chipset.CPUSAVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VCPUSA_Box.Items.Add(form1.chipset.CPUSAVoltagelist[1, i]);
                    if (_VCPUSA == form1.chipset.CPUSAVoltagelist[0, i].ToString()) {
                        form1.voltageform.VCPUSA_Box.SelectedIndex = _count5;
                        form1.voltageform.VCPUSA_Box.oldSelectedIndex = _count5;
                    }
                    if (_defVCPUSA == form1.chipset.CPUSAVoltagelist[0, i].ToString()) {
                        form1.voltageform.VCPUSA_Box.DefaultSelectedIndex = _count5;
                    }
                    _count5++;
                }
            }

            string _VDIMM, _defVDIMM;
            int _count6;

            if (form1.chipset.MemoryVoltagelist != null) {
                _VDIMM = form1.chipset.MemoryVoltage.ToString();
                _defVDIMM = form1.chipset.defMemoryVoltage.ToString();
                _count6 = 0;
                for (int i = 0; i < form1.chipset.MemoryVoltagelist.GetLength(1); i++) {
                    form1.voltageform.VDIMM_Box.Items.Add(form1.chipset.MemoryVoltagelist[1, i]);
                    if (_VDIMM == form1.chipset.MemoryVoltagelist[0, i].ToString()) {
                        form1.voltageform.VDIMM_Box.SelectedIndex = _count6;
                        form1.voltageform.VDIMM_Box.oldSelectedIndex = _count6;
                    }
                    if (_defVDIMM == form1.chipset.MemoryVoltagelist[0, i].ToString()) {
                        form1.voltageform.VDIMM_Box.DefaultSelectedIndex = _count6;
                    }
                    _count6++;
                }
            }
        }   // C7Z390PGW()
        public override void VCCPLLOCSetting(int index) {
        }   // VCCPLLOCSetting()

        /// <summary>
        /// An invalue of -1 means auto: XTU gets voltage 0 and the first mode, and the box is
        /// marked RebootLater. Any other value is matched against a linear table of 151 codes.
        /// </summary>
        public override void VCPUSetting(int index, double invalue) {
            if (invalue == -1) {    // auto
                bool _leftValue;
                xtu.SetXTU((uint)XtuOffset.VCORE, 0, out _leftValue);
                xtu.SetXTU((uint)XtuOffset.VCOREMode, form1.chipset.CPUVoltageModelist[0, 0], out _leftValue);
                form1.voltageform.VCPU_Box.RebootLater = true;
                return;
            }
            for (uint _index = 1; _index <= 0x97; _index++) {
                // Code n stands for (500 + (n - 1) * 10) / 1000 volts, so code 1 is 0.50, code 81
                // is 1.30 and code 151 (0x97) is 2.00. Only an exact match of invalue triggers a
                // write.
                double y = (0x01F4 + ((_index - 1) * 0x000A)) / 1000.0;
                if (invalue == y) {
                    // The byte written to register 0x00 is the only step before the VID write that
                    // differs from VCPUGTSetting, which writes 0x01 here.
                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x00);
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, (uint)0x0097);
                    // The current code is read back so that an unchanged value writes nothing. In
                    // that case XTU is not updated and RebootLater keeps its old value.
                    uint vid = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);
                    if (_index != vid) {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, _index);
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, (uint)0xC6CD);
                        // With a null list the chip is still written but XTU is not, and the loop
                        // simply runs on without another match.
                        if (form1.chipset.CPUVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.VCORE, form1.chipset.CPUVoltagelist[0, index], out _leftValue);
                            xtu.SetXTU((uint)XtuOffset.VCOREMode, form1.chipset.CPUVoltageModelist[0, 1], out _leftValue);
                            form1.voltageform.VCPU_Box.RebootLater = false;
                            return;
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VCPUSetting()
        public override void VPCHEnableSetting() {
        }   // VPCHEnableSetting()

        public override void VCCINSetting(int index, double value) {
        }   // VCCINSetting()

        public override void VCPUGTSetting(int index, double invalue) {
            // Works like VCPUSetting with the same 0.50 to 2.00 volt code formula, but it uses the
            // GT XTU entries, writes 0x01 to register 0x00 and finishes with a different word in
            // register 0xE4.
            if (invalue == -1) {    // auto
                bool _leftValue;
                xtu.SetXTU((uint)XtuOffset.VccGT, 0, out _leftValue);
                xtu.SetXTU((uint)XtuOffset.GTVoltateOffsetMode, form1.chipset.CPUGTVoltageModelist[0, 0], out _leftValue);
                form1.voltageform.VCPUGT_Box.RebootLater = true;
                return;
            }
            for (uint _index = 1; _index <= 0x97; _index++) {
                double y = (0x01F4 + ((_index - 1) * 0x000A)) / 1000.0;
                if (invalue == y) {
                    pch.SMB.WriteByte(MP2955_SMBAddr, 0x00, 0x01);
                    pch.SMB.WriteWord(MP2955_SMBAddr, 0x24, (uint)0x0097);
                    uint vid = pch.SMB.ReadWord(MP2955_SMBAddr, 0x21);
                    if (_index != vid) {
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0x21, _index);
                        pch.SMB.WriteWord(MP2955_SMBAddr, 0xE4, (uint)0xC6CA);
                        if (form1.chipset.CPUGTVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.VccGT, form1.chipset.CPUGTVoltagelist[0, index], out _leftValue);
                            xtu.SetXTU((uint)XtuOffset.GTVoltateOffsetMode, form1.chipset.CPUGTVoltageModelist[0, 1], out _leftValue);
                            form1.voltageform.VCPUGT_Box.RebootLater = false;
                            return;
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VCPUGTSetting()
        public override void VPCHSetting(int index) {
        }   // VPCHSetting()

        /// <summary>
        /// Maps 1.00 to 1.50 volts in 0.05 steps to codes rising by 4, so 1.20 is entry 4 and
        /// writes 0x10 to register 0x01 of the NCT3933. index picks the XTU value from the chipset
        /// list and is separate from the table position i.
        /// </summary>
        public override void VPCHSetting(int index, double invalue) {
            double[] supportedValue = new double[] { 1.00, 1.05, 1.10, 1.15, 1.20, 1.25, 1.30, 1.35, 1.40, 1.45, 1.50 };
            byte[] hexValue = new byte[] { 0x00, 0x04, 0x08, 0x0C, 0x10, 0x14, 0x18, 0x1C, 0x20, 0x24, 0x28 };
            for (int i = 0; i < supportedValue.Length; i++) {
                if (invalue == supportedValue[i]) {
                    byte preVID = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x01);
                    if (hexValue[i] != preVID) {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x01, hexValue[i]);
                        if (form1.chipset.PCHVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.PCH, form1.chipset.PCHVoltagelist[0, index], out _leftValue);
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VPCHSetting()
        public override void LLCSetting(int index) {
        }   // LLCSetting()

        /// <summary>
        /// index selects the code directly, so it must be 0 to 14 or the array access throws. Codes
        /// rise by 9 per step. XTU is given the chipset's current IO voltage, not a list entry.
        /// </summary>
        public override void VCPUIOSetting(int index) {
            byte[] hexValue = new byte[] { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48, 0x51, 0x5A, 0x63, 0x6C, 0x75, 0x7E };
            byte preVID = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
            if (hexValue[index] != preVID) {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, hexValue[index]);
                bool _leftValue = false;
                xtu.SetXTU((uint)XtuOffset.VNN, form1.chipset.CPUIOVoltage, out _leftValue);
            }   // if()
        }   // VCPUIOSetting()
        public override void VCPUIOSetting(int index, double invalue) {
            // Nine values from 0.95 to 1.35 volts map to codes rising by 9, so 1.10 is entry 3 and
            // writes 0x1B to register 0x02. A value not in the table writes nothing.
            double[] supportedValue = new double[] { 0.95, 1.00, 1.05, 1.10, 1.15, 1.20, 1.25, 1.30, 1.35 };
            byte[] hexValue = new byte[] { 0x00, 0x09, 0x12, 0x1B, 0x24, 0x2D, 0x36, 0x3F, 0x48 };
            for (int i = 0; i < supportedValue.Length; i++) {
                if (invalue == supportedValue[i]) {
                    byte preVID = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x02);
                    if (hexValue[i] != preVID) {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x02, hexValue[i]);
                        if (form1.chipset.CPUIOVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.VNN, form1.chipset.CPUIOVoltagelist[0, index], out _leftValue);
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VCPUIOSetting()
        /// <summary>
        /// index must be 0 to 15. Codes rise by 7 and go to register 0x03. This overload updates
        /// the chip only and never XTU.
        /// </summary>
        public override void VCCSASetting(int index) {
            byte[] hexValue = new byte[] { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69 };
            byte preVID = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
            if (hexValue[index] != preVID) {
                pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, hexValue[index]);
            }   // if()
        }   // VCCSASetting()
        public override void VCCSASetting(int index, double invalue) {
            // Nineteen values from 1.05 to 1.95 volts map to codes rising by 7, so 1.50 is entry 9
            // and writes 0x3F. XTU is updated only when the code changed and the SA list exists.
            double[] supportedValue = new double[] { 1.05, 1.10, 1.15, 1.20, 1.25, 1.30, 1.35, 1.40, 1.45, 1.50, 1.55, 1.60, 1.65, 1.70, 1.75, 1.80, 1.85, 1.90, 1.95 };
            byte[] hexValue = new byte[] { 0x00, 0x07, 0x0E, 0x15, 0x1C, 0x23, 0x2A, 0x31, 0x38, 0x3F, 0x46, 0x4D, 0x54, 0x5B, 0x62, 0x69, 0x70, 0x77, 0x7E };
            for (int i = 0; i < supportedValue.Length; i++) {
                if (invalue == supportedValue[i]) {
                    byte preVID = pch.SMB.ReadByte(NCT3933_SMBAddr, 0x03);
                    if (hexValue[i] != preVID) {
                        pch.SMB.WriteByte(NCT3933_SMBAddr, 0x03, hexValue[i]);
                        if (form1.chipset.CPUSAVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.VccSA, form1.chipset.CPUSAVoltagelist[0, index], out _leftValue);
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VCCSASetting()
        /// <summary>
        /// Writes register 0x01 of the device at SMBus address 0x10, with codes rising by 5 and
        /// index 0 to 10. Unlike the double overload, XTU is written even when the code is
        /// unchanged, and MemoryVoltagelist is read with no null check, so it must be set.
        /// </summary>
        public override void VDIMMSetting(int index) {
            byte[] hexValue = new byte[] { 0x00, 0x05, 0x0A, 0x0F, 0x14, 0x19, 0x1E, 0x23, 0x28, 0x2D, 0x32 };
            byte preVID = pch.SMB.ReadByte(0x10, 0x01);
            if (hexValue[index] != preVID) {
                pch.SMB.WriteByte(0x10, 0x01, hexValue[index]);
            }   // if()
            bool _leftValue;
            xtu.SetXTU((uint)XtuOffset.VDimm, form1.chipset.MemoryVoltagelist[0, index], out _leftValue);
        }   // VDIMMSetting()
        public override void VDIMMSetting(int index, double invalue) {
            // 1.20 to 1.70 volts in 0.05 steps, so 1.35 is entry 3 and writes 0x0F.
            double[] supportedValue = new double[] { 1.20, 1.25, 1.30, 1.35, 1.40, 1.45, 1.50, 1.55, 1.60, 1.65, 1.70 };
            byte[] hexValue = new byte[] { 0x00, 0x05, 0x0A, 0x0F, 0x14, 0x19, 0x1E, 0x23, 0x28, 0x2D, 0x32 };
            for (int i = 0; i < supportedValue.Length; i++) {
                if (invalue == supportedValue[i]) {
                    byte preTVID = pch.SMB.ReadByte(0x10, 0x01);
                    if (hexValue[i] != preTVID) {
                        pch.SMB.WriteByte(0x10, 0x01, hexValue[i]);
                        if (form1.chipset.MemoryVoltagelist != null) {
                            bool _leftValue;
                            xtu.SetXTU((uint)XtuOffset.VDimm, form1.chipset.MemoryVoltagelist[0, index], out _leftValue);
                        }   // if()
                    }   // if()
                }   // if()
            }   // for()
        }   // VDIMMSetting()
        /// <summary>
        /// The clock is never jumped to the target. It moves one step at a time with about 0.8 s
        /// between steps, blocking the calling thread, while ShowBCLKOneWay and BCLKOneWay let the
        /// CPU form show progress. Which path runs depends on FeaturePreSetting.InternalClkGen.
        /// </summary>
        public override void BCLKSetting(double freq) {
            if (FeaturePreSetting.InternalClkGen) {
                double BCLKCurrentFreq = form1.cpu.BCLKBIOSsetting;
                bool leftValue = false;
                const double stepunit = 0.1;
                form1.cpu.ShowBCLKOneWay = true;
                if (freq > BCLKCurrentFreq) {
                    // Decimal arithmetic keeps each 0.1 step exact. From 100.0 to 100.3 the loop
                    // tunes 100.1, 100.2 and 100.3 and reports 100100, 100200 and 100300 as
                    // BCLKOneWay. A target below the current value takes the mirrored loop, and an
                    // equal one tunes nothing.
                    for (decimal i = (decimal)BCLKCurrentFreq + (decimal)stepunit; i <= (decimal)freq; i += (decimal)stepunit) {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)i, out leftValue);    // BCLK frequency
                        System.Threading.Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (int)(i * 1000);
                        System.Threading.Thread.Sleep(800);
                    }
                }
                else if (freq < BCLKCurrentFreq) {
                    for (decimal i = (decimal)BCLKCurrentFreq - (decimal)stepunit; i >= (decimal)freq; i -= (decimal)stepunit) {
                        xtu.ocLibrary.TuningLib.Tune(1, (decimal)i, out leftValue);    // BCLK frequency
                        System.Threading.Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (int)(i * 1000);
                        System.Threading.Thread.Sleep(800);
                    }
                }
                form1.cpu.ShowBCLKOneWay = false;
            }   // if ()
            else {
                byte[] MCP9844CIOTs = new byte[15];
                byte[] GEN1outlowbyte = new byte[15];
                byte[] GEN1outhighbyte = new byte[15];
                byte[] GEN3outmsb = new byte[15];

                // Read BLCK GEN1OUT Register Value
                pch.SMB.BlockRead(0x69, 0x2D, ref GEN1outlowbyte);
                pch.SMB.BlockRead(0x69, 0x2E, ref GEN1outhighbyte);

                // The current setting is a 16-bit count made from register 0x2E as the high byte
                // and 0x2D as the low byte of the device at SMBus address 0x69. Each BlockRead
                // fills the first byte of its buffer.
                int relFreq = (GEN1outhighbyte[0] * 256) + GEN1outlowbyte[0];

                System.Threading.Thread.Sleep(1);

                //Support PLL for Skylake
                pch.SMB.BlockRead(0x69, 0x00, ref MCP9844CIOTs);
                // Only bit 0x10 of register 0x00 is set; the other bits keep the values just read.
                MCP9844CIOTs[0] = (byte)((MCP9844CIOTs[0] | 0x10));
                System.Threading.Thread.Sleep(1);
                pch.SMB.BlockWrite(0x69, 0x00, 0x01, ref MCP9844CIOTs);
                System.Threading.Thread.Sleep(1);

                byte src = 0x1;// BLCK GEN1OUT, but SRC07/GEN3 used

                // The target is turned into the same count units as relFreq by multiplying by
                // CPUPLLDiv and truncating. The progress value divides back, times 1000 for the
                // form's integer display.
                int dest = (int)(freq * FeaturePreSetting.CPUPLLDiv);
                int delt = 1;
                pch.SMB.BlockRead(0x69, 0x09, ref GEN3outmsb);
                System.Threading.Thread.Sleep(1);

                form1.cpu.BCLKOneWay = (relFreq * 1000 / FeaturePreSetting.CPUPLLDiv);
                form1.cpu.ShowBCLKOneWay = true;

                // Each step moves the count by delt. Rising from 1000 to 1003 writes 1001, 1002
                // and 1003, then stops when the count reaches 1004.
                if (dest > relFreq) {
                    relFreq += delt;

                    while (relFreq <= dest) {
                        // Keeps bits 3 to 6 of register 0x09, sets bit 7 and puts src in bit 0
                        // before the new count is written. The clearing at the end of the step
                        // drops bit 7 again, so every count write happens with bit 7 set.
                        GEN3outmsb[0] = (byte)((GEN3outmsb[0] & 0x78) | 0x80 | src);

                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref GEN3outmsb);
                        System.Threading.Thread.Sleep(1);

                        // The count goes out low byte first into a two-byte block starting at
                        // register 0x2D, so it reaches both 0x2D and 0x2E at once.
                        GEN1outlowbyte[0] = (byte)((relFreq) & 0xff);
                        GEN1outlowbyte[1] = (byte)((relFreq & 0xff00) >> 8);

                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref GEN1outlowbyte);
                        System.Threading.Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (relFreq * 1000 / FeaturePreSetting.CPUPLLDiv);
                        System.Threading.Thread.Sleep(800);

                        GEN3outmsb[0] = (byte)((GEN3outmsb[0] & 0x78) | src);

                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref GEN3outmsb);
                        System.Threading.Thread.Sleep(1);
                        relFreq += delt;
                    }
                }
                else if (dest < relFreq) {
                    relFreq -= delt;

                    // Mirror of the rising loop. From 1003 down to 1000 it writes 1002, 1001 and
                    // 1000.
                    while (relFreq >= dest) {
                        GEN3outmsb[0] = (byte)((GEN3outmsb[0] & 0x78) | 0x80 | src);

                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref GEN3outmsb);
                        System.Threading.Thread.Sleep(1);

                        GEN1outlowbyte[0] = (byte)((relFreq) & 0xff);
                        GEN1outlowbyte[1] = (byte)((relFreq & 0xff00) >> 8);

                        pch.SMB.BlockWrite(0x69, 0x2D, 0x02, ref GEN1outlowbyte);
                        System.Threading.Thread.Sleep(1);
                        form1.cpu.BCLKOneWay = (relFreq * 1000 / FeaturePreSetting.CPUPLLDiv);
                        System.Threading.Thread.Sleep(800);

                        GEN3outmsb[0] = (byte)((GEN3outmsb[0] & 0x78) | src);

                        pch.SMB.BlockWrite(0x69, 0x09, 0x01, ref GEN3outmsb);
                        System.Threading.Thread.Sleep(1);
                        relFreq -= delt;
                    }
                }

                form1.cpu.ShowBCLKOneWay = false;
            }   // else
        }   // BCLKSetting()

        /// <summary>
        /// Piecewise conversion. Below 15 it adds 18, so 10 gives 28. From 15 to 59 it adds (795 -
        /// 2x) / 45 rounded, so 30 gives 46 and 59 gives 74. From 60 to 64 it adds (2x - 50) / 5,
        /// so 60 gives 74. From 65 to 69 it adds (3x - 115) / 5, so 65 gives 81. From 70 to 127 it
        /// adds (7x - 210) / 10, so 70 gives 98 and 127 gives 195. 128 and above return 0.
        /// </summary>
        public override uint TH_K_type(uint invalue) {

            if (invalue < 15)
                return invalue + 18;
            else if (invalue < 60)
                return (uint)(invalue + Math.Round((795.0 - 2.0 * invalue) / 45.0, MidpointRounding.AwayFromZero));
            else if (invalue < 65)
                return (uint)(invalue + Math.Round((2.0 * invalue - 50.0) / 5.0, MidpointRounding.AwayFromZero));
            else if (invalue < 70)
                return (uint)(invalue + Math.Round((3.0 * invalue - 115.0) / 5.0, MidpointRounding.AwayFromZero));
            else if (invalue < 128)
                return (uint)(invalue + Math.Round((7.0 * invalue - 210.0) / 10.0, MidpointRounding.AwayFromZero));
            else
                return 0;
        }   // TH_K_type()
        public override void GetPWMDCStatus() {
            // Reads happen only while fan 1 is still -1. If the SIO reports fan index 2 as NoUse,
            // fan 1 stays -1 and this block runs again on the next call. Fan indices 2, 3 and 4 on
            // the SIO match SYS_FAN1 to SYS_FAN3.
            if (PWMDC_SYS_FAN1 == -1) {
                // if display "SYS_FAN1" on the BIOS
                if (form1.sio.FAN_mode[2] != SIO.SIO.FANMODE.NoUse) {
                    PWMDC_SYS_FAN1 = (int)WinIO.GetMemory(0xFD6D0740, 1, 0x01);   // 0: DC 1: SMART
                }
                // if display "SYS_FAN2" on the BIOS
                if (form1.sio.FAN_mode[3] != SIO.SIO.FANMODE.NoUse) {
                    PWMDC_SYS_FAN2 = (int)WinIO.GetMemory(0xFD6D0750, 1, 0x01);   // 0: DC 1: SMART
                }
                if (form1.sio.FAN_mode[4] != SIO.SIO.FANMODE.NoUse) {
                    PWMDC_SYS_FAN3 = (int)WinIO.GetMemory(0xFD6D0760, 1, 0x01);   // 0: DC 1: SMART
                }
            }   // if()
            // Label changes are marshalled to the form's UI thread through Invoke. The integer
            // argument is not used by the lambda, and any exception from the call is discarded.
            try {
                form1.Invoke(new Action<int>((_i) => {
                    // "(DC)" is shown only when the stored mode is 0 and the fan is actually
                    // turning. A mode of 1, a fan never read (-1) or zero rpm all give the plain
                    // name.
                    if (PWMDC_SYS_FAN1 == 0 && form1.sio.FANrpm[2] > 0) {
                        form1.PWM2.Text = "SYS_FAN1 (DC)";
                    }
                    else {
                        form1.PWM2.Text = "SYS_FAN1";
                    }
                    if (PWMDC_SYS_FAN2 == 0 && form1.sio.FANrpm[3] > 0) {
                        form1.PWM3.Text = "SYS_FAN2 (DC)";
                    }
                    else {
                        form1.PWM3.Text = "SYS_FAN2";
                    }
                    if (PWMDC_SYS_FAN3 == 0 && form1.sio.FANrpm[4] > 0) {
                        form1.PWM4.Text = "SYS_FAN3 (DC)";
                    }
                    else {
                        form1.PWM4.Text = "SYS_FAN3";
                    }
                }), 1);     // Write the correct PWM/DC mode to FAN page
            }
            catch { }
        }
        /// <summary>
        /// Left empty here, like the other empty overrides in this class, so a call for this
        /// setting changes nothing on this board.
        /// </summary>
        public override void MultiLanguageSetting() {
        }
    }
}
