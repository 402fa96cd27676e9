/*
 * Managed code never reads or writes these native library types directly. It only passes pointers
 * to them into and out of the engine's calls. Types with an explicit Size fix the byte count
 * managed code may allocate or step over: 16 for the vector, 8 for each iterator. The unsized ones
 * exist only so pointers to them can be typed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    // The native library types that the engine's calls pass by pointer. A vector keeps first, last
    // and end-of-storage at offsets 4, 8 and 12; an iterator keeps its container and element.
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    public struct FlashArgumentList
    {
    }

    /// <summary>
    /// No Size is given, so sizeof of this struct says nothing about the native object; use it only
    /// through a pointer. The same holds for logic_error and runtime_error below.
    /// </summary>
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct exception
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct logic_error
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct runtime_error
    {
    }

    /// <summary>
    /// Size 16 is four 32-bit words: the word at offset 0 and the three pointers at 4, 8 and 12
    /// described above. A managed copy of this struct must keep all 16 bytes.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct NativeVector
    {
    }

    /// <summary>
    /// 8 bytes hold two 32-bit words: the container word first, then the element pointer.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct VectorIterator
    {
    }

    /// <summary>
    /// Same 8-byte, two-word layout as VectorIterator, so the two differ only in the type the
    /// engine expects.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct VectorConstIterator
    {
    }

    /// <summary>
    /// Unsized, like the other base types here, and reached only through pointers.
    /// </summary>
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct _Container_base
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct _Iterator_base
    {
    }

    /// <summary>
    /// Unsized, and only ever passed as a pointer.
    /// </summary>
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct AllocatorRef
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct EmptyTag
    {
    }

    // Empty tags that select an overload; they carry no state.
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct random_access_iterator_tag
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct forward_iterator_tag
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct _Range_checked_iterator_tag
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct _Swap_move_tag
    {
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct _Unchanged_checked_iterator_base_type_tag
    {
    }
}
