// Stand-in for the Win32 and Microsoft C runtime parts that libc does not have: events and waits,
// the performance counter, the secure string functions and pointer encoding. Handles are
// GCHandle.ToIntPtr of a managed object. Also the Win32, Winsock and C runtime types the driver names.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

// glibc's struct tm starts with the same nine ints as the C runtime's.
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct tm { }

/// <summary>
/// Win32 events become .NET EventWaitHandle objects reached through GCHandle pointers, and the
/// performance counter reads Stopwatch ticks.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _LARGE_INTEGER { }

internal struct sockaddr { }
internal struct hostent { }
internal struct WSAData { }
internal struct _WSABUF { }
internal struct _WSAPROTOCOL_INFOA { }
internal struct _QualityOfService { }
internal struct _iobuf { }
internal struct _s__ThrowInfo { }
internal struct _SYSTEMTIME { }
internal struct _FILETIME { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _EXCEPTION_POINTERS { }

internal partial class Module1
{
    internal static readonly IntPtr s_pointerCookie = (IntPtr)(Environment.TickCount | 1);

    /// <summary>
    /// Returns 22 or 34 without calling the invalid-parameter handler, which the C runtime's
    /// strcpy_s calls first and which by default ends the process.
    /// </summary>
    public static unsafe partial int strcpy_s(sbyte* destination, uint size, sbyte* source)
    {
        if (destination == null || size == 0u)
        {
            return 22;
        }
        *destination = 0;
        if (source == null)
        {
            return 22;
        }
        uint length = strlen(source);
        if (length >= size)
        {
            return 34;
        }
        memcpy(destination, source, length + 1u);
        return 0;
    }

    public static unsafe partial int strcat_s(sbyte* destination, uint size, sbyte* source)
    {
        if (destination == null || size == 0u)
        {
            return 22;
        }
        uint length = 0u;
        while (length < size && destination[length] != 0)
        {
            length++;
        }
        if (length == size || source == null)
        {
            *destination = 0;
            return 22;
        }
        int result = strcpy_s(destination + length, size - length, source);
        if (result != 0)
        {
            *destination = 0;
        }
        return result;
    }

    /// <summary>
    /// The name and security attributes are ignored, so each call makes a new unnamed event,
    /// whereas Win32 opens an existing event of that name.
    /// </summary>
    public static unsafe partial void* CreateEventA(_SECURITY_ATTRIBUTES* attributes, int manualReset, int initialState, sbyte* name)
    {
        EventWaitHandle waitHandle = new EventWaitHandle(initialState != 0, manualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset);
        return GCHandle.ToIntPtr(GCHandle.Alloc(waitHandle)).ToPointer();
    }

    public static unsafe partial int SetEvent(void* handle)
    {
        if (handle == null)
        {
            return 0;
        }
        return ((EventWaitHandle)GCHandle.FromIntPtr((IntPtr)handle).Target).Set() ? 1 : 0;
    }

    public static unsafe partial uint WaitForSingleObject(void* handle, uint milliseconds)
    {
        if (handle == null)
        {
            return 0xFFFFFFFFu;
        }
        return ((EventWaitHandle)GCHandle.FromIntPtr((IntPtr)handle).Target).WaitOne(unchecked((int)milliseconds)) ? 0u : 0x102u;
    }

    public static unsafe partial int QueryPerformanceCounter(_LARGE_INTEGER* counter)
    {
        *(long*)counter = Stopwatch.GetTimestamp();
        return 1;
    }

    public static unsafe partial int QueryPerformanceFrequency(_LARGE_INTEGER* frequency)
    {
        *(long*)frequency = Stopwatch.Frequency;
        return 1;
    }

    public static unsafe partial void* _encode_pointer(void* pointer)
    {
        return (void*)((long)pointer ^ (long)s_pointerCookie);
    }

    public static unsafe partial void* _decode_pointer(void* pointer)
    {
        return (void*)((long)pointer ^ (long)s_pointerCookie);
    }

    public static partial void _invalid_parameter_noinfo()
    {
        throw new InvalidOperationException("An invalid parameter was passed to a C runtime function.");
    }
}
