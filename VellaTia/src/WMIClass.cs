/*
 * Wraps one WMI method of a class in the root\WMI namespace in process-wide static state. Initial
 * must run first. It binds the class, takes its first instance, caches the names and types of the
 * method's input and output parameters and zeroes ten inputs. It sets Enabled only if all of that
 * succeeds. InvokeMethod then fills five inputs, calls the method on that instance and copies
 * every output into oParamsValue. GetParaString and GetParaValue read the output object left by
 * the last call, and Finish disposes the cached WMI objects.
 */
using System;
using System.Linq;
using System.Management;
using System.Text;


namespace VellaTia
{
    public static class WMIClass
    {
        static string classname, methodname;
        static bool Enabled;
        static System.Management.ManagementPath path;
        static System.Management.ManagementClass mc;
        static System.Management.ManagementBaseObject iParams;
        static internal System.Management.ManagementBaseObject oParams;
        static System.Management.ManagementObject mo;
        static int iCount, oCount;
        static internal string[] iParamsString, iParamsType;
        static internal string[] oParamsString, oParamsType;
        static internal ulong[] oParamsValue;

        /// <summary>
        /// Returns false and leaves Enabled unset if any step throws. That happens, for example,
        /// when the class or method is absent or one of the ten named inputs below does not exist,
        /// since the indexer throws for an unknown property.
        /// </summary>
        static internal bool Initial(string _classname= "SmcWmiMethodExecution", string _methodname = "SMCWMI")
        {
            bool initianl_ok = false;
            try
            {
                classname = _classname;
                methodname = _methodname;
                path = new System.Management.ManagementPath()
                {

                    NamespacePath = @"root\WMI",
                    ClassName = classname
                };
                mc = new System.Management.ManagementClass(path);
                // FirstOrDefault yields null when the class has no instances; Initial still
                // succeeds then, and the first InvokeMethod throws inside its try and returns
                // false.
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
                oParamsValue = new ulong[oCount];
                for (int i = 0; i < oCount; i++)
                {
                    oParamsString[i] = oParams.Properties.OfType<PropertyData>().ElementAt(i).Name;
                    oParamsType[i] = oParams.Properties.OfType<PropertyData>().ElementAt(i).Type.ToString();
                }

                // Inputs six to ten are set only here, so every later InvokeMethod sends them as
                // zero.
                iParams["IN1_status"] = 0;
                iParams["IN2_function"] = 0;
                iParams["IN3_data1"] = 0;
                iParams["IN4_data2"] = 0;
                iParams["IN5_data3"] = 0;
                iParams["IN6_data4"] = 0;
                iParams["IN7_data5"] = 0;
                iParams["IN8_data6"] = 0;
                iParams["IN9_data7"] = 0;
                iParams["INA_data8"] = 0;
                initianl_ok = true;
                Enabled = true;
            }
            catch
            {

            }

            return initianl_ok;
        }
        /// <summary>
        /// Returns false without calling anything until Initial has succeeded. On success oParams
        /// is replaced by the call's result object, which the two readers below use.
        /// </summary>
        static internal bool InvokeMethod(ulong IN1_status, ulong IN2_function, ulong IN3_data1, ulong IN4_data2, ulong IN5_data3 = 0)
        {
            bool opr_Ok = false;
            if (Enabled)
            {
                try
                {
                    iParams["IN1_status"] = IN1_status; ;
                    iParams["IN2_function"] = IN2_function;
                    iParams["IN3_data1"] = IN3_data1;
                    iParams["IN4_data2"] = IN4_data2;
                    iParams["IN5_data3"] = IN5_data3;
                    oParams = mo.InvokeMethod(methodname, iParams, null);
                    for (int i = 0; i < oCount; i++)
                    {
                        // The unboxing cast throws unless the property holds a UInt64, so a single
                        // output of another type makes the call report false even though the
                        // method ran.
                        oParamsValue[i] = (ulong)(oParams[oParamsString[i]]);

                    }
                    opr_Ok = true;
                }
                catch
                {


                }
            }
            return opr_Ok;
        }
        /// <summary>
        /// Returns an empty string when OUT1_status is not zero, and the exception's message
        /// instead of data if any step throws.
        /// </summary>
        static internal string GetParaString()
        {
            string Buf = "";
            try
            {
                ulong Catchnum = 0;
                if (((ulong)oParams["OUT1_status"] == 0) && ulong.TryParse(oParams["OUT2_data_num"].ToString(), out Catchnum))
                {
                    for (ulong i = 1; i <= Catchnum; i++)
                    {
                        // OUT2_data_num gives the count; each data word's name carries a hex digit
                        // two above its index, so i = 1 reads OUT3_data1 and i = 8 reads
                        // OUTA_data8.
                        string Outdata = "OUT" + (i + 2).ToString("X") + "_data" + i;
                        ulong value = (ulong)oParams[Outdata];


                        // Each 64-bit word adds eight characters; BitConverter uses machine byte
                        // order, little-endian on x86 and x64, so the lowest byte becomes the
                        // first character.
                        Buf += Encoding.ASCII.GetString(BitConverter.GetBytes(value));
                    }
                }
            }
            catch (Exception e)
            {

                Buf = e.Message;
            }
            return Buf;
        }
        /// <summary>
        /// Returns ulong.MaxValue unless OUT1_status is zero and exactly one data word is reported,
        /// in which case OUT3_data1 is returned; any exception also yields ulong.MaxValue.
        /// </summary>
        static internal ulong GetParaValue()
        {
            ulong value = ulong.MaxValue;
            try
            {
                ulong Catchnum = 0;
                if ((ulong.TryParse(oParams["OUT2_data_num"].ToString(), out Catchnum) && ((ulong)oParams["OUT1_status"] == 0) && (Catchnum == 1)))
                {
                    value = (ulong)oParams["OUT3_data1"];

                }
            }
            catch
            {

            }
            return value;
        }

        /// <summary>
        /// Does nothing unless Initial succeeded; an exception while disposing one object skips the
        /// rest without being reported.
        /// </summary>
        static internal void Finish()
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
