using System.Collections.Generic;
using System.Threading;

namespace VellaTia.IPMI
{
    /// <summary>
    /// Base for one way of talking to the BMC. Monitor starts the thread that reads the sensor
    /// records into MainWindow.sensor.Sensors.
    /// </summary>
    public abstract class IPMI
    {
        public static Thread IPMIMonitorThread;
        /// <summary>
        /// Set to pause the monitor loop, which then clears IsIPMIMonitorRunning; whoever clears
        /// it sets IsIPMIMonitorRunning again.
        /// </summary>
        public static volatile bool SetIPMIMonitorSkipRunning;
        public static volatile bool IsIPMIMonitorRunning = true;
        /// <summary>
        /// Number of voltage, fan and temperature records found by the last parse.
        /// </summary>
        public static int VoltCount, FanCount, TempCount;

        public int SDRcount;
        public int ParsedSDRcount;
        /// <summary>
        /// All three stay 0 while no BMC has answered.
        /// </summary>
        public byte BMC_Ver_Maj, BMC_Ver_Min, BMC_Ver_Min2;
        public int i_vendor_id, i_product_id;
        public string IPv4Address, MACAddress, BMCVersion;
        /// <summary>
        /// Sensor ids to read before the next regular pass. Lock it when touching it.
        /// </summary>
        public List<string> ForceUpdateId = new List<string>();
        /// <summary>
        /// Set once the BMC refuses master write-read on its I2C bus.
        /// </summary>
        public bool BMCI2CBlocked;

        /// <summary>
        /// Master write-read through the BMC to an SMBus device. A protocol without it returns
        /// false and the failure value (0xFF or 0xFFFF).
        /// </summary>
        internal virtual bool MasterRWGetByte(byte smb, byte reg, out byte data)
        {
            data = 0xFF;
            return false;
        }

        internal virtual bool MasterRWGetWord(byte smb, byte reg, out uint data)
        {
            data = 0xFFFF;
            return false;
        }

        internal virtual bool MasterRWSetByte(byte smb, byte reg, byte data)
        {
            return false;
        }

        internal virtual bool MasterRWSetWord(byte smb, byte reg, uint data)
        {
            return false;
        }

        /// <summary>
        /// Stops or restarts the BMC's own polling of the bus. A protocol without the command
        /// returns false, and callers then leave the bus alone.
        /// </summary>
        internal virtual bool BMCSetPollingOFF()
        {
            return false;
        }

        internal virtual bool BMCSetPollingON()
        {
            return false;
        }

        public abstract Thread Monitor();
    }
}
