/*
 * Polls a BMC through native isob.dll calls on a dedicated thread and writes sensor readings into
 * shared application state. Monitor takes the log, the unmanaged SDR buffer and the sensor object
 * from MainWindow.MainWin and starts ThreadWork. ThreadWork probes for a BMC version and shuts the
 * application down if none answers. Otherwise it keeps listing records with i_mysensor,
 * registering them through ParseSDRbyString and reading each one with ReadingSDR. Both methods
 * share Features.SDRIDstrings2, Features.SDRIndex and Features.SDRSensorEvent, and a slot's
 * position in SDRIDstrings2 is also its index into sensor.Sensors and the per-slot retry arrays.
 */
using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using VellaTia.HardwareFeatures;
using VellaTia.Sensor;
using VellaTia;

namespace VellaTia.IPMI
{
    internal class MS : IPMI
    {
        /// <summary>
        /// Fills one SDR01_STRUCT with the current reading of the record whose id is passed as idx.
        /// </summary>
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "i_mysensoridx", SetLastError = false)]
        public static extern int i_mysensoridx(ref MainWindow.SDR01_STRUCT pointp, int idx);

        /// <summary>
        /// Writes SDR01_STRUCT records into buf, packed back to back, and sets SDRcount to how many
        /// were written.
        /// </summary>
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "i_mysensor", SetLastError = false)]
        public static extern int i_mysensor(IntPtr buf, ref int SDRcount);

        /// <summary>
        /// Reports the BMC firmware version bytes plus vendor and product ids; all three version
        /// bytes being zero is treated as no BMC.
        /// </summary>
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "i_initial", SetLastError = false)]
        public static extern int i_initial(ref byte BMC_Ver_Maj, ref byte BMC_Ver_Min, ref byte BMC_Ver_Min2, ref int i_vendor_id, ref int i_product_id);

        /// <summary>
        /// Reads every registered slot once and stores accepted values in sensor.Sensors[num]; any
        /// exception ends the pass silently through the outer catch.
        /// </summary>
        private void ReadingSDR()
        {
            try
            {
                int num = 0;
                // Slots are filled front to back by ParseSDRbyString, so the first null slot marks
                // the end of the table.
                for (int i = 0; i < VellaTia.HardwareFeatures.Features.MAX_SDR_COUNT; i++)
                {
                    if (MainWindow.MainWin.stop)
                    {
                        break;
                    }

                    VellaTia.HardwareFeatures.Features.SDRIDtype2 sdridtype = VellaTia.HardwareFeatures.Features.SDRIDstrings2[i];
                    if (sdridtype == null)
                    {
                        break;
                    }
                    double val;
                    byte sensor_type;
                    byte status;
                    try
                    {
                        // The struct is reset before each call, so if the native call throws, the
                        // checks below see its default field values.
                        this.pointp = new MainWindow.SDR01_STRUCT();
                        long ticks = DateTime.Now.Ticks;
                        VellaTia.IPMI.MS.i_mysensoridx(ref this.pointp, sdridtype.recid);
                        // Paces the device: a call that returned within a second is followed by a
                        // 200 ms pause before the next record.
                        if (new TimeSpan(DateTime.Now.Ticks - ticks).TotalSeconds <= 1.0)
                        {
                            Thread.Sleep(200);
                        }
                    }
                    catch
                    {
                    }

                    val = this.pointp.val;
                    sensor_type = (byte)this.pointp.sensor_type;
                    status = this.pointp.status;
                    // Checks the record id the native call returned, not the one requested,
                    // against the registered ids.
                    if (VellaTia.HardwareFeatures.Features.SDRIndex.Contains((int)this.pointp.record_id))
                    {
                        // Together with the next test this accepts either a nonzero status with a
                        // value of at least 0, or status 0 with a value of exactly -1.0.
                        if (status > 0 || val == -1.0)
                        {
                            if (status <= 0 || val >= 0.0)
                            {
                                if (sensor_type == 1)
                                {
                                    // With status 0 the value here is -1.0; a value that differs
                                    // from the last stored one re-reads the same slot up to three
                                    // times, because i-- cancels the loop's i++ and continue skips
                                    // num++.
                                    if (status <= 0 && val != this.SensorLastVal[i] && this.SensorRretry[i] < 3)
                                    {
                                        this.SensorRretry[i]++;
                                        i--;
                                        continue;
                                    }
                                    this.SensorRretry[i] = 0;
                                    this.SensorLastVal[i] = val;
                                    this.sensor.Sensors[num] = val;
                                    // Only a record whose id string is exactly "CPU Temp" updates
                                    // TEMPERATURE_CPU.
                                    if (this.pointp.idstr == "CPU Temp")
                                    {
                                        this.sensor.TEMPERATURE_CPU = (uint)val;
                                    }
                                    // SDRSensorEvent[num] lets each slot log its warning only once
                                    // while the flag stays set; readings above 105 are not logged.
                                    if (val <= 105.0 && val > sdridtype.warning && sdridtype.warning > 0.0 && !VellaTia.HardwareFeatures.Features.SDRSensorEvent[num])
                                    {
                                        VellaTia.HardwareFeatures.Features.SDRSensorEvent[num] = true;
                                        this.IPMIlog.WriteLogDebug(string.Format("{0} = {1:0}°C > {2:0}°C", sdridtype.id, val, sdridtype.warning));
                                    }
                                }
                                else if (sensor_type == 4)
                                {
                                    // Also retries a zero reading that has a nonzero status, again
                                    // for at most three re-reads.
                                    if ((status <= 0 && val != this.SensorLastVal[i]) || (status > 0 && val == 0.0))
                                    {
                                        if (this.SensorRretry[i] < 3)
                                        {
                                            this.SensorRretry[i]++;
                                            i--;
                                            continue;
                                        }
                                    }
                                    // After three retries a confirmed zero with nonzero status is
                                    // stored as 0.1: status 1 and value 0 read four times gives
                                    // retries 1, 2, 3, then 0.1.
                                    if (this.SensorRretry[i] == 3 && (status > 0 || val != -1.0) && status > 0 && val == 0.0)
                                    {
                                        val = 0.1;
                                    }
                                    this.SensorRretry[i] = 0;
                                    this.SensorLastVal[i] = val;
                                    this.sensor.Sensors[num] = val;
                                    if (val < sdridtype.warning && sdridtype.warning > 0.0 && !VellaTia.HardwareFeatures.Features.SDRSensorEvent[num])
                                    {
                                        VellaTia.HardwareFeatures.Features.SDRSensorEvent[num] = true;
                                        // Clamping affects only the logged number; the stored
                                        // value keeps its negative reading.
                                        if (val < 0.0)
                                        {
                                            val = 0.0;
                                        }
                                        this.IPMIlog.WriteLogDebug(string.Format("{0} = {1:0} RPM < {2:0} RPM", sdridtype.id, val, sdridtype.warning));
                                    }
                                }
                                else if (sensor_type == 2 && status > 0 && val > 0.0)
                                {
                                    this.sensor.Sensors[num] = val;
                                }
                            }
                        }
                    }
                    // Runs once per slot whether or not its value was accepted, so num stays equal
                    // to i and slots, Sensors entries and retry entries line up.
                    num++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the SDRcount records from SDRbuf into MainWindow.MainWin.sdr01 and appends any
        /// record id not already present to SDRIDstrings2. It then returns how many slots are
        /// filled and recounts temperature, fan and voltage entries.
        /// </summary>
        private int ParseSDRbyString()
        {
            for (int i = 0; i < this.SDRcount; i++)
            {
                // Record i lies at SDRbuf plus i times the marshalled size of SDR01_STRUCT.
                IntPtr ptr = new IntPtr(this.SDRbuf.ToInt64() + (long)(Marshal.SizeOf(typeof(MainWindow.SDR01_STRUCT)) * i));
                MainWindow.MainWin.sdr01[i] = (MainWindow.SDR01_STRUCT)Marshal.PtrToStructure(ptr, typeof(MainWindow.SDR01_STRUCT));
                int num = 0;
                bool flag = false;
                VellaTia.HardwareFeatures.Features.SDRIDtype2[] sdridstrings = VellaTia.HardwareFeatures.Features.SDRIDstrings2;
                // This scan stops at a matching record id or at the first null slot, so for a new
                // id num ends at the first free slot.
                for (int j = 0; j < sdridstrings.Length; j++)
                {
                    VellaTia.HardwareFeatures.Features.SDRIDtype2 sdridtype = sdridstrings[j];
                    if (sdridtype == null)
                    {
                        break;
                    }
                    if (sdridtype.recid == MainWindow.MainWin.sdr01[i].record_id)
                    {
                        flag = true;
                        break;
                    }
                    num++;
                }
                if (!flag)
                {
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num] = new VellaTia.HardwareFeatures.Features.SDRIDtype2();
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].status = MainWindow.MainWin.sdr01[i].status;
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].sensortype = (VellaTia.HardwareFeatures.Features.SDRSensorType)MainWindow.MainWin.sdr01[i].sensor_type;
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].id = MainWindow.MainWin.sdr01[i].idstr;
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].recid = MainWindow.MainWin.sdr01[i].record_id;
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].highlimit = MainWindow.MainWin.sdr01[i].hi_crit;
                    VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].lowlimit = MainWindow.MainWin.sdr01[i].lo_crit;
                    // SDRIndex maps the record id to its slot; because known ids are found above
                    // and skipped, each id is added only once.
                    VellaTia.HardwareFeatures.Features.SDRIndex.Add (VellaTia.HardwareFeatures.Features.SDRIDstrings2[num].recid, num);
                }
            }
            int ParsedSDRcount = 0;
            // The counts cover the whole table, including entries registered on earlier calls, not
            // just the records in this buffer.
            IPMI.TempCount = (IPMI.FanCount = (IPMI.VoltCount = 0));
            VellaTia.HardwareFeatures.Features.SDRIDtype2[] sdridstrings2 = VellaTia.HardwareFeatures.Features.SDRIDstrings2;
            int k = 0;
            while (k < sdridstrings2.Length)
            {
                VellaTia.HardwareFeatures.Features.SDRIDtype2 sdridtype2 = sdridstrings2[k];
                if (sdridtype2 == null)
                {
                    // Example: slots Temperature, Fan, Fan, null give TempCount 1, FanCount 2 and
                    // a return value of 3.
                    return ParsedSDRcount;
                }
                VellaTia.HardwareFeatures.Features.SDRSensorType sensortype = sdridtype2.sensortype;
                if (sensortype != VellaTia.HardwareFeatures.Features.SDRSensorType.Temperature)
                {
                    if (sensortype != VellaTia.HardwareFeatures.Features.SDRSensorType.Fan)
                    {
                        if (sensortype == VellaTia.HardwareFeatures.Features.SDRSensorType.Voltage)
                        {
                            IPMI.VoltCount++;
                        }
                    }
                    else
                    {
                        IPMI.FanCount++;
                    }
                }
                else
                {
                    IPMI.TempCount++;
                }
                k++;
                ParsedSDRcount++;
            }
            return ParsedSDRcount;
        }

        /// <summary>
        /// Runs the monitor thread from start to finish: it probes for the BMC, makes three listing
        /// passes, then loops reading and relisting until stop is set.
        /// </summary>
        private void ThreadWork()
        {
            // Up to 25 attempts 250 ms apart, ending early once any version byte is nonzero.
            for (int i = 0; i <= 24; i++)
            {
                if (MainWindow.MainWin.stop)
                {
                    break;
                }
                VellaTia.IPMI.MS.i_initial(ref this.BMC_Ver_Maj, ref this.BMC_Ver_Min, ref this.BMC_Ver_Min2, ref this.i_vendor_id, ref this.i_product_id);
                if ((this.BMC_Ver_Maj |this.BMC_Ver_Min |this.BMC_Ver_Min2) != 0)
                {
                    break;
                }
                Thread.Sleep(250);
            }
            if ((this.BMC_Ver_Maj |this.BMC_Ver_Min |this.BMC_Ver_Min2) == 0)
            {
                // While a BIOS update is running the application is left open; otherwise shutdown
                // is queued on the UI thread at Send priority, since this thread may not touch
                // Application.Current directly.
                if (!MainWindow.MainWin.UpdateBiosRunning)
                {
                    MainWindow.MainWin.Dispatcher.BeginInvoke(new Action<string>(delegate(string _m)
                    {

                        Application.Current.Shutdown();
                        return;
                    }), System.Windows.Threading.DispatcherPriority.Send, new object[]
                    {
                        ""
                    });
                }
                // No BMC answered: the thread ends here, so nothing waits for it to pause.
                IPMI.IsIPMIMonitorRunning = false;
                IPMI.IPMIMonitorThread = null;
                return;
            }
            // Three listing passes a second apart let SDRIDstrings2 fill in before readings start.
            for (int j = 0; j < 3; j++)
            {
                if (MainWindow.MainWin.stop)
                {
                    break;
                }
                VellaTia.IPMI.MS.i_mysensor(this.SDRbuf, ref this.SDRcount);
                ParsedSDRcount = ParseSDRbyString();
                Thread.Sleep(1000);
            }
            for (; ; )
            {
                // While skipping is requested the loop only reports itself as not running and does
                // not check stop.
                if (IPMI.SetIPMIMonitorSkipRunning)
                {
                    IPMI.IsIPMIMonitorRunning = false;
                }
                else
                {
                    if (MainWindow.MainWin.stop)
                    {
                        break;
                    }
                    ReadingSDR();
                    Thread.Sleep(800);
                    // The record list is read again after each reading pass, so records that
                    // appear later are registered too.
                    VellaTia.IPMI.MS.i_mysensor(this.SDRbuf, ref this.SDRcount);
                    ParsedSDRcount = ParseSDRbyString();
                }
            }
            // Frees the buffer taken from MainWindow.MainWin in Monitor, then zeroes the field.
            if (this.SDRbuf != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.SDRbuf);
                this.SDRbuf = IntPtr.Zero;
            }
            IPMI.IPMIMonitorThread = null;
        }

        /// <summary>
        /// Must run before any reading, since it takes the log, buffer and sensor object that
        /// ThreadWork uses, then starts the thread and returns it.
        /// </summary>
        public override Thread Monitor()
        {
            this.IPMIlog = MainWindow.MainWin.IPMIlog;
            this.SDRbuf = MainWindow.MainWin.SDRbuf;
            this.sensor = MainWindow.MainWin.sensor;
            this.verstr = (string)INIFile.ReadValue("Info", "Ver", IPMIPage.ipmipage.cfgini);
            IPMI.IPMIMonitorThread = new Thread(new ThreadStart(this.ThreadWork));
            // As a background thread it does not keep the process alive once the foreground
            // threads end.
            IPMI.IPMIMonitorThread.IsBackground = true;
            IPMI.IPMIMonitorThread.SetApartmentState(ApartmentState.STA);
            IPMI.IPMIMonitorThread.Priority = ThreadPriority.Highest;
            IPMI.IPMIMonitorThread.Start();
            return IPMI.IPMIMonitorThread;
        }

        private string verstr;

        public int SDRDisplayMask;

        /// <summary>
        /// Holds the reading most recently returned by i_mysensoridx and is reset before each call.
        /// </summary>
        private MainWindow.SDR01_STRUCT pointp;

        private VellaTia.Sensor.Sensor sensor;

        /// <summary>
        /// Per-slot count of consecutive re-reads, from 0 to 3; it is reset once a value is
        /// accepted.
        /// </summary>
        private int[] SensorRretry = new int[VellaTia.HardwareFeatures.Features.MAX_SDR_COUNT];

        /// <summary>
        /// Per-slot last accepted value, which retry checks compare against.
        /// </summary>
        private double[] SensorLastVal = new double[VellaTia.HardwareFeatures.Features.MAX_SDR_COUNT];

        private logDebug IPMIlog;

        /// <summary>
        /// Unmanaged buffer that i_mysensor fills and ParseSDRbyString reads.
        /// </summary>
        private IntPtr SDRbuf;
    }
}
