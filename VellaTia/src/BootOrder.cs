/*
 * Reads the firmware boot-order table from a native library into one shared struct. Each boot
 * entry tied to a physical disk gets that disk's SCSI bus and caption, found through WMI.
 * SetBootOrder can then move a chosen entry to the front, write the table back and force an
 * immediate restart. The constructor must run first, since SetBootOrder swaps and writes whatever
 * the fwenv field currently holds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace VellaTia
{
    public class BootOrder
    {
        /// <summary>
        /// Sequential layout with Pack = 1 makes this struct match the native buffer byte for byte;
        /// every array holds exactly 32 slots, of which count says how many are in use.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FWENV_BOOTORDER_STRUCT
        {
            public uint count;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public ushort[] bootorder;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] attribute;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public uint[] DeviceNumber;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public _BOOTSTR[] bootstr;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public _GUID_STRUCT[] guid;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _BOOTSTR
        {
            /// <summary>
            /// Marshalled as an inline fixed buffer of 96 ANSI characters rather than as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 96)]
            public string title;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _GUID_STRUCT
        {
            /// unsigned int
            public uint guid1;

            /// unsigned short
            public ushort guid2;

            /// unsigned short
            public ushort guid3;

            /// unsigned char[8]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] guid4;
        }

        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int getfwenv(ref FWENV_BOOTORDER_STRUCT fwenv);

        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int getfwenvbootstr(int index, ref FWENV_BOOTORDER_STRUCT fwenv);

        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void setfwenv(ref FWENV_BOOTORDER_STRUCT fwenv);

        /// <summary>
        /// Shared state: filled by the constructor, then changed and written back by SetBootOrder.
        /// </summary>
        public FWENV_BOOTORDER_STRUCT fwenv;
        
        public BootOrder()
        {
            fwenv = new FWENV_BOOTORDER_STRUCT();
            int size = Marshal.SizeOf(typeof(FWENV_BOOTORDER_STRUCT));
            getfwenv(ref fwenv);

            // Every DeviceNumber slot is set to 0xffffffff first, so an entry whose device number
            // getfwenvbootstr does not fill in keeps this value and is skipped below.
            for (int i = 0; i < fwenv.DeviceNumber.Length; i++) { 
                fwenv.DeviceNumber[i] = 0xffffffff;
            }
            
            for (int i = 0; i < fwenv.count; i++)
            {
                getfwenvbootstr(i, ref fwenv);

                if (fwenv.DeviceNumber[i] != 0xffffffff)
                {
                    // Builds the DeviceID form used by Win32_DiskDrive, e.g. device number 1 gives
                    // \\.\PHYSICALDRIVE1.
                    string mdn = string.Format("\\\\.\\PHYSICALDRIVE{0}", fwenv.DeviceNumber[i]);

                    ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(new ObjectQuery("Select * from Win32_DiskDrive"));

                    foreach (ManagementObject mo in moSearcher.Get())
                    {

                        if (mo["DeviceID"].ToString() == mdn)
                        {
                            // Only the first disk with a matching DeviceID is used; a title
                            // "Windows" with bus 0 and caption "Disk A" becomes "Windows (P0: Disk
                            // A)".
                            fwenv.bootstr[i].title += string.Format(" (P{0}: {1})", mo["SCSIBus"].ToString(), mo["Caption"].ToString());
                            break;
                        }
                    }                            
                }
            }
        }

        public byte BOOT_ATTRIB_HIDDEN = 0x01;
        public byte BOOT_ATTRIB_WINBOOT = 0x02;
        /// <summary>
        /// Swaps the entry at index with entry 0, e.g. order {3, 1, 5} with index 2 becomes {5, 1,
        /// 3}, so the chosen entry boots first and the old first entry takes its place; index 0
        /// leaves the order as is.
        /// </summary>
        public void SetBootOrder(int index)
        {
            ushort temp;
            temp = fwenv.bootorder[0];
            fwenv.bootorder[0] = fwenv.bootorder[index];
            fwenv.bootorder[index] = temp;
            
            setfwenv(ref fwenv);

            string cmd = "shutdown";
            string par = "-f -r -t 0";
            string syspath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            bool b = false;
            
            // Waits two seconds after setfwenv, then runs shutdown with a forced restart and no
            // delay.
            System.Threading.Thread.Sleep(2000);
            try
            {
                Process.Start(syspath + "\\" + cmd, par);
                b = true;
            }
            catch { }

            // Falls back to the bare command name, resolved through the search path, when the full
            // system-folder path could not be started; any error from either attempt is ignored.
            if (b == false)
            {
                try { Process.Start(cmd, par); }
                catch { }
            }
        }
    }
}
