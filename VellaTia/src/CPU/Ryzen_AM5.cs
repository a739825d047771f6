/*
 * Sets up AMD core count and P0CCLK the same way as the Ryzen class. When overclocking support is
 * flagged, it also builds per-core observable collections. GetBCLK takes 50 samples of MSRs 0xE7
 * and 0xE8 on CPU 0. Each sample gives a frequency and a BCLK, computed against a ratio snapped to
 * 25 MHz steps. It sorts by frequency to drop the 10 lowest and 10 highest, sorts the rest by
 * BCLK, and takes the median. That median must lie in 99.6–100.4 MHz and pass a three-try check
 * against oldBCLK before it is stored. GetTDP reads TDP and TjMax through the SMU, and
 * GetCPUitemsvalue hides the BCLK controls on the CPU page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using VellaTia.HardwareFeatures;
using System.Threading;

namespace VellaTia.CPU
{
    public class Ryzen_AM5 : CPU
    {
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);

        /// <summary>
        /// Last accepted BCLK in kHz. Every rejected measurement returns this value.
        /// </summary>
        double oldBCLK = 100000;
        double P0CCLK;

        uint eax, edx, eax0E7, edx0E7, eax0E8, edx0E8;
        uint Teax0E7, Tedx0E7, Teax0E8, Tedx0E8;


        /// <summary>
        /// These lists are fields, cleared at the start of each GetBCLK call and refilled by it.
        /// </summary>
        List<uint> List_eax0E7 = new List<uint>(), List_edx0E7 = new List<uint>(), List_eax0E8 = new List<uint>(), List_edx0E8 = new List<uint>();
        List<uint> List_Teax0E7 = new List<uint>(), List_Tedx0E7 = new List<uint>(), List_Teax0E8 = new List<uint>(), List_Tedx0E8 = new List<uint>();
        List<ulong> List_T0E7 = new List<ulong>(), List_T0E8 = new List<ulong>();
        List<ulong> List_old0E7 = new List<ulong>(), List_old0E8 = new List<ulong>();

        List<double> List_run = new List<double>();
        List<double> List_freq = new List<double>();
        List<double> List_ffreq = new List<double>();
        List<double> List_bclk = new List<double>();

        double freq1, bclk1;
        /// <summary>
        /// Counts how many times in a row the median moved more than 100 kHz. Reset on acceptance.
        /// </summary>
        int debounceCnt;

        /// <summary>
        /// With 50 samples and 10 dropped from each end, 30 remain, and the median sits at index
        /// 15.
        /// </summary>
        const int samples = 50;
        const int DelHeadTail = 10;
        public Ryzen_AM5()
            : base()
        {
            turbomode = 0;

            //Cores
            try
            {
                uint SMTEN = 1;
                byte[] CPUIDinfo = new byte[16];

                CPUIDinfo = WinIO.callCPUID(0x80000008);
                Cores = (CPUIDinfo[8] + 1u);
                CPUIDinfo = WinIO.callCPUID(0x80000001);
                if ((CPUIDinfo[10] & 0x40) == 0x40)
                {
                    CPUIDinfo = WinIO.callCPUID(0x8000001e);
                    SMTEN = (uint)(CPUIDinfo[5] + 1);
                }
                if (SMTEN > 1)
                {
                    Cores /= SMTEN;
                }
            }
            catch
            {
                Cores = 0;
            }

            if (Features.OCSupport)
            {
                // The arrays have 64 slots whatever Cores is. The collections get one zero per
                // core before the handlers are attached, so these first adds raise no change
                // events.
                CoreRatio = new uint[64];
                CoreRatioMax = new uint[64];
                defaultCoreRatioMax = new uint[64];               
                CoreRatioRange = new uint[64, 2];

                CoreFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                EffectiveFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                CoreState = new System.Collections.ObjectModel.ObservableCollection<byte>();

                for (int i = 0; i < (int)Cores; ++i)
                {
                    CoreFrequency.Add(0);
                    EffectiveFrequency.Add(0);
                    CoreState.Add(0);
                }
                CoreFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                EffectiveFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                CoreState.CollectionChanged += CoreStateOnCollectionChanged;
            }

            try
            {
                WinIO.RDMSR(0xC0010064, ref eax, ref edx);
                double tmpFreg = (eax & 0xff) * 25;
                uint tmpRation = (eax >> 8) & 0x3f;

                if (tmpRation == 8)
                    P0CCLK = tmpFreg;
                else if (tmpRation == 9)
                    P0CCLK = tmpFreg / 1.125;
                else
                    P0CCLK = tmpFreg * 8 / tmpRation;
            }
            catch
            {
            }
        }
        public override void ReadXMP()
        {
        }

        public override void GetCPUitemsvalue()
        {
            // Reads controls from the CPUPage.cpupage instance, which must exist. As with any WPF
            // control access, this must run on the UI thread.
            TextBlock aboutbclk = CPUPage.cpupage.CPUBCLKStr;
            TextBox bcitextBox = CPUPage.cpupage.BCLKtextBox;
            Slider cpuslider = CPUPage.cpupage.BCLKslider;

            cpuslider.Visibility = bcitextBox.Visibility = aboutbclk.Visibility = Visibility.Hidden;
            CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
        }
        public override void ShowBCLK()
        {
            //BCLK
            BCLK = GetBCLK() / 1000.0;
        }

        public override uint GetBCLK()
        {
            List_eax0E7.Clear();
            List_edx0E7.Clear();
            List_eax0E8.Clear();
            List_edx0E8.Clear();

            List_old0E7.Clear();
            List_old0E8.Clear();

            List_Teax0E7.Clear();
            List_Tedx0E7.Clear();
            List_Teax0E8.Clear();
            List_Tedx0E8.Clear();

            List_T0E7.Clear();
            List_T0E8.Clear();

            List_run.Clear();
            List_freq.Clear();
            List_ffreq.Clear();
            List_bclk.Clear();

            var oldAffinity = ThreadAffinity.Set(0x1);

            // Each sample zeroes both counters, sleeps at least 10 ms and reads them. It then
            // zeroes them again and reads at once to get a baseline.
            for (int i = 0; i < samples; i++)
            {
                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                Thread.Sleep(10);
                WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
                WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);

                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                WinIO.RDMSR(0xE7, ref Teax0E7, ref Tedx0E7);
                WinIO.RDMSR(0xE8, ref Teax0E8, ref Tedx0E8);

                List_eax0E7.Add(eax0E7);
                List_edx0E7.Add(edx0E7);
                List_eax0E8.Add(eax0E8);
                List_edx0E8.Add(edx0E8);

                List_Teax0E7.Add(Teax0E7);
                List_Tedx0E7.Add(Tedx0E7);
                List_Teax0E8.Add(Teax0E8);
                List_Tedx0E8.Add(Tedx0E8);
            }
            ThreadAffinity.Set(oldAffinity);

            for (int i = 0; i < samples; i++)
            {
                List_T0E7.Add(((ulong)List_Tedx0E7[i] << 32) + List_Teax0E7[i]);
                List_T0E8.Add(((ulong)List_Tedx0E8[i] << 32) + List_Teax0E8[i]);

                // The baseline from the same sample is subtracted before the ratio is taken.
                List_old0E7.Add(((ulong)List_edx0E7[i] << 32) + List_eax0E7[i] - List_T0E7[i]);
                List_old0E8.Add(((ulong)List_edx0E8[i] << 32) + List_eax0E8[i] - List_T0E8[i]);

                List_run.Add((double)List_old0E8[i] / List_old0E7[i]);

                List_freq.Add(P0CCLK * List_run[i]);

                // Rounds to the nearest 25 MHz step: truncates halfStepBelow, 12.5 MHz under the
                // measurement, to a multiple of 100 MHz, then picks the next 25 MHz step above it.
                // Example: 4537.2 gives 4500, which moves to 4525, and 4500.3 gives 4500.
                double halfStepBelow = List_freq[i] - 12.5;
                double roundedFreq = (uint)halfStepBelow / 100 * 100;
                double freq2 = roundedFreq;
                if (halfStepBelow >= roundedFreq && halfStepBelow < roundedFreq + 25)
                    freq2 = roundedFreq + 25;
                else if (halfStepBelow >= roundedFreq + 25 && halfStepBelow < roundedFreq + 50)
                    freq2 = roundedFreq + 50;
                else if (halfStepBelow >= roundedFreq + 50 && halfStepBelow < roundedFreq + 75)
                    freq2 = roundedFreq + 75;
                else if (halfStepBelow >= roundedFreq + 75 && halfStepBelow < roundedFreq + 100)
                    freq2 = roundedFreq + 100;
                // freq2/100 is a ratio in quarter steps. Example: 4537.2 x 1000 / 45.25 is about
                // 100270 kHz.
                List_bclk.Add(List_freq[i] * 1000 / (freq2 / 100));

                // The snapped frequency is stored at the same index as its BCLK, so the two stay
                // paired.
                List_ffreq.Add(freq2);
            }
            // Bubble sort by frequency
            for (int i = 0; i < samples - 1; ++i)
            {
                for (int j = i + 1; j < samples; ++j)
                {
                    if (List_ffreq[j] < List_ffreq[i])
                    {
                        // Each swap moves the matching BCLK too, so the pairs stay aligned.
                        freq1 = List_ffreq[j];
                        List_ffreq[j] = List_ffreq[i];
                        List_ffreq[i] = freq1;

                        bclk1 = List_bclk[j];
                        List_bclk[j] = List_bclk[i];
                        List_bclk[i] = bclk1;
                    }
                }
            }
            for (int i = 0; i < DelHeadTail; i++) // Truncate the head and tail
            {
                List_ffreq.RemoveAt(0);
                List_ffreq.RemoveAt(List_ffreq.Count - 1);

                List_bclk.RemoveAt(0);
                List_bclk.RemoveAt(List_bclk.Count - 1);
            }
            // 50 − 2 × 10 = 30 samples are left after trimming.
            int sample1 = samples - DelHeadTail * 2;
            for (int i = 0; i < sample1 - 1; ++i)
            {
                for (int j = i + 1; j < sample1; ++j)
                {
                    // This second sort is by BCLK and also keeps the pairs aligned.
                    if (List_bclk[j] < List_bclk[i])
                    {
                        bclk1 = List_bclk[j];
                        List_bclk[j] = List_bclk[i];
                        List_bclk[i] = bclk1;

                        freq1 = List_ffreq[j];
                        List_ffreq[j] = List_ffreq[i];
                        List_ffreq[i] = freq1;
                    }
                }
            }

            bclk1 = List_bclk[sample1 / 2]; // median

            // The ratio is the snapped frequency at the median index divided by 100, so 4525 gives
            // 45.25.
            realRatio = List_ffreq[sample1 / 2] / 100;

            // Filter out error values
            if (bclk1 < 99600 || bclk1 > 100400)
                return (uint)oldBCLK;

            // Second_filter
            if (Math.Abs(bclk1 - oldBCLK) > 100)
            {
                // A step over 100 kHz is rejected twice and taken on the third try in a row.
                // Example: with oldBCLK 100000 and three readings of 100250, the first two return
                // 100000 and the third is stored. A reject from the range check above leaves the
                // counter unchanged.
                debounceCnt++;
                if (debounceCnt < 3)
                {
                    return (uint)oldBCLK;
                }
            }
            debounceCnt = 0;

            oldBCLK = realBCLK = bclk1;

            // kHz × ratio / 1000 gives MHz. Example: 100020 × 45.25 / 1000 ≈ 4525.9.
            realCPUFrequency = bclk1 * realRatio / 1000;
            CoreCLK = $"{realCPUFrequency:F2}";
            return (uint)realBCLK;
        }
        /// <summary>
        /// Writes zero to six result slots at 0x3B109C4 + 4i and writes argument 35 at 0x3B10530.
        /// It then issues the command, waits for the reply and reads the six slots back.
        /// </summary>
        internal override int GetTDP()
        {
            int realTDP = 0;
            //cTDP
            uint[] TDPbuff = new uint[6];
            try
            {
                uint node = 0;
                //read tdp levels
                uint command = 0x3B1057C;
                WinIO.SetPCI(node, 0, 0, 0xc4, command);
                WinIO.SetPCI(node, 0, 0, 0xc8, 0);
                for (uint i = 0; i < TDPbuff.Length; i++)
                {
                    WinIO.SetPCI(node, 0, 0, 0xc4, 0x3B109C4 + i * 4);
                    WinIO.SetPCI(node, 0, 0, 0xc8, 0);
                }
                //current tdp level           
                WinIO.SetPCI(node, 0, 0, 0xc4, 0x3B10530);
                WinIO.SetPCI(node, 0, 0, 0xc8, 35);
                WinIO.SetPCI(node, 0, 0, 0xc4, command);
                WaitForSMUReply(node);
                for (uint i = 0; i < TDPbuff.Length; i++)
                {
                    WinIO.SetPCI(node, 0, 0, 0xc4, 0x3B109C4 + i * 4);
                    TDPbuff[i] = WinIO.GetPCI(node, 0, 0, 0xc8);
                }
                // Slot 0 holds the TDP in its high 16 bits and TjMax in its low 16 bits, which are
                // clamped to 95–100. Example: 0x00780064 gives a TDP of 120 and a TjMax of 100.
                realTDP = (int)(TDPbuff[0] >> 16);

                CPUTjMax = TDPbuff[0] & 0x0000FFFF;
                if (CPUTjMax > 100)
                    CPUTjMax = 100;
                else if (CPUTjMax < 95)
                    CPUTjMax = 95;
            }
            catch
            {
                // On any exception, 0 is returned. CPUTjMax is left as it was, since it is set
                // only after the reads succeed.
                realTDP = 0;
            }
            return realTDP;
        }


    }
}
