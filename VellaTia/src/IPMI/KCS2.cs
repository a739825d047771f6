/*
 * Talks to a BMC through the KCS interface by polling two I/O ports, and turns its sensor data
 * records into temperature, fan and voltage readings for the UI. The constructor finds the port
 * pair in the SMBIOS table stored in the registry and reads the BMC's network address and firmware
 * version; Monitor then starts a background thread that probes the BMC, walks the SDR repository
 * to build the sensor table in Features, and loops reading sensors. Every command goes through
 * ipmi_cmd_mc, which frames it with WriteCMD and collects the reply with ReadResp. Records come
 * from GetSDR in chunks under a reservation, and GetSDRType1 converts their readings and
 * thresholds into SDR01_STRUCT entries. Fields carry the state shared between these steps: the SDR
 * access mode, the reservation flags and ID, and per-sensor retry counts.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using VellaTia.HardwareFeatures;
using VellaTia.Sensor;


namespace VellaTia.IPMI
{
    /// <summary>
    /// All commands, whether sent from the monitor thread or from the override methods called
    /// elsewhere, go over the same two ports held here.
    /// </summary>
    class KCS2 : IPMI
    {
        /// <summary>
        /// Caps a reply and an assembled record; MasterRWGetByte also hands back this value when
        /// every try fails.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 255;
        /// <summary>
        /// IPMI network function codes; ipmi_cmd_mc shifts each left two bits before sending, so
        /// the LUN field is zero.
        /// </summary>
        private const byte NetFn_SensorEvent = 0x04;
        private const byte NetFn_App = 0x06;
        private const byte NetFn_Storage = 0x0A;
        private const byte NetFn_Transoort = 0x0C;
        private const byte NetFn_OEM = 0x30;

        /// <summary>
        /// Byte offsets into a type 1 (full sensor) record as GetSDR returns it, counted from the
        /// record's own 5-byte header: record ID at 0-1, record type at 3, remaining length at 4.
        /// GetSDRRepositoryInfo also uses SDR01_ev_type as an index into a different reply.
        /// </summary>
        private const int SDR01_rectype = 3;
        private const int SDR01_sens_num = 7;
        private const int SDR01_sens_init = 10;
        private const int SDR01_sens_type = 12;
        private const int SDR01_ev_type = 13;
        private const int SDR01_sens_units = 20;
        private const int SDR01_linear = 23;
        private const int SDR01_m = 24;
        private const int SDR01_m_t = 25;
        private const int SDR01_b = 26;
        private const int SDR01_b_a = 27;
        private const int SDR01_a_ax = 28;
        private const int SDR01_rx_bx = 29;
        private const int SDR01_ucr_threshold = 37;
        private const int SDR01_lcr_threshold = 40;
        private const int SDR01_id_string = 48;

        /// <summary>
        /// Returned by GetSDR when a piece comes back short or a record would pass MAX_BUFFER_SIZE;
        /// the full walk in i_mysensor stops on it.
        /// </summary>
        private const int ERR_SDR_MALFORMED = -25;
        /// <summary>
        /// Bytes asked for in each Get SDR request; GetSDR drops to 6 if the first 16-byte request
        /// is refused.
        /// </summary>
        private const int SZCHUNK = 16;

        /// <summary>
        /// Access mode set by GetSDRRepositoryInfo: nonzero selects the device SDR commands (NetFn
        /// 0x04), zero the repository commands (NetFn 0x0A). GetSDR and the reservation follow it.
        /// </summary>
        private int fdevsdrs;
        /// <summary>
        /// Interface type byte from the SMBIOS type 0x26 structure; stays 1 when none is found.
        /// </summary>
        private int IPMIType = 1; // default KCS
        /// <summary>
        /// Used when SMBIOS gives no base address; the constructor otherwise sets DATAport one
        /// below CMDport.
        /// </summary>
        private ushort CMDport = 0x0CA3;
        private ushort DATAport = 0x0CA2;

        /// <summary>
        /// Last reservation ID obtained by sdr_get_reservation, low byte first; handed out again
        /// while fDoReserve is 0.
        /// </summary>
        private byte[] resid = new byte[2] {0, 0 };
        /// <summary>
        /// Built little-endian from the 8 address bytes of the SMBIOS structure; zero means none
        /// was found.
        /// </summary>
        internal UInt64 IPMIBaseAddress;

        /// <summary>
        /// Both arrays are indexed by slot in Features.SDRIDstrings2: how many re-reads ReadingSDR
        /// has made for a doubtful value, and the last value it accepted for comparison.
        /// </summary>
        private int[] SensorRretry = new int[Features.MAX_SDR_COUNT];
        private double[] SensorLastVal = new double[Features.MAX_SDR_COUNT];
        /// <summary>
        /// When nonzero, the next GetSDR asks for a reservation and clears it on success;
        /// GetSDRRepositoryInfo sets it from what the BMC reports.
        /// </summary>
        private int fReserveOK = 1;
        /// <summary>
        /// When 1, sdr_get_reservation sends a new reserve command; cleared once one succeeds.
        /// Callers set both flags back to 1 after a 197 result.
        /// </summary>
        private int fDoReserve = 1;

        /// <summary>
        /// Filled from slot 0 by each full walk in i_mysensor, SDRcount entries deep, then copied
        /// out by ParseSDRbyString.
        /// </summary>
        private MainWindow.SDR01_STRUCT[] SDRbuf;
        /// <summary>
        /// One-entry buffer that i_mysensoridx fills for the single record being polled.
        /// </summary>
        private MainWindow.SDR01_STRUCT[] pointp;
        private VellaTia.Sensor.Sensor sensor;
        private logDebug IPMIlog;

        /// <summary>
        /// Read from the INI file in Monitor.
        /// </summary>
        private string verstr;

        /// <summary>
        /// Finds the controller's port in the SMBIOS table stored in the registry. Scanning starts
        /// at offset 8, so the blob's first 8 bytes are never taken as a structure. With no table
        /// or no type 0x26 entry, the default ports are kept.
        /// </summary>
        public KCS2()
        {
            byte[] idata;
            // Allocated before any early return, so a later walk has a buffer even when no SMBIOS
            // data exists.
            SDRbuf = new MainWindow.SDR01_STRUCT[Features.MAX_SDR_COUNT];
            RegistryKey IBASE = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\mssmbios\Data", false);
            if (IBASE != null)
            {
                idata = (byte[])IBASE.GetValue("SMBiosData");
                IBASE.Close();
                // No blob: the default ports stay and GetBMCInfo is not called.
                if (idata == null) return;
                // Each pass is meant to start on a structure's type byte; the header is type,
                // length, handle.
                for (int si = 8; si < idata.Length; si++)
                {
                    if (idata[si] == 0x26)    //find IPMI Base on DMI 0x26 BMC
                    {
                        // In the SMBIOS IPMI Device Information structure, offset 4 is the
                        // interface type and offsets 8-15 the base address.
                        IPMIType = idata[si + 4];    //0sBMC Interface Type 1=kcs 2=smic 3=bt 
                        // Little-endian assembly: the byte at offset 15 goes in first and ends in
                        // the top byte. Bytes A3 0C followed by six zeros give 0x0CA3.
                        for (int n = 7; n >= 0; n--)
                        {
                            IPMIBaseAddress <<= 8;
                            IPMIBaseAddress += idata[si + 8 + n];
                        }
                        break;
                    }
                    // Skips the formatted part, then the inner loop runs to the first pair of zero
                    // bytes ending the string set; si++ leaves si on the second zero so the outer
                    // increment lands on the next structure's type byte.
                    si += idata[si + 1];
                    for (; si < idata.Length; si++)
                    {
                        if (idata[si] == 0 && idata[si + 1] == 0)
                        {
                            si++;
                            break;
                        }
                    }
                }
            }
            
            // A zero base keeps the default ports and skips GetBMCInfo, so IPv4Address, MACAddress
            // and BMCVersion are not set here.
            if (IPMIBaseAddress == 0) return; //;CMD=0xca3 DATA=0xca2
            // Only the low 16 bits become the port: base 0x0CA3 gives CMDport 0xCA3 and DATAport
            // 0xCA2.
            CMDport = (ushort)IPMIBaseAddress;
            DATAport = (ushort)(CMDport - 1);

            // First commands sent to the BMC; they need the ports set just above.
            GetBMCInfo();
        }

        /// <summary>
        /// Sends cmd up to five times, 100 ms apart, stopping at the first exchange whose data
        /// length equals outcount; success rests on length alone, so a reply of another length
        /// counts as a failed try. resp ends holding the last attempt's data, or null.
        /// </summary>
        private bool BMCCommand(byte[] cmd, string cmdname, int outcount, ref byte[] resp)
        {
            bool ret = false;
            int cc = 0;
            try
            {
                for (int n = 0; n < 5; n++)
                {
                    if (ipmi_cmd_mc(cmd, out resp, ref cc) == 0 )
                    {
                        if (resp.Length == outcount) { ret = true; break; }
                    }
                    Thread.Sleep(100);
                }
            }
            catch { ; }
            return ret;
        }
        /// <summary>
        /// Master Write-Read with bus byte 0x01: cmd[3] is the slave address, cmd[4] the read
        /// count, cmd[5] the register written before reading. Only a one-byte reply counts; data
        /// stays 255 when all five tries fail.
        /// </summary>
        internal override bool MasterRWGetByte(byte smb, byte reg, out byte data)
        {
            byte[] cmd = new byte[6] { NetFn_App, 0x52, 0x01, smb, 0x01, 0 };
            int cc = 0;
            byte[] resp = new byte[MAX_BUFFER_SIZE];

            data = MAX_BUFFER_SIZE;
            cmd[3] = smb;
            cmd[5] = reg;
            try
            {
                for (int n = 0; n < 5; n++)
                {
                    if (ipmi_cmd_mc(cmd, out resp, ref cc) == 0 )
                    {
                        if (resp.Length == 1) { data = resp[0]; return true; }
                    }
                    Thread.Sleep(100);
                }
            }
            catch { ; }
            return false;
        }
        /// <summary>
        /// Same framing with read count 2; the word is little-endian, so reply bytes 0x34, 0x12
        /// give 0x1234. data stays 0xFFFF when all tries fail.
        /// </summary>
        internal override bool MasterRWGetWord(byte smb, byte reg, out uint data)
        {
            byte[] cmd = new byte[6] { NetFn_App, 0x52, 0x01, smb, 0x02, 0 };
            int cc = 0;
            byte[] resp = new byte[MAX_BUFFER_SIZE];

            data = 0xFFFF;
            cmd[3] = smb;
            cmd[5] = reg;
            try
            {
                for (int n = 0; n < 5; n++)
                {
                    if (ipmi_cmd_mc(cmd, out resp, ref cc) == 0 )
                    {
                        if (resp.Length == 2) { data = resp[1]; data <<= 8; data += resp[0]; return true; }
                    }
                    Thread.Sleep(100);
                }
            }
            catch { ; }
            return false;
        }
        /// <summary>
        /// Read count 0 with register and data byte written; success is an exchange that returns no
        /// data bytes.
        /// </summary>
        internal override bool MasterRWSetByte(byte smb, byte reg, byte data)
        {
            byte[] cmd = new byte[7] { NetFn_App, 0x52, 0x01, smb, 0x00, 0x00, 0x00 };
            int cc = 0;
            byte[] resp = new byte[MAX_BUFFER_SIZE];

            cmd[3] = smb;
            cmd[5] = reg;
            cmd[6] = data;
            try
            {
                for (int n = 0; n < 5; n++)
                {
                    if (ipmi_cmd_mc(cmd, out resp, ref cc) == 0 )
                    {
                        if (resp.Length == 0) { return true; }
                    }
                    Thread.Sleep(100);
                }
            }
            catch { ; }
            return false;
        }
        /// <summary>
        /// Writes the register, then the word low byte first: 0x1234 goes out as 0x34, 0x12.
        /// </summary>
        internal override bool MasterRWSetWord(byte smb, byte reg, uint data)
        {
            byte[] cmd = new byte[8] { NetFn_App, 0x52, 0x01, smb, 0x00, 0x00, 0x00,0x00 };
            int cc = 0;
            byte[] resp = new byte[MAX_BUFFER_SIZE];

            cmd[3] = smb;
            cmd[5] = reg;
            cmd[6] = (byte)(data & 0xFF);
            cmd[7] = (byte)(data >> 8);
            try
            {
                for (int n = 0; n < 5; n++)
                {
                    if (ipmi_cmd_mc(cmd, out resp, ref cc) == 0 )
                    {
                        if (resp.Length == 0) { return true; }
                    }
                    Thread.Sleep(100);
                }
            }
            catch { ; }
            return false;
        }
        /// <summary>
        /// The skip flag is raised before the command, so the monitor loop stops polling even if
        /// the BMC fails to acknowledge; BMCCommand wants a reply with no data.
        /// </summary>
        internal override bool BMCSetPollingOFF()
        {
            byte[] cmd = new byte[4] { NetFn_OEM, 0x70, 0xDF, 0x00 };
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            SetIPMIMonitorSkipRunning = true;
            return BMCCommand(cmd, "SetPollingOFF", 0, ref resp);
        }
        /// <summary>
        /// Clears the skip flag first, so ThreadWork resumes on its next pass whatever the BMC
        /// answers.
        /// </summary>
        internal override bool BMCSetPollingON()
        {
            byte[] cmd = new byte[4] { NetFn_OEM, 0x70, 0xDF, 0x01 };
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            SetIPMIMonitorSkipRunning = false;
            return BMCCommand(cmd, "SetPollingON", 0, ref resp);
        }

        /// <summary>
        /// Fetches LAN parameters 3 and 5 on channel 1, then Get Device ID. In each LAN reply byte
        /// 0 is the parameter revision, so the address starts at index 1. BMCCommand's result is
        /// not tested: a missing or short reply makes the indexing throw, the catch ends the
        /// method, and the later strings stay unset.
        /// </summary>
        private void GetBMCInfo()
        {
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            byte[] cmdip = new byte[6] { NetFn_Transoort, 0x02, 0x01, 0x03, 0x00, 0x00 };
            byte[] cmdmac = new byte[6] { NetFn_Transoort, 0x02, 0x01, 0x05, 0x00, 0x00 };
            byte[] cmdver = new byte[2] { 0x06, 0x01 };
            try
            {
                BMCCommand(cmdip, "IPv4Address", 5, ref resp);
                IPv4Address = string.Format("{0}.{1}.{2}.{3}", resp[1], resp[2], resp[3], resp[4]);
                BMCCommand(cmdmac, "MACAddress", 7, ref resp);
                MACAddress = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", resp[1], resp[2], resp[3], resp[4], resp[5], resp[6]);
                BMCCommand(cmdver, "BMCVersion", 15, ref resp);
                // resp[2], resp[3] and resp[11] are the same three bytes i_initial reads at 5, 6
                // and 14, since its buffer still holds the three header bytes.
                BMCVersion = string.Format("{0:X2}.{1:X2}.{2:X2}", resp[2], resp[3], resp[11]);
            }
            catch { ; }
        }
        /// <summary>
        /// Single attempt with the same OEM framing as the polling methods; the reply is ignored.
        /// </summary>
        private void SetPolling(bool setting)
        {
            int cc = 0;
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            byte[] cmd = new byte[4] { NetFn_OEM, 0x70, 0xDF, 0x00 };
            if (setting) cmd[3] = 1;
            ipmi_cmd_mc(cmd, out resp, ref cc);
        }

        /// <summary>
        /// Asks for SDR info in the mode fdev names (nonzero device SDR, zero repository) and, on
        /// completion code 0xC1 or 0xD4, tries the other mode once. On success nret gets the count,
        /// fdev and fdevsdrs the mode that answered, and fReserveOK is set; otherwise the transport
        /// result, a completion code or -1 comes back.
        /// </summary>
        int GetSDRRepositoryInfo(ref int nret, ref int fdev)
        {
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            int ret;
            int cc = 0;
            int nres = 0;
            byte[] cmddev = new byte[2] { NetFn_Storage, 0x20 };
            byte[] cmdcsm = new byte[2] { NetFn_SensorEvent, 0x20 };

            nret = 0;
            // Set before sending, so a failure leaves the requested mode in the field for GetSDR.
            fdevsdrs = fdev;
            if (fdevsdrs != 0) { ret = ipmi_cmd_mc(cmdcsm, out resp, ref cc); }
            else {  ret = ipmi_cmd_mc(cmddev, out resp, ref cc);  }
            if (ret == 0xC1 || ret == 0xD4) cc = ret;
            else if (ret != 0) return ret;

            // The first attempt's completion code decides: 0 goes on, 0xC1 or 0xD4 switch mode,
            // any other code is returned as is.
            switch (cc)
            {
                case 0:
                    break;
                case 0xC1:
                case 0xD4:	/* needs device SDR access mode instead */
                    if (fdevsdrs != 0) //device sdr to sdr
					{
                        fdevsdrs = 0;
                        ret = ipmi_cmd_mc(cmddev, out resp, ref cc);
                    }
                    else //sdr to device sdr
					{
                        fdevsdrs = 1;
                        ret = ipmi_cmd_mc(cmdcsm, out resp, ref cc);
                    }
                    if (ret != 0)
                        return ret;
                    if (cc != 0)
                        return cc;
                    break;
                default:
                    return cc;
            }
            if (fdevsdrs != 0)
            {
                // Device mode: reply byte 0 is the count, and reserving is taken as supported.
                nres = resp[0];
                fReserveOK = 1;
            }
            else
            {
                try
                {
                    // Repository reply: byte 0 is the SDR version, bytes 1-2 the count low byte
                    // first, so 0x2A, 0x00 gives 42.
                    nres = resp[1] + (resp[2] << 8);	/* total number of SDRs */
					// Index 13 of this reply is the operation-support byte; bit 1 clear sets
					// fReserveOK to 0, so GetSDR sends pieces without first reserving.
					if ((resp[SDR01_ev_type] & 2) == 0)
                        fReserveOK = 0;
                    else
                        fReserveOK = 1;
                }
                catch { return -1; }
            }
            nret = nres;
            fdev = fdevsdrs;
            return 0;
        }
        /// <summary>
        /// Sends Get Device ID straight through WriteCMD and ReadResp, not ipmi_cmd_mc, so cmdget
        /// already carries the shifted NetFn (0x18) and the reply keeps its three header bytes
        /// (NetFn/LUN, command, completion code) before the data. Afterwards the SDR mode is
        /// probed, starting from repository mode.
        /// </summary>
        private void i_initial()
        {
            byte[] cmdget = new byte[2] { (byte)(NetFn_App << 2), 0x01 };//Vendor IANA
            byte[] responsedata;
            if (WriteCMD(cmdget) == true)
            {
                ReadResp(out responsedata);
                try
                {
                    // Manufacturer ID is three bytes little-endian at 9-11, product ID two at
                    // 12-13. A short reply throws and leaves the fields as they were; ThreadWork
                    // reads all three version bytes at zero as no BMC.
                    i_vendor_id = responsedata[9] + (responsedata[10] << 8) + (responsedata[11] << 16);
                    i_product_id = responsedata[12] + (responsedata[13] << 8);
                    BMC_Ver_Maj = responsedata[5];
                    BMC_Ver_Min = responsedata[6];
                    BMC_Ver_Min2 = responsedata[14];
                }
                catch { ; }
            }

            // The probe's mode is kept in fdevsdrs; the record count is dropped here.
            int nret = 0;
            int dev = 0;
            GetSDRRepositoryInfo(ref nret, ref dev);
        }

        /// <summary>
        /// Walks the repository from record 0, following each record's next ID until 0xFFFF or a
        /// record that names itself as next, and passes each record read without error to
        /// GetSDRType1, which appends to SDRbuf. SDRcount is reset first so the buffer refills from
        /// slot 0 on every walk.
        /// </summary>
        private void i_mysensor()
        {
            byte[] sdrdata = null;

            int recid, recnext, nret;
            recid = 0;
            recnext = 0;
            nret=-1;

            SDRcount = 0;
            int n = 0;

            while (recid != 0xFFFF)
            {
                nret = GetSDR(ref recid, ref recnext, out sdrdata);
                // A failed read that brought back no usable data ends the walk; if data came back
                // the record is skipped and the walk goes on to recnext.
                if (nret != 0)
                {
                    if (nret > 0)
                    {
                        // On 197 a fresh reservation is forced and the read retried once. A second
                        // 197 ends the walk.
                        if (nret == 197)
                        {
                            fDoReserve = 1;
                            fReserveOK = 1;
                            nret = GetSDR(ref recid, ref recnext, out sdrdata);
                            if (nret == 197) { sdrdata = null; }
                        }
                    }
                    if (sdrdata == null) break;
                    if (sdrdata.Length < 8) break;
                }
                if (nret == 0)
                {
                    if (sdrdata != null)
                    {
                        if (sdrdata.Length >= 8)
                        {
                            // Starting ID 0 is replaced by the first record's real ID from bytes
                            // 0-1, so the self-reference test compares real IDs: record 0x0001
                            // with next 0x0002 moves on to 2.
                            if (recid == 0) recid = sdrdata[0] + (sdrdata[1] << 8);
                            GetSDRType1(sdrdata, ref SDRbuf);
                        }
                    }
                }
                // A malformed record stops the walk even when partial data came back.
                if (nret == ERR_SDR_MALFORMED) break;

                // 0xFFFF in the next-ID field marks the last record.
                if (recnext == recid) recid = 0xFFFF;
                else recid = recnext;

                n++;
            }
        }
        /// <summary>
        /// Reads only record idx and, if it is a type 1 temperature, voltage or fan sensor, stores
        /// it in pointp[0], because SDRcount is set to 0 first. Otherwise pointp[0] keeps its
        /// defaults, including record_id 0, which callers test against Features.SDRIndex. The 197
        /// retry matches i_mysensor.
        /// </summary>
        private void i_mysensoridx(ref MainWindow.SDR01_STRUCT[] pointp, int idx)
        {
            byte[] sdrdata = null;

            int recid, recnext, nret;
            recid = idx;
            recnext = 0;

            SDRcount = 0;

            nret = GetSDR(ref recid, ref recnext, out sdrdata);
            if (nret != 0)
            {
                if (nret > 0)
                {
                    if (nret == 197)
                    {
                        fDoReserve = 1;
                        fReserveOK = 1;
                        nret = GetSDR(ref recid, ref recnext, out sdrdata);
                        if (nret == 197) { sdrdata = null; }
                    }
                }
                if (sdrdata == null) return;
                if (sdrdata.Length < 8) return;
            }
            if (nret == 0)
            {
                if (sdrdata != null)
                {
                    if (sdrdata.Length >= 8)
                    {
                        GetSDRType1(sdrdata, ref pointp);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the one-based position of the highest set bit among bits 0-14, or 0 when none is
        /// set: 0x12 gives 5, 0x01 gives 1.
        /// </summary>
        private int bitnum(int value)
        {
            int bit = 0;
            for (int n = 0; n < 15; n++)
            {
                if ((value & 0x01) != 0) bit = n + 1;
                value >>= 1;
            }
            return bit;
        }
        /// <summary>
        /// Integer power by repeated multiply or divide: expon(10, 3) is 1000, expon(10, -2) is
        /// 0.01, and y = 0 gives 1.
        /// </summary>
        private double expon(int x, int y)
        {
            int z;
            double ret = 1;
            if (y > 0) { for (z = 0; z < y; z++) ret *= x; }
            else if (y < 0) { for (z = 0; z > y; z--) ret /= x; }
            return ret;
        }
        /// <summary>
        /// Converts a raw byte with the linear formula of a type 1 record; other record types
        /// return raw unchanged. M and B are 10-bit: low 8 bits from bytes 24 and 26, top two from
        /// bits 7-6 of bytes 25 and 27. The nibble held in B_exp scales the whole result, M_exp
        /// only B. Example: M 2, B 10, byte 29 = 0xF1 gives B_exp -1, M_exp 1; raw 100 yields (200
        /// + 10 * 10) * 0.1 = 30.
        /// </summary>
        private double RawToFloat(byte raw, byte[] sdr01)
        {
            double res = raw;
            if (sdr01[SDR01_rectype] == 1)
            {
                int M = sdr01[SDR01_m] + ((sdr01[SDR01_m_t] & 0xc0) << 2);
                int B = sdr01[SDR01_b] + ((sdr01[SDR01_b_a] & 0xc0) << 2);
                // Sign extension from bit 9: 0x3FF becomes -1, 0x200 becomes -512.
                if ((B & (0x200)) != 0) B = B - 0x400;
                if ((M & (0x200)) != 0) M = M - 0x400;

                int B_exp = ((sdr01[SDR01_rx_bx] & 0xf0) >> 4);    //[ms bit 7....4 | ls bit 3....0]
                // 4-bit signed nibbles: 0xF becomes -1, 0x8 becomes -8.
                if ((B_exp & 0x8) != 0) B_exp = B_exp - 0x10;
                int M_exp = (sdr01[SDR01_rx_bx] & 0x0f);    //[ms bit 3....0 | ls bit 3....0]
                if ((M_exp & 0x8) != 0) M_exp = M_exp - 0x10;

                //* unit type of sensor reading */
                if ((sdr01[SDR01_sens_units] & 0xc0) == 0)
                    res = raw;
                else
                {
                    // Reached when bits 7-6 of the units byte are nonzero; the raw byte is then
                    // read as two's complement, so 0xF0 gives -16 and 0x7F stays 127.
                    int v;
                    if ((raw & 0x80) != 0) v = raw - 256;
                    else v = raw;
                    res = v;
                }

                // Order follows (M * x + B * 10^M_exp) * 10^B_exp.
                res = res * M;
                res = res + B * expon(10, M_exp);
                res = res * expon(10, B_exp);

                //  linearization */
                switch (sdr01[SDR01_linear])
                {
                    //LINEAR=0
                    case 0:
                    //LN          128
	                case 1:
	                //LOG10       129
	                case 2:
	                //LOG2        130
	                case 3:
	                //e           131
	                case 4:
	                //EXP10       132
	                case 5:
	                //EXP2        133
	                case 6:
                        // Codes 0 through 6 return the linear result unchanged.
                        break;
	                //RECIP       134
	                case 7:
                        // Only code 7 changes the value, taking the reciprocal; the guard tests
                        // raw, not the converted result.
                        if (raw != 0) res = 1 / res; //RECIP
                        break;
	                //SQR         135
	                case 8:
                    //CUBE        136
	                case 9:
	                //SQRT        137
	                case 10:
	                //CUBERT      138
	                case 11:
                    // Codes 8-11 and any other value also leave the linear result unchanged.
                    default:
                        break;
	                }
            }

            return res;
        }
        /// <summary>
        /// Get Sensor Thresholds: copies the first 7 reply bytes, [0] the readable mask, then lower
        /// non-critical, lower critical, lower non-recoverable, upper non-critical, upper critical,
        /// upper non-recoverable. Returns -2 for no or short reply, else a nonzero transport result
        /// or completion code, else 0.
        /// </summary>
        private int GetSensorThresholds(byte sens_num, ref byte[] thr_data)
        {
            byte[] resp;
            int i, len;
            byte[] cmd = new byte[3] { NetFn_SensorEvent, 0x27, sens_num } ;   //0x27=Get Sensor Thresholds
            int nret = -1;
            int cc = 0;

            nret=ipmi_cmd_mc(cmd, out resp, ref cc);
            // A null reply is tested before nret, so a transport failure also comes back as -2.
            if (resp == null) return -2;
            len = resp.Length;
            if (nret != 0) return nret;
            if (cc != 0) return cc;
            if (len < 6 + 1) return -2;
            if (len > 7) len = 7;
            for (i = 0; i < len; i++) thr_data[i] = resp[i];
            return 0;
        }
        /// <summary>
        /// Only a type 1 record with reading type 1 gets its thresholds fetched into threshbuf and
        /// a 0 result; any other record, or null or empty arguments, return -1 and leave threshbuf
        /// as passed, which GetSDRType1 then treats as no thresholds.
        /// </summary>
        private int decode_sensor_eldeto(byte[] sdr, byte[] reading, ref byte[] pstring, int slen, ref byte[] threshbuf)
        {
            int j;
            int ret = -1;

            byte num, ev_type;
            byte[] thres_data = new byte[7];

            if (sdr == null || reading == null) return ret;
            if (pstring == null || slen == 0) return ret;

            // Offset 7 is the same position as SDR01_sens_num.
            num = sdr[7];                //Sens_Num
            ev_type = sdr[SDR01_ev_type];   //ev_type

            if (sdr[SDR01_rectype] == 1 && ev_type == 0x01)
            {
                ret = GetSensorThresholds(num, ref thres_data);    //IPMI_CMD_GET_SENSOR_THRESHOLDS
                if (ret != 0) return ret;

                for (j = 0; j < 7; j++) threshbuf[j] = thres_data[j];
                RawToFloat(reading[0], sdr);
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Turns one record into the SDR01_STRUCT at sdrbuf[SDRcount]: reads the current value,
        /// sets status from the thresholds, converts the critical limits, then advances SDRcount.
        /// Records of any type but 1 return before anything is touched.
        /// </summary>
        private void GetSDRType1(byte[] sdr01, ref MainWindow.SDR01_STRUCT[] sdrbuf)
        {
            byte status = 0;
            int i;
            double val=-1;

            if (sdr01[3] != 1) return;
            byte[] reading = new byte[4];
            byte[] threahold = new byte[7];
            byte[] idBuf = new byte[32];
            byte[] idOrg = new byte[50];

            int start = SDR01_id_string;                      //48;				//start of ID String					
            // Byte 4 counts the bytes after the 5-byte header, so stop is the full record length;
            // a record ending before byte 48 is skipped. Byte 4 = 0x2F gives stop 52 and a 4-byte
            // ID.
            int stop = sdr01[4] + 5;					//stop = length + 5 					
            if ((start > stop)) return;
            int idmetric_len = stop - start;

            if (idmetric_len >= idBuf.Length) idmetric_len = idBuf.Length - 1;//ID String
            if (idmetric_len <= 0) idmetric_len = 16;

            //Check buffer overrun!!!
            if (idmetric_len > 32) return;
            for (i = 0; i < (idmetric_len) && start + i < sdr01.Length; i++) idBuf[i] = sdr01[start + i];//ID String
            // A shorter ID is padded with spaces to 16 and zero-terminated: a 4-byte ID gets 12
            // spaces and its terminator at idBuf[16].
            for (i = idmetric_len; i < 16; i++) { idBuf[i] = 0x20; idmetric_len++; }
            idBuf[idmetric_len] = 0;

            // val keeps -1 unless the reading succeeds and passes every check below; callers treat
            // -1 as unreadable.
            if (GetSensorReading(sdr01[7], ref reading) == 0)
            {
                // i first gets the highest set bit among the six threshold-state bits of
                // reading[2], then is overwritten for the special cases; later code only tests for
                // 0x2C.
                int mask = (reading[2] & 0x3f);
                i = bitnum((UInt16)mask);

                if ((reading[1] & 0x20) != 0)           //sensor is disabled
                    i = 0x07;	/* no thresholds */	
                else if ((reading[1] & 0xC0) == 0)	    /* if sensor does not scan */	   
                {
                    // A sensor that isn't scanning gets val 0 and code 0x2C, which later turns
                    // status 1 into status 2.
                    i = 0x2c;
                    val=0;		/* cant read it, not scanning */
                }
                else if (sdr01[SDR01_sens_units] == 0xC0)
                    i = 0x2A;
                else if (reading[2] == 0xC7)
                    i = 0x0A;		/* functionality offline */
                else val = RawToFloat(reading[0], sdr01);
            }
            // Status stays 0 unless a value was read, thresholds came back, the value isn't
            // exactly 192, and one of the mask patterns below holds.
            if (val != -1 && decode_sensor_eldeto(sdr01, reading, ref idOrg, idOrg.Length, ref threahold) == 0 && val != 192)
            {
                // Mask 0x3F, all six readable: they must rise in order from lower non-recoverable
                // through lower critical, lower non-critical, upper non-critical and upper
                // critical to upper non-recoverable.
                if (threahold[0] == 0x3f && threahold[6] >= threahold[5] && threahold[5] >= threahold[4] && threahold[4] >= threahold[1] && threahold[1] >= threahold[2] && threahold[2] >= threahold[3])
                {
                    status = 1;   //normal
                    if (i == 0x2c)  status = 2;  //normal
                }
                else if (threahold[0] == 0x36 && threahold[6] >= threahold[5] && threahold[5] >= threahold[2])
                {
                    // Mask 0x36 (lower critical, lower non-recoverable, upper critical, upper
                    // non-recoverable): only upper non-recoverable ≥ upper critical ≥ lower
                    // critical is checked.
                    status = 1;   //normal
                    if (i == 0x2c)  status = 2;  //normal

                }
                else if (threahold[0] == 0x12 && threahold[5] >= threahold[2])
                {
                    // Mask 0x12, lower and upper critical only: upper must be at least lower.
                    status = 1;  //normal
                    if (i == 0x2c) status = 2;  //normal
                }
                else if (threahold[0] == 0x02)
                {
                    // Mask 0x02, lower critical only, is accepted without comparison.
                    status = 1;  //normal
                    if (i == 0x2c)
                    {
                        status = 2; //normal
                    }
                }
            }
            // At most MAX_SDR_COUNT entries (the size of SDRbuf) are kept, and only sensor types 1,
            // 2 and 4 (temperature, voltage, fan in the callers).
            if (SDRcount < Features.MAX_SDR_COUNT)
            {
                if (sdr01[12] == 1 || sdr01[12] == 2 || sdr01[12] == 4)
                {
                    // Mask bit 4 (upper critical readable) gives hi_crit from threahold[5], bit 1
                    // gives lo_crit from threahold[2]; -1 marks a limit that is absent.
                    if ((threahold[0] & 0x10) != 0)
                        sdrbuf[SDRcount].hi_crit = RawToFloat(threahold[5], sdr01);
                    else sdrbuf[SDRcount].hi_crit = -1;
                    if ((threahold[0] & 0x02) != 0)
                        sdrbuf[SDRcount].lo_crit = RawToFloat(threahold[2], sdr01);
                    else sdrbuf[SDRcount].lo_crit = -1;

                    sdrbuf[SDRcount].status = status;
                    // Record ID is little-endian in bytes 0-1.
                    sdrbuf[SDRcount].record_id = (UInt16)(sdr01[0] + (sdr01[1] << 8));
                    sdrbuf[SDRcount].sensor_type = sdr01[12];
                    sdrbuf[SDRcount].sensor_num = sdr01[7];
                    sdrbuf[SDRcount].val = val;
                    // idstr is the 16 bytes from offset 48 read as ASCII, fewer if the record is
                    // shorter, independent of the padded idBuf built above.
                    sdrbuf[SDRcount].idstr = Encoding.ASCII.GetString(sdr01.Skip(48).Take(16).ToArray());

                    SDRcount += 1;
                }
            }
        }

        /// <summary>
        /// Get Sensor Reading: a normal reply must be exactly 3 bytes (reading, flags, threshold
        /// state). With flag bit 5 set the reading is unavailable: only the flags are copied, state
        /// is forced to 0x40 and sens_data[0] keeps what it held. Returns 0, -1 for a missing or
        /// wrong-length reply, or the transport result or completion code.
        /// </summary>
        private int GetSensorReading(byte sens_num, ref byte[] sens_data)
        {
            byte[] resp;
            int i, len;
            byte[] cmd = new byte[3] { NetFn_SensorEvent, 0x2D, (byte)sens_num };   //0x2D = Get Sensor Reading
            int nret = -1;
            int cc = 0;

            nret = ipmi_cmd_mc(cmd, out resp, ref cc);
            if (resp == null) return -1;
            len = resp.Length;
            // The completion code is folded into nret so one test covers both.
            if (nret == 0 && cc != 0) nret = cc;
            if (nret != 0) return nret;

            try
            {
                if ((resp[1] & 0x20) != 0)  //data unavailable ; The last received reading cannot be returned
                {
                    sens_data[1] = resp[1];
                    sens_data[2] = 0x40;
                }
                else//normal
                {
                    if (len != 3) return -1;
                    for (i = 0; i < len; i++) sens_data[i] = resp[i];
                }
            }
            catch { return -1; }
            return 0;
        }
        
        /// <summary>
        /// Sends a reserve command, in the mode fdev names, only while fDoReserve is 1; on success
        /// the 2-byte ID is cached in resid and fDoReserve cleared. res_id gets the cached ID in
        /// every case, possibly from an earlier reservation or zeros, while the result tells
        /// whether this call's reserve worked (0 when none was needed).
        /// </summary>
        private int sdr_get_reservation(ref byte[] res_id, int fdev)
        {
            byte[] resp = new byte[MAX_BUFFER_SIZE];
            int ret = -1;
            int cc = 0;

            if (fDoReserve == 1)
            {
                if (fdev != 0)
                {
                    byte[] cmd = new byte[2] { NetFn_SensorEvent, 0x22 };	/* Reserve Device SDR Repository */
                    ret = ipmi_cmd_mc(cmd, out resp, ref cc);
                }
                else
                {
                    byte[] cmd = new byte[2] { NetFn_Storage, 0x22 };	/* Reserve SDR Repository */				   
                    ret = ipmi_cmd_mc(cmd, out resp, ref cc);
                }
                if (ret == 0 && cc != 0) ret = cc;
                if (ret == 0)
                {
                    // A reply shorter than 2 bytes gives -1 and leaves the cached ID unchanged.
                    try {resid[0] = resp[0]; resid[1] = resp[1]; } catch { ret = -1; }
                }

                if (ret == 0) fDoReserve = 0;
            }
            else
            {
                ret = 0;
            }
            res_id[0] = resid[0]; res_id[1] = resid[1];
            return ret;
        }

        /// <summary>
        /// Reads one whole record in pieces: each Get SDR asks for len bytes at offset off of
        /// record recid, and each reply carries the next record's ID in its first two bytes, then
        /// data. The first reply gives the record size, which bounds the later pieces. Returns 0, a
        /// transport result, a completion code, -1 or ERR_SDR_MALFORMED, with buf filled whenever
        /// the loop finishes or breaks.
        /// </summary>
        private int GetSDR(ref int recid, ref int recnext, out byte[] buf)
        {
	        int i;
	        int off;
            int len;
            int rlen;
            byte[] sdrdata = new byte[MAX_BUFFER_SIZE + SZCHUNK];
            byte[] resp = null;
	        int nret = -1;
            int cc = 0;
            int chunk = SZCHUNK;

            int sdr_size = MAX_BUFFER_SIZE;
            // This local resid starts at zeros and is filled only when fReserveOK is nonzero;
            // otherwise pieces go out with reservation bytes 0, 0.
            byte[] resid = new byte[2];

            byte[] cmd = new byte[8] { NetFn_Storage, 0x23, 0x00, 0x00, 0x00, 0x00, 0x00, SZCHUNK };    /* Get SDR command*/
            if (fdevsdrs != 0) { cmd[0] = NetFn_SensorEvent; cmd[1] = 0x21; }    /* Get Device SDR command*/
            byte[] c;

            buf = null;
            if (fReserveOK != 0)
            {
                nret = sdr_get_reservation(ref resid, fdevsdrs);    /* Reserve SDR Repository */
                // Clearing fReserveOK means only the first GetSDR after the flag is set again
                // reserves.
                if (nret == 0) fReserveOK = 0;
            }
            //Get partial sdr data of 16 bytes each
            for (i = 0; i < sdr_size; )
            {
                off = i;
                len = chunk;
                if (i + chunk > sdr_size) len = sdr_size - i;

                // Each request is built on a fresh copy: reservation, record ID low then high,
                // offset, count.
                c = (byte[])cmd.Clone();
                c[2] = resid[0]; c[3] = resid[1];
                c[4] = (byte)(recid & 0xFF);    //every record ids are different, lowb ids,hight b ids
                c[5] = (byte)((recid & 0xFF00) >> 8);
                c[6] = (byte)off;
                c[7] = (byte)len;
                nret = ipmi_cmd_mc(c, out resp, ref cc);
                if (resp != null) { rlen = resp.Length; }
                else { rlen = 0; }
                try
                {
                    // If the first 16-byte piece is refused with 0xCA, continue leaves i at 0 and
                    // the next pass asks for 6 bytes.
                    if (i == 0 && cc == 0xCA && len == SZCHUNK)
                    {
                        chunk = 6;
                        continue;
                    }
                    // Beyond the first piece, 0xC8 and 0xCA are taken as success and the length
                    // test below decides how much data arrived.
                    if (i > chunk)
                    {
                        if (nret == -3) nret = 0;
                        if (cc == 0xC8 || cc == 0xCA) cc = 0;
                    }
                    if (nret != 0) return nret; 
                    if (cc != 0) return cc;
                    // A reply shorter than len + 2 keeps the bytes that came, moves the record's
                    // end to this point so the loop ends, and marks the result malformed while
                    // still returning data: asking 16 at offset 32 and getting 10 bytes keeps 8
                    // and sets sdr_size to 40.
                    if (rlen < (len + 2))
                    {
                        if (rlen >= 2) len = rlen - 2;
                        else len = 0;
                        sdr_size = i + len;
                        nret = ERR_SDR_MALFORMED;
                    }
                    // Keeps the copy inside sdrdata.
                    if (i + len > MAX_BUFFER_SIZE)
                    {
                        nret = ERR_SDR_MALFORMED;
                        return nret;
                    }
                    for (int x = 0; x < len; x++) sdrdata[i + x] = resp[x + 2];    //resp Skip 2Bytes = next recordid

                    // Only the first piece sets recnext and the size; resp[6] is record byte 4,
                    // since data starts at resp[2].
                    if (i == 0 && rlen >= 5)
                    {
                        recnext = resp[0] + (resp[1] << 8); //Next Record ID
                        sdr_size = resp[6] + 5;             //data size = full record size +5
                        if (sdr_size > MAX_BUFFER_SIZE) sdr_size = MAX_BUFFER_SIZE;
                    }
                    i += (int)len;
                }
                catch { nret = -1; break;  }
            }
            if (sdr_size > MAX_BUFFER_SIZE)
            {
                nret = ERR_SDR_MALFORMED;
                return nret;
            }
            // The copy also runs after the catch breaks the loop, so a -1 result can come with
            // data.
            buf = new byte[sdr_size];
            for (int x = 0; x < sdr_size; x++)
            {
                buf[x] = sdrdata[x];
            }

            return nret;
        }

        /// <summary>
        /// KCS read phase after WriteCMD: in read state each byte is taken from DATAport once OBF
        /// is set and acknowledged by writing 0x68; idle state ends the reply after one dummy byte
        /// is discarded; any other state runs up to three abort rounds and returns what was
        /// collected. resp gets exactly count bytes.
        /// </summary>
        private int ReadResp(out byte[] resp)
        {
            uint data;
            uint temp16;
            int count = 0;

            byte[] buf = new byte[MAX_BUFFER_SIZE];
            while (true)
            {
                // IBF (bit 1) must clear before the state bits mean anything.
                if (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) continue;   //wait IBF clear

                // Bits 7-6 give the state: 0x40 read, 0x00 idle, anything else is handled as
                // error.
                if ((data & 0xC0) == 0x40)          //read state
                {
                    while (((data = WinIO.GetIO(CMDport)) & 0x01) == 0) ;//wait OBF
                    buf[count++] = (byte)WinIO.GetIO(DATAport);
                    WinIO.SetIO(DATAport, 0x68);//read next byte
                }
                else if ((data & 0xC0) == 0x00)     //idle state
                {
                    while (((data = WinIO.GetIO(CMDport)) & 0x01) == 0) ;//wait OBF
                    WinIO.GetIO(DATAport);
                    break;
                }
                else                                //error state
                {
                    // Each abort round writes 0x60 to CMDport, clears OBF, writes 0 to DATAport,
                    // and if the BMC enters read state takes one byte and echoes it; reaching idle
                    // ends the rounds.
                    for (int i = 0; i < 3; i++)
                    {
                        while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;//wait IBF clear
                        WinIO.SetIO(CMDport, 0x60); //abort
                        while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;
                        WinIO.GetIO(DATAport);
                        WinIO.SetIO(DATAport, 0);
                        while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;
                        if ((data & 0xC0) == 0x40)
                        {
                            while (((data = WinIO.GetIO(CMDport)) & 0x01) == 0) ;//wait OBF
                            temp16 = WinIO.GetIO(DATAport);
                            WinIO.SetIO(DATAport, temp16);
                            while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;
                            if ((data & 0xC0) == 0x00)
                            {
                                while (((data = WinIO.GetIO(CMDport)) & 0x01) == 0) ;
                                WinIO.GetIO(DATAport);
                                break;
                            }
                        }
                    }
                    break;
                }
                if (count > MAX_BUFFER_SIZE) break;
            }
            resp = new byte[count];
            for (int i = 0; i < count; i++) resp[i] = buf[i];
            return count;
        }

        /// <summary>
        /// KCS write phase: 0x61 to CMDport, every byte but the last to DATAport, 0x62, then the
        /// last byte; after each step IBF must clear and the state must be write (0x80), or false
        /// is returned with no abort. Get Device ID {0x18, 0x01}: 0x18 goes in the loop, 0x01 after
        /// 0x62.
        /// </summary>
        private bool WriteCMD(byte[] buf)
        {
            // Reads DATAport to clear OBF before starting, as is done again after each byte.
            WinIO.GetIO(DATAport);
            WinIO.SetIO(CMDport, 0x61);//write start

            uint data;
            while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;  //wait IBF clear
            if ((data & 0xC0) != 0x80)
            { return false; }                                      //0xC0=1100 0000 !=0x80
            WinIO.GetIO(DATAport);

            int i;
            for (i = 0; i < buf.Length - 1; i++)
            {
                WinIO.SetIO(DATAport, buf[i]);
                while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;
                if ((data & 0xC0) != 0x80) { return false; }
                WinIO.GetIO(DATAport);
            }

            WinIO.SetIO(CMDport, 0x62); //write end
            while (((data = WinIO.GetIO(CMDport)) & 0x02) != 0) ;
            if ((data & 0xC0) != 0x80) { return false; }
            WinIO.GetIO(DATAport);

            // No wait follows the last byte; ReadResp begins by waiting for IBF to clear.
            WinIO.SetIO(DATAport, buf[i]);
            return true;
        }

        /// <summary>
        /// Sends cmd with the NetFn moved into the upper six bits (LUN 0) and strips the 3-byte
        /// header (NetFn/LUN, command, completion code) from the reply. Returns 0 whenever the
        /// exchange completes, whatever the completion code, which goes to cc. Any exception,
        /// including a reply shorter than 3 bytes, returns -1 with resp null and cc unchanged.
        /// </summary>
        private int ipmi_cmd_mc(byte[] cmd, out byte[] resp, ref int cc)
        {
            int ret = -1;
            byte[] buflocal;      //Read out local buf ,buflocal1(6C),buflocal2(6D),buflocal3(18:temp1 highlimit), buflocal4(cc)
            // The clone keeps the caller's array unshifted; callers resend the same array up to
            // five times, and shifting in place would turn 0x06 into 0x18 and then 0x60.
            cmd = (byte[])cmd.Clone();
            cmd[0] <<= 2;
            resp = null; 
            try
            {
                if (WriteCMD(cmd))
                {
                    ReadResp(out buflocal);
                    cc = buflocal[2];  //CC(buf4)
                    resp = new byte[buflocal.Length - 3];
                    //Shift 3 bytes for data output (getcmd DR Rec out buflocal1)(6C...)
                    for (int n = 3; n < buflocal.Length; n++) resp[n - 3] = buflocal[n];     //ver:18,19,1A(15-11)
                    ret = 0;
                }
            }
            catch { ret = -1; }
            return ret;
        }

        /// <summary>
        /// Serves the head of ForceUpdateId only. It is removed after a positive voltage
        /// reading with nonzero status, or otherwise once the scan ends.
        /// </summary>
        private void ForceUpdateFirst()
        {
            try
            {
                // This local SDRcount equals i on every pass: the slot in SDRIDstrings2 and the
                // index into sensor.Sensors.
                int SDRcount = 0;
                for (int i = 0; i < Features.MAX_SDR_COUNT; i++)
                {
                    if (MainWindow.MainWin.stop == true) break;
                    Features.SDRIDtype2 id = Features.SDRIDstrings2[i];
                    if (id == null) break;
                    // Only the first slot whose ID string matches is handled, with up to three
                    // reads.
                    if (id.id == ForceUpdateId[0])
                    {
                        for (int x = 0; x < 3; x++)
                        {
                            pointp = new MainWindow.SDR01_STRUCT[1];
                            DateTime gettime = DateTime.Now;
                            i_mysensoridx(ref pointp, id.recid);
                            TimeSpan timespan = new TimeSpan(DateTime.Now.Ticks - gettime.Ticks);
                            // A read that took under a second is followed by a 150 ms pause before
                            // the next BMC command.
                            if (timespan.TotalSeconds < 1) Thread.Sleep(150);
                            byte t = pointp[0].sensor_type;
                            double val = pointp[0].val;
                            byte bstatus = pointp[0].status;

                            if (Features.SDRIndex.Contains((int)pointp[0].record_id))
                            {
                                // Together the two tests pass status > 0 with val ≥ 0, or status ≤
                                // 0 with val = -1; the voltage branch then needs status > 0 and
                                // val > 0.
                                if (bstatus > 0 || val == -1)
                                {
                                    if (bstatus <= 0 || val >= 0)
                                    {
                                        if (t == 2) //Voltage
                                            if (bstatus > 0 && val > 0)
                                            {
                                                sensor.Sensors[SDRcount] = val;
                                                Features.FeatureSetting.IPMIUpdateVoltageItem(SDRcount);

                                                lock (ForceUpdateId)
                                                {
                                                    ForceUpdateId.RemoveAt(0);
                                                }
                                                return;
                                            }
                                    }
                                }
                            }
                        }
                    }
                    SDRcount += 1;
                }
                // Reached when no slot matched or three reads gave no usable voltage; dropping the
                // head lets ThreadWork, which calls this while the list is non-empty, move on.
                lock (ForceUpdateId)
                {
                    if (ForceUpdateId.Count > 0) ForceUpdateId.RemoveAt(0);
                }
            }
            catch (Exception) { ; }
        }

        /// <summary>
        /// One polling pass over the slots of Features.SDRIDstrings2: re-reads each record by ID
        /// and writes accepted temperature, fan and voltage values into sensor.Sensors at the slot
        /// index, logging a warning once per slot. It stops at the first empty slot, when stop is
        /// set, or as soon as a forced update is queued.
        /// </summary>
        private void ReadingSDR()
        {
            try
            {
                // SDRcount only advances at the loop's end, so the i-- retries keep it equal to i.
                int SDRcount = 0;
                for (int i = 0; i < Features.MAX_SDR_COUNT; i++)
                {
                    if (MainWindow.MainWin.stop == true) break;
                    Features.SDRIDtype2 id = Features.SDRIDstrings2[i];
                    if (id == null || ForceUpdateId.Count > 0) break;
                    try
                    {
                        pointp = new MainWindow.SDR01_STRUCT[1];
                        DateTime gettime = DateTime.Now;
                        i_mysensoridx(ref pointp, id.recid);
                        TimeSpan timespan = new TimeSpan(DateTime.Now.Ticks - gettime.Ticks);
                        // Pacing between BMC reads, as in ForceUpdateFirst.
                        if (timespan.TotalSeconds <= 1) Thread.Sleep(150);
                    }
                    catch { ; }
                    byte t = pointp[0].sensor_type;
                    double val = pointp[0].val;
                    byte status = pointp[0].status;

                    if (Features.SDRIndex.Contains((int)pointp[0].record_id))
                    {
                        // Same two-test filter as ForceUpdateFirst.
                        if (status > 0 || val == -1)
                        {
                            if (status <= 0 || val >= 0)
                            {
                                if (t == 1)     //Temperature
                                {
                                    // A temperature with status ≤ 0 that differs from the last
                                    // accepted value is read again up to three times via i--: last
                                    // 40, new 55 with status 0 gives three more reads, and the
                                    // fourth is taken as it is.
                                    if (status <= 0 && val != SensorLastVal[i])
                                    {
                                        if (SensorRretry[i] < 3)
                                        {
                                            SensorRretry[i]++;
                                            i--;
                                            continue;
                                        }
                                    }
                                    // Reset after acceptance so the next pass allows three retries
                                    // again.
                                    SensorRretry[i] = 0;
                                    SensorLastVal[i] = val;

                                    sensor.Sensors[SDRcount] = val;
                                    if (pointp[0].idstr == "CPU Temp")
                                        sensor.TEMPERATURE_CPU = (uint)val;
                                    // Logged only while the slot's SDRSensorEvent flag is false,
                                    // for values above the warning and up to 105; this code never
                                    // clears the flag.
                                    if (val <= 105 && val > id.warning && id.warning > 0)
                                        if (Features.SDRSensorEvent[SDRcount] == false)
                                        {
                                            Features.SDRSensorEvent[SDRcount] = true;
                                            IPMIlog.WriteLogDebug(string.Format("{0} = {1:0}°C > {2:0}°C", id.id, val, id.warning));
                                        }
                                }
                                else if (t == 4) //Fan
                                {
                                    // Fans are also re-read when status > 0 but the value is 0.
                                    if ((status <= 0 && val != SensorLastVal[i]) || (status > 0 && val == 0))
                                    {
                                        if (SensorRretry[i] < 3)
                                        {
                                            SensorRretry[i]++;
                                            i--;
                                            continue;
                                        }
                                    }
                                    // After three retries, a status > 0 reading of 0 is stored as
                                    // 0.1.
                                    if (SensorRretry[i] == 3)
                                        if (status > 0 || val != -1)
                                            if (status > 0 && val == 0) val = 0.1;

                                    SensorRretry[i] = 0;
                                    SensorLastVal[i] = val;

                                    sensor.Sensors[SDRcount] = val;

                                    if (val < id.warning && id.warning > 0)
                                        if (Features.SDRSensorEvent[SDRcount] == false)
                                        {
                                            Features.SDRSensorEvent[SDRcount] = true;
                                            // The clamp affects only the logged text, not the
                                            // stored value.
                                            if (val < 0) val = 0;
                                            IPMIlog.WriteLogDebug(string.Format("{0} = {1:0} RPM < {2:0} RPM", id.id, val, id.warning));
                                        }
                                }
                                else if (t == 2) //Voltage
                                    if (status > 0 && val > 0) { sensor.Sensors[SDRcount] = val; }
                            }
                        }
                    }
                    SDRcount += 1;
                }
            }
            catch { ; }
        }

        /// <summary>
        /// Copies the last walk's SDRbuf entries into MainWindow.MainWin.sdr01 and adds any record
        /// ID not yet present at the first empty slot of SDRIDstrings2, mapping ID to slot in
        /// SDRIndex. Slots already present are not refreshed, so names and limits come from the
        /// first walk that saw the record. Then recounts voltage, fan and temperature entries and
        /// returns the number of filled slots.
        /// </summary>
        private int ParseSDRbyString()
        {
            int count;
            int e;
            int i;
            bool found;

            for (e = 0; e < this.SDRcount; e++)
            {
                MainWindow.MainWin.sdr01[e] = this.SDRbuf[e];
                found = false;
                i = 0;
                // i ends on the matching slot, or on the first null slot, which is the one filled
                // below.
                foreach (Features.SDRIDtype2 id in Features.SDRIDstrings2)
                {
                    if (id == null) break;
                    if (id.recid == MainWindow.MainWin.sdr01[e].record_id)
                    {
                        found = true;
                        break;
                    }
                    i += 1;
                }

                if (found == false)
                {

                    Features.SDRIDstrings2[i] = new Features.SDRIDtype2();
                    Features.SDRIDstrings2[i].status = MainWindow.MainWin.sdr01[e].status;
                    Features.SDRIDstrings2[i].sensortype = (Features.SDRSensorType)MainWindow.MainWin.sdr01[e].sensor_type;
                    Features.SDRIDstrings2[i].id = MainWindow.MainWin.sdr01[e].idstr;
                    Features.SDRIDstrings2[i].recid = MainWindow.MainWin.sdr01[e].record_id;
                    Features.SDRIDstrings2[i].highlimit = MainWindow.MainWin.sdr01[e].hi_crit;
                    Features.SDRIDstrings2[i].lowlimit = MainWindow.MainWin.sdr01[e].lo_crit;
                    Features.SDRIndex.Add(Features.SDRIDstrings2[i].recid, i);
                }
            }

            count = 0;
            // Counts are rebuilt from zero on every call.
            IPMI.VoltCount = IPMI.FanCount = IPMI.TempCount = 0;
            foreach (Features.SDRIDtype2 id in Features.SDRIDstrings2)
            {
                if (id == null) break;
                if (id.sensortype == Features.SDRSensorType.Voltage) IPMI.VoltCount += 1;
                if (id.sensortype == Features.SDRSensorType.Fan) IPMI.FanCount += 1;
                if (id.sensortype == Features.SDRSensorType.Temperature) IPMI.TempCount += 1;
                count += 1;
            }
            return count;

        }

        /// <summary>
        /// Monitor thread body: probes the BMC, fills the sensor table with three walks, then
        /// loops: forced updates first, otherwise one polling pass, an 800 ms pause and a fresh
        /// walk.
        /// </summary>
        private void ThreadWork()
        {
            for (int i = 0; i < 3; i++)
            {
                if (MainWindow.MainWin.stop == true) break;
                i_initial();
                // All three version bytes at zero, including when no reply came, counts as no BMC;
                // up to three tries one second apart.
                if (BMC_Ver_Maj + BMC_Ver_Min + BMC_Ver_Min2 == 0) Thread.Sleep(1000);
                else break;
            }
            if (BMC_Ver_Maj + BMC_Ver_Min + BMC_Ver_Min2 == 0)
            {
                if (MainWindow.MainWin.UpdateBiosRunning == false)
                {
                    // Shutdown is posted to the UI dispatcher because this is not the UI thread;
                    // it is skipped while a BIOS update runs.
                    Action<string> action = delegate (string _m)
                    {
                        Application.Current.Shutdown();
                    };
                    MainWindow.MainWin.Dispatcher.BeginInvoke(action, DispatcherPriority.Send, new object[] { "" });
                }
                // No BMC answered: the thread ends here, so nothing waits for it to pause.
                IPMI.IsIPMIMonitorRunning = false;
                IPMI.IPMIMonitorThread = null;
                return;
            }
            // Three full walks one second apart fill SDRIDstrings2 before polling; each walk only
            // adds records not yet present.
            for (int i = 0; i < 3; i++)
            {
                if (MainWindow.MainWin.stop == true) break;
                i_mysensor();
                ParsedSDRcount = ParseSDRbyString();
                Thread.Sleep(1000);
            }

            while (true)
            {
                // While polling is switched off the loop only clears IsIPMIMonitorRunning and
                // checks again without pausing; the stop flag is tested only after the skip flag
                // drops.
                if (SetIPMIMonitorSkipRunning == true)
                {
                    IsIPMIMonitorRunning = false;
                    continue;
                }
                if (MainWindow.MainWin.stop == true) break;

                // ForceUpdateFirst serves one queued ID per pass, so the list is drained before
                // polling resumes.
                if (ForceUpdateId.Count > 0)
                {
                    ForceUpdateFirst();
                    continue;
                }

                ReadingSDR();

                // A forced update queued during the pass skips the pause and rescan so it is
                // served next.
                if (ForceUpdateId.Count <= 0)
                {

                    Thread.Sleep(800);
                    i_mysensor();
                    ParsedSDRcount = ParseSDRbyString();
                }
            }

            // Reached only when the stop flag ends the loop.
            IPMI.IPMIMonitorThread = null;
        }

        /// <summary>
        /// Must run before ThreadWork reads sensor and IPMIlog, which are taken from the main
        /// window here. The thread is a background STA thread at highest priority, so it won't keep
        /// the process alive; it is returned and also stored in IPMIMonitorThread.
        /// </summary>
        public override Thread Monitor()
        {
            IPMIlog = MainWindow.MainWin.IPMIlog;
            sensor = MainWindow.MainWin.sensor;
            verstr = (string)INIFile.ReadValue("Info", "Ver", IPMIPage.ipmipage.cfgini);
            IPMIMonitorThread = new Thread(ThreadWork);
            IPMIMonitorThread.IsBackground = true;
            IPMIMonitorThread.SetApartmentState(ApartmentState.STA);
            IPMIMonitorThread.Priority = ThreadPriority.Highest;
            IPMIMonitorThread.Start();
            return IPMIMonitorThread;
        }
    }
}
