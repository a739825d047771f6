/*
 * Adapts the shared voltage and clock settings screen to one board, and sends the values the user
 * picks to the hardware. The constructor first restyles and lines up the voltage form's controls.
 * It then sets warning thresholds and fills each voltage combo box from a two-row chipset list,
 * where row 1 holds the display text and row 0 the raw values. It picks the current and default
 * entries by comparing row 0 as strings. The setters take the chosen index and value and write
 * them through both SWSMI and the XTU object. BCLKSetting reads the clock setting over SMBus and
 * steps it toward a target. Several overrides are empty, so those settings do nothing on this
 * board.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using VellaTia.PCH;
using System.IO.Ports;
using MiscLIB;

namespace VellaTia.HardwareFeatures
{
    public class C7Z270CG : HardwareFeatures
    {
        /// <summary>
        /// Used only by BCLKSetting, for SMBus block reads.
        /// </summary>
        PCH.PCH pch;
        Form1 form1;
        /// <summary>
        /// Nine entries, so an LLC index runs from 0 to 8 and also selects the label text; "Auto"
        /// at index 8 is the fallback when the current level can't be read.
        /// </summary>
        object[] LLCselectitems = { "Disabled", "Level 1", "Level 2", "Level 3", "Level 4", "Level 5", "Level 6", "Level 7", "Auto" };
        /// <summary>
        /// Receives every voltage write, paired with the matching SWSMI write.
        /// </summary>
        XTU xtu;


        /// <summary>
        /// Leaves pch, form1 and xtu unset; only the three-argument constructor prepares the
        /// controls and the objects the setters use.
        /// </summary>
        public C7Z270CG()
        {

        }

        /// <summary>
        /// form1 must already have voltageform, cpuform and chipset built, because every block
        /// below dereferences them.
        /// </summary>
        public C7Z270CG(Form1 _form1,PCH.PCH _pch,XTU _xtu)
        {
            form1 = _form1;
            pch = _pch;
            xtu = _xtu;
            // Shown whether or not CPUSAVoltagelist exists.
            form1.voltageform.VCPUSA_Box.Visible = true;


            // The whole layout pass runs only when the board reports an LLC list.
            if (form1.chipset.LoadLineClist != null)
            {
                // The arrays at indexes 35, 37 and 39 are parallel: entry i of each goes on the
                // same row, with the LLC controls on the first row.
                Label[] labelses = { form1.voltageform.LLC_label, form1.voltageform.VCPU_label, form1.voltageform.VCPUGT_label, form1.voltageform.VCPUIO_label, 
                                   form1.voltageform.VCPUSA_label, form1.voltageform.VDIMM_label,form1.voltageform.VPCH_label};
                Label[] stresses = { form1.voltageform.LLC_str, form1.voltageform.VCPU_str, form1.voltageform.VCPUGT_str, form1.voltageform.VCPUIO_str, 
                                     form1.voltageform.VCPUSA_str, form1.voltageform.VDIMM_str,form1.voltageform.VPCH_str };
                MiscLIB.MyComboBox[] comboboxes = { form1.voltageform.LLC_Box, form1.voltageform.VCPU_Box, form1.voltageform.VCPUGT_Box, form1.voltageform.VCPUIO_Box, 
                                      form1.voltageform.VCPUSA_Box, form1.voltageform.VDIMM_Box, form1.voltageform.VPCH_Box};

                
                Label[] others = { form1.voltageform.V12_label, form1.voltageform.V5VCC_label, form1.voltageform.V33VCC_label, form1.voltageform.V33DL_label, 
                                   form1.voltageform.VSB_label, form1.voltageform.VBAT_label, form1.voltageform.VCPUSTPLL_label, form1.voltageform.VDIMM25_label };
                Label[] others_str = { form1.voltageform.V12_str, form1.voltageform.V5VCC_str, form1.voltageform.V33VCC_str,	form1.voltageform.V33DL_str, 
                                       form1.voltageform.VSB_str, form1.voltageform.VBAT_str, form1.voltageform.VCPUSTPLL_str, form1.voltageform.VDIMM25_str  };


                form1.voltageform.panel1.Width = 320;

                // Rows start at y=6 and step by 33, so the seventh row (VPCH) lands at 6 + 6*33 =
                // 204.
                int label_v_space = 6;
                foreach(Control ct in labelses)
                {
                    FontStyle f = ct.Font.Style;
                    FontFamily ff = new FontFamily(ct.Font.Name);
                    Font ffz = new Font(ff, 12.0f, f);
                    ct.Font = ffz;
                    ct.Top = label_v_space;
                    label_v_space += 33;
                }


                int label_str_v_space = 6;
                foreach (Control ct in stresses)
                {
                    FontStyle f = ct.Font.Style;
                    FontFamily ff = new FontFamily(ct.Font.Name);
                    Font ffz = new Font(ff, 12.0f, f);
                    ct.Font = ffz;
                    // Value labels move 45 right of their designer position, and combo boxes move
                    // 36, which keeps the three columns apart.
                    ct.Left += 45;
                    ct.Top = label_str_v_space;
                    label_str_v_space += 33;
                }

                // With a fixed width of 68 and right-aligned text, "Disabled" and "Level 7" end at
                // the same edge. Copying VCPU_str's height keeps the row even with the others.
                form1.voltageform.LLC_str.AutoSize = false;
                form1.voltageform.LLC_str.TextAlign = ContentAlignment.TopRight;
                form1.voltageform.LLC_str.Left -= 10;
                form1.voltageform.LLC_str.Width = 68;
                form1.voltageform.LLC_str.Height = form1.voltageform.VCPU_str.Height;


                int combox_v_space = 6;
                foreach (Control ct in comboboxes)
                {
                    FontStyle f = ct.Font.Style;
                    FontFamily ff = new FontFamily(ct.Font.Name);
                    Font ffz = new Font(ff, 10.0f, f);
                    ct.Font = ffz;
                    ct.Left += 36;
                    ct.Top = combox_v_space;
                    combox_v_space += 33;
                }

                // The other readings keep their designer Top. Only the font and column change:
                // names go at x=50 and values at x=150.
                foreach (Control ct in others)
                {
                    FontStyle f = ct.Font.Style;
                    FontFamily ff = new FontFamily(ct.Font.Name);
                    Font ffz = new Font(ff, 12.0f, f);
                    ct.Font = ffz;
                    ct.Left = 50;
                }

                foreach (Control ct in others_str)
                {
                    FontStyle f = ct.Font.Style;
                    FontFamily ff = new FontFamily(ct.Font.Name);
                    Font ffz = new Font(ff, 12.0f, f);
                    ct.Font = ffz;
                    ct.Left = 150;
                }


                // These LLC controls are made visible only here, that is, only when LoadLineClist
                // exists.
                form1.voltageform.LLC_label.Visible = true;
                form1.voltageform.LLC_str.Visible = true;
                form1.voltageform.LLC_Box.Visible = true;
            }

            // These override inherited thresholds for this board.
            VCPU_WarningPoint = 1.8;
            VccGT_WarningPoint = 1.8;
            VCPUSA_WarningPoint = 1.5;
            VCPUIO_WarningPoint = 0;
            VPCH_WarningPoint = 1.3;
            VDIMM_WarningPoint = 1.5;

            // A match sets the selection only when the current mode equals the second entry of
            // CPUVoltageModelist. The check after the loop then forces index 0 when the mode
            // equals the first entry.
            if (form1.chipset.CPUVoltagelist != null)
            {
                string tmst_temp = form1.chipset.CPUVoltage.ToString();
                string defst_temp = form1.chipset.defCPUVoltage.ToString();
                int o= 0;

                for (int n = 0; n < form1.chipset.CPUVoltagelist.GetLength(1); n++)
                {
                    // Both forms receive the same items in the same order, so one index means the
                    // same voltage on either box.
                    form1.voltageform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, n]);
                    form1.cpuform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, n]);

                    // o always equals n here. If several row-0 values match, the last match wins.
                    if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && tmst_temp == form1.chipset.CPUVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPU_Box.SelectedIndex = o;
                        form1.cpuform.VCPU_Box.SelectedIndex = o;
                    }

                    if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && defst_temp == form1.chipset.CPUVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = o;
                    }
                    o++;
                }


                // This overrides any match from the loop. Example: if the mode equals entry [0,0]
                // and the value matched index 5, the box still ends on 0.
                if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.SelectedIndex = 0;
                    form1.cpuform.VCPU_Box.SelectedIndex = 0;
                }

                if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString())
                {
                    form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = 0;
                }
                // oldSelectedIndex keeps the starting selection on both boxes. It is copied from
                // cpuform, whose selection always mirrors voltageform's.
                form1.voltageform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
                // Recorded for inherited logic to compare against later.
                CurrentRunCPUVoltageSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
            }


            // Same rules as the CPU block, but only the voltage form has a GT box.
            if (form1.chipset.CPUGTVoltagelist != null)
            {
                string tmst_temp = form1.chipset.CPUGTVoltage.ToString();
                string defst_temp = form1.chipset.defCPUGTVoltage.ToString();
                int o = 0;

                for (int n = 0; n < form1.chipset.CPUGTVoltagelist.GetLength(1); n++)
                {
                    form1.voltageform.VCPUGT_Box.Items.Add(form1.chipset.CPUGTVoltagelist[1, n]);

                    if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && tmst_temp == form1.chipset.CPUGTVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUGT_Box.SelectedIndex = o;
                    }

                    if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && defst_temp == form1.chipset.CPUGTVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = o;
                    }
                    o++;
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
                

            // The PCH, CPU IO, CPU SA and memory lists have no mode check. A row-0 match sets
            // SelectedIndex and oldSelectedIndex together, and the last duplicate wins.
            if (form1.chipset.PCHVoltagelist != null)
            {
                string tmst_temp = form1.chipset.PCHVoltage.ToString();
                string defst_temp = form1.chipset.defPCHVoltage.ToString();
                int o = 0;

                for (int n = 0; n < form1.chipset.PCHVoltagelist.GetLength(1); n++)
                {
                    form1.voltageform.VPCH_Box.Items.Add(form1.chipset.PCHVoltagelist[1, n]);

                    if (tmst_temp == form1.chipset.PCHVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VPCH_Box.SelectedIndex = o;
                        form1.voltageform.VPCH_Box.oldSelectedIndex = o;
                    }

                    if (defst_temp == form1.chipset.PCHVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VPCH_Box.DefaultSelectedIndex = o;
                    }
                    o++;
                }
            }


            if (form1.chipset.CPUIOVoltagelist != null)
            {
                string tmst_temp = form1.chipset.CPUIOVoltage.ToString();
                string defst_temp = form1.chipset.defCPUIOVoltage.ToString();
                int index = 0;

                for (int n = 0; n < form1.chipset.CPUIOVoltagelist.GetLength(1); n++)
                {
                    form1.voltageform.VCPUIO_Box.Items.Add(form1.chipset.CPUIOVoltagelist[1, n]);

                    if (tmst_temp == form1.chipset.CPUIOVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUIO_Box.SelectedIndex = index;
                        form1.voltageform.VCPUIO_Box.oldSelectedIndex = index;
                    }

                    if (defst_temp == form1.chipset.CPUIOVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUIO_Box.DefaultSelectedIndex = index;
                    }
                    index++;
                }
            }


            if (form1.chipset.CPUSAVoltagelist != null)
            {
                string tmst_temp = form1.chipset.CPUSAVoltage.ToString();
                string defst_temp = form1.chipset.defCPUSAVoltage.ToString();
                int index = 0;

                for (int n = 0; n < form1.chipset.CPUSAVoltagelist.GetLength(1); n++)
                {
                    form1.voltageform.VCPUSA_Box.Items.Add(form1.chipset.CPUSAVoltagelist[1, n]);

                    if (tmst_temp == form1.chipset.CPUSAVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUSA_Box.SelectedIndex = index;
                        form1.voltageform.VCPUSA_Box.oldSelectedIndex = index;
                    }

                    if (defst_temp == form1.chipset.CPUSAVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VCPUSA_Box.DefaultSelectedIndex = index;
                    }
                    index++;
                }
            }


            if (form1.chipset.MemoryVoltagelist != null)
            {
                string tmst_temp = form1.chipset.MemoryVoltage.ToString();
                string defst_temp = form1.chipset.defMemoryVoltage.ToString();
                int index = 0;

                for (int n = 0; n < form1.chipset.MemoryVoltagelist.GetLength(1); n++)
                {
                    form1.voltageform.VDIMM_Box.Items.Add(form1.chipset.MemoryVoltagelist[1, n]);

                    if (tmst_temp == form1.chipset.MemoryVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VDIMM_Box.SelectedIndex = index;
                        form1.voltageform.VDIMM_Box.oldSelectedIndex = index;
                    }

                    if (defst_temp == form1.chipset.MemoryVoltagelist[0, n].ToString())
                    {
                        form1.voltageform.VDIMM_Box.DefaultSelectedIndex = index;
                    }
                    index++;
                }
            }

            // The LLC box lists the fixed LLCselectitems text, not row 1 of LoadLineClist.
            if (form1.chipset.LoadLineClist != null)
            {
                foreach (object item in LLCselectitems)
                {
                    form1.voltageform.LLC_Box.Items.Add(item);
                }
                int temp;
                try
                {
                    // LoadLineC is unboxed as decimal and truncated, so 3m becomes index 3 ("Level
                    // 3"). A null or non-decimal box throws and falls back to 8 ("Auto").
                    temp = (int)(decimal)form1.chipset.LoadLineC;
                }
                catch
                {
                    temp = 8;
                }
                // The box and LLC_str use the same index, so the label matches the selection from
                // the start.
                form1.voltageform.LLC_Box.SelectedIndex = temp;
                form1.voltageform.LLC_str.Text = LLCselectitems[temp].ToString();
            }




        }


        /// <summary>
        /// No-op on this board.
        /// </summary>
        public override void VCCPLLOCSetting(int index)
        {
            
        }



        /// <summary>
        /// An invalue of -1 writes nothing through SWSMI. Instead XTU gets value 0 under the first
        /// mode entry, and the box is flagged RebootLater.
        /// </summary>
        public override void VCPUSetting(int index, double invalue)
        {
            bool issucc;
            if (invalue == -1)
            {
                xtu.SetXTU(2, 0, out issucc);
                xtu.SetXTU(88, (decimal)form1.chipset.CPUVoltageModelist[0, 0], out issucc);
                form1.voltageform.VCPU_Box.RebootLater = true;
            }
            else
            {
                // Example: 1.25 is sent as 1250. Convert.ToUInt32 rounds half to even, and any
                // negative value other than -1 throws OverflowException before XTU is touched.
                SWSMI.Write(2, Convert.ToUInt32(invalue * 1000));

                // XTU gets the row-0 raw value for the chosen index, not invalue. It is written
                // before the second mode entry is set.
                xtu.SetXTU(2, (decimal)form1.chipset.CPUVoltagelist[0, index], out issucc);
                xtu.SetXTU(88, (decimal)form1.chipset.CPUVoltageModelist[0, 1], out issucc);
                form1.voltageform.VCPU_Box.RebootLater = false;
            }
        }

        /// <summary>
        /// Same branching as VCPUSetting, with GT ids 81 and 82 and only the voltage-form GT box.
        /// </summary>
        public override void VCPUGTSetting(int index, double invalue)
        {
            bool issucc;
            if (invalue == -1)
            {
                xtu.SetXTU(81, 0, out issucc);
                xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 0], out issucc);
                form1.voltageform.VCPUGT_Box.RebootLater = true;
            }
            else
            {
                SWSMI.Write(81, Convert.ToUInt32(invalue * 1000));

                xtu.SetXTU(81, (decimal)form1.chipset.CPUGTVoltagelist[0, index], out issucc);
                xtu.SetXTU(82, (decimal)form1.chipset.CPUGTVoltageModelist[0, 1], out issucc);
                form1.voltageform.VCPUGT_Box.RebootLater = false;
            }
        }

        /// <summary>
        /// No-op; the two-argument overload does the PCH write.
        /// </summary>
        public override void VPCHSetting(int index)
        {
            
        }

        /// <summary>
        /// Each single-rail setter passes the same id to SWSMI and XTU: 38 here, 62 for CPU IO, 37
        /// for SA and 5 for memory.
        /// </summary>
        public override void VPCHSetting(int index, double invalue)
        {
            SWSMI.Write(38, Convert.ToUInt32(invalue * 1000));

            bool issucc;
            xtu.SetXTU(38, (decimal)form1.chipset.PCHVoltagelist[0, index], out issucc);
        }

        public override void VPCHEnableSetting()
        {
            
        }

        public override void VCCINSetting(int index, double value)
        {
            
        }

        /// <summary>
        /// Unlike the voltage setters, the index goes to SWSMI unscaled. index must lie in 0..8 to
        /// address LLCselectitems.
        /// </summary>
        public override void LLCSetting(int index)
        {
            SWSMI.Write(8192, Convert.ToUInt32(index));

            bool issucc;
            xtu.SetXTU(8192, (decimal)form1.chipset.LoadLineClist[0, index], out issucc);

            if (form1.chipset.LoadLineClist != null)
            {
                // Keeps the value label in step with the level just written.
                form1.voltageform.LLC_str.Text = LLCselectitems[index].ToString();
            }

        }

        public override void VCPUIOSetting(int index)
        {
        }

        /// <summary>
        /// The value is scaled by 1000 for SWSMI, while XTU gets the row-0 entry at index.
        /// </summary>
        public override void VCPUIOSetting(int index, double invalue)
        {
            SWSMI.Write(62, Convert.ToUInt32(invalue * 1000));

            bool issucc;
            xtu.SetXTU(62, (decimal)form1.chipset.CPUIOVoltagelist[0, index], out issucc);
        }

        public override void VCCSASetting(int index)
        {
            
        }

        public override void VCCSASetting(int index, double invalue)
        {
            SWSMI.Write(37, Convert.ToUInt32(invalue * 1000));

            bool issucc;
            xtu.SetXTU(37, (decimal)form1.chipset.CPUSAVoltagelist[0, index], out issucc);
        }

        public override void VDIMMSetting(int index)
        {
            
        }

        public override void VDIMMSetting(int index, double invalue)
        {

            SWSMI.Write(5, Convert.ToUInt32(invalue * 1000));

            bool issucc;
            xtu.SetXTU(5, (decimal)form1.chipset.MemoryVoltagelist[0, index], out issucc);
        }

        /// <summary>
        /// destmhz is freq times CPUPLLDiv, truncated to an int.
        /// </summary>
        public override void BCLKSetting(double freq)
        {
            
                int destmhz = (int)(freq *FeaturePreSetting.CPUPLLDiv ); //目標MHZ數
                const int jumpspace = 1; //間格跳MHZ數

                //BCLKPLL 高頻鎖相功能
                byte[] buffer, buffer2;
                buffer = new byte[15];
                buffer2 = new byte[15];

                // Byte 0 of each block read from SMBus address 0x69 gives the low byte (command
                // 45) and the high byte (command 46).
                pch.SMB.BlockRead(0x69, 45, ref buffer);
                pch.SMB.BlockRead(0x69, 46, ref buffer2);

                // Example: a high byte of 1 and a low byte of 44 give 1*256 + 44 = 300.
                int orifreq = buffer2[0] * 256 + buffer[0];
                Thread.Sleep(1);


                // Integer division, so the shown value is truncated.
                form1.cpu.BCLKOneWay = orifreq * 1000 / FeaturePreSetting.CPUPLLDiv;
                form1.cpu.ShowBCLKOneWay = true;


                // The clock moves one unit per step, with an 800 ms pause that blocks the calling
                // thread each time, so a 20-step change takes about 16 seconds. If destmhz equals
                // the reading, nothing is written.
                if (destmhz > orifreq)
                {
                    orifreq += jumpspace;
                    while (orifreq <= destmhz)
                    {
                        // Example, taking CPUPLLDiv as 3 and freq as 100.5: destmhz is 301, so one
                        // step from 300 writes 301*100/3 = 10033 and shows 100333.
                        SWSMI.Write(1, Convert.ToUInt32(orifreq * 100 / FeaturePreSetting.CPUPLLDiv)); 
                        form1.cpu.BCLKOneWay = orifreq * 1000 / FeaturePreSetting.CPUPLLDiv;
                        Thread.Sleep(800);
                        orifreq += jumpspace;
                    }

                }
                else if (destmhz < orifreq)
                {
                    // Mirrors the upward loop, stopping after destmhz itself is written.
                    orifreq -= jumpspace;
                    while (orifreq >= destmhz)
                    {
                        SWSMI.Write(1, Convert.ToUInt32(orifreq * 100 / FeaturePreSetting.CPUPLLDiv)); 
                        form1.cpu.BCLKOneWay = orifreq * 1000 / FeaturePreSetting.CPUPLLDiv;
                        Thread.Sleep(800);
                        orifreq -= jumpspace;
                    }
                }
                
            // Reset whether or not any step ran.
            form1.cpu.ShowBCLKOneWay = false;
        }

        /// <summary>
        /// Returns 0 for every input on this board.
        /// </summary>
        public override uint TH_K_type(uint invalue)
        {
            return 0;
        }

        /// <summary>
        /// No-op on this board.
        /// </summary>
        public override void GetPWMDCStatus()
        {
            
        }



        /// <summary>
        /// No-op on this board.
        /// </summary>
        public override void MultiLanguageSetting()
        {
            
        }


    }
}
