/*
 * Reads memory timings, memory frequency, several voltages and the XMP profile choice through an
 * XTU object, and fills the memory form from them. It also derives a memory clock from a
 * WinIO.GetPCI read and writes changed memory settings back. GetInfo must run first: it fills the
 * shared base-class fields, including the option lists, and records an old copy of each value it
 * will later write. The two layout methods read those fields to build the form. CheckXTUreboot
 * compares each live value with its old copy and writes only the ones that differ, then asks for a
 * reboot if any write reported that one is needed.
 */
using OBooster;
using VellaTia.Compute;
using VellaTia.CPU;
using VellaTia.RAM;
using System;

namespace VellaTia.Chipset
{
    public class X299SKX : Chipset
    {
        /// <summary>
        /// Every read and write goes through this object by numeric setting id, for example 7 for
        /// tCL and 8193 for the memory frequency.
        /// </summary>
        XTU xtu;
        /// <summary>
        /// Holds the raw value from the last ShowQCLK read; it stays 0 until ShowQCLK runs.
        /// </summary>
        uint mtr1;
        /// <summary>
        /// Receives the four-digit QCLK text built in ShowQCLK.
        /// </summary>
        ShowInterface ob;
        /// <summary>
        /// Passed as the first argument to WinIO.GetPCI in ShowQCLK.
        /// </summary>
        uint SMBus;

        /// <summary>
        /// Sets the fixed Name and stores the objects that later methods use; nothing is read from
        /// the hardware here.
        /// </summary>
        public X299SKX(ShowInterface _ob, XTU _xtu, uint _SMBus)
        {
            ob = _ob;
            xtu = _xtu;
            Name = "X299SKX";
            SMBus = _SMBus;
        }



        /// <summary>
        /// Rebuilds the frequency combo box with "Auto" and 26 fixed speeds from 1000 to 4400.
        /// Then, if GetInfo produced a frequency list, it overwrites that list's row 0 with its own
        /// labels and shows the current frequency's label.
        /// </summary>
        public override void MemoryFormFinalLayout(MemoryForm memform)
        {

            memform.MemoryMultiplier_Box.Items.Clear();
            // The control is renamed here, so code that finds it by name must use
            // "MemoryFrequency_Box".
            memform.MemoryMultiplier_Box.Name = "MemoryFrequency_Box";
            memform.MemoryMultiplier_Box.Items.Add("Auto");
            memform.MemoryMultiplier_Box.Items.Add("1000");
            memform.MemoryMultiplier_Box.Items.Add("1200");
            memform.MemoryMultiplier_Box.Items.Add("1333");
            memform.MemoryMultiplier_Box.Items.Add("1400");
            memform.MemoryMultiplier_Box.Items.Add("1600");
            memform.MemoryMultiplier_Box.Items.Add("1800");
            memform.MemoryMultiplier_Box.Items.Add("1866");
            memform.MemoryMultiplier_Box.Items.Add("2000");
            memform.MemoryMultiplier_Box.Items.Add("2133");
            memform.MemoryMultiplier_Box.Items.Add("2200");
            memform.MemoryMultiplier_Box.Items.Add("2400");
            memform.MemoryMultiplier_Box.Items.Add("2600");
            memform.MemoryMultiplier_Box.Items.Add("2666");
            memform.MemoryMultiplier_Box.Items.Add("2800");
            memform.MemoryMultiplier_Box.Items.Add("2933");
            memform.MemoryMultiplier_Box.Items.Add("3000");
            memform.MemoryMultiplier_Box.Items.Add("3200");
            memform.MemoryMultiplier_Box.Items.Add("3400");
            memform.MemoryMultiplier_Box.Items.Add("3466");
            memform.MemoryMultiplier_Box.Items.Add("3600");
            memform.MemoryMultiplier_Box.Items.Add("3733");
            memform.MemoryMultiplier_Box.Items.Add("3800");
            memform.MemoryMultiplier_Box.Items.Add("4000");
            memform.MemoryMultiplier_Box.Items.Add("4200");
            memform.MemoryMultiplier_Box.Items.Add("4266");
            memform.MemoryMultiplier_Box.Items.Add("4400");


            // The list comes from the GetXTU(8193, ...) call in GetInfo; if that call left it
            // null, the box keeps its items but no text is selected.
            if (MemoryFrequencylist != null)
            {

                // Row 0 has 29 entries, including 800 and 1066, which the combo box does not
                // offer, so a box index and a column here do not line up from 1000 onward.
                MemoryFrequencylist[0, 0] = "Auto";
                MemoryFrequencylist[0, 1] = "800 ";
                MemoryFrequencylist[0, 2] = "1000";
                MemoryFrequencylist[0, 3] = "1066";
                MemoryFrequencylist[0, 4] = "1200";
                MemoryFrequencylist[0, 5] = "1333";
                MemoryFrequencylist[0, 6] = "1400";
                MemoryFrequencylist[0, 7] = "1600";
                MemoryFrequencylist[0, 8] = "1800";
                MemoryFrequencylist[0, 9] = "1866";
                MemoryFrequencylist[0, 10] = "2000";
                MemoryFrequencylist[0, 11] = "2133";
                MemoryFrequencylist[0, 12] = "2200";
                MemoryFrequencylist[0, 13] = "2400";
                MemoryFrequencylist[0, 14] = "2600";
                MemoryFrequencylist[0, 15] = "2666";
                MemoryFrequencylist[0, 16] = "2800";
                MemoryFrequencylist[0, 17] = "2933";
                MemoryFrequencylist[0, 18] = "3000";
                MemoryFrequencylist[0, 19] = "3200";
                MemoryFrequencylist[0, 20] = "3400";
                MemoryFrequencylist[0, 21] = "3466";
                MemoryFrequencylist[0, 22] = "3600";
                MemoryFrequencylist[0, 23] = "3733";
                MemoryFrequencylist[0, 24] = "3800";
                MemoryFrequencylist[0, 25] = "4000";
                MemoryFrequencylist[0, 26] = "4200";
                MemoryFrequencylist[0, 27] = "4266";
                MemoryFrequencylist[0, 28] = "4400";
                // MemoryFrequency is used as a column index into row 0; for example, a value of 13
                // shows "2400". A null value converts to 0 and shows "Auto".
                memform.MemoryMultiplier_Box.Text = MemoryFrequencylist[0, Convert.ToInt32(MemoryFrequency)].ToString();
            }

        }

        /// <summary>
        /// Stacks the thirteen timing rows vertically, starting at y = 62 with 25 pixels between
        /// rows. A timing whose value is null has its whole row hidden and leaves no gap.
        /// </summary>
        public override void MemoryFormReLayout(MemoryForm memform)
        {
            int tsY = 62; int dY = 25; int MemoryTimingReflash = 0;
            object[,] arr = null;

            // Each row holds the timing value, its combo box, and six labels in columns 2 to 7;
            // the loops below treat every column from 2 onward as a Label.
            arr = new object[13, 8] {
                {tCL, memform.tCL_Box, memform.tCL_Label, memform.tCL_str, memform.deftCL_str, memform.customtCL_str, memform.XMP1tCL_str, memform.XMP2tCL_str },
                {tRCD, memform.tRCD_Box, memform.tRCD_Label, memform.tRCD_str, memform.deftRCD_str, memform.customtRCD_str, memform.XMP1tRCD_str, memform.XMP2tRCD_str },
                {tRP, memform.tRP_Box, memform.tRP_Label, memform.tRP_str, memform.deftRP_str, memform.customtRP_str, memform.XMP1tRP_str, memform.XMP2tRP_str },
                {tRAS, memform.tRAS_Box, memform.tRAS_Label, memform.tRAS_str, memform.deftRAS_str, memform.customtRAS_str, memform.XMP1tRAS_str, memform.XMP2tRAS_str },
                {tWR, memform.tWR_Box, memform.tWR_Label, memform.tWR_str, memform.deftWR_str, memform.customtWR_str, memform.XMP1tWR_str, memform.XMP2tWR_str },
                {tRFC, memform.tRFC_Box, memform.tRFC_Label, memform.tRFC_str, memform.deftRFC_str, memform.customtRFC_str, memform.XMP1tRFC_str, memform.XMP2tRFC_str },
                {tRRD, memform.tRRD_Box, memform.tRRD_Label, memform.tRRD_str, memform.deftRRD_str, memform.customtRRD_str, memform.XMP1tRRD_str, memform.XMP2tRRD_str },
                {tWTR, memform.tWTR_Box, memform.tWTR_Label, memform.tWTR_str, memform.deftWTR_str, memform.customtWTR_str, memform.XMP1tWTR_str, memform.XMP2tWTR_str },
                {tRTP, memform.tRTP_Box, memform.tRTP_Label, memform.tRTP_str, memform.deftRTP_str, memform.customtRTP_str, memform.XMP1tRTP_str, memform.XMP2tRTP_str },
                {tFAW, memform.tFAW_Box, memform.tFAW_Label, memform.tFAW_str, memform.deftFAW_str, memform.customtFAW_str, memform.XMP1tFAW_str, memform.XMP2tFAW_str },
                {tCWL, memform.tCWL_Box, memform.tCWL_Label, memform.tCWL_str, memform.deftCWL_str, memform.customtCWL_str, memform.XMP1tCWL_str, memform.XMP2tCWL_str },
                {tREFI, memform.tREFI_Box, memform.tREFI_Label, memform.tREFI_str, memform.deftREFI_str, memform.customtREFI_str, memform.XMP1tREFI_str, memform.XMP2tREFI_str },
                {tRC, memform.tRC_Box, memform.tRC_Label, memform.tRC_str, memform.deftRC_str, memform.customtRC_str, memform.XMP1tRC_str, memform.XMP2tRC_str },

        };
            memform.tRCD_Label.Text = "tRCD";

            // MemoryTimingReflash counts only shown rows, so it sets the next row's position
            // independently of the array index i.
            for (int i = 0; i < arr.GetLength(0); i++)
            {

                var obj0 = arr[i, 0];
                var obj1 = arr[i, 1] as MiscLIB.MyComboBox;


                // A null value means GetInfo got nothing for that timing, so its box and all six
                // labels are hidden.
                if (obj0 == null)
                {
                    ((System.Windows.Forms.Control)obj1).Visible = false;

                    for (int j = 2; j < arr.GetLength(1); j++)
                    {

                        var obj2 = arr[i, j] as System.Windows.Forms.Label;




                        obj2.Visible = false;
                    }
                    // Skipping to the next row also skips the position increment below. For
                    // example, if tRCD is null, tRP is placed at 62 + 1 * 25 = 87, directly under
                    // tCL.
                    continue;
                }
                else
                {
                    // Adds one for each shown row; this method does not reset the count first, so
                    // repeated calls keep adding to it.
                    MemoryTimingItemsCount = MemoryTimingItemsCount + 1;

                    ((System.Windows.Forms.Control)obj1).Top = tsY + MemoryTimingReflash * dY;

                    ((System.Windows.Forms.Control)obj1).Visible = true;

                    for (int j = 2; j < arr.GetLength(1); j++)
                    {

                        var obj2 = arr[i, j] as System.Windows.Forms.Label;

                        // The labels get the same Top as their combo box so each row lines up.
                        obj2.Top = tsY + MemoryTimingReflash * dY;

                        obj2.Visible = true;
                    }


                }

                MemoryTimingReflash = MemoryTimingReflash + 1;

            }


        }
        /// <summary>
        /// Loads the XMP profiles, then reads every setting and records old copies for the ones
        /// CheckXTUreboot may write back. It returns true whenever it reaches the end.
        /// </summary>
        public override bool GetInfo()
        {

            // An exception from GetXmpProfiles is swallowed, leaving XmpProfiles as it was;
            // ParseXmpProfiles still runs afterwards.
            try
            {
                XmpProfiles = xtu.tuningLibrary.GetXmpProfiles();
            }
            catch
            {

            }

            ParseXmpProfiles();

            // Each timing read passes its min, max, default and option-list fields by ref. The
            // result is stored as both the live value and the old copy, so a value counts as
            // changed only after the form edits it.
            oldtCL = tCL = xtu.GetXTU(7, ref tCL_min, ref tCL_max, ref deftCL, ref tCLlist);
            oldtRCD = tRCD = xtu.GetXTU(8, ref tRCD_min, ref tRCD_max, ref deftRCD, ref tRCDlist);
            oldtRP = tRP = xtu.GetXTU(9, ref tRP_min, ref tRP_max, ref deftRP, ref tRPlist);
            oldtRAS = tRAS = xtu.GetXTU(10, ref tRAS_min, ref tRAS_max, ref deftRAS, ref tRASlist);
            oldtWR = tWR = xtu.GetXTU(11, ref tWR_min, ref tWR_max, ref deftWR, ref tWRlist);
            oldtRFC = tRFC = xtu.GetXTU(21, ref tRFC_min, ref tRFC_max, ref deftRFC, ref tRFClist);
            oldtRRD = tRRD = xtu.GetXTU(22, ref tRRD_min, ref tRRD_max, ref deftRRD, ref tRRDlist);
            oldtWTR = tWTR = xtu.GetXTU(23, ref tWTR_min, ref tWTR_max, ref deftWTR, ref tWTRlist);
            oldtRTP = tRTP = xtu.GetXTU(25, ref tRTP_min, ref tRTP_max, ref deftRTP, ref tRTPlist);
            oldtFAW = tFAW = xtu.GetXTU(40, ref tFAW_min, ref tFAW_max, ref deftFAW, ref tFAWlist);
            oldtCWL = tCWL = xtu.GetXTU(45, ref tCWL_min, ref tCWL_max, ref deftCWL, ref tCWLlist);
            oldtREFI = tREFI = xtu.GetXTU(44, ref tREFI_min, ref tREFI_max, ref deftREFI, ref tREFIlist);
            oldtRC = tRC = xtu.GetXTU(39, ref tRC_min, ref tRC_max, ref deftRC, ref tRClist);
            // This read fills MemoryFrequencylist, which MemoryFormFinalLayout relabels and
            // indexes with MemoryFrequency.
            oldMemoryFrequency = MemoryFrequency = xtu.GetXTU(8193, ref MemoryFrequency_min, ref MemoryFrequency_max, ref defMemoryFrequency, ref MemoryFrequencylist);
            // Memory voltage uses the GetXTUskipfirst variant; it gets an old copy, but
            // CheckXTUreboot never writes it.
            oldMemoryVoltage = MemoryVoltage = xtu.GetXTUskipfirst(5, ref MemoryVoltage_min, ref MemoryVoltage_max, ref defMemoryVoltage, ref MemoryVoltagelist)
                ;
            // These voltage and load-line reads use the shorter overload, with no min or max and
            // no old copy, and none of them is written back in this class.
            CPUVoltage = xtu.GetXTU(2, ref CPUVoltagelist, ref defCPUVoltage);
            CPUVoltageMode = xtu.GetXTU(88, ref CPUVoltageModelist, ref defCPUVoltageMode);
            CPUGTVoltage = xtu.GetXTU(81, ref CPUGTVoltagelist, ref defCPUGTVoltage);
            CPUGTVoltageMode = xtu.GetXTU(82, ref CPUGTVoltageModelist, ref defCPUGTVoltageMode);
            CPUSAVoltage = xtu.GetXTU(37, ref CPUSAVoltagelist, ref defCPUSAVoltage);
            CPUIOVoltage = xtu.GetXTU(62, ref CPUIOVoltagelist, ref defCPUIOVoltage);
            // The PCH voltage alone uses the GetXTUaddDefaultfirst variant.
            PCHVoltage = xtu.GetXTUaddDefaultfirst(38, ref PCHVoltagelist, ref defPCHVoltage);
            PCHVoltageEnable = xtu.GetXTU(8212, ref PCHVoltageEnablelist, ref defPCHVoltageEnable);
            VCCINVoltage = xtu.GetXTU(89, ref VCCINVoltagelist, ref defVCCINVoltage);
            LoadLineC = xtu.GetXTU(8192, ref LoadLineClist, ref defLoadLineC);

            if (VCCINVoltagelist != null)
            {
                // For these three lists, the first row-1 entry is shown as "Auto" only when its
                // text is "0".
                if (VCCINVoltagelist[1, 0].ToString() == "0")
                {
                    VCCINVoltagelist[1, 0] = "Auto";
                }
            }

            if (CPUSAVoltagelist != null)
            {
                if (CPUSAVoltagelist[1, 0].ToString() == "0")
                {
                    CPUSAVoltagelist[1, 0] = "Auto";
                }
            }

            if (CPUIOVoltagelist != null)
            {
                if (CPUIOVoltagelist[1, 0].ToString() == "0")
                {
                    CPUIOVoltagelist[1, 0] = "Auto";
                }
            }
            // For the CPU core and GT lists, the first row-1 entry becomes "Auto" whatever it
            // held.
            if (CPUVoltagelist != null)
            {
                CPUVoltagelist[1, 0] = "Auto";
            }

            if (CPUGTVoltagelist != null)
            {
                CPUGTVoltagelist[1, 0] = "Auto";
            }

            // The XMP selection is read with the single-argument overload and cast to uint; its
            // old copy lets CheckXTUreboot detect a change.
            oldXMPProfileSelect = XMPProfileSelect = (uint)xtu.GetXTU(64);


            return true;
        }

        /// <summary>
        /// Derives the memory clock from one register value. Bits 8 to 11 choose the step: 133.33
        /// when they are all zero, otherwise 100. The low six bits give the multiplier.
        /// </summary>
        public override void ShowQCLK(uint BCLK)
        {
            double multiplieri = 100;
            mtr1 = WinIO.GetPCI(SMBus, 30, 1, 0x98);

            if (((mtr1 >> 8) & 0xf) == 0)
            {
                multiplieri = 133.33;
            }
            // For example, 0x118 has bits 8 to 11 equal to 1 and a low field of 24, giving 100 *
            // 24 = 2400. For 0x018 the result is 133.33 * 24 = 3199.92, which the cast truncates
            // to 3199.
            QCLK = (uint)(multiplieri * (mtr1 & 0x3f));
            // Pads to at least four digits, so a result of 800 is shown as "0800".
            ob.ShowQCLK(string.Format("{0:0000}", QCLK));



        }

        /// <summary>
        /// Writes back only the settings that differ from their old copies. Because NeedReboot is
        /// combined with |=, a single write that reports a needed reboot keeps it true. The old
        /// copies are not updated here, so a second call writes the same changes again.
        /// </summary>
        public override void CheckXTUreboot()
        {

            bool needreboot = false;

            // The timing and frequency writes happen only when XMPProfileSelect is 1; any other
            // selection skips all of them.
            if (XMPProfileSelect == 1)
            {




                // Values are compared as strings. A null live value is never written, even if the
                // old copy was not null.
                if (tCL != null && tCL.ToString() != oldtCL.ToString())
                {
                    xtu.SetXTU(7, (decimal)tCL, out needreboot);
                    NeedReboot |= needreboot;
                }
                if (tRCD != null && tRCD.ToString() != oldtRCD.ToString())
                {
                    xtu.SetXTU(8, (decimal)tRCD, out needreboot);
                    NeedReboot |= needreboot;
                }
                if (tRP != null && tRP.ToString() != oldtRP.ToString())
                {
                    xtu.SetXTU(9, (decimal)tRP, out needreboot);
                    NeedReboot |= needreboot;
                }
                if (tRAS != null && tRAS.ToString() != oldtRAS.ToString())
                {
                    xtu.SetXTU(10, (decimal)tRAS, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tWR != null && tWR.ToString() != oldtWR.ToString())
                {
                    xtu.SetXTU(11, (decimal)tWR, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tRFC != null && tRFC.ToString() != oldtRFC.ToString())
                {
                    xtu.SetXTU(21, (decimal)tRFC, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tRRD != null && tRRD.ToString() != oldtRRD.ToString())
                {
                    xtu.SetXTU(22, (decimal)tRRD, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tWTR != null && tWTR.ToString() != oldtWTR.ToString())
                {
                    xtu.SetXTU(23, (decimal)tWTR, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tRTP != null && tRTP.ToString() != oldtRTP.ToString())
                {
                    xtu.SetXTU(25, (decimal)tRTP, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tFAW != null && tFAW.ToString() != oldtFAW.ToString())
                {
                    xtu.SetXTU(40, (decimal)tFAW, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tCWL != null && tCWL.ToString() != oldtCWL.ToString())
                {
                    xtu.SetXTU(45, (decimal)tCWL, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tREFI != null && tREFI.ToString() != oldtREFI.ToString())
                {
                    xtu.SetXTU(44, (decimal)tREFI, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (tRC != null && tRC.ToString() != oldtRC.ToString())
                {
                    xtu.SetXTU(39, (decimal)tRC, out needreboot);
                    NeedReboot |= needreboot;
                }

                // tCMDRate is written with id 24, although GetInfo in this class never reads it or
                // sets its old copy.
                if (tCMDRate != null && tCMDRate.ToString() != oldtCMDRate.ToString())
                {
                    xtu.SetXTU(24, (decimal)tCMDRate, out needreboot);
                    NeedReboot |= needreboot;
                }

                if (MemoryFrequency != null && MemoryFrequency.ToString() != oldMemoryFrequency.ToString())
                {



                    // The frequency is converted with Convert.ToDecimal, unlike the timings above,
                    // which are cast directly.
                    xtu.SetXTU(8193, Convert.ToDecimal(MemoryFrequency), out needreboot);
                    NeedReboot |= needreboot;



                }

            }
            // The profile selection is checked after the timing block and is written whenever it
            // has changed, whatever its new value.
            if (XMPProfileSelect.ToString() != oldXMPProfileSelect.ToString())
            {
                xtu.SetXTU(64, Convert.ToDecimal(XMPProfileSelect), out needreboot);
                NeedReboot |= needreboot;
            }

            // NeedReboot is a shared field that this method never clears, so a reboot request left
            // over from an earlier call also leads to this prompt.
            if (NeedReboot)
            {
                xtu.AskForReboot(System.Windows.Forms.DialogResult.No);

            }


        }



    }


}
