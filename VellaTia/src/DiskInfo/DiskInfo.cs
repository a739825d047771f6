/*
 * Collects identity and SMART data for up to 56 physical drives through a native library that
 * writes into one unmanaged array of IDENTIFY_STRUCT records. The constructor allocates and
 * presets that array, then lets the library fill identity, drive letters and SMART fields in that
 * order, and copies the records into diskinfopool. RefreshSmartInfo repeats only the SMART step
 * and the copy, and Dispose frees the array.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;


namespace VellaTia.DiskInfo
{
	public class DiskInfo
	{
		[DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool DiskIdentify(IntPtr diskinfobuf);
		[DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool GetDiskLetterMapping();
		[DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool UpdateSmartInfo();

		public const int MAX_SEARCH_PHYSICAL_DRIVE = 56;
		public IntPtr diskinfoarray;
		public IDENTIFY_STRUCT[] diskinfopool = new IDENTIFY_STRUCT[MAX_SEARCH_PHYSICAL_DRIVE];


		/// <summary>
		/// Pack 1 with inline fixed-length strings makes each record 183 bytes under the default
		/// Ansi struct charset, so 56 records take 10248 bytes; the native side must use the same
		/// layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct IDENTIFY_STRUCT
		{
			public int PhysicalDriveId;
			public int InterfaceType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string Model;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
			public string SerialNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string FirmwareRev;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
			public string DriveLetter;
			public int Temperature;
			public int HealthStatus;
			public int HostReads;
			public int HostWrites;
			public int PowerOnCount;
			public int MeasuredPowerOnHours;
			public UInt32 BusDevFun;
		}

		public DiskInfo()
		{
			try
			{
				// If allocation throws, the constructor returns with diskinfoarray zero and
				// diskinfopool holding only default records.
				diskinfoarray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IDENTIFY_STRUCT)) * MAX_SEARCH_PHYSICAL_DRIVE);
			}
			catch
			{
				return;
			}

			// 清空記憶體
			IDENTIFY_STRUCT obj = new IDENTIFY_STRUCT();
			// -1 marks an unused slot; RefreshSmartInfo stops at the first slot still holding it.
			obj.PhysicalDriveId = -1;
			for (int c = 0; c < 56; c++)
			{
				IntPtr pBuffer = new IntPtr(((System.IntPtr)diskinfoarray).ToInt64() + Marshal.SizeOf(typeof(IDENTIFY_STRUCT)) * c);
				Marshal.StructureToPtr(obj, pBuffer, false);
			}
			DiskIdentify(diskinfoarray);
			GetDiskLetterMapping();
			RefreshSmartInfo();
			for (int c = 0; c < MAX_SEARCH_PHYSICAL_DRIVE; c++)
			{
				System.IntPtr DiskInfoStartPosition = (System.IntPtr)(((System.IntPtr)diskinfoarray).ToInt64() + Marshal.SizeOf(typeof(IDENTIFY_STRUCT)) * c);
				// Copying stops at the first record with an empty Model, so slots after a gap are
				// not copied here.
				if (string.IsNullOrEmpty(((IDENTIFY_STRUCT)(Marshal.PtrToStructure(DiskInfoStartPosition, typeof(IDENTIFY_STRUCT)))).Model))
					break;
				diskinfopool[c] = ((IDENTIFY_STRUCT)(Marshal.PtrToStructure(DiskInfoStartPosition, typeof(IDENTIFY_STRUCT))));
			}
		}

		/// <summary>
		/// Release memory.
		/// </summary>
		public void Dispose()
		{
			// Zeroing the pointer makes a second Dispose do nothing.
			if (this.diskinfoarray != (System.IntPtr)0)
			{
				Marshal.FreeHGlobal(this.diskinfoarray);
				this.diskinfoarray = (System.IntPtr)0;
			}
		}

		public void RefreshSmartInfo()
		{
			UpdateSmartInfo();
			for (int c = 0; c < MAX_SEARCH_PHYSICAL_DRIVE; c++)
			{
				System.IntPtr DiskInfoStartPosition = (System.IntPtr)(((System.IntPtr)diskinfoarray).ToInt64() + Marshal.SizeOf(typeof(IDENTIFY_STRUCT)) * c);
				// The -1 record that ends the walk is itself copied into diskinfopool before the
				// break.
				diskinfopool[c] = ((IDENTIFY_STRUCT)(Marshal.PtrToStructure(DiskInfoStartPosition, typeof(IDENTIFY_STRUCT))));
				if (diskinfopool[c].PhysicalDriveId == -1)
					break;
			}
		}
	}
}
