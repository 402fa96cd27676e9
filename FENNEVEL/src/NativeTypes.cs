using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// A GCHandle slot: its first word holds the handle.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct NativeHandle
{
}

/// <summary>
/// A native window, passed to the engine by its handle.
/// </summary>
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct WindowHandle
{
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct _EXCEPTION_POINTERS
{
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct _s__ThrowInfo
{
}

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// The C++/CLI runtime's start-up details.
    /// </summary>
    internal class Progress
    {
        internal enum State
        {
            Uninitialized,
            Started,
            Completed
        }
    }

    /// <summary>
    /// Its first word is the slot of the message reported when loading fails.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct LanguageSupport
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct ValueHandleSlot
    {
    }

    /// <summary>
    /// Names this module; only its type is taken.
    /// </summary>
    internal class ThisModule
    {
    }
}
