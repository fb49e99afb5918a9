/*
 * Module1 holds three kinds of static code for native camera support. Load bookkeeping counts
 * loaded domains, keeps a per-domain stage message in a GCHandle, and on unload or a failed load
 * runs exit callbacks, leaving the default domain only when the count reaches zero. Extern
 * declarations bind to the C runtime, kernel32, Winsock and a native camera, RTP and hardware
 * layer. The remaining helpers read and write native camera, reader, socket and list objects at
 * fixed byte offsets, and query a device over HTTP with get.oid requests whose replies are cut out
 * between xmp markers, with failures recorded in a 1024-byte error buffer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this field, like every field here, at one address for its
    /// lifetime, so native code can hold a pointer to it. DomainUnload sets it to 1 with
    /// Interlocked.Exchange, which lets only the first unload notification run the exit callbacks.
    /// ResetDomainUnloadStarted puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_domainUnloadStarted;

    /// <summary>
    /// Progress state that ResetVtablesState returns to None. The other Progress.State fields below
    /// follow the same pattern, each with its own reset method.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State s_vtablesState;

    [FixedAddressValueType]
    internal static bool s_entered;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State s_nativeState;

    /// <summary>
    /// DomainUnload does its work only while this is nonzero, so a domain that never set it unloads
    /// without running exit callbacks. ResetDomainInitialized returns it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_domainInitialized;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State s_perProcessState;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State s_perAppDomainState;

    /// <summary>
    /// Capacity of the per-domain exit table. _initatexit_app_domain sets it to 32 for a 128-byte
    /// block, which works out to four bytes per slot.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit table. _initatexit_app_domain passes the raw block through
    /// _encode_pointer before storing it here, so the value must be decoded before it can be used
    /// as an address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __onexitbegin_app_domain;

    /// <summary>
    /// End of the per-domain exit table. It starts equal to the begin pointer, which is how an
    /// empty table looks.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object, or null when there is none. GetLockHandle turns it
    /// back into a GCHandle with GCHandle.FromIntPtr, and AddLockReference sets it to null before
    /// storing a fresh lock object.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* s_lockHandle;

    /// <summary>
    /// Number of outstanding lock references. AddLockReference adds one, and ReleaseLockReference
    /// removes one and frees the lock object when the count reaches zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_lockCount;

    /// <summary>
    /// Methods marked Unmanaged with no DllImport, like this one, are declared here so managed code
    /// can call them, while their bodies are native code.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int errorCode);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);

    [SuppressUnmanagedCodeSecurity]
    public static partial void ThrowModuleLoadException(string message, Exception innerException);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcm90.dll", EntryPoint = "ThrowModuleLoadException", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string message);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcm90.dll", EntryPoint = "ThrowModuleLoadFailure", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadFailure();

    [SuppressUnmanagedCodeSecurity]
    public static partial void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

    [SuppressUnmanagedCodeSecurity]
    public static partial void RegisterModuleUninitializer(EventHandler handler);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    /// <summary>
    /// The bad_alloc and exception helpers use the ThisCall convention with the target object as
    /// the first argument, so they act as member functions on storage the caller supplies.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "ConstructBadAlloc", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.bad_alloc* ConstructBadAlloc(std.bad_alloc* target, std.bad_alloc* source);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "DestroyBadAlloc", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyBadAlloc(std.bad_alloc* target);

    /// <summary>
    /// Bound to the C runtime malloc. Memory from it is released with delete, which binds to free,
    /// as DeleteReader, DeleteValdaRenSocket and DeallocateDeviceNode do.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "DeleteArray", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "ConstructException", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target, std.exception* source);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "DestroyException", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(std.exception* target);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* _encode_pointer(void* pointer);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* _decode_pointer(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CalcDifferenceQS_Times(s_QS_Time* first, s_QS_Time* second, s_QS_Time* difference);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AddMillisecondsToQS_Time(s_QS_Time* source, int milliseconds, s_QS_Time* destination);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* handle);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* QSSYS_AllocBasic(uint size);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int strcat_s(sbyte* destination, uint size, sbyte* source);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* QSSYS_NewBasic(void* pointer, uint size, int flags);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int QSR_GetIntFromIniFile(e_QS_PathType eGetPathFrom, sbyte* lpAppName, sbyte* lpKeyName, sbyte* sIniFileName, int nDefault);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "memcpy_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcpy_s(void* destination, uint destinationSize, void* source, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void QSR_CopyDevAddr(s_QS_DeviceAddress* destination, s_QS_DeviceAddress* source);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int strcpy_s(sbyte* destination, uint size, sbyte* source);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void QSSYS_FreeBasic(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AddSecondsToQS_Time(s_QS_Time* source, int sec, s_QS_Time* destination);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "memset", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* destination, int value, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT QSMEM_CreateBuffer(s_QSMEM_Buffer* pDest, uint nBufferSize, sbyte* tag);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe s_QSR_HWVFrame* CameraGetFreeFrame(CqhCamera* _this);

    /// <summary>
    /// The bool is marshaled as a single byte (U1) to match a one-byte native bool, as on the other
    /// bool parameters and returns in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT CameraSendFrame(CqhCamera* _this, s_QSR_HWVFrame* pFrame, [MarshalAs(UnmanagedType.U1)] bool bSendToHardware);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void CameraReportTime(CqhCamera* _this, s_QS_Time* pTime);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraReset(CqhCamera* _this);

    /// <summary>
    /// Constructs a camera in the storage _this points to and returns that same pointer. The other
    /// Construct* declarations follow the same in-place pattern.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhCamera* ConstructCamera(CqhCamera* _this, CqhHardware* pHardware, e_QS_ActivityState eDefaultActivityState, uint hGUIWindow, sbyte* pDescription, s_DebugEntity* pDebugEntity);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyCamera(CqhCamera* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraStartReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID, s_QSD_MoreInfoStartCamera* pMoreInfo);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraStopReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraChangeReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraKeyFrameReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraDirectDisplayStartReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraDirectDisplayStopReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraDirectDisplayChangeReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraPtzReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraSensitivityReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraAlarmDurationReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraAlarmReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraBlockmapReply(CqhCamera* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraSetRequest(CqhCamera* _this, s_QSR_VideoRequest* pRequest);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CameraAdjustRect(CqhCamera* _this, s_QS_WinRect* pSource, s_QS_WinRect* pDestination);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT CameraMapFrame(CqhCamera* _this, s_QSR_HWVFrame* pFrameToMap);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "vsprintf_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vsprintf_s(sbyte* buffer, uint size, sbyte* format, sbyte* argList);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void QSSYS_DeleteBasic(void* pObject, int nDeallocateFlag);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* CreateEventA(_SECURITY_ATTRIBUTES* attributes, int manualReset, int initialState, sbyte* name);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "atoi", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* text);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT GetLocalQS_Time(s_QS_Time* pLocalTime);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConvertQSTimeToQSSystemTime(s_QS_Time* eventTime, s_QS_SystemTime* pSysTime);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void OutputDebugMessageFunc(sbyte* threadName1, int position, sbyte* classInstanceName, uint uClass, sbyte* sFunctionName, s_DebugStream* pAssertStream, uint numArgs, void* arglist, sbyte* format);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void BitstreamInitialize(CMemoryBitstream* _this, byte* data, uint length);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial uint BitstreamReadBits(CMemoryBitstream* _this, uint numberOfBits);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int SetEvent(void* handle);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial uint WaitForSingleObject(void* handle, uint milliseconds);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("kernel32.dll", EntryPoint = "SystemTimeToFileTime", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SystemTimeToFileTime(_SYSTEMTIME* systemTime, _FILETIME* fileTime);

    [SuppressUnmanagedCodeSecurity]
    public static partial ulong QSR_GetTickCount();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "memcmp", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcmp(void* first, void* second, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_itoa_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _itoa_s(int value, sbyte* buffer, uint size, int radix);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong QS_TimeToMillisecs(s_QS_Time* s_Time);

    /// <summary>
    /// Bound to the C runtime gmtime entry. GmTime64 is the only caller here.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "gmtime", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe tm* _gmtime64(long* time);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "GetExceptionWhat", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetExceptionWhat(std.exception* exception);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "memcpy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* destination, void* source, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void OutputDebugValueFunc(sbyte* threadName, int position, sbyte* classInstanceName, uint uClass, sbyte* valueName, ulong value, s_DebugStream* pAssertStream, uint numArgs, void* arglist, sbyte* format);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "ioctlsocket", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ioctlsocket(uint socketHandle, int command, uint* argument);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhRtpPacketsHandler* ConstructRtpPacketsHandler(CqhRtpPacketsHandler* _this, s_DebugEntity* pDebugEntity, [MarshalAs(UnmanagedType.U1)] bool bPreserveTimeValues, [MarshalAs(UnmanagedType.U1)] bool bInGUIThread, e_QS_FrameFormat eNewOutputFormat, [MarshalAs(UnmanagedType.U1)] bool bForAudio, [MarshalAs(UnmanagedType.U1)] bool bSmartIPhone);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRtpPacketsHandler(CqhRtpPacketsHandler* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerAddPacket(CqhRtpPacketsHandler* _this, CqhRTPPacket* pPacket);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerSetTime(CqhRtpPacketsHandler* _this, s_QS_Time* pTime);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerProcess(CqhRtpPacketsHandler* _this, s_QS_Time* pTime, uint processLengthMS);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerSetAllowedVariation(CqhRtpPacketsHandler* _this, float fAllowedVariationPercentage);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerReset(CqhRtpPacketsHandler* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerSetClockRate(CqhRtpPacketsHandler* _this, uint nClockRate);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtpHandlerFlush(CqhRtpPacketsHandler* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint RtpPacketGetTimestamp(CqhRTPPacket* _this);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe bool RtpPacketHasMarker(CqhRTPPacket* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint RtpPacketGetPayloadLength(CqhRTPPacket* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe byte* RtpPacketGetPayload(CqhRTPPacket* _this);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "connect", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int connect(uint socketHandle, sockaddr* address, int addressLength);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT QS_TimeToString(s_QS_Time* sTime, uint stringSize, sbyte* str);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "inet_addr", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint inet_addr(sbyte* address);

    /// <summary>
    /// Winsock byte-order helpers: htonl and htons convert from host to network order, and ntohs
    /// converts back.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "htonl", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint htonl(uint value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetHost(CqhRTSPClient* _this, sbyte* newHost);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetSourceType(CqhRTSPClient* _this, CqhRTSPClient.SourceType newSourceType);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetCredentials(CqhRTSPClient* _this, sbyte* newUserName, sbyte* newPassword);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetCameraOption(CqhRTSPClient* _this, sbyte* newCameraOption);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetPacketsHandler(CqhRTSPClient* _this, ICqhRtpPacketsHandler* pRtpPacketsHandler);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtspClientSetCallback(CqhRTSPClient* _this, ICqhRTSPClientReplies* callback);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhRTSPClientOverUDPM* ConstructRtspClientOverUdpMulticast(CqhRTSPClientOverUDPM* _this, byte* pApplicationData, s_DebugEntity* pDebugEntity, ushort iNewRTSPClientPort, e_QS_FrameFormat eNewOutputFormat);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAGetLastError", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int WSAGetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareRegisterEventHandler(CqhHardware* _this, IEventHandler* pEventHandler, void* pObject, CqhHardware.EventHandlerPriorities type);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareUnregisterEventHandler(CqhHardware* _this, IEventHandler* pEventHandler, void* pObject);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "htons", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort htons(ushort value);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_purecall", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();

    [SuppressUnmanagedCodeSecurity]
    public static partial void _invalid_parameter_noinfo();

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe bool DecodeSequenceParameterSet(byte* bytes, uint sequence_parameter_set_byte_arr_size, s_SequenceParameterSet* pSeqParamSet);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "setsockopt", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int setsockopt(uint socketHandle, int level, int optionName, sbyte* optionValue, int optionLength);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "recv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int recv(uint socketHandle, sbyte* buffer, int length, int flags);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "bind", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bind(uint socketHandle, sockaddr* address, int addressLength);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "socket", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint socket(int addressFamily, int type, int protocol);

    /// <summary>
    /// Used by CloseH264Socket and CloseValdaRenSocket, which keep the socket handle as an int and
    /// use -1 to mean no socket.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "close", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int closesocket(uint socketHandle);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhRTSPClientOverTCP* ConstructRtspClientOverTcp(CqhRTSPClientOverTCP* _this, byte* pApplicationData, s_DebugEntity* pDebugEntity, ushort iNewRTSPClientPort, e_QS_FrameFormat eNewOutputFormat, [MarshalAs(UnmanagedType.U1)] bool bInterleave);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhRTSPClientOverUDPU* ConstructRtspClientOverUdpUnicast(CqhRTSPClientOverUDPU* _this, byte* pApplicationData, s_DebugEntity* pDebugEntity, ushort iNewUDPDataPort, e_QS_FrameFormat eNewOutputFormat, int iNewMaximumPacketSize);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "send", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int send(uint socketHandle, sbyte* buffer, int length, int flags);

    /// <summary>
    /// The __Cxx* declarations from here on give managed code access to the C runtime's C++
    /// exception bookkeeping.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionRecord, int leave);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* reserved);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* exceptionRecord);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "strlen", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* text);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAStartup", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WSAStartup(ushort version, WSAData* data);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("kernel32.dll", EntryPoint = "GetLastError", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "gethostbyname", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe hostent* gethostbyname(sbyte* name);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "getsockopt", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int getsockopt(uint socketHandle, int level, int optionName, sbyte* optionValue, int* optionLength);

    /// <summary>
    /// A second ConstructBadAlloc overload on the same entry point that takes a message string
    /// instead of a source object.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "ConstructBadAlloc", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.bad_alloc* ConstructBadAlloc(std.bad_alloc* target, sbyte* message);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DebugInitializeOnce(sbyte* sHost, sbyte* sUserName, sbyte* sPassword);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* pExceptionObject, _s__ThrowInfo* pThrowInfo);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void TerminateDebugEntity(s_DebugEntity* debugEntity);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial CqhHardware* ConstructHardware(CqhHardware* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyHardware(CqhHardware* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe s_QSR_HWVFrame* HardwareGetVideoFrame(CqhHardware* _this, uint nCameraNumber);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareReleaseVideoFrame(CqhHardware* _this, uint nCameraNumber, s_QSR_HWVFrame* pHWVFrame);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe s_QSR_HWAFrame* HardwareGetAudioFrame(CqhHardware* _this, uint nMicrophoneNumber);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareReleaseAudioFrame(CqhHardware* _this, uint nMicrophoneNumber, s_QSR_HWAFrame* pHWAFrame);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint HardwareSetNumCameras(CqhHardware* _this, uint nNumCameras);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwarePostMessage(CqhHardware* _this, CqhHardware.Message* pMessage);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareSendMessage(CqhHardware* _this, CqhHardware.Message* pMessage);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareStartLocalDisplay(CqhHardware* _this, uint nCameraNumber, s_QSR_DirectDisplayRequest* pLocalDisplayRequest, uint nNumLocalDisplays, uint nHardware, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareChangeLocalDisplay(CqhHardware* _this, uint nCameraNumber, s_QSR_DirectDisplayRequest* pLocalDisplayRequest, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareSetLedMode(CqhHardware* _this, e_QS_DeviceType deviceType, uint deviceNumber, e_QSD_LedMode eNewLedMode, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareRequestStatus(CqhHardware* _this, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe e_QSR_RESULT HardwareStartSoundCard(CqhHardware* _this, uint nHardwareSoundCardNumber, uint nSampleRate, uint nSoundQuality);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareInitializeReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareTerminateReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStartCameraReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, void* pMoreInfo, uint nMoreInfoSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareCameraValueReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, int nValue, uint nExtra);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStopCameraReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareChangeCameraReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareKeyFrameReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareDirectDisplayReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwarePtzReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, void* pMoreInfo, uint nMoreInfoSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareSensitivityReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareAlarmDurationReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareBlockmapReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStartMicrophoneReply(CqhHardware* _this, uint nMicrophoneNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStopMicrophoneReply(CqhHardware* _this, uint nMicrophoneNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareAlarmReply(CqhHardware* _this, uint nCameraNumber, e_QSR_RESULT eResult, e_QS_AlarmType eAlarmType, int bActivate, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareSetTimeReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareLedModeReply(CqhHardware* _this, e_QS_DeviceType eDeviceType, uint nDeviceNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareSensorReply(CqhHardware* _this, uint nSensorNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareRelayReply(CqhHardware* _this, uint nRelayNumber, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareOutputsReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareFpsReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStatusReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareSoundCardReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void HardwareResetReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareCameraEvent(CqhHardware* _this, uint nCameraNumber, uint nEventType, void* pData, uint nDataSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareDeviceEvent(CqhHardware* _this, uint nDeviceNumber, uint nEventType, e_QS_DeviceType eDeviceType, void* pData, uint nDataSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareGeneralReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareMicrophoneEvent(CqhHardware* _this, uint nMicrophoneNumber, uint nEventType, void* pData, uint nDataSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareNotify(CqhHardware* _this, void* pData, uint nDataSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareDeviceNotify(CqhHardware* _this, uint nDeviceNumber, void* pData);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareReportTime(CqhHardware* _this, s_QS_Time* pTime);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareReportFpsRate(CqhHardware* _this, uint nCameraNumber, s_QSD_MoreInfoHWFPSRate* pRate);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial CqhCamera* HardwareGetCamera(CqhHardware* _this, uint nCameraID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhMicrophone* HardwareGetMicrophone(CqhHardware* _this, uint nMicrophoneID);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CqhDevice* HardwareGetDevice(CqhHardware* _this, uint nDeviceID, e_QS_DeviceType eDeviceToLookFor);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareRemoveAllDevices(CqhHardware* _this);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void HardwareAddDevice(CqhHardware* _this, void* pDevice);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareRemoveDevice(CqhHardware* _this, void* pDevice);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareOnDeviceChanged(CqhHardware* _this, void* pDevice);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareSetConnected(CqhHardware* _this, [MarshalAs(UnmanagedType.U1)] bool bConnected);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStartThread(CqhHardware* _this);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe bool HardwareIsThreadRunning(CqhHardware* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareStopThread(CqhHardware* _this);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe bool HardwareIsRunning(CqhHardware* _this);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HardwareHandleMessage(CqhHardware* _this, CqhHardware.Message* pMessage);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe bool HardwareHandleDeviceMessage(CqhHardware* _this, CqhHardware.Message* pMessage);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeDebugEntity(s_DebugStream* pStream, s_DebugEntity* entity, uint instanceValue, void* pObject, sbyte* pObjectPrefix);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__RTDynamicCast", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* __RTDynamicCast(void* pointer, int vfDelta, void* sourceType, void* targetType, int isReference);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* DeviceGetName(CqhDevice* _this);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial uint DeviceGetId(CqhDevice* _this);

    /// <summary>
    /// The three ConstructException declarations share one entry point. After the target, they take
    /// a source exception, a message pointer, or nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "ConstructException", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target, sbyte** message);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "ConstructException", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAConnect", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WSAConnect(uint socketHandle, sockaddr* address, int addressLength, _WSABUF* callerData, _WSABUF* calleeData, _QualityOfService* socketQos, _QualityOfService* groupQos);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAEventSelect", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WSAEventSelect(uint socketHandle, void* eventHandle, int networkEvents);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSACreateEvent", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* WSACreateEvent();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "fflush", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fflush(_iobuf* stream);

    /// <summary>
    /// Binds to the C runtime strchr. The managed strchr further down forwards here, as strstr does
    /// to NativeStrstr.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "strchr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* NativeStrchr(sbyte* text, int character);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "__iob_func", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _iobuf* __iob_func();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "strstr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* NativeStrstr(sbyte* text, sbyte* subText);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAResetEvent", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WSAResetEvent(void* eventHandle);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "strncmp", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncmp(sbyte* first, sbyte* second, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSASocketA", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint WSASocketA(int addressFamily, int type, int protocol, _WSAPROTOCOL_INFOA* protocolInfo, uint group, uint flags);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("msvcrt.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memmove(void* destination, void* source, uint count);

    /// <summary>
    /// Takes an array of eventCount event handles. With waitAll zero, it returns as soon as any one
    /// of them is signaled or the timeout passes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "WSAWaitForMultipleEvents", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint WSAWaitForMultipleEvents(uint eventCount, void** events, int waitAll, uint timeout, int alertable);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void QSR_CloseThreadHandle(void* hThread);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int QueryPerformanceFrequency(_LARGE_INTEGER* frequency);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ws2_32.dll", EntryPoint = "ntohs", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort ntohs(ushort value);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int QueryPerformanceCounter(_LARGE_INTEGER* counter);

    /// <summary>
    /// Returns false only when __native_dllmain_reason is 0 or 1 and __native_vcclrit_reason still
    /// holds the uint.MaxValue sentinel. Every other combination counts as safe, including a
    /// dllmain reason of uint.MaxValue. For example, a dllmain reason of 1 with vcclrit at
    /// uint.MaxValue falls through all three tests and gives false, while the same dllmain reason
    /// with vcclrit 0 gives true at the second test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeToInitialize()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }

        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }

        if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns 0 in every case. KeepAlive receives a freshly boxed constant here, so it extends the
    /// life of no object the caller holds.
    /// </summary>
    internal static unsafe int DoNothingCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Work remains when the per-process part exists but is not initialized. It also remains when
    /// the native part exists, is not initialized, and the native startup state is still
    /// __uninitialized. A native part whose startup state has moved past __uninitialized does not
    /// count, so that case alone returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        if (HasPerProcess() && !s_perProcessInitialized)
        {
            return true;
        }
        if ((HasNative() && !s_nativeInitialized) && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the flag that DomainUnload tests first. While it is 0, an unload notification does
    /// nothing.
    /// </summary>
    internal static void ResetDomainInitialized()
    {
        s_domainInitialized = 0;
    }

    /// <summary>
    /// Clears the one-shot guard so that a later DomainUnload can run the exit callbacks again.
    /// </summary>
    internal static void ResetDomainUnloadStarted()
    {
        s_domainUnloadStarted = 0;
    }

    /// <summary>
    /// Puts s_entered back to false.
    /// </summary>
    internal static void ResetEntered()
    {
        s_entered = false;
    }

    /// <summary>
    /// The reset methods from here to ResetVtablesState each return one Progress.State field to
    /// None and leave the other fields alone.
    /// </summary>
    internal static void ResetPerProcessState()
    {
        s_perProcessState = CrtImplementationDetails.Progress.State.None;
    }

    internal static void ResetNativeState()
    {
        s_nativeState = CrtImplementationDetails.Progress.State.None;
    }

    internal static void ResetPerAppDomainState()
    {
        s_perAppDomainState = CrtImplementationDetails.Progress.State.None;
    }

    internal static void ResetVtablesState()
    {
        s_vtablesState = CrtImplementationDetails.Progress.State.None;
    }

    /// <summary>
    /// SetMessage comes first so that, if EnterDefaultDomain throws, the failure path in Initialize
    /// reads this stage's text through GetMessage. The LanguageSupport pointer is cast to
    /// MessageRoot*, so its first pointer-sized slot must hold the handle that
    /// ConstructLanguageSupport created.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        SetMessage((MessageRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        EnterDefaultDomain();
    }

    /// <summary>
    /// Records this stage's failure text, then registers DomainUnload so the exit callbacks run
    /// when the domain goes away.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
    {
        SetMessage((MessageRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    /// <summary>
    /// Runs the per-domain exit callbacks. Cleanup calls this when a load fails.
    /// </summary>
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Tears down in a fixed order. First the exit callbacks run and the per-process flag is
    /// cleared. Then, only if this module started the native runtime, _cexit runs and the startup
    /// state returns to __uninitialized, so a native runtime that someone else started is left
    /// running. Finally the native-initialized flag is cleared. The cookie is ignored and the
    /// result is always 0.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        s_perProcessInitialized = false;
        if (s_nativeInitializedByModule)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            s_nativeInitializedByModule = false;
        }
        s_nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Called for each unload notification. Interlocked.Exchange lets only the first caller past
    /// the guard, so the callbacks run once even if several notifications arrive. For example, with
    /// two domains counted, the first unload drops s_domainCount to 1 and only runs the callbacks,
    /// and the unload that reaches 0 also leaves the default domain.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (s_domainInitialized != 0)
        {
            if (Interlocked.Exchange(ref s_domainUnloadStarted, 1) == 0)
            {
                // The decrement happens before the callbacks run, so whether this is the last
                // domain is decided before any callback can change the count.
                bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
                _app_exit_callback();
                if (lastDomain)
                {
                    LeaveDefaultDomain();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the increment that Initialize made, using the same steps as DomainUnload but without
    /// its one-shot guard. If cleanup itself throws, the new exception is wrapped together with the
    /// original load failure by ThrowNestedModuleLoadException. The untyped catch handles anything
    /// the typed catch does not, and passes null as the nested exception.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
            RunAppExitCallbacks();
            if (lastDomain)
            {
                LeaveDefaultDomain();
            }
        }
        catch (Exception exception)
        {
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Counts this domain, then runs the process and domain setup. On any failure, it undoes the
    /// count through Cleanup when needed and rethrows as a module load exception whose message is
    /// whatever stage text SetMessage stored last. For example, if EnterDefaultDomain throws, the
    /// message is the default-appdomain text rather than this generic one.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* support)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Generic text that stays in place unless a later stage replaces it before failing.
            SetMessage((MessageRoot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The empty try with the work in finally keeps the increment and the flag
                // together, because a thread abort does not interrupt a finally block. The catch
                // blocks rely on counted to know whether Cleanup must undo the increment.
                Interlocked.Increment(ref s_domainCount);
                counted = true;
            }
            InitializeProcessAndDomain(support);
        }
        catch (Exception exception)
        {
            // Cleanup runs only after a successful increment, so a failure before it leaves
            // s_domainCount untouched.
            if (counted)
            {
                Cleanup(support, exception);
            }
            ThrowModuleLoadException(GetMessage((MessageRoot*)support), exception);
        }
        catch
        {
            if (counted)
            {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GetMessage((MessageRoot*)support), null);
        }
    }

    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        // The message root sits at the start of the LanguageSupport block, which is why
        // construction and destruction cast the same pointer.
        ConstructMessageRoot((MessageRoot*)support);
        return support;
    }

    internal static unsafe void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        DestructMessageRoot((MessageRoot*)support);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its raw value in the first
    /// pointer-sized slot of root. SetMessage and GetMessage read that slot back, so this call must
    /// come first; a zero slot makes the GCHandle conversion throw InvalidOperationException. Each
    /// root must later pass through DestructMessageRoot, or the handle is never freed.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe MessageRoot* ConstructMessageRoot(MessageRoot* root)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(IntPtr*)root = handle;
        return root;
    }

    /// <summary>
    /// Frees the handle and zeros the slot, so a later SetMessage or GetMessage on the same root
    /// throws instead of using a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void DestructMessageRoot(MessageRoot* root)
    {
        IntPtr value = *(IntPtr*)root;
        GCHandle gcHandle = (GCHandle)value;
        gcHandle.Free();
        *(IntPtr*)root = IntPtr.Zero;
    }

    /// <summary>
    /// Replaces the handle's target, so only the latest message is kept. Returns root so calls can
    /// be chained.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe MessageRoot* SetMessage(MessageRoot* root, string value)
    {
        IntPtr handle = *(IntPtr*)root;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    /// <summary>
    /// Returns null when no message has been set since the root was constructed.
    /// </summary>
    internal static unsafe string GetMessage(MessageRoot* root)
    {
        IntPtr value = *(IntPtr*)root;
        GCHandle gcHandle = (GCHandle)value;
        return (string)gcHandle.Target;
    }

    /// <summary>
    /// Returns the GCHandle boxed as a ValueType, so the method can return null when s_lockHandle
    /// is null.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        if (s_lockHandle != null)
        {
            IntPtr value = new IntPtr(s_lockHandle);
            return (ValueType)GCHandle.FromIntPtr(value);
        }
        return null;
    }

    /// <summary>
    /// Looks at the lock object itself rather than at s_lockCount.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        if (GetLockObject() != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first reference creates a fresh object, clears s_lockHandle, stores the object through
    /// SetLockObject, and resets the count to 0, so the increment that follows leaves it at 1.
    /// Later calls only increment: after three calls the count is 3 and the same object is still in
    /// place.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            object cookie = new object();
            s_lockHandle = null;
            SetLockObject(cookie);
            s_lockCount = 0;
        }
        s_lockCount = s_lockCount + 1;
    }

    /// <summary>
    /// Takes a reference rather than waiting on anything, then reports whether a lock object now
    /// exists. The reference stays counted until ReleaseLockReference is called.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAcquireLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    /// <summary>
    /// Pairs with AddLockReference. The call that brings the count to zero frees the lock object,
    /// and the next AddLockReference creates a new one.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        s_lockCount = s_lockCount - 1;
        if (s_lockCount == 0)
        {
            FreeLockObject();
        }
    }

    /// <summary>
    /// Once TryAcquireLock succeeds, allocates a 128-byte unmanaged block for the exit table and
    /// stores it encoded in __onexitbegin_m. The end pointer is set equal to it, which marks an
    /// empty table, and the capacity is set to 32; the method then returns 1. If no lock object
    /// exists afterwards, nothing is allocated and the result is 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (TryAcquireLock() == expected)
        {
            IntPtr memory = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Sets up the per-domain table the same way as _initatexit_m, but returns 1 whether or not the
    /// lock step succeeded. Callers therefore cannot tell from the result whether the table was
    /// allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if (TryAcquireLock() == expected)
        {
            IntPtr memory = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// The module that defines ThisModule is taken to be this one. Its handle scopes the token
    /// lookup in ResolveFunctionPointer.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The pointer value is never called. It is narrowed to a 32-bit int and used as a metadata
    /// method token inside this module, and the resolved method's entry address is returned as a
    /// callable function pointer. A value that is not a method token of this module makes
    /// ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Standard gmtime returns a pointer to storage owned by the C runtime, which a later call
    /// overwrites. Callers should copy the tm they need before calling again.
    /// </summary>
    internal static unsafe tm* GmTime64(long* _Time)
    {
        tm* result = _gmtime64(_Time);
        return result;
    }

    /// <summary>
    /// Sets the same byte at offset 13 that DestroyReader sets. It only raises the flag and does
    /// not wait for anything to react.
    /// </summary>
    internal static unsafe void RequestReadStop(CRead* _this)
    {
        *(sbyte*)((byte*)_this + 13) = (sbyte)1;
    }

    /// <summary>
    /// Zeros the first three ints (12 bytes) and returns the same pointer, so it can serve as an
    /// in-place constructor before BitstreamInitialize supplies the data.
    /// </summary>
    internal static unsafe CMemoryBitstream* InitializeBitstream(CMemoryBitstream* _this)
    {
        *(int*)_this = 0;
        *(int*)((byte*)_this + 4) = 0;
        *(int*)((byte*)_this + 8) = 0;
        return _this;
    }

    /// <summary>
    /// Returns e_QSR_BAD_PARAMETER without reading its arguments or touching the camera. The other
    /// ValdaRenCamera request methods through SetBlockmap, and PtzAction, answer the same way, so
    /// callers see these features as rejected.
    /// </summary>
    internal static unsafe e_QSR_RESULT ValdaRenCameraResetCamera(CqhValdaRenCamera* _this, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// Same fixed rejection; the surface address and request are not examined.
    /// </summary>
    internal static unsafe e_QSR_RESULT ValdaRenCameraStartDirectDisplay(CqhValdaRenCamera* _this, s_QSR_DirectDisplayRequest* pRequest, uint SurfaceAddress, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT ValdaRenCameraChangeDirectDisplay(CqhValdaRenCamera* _this, s_QSR_DirectDisplayRequest* pRequest, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT ValdaRenCameraStopDirectDisplay(CqhValdaRenCamera* _this, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// Same fixed rejection for sensitivity changes.
    /// </summary>
    internal static unsafe e_QSR_RESULT ValdaRenCameraSetSensitivity(CqhValdaRenCamera* _this, s_QSR_Sensitivity* pSensitivity, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT ValdaRenCameraSetAlarmDuration(CqhValdaRenCamera* _this, int nSeconds, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT ValdaRenCameraActivateAlarm(CqhValdaRenCamera* _this, e_QS_AlarmType eAlarmType, int bActivate, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// Same fixed rejection; the blockmap bytes are never read, so a null aBlockmap is harmless
    /// here.
    /// </summary>
    internal static unsafe e_QSR_RESULT ValdaRenCameraSetBlockmap(CqhValdaRenCamera* _this, byte* aBlockmap, uint nBMSize, uint nMinimumNumberOfBlocks, int nSensitivityPercent, e_QSD_BlockmapType eBMType, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// Returns a pointer into the hardware object itself, not a copy, so the text is valid only
    /// while that object lives. The version text sits 256 bytes further on.
    /// </summary>
    internal static unsafe sbyte* GetHardwareName(CqhHardware* _this)
    {
        sbyte* result = (sbyte*)_this + 288;
        return result;
    }

    /// <summary>
    /// Like GetHardwareName, returns a pointer into the object at offset 544 rather than a copy.
    /// </summary>
    internal static unsafe sbyte* GetHardwareVersion(CqhHardware* _this)
    {
        sbyte* result = (sbyte*)_this + 544;
        return result;
    }

    /// <summary>
    /// Tears the reader down, then frees its memory only when bit 0 of flags is set: flags 1 frees
    /// it, and flags 0 leaves the storage to its owner. The returned pointer is the original
    /// address even after it has been freed, so it must not be dereferenced in that case.
    /// </summary>
    internal static unsafe void* DeleteReader(CRead* _this, uint flags)
    {
        DestroyReader(_this);
        if ((flags & 1) != 0)
        {
            delete(_this);
        }
        return _this;
    }

    /// <summary>
    /// Reads the compression setting kept as an int at offset 820 and converts it through
    /// GetQualityFromCompression. The result goes into the video state that starts at offset 592,
    /// the same 84-byte region that SetVideoRequest fills.
    /// </summary>
    internal static unsafe void ApplyCompressionQuality(CqhValdaRenCamera* _this)
    {
        int nValdaRenQuality = GetQualityFromCompression(*(int*)((byte*)_this + 820));
        SetVideoStateQuality(_this, (s_QSR_VideoState*)((sbyte*)_this + 592), nValdaRenQuality);
    }

    /// <summary>
    /// Closes the socket first, then, as in DeleteReader, frees the object only when bit 0 of flags
    /// is set, returning the original address either way.
    /// </summary>
    internal static unsafe void* DeleteValdaRenSocket(CqhValdaRenSocket* _this, uint flags)
    {
        CloseValdaRenSocket(_this);
        if ((flags & 1) != 0)
        {
            delete(_this);
        }
        return _this;
    }

    internal static unsafe e_QSR_RESULT ValdaRenCameraPtzAction(CqhValdaRenCamera* _this, s_QS_PtzAction* pPtzAction, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// Maps the ushort code at offset 8 of the video state to a quality: 96 gives 92, 144 gives 60,
    /// 256 gives 40, and any other code gives 60. A null state gives 92. The mapping is the reverse
    /// of SetVideoStateQuality for 96 and 144: 96 gives 92, which maps back to 96. Code 256 does
    /// not survive a round trip, because 40 is written back as 144.
    /// </summary>
    internal static unsafe int GetValdaRenQuality(s_QSR_VideoState* pVideoState)
    {
        int result = 0;
        if (pVideoState == null)
        {
            return 92;
        }
        switch (*(ushort*)((byte*)pVideoState + 8))
        {
            case 96:
                result = 92;
                break;
            case 144:
                result = 60;
                break;
            case 256:
                result = 40;
                break;
            default:
                result = 60;
                break;
        }
        return result;
    }

    /// <summary>
    /// Writes a code into the same ushort that GetValdaRenQuality reads. A null video state is
    /// ignored.
    /// </summary>
    internal static unsafe void SetVideoStateQuality(CqhValdaRenCamera* _this, s_QSR_VideoState* pVideoState, int nValdaRenQuality)
    {
        if (pVideoState != null)
        {
            // Qualities 8 to 60 select code 144 and 61 to 92 select code 96. Each is stored low
            // byte first, so the ushort at offset 8 reads back as that code. Values below 8 or
            // above 92 leave the field as it was.
            if (nValdaRenQuality >= 8 && nValdaRenQuality <= 60)
            {
                *(sbyte*)((sbyte*)pVideoState + 8) = unchecked((sbyte)(144 & 0xFF));
                *(sbyte*)((sbyte*)pVideoState + 8 + 1) = unchecked((sbyte)((144 & 0xFF00) >> 8));
            }
            else if (nValdaRenQuality > 60 && nValdaRenQuality <= 92)
            {
                *(sbyte*)((sbyte*)pVideoState + 8) = unchecked((sbyte)(96 & 0xFF));
                *(sbyte*)((sbyte*)pVideoState + 8 + 1) = unchecked((sbyte)((96 & 0xFF00) >> 8));
            }
        }
    }

    /// <summary>
    /// Reads byte 10 of the video state and subtracts 128: 0 gives divider 1, 1 gives 2, 2 gives 4,
    /// and 3 or 4 give 8. Any other byte, including values below 128 that go negative, gives 1, as
    /// does a null state. For example, byte 130 gives 4. SetH264Resolution writes 128 to 131 into
    /// this same byte through offset 602.
    /// </summary>
    internal static unsafe int GetWindowsDivider(s_QSR_VideoState* pVideoState)
    {
        int result;
        if (pVideoState != null)
        {
            switch (((byte*)pVideoState)[10] - 128)
            {
                default:
                    result = 1;
                    break;
                case 2:
                    result = 4;
                    break;
                case 0:
                    result = 1;
                    break;
                case 1:
                    result = 2;
                    break;
                case 3:
                case 4:
                    result = 8;
                    break;
            }
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Chooses the output divider stored at offset 832 and the request size at 592/594. The first
    /// step takes the divider from the video state and sets the size to match it. The second step
    /// may lower the divider using how the requested area (ints at 784 and 788) compares with the
    /// sensor area (ints at 776 and 780). The method always returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UpdateWindowsDivider(CqhValdaRenCamera* _this)
    {
        int requestedPixels = *(int*)((byte*)_this + 784) * *(int*)((byte*)_this + 788);
        int sensorPixels = *(int*)((byte*)_this + 776) * *(int*)((byte*)_this + 780);
        float scale = 1f;
        float ratio = 0f;
        *(int*)((byte*)_this + 832) = GetWindowsDivider((s_QSR_VideoState*)((sbyte*)_this + 592));
        // Divider 1 sets 1600x1200 at scale 1, divider 2 sets 800x600 at 0.5, and divider 4 sets
        // 400x300 at 0.25. Divider 8 sets scale 0.125 and keeps the current size. Any other value
        // writes 1600x1200 and keeps scale 1.
        switch (*(int*)((byte*)_this + 832) - 1)
        {
            case 0:
                *(short*)((byte*)_this + 592) = 1600;
                *(short*)((byte*)_this + 594) = 1200;
                scale = 1f;
                break;
            case 1:
                *(short*)((byte*)_this + 592) = 800;
                *(short*)((byte*)_this + 594) = 600;
                scale = 0.5f;
                break;
            case 3:
                *(short*)((byte*)_this + 592) = 400;
                *(short*)((byte*)_this + 594) = 300;
                scale = 0.25f;
                break;
            case 7:
                scale = 0.125f;
                break;
            default:
                *(short*)((byte*)_this + 592) = 1600;
                *(short*)((byte*)_this + 594) = 1200;
                break;
        }
        ratio = 0f;
        // A zero sensor area makes this infinite or NaN. Infinity fails the test below and skips
        // refinement. NaN, from both areas being zero, passes it; NaN then fails the ratio test,
        // so ratio becomes 1 and the divider becomes 1.
        float areaRatio = (float)requestedPixels / (float)sensorPixels;
        // Refinement runs only when less than the full sensor is requested and the divider is
        // above 1. Example: requested 800x600 (480000 pixels) on a 1600x1200 sensor (1920000
        // pixels) gives an area ratio of 0.25. With divider 8 (scale 0.125), the ratio is 2 and
        // the divider becomes 2. With divider 4 (scale 0.25), the ratio is 1 and the divider
        // becomes 1. The size already written is not revised afterwards.
        if (!((double)areaRatio >= 1.0) && !((double)scale >= 1.0))
        {
            // The ratio is never allowed below 1. The thresholds are: up to 1.5 gives divider 1,
            // up to 2.5 gives 2, up to 3.5 gives 4, and anything higher gives 8.
            ratio = (float)((double)areaRatio / (double)scale >= 1.0 ? ((double)areaRatio / (double)scale) : 1.0);
            if ((double)ratio == 1.0)
            {
                *(int*)((byte*)_this + 832) = 1;
            }
            else if ((double)ratio > 1.0 && (double)ratio <= 1.5)
            {
                *(int*)((byte*)_this + 832) = 1;
            }
            else if ((double)ratio > 1.5 && (double)ratio <= 2.5)
            {
                *(int*)((byte*)_this + 832) = 2;
            }
            else if ((double)ratio > 2.5 && (double)ratio <= 3.5)
            {
                *(int*)((byte*)_this + 832) = 4;
            }
            else
            {
                *(int*)((byte*)_this + 832) = 8;
            }
        }
        return true;
    }

    /// <summary>
    /// Brightness is 0.2 plus (setting + 128) / 320, with the setting read as an int at offset 4.
    /// Setting 0 gives 0.6, -128 gives 0.2, and 127 gives about 0.997.
    /// </summary>
    internal static unsafe float GetBrightnessFactor(s_QS_PictureSettings* pPictureSettings, [MarshalAs(UnmanagedType.U1)] bool bNormalaizeForPanoramic)
    {
        float result = (float)(0.20000000298023224 + (double)(float)(*(int*)((byte*)pPictureSettings + 4) + 128) / 320.0);
        return result;
    }

    /// <summary>
    /// Saturation is (setting + 128) / 128, with the setting read from offset 12. Setting 0 gives
    /// 1.0, -128 gives 0, and 127 gives about 1.99.
    /// </summary>
    internal static unsafe float GetSaturationFactor(s_QS_PictureSettings* pPictureSettings, [MarshalAs(UnmanagedType.U1)] bool bNormalaizeForPanoramic)
    {
        float result = (float)((double)(float)(*(int*)((byte*)pPictureSettings + 12) + 128) / 128.0);
        return result;
    }

    /// <summary>
    /// Contrast is 0.1 plus (setting + 128) / 100, with the setting read from offset 8. Setting 0
    /// gives 1.38, -128 gives 0.1, and 127 gives 2.65.
    /// </summary>
    internal static unsafe float GetContrastFactor(s_QS_PictureSettings* pPictureSettings, [MarshalAs(UnmanagedType.U1)] bool bNormalaizeForPanoramic)
    {
        float result = (float)(0.10000000149011612 + (double)(float)(*(int*)((byte*)pPictureSettings + 8) + 128) / 100.0);
        return result;
    }

    /// <summary>
    /// Copies the camera's width and height ints (offsets 764 and 768) into the two shorts of the
    /// size, truncating them to 16 bits. When the int at offset 712 equals 1, both values are then
    /// halved as unsigned, so 1920x1080 becomes 960x540.
    /// </summary>
    internal static unsafe void GetSupportedSize(CqhValdaRenCamera* _this, s_QSR_Size* pSupportedSize)
    {
        *(short*)pSupportedSize = (short)(*(int*)((byte*)_this + 764));
        *(short*)((sbyte*)pSupportedSize + 2) = (short)(*(int*)((byte*)_this + 768));
        if (*(int*)((byte*)_this + 712) == 1)
        {
            *(short*)pSupportedSize = unchecked((short)(*(ushort*)pSupportedSize / 2));
            *(short*)((sbyte*)pSupportedSize + 2) = unchecked((short)(*(ushort*)((sbyte*)pSupportedSize + 2) / 2));
        }
    }

    /// <summary>
    /// The camera counts as present when fewer than 10000 QSR_GetTickCount units have passed since
    /// the time that UpdatePresencePingTime stored at offset 824. The difference is taken as
    /// unsigned, so a stored time later than now wraps to a huge value and reads as stale.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPresenceAlive(CqhValdaRenCamera* _this)
    {
        bool result = false;
        if ((ulong)((long)QSR_GetTickCount() - *(long*)((byte*)_this + 824)) < 10000ul)
        {
            return true;
        }
        // A stale presence signals the event handle stored at offset 676 before returning false,
        // which releases any thread waiting on that event.
        SetEvent(*(void**)((byte*)_this + 676));
        return result;
    }

    /// <summary>
    /// Copies a full 84-byte request into the region at offset 592. The same region is read later
    /// as the video state by the divider and quality helpers.
    /// </summary>
    internal static unsafe void SetVideoRequest(CqhValdaRenCamera* _this, s_QSR_VideoRequest* pRequest)
    {
        memcpy((sbyte*)_this + 592, pRequest, 84u);
    }

    /// <summary>
    /// Copies the 84-byte region at offset 592 back out; pRequest must have room for 84 bytes.
    /// </summary>
    internal static unsafe void GetVideoRequest(CqhValdaRenCamera* _this, s_QSR_VideoRequest* pRequest)
    {
        memcpy(pRequest, (sbyte*)_this + 592, 84u);
    }

    /// <summary>
    /// Reads a one-bit long-length flag and a 7-bit length. When the flag is set, the 7-bit value
    /// is instead a byte count, and the real length is read as that many bytes of bits. Example:
    /// flag 0 with length 5 reads 5 bytes. Flag 1 with a count of 2 reads a 16-bit length, and a
    /// value of 300 then reads 300 bytes. A length of zero returns null, not an empty array.
    /// </summary>
    internal static unsafe byte[] ReadLengthPrefixedBytes(CqhValdaRenCamera* _this, CMemoryBitstream* pStream)
    {
        byte[] array = null;
        uint longLength = BitstreamReadBits(pStream, 1u);
        uint length = BitstreamReadBits(pStream, 7u);
        if (longLength != 0)
        {
            uint lengthBytes = length;
            length = BitstreamReadBits(pStream, 8 * lengthBytes);
        }
        byte[] result;
        if (length == 0)
        {
            result = null;
        }
        else
        {
            array = new byte[(int)length];
            for (uint index = 0u; index < length; index++)
            {
                // Each payload byte is read as its own 8-bit field, so the bytes come out in
                // stream order.
                array[(int)index] = (byte)BitstreamReadBits(pStream, 8u);
            }
            result = array;
        }
        return result;
    }

    /// <summary>
    /// Expects at least 20 bytes, with byte 19 giving the body length in units of 4 bytes. Example:
    /// byte 19 equal to 3 means a 12-byte body starting at byte 20, so the array must hold at least
    /// 32 bytes. Shorter input is ignored without any report, and a null array throws
    /// NullReferenceException on Length.
    /// </summary>
    internal unsafe static void ParseApplicationData(CqhValdaRenCamera* _this, byte[] applicationData)
    {
        if (applicationData.Length < 20)
        {
            return;
        }
        int length = applicationData[19] * 4;
        if (applicationData.Length >= length + 20)
        {
            byte[] array = new byte[length];
            Array.Copy(applicationData, 20, array, 0, length);
            ParseApplicationDataFields(_this, array);
        }
    }

    /// <summary>
    /// Stores the current tick count as the last presence ping that IsPresenceAlive compares
    /// against.
    /// </summary>
    internal static unsafe void UpdatePresencePingTime(CqhValdaRenCamera* _this)
    {
        *(long*)((byte*)_this + 824) = (long)QSR_GetTickCount();
    }

    /// <summary>
    /// Forwards to the generic camera behind m_hDevicePrivate, which does the reporting.
    /// </summary>
    internal static unsafe void ReportEventTime(CqhValdaRenCamera* _this, s_QS_Time* pEventTime)
    {
        CameraReportTime(_this->m_hDevicePrivate, pEventTime);
    }

    /// <summary>
    /// strcat_s is given a capacity of 15 bytes, the size of the CharArray15 destination, so the
    /// existing text, the appended text and the terminator must fit in 15 bytes together.
    /// </summary>
    internal static unsafe int AppendString(CppImplementationDetails.CharArray15* _Dest, sbyte* _Source)
    {
        int result = strcat_s((sbyte*)(_Dest), 15u, _Source);
        return result;
    }

    /// <summary>
    /// Reads the container pointer held in the first pointer-sized slot.
    /// </summary>
    internal static unsafe std._Container_base_aux* GetContainer(std._Aux_cont* _this)
    {
        std._Container_base_aux* result = *(std._Container_base_aux**)_this;
        return result;
    }

    /// <summary>
    /// Clears the iterator's container slot. HasContainer then reports false until AdoptContainer
    /// fills it.
    /// </summary>
    internal static unsafe std._Iterator_base_aux* InitializeIterator(std._Iterator_base_aux* _this)
    {
        *(void**)_this = null;
        return _this;
    }

    /// <summary>
    /// Copies the first pointer-sized slot of the container into the iterator, not the container's
    /// own address. HasContainer and GetIteratorContainer work from that copied value.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base_aux* _this, std._Container_base_aux* _Pcont)
    {
        *(void**)_this = *(void**)_Pcont;
    }

    /// <summary>
    /// An iterator counts as attached when its first slot is non-null. GetPacketIteratorValue
    /// checks this before dereferencing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasContainer(std._Iterator_base_aux* _this)
    {
        bool result = *(void**)_this != null;
        return result;
    }

    /// <summary>
    /// The client state is kept as an int at offset 9624 and returned as unsigned, so a negative
    /// state becomes a large value.
    /// </summary>
    internal static unsafe uint GetRtspClientState(CqhRTSPClient* _this)
    {
        uint result = (uint)(*(int*)((sbyte*)_this + 9624));
        return result;
    }

    /// <summary>
    /// The RTP port and the RTCP port at offset 130 are adjacent ushorts.
    /// </summary>
    internal static unsafe ushort GetRtpPort(CqhRTSPClient* _this)
    {
        ushort result = *(ushort*)((sbyte*)_this + 128);
        return result;
    }

    internal static unsafe ushort GetRtcpPort(CqhRTSPClient* _this)
    {
        ushort result = *(ushort*)((sbyte*)_this + 130);
        return result;
    }

    /// <summary>
    /// Walks the int slots at offset 1256 downward from StartPositionToMoveLeft - 1. The first
    /// non-zero slot takes the value of the slot after it and carries its own old value; each later
    /// non-zero slot takes the carried value and passes its own on. The walk stops at the first
    /// zero slot, which takes the carried value, or the next slot's value if nothing is carried, or
    /// after index 0. Example: [4,6,8] with start 2 becomes [6,8,8], and 4 is dropped. The slot at
    /// the start index is read, so that index must lie inside the array.
    /// </summary>
    internal static unsafe void ShiftStreamSlotsLeft(CqhValdaRenH264Camera* _this, int StartPositionToMoveLeft)
    {
        int position = StartPositionToMoveLeft;
        int carried = 0;
        while (position > 0)
        {
            position--;
            if (*(int*)((byte*)_this + 1256 + position * 4) != 0)
            {
                if (carried != 0)
                {
                    int current = *(int*)((byte*)_this + 1256 + position * 4);
                    *(int*)((byte*)_this + 1256 + position * 4) = carried;
                    carried = current;
                    continue;
                }
                carried = *(int*)((byte*)_this + 1256 + position * 4);
                *(int*)((byte*)_this + 1256 + position * 4) = *(int*)((byte*)_this + 1256 + (position + 1) * 4);
            }
            else
            {
                if (carried != 0)
                {
                    *(int*)((byte*)_this + 1256 + position * 4) = carried;
                }
                else
                {
                    *(int*)((byte*)_this + 1256 + position * 4) = *(int*)((byte*)_this + 1256 + (position + 1) * 4);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Same quality-to-code mapping and low-byte-first storage as SetVideoStateQuality, applied to
    /// an H264 camera's video state.
    /// </summary>
    internal static unsafe void SetH264VideoStateQuality(CqhValdaRenH264Camera* _this, s_QSR_VideoState* pVideoState, int nValdaRenQuality)
    {
        if (pVideoState != null)
        {
            if (nValdaRenQuality >= 8 && nValdaRenQuality <= 60)
            {
                *(sbyte*)((sbyte*)pVideoState + 8) = unchecked((sbyte)(144 & 0xFF));
                *(sbyte*)((sbyte*)pVideoState + 8 + 1) = unchecked((sbyte)((144 & 0xFF00) >> 8));
            }
            else if (nValdaRenQuality > 60 && nValdaRenQuality <= 92)
            {
                *(sbyte*)((sbyte*)pVideoState + 8) = unchecked((sbyte)(96 & 0xFF));
                *(sbyte*)((sbyte*)pVideoState + 8 + 1) = unchecked((sbyte)((96 & 0xFF00) >> 8));
            }
        }
    }

    /// <summary>
    /// Stores the requested width and height low byte first at offsets 592 and 594, then picks a
    /// mode byte at offset 602, which is byte 10 of the video state that GetWindowsDivider reads.
    /// Modes 128 to 131 therefore become dividers 1, 2, 4 and 8. The mode logic matches
    /// GetH264ResolutionMode.
    /// </summary>
    internal static unsafe void SetH264Resolution(CqhValdaRenH264Camera* _this, ushort nWidth, ushort nHeight)
    {
        *(sbyte*)((byte*)_this + 592) = (sbyte)nWidth;
        *(sbyte*)((byte*)_this + 592 + 1) = (sbyte)(nWidth >> 8);
        *(sbyte*)((byte*)_this + 594) = (sbyte)nHeight;
        *(sbyte*)((byte*)_this + 594 + 1) = (sbyte)(nHeight >> 8);
        // The maximum comes from SetMaxResolution (width at 1200, height at 1204). Half is max/2,
        // and middle is (max + half)/2, which is three quarters of max, all in unsigned integer
        // arithmetic.
        uint maxPixels = (uint)(*(int*)((byte*)_this + 1204) * *(int*)((byte*)_this + 1200));
        uint halfPixels = maxPixels / 2u;
        uint middlePixels = (maxPixels + halfPixels) / 2u;
        uint distanceAbove = 0u;
        uint distanceBelow = 0u;
        uint pixels = (uint)nWidth * (uint)nHeight;
        // With a 1920x1080 maximum (2073600 pixels), half is 1036800 and middle is 1555200.
        // 1920x1080 gives 128. 1440x1080 lands exactly on middle and, being nearer middle than
        // max, gives 129. 1280x720 (921600) is under half but at least 0.7 of half (725760), so it
        // gives 130. 640x480 gives 131. Ties go to the higher-resolution mode.
        if (pixels >= halfPixels)
        {
            if (pixels >= middlePixels)
            {
                distanceAbove = maxPixels - pixels;
                distanceBelow = pixels - middlePixels;
                if (distanceAbove <= distanceBelow)
                {
                    *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)128);
                }
                else
                {
                    *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)129);
                }
            }
            else
            {
                distanceBelow = middlePixels - pixels;
                distanceAbove = pixels - halfPixels;
                if (distanceBelow <= distanceAbove)
                {
                    *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)129);
                }
                else
                {
                    *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)130);
                }
            }
        }
        else if (pixels >= 0.7 * (double)halfPixels)
        {
            *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)130);
        }
        else
        {
            *(sbyte*)((byte*)_this + 602) = unchecked((sbyte)131);
        }
    }

    /// <summary>
    /// Computes the same mode as SetH264Resolution for a width and height and returns it without
    /// storing anything. If the maximum was never set (zero), unsigned wrap makes any non-zero size
    /// return 129, and a zero size return 128.
    /// </summary>
    internal static unsafe int GetH264ResolutionMode(CqhValdaRenH264Camera* _this, ushort width, ushort height)
    {
        uint maxPixels = (uint)(*(int*)((byte*)_this + 1204) * *(int*)((byte*)_this + 1200));
        uint halfPixels = maxPixels / 2u;
        uint middlePixels = (maxPixels + halfPixels) / 2u;
        uint distanceAbove = 0u;
        uint distanceBelow = 0u;
        uint pixels = (uint)width * (uint)height;
        int result;
        if (pixels >= halfPixels)
        {
            if (pixels >= middlePixels)
            {
                distanceAbove = maxPixels - pixels;
                distanceBelow = pixels - middlePixels;
                if (distanceAbove <= distanceBelow)
                {
                    result = 128;
                }
                else
                {
                    result = 129;
                }
            }
            else
            {
                distanceBelow = middlePixels - pixels;
                distanceAbove = pixels - halfPixels;
                if (distanceBelow <= distanceAbove)
                {
                    result = 129;
                }
                else
                {
                    result = 130;
                }
            }
        }
        else if (pixels >= 0.7 * (double)halfPixels)
        {
            result = 130;
        }
        else
        {
            result = 131;
        }
        return result;
    }

    internal static unsafe void OnH264CameraStarted(CqhValdaRenH264Camera* _this, e_QSR_RESULT eResult)
    {
    }

    internal static unsafe void OnH264CameraStopped(CqhValdaRenH264Camera* _this, e_QSR_RESULT eResult)
    {
    }

    /// <summary>
    /// States 1 and 2 of the int at offset 1124 always count as alive. State 3 counts as alive only
    /// while no more than 5000 QSR_GetTickCount units have passed since the time stored at offset
    /// 1208. Every other state, including 0 and negative values, counts as dead. The elapsed time
    /// is truncated to 32 bits unsigned before the comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsH264StreamAlive(CqhValdaRenH264Camera* _this)
    {
        bool result = false;
        int state = *(int*)((byte*)_this + 1124);
        if (state > 0 && state <= 2)
        {
            result = true;
        }
        else if (state == 3)
        {
            uint elapsed = (uint)((long)QSR_GetTickCount() - *(long*)((byte*)_this + 1208));
            if (elapsed <= 5000u)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Closes the socket kept as an int at offset 1096 and sets it to -1, so a second call does
    /// nothing. The result is true in every case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CloseH264Socket(CqhValdaRenH264Camera* _this)
    {
        if (*(int*)((byte*)_this + 1096) != -1)
        {
            closesocket((uint)(*(int*)((byte*)_this + 1096)));
            *(int*)((byte*)_this + 1096) = -1;
        }
        bool result = true;
        return result;
    }

    internal static unsafe void OnH264Event(CqhValdaRenH264Camera* _this, void* hEvent)
    {
    }

    /// <summary>
    /// The event handle in the eighth pointer slot acts as the list's lock: the method waits for it
    /// for up to 10000 ms and signals it again when done. A timeout returns null without signaling,
    /// because the lock was never taken. An empty list returns null after releasing it. Otherwise
    /// the front packet is returned while it stays in the list.
    /// </summary>
    internal static unsafe CqhRTPPacket* PeekFirstPacket(LockedPacketList* _this)
    {
        CqhRTPPacket* result;
        if (WaitForSingleObject(*(void**)((byte*)_this + 8 * sizeof(void*)), 10000u) != 0)
        {
            result = null;
        }
        else if (GetPacketListSize((std.PacketList*)((byte*)_this + sizeof(void*))) == 0)
        {
            SetEvent(*(void**)((byte*)_this + 8 * sizeof(void*)));
            result = null;
        }
        else
        {
            CqhRTPPacket* packet = *(CqhRTPPacket**)GetPacketListFront((std.PacketList*)((byte*)_this + sizeof(void*)));
            SetEvent(*(void**)((byte*)_this + 8 * sizeof(void*)));
            result = packet;
        }
        return result;
    }

    /// <summary>
    /// The element count sits as an int in the sixth pointer-sized slot of the list.
    /// </summary>
    internal static unsafe uint GetPacketListSize(std.PacketList* _this)
    {
        uint result = (uint)(*(int*)((sbyte*)_this + 6 * sizeof(void*)));
        return result;
    }

    /// <summary>
    /// The head node pointer is in the fifth slot, and the first element is the node that follows
    /// the head, since a node's first slot is its next link.
    /// </summary>
    internal static unsafe std.PacketList.Iterator* GetPacketListBegin(std.PacketList* _this, std.PacketList.Iterator* result)
    {
        ConstructPacketIterator(result, *NextPacketNode(*(std.PacketListNodes._Node**)((byte*)_this + 5 * sizeof(void*))), _this);
        return result;
    }

    internal static unsafe CqhRTPPacket** DereferencePacketIterator(std.PacketList.Iterator* _this)
    {
        CqhRTPPacket** result = GetPacketIteratorValue((std.PacketList.ConstIterator*)_this);
        return result;
    }

    /// <summary>
    /// Treats the node's address as the address of its next link, which the node layout puts first.
    /// </summary>
    internal static unsafe std.PacketListNodes._Node** NextPacketNode(std.PacketListNodes._Node* _Pnode)
    {
        std.PacketListNodes._Node** result = (std.PacketListNodes._Node**)_Pnode;
        return result;
    }

    internal static unsafe std.PacketList.Iterator* ConstructPacketIterator(std.PacketList.Iterator* _this, std.PacketListNodes._Node* _Pnode, std.PacketList* _Plist)
    {
        ConstructPacketConstIterator((std.PacketList.ConstIterator*)_this, _Pnode, _Plist);
        return _this;
    }

    /// <summary>
    /// Before returning a value, the method checks that the iterator is attached to a list and that
    /// it is not at the head node, which marks the end. Either failure goes to
    /// _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe CqhRTPPacket** GetPacketIteratorValue(std.PacketList.ConstIterator* _this)
    {
        if (!HasContainer((std._Iterator_base_aux*)_this))
        {
            _invalid_parameter_noinfo();
        }
        if (*(void**)((sbyte*)_this + sizeof(void*)) == *(void**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_this) + 5 * sizeof(void*)))
        {
            _invalid_parameter_noinfo();
        }
        CqhRTPPacket** result = GetPacketNodeValue(*(std.PacketListNodes._Node**)((sbyte*)_this + sizeof(void*)));
        return result;
    }

    /// <summary>
    /// A node's value follows its next and previous links, two pointers in.
    /// </summary>
    internal static unsafe CqhRTPPacket** GetPacketNodeValue(std.PacketListNodes._Node* _Pnode)
    {
        CqhRTPPacket** result = (CqhRTPPacket**)((sbyte*)_Pnode + 2 * sizeof(void*));
        return result;
    }

    /// <summary>
    /// Builds the iterator in order: clear the container slot, store the node in the second slot,
    /// require a non-null list, then attach the list.
    /// </summary>
    internal static unsafe std.PacketList.ConstIterator* ConstructPacketConstIterator(std.PacketList.ConstIterator* _this, std.PacketListNodes._Node* _Pnode, std.PacketList* _Plist)
    {
        ConstructPacketIteratorBase((std.PacketIteratorBase*)_this);
        *(std.PacketListNodes._Node**)((sbyte*)_this + sizeof(void*)) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((std._Iterator_base_aux*)_this, (std._Container_base_aux*)_Plist);
        return _this;
    }

    internal static unsafe std.PacketIteratorBase* ConstructPacketIteratorBase(std.PacketIteratorBase* _this)
    {
        ConstructPacketIteratorBaseAux((std.PacketIteratorBaseAux*)_this);
        return _this;
    }

    internal static unsafe std.PacketIteratorBaseAux* ConstructPacketIteratorBaseAux(std.PacketIteratorBaseAux* _this)
    {
        InitializeIterator((std._Iterator_base_aux*)_this);
        return _this;
    }

    /// <summary>
    /// Takes the text between the first "xmp" and the first "/xmp". For
    /// "&lt;xmp&gt;42&lt;/xmp&gt;", start is 1 and end is 8, so the substring begins at 5 with
    /// length 2 and gives "42". If either marker is missing the result is null. A reply with only a
    /// closing marker gives a negative length, and Substring throws.
    /// </summary>
    internal static unsafe string ExtractXmpValue(CqhValdaRenHttpClient* _this, string strReply)
    {
        int start = 0;
        int end = 0;
        start = strReply.IndexOf("xmp");
        end = strReply.IndexOf("/xmp");
        if (start == -1 || end == -1)
        {
            return null;
        }
        string value = strReply.Substring(start + 4, end - start - 5);
        return value;
    }

    /// <summary>
    /// Returns the text inside the reply's xmp markers. A failed request or an empty body gives
    /// null, and so does a reply without markers, through ExtractXmpValue.
    /// </summary>
    internal static unsafe string GetFirmwareVersion(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?2.4";
        string result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = null;
        }
        else if (response == "")
        {
            result = null;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Returns a copy of the value in unmanaged ANSI memory from StringToHGlobalAnsi. The caller
    /// owns it and must release it with Marshal.FreeHGlobal. A missing value converts to a null
    /// pointer.
    /// </summary>
    internal static unsafe sbyte* GetDeviceModel(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?2.18";
        sbyte* result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = null;
        }
        else if (response == "")
        {
            result = null;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            IntPtr memory = Marshal.StringToHGlobalAnsi(value);
            sbyte* text = (sbyte*)memory.ToPointer();
            result = text;
        }
        return result;
    }

    /// <summary>
    /// The device counts as reachable only when the firmware query yields a non-empty value, so a
    /// reply without xmp markers reads as unreachable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDeviceReachable(CqhValdaRenHttpClient* _this)
    {
        string version = null;
        version = GetFirmwareVersion(_this);
        bool result;
        if (string.IsNullOrEmpty(version))
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Sends the same request as GetFirmwareVersion but returns only the transport result, without
    /// looking at the body.
    /// </summary>
    internal unsafe static e_QSR_RESULT PingDevice(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string header = null;
        string response = null;
        header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?2.4";
        e_QSR_RESULT result = SendHttpRequest(_this, request, ref response, ref header);
        return result;
    }

    /// <summary>
    /// Uses reflection to reach the non-public static Section of System.Net's internal settings
    /// type and sets its useUnsafeHeaderParsing field to true. The setting applies to every
    /// HttpWebRequest in the process, not only to this client. The method returns false, changing
    /// nothing, when any of the looked-up members is missing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnableUnsafeHeaderParsing(CqhValdaRenHttpClient* _this)
    {
        Type type = null;
        FieldInfo field = null;
        object section = null;
        Assembly assembly = null;
        SettingsSection settingsSection = null;
        settingsSection = new SettingsSection();
        assembly = Assembly.GetAssembly(settingsSection.GetType());
        if (assembly != null)
        {
            type = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            if (type != null)
            {
                section = type.InvokeMember("Section", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, null);
                if (section != null)
                {
                    field = type.GetField("useUnsafeHeaderParsing", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (field != null)
                    {
                        field.SetValue(section, true);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sends one GET to the host text at offset 4 and reads the whole body into strResponse. Both
    /// out strings are reset first, so every failure leaves them empty. A 401 reply gives
    /// e_QSR_CONNECTION_FAILED, and any other WebException or stream failure gives
    /// e_QSR_UNKNOWN_DEVICE, with the exception message kept through SetLastErrorMessage.
    /// strHeaderContent is cleared but never filled. Callers here treat any non-zero result as
    /// failure.
    /// </summary>
    internal unsafe static e_QSR_RESULT SendHttpRequest(CqhValdaRenHttpClient* _this, string strRequest, ref string strResponse, ref string strHeaderContent)
    {
        Stream stream = null;
        HttpWebResponse httpWebResponse = null;
        HttpWebRequest httpWebRequest = null;
        StreamReader streamReader = null;
        // Builds the address as host followed by "/" and the request text, for example
        // "get.oid?2.4".
        string url = "Http://" + new string((sbyte*)((byte*)_this + 4)) + "/" + strRequest;
        strResponse = "";
        strHeaderContent = "";
        httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
        httpWebRequest.Method = "GET";
        // The int at offset 776 is the timeout in milliseconds for both the request and the later
        // stream reads.
        httpWebRequest.Timeout = *(int*)((byte*)_this + 776);
        // Basic authentication is added only when the user name at offset 260 is not empty. The
        // password comes from offset 516, and "user:password" is encoded with Encoding.Default
        // before Base64.
        if (strlen((sbyte*)((byte*)_this + 260)) > 0u)
        {
            string credentials = new string((sbyte*)((byte*)_this + 260)) + ":" + new string((sbyte*)((byte*)_this + 516));
            string header = "Authorization: Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(credentials));
            httpWebRequest.Headers.Add(header);
        }
        try
        {
            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
        }
        catch (WebException webException)
        {
            SetLastErrorMessage(_this, webException.Message);
            HttpWebResponse errorResponse = (HttpWebResponse)webException.Response;
            // A failure without any response, such as a timeout, has a null Response and falls
            // through to e_QSR_UNKNOWN_DEVICE.
            if (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                return e_QSR_RESULT.e_QSR_CONNECTION_FAILED;
            }
            return e_QSR_RESULT.e_QSR_UNKNOWN_DEVICE;
        }
        try
        {
            stream = httpWebResponse.GetResponseStream();
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            httpWebResponse.Close();
            return e_QSR_RESULT.e_QSR_UNKNOWN_DEVICE;
        }
        stream.ReadTimeout = *(int*)((byte*)_this + 776);
        streamReader = new StreamReader(stream, Encoding.Default);
        // A read failure closes the stream and response before returning, so each failure path
        // releases what it opened.
        try
        {
            strResponse = streamReader.ReadToEnd();
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            stream.Close();
            httpWebResponse.Close();
            return e_QSR_RESULT.e_QSR_UNKNOWN_DEVICE;
        }
        streamReader.Close();
        stream.Close();
        httpWebResponse.Close();
        return e_QSR_RESULT.e_QSR_OK;
    }

    /// <summary>
    /// Always clears the whole 1024-byte buffer at offset 780 first. A null message, or one of 1024
    /// characters or more, leaves it empty. Otherwise the text is converted to ANSI in a temporary
    /// block that is freed after copying.
    /// </summary>
    internal unsafe static void SetLastErrorMessage(CqhValdaRenHttpClient* _this, string strError)
    {
        memset((sbyte*)_this + 780, 0, 1024u);
        if (strError != null && strError.Length < 1024)
        {
            IntPtr memory = Marshal.StringToHGlobalAnsi(strError);
            strcpy_s((sbyte*)_this + 780, 1024u, (sbyte*)memory.ToPointer());
            Marshal.FreeHGlobal(memory);
        }
    }

    /// <summary>
    /// Returns a pointer into the client, so the text changes on the next SetLastErrorMessage.
    /// </summary>
    internal static unsafe sbyte* GetLastErrorMessage(CqhValdaRenHttpClient* _this)
    {
        sbyte* result = (sbyte*)_this + 780;
        return result;
    }

    /// <summary>
    /// Returns -1 for every format.
    /// </summary>
    internal static unsafe int GetStreamNumberForFormat(CqhValdaRenHttpClient* _this, e_QS_FrameFormat eFrameFormat)
    {
        int result = -1;
        return result;
    }

    /// <summary>
    /// Reads the width and then the height with two requests. A value that fails conversion only
    /// records the error and leaves that output unchanged, and the method still returns true once
    /// the second request succeeds. Convert.ToInt32 turns a null value (no xmp markers) into 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetImageSize(CqhValdaRenHttpClient* _this, int* nWidth, int* nHeight)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.2.20.5";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            try
            {
                *nWidth = Convert.ToInt32(value);
            }
            catch (Exception exception)
            {
                SetLastErrorMessage(_this, exception.Message);
            }
            // A failed or empty second request returns false even though the width may already
            // have been written.
            request = "get.oid?1.2.20.6";
            if (SendHttpRequest(_this, request, ref response, ref header) != 0)
            {
                result = false;
            }
            else if (string.IsNullOrEmpty(response))
            {
                result = false;
            }
            else
            {
                value = ExtractXmpValue(_this, response);
                try
                {
                    *nHeight = Convert.ToInt32(value);
                }
                catch (Exception exception)
                {
                    SetLastErrorMessage(_this, exception.Message);
                }
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Same two-request pattern and error handling as GetImageSize, for the crop width and height.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetCropSize(CqhValdaRenHttpClient* _this, int* nCropWidth, int* nCropHeight)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.2.6.9";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            try
            {
                *nCropWidth = Convert.ToInt32(value);
            }
            catch (Exception exception)
            {
                SetLastErrorMessage(_this, exception.Message);
            }
            request = "get.oid?1.2.6.10";
            if (SendHttpRequest(_this, request, ref response, ref header) != 0)
            {
                result = false;
            }
            else if (string.IsNullOrEmpty(response))
            {
                result = false;
            }
            else
            {
                value = ExtractXmpValue(_this, response);
                try
                {
                    *nCropHeight = Convert.ToInt32(value);
                }
                catch (Exception exception)
                {
                    SetLastErrorMessage(_this, exception.Message);
                }
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Sets the byte at offset 260 to 1 before any request, so it stays set even when the method
    /// fails. The first value is copied as text into the 256-byte field at offset 272, and the
    /// second is stored as an int at offset 264. On success the int at offset 528 is set to 255.
    /// Conversion errors are recorded but do not make the result false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRtspStreamDefinition(CqhValdaRenHttpClient* _this, s_ValdaRenRtspStreamDefinitions* pStreamDefinition)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        *(sbyte*)((sbyte*)pStreamDefinition + 260) = (sbyte)1;
        request = "get.oid?3.6.23.1.1";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            try
            {
                // The temporary ANSI copy is freed right after CopyString, so only the copy in the
                // definition remains.
                IntPtr memory = Marshal.StringToHGlobalAnsi(value);
                sbyte* text = (sbyte*)memory.ToPointer();
                CopyString((CppImplementationDetails.CharArray256*)((sbyte*)pStreamDefinition + 272), text);
                IntPtr allocated = new IntPtr(text);
                Marshal.FreeHGlobal(allocated);
            }
            catch (Exception exception)
            {
                SetLastErrorMessage(_this, exception.Message);
            }
            request = "get.oid?3.6.23.1.2";
            if (SendHttpRequest(_this, request, ref response, ref header) != 0)
            {
                result = false;
            }
            else if (string.IsNullOrEmpty(response))
            {
                result = false;
            }
            else
            {
                value = ExtractXmpValue(_this, response);
                try
                {
                    *(int*)((sbyte*)pStreamDefinition + 264) = Convert.ToInt32(value);
                }
                catch (Exception exception)
                {
                    SetLastErrorMessage(_this, exception.Message);
                }
                *(int*)((sbyte*)pStreamDefinition + 528) = 255;
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Asks for the width first. If that reply's value contains "Err", the method switches to an
    /// alternate pair of requests for both width and height. Unlike GetImageSize, a value that
    /// fails conversion returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetSensorSize(CqhValdaRenHttpClient* _this, int* nWidth, int* nHeight)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        bool useCropOids = false;
        request = "get.oid?1.17.8.1";
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        if (value != null && value.Contains("Err"))
        {
            useCropOids = true;
            request = "get.oid?1.2.6.2";
            if (SendHttpRequest(_this, request, ref response, ref header) != 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(response))
            {
                return false;
            }
            value = ExtractXmpValue(_this, response);
        }
        try
        {
            *nWidth = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        // The height request follows whichever pair the width request used, so both numbers come
        // from the same source.
        if (useCropOids)
        {
            request = "get.oid?1.2.6.3";
        }
        else
        {
            request = "get.oid?1.17.8.2";
        }
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        try
        {
            *nHeight = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Exact, case-sensitive comparison with "h264". A reply without markers gives null and
    /// therefore false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStream1H264(CqhValdaRenHttpClient* _this)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.17.2.19.1.1";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            if (value == "h264")
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Same check as IsStream1H264, made on a different request.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStream2H264(CqhValdaRenHttpClient* _this)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.17.2.19.1.2";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            if (value == "h264")
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Same check again, on a third request.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStream3H264(CqhValdaRenHttpClient* _this)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.17.2.19.1.3";
        bool result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = false;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = false;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            if (value == "h264")
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Two requests as in GetSensorSize, without the fallback. A conversion failure or a failed
    /// request returns false, possibly after the width has been written.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetH264Size(CqhValdaRenHttpClient* _this, int* nWidth, int* nHeight)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = "get.oid?1.17.9.1";
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        try
        {
            *nWidth = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        request = "get.oid?1.17.9.2";
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        try
        {
            *nHeight = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The stream number is appended to the request text, so stream 2 asks for
    /// "get.oid?1.17.2.19.7.2" for the width and the matching 8.2 request for the height.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetStreamResolution(CqhValdaRenHttpClient* _this, int StreamNumber, int* nWidth, int* nHeight)
    {
        string request = "";
        string response = "";
        string value = null;
        string header = "";
        request = string.Format("get.oid?1.17.2.19.7.{0}", StreamNumber);
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        try
        {
            *nWidth = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        request = string.Format("get.oid?1.17.2.19.8.{0}", StreamNumber);
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(response))
        {
            return false;
        }
        value = ExtractXmpValue(_this, response);
        try
        {
            *nHeight = Convert.ToInt32(value);
        }
        catch (Exception exception)
        {
            SetLastErrorMessage(_this, exception.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns 0 when the request fails or the body is empty. It returns -1 when the value cannot
    /// be converted, and 0 when the reply has no xmp markers, because Convert.ToInt32 maps null to
    /// 0.
    /// </summary>
    internal static unsafe int GetStreamCount(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        int count = -1;
        request += "get.oid?1.17.3.1";
        int result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = 0;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = 0;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            try
            {
                count = Convert.ToInt32(value);
            }
            catch (Exception exception)
            {
                SetLastErrorMessage(_this, exception.Message);
            }
            result = count;
        }
        return result;
    }

    /// <summary>
    /// Returns the raw text between the markers without splitting it into per-stream entries.
    /// </summary>
    internal static unsafe string GetStreamCodecs(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?1.17.2.19.1.0";
        string result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = null;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = null;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Same as GetStreamCodecs for the width list.
    /// </summary>
    internal static unsafe string GetStreamWidths(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?1.17.2.19.7.0";
        string result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = null;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = null;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Same as GetStreamCodecs for the height list.
    /// </summary>
    internal unsafe static string GetStreamHeights(CqhValdaRenHttpClient* _this)
    {
        string request = null;
        string response = null;
        string value = null;
        string header = null;
        request = "";
        response = "";
        header = "";
        request += "get.oid?1.17.2.19.8.0";
        string result;
        if (SendHttpRequest(_this, request, ref response, ref header) != 0)
        {
            result = null;
        }
        else if (string.IsNullOrEmpty(response))
        {
            result = null;
        }
        else
        {
            value = ExtractXmpValue(_this, response);
            result = value;
        }
        return result;
    }

    /// <summary>
    /// strcpy_s is given a capacity of 256 bytes, the size of CharArray256, so the source plus
    /// terminator must fit.
    /// </summary>
    internal static unsafe int CopyString(CppImplementationDetails.CharArray256* _Dest, sbyte* _Source)
    {
        int result = strcpy_s((sbyte*)(_Dest), 256u, _Source);
        return result;
    }

    /// <summary>
    /// Copies the host, user name and password into 256-byte fields at offsets 4, 264 and 520, and
    /// returns _this as an in-place constructor.
    /// </summary>
    internal static unsafe CqhValdaRenSocket* ConstructValdaRenSocket(CqhValdaRenSocket* _this, sbyte* host, sbyte* UserName, sbyte* Password)
    {
        strcpy_s((sbyte*)_this + 4, 256u, host);
        strcpy_s((sbyte*)_this + 264, 256u, UserName);
        strcpy_s((sbyte*)_this + 520, 256u, Password);
        return _this;
    }

    /// <summary>
    /// The socket is the int at offset 0, with -1 meaning closed. Closing sets it back to -1, so
    /// repeated calls are harmless.
    /// </summary>
    internal static unsafe void CloseValdaRenSocket(CqhValdaRenSocket* _this)
    {
        if (*(int*)_this != -1)
        {
            closesocket((uint)(*(int*)_this));
            *(int*)_this = -1;
        }
    }

    /// <summary>
    /// Returns the given address unchanged, so construction happens in storage the caller already
    /// owns; ConstructDeviceValue and ConstructNodeValue rely on this.
    /// </summary>
    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        void* result = _Where;
        return result;
    }

    /// <summary>
    /// Stores the maximum width at 1200 and the height at 1204, which SetH264Resolution and
    /// GetH264ResolutionMode multiply to get the maximum pixel count.
    /// </summary>
    internal static unsafe void SetMaxResolution(CqhValdaRenH264Camera* _this, int nWidth, int nHight)
    {
        *(int*)((byte*)_this + 1200) = nWidth;
        *(int*)((byte*)_this + 1204) = nHight;
    }

    /// <summary>
    /// Stores the result code as an int at offset 40 of the message.
    /// </summary>
    internal static unsafe void SetMessageResult(CqhHardware.Message* _this, e_QSR_RESULT eResult)
    {
        *(int*)((byte*)_this + 40) = (int)eResult;
    }

    /// <summary>
    /// Returns e_QSR_BAD_PARAMETER for every call. The Vision request methods through SetFps answer
    /// the same fixed rejection without touching the device.
    /// </summary>
    internal static unsafe e_QSR_RESULT VisionRequestKeyFrame(CqhValdaRenVision* _this, uint nCameraNumber, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionStartMicrophone(CqhValdaRenVision* _this, uint nMicrophoneNumber, s_QSR_AudioRequest* pRequest, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionStopMicrophone(CqhValdaRenVision* _this, uint nMicrophoneNumber, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetSensitivity(CqhValdaRenVision* _this, uint nCameraNumber, s_QSR_Sensitivity* pSensitivity, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetAlarmDuration(CqhValdaRenVision* _this, uint nCameraNumber, int nSeconds, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionStartSensor(CqhValdaRenVision* _this, uint nSensorNumber, int bStart, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionActivateAlarm(CqhValdaRenVision* _this, uint nCameraNumber, e_QS_AlarmType eAlarmType, int bActivate, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetTime(CqhValdaRenVision* _this, s_QS_Time* pNewTime, s_QS_Time* pTimeBeforeChange, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetBlockmap(CqhValdaRenVision* _this, uint nCameraNumber, byte* aBlockmap, uint nBMSize, uint nMinimumNumberOfBlocks, int nSensitivityPercent, e_QSD_BlockmapType eBMType, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetRelay(CqhValdaRenVision* _this, uint nRelayNumber, e_QS_RelayAction eRelayAction, uint nMomentaryTime, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetOutputs(CqhValdaRenVision* _this, uint nNumOfOutputs, uint* aInputIDsForOutput, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    internal static unsafe e_QSR_RESULT VisionSetFps(CqhValdaRenVision* _this, int bEnableFPS, uint nNumOfDevices, s_QS_FPSDevice* aFpsDevice, uint nContextID)
    {
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_BAD_PARAMETER;
        return result;
    }

    /// <summary>
    /// The debug entity sits at offset 1160 of the vision object.
    /// </summary>
    internal static unsafe void TerminateVisionDebug(CqhValdaRenVision* _this)
    {
        TerminateDebugEntity((s_DebugEntity*)((sbyte*)_this + 1160));
    }

    /// <summary>
    /// The rejection goes out through HardwareResetReply while the call itself returns e_QSR_OK, so
    /// callers see the request accepted and learn the outcome from the reply.
    /// </summary>
    internal static unsafe e_QSR_RESULT VisionRequestCameraReset(CqhValdaRenVision* _this, uint nCameraNumber, uint nContextID)
    {
        HardwareResetReply((CqhHardware*)_this, e_QSR_RESULT.e_QSR_BAD_PARAMETER, nContextID, 0u);
        e_QSR_RESULT result = e_QSR_RESULT.e_QSR_OK;
        return result;
    }

    /// <summary>
    /// Passes the vision pointer as a CqhHardware at the same address, so the hardware part is
    /// taken to start at offset 0.
    /// </summary>
    internal static unsafe CqhCamera* VisionGetCamera(CqhValdaRenVision* _this, uint nDeviceID)
    {
        CqhCamera* result = HardwareGetCamera((CqhHardware*)_this, nDeviceID);
        return result;
    }

    /// <summary>
    /// Uses the same event-as-lock pattern as PeekFirstPacket. A wait that times out returns false
    /// and leaves the list untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ClearDeviceList(LockedDeviceList* _this)
    {
        if (WaitForSingleObject(*(void**)((sbyte*)_this + 8 * sizeof(void*)), 10000u) != 0)
        {
            return false;
        }
        ClearDeviceNodes((std.DeviceList*)((sbyte*)_this + sizeof(void*)));
        SetEvent(*(void**)((sbyte*)_this + 8 * sizeof(void*)));
        return true;
    }

    /// <summary>
    /// Same layout as GetPacketListBegin: the head is in the fifth pointer slot, and the first
    /// element follows it.
    /// </summary>
    internal static unsafe std.DeviceList.Iterator* GetDeviceListBegin(std.DeviceList* _this, std.DeviceList.Iterator* result)
    {
        ConstructDeviceIterator(result, *NextDeviceNode(*(std.DeviceListNodes._Node**)((sbyte*)_this + 5 * sizeof(void*))), _this);
        return result;
    }

    /// <summary>
    /// Empties the list first by pointing the head's next and previous links back at itself and
    /// setting the count to 0, then frees the detached nodes one by one until the walk returns to
    /// the head. The next link is read before each node is freed. The device pointers held in the
    /// nodes are not destroyed, because DestroyNodeValue does nothing.
    /// </summary>
    internal static unsafe void ClearDeviceNodes(std.DeviceList* _this)
    {
        std.DeviceListNodes._Node* head = *(std.DeviceListNodes._Node**)((sbyte*)_this + 5 * sizeof(void*));
        std.DeviceListNodes._Node* node = *NextDeviceNode(head);
        *NextDeviceNode(head) = head;
        *PreviousDeviceNode(head) = head;
        *(int*)((sbyte*)_this + 6 * sizeof(void*)) = 0;
        while (node != *(std.DeviceListNodes._Node**)((sbyte*)_this + 5 * sizeof(void*)))
        {
            std.DeviceListNodes._Node* next = *NextDeviceNode(node);
            DestroyDeviceNode((std.DeviceNodeAllocator*)((sbyte*)_this + 8), node);
            DeallocateDeviceNode((std.DeviceNodeAllocator*)((sbyte*)_this + 8), node, 1u);
            node = next;
        }
    }

    /// <summary>
    /// The next link is a node's first pointer slot.
    /// </summary>
    internal static unsafe std.DeviceListNodes._Node** NextDeviceNode(std.DeviceListNodes._Node* _Pnode)
    {
        std.DeviceListNodes._Node** result = (std.DeviceListNodes._Node**)_Pnode;
        return result;
    }

    /// <summary>
    /// The previous link is the second pointer slot, right after the next link.
    /// </summary>
    internal static unsafe std.DeviceListNodes._Node** PreviousDeviceNode(std.DeviceListNodes._Node* _Pnode)
    {
        std.DeviceListNodes._Node** result = (std.DeviceListNodes._Node**)((sbyte*)_Pnode + sizeof(void*));
        return result;
    }

    /// <summary>
    /// Frees a node with delete, which binds to free.
    /// </summary>
    internal static unsafe void DeallocateDeviceNode(std.DeviceNodeAllocator* _this, std.DeviceListNodes._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyDeviceNode(std.DeviceNodeAllocator* _this, std.DeviceListNodes._Node* _Ptr)
    {
        DestroyNodeValue(_Ptr);
    }

    internal static unsafe std.DeviceList.Iterator* ConstructDeviceIterator(std.DeviceList.Iterator* _this, std.DeviceListNodes._Node* _Pnode, std.DeviceList* _Plist)
    {
        ConstructDeviceConstIterator((std.DeviceList.ConstIterator*)_this, _Pnode, _Plist);
        return _this;
    }

    /// <summary>
    /// Returns the node stored in the iterator's second pointer slot.
    /// </summary>
    internal static unsafe std.DeviceListNodes._Node* GetDeviceIteratorNode(std.DeviceList.ConstIterator* _this)
    {
        std.DeviceListNodes._Node* result = *(std.DeviceListNodes._Node**)((sbyte*)_this + sizeof(void*));
        return result;
    }

    /// <summary>
    /// The device pointer follows the two links, at two pointer sizes into the node.
    /// </summary>
    internal static unsafe CqhDevice** GetDeviceNodeValue(std.DeviceListNodes._Node* _Pnode)
    {
        CqhDevice** result = (CqhDevice**)((sbyte*)_Pnode + 2 * sizeof(void*));
        return result;
    }

    /// <summary>
    /// Always returns 1073741823 (2^30 - 1), because the constant in GetDeviceAllocatorMaxSize is
    /// positive, so its fallback to 1 is never taken.
    /// </summary>
    internal static unsafe uint GetDeviceListMaxSize(std.DeviceList* _this)
    {
        uint result = GetDeviceAllocatorMaxSize((std.DeviceAllocator*)((sbyte*)_this + 16));
        return result;
    }

    internal static unsafe void ConstructDevicePointer(std.DeviceAllocator* _this, CqhDevice** _Ptr, CqhDevice** _Val)
    {
        ConstructDeviceValue(_Ptr, _Val);
    }

    internal static unsafe std.DeviceListNodes._Node* AllocateDeviceNode(std.DeviceNodeAllocator* _this, uint _Count)
    {
        std.DeviceListNodes._Node* result = AllocateDeviceNodes(_Count, 0);
        return result;
    }

    internal static unsafe void ConstructNodePointer(std.DeviceNodePointerAllocator* _this, std.DeviceListNodes._Node** _Ptr, std.DeviceListNodes._Node** _Val)
    {
        ConstructNodeValue(_Ptr, _Val);
    }

    internal static unsafe void DestroyNodePointer(std.DeviceNodePointerAllocator* _this, std.DeviceListNodes._Node** _Ptr)
    {
        DestroyNodeValuePointer(_Ptr);
    }

    /// <summary>
    /// Same build order as ConstructPacketConstIterator, for device lists.
    /// </summary>
    internal static unsafe std.DeviceList.ConstIterator* ConstructDeviceConstIterator(std.DeviceList.ConstIterator* _this, std.DeviceListNodes._Node* _Pnode, std.DeviceList* _Plist)
    {
        ConstructDeviceIteratorBase((std.DeviceIteratorBase*)_this);
        *(std.DeviceListNodes._Node**)((sbyte*)_this + sizeof(void*)) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((std._Iterator_base_aux*)_this, (std._Container_base_aux*)_Plist);
        return _this;
    }

    internal static unsafe std.DeviceIteratorBase* ConstructDeviceIteratorBase(std.DeviceIteratorBase* _this)
    {
        ConstructDeviceIteratorBaseAux((std.DeviceIteratorBaseAux*)_this);
        return _this;
    }

    internal static unsafe std.DeviceIteratorBaseAux* ConstructDeviceIteratorBaseAux(std.DeviceIteratorBaseAux* _this)
    {
        InitializeIterator((std._Iterator_base_aux*)_this);
        return _this;
    }

    internal static unsafe uint GetDeviceAllocatorMaxSize(std.DeviceAllocator* _this)
    {
        uint maxCount = 1073741823u;
        uint count;
        if (maxCount > 0)
        {
            count = maxCount;
        }
        else
        {
            count = 1u;
        }
        uint result = count;
        return result;
    }

    internal static unsafe void DestroyNodeValue(std.DeviceListNodes._Node* _Ptr)
    {
    }

    /// <summary>
    /// Copies the device pointer into the slot _Ptr names. Placement new returns _Ptr itself, so
    /// the null check fails only when _Ptr is null.
    /// </summary>
    internal static unsafe void ConstructDeviceValue(CqhDevice** _Ptr, CqhDevice** _Val)
    {
        CqhDevice** target = (CqhDevice**)@new(4u, _Ptr);
        if (target != null)
        {
            *target = *_Val;
        }
    }

    /// <summary>
    /// Same placement copy as ConstructDeviceValue, for a node pointer.
    /// </summary>
    internal static unsafe void ConstructNodeValue(std.DeviceListNodes._Node** _Ptr, std.DeviceListNodes._Node** _Val)
    {
        std.DeviceListNodes._Node** target = (std.DeviceListNodes._Node**)@new(4u, _Ptr);
        if (target != null)
        {
            *target = *_Val;
        }
    }

    internal static unsafe void DestroyNodeValuePointer(std.DeviceListNodes._Node** _Ptr)
    {
    }

    /// <summary>
    /// Forwards to NativeStrchr, which is bound to the C runtime strchr.
    /// </summary>
    internal static unsafe sbyte* strchr(sbyte* _Str, int _Ch)
    {
        sbyte* result = NativeStrchr(_Str, _Ch);
        return result;
    }

    internal static unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
    {
        sbyte* result = NativeStrstr(_Str, _SubStr);
        return result;
    }

    /// <summary>
    /// Returns the buffer pointer stored at offset 1096 of the reader.
    /// </summary>
    internal static unsafe byte* GetReadBuffer(CRead* _this, int index)
    {
        byte* result = *(byte**)((byte*)_this + 1096);
        return result;
    }

    /// <summary>
    /// Raises the stop byte at offset 13, as RequestReadStop does, zeros the int at 1620, sets the
    /// int at 1044 to -1, and closes the thread handle kept in the pointer slot at offset 4.
    /// </summary>
    internal static unsafe void DestroyReader(CRead* _this)
    {
        *(sbyte*)((byte*)_this + 13) = (sbyte)1;
        *(int*)((byte*)_this + 1620) = 0;
        *(int*)((byte*)_this + 1044) = -1;
        QSR_CloseThreadHandle(*(void**)((byte*)_this + 4));
    }

    /// <summary>
    /// Stores the raw performance counter. Elapsed seconds are the difference of two readings
    /// divided by the value from hr_freq: with a frequency of 10000000, a difference of 2500000 is
    /// 0.25 s.
    /// </summary>
    internal static unsafe void hr_timer(long* tm)
    {
        QueryPerformanceCounter((_LARGE_INTEGER*)tm);
    }

    internal static unsafe void hr_freq(long* fr)
    {
        QueryPerformanceFrequency((_LARGE_INTEGER*)fr);
    }

    /// <summary>
    /// Encodes 3 input bytes at a time into 4 output bytes through EncodeBase64Block and returns
    /// the number of bytes written. Null pointers return 0. Running short of room returns -1, with
    /// the earlier blocks already written. No terminator is added. Example: 5 input bytes make
    /// blocks of 3 and 2, writing 8 bytes, so dstlen must be at least 8.
    /// </summary>
    internal static unsafe int b64_encode(byte* src, uint srclen, byte* dst, uint dstlen)
    {
        int written = 0;
        if (src == null || dst == null)
        {
            return 0;
        }
        while (srclen != 0)
        {
            if (dstlen < 4)
            {
                return -1;
            }
            // A final partial block of 1 or 2 bytes still produces a full 4-byte output group.
            int chunk = (srclen > 3) ? 3 : (int)srclen;
            EncodeBase64Block(src, (uint)chunk, dst);
            src += chunk;
            srclen -= (uint)chunk;
            dst += 4;
            dstlen -= 4u;
            written += 4;
        }
        return written;
    }

    /// <summary>
    /// Fits a view into an i_width by i_height area and always anchors it at (0, 0). A zero target
    /// width or height gives an all-zero rectangle. Example: a 1920x1080 image in 800x600, not
    /// stretched, with aspect 16/9, first takes 800x600, then corrects the height to 450.
    /// </summary>
    internal static unsafe void AdjustView(uint i_width, uint i_height, uint* pi_x, uint* pi_y, uint* pi_width, uint* pi_height, int img_width, int img_height, float aspect_ratio, [MarshalAs(UnmanagedType.U1)] bool stretch, [MarshalAs(UnmanagedType.U1)] bool maintain_aspect)
    {
        if (i_width > 0 && i_height > 0)
        {
            // Stretching uses the full target size. Otherwise each dimension is the smaller of the
            // target and the image, with the image sizes read as unsigned.
            if (stretch)
            {
                *pi_width = i_width;
                *pi_height = i_height;
            }
            else
            {
                *pi_width = (i_width < (uint)img_width) ? i_width : (uint)img_width;
                *pi_height = (i_height < (uint)img_height) ? i_height : (uint)img_height;
            }
            // The height is recomputed from the width only when the current ratio is more than
            // 0.01 away from the requested aspect ratio.
            if (maintain_aspect)
            {
                float ratio = (float)*pi_width / (float)*pi_height;
                if ((double)ratio < (double)aspect_ratio - 0.01 || (double)ratio > (double)aspect_ratio + 0.01)
                {
                    *pi_height = (uint)((double)(float)*pi_width / (double)aspect_ratio);
                }
            }
            // Clamping the width recomputes the height from the aspect ratio, which keeps the
            // shape.
            if (*pi_width > i_width)
            {
                *pi_width = i_width;
                if (maintain_aspect)
                {
                    *pi_height = (uint)((double)(float)*pi_width / (double)aspect_ratio);
                }
            }
            // Clamping the height comes last and recomputes the width. For example, 800x300
            // stretched at 16/9 first gives a height of 450, which is clamped to 300, and the
            // width becomes 533.
            if (*pi_height > i_height)
            {
                *pi_height = i_height;
                if (maintain_aspect)
                {
                    *pi_width = (uint)((double)(float)*pi_height * (double)aspect_ratio);
                }
            }
            *pi_x = 0;
            *pi_y = 0;
        }
        else
        {
            *pi_y = 0;
            *pi_x = 0;
            *pi_height = 0;
            *pi_width = 0;
        }
    }
}
