// Stand-in for the C++/CLI runtime (msvcm90 and the CRT's managed startup): the startup state, the
// default domain, the process and domain exit lists, the lock object and the module load exceptions.
using System;
using System.Runtime.InteropServices;

internal enum __enative_startup_state
{
    __uninitialized
}

// The message root: a GCHandle of the message the module shows when it fails to load.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct MessageRoot { }

namespace CrtImplementationDetails
{
    internal struct Progress
    {
        internal enum State
        {
            None
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport { }

    internal struct ThisModule { }
}

internal partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;

    internal static uint __native_vcclrit_reason = uint.MaxValue;

    internal static __enative_startup_state __native_startup_state;

    // Per-process part initialized, native part initialized, native part initialized by this start.
    internal static bool s_perProcessInitialized;

    internal static bool s_nativeInitialized;

    internal static bool s_nativeInitializedByModule;

    // Domains counted.
    internal static int s_domainCount;

    // The process exit list: size, begin, end (encoded).
    internal static uint __exit_list_size;

    internal static unsafe void* __onexitbegin_m;

    internal static unsafe void* __onexitend_m;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPerProcess()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNative()
    {
        return true;
    }

    internal static unsafe void EnterDefaultDomain()
    {
        DoNothingCallback(null);
    }

    internal static unsafe void LeaveDefaultDomain()
    {
        UninitializeDefaultDomain(null);
    }

    internal static unsafe void InitializeProcessAndDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        _initatexit_m();
        _initatexit_app_domain();
        if (NeedsInitialization())
        {
            InitializeDefaultAppDomain(support);
        }
        s_perProcessInitialized = true;
        s_domainInitialized = 1;
        InitializeUninitializer(support);
    }

    internal static unsafe void SetLockObject(object cookie)
    {
        s_lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(cookie)).ToPointer();
    }

    internal static object GetLockObject()
    {
        ValueType handle = GetLockHandle();
        return handle == null ? null : ((GCHandle)handle).Target;
    }

    internal static unsafe void FreeLockObject()
    {
        ((GCHandle)GetLockHandle()).Free();
        s_lockHandle = null;
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size);
    }

    // Mono 6.8 aborts on a pointer to a function pointer, so the lists are held as void*.
    internal static unsafe void RunExitList(ref void* onexitbegin, ref void* onexitend, ref uint size)
    {
        if (onexitbegin == null)
        {
            return;
        }
        void** begin = (void**)_decode_pointer(onexitbegin);
        void** end = (void**)_decode_pointer(onexitend);
        while (--end >= begin)
        {
            if (*end != null)
            {
                ((delegate*<void>)*end)();
            }
        }
        Marshal.FreeHGlobal((IntPtr)begin);
        onexitbegin = null;
        onexitend = null;
        size = 0u;
    }

    public static partial void RegisterModuleUninitializer(EventHandler handler)
    {
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }

    /// <summary>
    /// The C++/CLI runtime throws its ModuleLoadException here, but this stub throws
    /// TypeLoadException.
    /// </summary>
    public static partial void ThrowModuleLoadException(string message, Exception innerException)
    {
        throw new TypeLoadException(message, innerException);
    }

    /// <summary>
    /// The runtime throws ModuleLoadExceptionHandlerException holding both exceptions, but this
    /// stub throws an AggregateException of those that are not null.
    /// </summary>
    public static partial void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new AggregateException("A nested exception occurred after the primary exception that made the module fail to load.", Array.FindAll(new[] { innerException, nestedException }, exception => exception != null));
    }
}
