/*
 * Board-specific voltage control: the constructor fills the PCH, CPU IO and DIMM choice lists on
 * form1's voltage form, and the index-based setters turn a list position into a register byte
 * written over the PCH's SMBus. VPCHSetting, VCPUIOSetting and VCCPLLOCSetting read the register
 * first and write only when its byte differs. VDIMMSetting always runs a fixed write sequence on
 * device 0x3c. The order of each list filled in the constructor must match the order of its
 * setter's byte table, because the selected index is used directly as the table position. The
 * value-taking overloads and the other features do nothing here.
 */
using VellaTia.PCH;
using System;
using System.Windows.Forms;

namespace VellaTia.HardwareFeatures
{
    public class C7Z170OCE: HardwareFeatures
    {
        /// <summary>
        /// The setters dereference pch, so they work only on an instance built with the
        /// three-argument constructor; the parameterless one leaves these fields null.
        /// </summary>
        private PCH.PCH pch;
        private Form1 form1;
        private XTU xtu;

        public C7Z170OCE()
        {
        }

        public C7Z170OCE(Form1 _form1, PCH.PCH _pch,XTU _xtu)
        {
            this.form1 = _form1;
            this.pch = _pch;
            this.xtu = _xtu;

            //PCH Voltage--------------
            this.form1.voltageform.VPCH_Box.Items.Add("1.000");
            this.form1.voltageform.VPCH_Box.Items.Add("1.061");
            this.form1.voltageform.VPCH_Box.Items.Add("1.103");
            this.form1.voltageform.VPCH_Box.Items.Add("1.158");
            this.form1.voltageform.VPCH_Box.Items.Add("1.216");
            this.form1.voltageform.VPCH_Box.Items.Add("1.257");
            this.form1.voltageform.VPCH_Box.Items.Add("1.315");
            // Seven entries, in the same order as the byte table in VPCHSetting, so each list
            // index maps to exactly one table byte; index 0 is selected at start.
            this.form1.voltageform.VPCH_Box.SelectedIndex = 0;
 
                                                                      
            //CPU IO Voltage------------
            this.form1.voltageform.VCPUIO_Box.Items.Add("0.975");			
            this.form1.voltageform.VCPUIO_Box.Items.Add("1.163");
            this.form1.voltageform.VCPUIO_Box.Items.Add("1.315");
            // Three entries, matching the three bytes in VCPUIOSetting's table.
            this.form1.voltageform.VCPUIO_Box.SelectedIndex = 0;
            //DIMM Voltage
            for (float dimm = 1.2f; dimm <= 1.8; dimm = dimm + 0.01f)
            {
                // Each step is formatted to two decimals, so the list starts at "1.20" and counts
                // up by 0.01 toward 1.80; the position in this list is the index that VDIMMSetting
                // receives.
                string dimmstr = String.Format("{0:0.00}", dimm);
                this.form1.voltageform.VDIMM_Box.Items.Add(dimmstr);
            }
            this.form1.voltageform.VDIMM_Box.SelectedIndex = 0;
        }

        public override void VPCHSetting(int index)
        {
            // The VPCH_Box index is the table position; register 0x1 of SMBus device 0x15 is read
            // first and rewritten only when its byte differs, so picking the level already set
            // causes no bus write.
            byte[] pchlevel = { 0x00, 0x04, 0x07, 0x0B, 0x0F, 0x12, 0x16 };     //1.000,1.061,1.103,1.158,1.216,1.257,1.315
            byte pchreg = pch.SMB.ReadByte(0x15, 0x1);
            if(pchlevel[index] != pchreg)
            {
                pch.SMB.WriteByte(0x15, 0x1, pchlevel[index]);
            }
        }

        /// <summary>
        /// The value-taking overloads and the remaining features are empty for this board, so
        /// calling them has no effect.
        /// </summary>
        public override void VPCHSetting(int index, double value)
        {
        }

        public override void VPCHEnableSetting()
        {
        }

        public override void LLCSetting(int index)
        {
        }

        public override void VCCINSetting(int index, double value)
        {
        }

        public override void VCPUIOSetting(int index)
        {
            // Same read-compare-write pattern on register 0x2 of device 0x15, with three levels.
            byte[] ccdsalevel = { 0x00, 0x81, 0x82 };
            byte ccdsareg = pch.SMB.ReadByte(0x15, 0x2);
            if (ccdsalevel[index] != ccdsareg)
            {
                pch.SMB.WriteByte(0x15, 0x2, ccdsalevel[index]);
            }
        }

        public override void VCPUIOSetting(int index, double value)
        {
        }

        public override void VCCPLLOCSetting(int index)
        {
            // Register 0x3 of device 0x15 with seven levels; index must be 0 to 6, the table's
            // range.
            byte[] ccdsalevel = { 0x00, 0x02, 0x04, 0x06, 0x08, 0x0A, 0x0C };        //1.31,1.37,1.43,1.5,1.56,1.62,1.68
            byte ccdsareg = pch.SMB.ReadByte(0x15, 0x3);
            if (ccdsalevel[index] != ccdsareg)
            {
                pch.SMB.WriteByte(0x15, 0x3, ccdsalevel[index]);
            }
        }

        public override void VDIMMSetting(int index)
        {
            // Opens a fixed sequence on device 0x3c: registers 0xFD and 0xCF are set here and
            // reset to 0 at the end, and 0xCD is written 0x100 before the voltage fields and 0x300
            // after them, so the steps must keep this order.
            pch.SMB.WriteWord(0x3c, 0xFD, 0xB37C);
            pch.SMB.WriteWordEx(0x3c, 0xCF, 0x8AB2, 0xfe);
            uint temp;
            temp = pch.SMB.ReadWord(0x3c, 0x50);
            // Sets bit 0 of register 0x50 and leaves its other bits as read.
            temp |= 1 << 0;                                 
            pch.SMB.WriteWord(0x3c, 0x50, temp);            
            uint ptrln1 = 0xbf;   
            // Indexes up to 0x20 put 0xbf plus two per step into register 0xC4 (index 5 gives
            // 0xC9); larger indexes pin it at 0xff and carry the rest into register 0xbc below.
            if (index <= 0x20)
            {
                ptrln1 = (uint)(0xbf + (index * 2));
            }
            else
            {
                ptrln1 = 0xff;
            }
            pch.SMB.WriteWordEx(0x3c, 0xC4, (uint)ptrln1 , 0xfe);
            pch.SMB.WriteWordEx(0x3c, 0xCD, 0x100, 0xfe);
            temp = pch.SMB.ReadWord(0x3c, 0x81);
            // Keeps the high byte of register 0x81 and forces its low byte to 0xbf.
            temp = (temp & 0xff00) + 0xbf;
            pch.SMB.WriteWord(0x3c, 0x81, temp);

            // Second field: above 0x20 it is twice the excess, capped at 0x1F (index 40 gives
            // (40-32)*2 = 16); otherwise it is 0.
            if (index > 0x20)
            {
                index = Math.Min((index - 0x20) * 2, 0x1F);
            }
            else
            {
                index = 0;
            }

            temp = pch.SMB.ReadWord(0x3c, 0xbc);
            // Mask 0x107F keeps bits 0-6 and bit 12 and clears bits 7-11, where the five-bit field
            // goes; 16 shifted left by 7 adds 0x800.
            temp = (temp & 0x107F) + ((uint)index << 7);
            pch.SMB.WriteWord(0x3c, 0xbc, temp);
            pch.SMB.WriteWordEx(0x3c, 0xCD, 0x300, 0xfe);
            pch.SMB.WriteWordEx(0x3c, 0xCF, 0x00, 0xfe);
            pch.SMB.WriteWord(0x3c, 0xFD, 0x00);

        }

        public override void VDIMMSetting(int index, double value)
        {
        }

        public override void VCCSASetting(int index)
        {
        }

        public override void VCCSASetting(int index, double value)
        {
        }

        public override void BCLKSetting(double freq)
        {
        }

        public override void VCPUSetting(int index ,double value)
        {
        }

        public override void VCPUGTSetting(int index, double value)
        {
        }

        /// <summary>
        /// Always returns 0 on this board.
        /// </summary>
        public override uint TH_K_type(uint invalue)
        {
            return 0;
        }

        public override void GetPWMDCStatus()
        {
        }

        public override void MultiLanguageSetting()
        {
        }
    }
}
