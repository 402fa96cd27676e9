using System;
using System.Runtime.InteropServices;

/// <summary>
/// The members of Module1 that its other part reads and calls: the movie id counter, the C++/CLI
/// runtime's start-up and exit state, and the allocation behind the native vector.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// The next movie id. It starts at 0, which FlashRoot skips, so the first id handed out is 1.
    /// </summary>
    internal static uint NextMovieId;

    /// <summary>
    /// The reasons the native entry points were called with; uint.MaxValue while unset.
    /// </summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;

    internal static __enative_startup_state __native_startup_state;

    /// <summary>Per-process start-up done.</summary>
    internal static bool PerProcessInitialized;
    /// <summary>Native start-up done.</summary>
    internal static bool NativeInitialized;
    /// <summary>Native start-up begun by this module's own initialiser, so it is also undone here.</summary>
    internal static bool NativeInitializedHere;
    /// <summary>Start-up complete.</summary>
    internal static bool StartupComplete;

    /// <summary>
    /// How many module instances are initialised.
    /// </summary>
    internal static int LoadedModuleCount;

    /// <summary>
    /// The process exit list: begin and end stored encoded, and its capacity in 4-byte entries.
    /// </summary>
    internal static unsafe delegate*<void>* __onexitbegin_m;
    internal static unsafe delegate*<void>* __onexitend_m;
    internal static uint __exit_list_size;

    /// <summary>
    /// This module has per-process start-up (the process exit list) to run.
    /// </summary>
    internal static bool HasPerProcess()
    {
        return true;
    }

    /// <summary>
    /// This module has native start-up to run.
    /// </summary>
    internal static bool HasNative()
    {
        return true;
    }

    /// <summary>
    /// The start-up steps in order: the default domain, native start-up unless another module
    /// began it, the process and app-domain exit lists, then the unload events.
    /// </summary>
    internal unsafe static void InitializeModule(CrtImplementationDetails.LanguageSupport* support)
    {
        Module1.InitializeDefaultAppDomain(support);
        Module1.InitState = CrtImplementationDetails.Progress.State.Started;
        if (Module1.__native_startup_state == __enative_startup_state.__uninitialized)
        {
            Module1.NativeInitializedHere = true;
            Module1.__native_startup_state = __enative_startup_state.__initialized;
        }
        Module1.NativeInitialized = true;
        Module1._initatexit_m();
        Module1.PerProcessInitialized = true;
        Module1._initatexit_app_domain();
        Module1.RegisterAtExitCallback();
        Module1.RegisterUnloadEvents(support);
        Module1.InitState = CrtImplementationDetails.Progress.State.Completed;
        Module1.StartupComplete = true;
    }

    /// <summary>
    /// The default domain's start-up: its per-domain state starts from the beginning.
    /// </summary>
    internal static void ResetDomainState()
    {
        Module1.ResetShutdownRequested();
        Module1.ResetExitInvoked();
        Module1.ClearExitRegistered();
        Module1.ResetRegistrationState();
        Module1.ResetUnloadState();
        Module1.ResetAppDomainState();
        Module1.ResetInitState();
    }

    /// <summary>
    /// The default domain's clean-up, only when its start-up ran.
    /// </summary>
    internal unsafe static void UninitializeDefaultDomain()
    {
        if (Module1.IsStartupComplete())
        {
            Module1.RunExitCleanup(null);
        }
    }

    /// <summary>
    /// Whether StateSlot holds the exit lists' lock object.
    /// </summary>
    internal unsafe static bool ExitLockExists()
    {
        fixed (CrtImplementationDetails.ValueHandleSlot* slot = &Module1.StateSlot)
        {
            return Module1.LoadObjectHandle(slot) != null;
        }
    }

    internal unsafe static void AllocateExitLock()
    {
        fixed (CrtImplementationDetails.ValueHandleSlot* slot = &Module1.StateSlot)
        {
            Module1.StoreObjectHandle(slot, new object());
        }
    }

    /// <summary>
    /// Registered to run at domain exit: frees the lock object that AllocateExitLock stored.
    /// </summary>
    internal unsafe static void FreeExitLock()
    {
        if (Module1.ExitLockExists())
        {
            fixed (CrtImplementationDetails.ValueHandleSlot* slot = &Module1.StateSlot)
            {
                Module1.FreeGCHandleSlot((NativeHandle*)slot);
            }
        }
    }

    internal unsafe static void AllocObjectHandle(CrtImplementationDetails.ValueHandleSlot* slot, object value)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(value);
        *(int*)slot = intPtr.ToInt32();
    }

    internal static void ThrowVectorTooLong()
    {
        throw new InvalidOperationException("vector<T> too long");
    }

    internal unsafe static std.CppCopyable* AllocateElements(std.CppPlaceholder* allocator, uint count)
    {
        return (std.CppCopyable*)Module1.@new(count * 28U);
    }

    internal unsafe static void _exit_callback()
    {
        Module1.RunExitList(ref Module1.__onexitbegin_m, ref Module1.__onexitend_m);
    }

    internal unsafe static void _app_exit_callback()
    {
        Module1.RunExitList(ref Module1.__onexitbegin_app_domain, ref Module1.__onexitend_app_domain);
    }

    /// <summary>
    /// Runs an exit list newest entry first, then frees it; a list already run does nothing.
    /// </summary>
    private unsafe static void RunExitList(ref delegate*<void>* listBegin, ref delegate*<void>* listEnd)
    {
        if (listBegin == null)
            return;
        delegate*<void>* begin = (delegate*<void>*)Module1._decode_pointer(listBegin);
        delegate*<void>* end = (delegate*<void>*)Module1._decode_pointer(listEnd);
        listBegin = null;
        listEnd = null;
        while (end > begin)
        {
            --end;
            if (*end != null)
                (*end)();
        }
        Marshal.FreeHGlobal((IntPtr)begin);
    }

    /// <summary>
    /// Appends f to the app-domain exit list, doubling the list when it is full. Returns 0 when
    /// there is no list.
    /// </summary>
    internal unsafe static int _atexit_m_appdomain(delegate*<void> f)
    {
        if (Module1.__onexitbegin_app_domain == null)
            return 0;
        delegate*<void>* begin = (delegate*<void>*)Module1._decode_pointer(Module1.__onexitbegin_app_domain);
        delegate*<void>* end = (delegate*<void>*)Module1._decode_pointer(Module1.__onexitend_app_domain);
        if ((byte*)(end + 1) > (byte*)begin + Module1.__exit_list_size_app_domain * 4U)
        {
            nint used = (nint)end - (nint)begin;
            Module1.__exit_list_size_app_domain *= 2U;
            begin = (delegate*<void>*)Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(Module1.__exit_list_size_app_domain * 4U)).ToPointer();
            end = (delegate*<void>*)((byte*)begin + used);
        }
        *end = f;
        Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1._encode_pointer(begin);
        Module1.__onexitend_app_domain = (delegate*<void>*)Module1._encode_pointer(end + 1);
        return 1;
    }

    /// <summary>
    /// The movie's override of the engine's OnFlashCallback, as the engine calls it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal unsafe delegate void FlashCallbackProc(FENNEVEL.DirectFlashMovie* movie, sbyte* szMethodName, std.FlashArgumentList* arArgs);

    /// <summary>
    /// Kept alive here for as long as the engine may call through the movie table.
    /// </summary>
    private static readonly unsafe FlashCallbackProc MovieCallback = Module1.DispatchSwfCallback;

    /// <summary>
    /// A movie's table of virtual functions; its one entry reaches DispatchSwfCallback.
    /// </summary>
    private static readonly IntPtr MovieTable = Module1.NewMovieTable();

    private static IntPtr NewMovieTable()
    {
        IntPtr table = Marshal.AllocHGlobal(IntPtr.Size);
        Marshal.WriteIntPtr(table, Marshal.GetFunctionPointerForDelegate(Module1.MovieCallback));
        return table;
    }

    /// <summary>
    /// Constructs a movie in place: the engine's base, then word 0 pointed at the movie's own
    /// table, so that the engine's host calls reach DispatchSwfCallback.
    /// </summary>
    internal unsafe static FENNEVEL.DirectFlashMovie* ConstructFlashMovie(FENNEVEL.DirectFlashMovie* movie)
    {
        Module1.ConstructFlash((FENNEVEL.DirectFlash*)movie);
        *(IntPtr*)movie = Module1.MovieTable;
        return movie;
    }
}
