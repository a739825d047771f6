/*
 * Declares the native Win32, C runtime, Winsock, SetupAPI and COM functions this module calls,
 * plus small helpers built on them: code-page string conversion, a length-checked case-insensitive
 * compare, an unrolled integer power, a highest-set-bit search, and an IPMI open/close pair that
 * records in fDriverTyp which of two drivers opened so that closing dispatches to the same one.
 * The rest runs module load and unload. ConstructLanguageSupport puts a GCHandle into the first
 * eight bytes of a b.LanguageSupport block, each load step writes its failure text into that
 * handle, and InitializeLanguageSupport raises the current text as a ModuleLoadException if a step
 * throws. The counter agm is raised once per successful start and lowered by Cleanup or
 * DomainUnload, and whichever call brings it to zero also runs ajh. A reference count over a
 * domain handle gates the two routines that allocate 256-byte exit-callback lists and store their
 * encoded start pointers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Threading;
namespace __Lib1__Module_ { internal static  partial class Module1
{
	/// <summary>
	/// Latch that DomainUnload flips from 0 to 1 with Interlocked.Exchange, so at most one caller
	/// runs the unload body until ResetUnloadStarted clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadStarted;

	[FixedAddressValueType]
	internal static b.Progress startupProgress;

	[FixedAddressValueType]
	internal static b.Progress nativeProgress;

	/// <summary>
	/// DomainUnload does nothing while this is 0; ResetInitialized puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static b.Progress perProcessProgress;

	[FixedAddressValueType]
	internal static b.Progress appDomainProgress;

	/// <summary>
	/// Current end of the app-domain exit list; _initatexit_app_domain sets it equal to the start
	/// pointer, so a fresh list holds no entries.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the domain object; null means no handle, and GetDomainHandle returns
	/// null in that case instead of rebuilding a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void *domainHandle;

	/// <summary>
	/// Number of outstanding AddDomainRef calls since the domain handle was last created;
	/// AddDomainRef restarts it at 0 whenever it has to create a new handle.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries: 256 bytes allocated divided by 8 bytes per
	/// function pointer in a 64-bit process gives the 32 stored here.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list, kept in EncodePointer form, so it must go through
	/// DecodePointer before it is dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Kernel32 pair that scrambles and unscrambles a pointer with a per-process secret; a value
	/// made by EncodePointer is only usable after DecodePointer in the same process.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void *DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void *EncodePointer(void* _Ptr);

	/// <summary>
	/// Native C runtime and Win32 imports use the Cdecl convention with SetLastError, so
	/// Marshal.GetLastWin32Error can report the error code after a failing call.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int strcat_s(sbyte* p0, ulong p1, sbyte* p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint GetDriveTypeA(sbyte* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int _stricmp(sbyte* p0, sbyte* p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint CM_Get_Device_IDA(uint p0, sbyte* p1, uint p2, uint p3);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SetupDiEnumDeviceInfo(void* p0, uint p1, _SP_DEVINFO_DATA* p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *SetupDiGetClassDevsA(_GUID* p0, sbyte* p1, HWND__* p2, uint p3);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe HINSTANCE__ *GetModuleHandleA(sbyte* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DeleteArray(void *p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *NewArray(ulong p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	/// <summary>
	/// Returns the address of the calling thread's errno, so callers can read or set the C runtime
	/// error code through the pointer.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int *_errno();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _invalid_parameter_noinfo();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int CloseHandle(void* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int DeviceIoControl(void* p0, uint p1, void* p2, uint p3, void* p4, uint p5, uint* p6, _OVERLAPPED* p7);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

	/// <summary>
	/// The firmware variable calls take a variable name, a namespace GUID string, a buffer and its
	/// size; Windows fails them unless the caller's token has SE_SYSTEM_ENVIRONMENT_NAME enabled,
	/// which is what OpenProcessToken, LookupPrivilegeValueA and AdjustTokenPrivileges below can
	/// arrange.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SetFirmwareEnvironmentVariableA(sbyte* p0, sbyte* p1, void* p2, uint p3);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint GetFirmwareEnvironmentVariableA(sbyte* p0, sbyte* p1, void* p2, uint p3);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern uint GetLastError();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int AdjustTokenPrivileges(void* p0, int p1, _TOKEN_PRIVILEGES* p2, uint p3, _TOKEN_PRIVILEGES* p4, uint* p5);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void free(void* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int LookupPrivilegeValueA(sbyte* p0, sbyte* p1, _LUID* p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *malloc(ulong p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *GetCurrentProcess();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int OpenProcessToken(void* p0, uint p1, void** p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int strncmp(sbyte* p0, sbyte* p1, ulong p2);

	/// <summary>
	/// Returns the C runtime FILE stream for an index, where 0, 1 and 2 are stdin, stdout and
	/// stderr.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe _iobuf *__acrt_iob_func(uint p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe ulong wcstombs(sbyte* p0, char* p1, ulong p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *LocalFree(void* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint FormatMessageA(uint p0, void* p1, uint p2, uint p3, sbyte* p4, uint p5, sbyte** p6);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint GetAdaptersAddresses(uint p0, uint p1, void* p2, _IP_ADAPTER_ADDRESSES_LH* p3, uint* p4);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void perror(sbyte* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte *getenv(sbyte* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte *strncpy(sbyte* p0, sbyte* p1, ulong p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int atoi(sbyte* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int putc(int p0, _iobuf* p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int getc(_iobuf* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SetConsoleMode(void* p0, uint p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int GetConsoleMode(void* p0, uint* p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *GetStdHandle(uint p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int WSACleanup();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int closesocket(ulong p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SafeArrayDestroy(tagSAFEARRAY* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe tagSAFEARRAY *SafeArrayCreate(ushort p0, uint p1, tagSAFEARRAYBOUND* p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int CoSetProxyBlanket(IUnknown* p0, uint p1, uint p2, char* p3, uint p4, uint p5, void* p6, uint p7);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void CoUninitialize();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int VariantClear(tagVARIANT* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void VariantInit(tagVARIANT* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void SysFreeString(char* p0);

	/// <summary>
	/// The @ prefix lets the C# keyword new be used as a method name.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *@new(ulong p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe char *SysAllocString(char* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void delete(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _com_issue_error(int p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int fclose(_iobuf* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe _iobuf *fopen(sbyte* p0, sbyte* p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int fflush(_iobuf* p0);

	/// <summary>
	/// Takes in_addr by value, and the returned text lives in a Winsock buffer that the next
	/// inet_ntoa call on the same thread overwrites.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte *inet_ntoa(in_addr p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void exit(int p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int select(int p0, fd_set* p1, fd_set* p2, fd_set* p3, timeval* p4);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern uint ntohl(uint p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int bind(ulong p0, sockaddr* p1, int p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int setsockopt(ulong p0, int p1, int p2, sbyte* p3, int p4);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern uint htonl(uint p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern ushort htons(ushort p0);

	/// <summary>
	/// SOCKET is pointer-sized, so sockets travel as ulong here and in bind, setsockopt, recvfrom,
	/// sendto and closesocket.
	/// </summary>
	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern ulong socket(int p0, int p1, int p2);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int WSAStartup(ushort p0, WSAData* p1);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint inet_addr(sbyte* p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int recvfrom(ulong p0, sbyte* p1, int p2, int p3, sockaddr* p4, int* p5);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int sendto(ulong p0, sbyte* p1, int p2, int p3, sockaddr* p4, int p5);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint p0);

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int WSAGetLastError();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void SpinALot(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe int NativeEntry(int p0, sbyte **p1, sbyte *p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void *_getFiberPtrId();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void abort();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void __security_init_cookie();

	[DllImport("", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Converts a null-terminated UTF-16 string to the ANSI code page (code page 0, no flags) in
	/// two passes; str must have room for at least 79 bytes.
	/// </summary>
	internal static unsafe void MyWideCharToMultiByte(char* szBuffer, sbyte *str)
	{
		// Passing length -1 with a null output buffer makes the call return the byte count the
		// converted text needs, terminator included; "hello" gives 6.
		int cbMultiByte = WideCharToMultiByte(0x0, 0x0, szBuffer, -1, null, 0, null, null);
		int num;
		// Caps the size at 79 so the second call never writes past 79 bytes into str; a string
		// needing 120 bytes is converted into a 79-byte output limit instead.
		if (cbMultiByte > 79)
		{
			num = 79;
		}
		else
		{
			num = cbMultiByte;
		}
		cbMultiByte = num;
		WideCharToMultiByte(0x0, 0x0, szBuffer, -1, str, cbMultiByte, null, null);
	}

	internal static void EmptyInitializer()
	{
	}

	/// <summary>
	/// Short-options-only getopt: forwards to _getopt_internal with no long-option table, no index
	/// pointer and 0 as the final argument.
	/// </summary>
	internal static unsafe int getopt(int argc, sbyte **argv, sbyte *optstring)
	{
		return _getopt_internal(argc, argv, optstring, null, null, 0);
	}

	internal static void EmptyTerminator()
	{
	}

	/// <summary>
	/// Stores the debug flag in mu, then opens through open_imb; returns 0 when open_imb reports 1
	/// and ~0, which is -1, for any other result.
	/// </summary>
	internal static int ipmi_open_ia(sbyte fdebugcmd)
	{
		mu = fdebugcmd;
		int ret = 0;
		if ( open_imb(0) != 1 )
		{ ret = ~ret; }
		return ret;
	}

	/// <summary>
	/// Closes mt when it is set and returns 0 in every case; ipmi_close_ calls this when fDriverTyp
	/// is 1.
	/// </summary>
	internal static unsafe int ipmi_close_ia()
	{
		if ( mt != null )
		{ CloseHandle(mt); }
		return 0;
	}

	/// <summary>
	/// Ignores ms and returns 0.
	/// </summary>
	internal static int set_max_kcs_loops(int ms)
	{
		int ret = 0;
		return ret;
	}

	/// <summary>
	/// Tries ipmi_open_ia first and falls back to ipmi_open_ms, recording the one that succeeded in
	/// fDriverTyp (1 or 10) for ipmi_close_. Returns 0 when either opens and ~0xf, which is -16,
	/// when both fail, leaving fDriverTyp unchanged on that path.
	/// </summary>
	internal static int ipmi_open(sbyte fdebugcmd)
	{
		fdebug = fdebugcmd;
		int ret = ipmi_open_ia(fdebugcmd);
		if (ret == 0) { fDriverTyp = 1; }
		else
		{
			ret = ipmi_open_ms(fdebugcmd);
			if (ret == 0) { fDriverTyp = 10; }
			else { ret = ~0xf; }
		}
		return ret;
	}

	/// <summary>
	/// Closes whichever driver ipmi_open recorded: 1 goes to ipmi_close_ia, 10 to ipmi_close_ms,
	/// and any other value closes nothing and returns 0. fDriverTyp is cleared afterwards, so a
	/// second call returns 0 without touching either driver.
	/// </summary>
	internal static int ipmi_close_()
	{
		int ret = 0;
		if (fDriverTyp != 1)
		{
			if (fDriverTyp == 10) { ret = ipmi_close_ms(); }
		}
		else { ret = ipmi_close_ia(); }
		fDriverTyp = 0;
		return ret;
	}

	/// <summary>
	/// Case-insensitive equality test, not an ordering: a null argument or a length mismatch
	/// returns -1 before any character is compared, so "abc" against "ab" gives -1. Only
	/// equal-length strings reach strncasecmp, so "ABC" against "abc" gives 0.
	/// </summary>
	internal static unsafe int str_icmp(sbyte *s1, sbyte *s2)
	{
		int result;
		if ( s1 != null && s2 != null )
		{
			int len1 = strlen_(s1);
			int len2 = strlen_(s2);
			if ( len1 != len2 )
			{ result = -1; }
			else { result = strncasecmp(s1, s2, len1); }
		}
		else { result = -1; }
		return result;
	}

	/// <summary>
	/// Treats the first eight bytes of the _bstr_t as a pointer; when it is nonzero, passes it to
	/// ahr and zeroes the slot, so a second call on the same object does nothing.
	/// </summary>
	internal static unsafe void ReleaseBstr(_bstr_t *c)
	{
		ulong *ptr = ((ulong *)c);
		if ( *ptr != 0L )
		{
			ahr(*ptr);
			*((long *)c) = 0L;
		}
	}

	/// <summary>
	/// Returns -1 when sy is 0; otherwise calls aht, clears sy and returns 0, so only the first of
	/// two calls returns 0.
	/// </summary>
	internal static int ipmi_close_ms()
	{
		int ret = -1;
		if (sy != 0) { aht(); sy = 0; ret = 0;}
		return ret;
	}

	/// <summary>
	/// Returns the 1-based position of the highest set bit among bits 0 to 14, or 0 when none is
	/// set. For 0x0012 (bits 1 and 4) the loop last assigns i + 1 at i = 4, giving 5. The loop
	/// stops at i = 14, so bit 15 is not examined and 0x8000 gives 0.
	/// </summary>
	internal static byte bitnum(ushort value)
	{
		int j;
		byte ubRet = 0;
		for ( int i = 0; i < 15; i = j )
		{
			if ( ( value & 0x1 ) != 0 ) { ubRet = (byte)(i + 1); }
			value >>= 1;
			j = i + 1;
		}
		return ubRet;
	}

	/// <summary>
	/// Computes x raised to y as a double by repeated multiplication, or division for negative y,
	/// in blocks of eight followed by a remainder; y = 0 returns 1.0, including for x = 0.
	/// </summary>
	internal static double IntPower(int x, int y)
	{
		double __result = 1.0;
		uint i;
		int j;
		if (y > 0)
		{
			int pow2 = 0;
			if (y >= 8)
			{
				double tmp = x;
				// Number of eight-step blocks, which is y / 8 for y >= 8: for y = 19, ((19 - 8) >>
				// 3) + 1 = 2 blocks, so pow2 = 16.
				i = (uint)((y - 8 >> 3) + 1);
				pow2 = (int)(i << 3);
				do
				{
					// Multiplies by x eight times per pass, one factor for each tmp in the
					// expression.
					__result = tmp * __result * tmp * tmp * tmp * tmp * tmp * tmp * tmp;
					--i;
				}
				while (i != 0);
			}
			// Handles the y - pow2 factors left after the blocks; for y = 19 that is 3 more
			// multiplications, and for y < 8 pow2 stays 0 so all y factors are done here.
			if (pow2 < y)
			{
				double tmp = x;
				j = y - pow2;
				do
				{
					__result *= tmp;
					--j;
				}
				while (j != 0);
			}
		}
		else if (y < 0)
		{
			int pow2 = 0;
			if (-y >= 8)
			{
				double tmp = x;
				// Mirror of the positive case: for y = -19, ((-8 + 19) >> 3) + 1 = 2 blocks, so
				// pow2 = -16 and 16 divisions happen here.
				i = (uint)((-8 - y >> 3) + 1);
				pow2 = (int)i * -8;
				do
				{
					__result = __result / tmp / tmp / tmp / tmp / tmp / tmp / tmp / tmp;
					--i;
				}
				while (i != 0);
			}
			// pow2 - y divisions remain; for y = -19 that is 3. With x = 0 the double divisions
			// produce infinity rather than throwing.
			if (pow2 > y)
			{
				double tmp = x;
				int k = pow2 - y;
				do
				{
					__result /= tmp;
					--k;
				}
				while (k != 0);
			}
		}
		return __result;
	}

	internal static void i_SpinALot(int spinCount)
	{
		SpinALot(spinCount);
	}

	/// <summary>
	/// Raised when cleanup after a failed load throws again; innerException is the load failure and
	/// nestedException the cleanup failure, which is null when the thrown object was not an
	/// Exception.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Hands the handler to AddHandler on b.ModuleUninitializer._ModuleUninitializer;
	/// RegisterUnloadEvents uses it to hook DomainUnload.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// True only when __scrt_native_dllmain_reason, compared as unsigned, is above 1: values 0 and
	/// 1 give false, and 2 or more give true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int result;
		if ( __scrt_native_dllmain_reason > 1u )
		{ result = 1; }
		else
		{ result = 0; }
		return result != 0;
	}

	/// <summary>
	/// Returns 0 in every case.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int KeepCookieAlive(void *cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when aim() holds and agl is false, or when ain() holds, agr is false and the native
	/// startup state is 0. ExitCallback clears agl, agr and the state, which can make this true
	/// again.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		int num;
		if ( aim() && !agl || ain() && !agr && ( ( ulong )__scrt_current_native_startup_state == 0 ) )
		{ num = 1; }
		else
		{ num = 0; }
		return (byte)num != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetInitializedFlag()
	{
		return agj;
	}

	/// <summary>
	/// Each Reset method puts one load-state field back to its zero value; after ResetInitialized,
	/// DomainUnload treats the module as not initialized.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	internal static void ResetUnloadStarted()
	{
		unloadStarted = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetPerProcessProgress()
	{
		perProcessProgress = 0;
	}

	internal static void ResetStartupProgress()
	{
		startupProgress = 0;
	}

	internal static void ResetAppDomainProgress()
	{
		appDomainProgress = 0;
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = 0;
	}

	/// <summary>
	/// The failure text is stored before aiq runs, so if aiq throws, anything that later reads the
	/// slot through GetErrorMessage reports this step.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe void InitializeDefaultDomain(b.LanguageSupport *c)
	{
		SetErrorMessage((eh *)c, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		aiq();
	}

	/// <summary>
	/// Sets the failure text for this step, then registers DomainUnload to run when the module is
	/// uninitialized.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(b.LanguageSupport *c)
	{
		SetErrorMessage((eh *)c, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the native exit callbacks and clears agl. Only when ago is set does it also call
	/// _cexit, reset the native startup state to 0 and clear ago. agr is cleared in both cases, and
	/// the method returns 0.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int ExitCallback(void *cookie)
	{
		_exit_callback();
		Module1.agl = false;
		if ( Module1.ago )
		{
			_cexit();
			__scrt_current_native_startup_state = (__scrt_native_startup_state)0;
			Module1.ago = false;
		}
		Module1.agr = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void DomainUnload(object A_0, EventArgs A_1)
	{
		// Acts only once the module is initialized; Interlocked.Exchange returns the old latch
		// value, so among concurrent unloads only the first sees 0 and runs the body.
		if ( initialized != 0 && Interlocked.Exchange(ref unloadStarted, 1) == 0 )
		{
			// The decrement result is captured before the exit callbacks run, so ajh runs only in
			// the call that brought agm from 1 to 0.
			bool lastOne = Interlocked.Decrement(ref agm) == 0;
			RunAppExitCallback();
			if ( lastOne ) { ajh(); }
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void Cleanup(b.LanguageSupport *c, Exception innerException)
	{
		// Undoes the agm increment from InitializeLanguageSupport after a failed load, without the
		// unloadStarted latch that DomainUnload uses. A throw during cleanup is rethrown as a
		// nested module-load exception that keeps the original load failure as innerException.
		try
		{
			bool lastOne = Interlocked.Decrement(ref agm) == 0;
			RunAppExitCallback();
			if ( lastOne ) { ajh(); }
		}
		catch (System.Exception exp)
		{ ThrowNestedModuleLoadException(innerException, exp); }
		catch
		{ ThrowNestedModuleLoadException(innerException, null); }
	}

	/// <summary>
	/// Must run before any Set/GetErrorMessage on c, because those read the GCHandle value this
	/// stores in the first eight bytes; DestroyLanguageSupport frees it and zeroes the slot.
	/// </summary>
	[SecurityCritical]
	internal static unsafe b.LanguageSupport *ConstructLanguageSupport(b.LanguageSupport *c)
	{
		AllocHandle((eh *)c);
		return c;
	}

	[SecurityCritical]
	internal static unsafe void DestroyLanguageSupport(b.LanguageSupport *c)
	{
		FreeHandle((eh *)c);
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeLanguageSupport(b.LanguageSupport *c)
	{
		// Set only after agm has been incremented, so the catch blocks call Cleanup, which
		// decrements agm, only when there is an increment to undo.
		bool initSucceeded = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetErrorMessage((eh *)c, "The C++ module failed to load.\n");
			// The empty try with the work in finally forms a constrained region, so the increment
			// and the flag update run together and are not split by a thread abort.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref agm);
				initSucceeded = true;
			}
			// Any exception from aje reaches the catches below, which report whatever message the
			// last completed step stored, such as the text from InitializeDefaultDomain or
			// RegisterUnloadEvents, not necessarily the default set above.
			aje(c);
		}
		catch (System.Exception exp)
		{
			// Cleanup runs before the throw; if Cleanup itself fails, its nested exception
			// propagates and this ModuleLoadException is never thrown.
			if ( initSucceeded ) { Cleanup(c, exp); }
			ThrowModuleLoadException(GetErrorMessage((eh *)c), exp);
		}
		catch
		{
			if ( initSucceeded ) { Cleanup(c, null); }
			ThrowModuleLoadException(GetErrorMessage((eh *)c), null);
		}
	}

	/// <summary>
	/// Reads the eight-byte GCHandle value at c and returns its target as a string. The slot must
	/// come from AllocHandle and not be freed, because GCHandle.FromIntPtr throws
	/// InvalidOperationException for a zero handle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe string GetErrorMessage(eh *c)
	{
		IntPtr pHandle = new IntPtr(*(long *)c);
		GCHandle gCHandle = GCHandle.FromIntPtr(pHandle);
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the handle's target in place, so no new handle is allocated, and returns c so a
	/// call can be chained.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe eh *SetErrorMessage(eh *c, string t)
	{
		IntPtr pHandle = new IntPtr(*(long *)c);
		GCHandle gCHandle = GCHandle.FromIntPtr(pHandle);
		gCHandle.Target = t;
		return c;
	}

	/// <summary>
	/// Frees the GCHandle and zeroes the slot, so a later GetErrorMessage on c throws instead of
	/// reading a freed handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(eh *c)
	{
		IntPtr pHandle = new IntPtr(*(long *)c);
		GCHandle gCHandle = GCHandle.FromIntPtr(pHandle);
		gCHandle.Free();
		*(long *)c = 0L;
	}

	/// <summary>
	/// Allocates a normal GCHandle with a null target and stores its value as a 64-bit integer in
	/// the first eight bytes of c.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe eh *AllocHandle(eh *c)
	{
		IntPtr pHandle = (IntPtr)GCHandle.Alloc(null);
		*(long *)c = pHandle.ToInt64();
		return c;
	}

	/// <summary>
	/// Rebuilds a GCHandle from the stored raw value and returns it boxed, or null when no handle
	/// is stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ValueType GetDomainHandle()
	{
		if (domainHandle != null)
		{
			IntPtr pHandle = new IntPtr(domainHandle);
			return (ValueType)(GCHandle.FromIntPtr(pHandle));
		}
		return null;
	}

	/// <summary>
	/// Clears the stored raw handle before passing the new object to ajt.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void SetDomainHandle(object value)
	{
		domainHandle = null;
		ajt(value);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasDomainHandle()
	{
		int num;
		if ( aju() == null ) { num = 0; }
		else { num = 1; }
		return (byte)num != 0;
	}

	/// <summary>
	/// The first call, or any call after the handle is gone, creates a handle for a new object and
	/// restarts the count at 0, so the count is 1 afterwards. Three adds then three releases go 1,
	/// 2, 3 and back to 0, and ajv runs on the third release.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddDomainRef()
	{
		if ( !HasDomainHandle() ) { SetDomainHandle(new object()); domainRefCount = 0; }
		++domainRefCount;
	}

	/// <summary>
	/// ajv runs only when the count lands exactly on 0; a release without a matching add takes it
	/// negative and skips ajv.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseDomainRef()
	{
		--domainRefCount;
		if ( domainRefCount == 0 ) { ajv(); }
	}

	/// <summary>
	/// Adds a reference and reports whether a domain handle exists afterwards; the count is raised
	/// even when it does not.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryAddDomainRef()
	{
		AddDomainRef();
		return HasDomainHandle();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void RemoveDomainRef()
	{
		ReleaseDomainRef();
	}

	/// <summary>
	/// Because isLegacyDomain is 1, the test passes only when TryAddDomainRef returns true. It then
	/// allocates 256 unmanaged bytes, stores the encoded pointer as both the start (ahd) and end
	/// (ahh) of an empty list with ahe set to 32 entries, and returns 1; otherwise it returns 0.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		byte isLegacyDomain = 0x1;
		int num = 0;
		if ( TryAddDomainRef() == ( isLegacyDomain != 0 ) )
		{
			IntPtr hGlobal = Marshal.AllocHGlobal(256);
			ahd = (delegate*<void>*)EncodePointer((void *)hGlobal);
			ahh = ahd;
			ahe = 32uL;
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Same allocation as _initatexit_m but for the app-domain list fields, and it returns 1 even
	/// when no domain handle exists and nothing is allocated.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_app_domain()
	{
		byte isLegacyDomain = 0x1;
		if ( TryAddDomainRef() == ( isLegacyDomain != 0 ) )
		{
			IntPtr hGlobal = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer((void *)hGlobal);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Handle of the module that defines b.ThisModule, which ResolveFunctionPointer uses to resolve
	/// method tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Reads the low 32 bits of methodToken as a metadata method token, resolves it in this module,
	/// and returns the native entry point of that method as a function pointer.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(long)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}}
