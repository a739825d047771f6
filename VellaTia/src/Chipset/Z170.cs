/*
 * Reads memory-controller registers and XTU tuning values for a Z170 board, lays out the
 * memory-timing rows on the memory form, computes and shows the memory clock, and writes back only
 * the settings the user changed. GetInfo must run first: it fills each current value and its old
 * copy, plus the min, max, default and option lists. CheckXTUreboot later compares current against
 * old to decide what to send. ShowQCLK uses the ratio fields that GetInfo decoded.
 */
using System;
using System.Windows.Forms;
using MiscLIB;

namespace VellaTia.Chipset
{
    public class Z170 : Chipset
    {
        /// <summary>
        /// Tuning access used for every XTU read and write and for the reboot prompt.
        /// </summary>
        XTU xtu;
        /// <summary>
        /// Scratch register value, reused for two different register reads in GetInfo.
        /// </summary>
        uint mtr1;
        /// <summary>
        /// Base address read from PCI config offset 0x48, with its low 15 bits cleared.
        /// </summary>
        uint pciexbar;
        /// <summary>
        /// Display target that receives the formatted memory clock.
        /// </summary>
        ShowInterface ob;
        public Z170(ShowInterface _ob, XTU _xtu)
        {
            ob = _ob;
            this.xtu = _xtu;
            Name = "Z170";
        }

        public override void MemoryFormFinalLayout(MemoryForm memform)
        {
        }

        /// <summary>
        /// Each row holds the timing value, then its combo box, then six labels. A row whose timing
        /// value is null is hidden entirely. Visible rows are packed upward with no gaps, so the
        /// third visible row gets Top = 62 + 2*25 = 112 whatever rows were hidden before it.
        /// </summary>
        public override void MemoryFormReLayout(MemoryForm memform)
        {
            int Y = 62;
            int dY = 25;
            int lastHeight = 0;
            object[,] labelRow = {
                {tCL,memform.tCL_Box,memform.tCL_Label,memform.tCL_str,memform.deftCL_str,memform.customtCL_str,memform.XMP1tCL_str,memform.XMP2tCL_str},
                {tRCD,memform.tRCD_Box,memform.tRCD_Label,memform.tRCD_str,memform.deftRCD_str,memform.customtRCD_str,memform.XMP1tRCD_str,memform.XMP2tRCD_str},
                {tRAS,memform.tRAS_Box,memform.tRAS_Label,memform.tRAS_str,memform.deftRAS_str,memform.customtRAS_str,memform.XMP1tRAS_str,memform.XMP2tRAS_str},
                {tCWL,memform.tCWL_Box,memform.tCWL_Label,memform.tCWL_str,memform.deftCWL_str,memform.customtCWL_str,memform.XMP1tCWL_str,memform.XMP2tCWL_str},
                {tFAW,memform.tFAW_Box,memform.tFAW_Label,memform.tFAW_str,memform.deftFAW_str,memform.customtFAW_str,memform.XMP1tFAW_str,memform.XMP2tFAW_str},
                {tREFI,memform.tREFI_Box,memform.tREFI_Label,memform.tREFI_str,memform.deftREFI_str,memform.customtREFI_str,memform.XMP1tREFI_str,memform.XMP2tREFI_str},
                {tRFC,memform.tRFC_Box,memform.tRFC_Label,memform.tRFC_str,memform.deftRFC_str,memform.customtRFC_str,memform.XMP1tRFC_str,memform.XMP2tRFC_str},
                {tRRD,memform.tRRD_Box,memform.tRRD_Label,memform.tRRD_str,memform.deftRRD_str,memform.customtRRD_str,memform.XMP1tRRD_str,memform.XMP2tRRD_str},
                {tRTP,memform.tRTP_Box,memform.tRTP_Label,memform.tRTP_str,memform.deftRTP_str,memform.customtRTP_str,memform.XMP1tRTP_str,memform.XMP2tRTP_str},
                {tWR,memform.tWR_Box,memform.tWR_Label,memform.tWR_str,memform.deftWR_str,memform.customtWR_str,memform.XMP1tWR_str,memform.XMP2tWR_str},
                {tWTR,memform.tWTR_Box,memform.tWTR_Label,memform.tWTR_str,memform.deftWTR_str,memform.customtWTR_str,memform.XMP1tWTR_str,memform.XMP2tWTR_str}
            };
            for (int i = 0; i < labelRow.GetLength(0); i++)
            {
                MyComboBox box = (MyComboBox)labelRow[i, 1];
                if (labelRow[i, 0] == null)
                {
                    box.Visible = false;
                    for (int j = 2; j < labelRow.GetLength(1); j++)
                    {
                        Label lb = (Label)labelRow[i, j];
                        lb.Visible = false;
                    }
                }
                else//可變的參數都必須統一到同一行
                {
                    // Adds one to MemoryTimingItemsCount for each row that is shown.
                    MemoryTimingItemsCount++;
                    // lastHeight counts only the visible rows placed so far, not the loop index.
                    box.Top = Y + lastHeight * dY;
                    for (int j = 2; j < labelRow.GetLength(1); j++)
                    {
                        Label lb = (Label)labelRow[i, j];
                        lb.Top = Y + lastHeight * dY;
                    }
                    lastHeight++;
                }
            }
        }

        public override bool GetInfo()
        {
            // Masking with 0xFFFF8000 aligns the base down to a 32 KB boundary before the register
            // offsets below are added to it.
            pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF8000;
            mtr1 = WinIO.GetMemory(pciexbar + 0x5DC4, 8);
            // Bits 0–3 give the ratio, bit 4 picks a 1333 or 1000 reference, and bit 8 adds the
            // odd half-step. ShowQCLK combines all three.
            MC_RATIO = mtr1 & 0xF;
            if ((mtr1 & 0x10) == 0)
                QCLK_REF = 1333;
            else
                QCLK_REF = 1000;
            QCLK_ODD_RATIO = (mtr1 & 0x100) >> 8;
            // mtr1 is overwritten here, so the ratio fields must already be decoded above.
            mtr1 = WinIO.GetMemory(pciexbar + 0x5000, 0x1F);
            // Only one flag is set per call. Bit 4 clear marks channel 0 as present, otherwise
            // channel 1.
            if ((mtr1 & 0x10) == 0)
                Chanel_exist[0] = true;
            else
                Chanel_exist[1] = true;

            // If profile retrieval throws, XmpProfiles keeps its previous value and parsing still
            // runs.
            try
            {
                XmpProfiles = xtu.tuningLibrary.GetXmpProfiles();
            }
            catch
            {
            }
            ParseXmpProfiles();
            // Each value is stored in both the current field and its old copy. CheckXTUreboot
            // therefore sends nothing until the form changes a current field.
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
            oldMemoryMultiplier = MemoryMultiplier = xtu.GetXTU(19, ref MemoryMultiplier_min, ref MemoryMultiplier_max, ref defMemoryMultiplier, ref MemoryMultiplierlist);
            oldMemoryClockMultiplier = MemoryClockMultiplier = xtu.GetXTUmul(73, ref MemoryClockMultiplier_min, ref MemoryClockMultiplier_max, ref defMemoryClockMultiplier, ref MemoryClockMultiplierlist, 100);
            oldMemoryVoltage = MemoryVoltage = xtu.GetXTUskipfirst(5, ref MemoryVoltage_min, ref MemoryVoltage_max, ref defMemoryVoltage, ref MemoryVoltagelist);
            CPUVoltage = xtu.GetXTUaddDefaultfirst(2, ref CPUVoltagelist, ref defCPUVoltage);
            CPUVoltageMode = xtu.GetXTU(88, ref CPUVoltageModelist, ref defCPUVoltageMode);
            CPUGTVoltage = xtu.GetXTUaddDefaultfirst(81, ref CPUGTVoltagelist, ref defCPUGTVoltage);
            CPUGTVoltageMode = xtu.GetXTU(82, ref CPUGTVoltageModelist, ref defCPUGTVoltageMode);
            CPUSAVoltage = xtu.GetXTU(37, ref CPUSAVoltagelist, ref defCPUSAVoltage);
            CPUIOVoltage = xtu.GetXTU(62, ref CPUIOVoltagelist, ref CPUIOVoltage);
            PCHVoltage = xtu.GetXTU(38, ref PCHVoltagelist, ref defPCHVoltage);



            // The entry at [1,0] is relabelled "Auto", and CheckXTUreboot turns that text back
            // into -2 when writing this timing.
            if (tWRlist != null)
                tWRlist[1, 0] = "Auto";

            oldXMPProfileSelect = XMPProfileSelect = (uint)xtu.GetXTU(64);

            return true;
        }
        public override void ShowQCLK(uint BCLK)
        {
            // For example, ratio 8, odd 0, reference 1333 and BCLK 100 give (16+0)*1333*100/1000,
            // about 2132.
            QCLK = ((2 * MC_RATIO) + QCLK_ODD_RATIO) * QCLK_REF * BCLK / 1000;
            double qclkGHz = QCLK / 1000.0;
            ob.ShowQCLK(String.Format("{0:0000}", qclkGHz));
        }
        /// <summary>
        /// Values are compared through ToString, so only a change in text form triggers a write.
        /// Each write ORs its reboot flag into NeedReboot, which keeps any earlier true. At the
        /// end, a single prompt is raised if any write asked for a reboot.
        /// </summary>
        public override void CheckXTUreboot()
        {
            bool reboot = false;
            // A null timing is skipped, so timings XTU did not report are never written.
            if (tCL != null && tCL.ToString() != oldtCL.ToString())
            {
                xtu.SetXTU(7, (decimal)tCL, out reboot);
                NeedReboot |= reboot;
            }
            if (tRCD != null && tRCD.ToString() != oldtRCD.ToString())
            {
                xtu.SetXTU(8, (decimal)tRCD, out reboot);
                NeedReboot |= reboot;
            }
            if (tRP != null && tRP.ToString() != oldtRP.ToString())
            {
                xtu.SetXTU(9, (decimal)tRP, out reboot);
                NeedReboot |= reboot;
            }
            if (tRAS != null && tRAS.ToString() != oldtRAS.ToString())
            {
                xtu.SetXTU(10, (decimal)tRAS, out reboot);
                NeedReboot |= reboot;
            }
            if (tWR != null && tWR.ToString() != oldtWR.ToString())
            {
                // "Auto" is sent as -2 instead of being cast, because the text cannot be converted
                // to decimal.
                if (tWR.ToString() == "Auto")
                {
                    xtu.SetXTU(11, -2, out reboot);
                }
                else
                {
                    xtu.SetXTU(11, (decimal)tWR, out reboot);
                }
                NeedReboot |= reboot;
            }

            if (tRFC != null && tRFC.ToString() != oldtRFC.ToString())
            {
                xtu.SetXTU(21, (decimal)tRFC, out reboot);
                NeedReboot |= reboot;
            }
            if (tRRD != null && tRRD.ToString() != oldtRRD.ToString())
            {
                xtu.SetXTU(22, (decimal)tRRD, out reboot);
                NeedReboot |= reboot;
            }
            if (tWTR != null && tWTR.ToString() != oldtWTR.ToString())
            {
                xtu.SetXTU(23, (decimal)tWTR, out reboot);
                NeedReboot |= reboot;
            }
            if (tRTP != null && tRTP.ToString() != oldtRTP.ToString())
            {
                xtu.SetXTU(25, (decimal)tRTP, out reboot);
                NeedReboot |= reboot;
            }
            if (tFAW != null && tFAW.ToString() != oldtFAW.ToString())
            {
                xtu.SetXTU(40, (decimal)tFAW, out reboot);
                NeedReboot |= reboot;
            }
            if (tCWL != null && tCWL.ToString() != oldtCWL.ToString())
            {
                xtu.SetXTU(45, (decimal)tCWL, out reboot);
                NeedReboot |= reboot;
            }
            if (tREFI != null && tREFI.ToString() != oldtREFI.ToString())
            {
                xtu.SetXTU(44, (decimal)tREFI, out reboot);
                NeedReboot |= reboot;
            }

            // Unlike the timings, these last three values are compared without a null check.
            if (XMPProfileSelect.ToString() != oldXMPProfileSelect.ToString())
            {
                xtu.SetXTU(64, XMPProfileSelect, out reboot);
                NeedReboot |= reboot;
            }
            if (MemoryMultiplier.ToString() != oldMemoryMultiplier.ToString())
            {
                xtu.SetXTU(19, (decimal)MemoryMultiplier, out reboot);
                NeedReboot |= reboot;
            }
            if (MemoryClockMultiplier.ToString() != oldMemoryClockMultiplier.ToString())
            {
                // Only a value of exactly 100 sends 1. Any other value, for example 133, sends
                // 1.33.
                if (Convert.ToInt32(MemoryClockMultiplier) == 100)
                {
                    xtu.SetXTU(73, 1, out reboot);
                }
                else
                {
                    xtu.SetXTU(73, 1.33m, out reboot);
                }
                NeedReboot |= reboot;
            }
            if (NeedReboot)
                xtu.AskForReboot();
        }
    }
}
