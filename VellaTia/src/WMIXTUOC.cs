/*
 * Exchanges settings with system firmware through one WMI method in root\WMI, passing four
 * unsigned integers in and reading status, count and address values back, while bulk data moves
 * through physical-memory buffers read and written with WinIO. Initial must succeed first, since
 * it sets Enabled, which the other entry points check. The Count and Buffer getters read the
 * output of the latest InvokeMethod call, and GetBIOSSettingBuffer, run after GetBIOSSettingCount,
 * loads BIOSSettingTable, which the lookup methods need. Control records give each setting's
 * scale, default and range; the table gives its current value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management; // Add System.Management.dll in Project References.
using System.Windows; /* Add WindowsBase.dll in Project References.  */
using System.Windows.Controls; /* Add PresentationFramework.dll in Project References.   */
using System.Xml.Serialization;

namespace VellaTia
{
    public static class WMIXTUOC
    {
        static ManagementPath path;
        static ManagementClass mc;
        static string classname;
        static string methodname;
        /// <summary>
        /// Created once in Initial and reused by every call; InvokeMethod overwrites its four
        /// inputs each time.
        /// </summary>
        internal static ManagementBaseObject iParams;
        /// <summary>
        /// Replaced by each InvokeMethod call, so the Count and Buffer getters always read the most
        /// recent call's output.
        /// </summary>
        internal static ManagementBaseObject oParams;
        static ManagementObject mo;
        /// <summary>
        /// Set only when Initial finishes without an exception; while false, the lookup and write
        /// methods return 0, false or nothing.
        /// </summary>
        internal static bool Enabled = false;
        /// <summary>
        /// 0xFFFFFFFF in these four fields means the value was never read or its read failed.
        /// </summary>
        internal static uint ControlIDCount = 0xFFFFFFFF;
        internal static uint ControlIDBuffer = 0xFFFFFFFF;
        internal static uint BIOSSettingCount = 0xFFFFFFFF;
        internal static uint BIOSSettingBuffer = 0xFFFFFFFF;
        /// <summary>
        /// The control records to walk: ControlIDCount, or none while it holds 0xFFFFFFFF.
        /// </summary>
        static uint ControlIDsRead { get { return ControlIDCount == 0xFFFFFFFF ? 0 : ControlIDCount; } }
        static int iCount = 0;
        static int oCount = 0;
        /// <summary>
        /// Names and CIM type names of the method's parameters, in the order WMI lists them.
        /// </summary>
        internal static string[] iParamsString = null;
        internal static string[] iParamsType = null;
        internal static string[] oParamsString = null;
        internal static string[] oParamsType = null;
        /// <summary>
        /// Each output parameter's value from the latest call, at the same index as its name in
        /// oParamsString.
        /// </summary>
        internal static uint[] oParamsValue = null;
        /// <summary>
        /// Maps a setting id to its current raw value; built by GetBIOSSettingBuffer and kept in
        /// step by SetXTU.
        /// </summary>
        internal static Hashtable BIOSSettingTable;


        /// <summary>
        /// Setting ids, compared against the id field of control records and the keys of
        /// BIOSSettingTable.
        /// </summary>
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
        public const uint CPUIOVoltage_Id = 62;
        public const uint CPUSAVoltage_Id = 37;
        public const uint PCHVoltage_Id = 38;
        public const uint CPUVoltage_Id = 2;

        public const uint CoreVoltageMode_Id = 88;
        public const uint VCCINVoltage_Id = 89;
        public const uint CPUGTVoltage_Id = 81;
        public const uint CPUGTVoltageMode_Id = 82;
        public const uint CPUGTUnsliceVoltage_Id = 99;
        public const uint CPUGTUnsliceVoltageMode_Id = 98;

        public const uint SWSMI_Memory_Id = 8352;
        public const uint LoadLineC_Id = 8192;
        public const uint MemoryFrequency_Id = 8193;
        public const uint PCHVoltageEnable_Id = 8212;

        // Previous WMI
        public const uint BCLK_Id = 1;
        public const uint SMCIMemoryVoltage_Id = 8338;
        public const uint SVIDVoltage_Id = 75;
        public const uint CPUPLLVoltage_Id = 61;
        public const uint VCCPLLVoltage_Id = 8704;
        public const uint VCCSTVoltage_Id = 8705;
        public const uint PCH18Voltage_Id = 8706;
        public const uint VCCDMIVoltage_Id = 8707;
        public const uint AdvCPUOCSetting_Id = 8708;
        public const uint CPUCoreRatio_Id = 8708;
        public const uint RealtimeMemoryTiming_Id = 194;
        public const uint VPPVoltage_Id = 8709;
        public const uint CoreExtraVoltage_Id = 8710;
        public const uint CoreOverrideVoltage_Id = 8711;
        public const uint VCCST2Voltage_Id = 8713;
        public const uint CPUIO2Voltage_Id = 8714;
        public const uint UncoreVoltageMode_Id = 8715;
        public const uint UncoreExtraVoltage_Id = 8716;
        public const uint UncoreOverrideVoltage_Id = 8717;
        public const uint MemoryVoltageVDDQ_Id = 8339;
        public const uint MemoryVoltageVPP_Id = 8340;
        public const uint VCCINAUXVoltage_Id = 8724;
        public const uint VDD2OCVoltage_Id = 8725;
        public const uint VCCIOVoltage_Id = 8731;
        public const uint VCC1P8Voltage_Id = 8732;
        public const uint VDD2Voltage_Id = 8733;
        public const uint VCC1P8DDRVoltage_Id = 8734;
        public const uint VCC1P8CPUVoltage_Id = 8735;
        public const uint VNNAONVoltage_Id = 8736;
        public const uint SASVIDVoltage_Id = 8741;
        public const uint EXTERNAL_VRM_OVERRIDE_Id = 8742;
        public const uint EXTERNAL_VRM_VCORE_VOLTAGE_Id = 8743;

        // Previous WMI Fan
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
        public const uint Fan6ReferenceSensor_Id = 8414;
        public const uint Fan7ReferenceSensor_Id = 8415;
        public const uint Fan6Temperature1_Id = 8416;
        public const uint Fan6Temperature2_Id = 8417;
        public const uint Fan6Temperature3_Id = 8418;
        public const uint Fan6Temperature4_Id = 8419;
        public const uint Fan6PWM1_Id = 8420;
        public const uint Fan6PWM2_Id = 8421;
        public const uint Fan6PWM3_Id = 8422;
        public const uint Fan6PWM4_Id = 8423;
        public const uint Fan7Temperature1_Id = 8424;
        public const uint Fan7Temperature2_Id = 8425;
        public const uint Fan7Temperature3_Id = 8426;
        public const uint Fan7Temperature4_Id = 8427;
        public const uint Fan7PWM1_Id = 8428;
        public const uint Fan7PWM2_Id = 8429;
        public const uint Fan7PWM3_Id = 8430;
        public const uint Fan7PWM4_Id = 8431;

        public static uint[] Active_Core_Id = { 29, 30, 31, 32, 42, 43, 96, 97, 107, 108, 218, 219, 220, 221, 222, 223, 224, 225, 226, 227, 228, 229, 230, 231 };
        public static uint[] ECoreCluster_Id = { 8720, 8721, 8722, 8723, 8727, 8728, 8729, 8730 };
        /// <summary>
        /// Index n - 1 of each of these arrays holds fan n's id, for fans 1 to 7.
        /// </summary>
        public static uint[] FanReferenceSensor_Id = { Fan1ReferenceSensor_Id, Fan2ReferenceSensor_Id, Fan3ReferenceSensor_Id, Fan4ReferenceSensor_Id, Fan5ReferenceSensor_Id, Fan6ReferenceSensor_Id, Fan7ReferenceSensor_Id };
        public static uint[] FanTemperature_Id = { Fan1Temperature1_Id, Fan2Temperature1_Id, Fan3Temperature1_Id, Fan4Temperature1_Id, Fan5Temperature1_Id, Fan6Temperature1_Id, Fan7Temperature1_Id };
        public static uint[] FanPWM_Id = { Fan1PWM1_Id, Fan2PWM1_Id, Fan3PWM1_Id, Fan4PWM1_Id, Fan5PWM1_Id, Fan6PWM1_Id, Fan7PWM1_Id };
        /// <summary>
        /// Set by GetControlIDCount once a usable nonzero record count is read.
        /// </summary>
        internal static bool OCFeature = false;

        /// <summary>
        /// Binds to the class's first instance and caches the method's parameter names and types.
        /// Returns false on any exception, leaving Enabled false; that includes the class or method
        /// not existing, or an expected input name being absent.
        /// </summary>
        internal static bool Initial(string _classname = "SmcXtuOCMethodExecution", string _methodname = "SMCXTUOC")
        {
            bool b = false;

            try
            {
                classname = _classname;
                methodname = _methodname;

                path = new ManagementPath
                {
                    NamespacePath = "root\\WMI",
                    ClassName = classname
                };
                mc = new ManagementClass(path);
                // FirstOrDefault leaves mo null when the class has no instance; InvokeMethod then
                // throws inside its try block and reports failure.
                mo = mc.GetInstances().OfType<ManagementObject>().FirstOrDefault();

                iParams = mc.Methods[methodname].InParameters;
                iCount = iParams.Properties.OfType<PropertyData>().Count();
                iParamsString = new string[iCount];
                iParamsType = new string[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    iParamsString[i] = iParams.Properties.OfType<PropertyData>().ElementAt(i).Name;
                    iParamsType[i] = iParams.Properties.OfType<PropertyData>().ElementAt(i).Type.ToString();
                }

                oParams = mc.Methods[methodname].OutParameters;
                oCount = oParams.Properties.OfType<PropertyData>().Count();
                oParamsString = new string[oCount];
                oParamsType = new string[oCount];
                oParamsValue = new uint[oCount];
                for (int i = 0; i < oCount; i++)
                {
                    oParamsString[i] = oParams.Properties.OfType<PropertyData>().ElementAt(i).Name;
                    oParamsType[i] = oParams.Properties.OfType<PropertyData>().ElementAt(i).Type.ToString();
                }

                // Zeroes the four inputs; assigning a name the method lacks throws here, so
                // Enabled is never set.
                iParams["IN1_status"] = 0;
                iParams["IN2_function"] = 0;
                iParams["IN3_rw"] = 0;
                iParams["IN4_buffer"] = 0;

                b = true;
                Enabled = true;
            }
            catch
            {
            }


            return b;
        }

        /// <summary>
        /// Copies every output parameter into oParamsValue as a uint; a missing instance, a failed
        /// call or a non-uint output ends in the catch block and returns false.
        /// </summary>
        internal static bool InvokeMethod(uint IN1_status, uint IN2_function, uint IN3_rw, uint IN4_buffer)
        {
            bool b = false;

            if (Enabled)
            {
                try
                {
                    iParams["IN1_status"] = IN1_status;
                    iParams["IN2_function"] = IN2_function;
                    iParams["IN3_rw"] = IN3_rw;
                    iParams["IN4_buffer"] = IN4_buffer;

                    oParams = mo.InvokeMethod(methodname, iParams, null);

                    for (int i = 0; i < oCount; i++)
                    {
                        oParamsValue[i] = (uint)oParams[oParamsString[i]];
                    }

                    b = true;

                    // Only function 5, the one SWSMIWrite uses, also requires OUT1_status to be 0;
                    // any other function counts as a success whenever the call and copy succeed.
                    uint status = (uint)oParams["OUT1_status"];
                    if (IN2_function == 5 && status != 0)
                    {
                        b = false;
                    }
                }
                catch
                {
                }
            }
            return b;
        }

        /// <summary>
        /// Reads OUT3_rw from the latest call as the number of control records; e.g. 40 sets
        /// OCFeature, while 0 or a failed read, stored as 0xFFFFFFFF, leaves it unchanged.
        /// </summary>
        internal static uint GetControlIDCount()
        {
            try
            {
                ControlIDCount = (uint)oParams["OUT3_rw"];
            }
            catch
            {
                ControlIDCount = 0xFFFFFFFF;
            }
            if (ControlIDCount != 0 && ControlIDCount != 0xFFFFFFFF) OCFeature = true;
            return ControlIDCount;
        }

        /// <summary>
        /// OUT4_buffer from the latest call is the physical address of the first control record.
        /// </summary>
        internal static uint GetControlIDBuffer()
        {
            try
            {
                ControlIDBuffer = (uint)oParams["OUT4_buffer"];
            }
            catch
            {
                ControlIDBuffer = 0xFFFFFFFF;
            }
            return ControlIDBuffer;
        }

        internal static uint GetBIOSSettingCount()
        {
            try
            {
                BIOSSettingCount = (uint)oParams["OUT3_rw"];
            }
            catch
            {
                BIOSSettingCount = 0xFFFFFFFF;
            }
            return BIOSSettingCount;
        }

        /// <summary>
        /// Rebuilds BIOSSettingTable from BIOSSettingCount pairs, so GetBIOSSettingCount must be
        /// called first. Each pair is 8 bytes, id then value: with count 2 at address B, ids sit at
        /// B and B + 8, values at B + 4 and B + 12. Hashtable.Add throws on a repeated id, and
        /// nothing here catches it.
        /// </summary>
        internal static uint GetBIOSSettingBuffer()
        {
            try
            {
                BIOSSettingBuffer = (uint)oParams["OUT4_buffer"];
            }
            catch
            {
                BIOSSettingBuffer = 0xFFFFFFFF;
            }

            BIOSSettingTable = new Hashtable();

            uint BIOSSetting_Buffer = BIOSSettingBuffer;
            // A count of 0xFFFFFFFF means the count was never read, so the table is left empty.
            for (uint i = 0; BIOSSettingCount != 0xFFFFFFFF && i < BIOSSettingCount; i++)
            {
                uint Id = WinIO.GetPhysicalAddress(BIOSSetting_Buffer);
                uint Data = WinIO.GetPhysicalAddress(BIOSSetting_Buffer + 4);
                BIOSSettingTable.Add(Id, Data);
                BIOSSetting_Buffer += 8;
            }


            return BIOSSettingBuffer;
        }

        internal static bool Get_ControlID_Data(uint addr, uint cnt)
        {
            bool b = true;
            return b;
        }

        /// <summary>
        /// Walks the control records, 28 bytes apart, for the id; on a match reads the raw,
        /// unscaled default at +8, min at +12 and max at +16. Min and max stay unchanged and the
        /// default is 0 when no record matches. Returns the raw table value, or 0 when the id is
        /// not in the table.
        /// </summary>
        internal static uint GetXTU(uint id, ref uint min, ref uint max, ref uint defaultValue)
        {
            if (!Enabled) return 0;

            uint data = 0;
            uint addr = ControlIDBuffer;
            defaultValue = 0;

            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    defaultValue = WinIO.GetPhysicalAddress(addr + 8);
                    min = WinIO.GetPhysicalAddress(addr + 12);
                    max = WinIO.GetPhysicalAddress(addr + 16);
                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id];

            return data;
        }

        /// <summary>
        /// Scales by 10 to the power held in bits 16 to 23 of the word at +4, and spreads min to
        /// max over the value count in its low 16 bits. E.g. word 0x00030005 gives d = 1000 and 5
        /// values; raw min 500 and max 1500 become 0.5 and 1.5, with step (1.5 - 0.5) / 4 = 0.25.
        /// </summary>
        internal static uint GetXTU(uint id, ref object min, ref object max, ref double step)
        {
            if (!Enabled) return 0;

            uint data = 0;
            uint addr = ControlIDBuffer;
            double d = 1;

            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    uint x = WinIO.GetPhysicalAddress(addr + 4);
                    d = Math.Pow(10, ((x >> 16) & 0xFF));
                    min = (double)WinIO.GetPhysicalAddress(addr + 12) / d;
                    max = (double)WinIO.GetPhysicalAddress(addr + 16) / d;
                    uint y = (x & 0xFFFF);
                    step = (double.Parse(max.ToString()) - double.Parse(min.ToString())) / (y - 1);
                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id] / (uint)d;

            return data;
        }

        /// <summary>
        /// Fills both rows with every integer from min to max, e.g. min 3 and max 5 give three
        /// columns 3, 4, 5; expects min &lt;= max.
        /// </summary>
        internal static void SetSelfXTU(uint min, uint max, ref object[,] alist)
        {
            uint cnt = max - min + 1;
            int index = 0;
            alist = new object[2, cnt];
            for (uint i = min; i <= max; i++)
            {
                alist[0, index] = i;
                alist[1, index] = i;
                ++index;
            }
        }

        /// <summary>
        /// Builds an option list: row 0 holds raw values and row 1 the same values divided by the
        /// scale. Returns the raw table value as a boxed uint, or a boxed int 0 when the id is
        /// absent or Enabled is false.
        /// </summary>
        internal static object GetXTU(uint id, ref object[,] alist, ref object defaultValue, bool AutoHead = false)
        {
            if (!Enabled) return 0;

            object data = 0;
            uint addr = ControlIDBuffer;
            double d = 1;
            double min;
            double max;
            uint step;

            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    uint x = WinIO.GetPhysicalAddress(addr + 4);
                    d = Math.Pow(10, ((x >> 16) & 0xFF));
                    defaultValue = WinIO.GetPhysicalAddress(addr + 8);
                    min = WinIO.GetPhysicalAddress(addr + 12);
                    max = WinIO.GetPhysicalAddress(addr + 16);
                    uint y = (x & 0xFFFF);

                    // Integer step over y - 1 gaps; Math.Max keeps a count of 1 from dividing by
                    // zero. E.g. min 800, max 1500 and y = 8 give step 100, listing 800 to 1500.
                    step = (uint)(double.Parse(max.ToString()) - double.Parse(min.ToString())) / Math.Max(y - 1, 1u);
                    int index = 0;
                    // AutoHead adds a leading slot and starts filling at index 1, leaving index 0
                    // for the Auto entry set below.
                    if (AutoHead)
                    {
                        ++y;
                        index = 1;
                    }
                    alist = new object[2, y];
                    // The loop stops after y entries; the last one reaches max only when max - min
                    // is a multiple of y - 1.
                    for (double j = min; j <= max && index < y; j += step)
                    {
                        alist[0, index] = j;
                        alist[1, index] = j / d;
                        ++index;
                    }

                    // For a scale of 1000, display values are turned into strings with three
                    // decimals, walking back from the last filled entry to index 1.
                    if (d == 1000)
                    {
                        --index;
                        while (index > 0)
                        {
                            alist[1, index] = String.Format("{0:F3}", double.Parse(alist[1, index].ToString()));
                            --index;
                        }
                    }

                    if (AutoHead && alist != null)
                    {
                        // The Auto entry pairs raw value 0xFFFFFFFE with the label shown to the
                        // user.
                        alist[0, 0] = 0xFFFFFFFE;
                        alist[1, 0] = "Auto";
                    }

                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id];

            return data;
        }

        /// <summary>
        /// Returns the raw, unscaled table value for the id, or 0 when the id is not in the table.
        /// </summary>
        internal static object GetBIOSSetting(uint id)
        {
            if (!Enabled) return 0;

            uint data = 0;
            uint addr = ControlIDBuffer;
            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    uint x = WinIO.GetPhysicalAddress(addr + 4);
                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id];

            return data;

        }


        /// <summary>
        /// Returns the table value divided by the record's scale, truncated: raw 1250 with exponent
        /// 2 gives d = 100 and returns 12. With no matching record, d stays 1 and the raw value
        /// comes back.
        /// </summary>
        internal static uint GetXTU(uint id)
        {
            if (!Enabled) return 0;

            uint data = 0;
            uint addr = ControlIDBuffer;
            double d = 1;
            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    uint x = WinIO.GetPhysicalAddress(addr + 4);
                    d = Math.Pow(10, ((x >> 16) & 0xFF));
                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id] / (uint)d;

            return data;
        }


        /// <summary>
        /// Same scaled lookup, also returning the record's raw default; defaultValue is set before
        /// the Enabled check because an out parameter must be assigned on every path.
        /// </summary>
        internal static uint GetXTU(uint id, out uint defaultValue)
        {
            uint data = 0;
            uint addr = ControlIDBuffer;
            double d = 1;

            defaultValue = 0;
            if (!Enabled) return data;

            for (uint i = 0; i < ControlIDsRead; ++i)
            {
                if (id == WinIO.GetPhysicalAddress(addr))
                {
                    uint x = WinIO.GetPhysicalAddress(addr + 4);
                    d = Math.Pow(10, ((x >> 16) & 0xFF));
                    defaultValue = WinIO.GetPhysicalAddress(addr + 8);
                    break;
                }
                addr += 28;
            }

            if (BIOSSettingTable.ContainsKey(id))
                data = (uint)BIOSSettingTable[id] / (uint)d;

            return data;
        }



        /// <summary>
        /// Puts the id and value in the first 8 bytes of the BIOS setting buffer and invokes
        /// function 3 with rw = 1. The table is updated whatever the call returns.
        /// </summary>
        internal static void SetXTU(uint id, uint data)
        {
            if (!Enabled) return;
            WinIO.SetPhysicalAddress(BIOSSettingBuffer, id);
            WinIO.SetPhysicalAddress(BIOSSettingBuffer + 4, data);
            InvokeMethod(1, 3, 1, 0);

            // Removing first lets Add replace an existing id, since Hashtable.Add throws on a
            // duplicate key.
            if (BIOSSettingTable.ContainsKey(id)) BIOSSettingTable.Remove(id);
            BIOSSettingTable.Add(id, data);

        }

        /// <summary>
        /// Passes the id through the buffer and invokes function 4; the value at buffer + 4 is read
        /// only when the call succeeds, otherwise data is 0.
        /// </summary>
        internal static void SWSMIRead(uint id, out uint data)
        {
            if (!Enabled) { data = 0; return; }

            uint x = 0;
            WinIO.SetPhysicalAddress(BIOSSettingBuffer, id);
            if (InvokeMethod(1, 4, 0, 0))
            {
                x = WinIO.GetPhysicalAddress(BIOSSettingBuffer + 4);
            }
            data = x;
        }


        /// <summary>
        /// Writes id and value into the buffer and invokes function 5, which succeeds only when
        /// OUT1_status comes back 0.
        /// </summary>
        internal static bool SWSMIWrite(uint id, uint data)
        {
            if (!Enabled) return false;

            WinIO.SetPhysicalAddress(BIOSSettingBuffer, id);
            WinIO.SetPhysicalAddress(BIOSSettingBuffer + 4, data);
            return InvokeMethod(1, 5, 0, 0);
        }

        /// <summary>
        /// Releases the WMI objects from Initial, ignoring any exception raised while disposing
        /// them.
        /// </summary>
        internal static void Finish()
        {
            if (Enabled)
            {
                try
                {
                    iParams.Dispose();
                    oParams.Dispose();
                    mo.Dispose();
                    mc.Dispose();
                }
                catch
                {
                }
            }
        }
    }
}
