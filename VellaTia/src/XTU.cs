/*
 * Wraps the Intel overclocking library. The constructor makes sure the XTU3Service Windows service
 * is running, then creates and initializes the library on a separate thread and keeps its tuning
 * interface. The GetXTU family looks up a tuning control by numeric id and copies its active,
 * default and supported values into caller-supplied outputs, often as a two-row table of raw and
 * displayed values. SetXTU and SetXTUU tune a control by id, and the reboot methods show MsgDialog
 * prompts and restart Windows through shutdown on confirmation. Every lookup and tune call
 * dereferences tuningLibrary, so it depends on initialization having succeeded.
 */
using Intel.Overclocking.SDK;
using Intel.Overclocking.SDK.Tuning;
using Intel.Overclocking.SDK.SystemInfo;
using System.Windows;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.ServiceProcess;
using System.Windows.Media;

namespace VellaTia
{
    // Summary:
    //     Overclock-Class
    //     
    //         IntelOverclockingLibrary object is the XTU API entry point.

    public class XTU
    {
        /// <summary>
        /// Set to true by AskForReboot and NoAskReboot as soon as they are called, whether or not
        /// the user confirms the restart.
        /// </summary>
        public bool NeedReboot = false;

        /// <summary>
        /// Both library references are assigned only on the constructor's initialization thread;
        /// after a failed start ocLibrary is null and tuningLibrary stays unset.
        /// </summary>
        public Intel.Overclocking.SDK.IntelOverclockingLibrary ocLibrary;
        public Intel.Overclocking.SDK.Tuning.ITuningLibrary tuningLibrary;
        /// <summary>
        /// True only once the library was created, initialized and its tuning interface taken;
        /// GetBrandString checks it, but the other getters and setters do not.
        /// </summary>
        private bool Enabled;

        // Tuning Control ID Number
        public const uint SpeedStep_Id = 41;
        public const uint TurboMode_Id = 26;
        public const uint MemoryVoltage_Id = 5;
        public const uint tCL_Id = 7;
        public const uint tRCD_Id = 8;
        public const uint tRP_Id = 9;
        public const uint tRAS_Id = 10;
        public const uint tWR_Id = 11;
        public const uint tRFC_Id = 21;
        public const uint tRRD_Id = 22;
        public const uint tWTR_Id = 23;
        public const uint tRTP_Id = 25;
        public const uint tFAW_Id = 40;
        public const uint tREFI_Id = 44;
        public const uint tCWL_Id = 45;
        public const uint tRC_Id = 39;
        public const uint tCMDRate_Id = 24;

        public const uint XMPProfileSelect_Id = 64;
        public const uint MemoryMultiplier_Id = 19;
        public const uint MemoryClockMultiplier_Id = 73;
        public const uint CPUIOVoltage_Id = 62;                //Setting the CPU IO Voltage       
        public const uint CPUSAVoltage_Id = 37;                //Setting the CPU SA Voltage
        public const uint PCHVoltage_Id = 38;                //Setting the PCH Voltage
        public const uint CPUVoltage_Id = 2;                //Setting the CPU Voltage
        public const uint CoreVoltageMode_Id = 88;

        public const uint VCCINVoltage_Id = 89;                //Setting the VCCIN Voltage
        public const uint CPUGTVoltage_Id = 81;                //Setting the CPU GT Voltage
        public const uint CPUGTVoltageMode_Id = 82;
        public const uint CPUGTUnsliceVoltage_Id = 99;                //Setting the CPU GT Unslice Voltage
        public const uint CPUGTUnsliceVoltageMode_Id = 98;
        public const uint SWSMI_Memoey_Id = 8352;
        public const uint LoadLineC_Id = 8192;                //LoadLine Calibration
        public const uint MemoryFrequency_Id = 8193;                //Memory Frequency

        public const uint PCHVoltageEnable_Id = 8212;

        public const uint BCLK_Id = 1;  //CPUBaseClock
        public const uint TELRAVOMemoryVoltage_Id = 8338;

        public const uint SVIDVoltage_Id = 75;
        public const uint CPUPLLVoltage_Id = 61;
        public const uint VCCPLLVoltage_Id = 8704;
        public const uint VCCSTVoltage_Id = 8705;
        public const uint PCH18Voltage_Id = 8706;

        public const uint VCCDMIVoltage_Id = 8707;
        /// <summary>
        /// AdvCPUOCSetting_Id and CPUCoreRatio_Id hold the same value, 8708, so a lookup by either
        /// returns the same control.
        /// </summary>
        public const uint AdvCPUOCSetting_Id = 8708; //Advance CPU OC settings.
        public const uint CPUCoreRatio_Id = 8708;
        public const uint RealtimeMemoryTiming_Id = 194;
        public const uint VPPVoltage_Id = 8709;
        public const uint CoreExtraVoltage_Id = 8710;
        public const uint CoreOverrideVoltage_Id = 8711;
        public const uint RestoreAuto_Id = 8712;

        /// <summary>
        /// The fan ids run consecutively: 8368 for the control mode, 8369 to 8373 for the five
        /// reference sensors, then eight ids per fan (four temperature points followed by four PWM
        /// points) from 8374 to 8413.
        /// </summary>
        public const uint FanSpeedControlMode_Id = 8368;
        public const uint Fan1ReferenceSensor_Id = 8369;
        public const uint Fan2ReferenceSensor_Id = 8370;
        public const uint Fan3ReferenceSensor_Id = 8371;
        public const uint Fan4ReferenceSensor_Id = 8372;
        public const uint Fan5ReferenceSensor_Id = 8373;

        public const uint Fan1Temperature1_Id = 8374;
        public const uint Fan1Temperature2_Id = 8375;
        public const uint Fan1Temperature3_Id = 8376;
        public const uint Fan1Temperature4_Id = 8377;
        public const uint Fan1PWM1_Id = 8378;
        public const uint Fan1PWM2_Id = 8379;
        public const uint Fan1PWM3_Id = 8380;
        public const uint Fan1PWM4_Id = 8381;

        public const uint Fan2Temperature1_Id = 8382;
        public const uint Fan2Temperature2_Id = 8383;
        public const uint Fan2Temperature3_Id = 8384;
        public const uint Fan2Temperature4_Id = 8385;
        public const uint Fan2PWM1_Id = 8386;
        public const uint Fan2PWM2_Id = 8387;
        public const uint Fan2PWM3_Id = 8388;
        public const uint Fan2PWM4_Id = 8389;

        public const uint Fan3Temperature1_Id = 8390;
        public const uint Fan3Temperature2_Id = 8391;
        public const uint Fan3Temperature3_Id = 8392;
        public const uint Fan3Temperature4_Id = 8393;
        public const uint Fan3PWM1_Id = 8394;
        public const uint Fan3PWM2_Id = 8395;
        public const uint Fan3PWM3_Id = 8396;
        public const uint Fan3PWM4_Id = 8397;

        public const uint Fan4Temperature1_Id = 8398;
        public const uint Fan4Temperature2_Id = 8399;
        public const uint Fan4Temperature3_Id = 8400;
        public const uint Fan4Temperature4_Id = 8401;
        public const uint Fan4PWM1_Id = 8402;
        public const uint Fan4PWM2_Id = 8403;
        public const uint Fan4PWM3_Id = 8404;
        public const uint Fan4PWM4_Id = 8405;

        public const uint Fan5Temperature1_Id = 8406;
        public const uint Fan5Temperature2_Id = 8407;
        public const uint Fan5Temperature3_Id = 8408;
        public const uint Fan5Temperature4_Id = 8409;
        public const uint Fan5PWM1_Id = 8410;
        public const uint Fan5PWM2_Id = 8411;
        public const uint Fan5PWM3_Id = 8412;
        public const uint Fan5PWM4_Id = 8413;

        public static uint[] Active_Core_Id = new uint[] { 29, 30, 31, 32, 42, 43, 96, 97, 107, 108, 218, 219, 220, 221, 222, 223, 224, 225 };

        /// <summary>
        /// Indexed by fan number minus one, so FanReferenceSensor_Id[0] is fan 1's sensor id.
        /// </summary>
        public static uint[] FanReferenceSensor_Id = new uint[] { Fan1ReferenceSensor_Id , Fan2ReferenceSensor_Id, Fan3ReferenceSensor_Id, Fan4ReferenceSensor_Id, Fan5ReferenceSensor_Id
        };

        /// <summary>
        /// These arrays hold only point 1 of each fan; because each fan's points are consecutive,
        /// point k is the array entry plus k - 1, e.g. fan 2 temperature 3 is 8382 + 2 = 8384 and
        /// its PWM 3 is 8386 + 2 = 8388.
        /// </summary>
        public static uint[] FanTemperature_Id = new uint[] { Fan1Temperature1_Id, Fan2Temperature1_Id , Fan3Temperature1_Id , Fan4Temperature1_Id , Fan5Temperature1_Id 
        };
        public static uint[] FanPWM_Id = new uint[] { Fan1PWM1_Id, Fan2PWM1_Id, Fan3PWM1_Id, Fan4PWM1_Id, Fan5PWM1_Id 
        };

        /// <summary>
        /// Blocks until the service check and library initialization finish. Failures in these
        /// steps are caught and leave ocLibrary null and Enabled false rather than throwing.
        /// JustIsRestart reports whether the service had to be started here.
        /// </summary>
        public XTU(MainWindow win, out bool JustIsRestart)
        {
            JustIsRestart = false; //XTU service open -> must rerun this software

            //Check XTU3Service.
            try 
            {
                ServiceController[] services = ServiceController.GetServices();
                // The match needs both the exact service name, compared case-sensitively, and the
                // Running status, so a stopped service also leads into the start branch.
                var servNamed = Array.Find(services, serv => serv.ServiceName == "XTU3SERVICE" && serv.Status == ServiceControllerStatus.Running);
                if (servNamed == null) //not running!
                {
                    ServiceController HKCMS = new ServiceController("XTU3Service");
                    TimeSpan timeout = TimeSpan.FromMilliseconds(60000);
                   
                   try{
                        // Start errors are swallowed so the wait below decides the outcome; if the
                        // service is not Running within 60 seconds, WaitForStatus throws, the
                        // outer catch runs and JustIsRestart stays false.
                        HKCMS.Start();
                       }
                   catch {} 
                   HKCMS.WaitForStatus(ServiceControllerStatus.Running, timeout);
                   JustIsRestart = true;
                   // The shared appMutex is closed and cleared only after the service is confirmed
                   // running, right after JustIsRestart is set.
                   RunOnceByAdmin.appMutex.Close();
                   RunOnceByAdmin.appMutex = null;
                }

                //Dispose memory.
                foreach(var s in services)
                {
                    // Each controller returned by GetServices is released here; this loop is
                    // skipped when an exception above jumps to the catch.
                    s.Dispose();
                }
                
                // Initialization runs on a dedicated STA thread that is joined at once, so the
                // constructor waits for it. Exceptions are caught inside the delegate because one
                // escaping the thread would not reach the surrounding try.
                Thread safeThread = new Thread(new ParameterizedThreadStart((obj) =>
                {
                    try
                    {
                        this.ocLibrary = new IntelOverclockingLibrary();
                        this.ocLibrary.Initialize();
                        this.tuningLibrary = this.ocLibrary.TuningLib;
                        // Enabled is set last, so it is true only when every earlier step
                        // succeeded.
                        this.Enabled = true;
                    }
                    catch
                    {
                        this.ocLibrary = null;
                    }
                }));
                safeThread.SetApartmentState(ApartmentState.STA);
                safeThread.IsBackground = true;
                safeThread.Start();
                safeThread.Join();
                
            }
            catch
            {
                ocLibrary = null;
            }

        }

        public string GetBrandString()
        {
            // Returns null instead of calling into the library when initialization did not
            // complete.
            if (this.Enabled == false)
                return null;

            return this.ocLibrary.SystemInfoLib.Processor.GetBrandString();
        }

        /// <summary>
        /// Returns the active value as uint, or 0 when no control has this id; defaultValue is
        /// always reset first, but min and max keep their incoming values when the control is
        /// missing.
        /// </summary>
        public uint GetXTU(uint id, ref uint min, ref uint max, ref uint defaultValue)
        {
            // Each getter queries GetAvailableControls afresh and takes the first control whose Id
            // matches.
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            uint retVal = 0;
            defaultValue = 0;

            if (control != null)
            {
                defaultValue = (uint)control.DefaultValue;
                retVal = (uint)control.ActiveValue;

                // When casting entry 0 to uint throws, min falls back to entry 1, so a leading
                // entry that does not fit is ignored for the minimum; max is always the last
                // entry.
                try {min = (uint)control.SupportedValues[0];}
                catch {min = (uint)control.SupportedValues[1];}
                
                max = (uint)control.SupportedValues[control.SupportedValues.Count - 1];
            }
            return retVal;
        }

        /// <summary>
        /// Returns -1 rather than 0 when the id is not found, so a missing control can be told
        /// apart from a zero setting; min and max stay unchanged then.
        /// </summary>
        public decimal GetXTU(uint id, ref decimal min, ref decimal max, ref decimal defaultValue)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            decimal retVal = -1;
            defaultValue = 0;

            if (control != null)
            {
                defaultValue = control.DefaultValue;
                retVal = control.ActiveValue;

                try{  min = (decimal)control.SupportedValues[0]; }
                catch{min = (decimal)control.SupportedValues[1]; }
                
                max = (decimal)control.SupportedValues[control.SupportedValues.Count - 1];
            }
            return retVal;
        }

        /// <summary>
        /// Fills alist with two rows of equal length: row 0 holds the raw supported values and row
        /// 1 the display values. Row 1 matches row 0 except that a first entry equal to
        /// decimal.MaxValue is shown as "Auto". Returns null and leaves all outputs unchanged when
        /// the id is not found.
        /// </summary>
        public Object GetXTU(uint id, ref Object min, ref Object max, ref Object def, ref Object[,] alist)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = null;

            if (control != null)
            {
                retVal = control.ActiveValue;
                // min and max are stored as boxed uint here, while def and the table cells hold
                // the library's values.
                try {min = (uint)control.SupportedValues[0];}
                catch {min = (uint)control.SupportedValues[1];}

                max = (uint)control.SupportedValues[control.SupportedValues.Count - 1];
                def = control.DefaultValue;
                alist = new Object[2, control.SupportedValues.Count];
                int k = 0;
                foreach (decimal d in (control.SupportedValues) ) 
                { 
                    alist[0, k] = alist[1, k] = d;
                    k++;
                }
                // Example: supported values {decimal.MaxValue, 1, 2} give row 0 {MaxValue, 1, 2}
                // and row 1 {"Auto", 1, 2}.
                if (Convert.ToDecimal(alist[1, 0]) == decimal.MaxValue)
                {
                    alist[1, 0] = "Auto";
                }                    
            }
            return retVal;
        }

        /// <summary>
        /// Returns the active value, min, max and the spacing between supported values as step, or
        /// null with outputs unchanged when the id is missing.
        /// </summary>
        public Object GetXTU(uint id, ref Object min, ref Object max, ref double step)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = null;

            if (control != null)
            {
                retVal = control.ActiveValue;
                try { min = (uint)control.SupportedValues[0]; }
                catch { min = (uint)control.SupportedValues[1]; }

                max = (uint)control.SupportedValues[control.SupportedValues.Count - 1];
                // Step is measured between entries 1 and 2 so entry 0 does not enter it; with
                // fewer than three entries the index throws and entries 0 and 1 are used. Example:
                // {0, 5, 10} gives step 5, and {0, 5} also gives 5.
                try { step = (double)((double)control.SupportedValues[2] - (double)control.SupportedValues[1]); }
                catch { step = (double)((double)control.SupportedValues[1] - (double)control.SupportedValues[0]); }
            }
            return retVal;
        }

        /// <summary>
        /// Scales values by mul for display: the returned value, min and def are decimals times
        /// mul, max is the scaled last entry truncated to uint, and row 1 of alist holds scaled
        /// values beside the raw ones in row 0. Example: {2, 3} with mul 100 give row 1 {200, 300}
        /// and max 300. Returns boxed int 0 when the id is missing.
        /// </summary>
        public Object GetXTUmul(uint id, ref Object min, ref Object max, ref Object def, ref Object[,] alist, decimal mul)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = 0;

            if (control != null)
            {
                retVal = (decimal)control.ActiveValue * mul;
                // The uint cast happens before scaling, so a fractional entry loses its fraction
                // first: 2.5 becomes 2 and then 200 with mul 100.
                try {min = (decimal)(uint)control.SupportedValues[0]*mul; }
                catch {min = (decimal)(uint)control.SupportedValues[1]*mul; }
                max = (uint)(control.SupportedValues[control.SupportedValues.Count - 1] * mul);
                def = (decimal)control.DefaultValue * mul;
                alist = new Object[2, control.SupportedValues.Count];
                int k = 0;
                foreach (decimal d in (control.SupportedValues))
                {
                    alist[0, k] = d;
                    alist[1, k] = d * mul;
                    k++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Works like the table overload, but drops entry 0 when it is negative or too large for
        /// uint, so alist then has one column fewer and starts at entry 1. Example: {-1, 1, 2, 3}
        /// gives alist {1, 2, 3}, min 1 and max 3, while {0, 1, 2} is kept whole with min 0.
        /// </summary>
        public Object GetXTUskipfirst(uint id, ref Object min, ref Object max, ref Object def, ref Object[,] alist)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = 0;

            if (control != null)
            {
                retVal = control.ActiveValue;
                bool overflow = false;
                // Convert.ToUInt32 throws OverflowException for a negative or above-uint entry,
                // marking entry 0 to be skipped; the converted value itself is discarded.
                try {UInt32 aaa = Convert.ToUInt32(control.SupportedValues[0]);}
                catch (System.OverflowException) { overflow = true;}
                if (overflow == true || (int)control.SupportedValues[0] < 0 ) //skipfirst
                {
                    // With entry 0 skipped, min comes from entry 1, or from entry 2 if that cast
                    // throws.
                    try { min = (uint)control.SupportedValues[1];} // first [1]
                    catch { min = (uint)control.SupportedValues[2];} // first [2]

                    max = (uint)control.SupportedValues[control.SupportedValues.Count - 1];
                    def = control.DefaultValue;
                    alist = new Object[2, control.SupportedValues.Count-1];
                    for(int i = 1; i < control.SupportedValues.Count; i ++)
                       {
                         // Column i-1 takes entry i, shifting the list left by one; no "Auto"
                         // substitution is made in this method.
                         alist[0, i-1] = alist[1, i-1] = control.SupportedValues[i];
                       }
                }
                else
                {
                    try { min = (uint)control.SupportedValues[0];} // first [0]
                    catch { min = (uint)control.SupportedValues[1];} // first [1]

                    max = (uint)control.SupportedValues[control.SupportedValues.Count - 1];
                    def = control.DefaultValue;
                    alist = new Object[2, control.SupportedValues.Count];
                    int k = 0;
                    foreach (decimal d in (control.SupportedValues)) 
                    { 
                      alist[0, k] = alist[1, k] = d;
                      k++;
                    }
                }   
            }
            return retVal;
        }

        /// <summary>
        /// Returns only the active value, the default and the two-row table, with the same "Auto"
        /// substitution for a leading decimal.MaxValue; defaultValue is reset to 0 and alist left
        /// unchanged when the id is missing.
        /// </summary>
        public Object GetXTU(uint id, ref Object[,] alist, ref Object defaultValue)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = 0;
            defaultValue = 0;
            if (control != null)
            {
                retVal = control.ActiveValue;
                defaultValue = control.DefaultValue;
                alist = new Object[2, control.SupportedValues.Count];
                int k = 0;
                foreach (decimal d in (control.SupportedValues))
                {
                    alist[0, k] = alist[1, k] = d;
                    k++;
                }
                if (Convert.ToDecimal(alist[1, 0]) == decimal.MaxValue)
                {
                    alist[1, 0] = "Auto";
                }   
            }
            return retVal;
        }

        /// <summary>
        /// Builds a table one column longer than the supported list, with "Auto" in column 0 of
        /// both rows and the supported values shifted right by one. Example: {1, 2} gives {"Auto",
        /// 1, 2}; the returned active value is not shifted.
        /// </summary>
        public Object GetXTUaddDefaultfirst(uint id, ref Object[,] alist, ref Object defaultValue)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            Object retVal = 0;
            defaultValue = 0;

            if (control != null)
            {
                defaultValue = control.DefaultValue;
                retVal = control.ActiveValue;
                alist = new Object[2, control.SupportedValues.Count+1];
                alist[0, 0] = alist[1, 0] = "Auto";
                int k = 1;
                foreach (decimal d in (control.SupportedValues) ) 
                {
                    alist[0, k] = alist[1, k] = d;
                    k ++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the active and default values, both 0 when the id is missing, so a missing
        /// control looks the same as a zero setting.
        /// </summary>
        public decimal GetXTU(uint id, out decimal defaultValue)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            decimal retVal = 0;
            defaultValue = 0;

            if (control != null)
            {
                defaultValue = control.DefaultValue;
                retVal = control.ActiveValue;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the active value, or 0 when no control has this id.
        /// </summary>
        public decimal GetXTU(uint id)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            decimal retVal = 0;
            if (control != null)
            {
                retVal = control.ActiveValue;
            }
            return retVal;
        }

        /// <summary>
        /// Passes the id straight to the library without checking that the control exists.
        /// </summary>
        public bool IsControlTunableRealTime(uint id)
        {
            return this.tuningLibrary.IsControlTunableRealTime(id);
        }

        #region setting

        /// <summary>
        /// Tunes only when the id is among the available controls, through the &amp;&amp;
        /// short-circuit. The reboot flag is passed by value and not read back, so bNeedReboot is
        /// always false on return.
        /// </summary>
        public bool SetXTU(uint id, decimal value, out bool bNeedReboot)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            bNeedReboot = false;
            return control != null && this.tuningLibrary.Tune(id, value, bNeedReboot);
        }

        /// <summary>
        /// Also requires the control to be Enabled and lets Tune set bNeedReboot; a missing or
        /// disabled control returns false with bNeedReboot false.
        /// </summary>
        public bool SetXTUU(uint id, uint value, out bool bNeedReboot)
        {
            ClientTuningControl control =
                this.tuningLibrary.GetAvailableControls().FirstOrDefault(v => v.Id == id);
            bNeedReboot = false;
            return control != null && control.Enabled && this.tuningLibrary.Tune(id, value, out bNeedReboot);
        }
        #endregion

        /// <summary>
        /// Unless ack is true, asks twice: first a prompt saying the change takes effect after
        /// restart, then a countdown dialog starting at 6. Only Yes on the countdown dialog leads
        /// to the restart command; any other answer returns with just NeedReboot set.
        /// </summary>
        public void AskForReboot(bool ack = false)
        {
            this.NeedReboot = true;
            if (!ack)
            {
                MsgDialog messagebox = new MsgDialog(MainWindow.MainWin.Language_Dialog, MainWindow.MainWin)
                {
                    Height = 184,
                    Width = 390,
                    ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 18.6, Text = MainWindow.MainWin.Language_TakeEffectAfter },
                    Yes_button = { TabIndex = 1 }, No_button = { TabIndex = 2 }
                };
                messagebox.DisplayCenter();
                if (messagebox.YesNoCancel == MsgDialog.AnsResult.Yes)
                    ack = true;
            }
            if(ack)
            {

                bool bChecked = false;
                // The format {0,9} right-aligns the count 6 in a nine-character field.
                MsgDialog messagebox = new MsgDialog(MainWindow.MainWin.Language_Countdownbeforereboot, MainWindow.MainWin)
                {
                    Height = 184,
                    ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 48, Text = String.Format("{0,9}", 6), Width = Double.NaN },
                    FCDcounter  = 6,
                    Yes_button = { TabIndex = 1 }, No_button = { TabIndex = 2 }
                };
                // The countdown timer is started before DisplayCenter is called, so it is already
                // running when the dialog appears.
                messagebox.FCDTimer.Start();

                messagebox.DisplayCenter();
                if (messagebox.YesNoCancel == MsgDialog.AnsResult.Yes)
                    bChecked = true;

                if (!bChecked)
                    return;

                string app_restart = "shutdown";
                string param = "-f -r -t 0";
                string regPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                bool bOK = false;
                // Waits 2 seconds on the calling thread before launching the command.
                System.Threading.Thread.Sleep(2000);
                try
                {
                    // Runs shutdown from the Windows system folder with -f -r -t 0 (force
                    // applications closed, restart, no delay). If starting it throws, the bare
                    // name is tried so the normal search path can find it. Errors from both
                    // attempts are swallowed, so nothing signals a failed restart.
                    System.Diagnostics.Process.Start(regPath + "\\" + app_restart, param);
                    bOK = true;
                }
                catch
                {
                }
                if (!bOK)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(app_restart, param);
                        bOK = true;
                    }
                    catch
                    {
                    }
                }
               
            }
        }

        /// <summary>
        /// Shows the same take-effect prompt without changing state or restarting, and returns true
        /// only when the user answers Yes.
        /// </summary>
        public bool PreviewNoAskReboot() 
        {
            bool bChecked = false;
                MsgDialog messagebox = new MsgDialog(MainWindow.MainWin.Language_Dialog, MainWindow.MainWin)
                {
                    Height = 184,
                    Width = 390,
                    ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 18.6, Text = MainWindow.MainWin.Language_TakeEffectAfter },
                    Yes_button = { TabIndex = 1 }, No_button = { TabIndex = 2 }
                };
                messagebox.DisplayCenter();
                if (messagebox.YesNoCancel == MsgDialog.AnsResult.Yes)
                    bChecked = true;
                return bChecked;
        }

        /// <summary>
        /// Same flow as AskForReboot but without the countdown dialog: after ack or Yes on the
        /// first prompt it waits 2 seconds and starts the same shutdown command with the same
        /// fallback.
        /// </summary>
        public void NoAskReboot(bool ack = false)
        {
            this.NeedReboot = true;
            if (!ack)
            {
                MsgDialog messagebox = new MsgDialog(MainWindow.MainWin.Language_Dialog, MainWindow.MainWin)
                {
                    Height = 184,
                    Width = 390,
                    ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 18.6, Text = MainWindow.MainWin.Language_TakeEffectAfter },
                    Yes_button = { TabIndex = 1 }, No_button = { TabIndex = 2 }
                };
                messagebox.DisplayCenter();
                if (messagebox.YesNoCancel == MsgDialog.AnsResult.Yes)
                    ack = true;
            }

            if (ack)
            {
               
                string app_restart = "shutdown";
                string param = "-f -r -t 0";
                string regPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                bool bOK = false;
                System.Threading.Thread.Sleep(2000);
                try
                {
                    System.Diagnostics.Process.Start(regPath + "\\" + app_restart, param);
                    bOK = true;
                }
                catch
                {
                }
                if (!bOK)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(app_restart, param);
                        bOK = true;
                    }
                    catch
                    {
                    }
                }


            }

        }
    }
}
