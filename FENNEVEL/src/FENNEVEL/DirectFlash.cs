using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace FENNEVEL
{
    /// <summary>
    /// The engine's native types, seen from managed code only through pointers. A movie is the
    /// engine's DirectFlash base followed by the managed movie id at offset 24.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct DirectFlash
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    public struct DirectFlashMovie
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    public struct DirectFlashApp
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    public struct DirectFlashValue
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct DirectFlashVar
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct DirectFlashVars
    {
    }
}
