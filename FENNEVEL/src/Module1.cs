/*
 * Keeps the module's load and unload state and binds to the FlashEngine library, with managed
 * helpers over native memory layouts. On load, AllocateSupportHandle gives a support block a
 * GCHandle whose target is a failure message. Each stage replaces that message through
 * SetHandleMessage, so ThrowLoadFailure reports the stage that was running.
 * RunNativeInitialization counts the module in LoadedModuleCount, and on failure HandleExitFailure
 * takes that count back. On unload, OnAppDomainUnload runs only while ShutdownRequested is set,
 * and ExitInvoked lets it run once. The vector helpers read a container as three 32-bit words at
 * offsets 4, 8 and 12 over 28-byte string elements, and the movie helpers pass the movie's own
 * address on to the DirectFlash entry points.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Set from 0 to 1 by Interlocked.Exchange in OnAppDomainUnload, so the unload work runs for
    /// one event only; ResetExitInvoked sets it back to 0. FixedAddressValueType keeps this and the
    /// other statics below at one fixed address, so the garbage collector never moves them.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitInvoked;
    /// <summary>
    /// Progress of module initialization; ResetInitState puts it back to Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitState;
    /// <summary>
    /// Cleared by ClearExitRegistered.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ExitRegistered;
    /// <summary>
    /// Progress of unload handling; ResetUnloadState puts it back to Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State UnloadState;
    /// <summary>
    /// OnAppDomainUnload does nothing while this is 0. Because the test comes first, ExitInvoked is
    /// not touched while this is 0, so a later event can still run the unload work.
    /// </summary>
    [FixedAddressValueType]
    internal static int ShutdownRequested;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State RegistrationState;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State AppDomainState;
    /// <summary>
    /// Capacity of the app-domain exit list in entries. _initatexit_app_domain sets it to 32 for a
    /// 128-byte block, which is 128 / 32 = 4 bytes for each entry.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// A handle slot of the kind read by LoadObjectHandle, where a first word of 0 means that no
    /// object is held.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.ValueHandleSlot StateSlot;
    /// <summary>
    /// Start of the app-domain exit list, stored through _encode_pointer, so it has to go through
    /// _decode_pointer before it is used as an address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// End of the used part of the app-domain exit list. _initatexit_app_domain sets it equal to
    /// the start, and begin == end means the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Each extern from here on binds to a FlashEngine export. Its calling convention has to match
    /// that export. ThisCall entries take the native object as p0 and pass it as the this pointer,
    /// so a wrong object pointer or convention corrupts the call rather than failing cleanly.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("FlashEngine", CallingConvention = CallingConvention.StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// RunNativeInitialization calls this with the last message stored on the support handle and
    /// the exception that stopped loading.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowLoadFailure(string p0, Exception p1);

    /// <summary>
    /// Overload with only the message, for a failure that has no managed exception to attach.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowLoadFailure(string p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ReportFailure();

    /// <summary>
    /// HandleExitFailure calls this when its cleanup throws. p0 is the exception that started the
    /// cleanup and p1 is the one the cleanup raised, or null for a throw that is not an Exception.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowNestedLoadFailure(Exception p0, Exception p1);

    /// <summary>
    /// RegisterUnloadEvents passes OnAppDomainUnload here as the handler to run on unload.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void RegisterUnloadHandler(EventHandler p0);

    /// <summary>
    /// RunExitCleanup calls this only when NativeInitializedHere is set, so native teardown happens
    /// only for a native runtime this module started.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _cexit();

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void terminate();

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain pass each newly allocated exit-list block through
    /// this before they store it.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _encode_pointer(void* p0);

    /// <summary>
    /// Turns a value from _encode_pointer back into a usable address.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _encoded_null();

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Number of arguments in a callback argument list. Valid indexes for GetArgument run from 0 to
    /// this value minus 1.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetArgumentCount(std.FlashArgumentList* p0);

    /// <summary>
    /// Returns the argument value at index p1 of list p0. GetArgumentChecked is the other form of
    /// this lookup.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlashValue* GetArgument(std.FlashArgumentList* p0, uint p1);

    /// <summary>
    /// Text of a native exception object as a C string.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetExceptionMessage(std.exception* p0);

    /// <summary>
    /// Copies exception p1 into storage p0 and returns p0.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetValueString(FENNEVEL.DirectFlashValue* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe double GetValueNumber(FENNEVEL.DirectFlashValue* p0);

    /// <summary>
    /// The MarshalAs U1 attribute reads a one-byte native bool. Without it the marshaller would
    /// expect a four-byte BOOL and pick up unrelated upper bytes. The other bool returns and the
    /// bool parameters below use the same attribute for the same reason.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool GetValueBool(FENNEVEL.DirectFlashValue* p0);

    /// <summary>
    /// Returns a numeric type code for the value, to choose between GetValueString, GetValueNumber
    /// and GetValueBool.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetValueType(FENNEVEL.DirectFlashValue* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyException(std.exception* p0);

    /// <summary>
    /// Frees a native memory block given by address.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void FreeNativeBlock(void* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Copy-constructs string p1 into raw storage p0 and returns p0. ConstructElementAt uses it to
    /// fill a 28-byte vector slot.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppCopyable* ConstructString(std.CppCopyable* p0, std.CppCopyable* p1);

    /// <summary>
    /// Destroys the string at p0 but does not free its storage. The vector helpers call it once for
    /// each 28-byte element before the block is deleted.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyString(std.CppCopyable* p0);

    /// <summary>
    /// Assigns the NUL-terminated C string p1 to native string p0. SetStdString uses it while its
    /// ANSI copy is still allocated.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppCopyable* AssignString(std.CppCopyable* p0, sbyte* p1);

    /// <summary>
    /// Pointer to the native string's character data. GetStdString and the logic_error and
    /// runtime_error message getters read through it.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetStringChars(std.CppCopyable* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppAssignable* AssignAssignable(std.CppAssignable* p0, std.CppAssignable* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppMovable* AssignMovable(std.CppMovable* p0, std.CppMovable* p1);

    /// <summary>
    /// Reads movie variable p1 as a double.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe double GetVariableNumber(FENNEVEL.DirectFlash* p0, sbyte* p1);

    /// <summary>
    /// Sets movie variable p1 to the number p2; the bool tells whether the movie accepted it.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool SetVariableNumber(FENNEVEL.DirectFlash* p0, sbyte* p1, double p2);

    /// <summary>
    /// Sets movie variable p1 from a DirectFlashVar value.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool SetVariable(FENNEVEL.DirectFlash* p0, sbyte* p1, FENNEVEL.DirectFlashVar* p2);

    /// <summary>
    /// Sets movie variable p1 from the C string p2.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool SetVariable(FENNEVEL.DirectFlash* p0, sbyte* p1, sbyte* p2);

    /// <summary>
    /// Reads the variable named p2 into p1; the result tells whether it succeeded.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool GetVariable(FENNEVEL.DirectFlash* p0, FENNEVEL.DirectFlashVar* p1, sbyte* p2);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetVariableText(FENNEVEL.DirectFlash* p0, sbyte* p1);

    /// <summary>
    /// Calls function p1 in the movie with the arguments in p3 and writes the return value to p2.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool CallFunction(FENNEVEL.DirectFlash* p0, sbyte* p1, FENNEVEL.DirectFlashVar* p2, FENNEVEL.DirectFlashVars* p3);

    /// <summary>
    /// Overload of CallFunction that takes two C-string arguments p3 and p4 in place of an argument
    /// collection.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool CallFunction(FENNEVEL.DirectFlash* p0, sbyte* p1, FENNEVEL.DirectFlashVar* p2, sbyte* p3, sbyte* p4);

    /// <summary>
    /// Native side of a movie callback. DispatchSwfCallback calls it after the managed event has
    /// been raised.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void OnFlashCallback(FENNEVEL.DirectFlash* p0, sbyte* p1, std.FlashArgumentList* p2);

    /// <summary>
    /// Passes a window message to the movie (p1 message, p2 and p3 its parameters) and writes the
    /// message result through p4. The bool tells whether the movie handled the message.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ProcessMessage(FENNEVEL.DirectFlash* p0, uint p1, uint p2, int p3, int* p4);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsAlive(FENNEVEL.DirectFlash* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsLoaded(FENNEVEL.DirectFlash* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void CloseMovie(FENNEVEL.DirectFlash* p0);

    /// <summary>
    /// Advances the movie. PlayMovieFile keeps calling it until it returns false.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool PumpMovie(FENNEVEL.DirectFlash* p0);

    /// <summary>
    /// Opens movie file p3 with p1 arguments taken from the array p2. PlayMovieFile passes 0 and
    /// null, which is an empty argument list.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool OpenMovie(FENNEVEL.DirectFlash* p0, int p1, sbyte** p2, sbyte* p3);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyFlash(FENNEVEL.DirectFlash* p0);

    /// <summary>
    /// Builds a DirectFlash in storage p0 and returns p0. DestroyFlash is the matching teardown,
    /// and it does not free the storage.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlash* ConstructFlash(FENNEVEL.DirectFlash* p0);

    /// <summary>
    /// Timer delay of the movie's run loop, paired with SetRunTimerDelay.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetRunTimerDelay(FENNEVEL.DirectFlash* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetRunTimerDelay(FENNEVEL.DirectFlash* p0, uint p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetParentWindow(FENNEVEL.DirectFlash* p0, WindowHandle* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetSupportDropFile(FENNEVEL.DirectFlash* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetRunFlashOnPaint(FENNEVEL.DirectFlash* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetAutoFitSize(FENNEVEL.DirectFlash* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Builds an empty native string in p0.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppCopyable* ConstructString(std.CppCopyable* p0);

    /// <summary>
    /// Builds a native string in p0 from the C string p1.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppCopyable* ConstructString(std.CppCopyable* p0, sbyte* p1);

    /// <summary>
    /// Checked form of GetArgument for index p1.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlashValue* GetArgumentChecked(std.FlashArgumentList* p0, uint p1);

    /// <summary>
    /// Copy-assigns string p1 into the existing string p0. The forward copy and fill helpers use
    /// it, so the source is left unchanged.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CppCopyable* AssignString(std.CppCopyable* p0, std.CppCopyable* p1);

    /// <summary>
    /// Exchanges the contents of two native strings. The backward range helpers and
    /// MoveAssignElement use it in place of copying.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SwapStrings(std.CppCopyable* p0, std.CppCopyable* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetValueChars(FENNEVEL.DirectFlashValue* p0, sbyte* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetValueChars(FENNEVEL.DirectFlashValue* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyVars(FENNEVEL.DirectFlashVars* p0);

    /// <summary>
    /// Builds a DirectFlashVars in p0 sized by p1 and returns p0; DestroyVars is the matching
    /// teardown.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlashVars* ConstructVars(FENNEVEL.DirectFlashVars* p0, int p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyVar(FENNEVEL.DirectFlashVar* p0);

    /// <summary>
    /// Builds an empty DirectFlashVar in p0, paired with DestroyVar.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlashVar* ConstructVar(FENNEVEL.DirectFlashVar* p0);

    /// <summary>
    /// Invalid-parameter report called by the vector and iterator checks below when a position,
    /// range or container does not match.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _invalid_parameter_noinfo();

    /// <summary>
    /// __CxxRegisterExceptionObject, __CxxDetectRethrow, __CxxQueryExceptionSize,
    /// __CxxExceptionFilter and this function are native C++ exception-handling hooks, taken from
    /// FlashEngine like the other imports.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// Throws the native object p0 as a C++ exception described by p1. It uses StdCall, unlike the
    /// Cdecl hooks around it.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Builds a default exception object in p0.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0);

    /// <summary>
    /// Builds an exception object in p0 with the message that p1 points to.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

    /// <summary>
    /// Runs the DirectFlashApp teardown without freeing its memory. DeleteFlashApp adds the free
    /// when asked to.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestructFlashApp(FENNEVEL.DirectFlashApp* p0);

    /// <summary>
    /// Runs the application that ConstructFlashApp built.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void RunFlashApp(FENNEVEL.DirectFlashApp* p0);

    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsFlashAppActive(FENNEVEL.DirectFlashApp* p0);

    /// <summary>
    /// Builds a DirectFlashApp in p0 and returns p0.
    /// </summary>
    [DllImport("FlashEngine", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe FENNEVEL.DirectFlashApp* ConstructFlashApp(FENNEVEL.DirectFlashApp* p0);

    /// <summary>
    /// uint.MaxValue marks a DllMain reason that was never recorded, so any other value means one
    /// was stored.
    /// </summary>
    internal static bool IsNativeDllMainSet()
    {
        return Module1.__native_dllmain_reason != uint.MaxValue;
    }

    /// <summary>
    /// Reason 1 is the Windows process-attach notification.
    /// </summary>
    internal static bool IsDllProcessAttach()
    {
        return Module1.__native_dllmain_reason == 1U;
    }

    /// <summary>
    /// Reason 0 is the Windows process-detach notification.
    /// </summary>
    internal static bool IsDllProcessDetach()
    {
        return Module1.__native_dllmain_reason == 0U;
    }

    /// <summary>
    /// uint.MaxValue marks that no vcclrit reason is recorded.
    /// </summary>
    internal static bool IsVcclritSet()
    {
        return Module1.__native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// True when no DllMain reason is recorded, when a vcclrit reason is recorded, or when the
    /// DllMain reason is neither attach nor detach. For example, reason 1 with no vcclrit reason
    /// gives false, and reason 2 gives true.
    /// </summary>
    internal static bool IsNativeInitPending()
    {
        return Module1.__native_dllmain_reason == uint.MaxValue || Module1.__native_vcclrit_reason != uint.MaxValue || (Module1.__native_dllmain_reason != 1U && Module1.__native_dllmain_reason != 0U);
    }

    /// <summary>
    /// Returns 0 whatever cookie is passed, and the cookie itself is never read. The GC.KeepAlive
    /// call is given a boxed int constant.
    /// </summary>
    internal unsafe static int KeepCookieAlive(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    internal static bool CanRunExitCallbacks()
    {
        // Exit callbacks may run when HasPerProcess holds and PerProcessInitialized is clear, or
        // when HasNative holds, NativeInitialized is clear, and native startup has not begun.
        return (HasPerProcess() && !Module1.PerProcessInitialized) || (HasNative() && !Module1.NativeInitialized && Module1.__native_startup_state == __enative_startup_state.__uninitialized);
    }

    internal static bool IsStartupComplete()
    {
        return Module1.StartupComplete;
    }

    internal static void ResetShutdownRequested()
    {
        Module1.ShutdownRequested = 0;
    }

    internal static void ResetExitInvoked()
    {
        Module1.ExitInvoked = 0;
    }

    internal static void ClearExitRegistered()
    {
        Module1.ExitRegistered = false;
    }

    internal static void ResetRegistrationState()
    {
        Module1.RegistrationState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetUnloadState()
    {
        Module1.UnloadState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetAppDomainState()
    {
        Module1.AppDomainState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetInitState()
    {
        Module1.InitState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    /// <summary>
    /// support must already hold a live GCHandle from AllocateSupportHandle, because
    /// SetHandleMessage reads its first word as that handle.
    /// </summary>
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        // The message is set before ResetDomainState runs, so a failure inside it reports this text.
        Module1.SetHandleMessage((NativeHandle*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.ResetDomainState();
    }

    /// <summary>
    /// Must run after AllocateSupportHandle for the same reason as InitializeDefaultAppDomain. The
    /// message is stored first, so if the registration fails, the handle already names this stage.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* support)
    {
        Module1.SetHandleMessage((NativeHandle*)support, "The C++ module failed to load during registration for the unload events.\n");
        // The EventHandler delegate wraps the static OnAppDomainUnload, which
        // RegisterUnloadHandler receives as the handler to run on unload.
        Module1.RegisterUnloadHandler(new EventHandler(Module1.OnAppDomainUnload));
    }

    /// <summary>
    /// Thin wrapper that HandleExitFailure uses to run the app exit callback inside its try block.
    /// </summary>
    internal static void InvokeAppExitCallback()
    {
        Module1._app_exit_callback();
    }

    /// <summary>
    /// Runs the module exit callback and clears the started flags. Native runtime teardown through
    /// _cexit happens only when NativeInitializedHere is set, after which the native startup state returns to
    /// uninitialized so it can start again.
    /// </summary>
    internal unsafe static int RunExitCleanup(void* cookie)
    {
        // The exit callback runs before any flag is cleared, so it still sees the module as
        // initialized.
        Module1._exit_callback();
        Module1.PerProcessInitialized = false;
        if (Module1.NativeInitializedHere)
        {
            // Teardown order matters here: _cexit runs first, then the startup state goes back to
            // uninitialized and NativeInitializedHere is cleared, so a later start sees a clean
            // state.
            Module1._cexit();
            Module1.__native_startup_state = __enative_startup_state.__uninitialized;
            Module1.NativeInitializedHere = false;
        }
        // Cleared on both branches, whether or not this module started the native runtime.
        Module1.NativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// The reliability contract and PrePrepareMethod have the method prepared ahead of time, so it
    /// can run during unload without a just-in-time compile failing there.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod()]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        // Interlocked.Exchange returns the old value, so only the first caller after a shutdown
        // request sees 0 and goes on. For example, if two unload events arrive, the second sees 1
        // and returns at once.
        if (Module1.ShutdownRequested != 0 && Interlocked.Exchange(ref Module1.ExitInvoked, 1) == 0)
        {
            // LoadedModuleCount counts loaded module instances. Only the caller that brings it to 0
            // runs UninitializeDefaultDomain, after its own exit callback.
            int num = Interlocked.Decrement(ref Module1.LoadedModuleCount);
            // Every caller that passed the gate runs the app exit callback, and only the one that
            // brought the count to 0 tears down the default domain after it.
            Module1._app_exit_callback();
            if (num == 0)
            {
                Module1.UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Takes back the LoadedModuleCount increment that RunNativeInitialization made. The caller
    /// then reports innerException as the load failure.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal unsafe static void HandleExitFailure(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            // The decrement result is kept before the callback runs, so the teardown choice rests
            // on the count at this moment.
            bool flag = Interlocked.Decrement(ref Module1.LoadedModuleCount) == 0;
            Module1.InvokeAppExitCallback();
            if (flag)
            {
                Module1.UninitializeDefaultDomain();
            }
        }
        catch (Exception e)
        {
            // A failure during cleanup is reported together with the original load failure, so
            // neither exception is lost.
            Module1.ThrowNestedLoadFailure(innerException, e);
        }
        catch
        {
            // A thrown object that is not an Exception has no value to pass, so null stands for
            // the cleanup failure.
            Module1.ThrowNestedLoadFailure(innerException, null);
        }
    }

    /// <summary>
    /// Starts this module's native initialization. If it fails, the count is taken back and a load
    /// failure is thrown with the last stored message. support must hold a handle from
    /// AllocateSupportHandle.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal unsafe static void RunNativeInitialization(CrtImplementationDetails.LanguageSupport* support)
    {
        bool flag = false;
        // Marks the try blocks that follow as constrained execution regions, so their finally
        // blocks are prepared before they run.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            Module1.SetHandleMessage((NativeHandle*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // Putting the increment in the finally block of an empty try means a thread abort
            // cannot split it from flag = true. flag is true exactly when LoadedModuleCount was
            // raised.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref Module1.LoadedModuleCount);
                flag = true;
            }
            // Runs the initialization itself. Any message that code stores on the handle replaces
            // the generic text set just above.
            Module1.InitializeModule(support);
        }
        catch (Exception ex2)
        {
            // Undoes the count only when it was raised. A failure before the increment skips
            // HandleExitFailure.
            if (flag)
            {
                Module1.HandleExitFailure(support, ex2);
            }
            // GetHandleMessage returns whatever stage message was last stored, so the report names
            // the stage that was running.
            Module1.ThrowLoadFailure(Module1.GetHandleMessage((NativeHandle*)support), ex2);
        }
        catch
        {
            if (flag)
            {
                Module1.HandleExitFailure(support, null);
            }
            Module1.ThrowLoadFailure(Module1.GetHandleMessage((NativeHandle*)support), null);
        }
    }

    /// <summary>
    /// Has to come before any SetHandleMessage or GetHandleMessage on support. FreeSupportHandle
    /// releases the handle afterwards.
    /// </summary>
    internal unsafe static CrtImplementationDetails.LanguageSupport* AllocateSupportHandle(CrtImplementationDetails.LanguageSupport* support)
    {
        Module1.AllocGCHandleSlot((NativeHandle*)support);
        return support;
    }

    internal unsafe static void FreeSupportHandle(CrtImplementationDetails.LanguageSupport* support)
    {
        Module1.FreeGCHandleSlot((NativeHandle*)support);
    }

    /// <summary>
    /// GCHandle.Alloc(null) makes a normal handle with no target yet. Its value goes into the first
    /// 32-bit word of the block, and the Set and Get methods read that word back.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static NativeHandle* AllocGCHandleSlot(NativeHandle* handle)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)handle = intPtr.ToInt32();
        return handle;
    }

    /// <summary>
    /// Rebuilds the handle from the first word, frees it and writes 0, so the block no longer names
    /// the freed handle.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeGCHandleSlot(NativeHandle* handle)
    {
        IntPtr intPtr = new IntPtr(*(int*)handle);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Swaps the target of the existing handle for the new message, so one handle is reused by
    /// every stage. It returns handle to allow chained calls.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static NativeHandle* SetHandleMessage(NativeHandle* handle, string s)
    {
        IntPtr intPtr = new IntPtr(*(int*)handle);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = s;
        return handle;
    }

    /// <summary>
    /// Returns null when no message has been stored. A target that is not a string throws
    /// InvalidCastException at the cast.
    /// </summary>
    internal unsafe static string GetHandleMessage(NativeHandle* handle)
    {
        IntPtr intPtr = new IntPtr(*(int*)handle);
        GCHandle gchandle = (GCHandle)intPtr;
        return (string)gchandle.Target;
    }

    /// <summary>
    /// Adds FreeExitLock to the app-domain exit list through _atexit_m_appdomain, as the address of
    /// the static method.
    /// </summary>
    internal unsafe static void RegisterAtExitCallback()
    {
        Module1._atexit_m_appdomain((delegate*<void>)(&Module1.FreeExitLock));
    }

    [DebuggerStepThrough]
    internal static bool EnsureAtExitTable()
    {
        // AllocateExitLock is called only when ExitLockExists reports that the table is not ready,
        // and ExitLockExists is asked again so the caller sees the real outcome.
        if (!Module1.ExitLockExists())
        {
            Module1.AllocateExitLock();
        }
        return Module1.ExitLockExists();
    }

    /// <summary>
    /// Sets up the module exit list. It returns 1 when EnsureAtExitTable reports the table ready
    /// and 0 otherwise, and in that case it allocates nothing.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool flag = Module1.EnsureAtExitTable();
        int result = 0;
        if (flag)
        {
            // 128 bytes give room for 32 entries of 4 bytes each, which matches the size of 32 set
            // below.
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_m = (delegate*<void>*)Module1._encode_pointer(intPtr.ToPointer());
            // begin == end marks an empty list. Both hold the same encoded value.
            Module1.__onexitend_m = Module1.__onexitbegin_m;
            Module1.__exit_list_size = 32U;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Sets up the app-domain exit list in the same way as _initatexit_m. It returns 1 whatever
    /// EnsureAtExitTable reports, and when the table is not ready the begin, end and size fields
    /// keep their earlier values.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = Module1.EnsureAtExitTable();
        if (flag)
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1._encode_pointer(intPtr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32U;
        }
        return 1;
    }

    /// <summary>
    /// Zeroes the slot before AllocObjectHandle writes it, so a failing AllocObjectHandle never
    /// leaves an old handle value behind.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void StoreObjectHandle(CrtImplementationDetails.ValueHandleSlot* slot, object value)
    {
        *(int*)slot = 0;
        Module1.AllocObjectHandle(slot, value);
    }

    /// <summary>
    /// A first word of 0 means no object is held and gives null. Any other value is taken as a
    /// GCHandle, and its current target is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static object LoadObjectHandle(CrtImplementationDetails.ValueHandleSlot* slot)
    {
        uint num = (uint)(*(int*)slot);
        if (num != 0U)
        {
            IntPtr intPtr = new IntPtr(num);
            GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
            return gchandle.Target;
        }
        return null;
    }

    /// <summary>
    /// Takes the module that holds the ThisModule type, so tokens given to
    /// ResolveMethodFunctionPointer are looked up in this module's metadata.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming pointer value is a method metadata token, not an address. It is cast to int and
    /// resolved in this module, and the method's native entry point is returned as a callable
    /// pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodFunctionPointer(delegate*<void*> methodToken)
    {
        RuntimeMethodHandle methodHandle = Module1.GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// The message string sits at byte offset 12 inside the error object. The method returns its
    /// characters without copying them.
    /// </summary>
    internal unsafe static sbyte* GetLogicErrorMessage(std.logic_error* error)
    {
        return Module1.GetStringChars((std.CppCopyable*)((nint)error + 12));
    }

    /// <summary>
    /// Uses the same offset-12 layout as GetLogicErrorMessage.
    /// </summary>
    internal unsafe static sbyte* GetRuntimeErrorMessage(std.runtime_error* error)
    {
        return Module1.GetStringChars((std.CppCopyable*)((nint)error + 12));
    }

    /// <summary>
    /// Makes a temporary ANSI copy of managedStr in unmanaged memory. AssignString copies it into
    /// the native string, and only then is the temporary freed, so the two steps cannot change
    /// order.
    /// </summary>
    internal unsafe static void SetStdString(string managedStr, std.CppCopyable* sText)
    {
        IntPtr intPtr = Marshal.StringToHGlobalAnsi(managedStr);
        sbyte* ptr = (sbyte*)intPtr.ToPointer();
        Module1.AssignString(sText, ptr);
        Marshal.FreeHGlobal(intPtr);
    }

    /// <summary>
    /// Reads the native string's characters as ANSI up to the first NUL into a new managed string.
    /// </summary>
    internal unsafe static string GetStdString(std.CppCopyable* sText)
    {
        return Marshal.PtrToStringAnsi((IntPtr)Module1.GetStringChars(sText));
    }

    /// <summary>
    /// Plays a movie file on the calling thread from start to finish. The thread is blocked until
    /// PumpMovie returns false. The result is 0 whether or not the file opened, so callers cannot
    /// tell the two cases apart from the return value.
    /// </summary>
    internal unsafe static int PlayMovieFile(FENNEVEL.DirectFlashMovie* movie, sbyte* szSwfFile)
    {
        // If the file does not open, the method returns at once, without pumping or closing.
        if (!Module1.OpenMovie((FENNEVEL.DirectFlash*)movie, 0, null, szSwfFile))
        {
            return 0;
        }
        while (Module1.PumpMovie((FENNEVEL.DirectFlash*)movie))
        {
        }
        Module1.CloseMovie((FENNEVEL.DirectFlash*)movie);
        return 0;
    }

    /// <summary>
    /// The movie pointer is passed on unchanged as a DirectFlash pointer. The same holds for
    /// IsMovieAlive and ProcessMovieMessage.
    /// </summary>
    internal unsafe static bool IsMovieLoaded(FENNEVEL.DirectFlashMovie* movie)
    {
        return Module1.IsLoaded((FENNEVEL.DirectFlash*)movie);
    }

    internal unsafe static bool IsMovieAlive(FENNEVEL.DirectFlashMovie* movie)
    {
        return Module1.IsAlive((FENNEVEL.DirectFlash*)movie);
    }

    internal unsafe static bool ProcessMovieMessage(FENNEVEL.DirectFlashMovie* movie, uint message, uint wParam, int lParam, int* result)
    {
        return Module1.ProcessMessage((FENNEVEL.DirectFlash*)movie, message, wParam, lParam, result);
    }

    /// <summary>
    /// Sends a callback from a movie to the managed FlashMovieHandle registered for it, then to the
    /// native handler.
    /// </summary>
    internal unsafe static void DispatchSwfCallback(FENNEVEL.DirectFlashMovie* movie, sbyte* szMethodName, std.FlashArgumentList* arArgs)
    {
        // The 32-bit value at byte offset 24 of the movie is its key in the FlashRoot registry. If
        // no handle is registered under that key, neither the managed event nor OnFlashCallback
        // runs.
        FENNEVEL.FlashMovieHandle flashMovieHandle = FENNEVEL.FlashRoot.GetInstance().Get((uint)(*(int*)((nint)movie + 24)));
        if (flashMovieHandle != null)
        {
            FENNEVEL.SwfCallbackEvent e = new FENNEVEL.SwfCallbackEvent(flashMovieHandle, new string(szMethodName), arArgs);
            // Managed handlers run first. The native OnFlashCallback gets the same method name and
            // arguments after they return, and only if none of them throws.
            flashMovieHandle.RaiseSwfCallback(e);
            Module1.OnFlashCallback((FENNEVEL.DirectFlash*)movie, szMethodName, arArgs);
        }
    }

    /// <summary>
    /// Zeroes the first word and returns the same iterator.
    /// </summary>
    internal unsafe static std._Iterator_base* ResetIteratorBase(std._Iterator_base* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    /// <summary>
    /// Placement form: it returns _Where unchanged and allocates nothing, and the size argument is
    /// ignored.
    /// </summary>
    internal unsafe static void* @new(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    internal unsafe static void delete(void* __unnamed000, void* unnamedParameter1)
    {
    }

    /// <summary>
    /// Zeroes the first, last and end words, which makes an empty vector with size and capacity 0
    /// that owns no storage.
    /// </summary>
    internal unsafe static std.NativeVector* InitVectorStorage(std.NativeVector* vector)
    {
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
        return vector;
    }

    /// <summary>
    /// Destroys every element and frees the block through FreeVectorStorage.
    /// </summary>
    internal unsafe static void DestroyVector(std.NativeVector* vector)
    {
        Module1.FreeVectorStorage(vector);
    }

    /// <summary>
    /// Element address = first + _Pos * 28. For example, with first at 0x1000 and last at 0x1054
    /// the size is 84 / 28 = 3, so _Pos 2 gives 0x1038 and _Pos 3 is reported as an invalid
    /// parameter.
    /// </summary>
    internal unsafe static std.CppCopyable* GetVectorElementAt(std.NativeVector* vector, uint _Pos)
    {
        uint num = (uint)(*(int*)((nint)vector + 4));
        if (num == 0U || _Pos >= (uint)((*(int*)((nint)vector + 8) - (int)num) / 28))
        {
            Module1._invalid_parameter_noinfo();
        }
        return (std.CppCopyable*)((int)(_Pos * 28U) + *(int*)((nint)vector + 4));
    }

    /// <summary>
    /// Size = (last - first) / 28, and a null first gives 0. For example, 84 bytes between first
    /// and last gives 3.
    /// </summary>
    internal unsafe static uint GetVectorSize(std.NativeVector* vector)
    {
        uint num = (uint)(*(int*)((nint)vector + 4));
        int result;
        if (num == 0U)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)vector + 8) - (int)num) / 28;
        }
        return (uint)result;
    }

    /// <summary>
    /// Sets up empty storage for _Capacity elements. A vector's three words at offsets 4, 8 and 12
    /// hold first, last and end-of-storage, and all three are cleared before anything else. This
    /// leaves the vector empty and consistent even when the method returns false or AllocateElements fails.
    /// </summary>
    internal unsafe static bool AllocateVector(std.NativeVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
        // A capacity of 0 allocates nothing and returns false, which leaves the cleared, empty
        // vector.
        if (_Capacity == 0U)
        {
            return false;
        }
        // 153391689 is the largest count whose byte size, count * 28, fits in 32 bits: 153391689 *
        // 28 = 4294967292. Larger requests go to ThrowVectorTooLong instead of wrapping the size.
        if (153391689U < _Capacity)
        {
            Module1.ThrowVectorTooLong();
        }
        // AllocateElements returns raw room for _Capacity elements. None of them is constructed
        // yet.
        std.CppCopyable* value = Module1.AllocateElements((std.CppPlaceholder*)vector, _Capacity);
        *(int*)((nint)vector + 4) = (int)value;
        *(int*)((nint)vector + 8) = (int)value;
        *(int*)((nint)vector + 12) = (int)((int)_Capacity * 28 + (nint)value);
        return true;
    }

    /// <summary>
    /// Destroys each constructed element from first up to last, deletes the block at first, then
    /// zeroes all three words. Elements between last and end were never constructed and are not
    /// destroyed.
    /// </summary>
    internal unsafe static void FreeVectorStorage(std.NativeVector* vector)
    {
        uint num = (uint)(*(int*)((nint)vector + 4));
        if (num != 0U)
        {
            std.CppCopyable* ptr = (std.CppCopyable*)(*(int*)((nint)vector + 8));
            std.CppCopyable* ptr2 = (std.CppCopyable*)num;
            // An empty vector with storage (first == last) skips the destroy loop but still has
            // its block deleted.
            if (ptr2 != ptr)
            {
                do
                {
                    Module1.DestroyString(ptr2);
                    ptr2 = (std.CppCopyable*)((nint)ptr2 + 28);
                }
                while (ptr2 != ptr);
            }
            Module1.delete((void*)(*(int*)((nint)vector + 4)));
        }
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
    }

    /// <summary>
    /// The allocator holds no state. This method and the two after it just return their first
    /// argument.
    /// </summary>
    internal unsafe static std.AllocatorRef* GetAllocatorCopy(std.AllocatorRef* allocator, std.CppPlaceholder* _Al)
    {
        return allocator;
    }

    internal unsafe static std.CppPlaceholder* GetAllocator(std.CppPlaceholder* allocator)
    {
        return allocator;
    }

    [SpecialName]
    internal unsafe static std.CppPlaceholder* AssignAllocator(std.CppPlaceholder* allocator, std.CppPlaceholder* rhs)
    {
        return allocator;
    }

    /// <summary>
    /// An iterator is two words: the owning vector, then the element pointer. This one points at
    /// first, after a check that first &lt;= last.
    /// </summary>
    internal unsafe static std.VectorIterator* BeginVectorIterator(std.NativeVector* vector, std.VectorIterator* paramRetVal)
    {
        std.CppCopyable* ptr = (std.CppCopyable*)(*(int*)((nint)vector + 4));
        *(int*)paramRetVal = 0;
        if (!((uint)ptr <= (uint)(*(int*)((nint)vector + 8))))
        {
            Module1._invalid_parameter_noinfo();
        }
        *(int*)paramRetVal = (int)vector;
        *(int*)((nint)paramRetVal + 4) = (int)ptr;
        return paramRetVal;
    }

    /// <summary>
    /// Builds the end iterator, which points at last, after the same first &lt;= last check.
    /// </summary>
    internal unsafe static std.VectorIterator* EndVectorIterator(std.NativeVector* vector, std.VectorIterator* paramRetVal)
    {
        std.CppCopyable* ptr = (std.CppCopyable*)(*(int*)((nint)vector + 8));
        *(int*)paramRetVal = 0;
        if (!((uint)(*(int*)((nint)vector + 4)) <= (uint)ptr))
        {
            Module1._invalid_parameter_noinfo();
        }
        *(int*)paramRetVal = (int)vector;
        *(int*)((nint)paramRetVal + 4) = (int)ptr;
        return paramRetVal;
    }

    /// <summary>
    /// Same limit as the check in AllocateVector, so the most elements that can be asked for is
    /// 153391689.
    /// </summary>
    internal unsafe static uint GetVectorMaxSize(std.NativeVector* __unnamed000)
    {
        return 153391689U;
    }

    /// <summary>
    /// Destroys each element in [_First, _Last) in 28-byte steps. An empty range makes no calls.
    /// _Last has to be reachable from _First in whole 28-byte steps.
    /// </summary>
    internal unsafe static void DestroyRange(std.NativeVector* __unnamed000, std.CppCopyable* _First, std.CppCopyable* _Last)
    {
        std.CppCopyable* ptr = _First;
        if (_First != _Last)
        {
            do
            {
                Module1.DestroyString(ptr);
                ptr = (std.CppCopyable*)((nint)ptr + 28);
            }
            while (ptr != _Last);
        }
    }

    /// <summary>
    /// Frees the block at _Ptr. The element count is ignored.
    /// </summary>
    internal unsafe static void DeallocateBlock(std.CppPlaceholder* __unnamed000, std.CppCopyable* _Ptr, uint unnamedParameter2)
    {
        Module1.delete((void*)_Ptr);
    }

    /// <summary>
    /// Capacity = (end - first) / 28. For example, an end of 0x2070 with first at 0x2000 gives 112
    /// / 28 = 4.
    /// </summary>
    internal unsafe static uint GetVectorCapacity(std.NativeVector* vector)
    {
        uint num = (uint)(*(int*)((nint)vector + 4));
        int result;
        if (num == 0U)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)vector + 12) - (int)num) / 28;
        }
        return (uint)result;
    }

    internal unsafe static uint GetAllocatorMaxSize(std.CppPlaceholder* __unnamed000)
    {
        return 153391689U;
    }

    /// <summary>
    /// _Ptr may range from first up to and including last, so the one-past-the-end position counts
    /// as valid. A null container, or a pointer outside that range, is reported as an invalid
    /// parameter.
    /// </summary>
    internal unsafe static std.VectorIterator* ConstructIterator(std.VectorIterator* paramRetVal, std.CppCopyable* _Ptr, std._Container_base* _Pvector)
    {
        *(int*)paramRetVal = 0;
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 4)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 8))))
        {
            Module1._invalid_parameter_noinfo();
        }
        *(int*)paramRetVal = (int)_Pvector;
        *(int*)((nint)paramRetVal + 4) = (int)_Ptr;
        return paramRetVal;
    }

    /// <summary>
    /// Both iterators have to name the same non-null container, or the mismatch is reported.
    /// Equality then compares only the element pointer words.
    /// </summary>
    internal unsafe static bool IteratorEquals(std.VectorConstIterator* iterator, std.VectorConstIterator* _Right)
    {
        uint num = (uint)(*(int*)iterator);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            Module1._invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Same range checks as ConstructIterator, for a const iterator.
    /// </summary>
    internal unsafe static std.VectorConstIterator* ConstructConstIterator(std.VectorConstIterator* iterator, std.CppCopyable* _Ptr, std._Container_base* _Pvector)
    {
        *(int*)iterator = 0;
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 4)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 8))))
        {
            Module1._invalid_parameter_noinfo();
        }
        *(int*)iterator = (int)_Pvector;
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        return iterator;
    }

    /// <summary>
    /// Same container check as IteratorEquals, with the pointer comparison negated.
    /// </summary>
    internal unsafe static bool IteratorNotEquals(std.VectorConstIterator* iterator, std.VectorConstIterator* _Right)
    {
        uint num = (uint)(*(int*)iterator);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            Module1._invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) != *(int*)((nint)_Right + 4);
    }

    internal unsafe static std.EmptyTag* InitEmptyTag(std.EmptyTag* tag)
    {
        *(int*)tag = 0;
        return tag;
    }

    /// <summary>
    /// Copy-assigns each source element to the same offset in _Dest, from low to high. It returns
    /// _Dest + count * 28. For example, 3 elements (84 bytes) return _Dest + 84, one past the last
    /// element written.
    /// </summary>
    internal unsafe static std.CppCopyable* CopyRangeForward(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest)
    {
        std.CppCopyable* result = (std.CppCopyable*)(((nint)_Last - (nint)_First) / 28 * 28 + (nint)_Dest);
        for (std.CppCopyable* ptr = _First; ptr != _Last; ptr = (std.CppCopyable*)((nint)ptr + 28))
        {
            Module1.AssignString((std.CppCopyable*)((nint)_Dest + ((nint)ptr - (nint)_First)), ptr);
        }
        return result;
    }

    /// <summary>
    /// Same destroy loop as DestroyRange. The allocator argument is unused.
    /// </summary>
    internal unsafe static void DestroyElements(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppPlaceholder* _Al)
    {
        std.CppCopyable* ptr = _First;
        if (_First != _Last)
        {
            do
            {
                Module1.DestroyString(ptr);
                ptr = (std.CppCopyable*)((nint)ptr + 28);
            }
            while (ptr != _Last);
        }
    }

    /// <summary>
    /// Copy-assigns _Val into each element of [_First, _Last). An empty range leaves everything
    /// unchanged.
    /// </summary>
    internal unsafe static void FillRange(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Val)
    {
        std.CppCopyable* ptr = _First;
        if (_First != _Last)
        {
            do
            {
                Module1.AssignString(ptr, _Val);
                ptr = (std.CppCopyable*)((nint)ptr + 28);
            }
            while (ptr != _Last);
        }
    }

    /// <summary>
    /// Walks down from _Last and swaps each element with the slot at the same distance below _Dest.
    /// Going backward keeps an overlapping destination above the source intact. The source slots
    /// end up holding the destination's old contents. The result is _Dest - count * 28, the start
    /// of the written range.
    /// </summary>
    internal unsafe static std.CppCopyable* CopyRangeBackward(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest)
    {
        std.CppCopyable* result = (std.CppCopyable*)((nint)_Dest - ((nint)_Last - (nint)_First) / 28 * 28);
        std.CppCopyable* ptr = _Last;
        while (_First != ptr)
        {
            ptr = (std.CppCopyable*)((nint)ptr - 28);
            Module1.SwapStrings((std.CppCopyable*)((nint)_Dest + ((nint)ptr - (nint)_Last)), ptr);
        }
        return result;
    }

    internal unsafe static std.CppCopyable* GetIteratorPointer(std.CppCopyable** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Tag helpers such as this one return their tag and do nothing else. The tag only picks which
    /// copy or move overload runs.
    /// </summary>
    internal unsafe static std.random_access_iterator_tag* SelectIteratorTag(std.random_access_iterator_tag* paramRetVal, std.CppCopyable** __unnamed000, std.CppCopyable** unnamedParameter2)
    {
        return paramRetVal;
    }

    internal unsafe static std._Nonscalar_ptr_iterator_tag MakeNonscalarTag(std.CppCopyable** __unnamed000, std.CppCopyable** unnamedParameter1)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same work as CopyRangeForward. The tag parameters only choose this overload.
    /// </summary>
    internal unsafe static std.CppCopyable* CopyRangeUnchecked(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest, std.random_access_iterator_tag paramRetVal, std._Nonscalar_ptr_iterator_tag unnamedParameter4, std._Range_checked_iterator_tag unnamedParameter5)
    {
        std.CppCopyable* result = (std.CppCopyable*)(((nint)_Last - (nint)_First) / 28 * 28 + (nint)_Dest);
        for (std.CppCopyable* ptr = _First; ptr != _Last; ptr = (std.CppCopyable*)((nint)ptr + 28))
        {
            Module1.AssignString((std.CppCopyable*)((nint)_Dest + ((nint)ptr - (nint)_First)), ptr);
        }
        return result;
    }

    /// <summary>
    /// Destroys each element of [_First, _Last) in 28-byte steps.
    /// </summary>
    internal unsafe static void DestroyElementsTagged(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppPlaceholder* _Al, std._Nonscalar_ptr_iterator_tag unnamedParameter3)
    {
        while (_First != _Last)
        {
            Module1.DestroyString(_First);
            _First = (std.CppCopyable*)((nint)_First + 28);
        }
    }

    /// <summary>
    /// Copy-assigns _Val into each element, as FillRange does.
    /// </summary>
    internal unsafe static void FillRangeUnchecked(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Val)
    {
        while (_First != _Last)
        {
            Module1.AssignString(_First, _Val);
            _First = (std.CppCopyable*)((nint)_First + 28);
        }
    }

    internal unsafe static std._Swap_move_tag MakeSwapMoveTag(std.CppCopyable** __unnamed000)
    {
        return default(std._Swap_move_tag);
    }

    /// <summary>
    /// Same swap-based backward walk and result as CopyRangeBackward.
    /// </summary>
    internal unsafe static std.CppCopyable* MoveRangeBackward(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest, std.random_access_iterator_tag paramRetVal, std._Swap_move_tag _Move_cat, std._Range_checked_iterator_tag unnamedParameter5)
    {
        std.CppCopyable* result = (std.CppCopyable*)((nint)_Dest - ((nint)_Last - (nint)_First) / 28 * 28);
        std.CppCopyable* ptr = _Last;
        while (_First != ptr)
        {
            ptr = (std.CppCopyable*)((nint)ptr - 28);
            Module1.SwapStrings((std.CppCopyable*)((nint)_Dest + ((nint)ptr - (nint)_Last)), ptr);
        }
        return result;
    }

    /// <summary>
    /// Copy-constructs _Val in the slot at _Ptr. A null _Ptr does nothing. If ConstructString
    /// throws, flag2 stays false and the finally block calls the matching placement delete, which
    /// frees nothing, and the exception then continues to the caller.
    /// </summary>
    internal unsafe static void ConstructElementAt(std.CppPlaceholder* __unnamed000, std.CppCopyable* _Ptr, std.CppCopyable* _Val)
    {
        void* cleanupParameter = _Ptr;
        void* ptr = _Ptr;
        bool flag2 = false;
        try
        {
            if (_Ptr == null)
            {
                flag2 = true;
                return;
            }
            Module1.ConstructString(_Ptr, _Val);
            flag2 = true;
        }
        finally
        {
            if (!flag2)
            {
                Module1.delete(ptr, cleanupParameter);
            }
        }
    }

    internal unsafe static void DestroyElementAt(std.CppPlaceholder* __unnamed000, std.CppCopyable* _Ptr)
    {
        Module1.DestroyString(_Ptr);
    }

    /// <summary>
    /// Returns the pointer held at _It. The tag only selects this overload.
    /// </summary>
    internal unsafe static std.CppCopyable* GetIteratorPointerChecked(std.CppCopyable** _It, std._Unchanged_checked_iterator_base_type_tag unnamedParameter2)
    {
        return *_It;
    }

    /// <summary>
    /// Copies forward by assignment and returns the position just past the last element written in
    /// _Dest.
    /// </summary>
    internal unsafe static std.CppCopyable* CopyForward(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest, std.forward_iterator_tag unnamedParameter3, std._Nonscalar_ptr_iterator_tag unnamedParameter4, std._Range_checked_iterator_tag unnamedParameter5)
    {
        while (_First != _Last)
        {
            Module1.AssignString(_Dest, _First);
            _Dest = (std.CppCopyable*)((nint)_Dest + 28);
            _First = (std.CppCopyable*)((nint)_First + 28);
        }
        return _Dest;
    }

    /// <summary>
    /// Moves both positions back by 28 bytes before each swap. It returns the lowest destination
    /// slot written, which equals _Dest when the range is empty.
    /// </summary>
    internal unsafe static std.CppCopyable* CopyBackward(std.CppCopyable* _First, std.CppCopyable* _Last, std.CppCopyable* _Dest, std.forward_iterator_tag unnamedParameter3, std._Swap_move_tag unnamedParameter4, std._Range_checked_iterator_tag unnamedParameter5)
    {
        while (_First != _Last)
        {
            _Last = (std.CppCopyable*)((nint)_Last - 28);
            _Dest = (std.CppCopyable*)((nint)_Dest - 28);
            Module1.SwapStrings(_Dest, _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Same construction, with the same null and failure handling, as ConstructElementAt.
    /// </summary>
    internal unsafe static void ConstructElementAtChecked(std.CppCopyable* _Ptr, std.CppCopyable* _Val)
    {
        void* cleanupParameter = _Ptr;
        void* ptr = _Ptr;
        bool flag2 = false;
        try
        {
            if (_Ptr == null)
            {
                flag2 = true;
                return;
            }
            Module1.ConstructString(_Ptr, _Val);
            flag2 = true;
        }
        finally
        {
            if (!flag2)
            {
                Module1.delete(ptr, cleanupParameter);
            }
        }
    }

    internal unsafe static void DestroyElementChecked(std.CppCopyable* _Ptr)
    {
        Module1.DestroyString(_Ptr);
    }

    /// <summary>
    /// Always destroys the string. Bit 0 of _Flags decides whether its memory is freed as well. The
    /// same address is returned either way.
    /// </summary>
    internal unsafe static void* DeleteWithFlags(std.CppCopyable* _First, uint _Flags)
    {
        Module1.DestroyString(_First);
        if ((_Flags & 1U) != 0U)
        {
            Module1.delete((void*)_First);
        }
        return _First;
    }

    /// <summary>
    /// Swaps, so _Right ends up holding what _Left held before.
    /// </summary>
    internal unsafe static void MoveAssignElement(std.CppCopyable* _Left, std.CppCopyable* _Right)
    {
        Module1.SwapStrings(_Left, _Right);
    }

    /// <summary>
    /// Always runs the app teardown. Bit 0 of _Flags also frees the app's memory. The address
    /// passed in is returned.
    /// </summary>
    internal unsafe static void* DeleteFlashApp(FENNEVEL.DirectFlashApp* app, uint _Flags)
    {
        Module1.DestructFlashApp(app);
        if ((_Flags & 1U) != 0U)
        {
            Module1.delete((void*)app);
        }
        return app;
    }
}
