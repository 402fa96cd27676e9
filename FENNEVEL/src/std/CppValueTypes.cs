/*
 * Declares opaque value types marked with NativeCppClass whose static SpecialName methods forward
 * copy, destroy, assign and move operations to Module1 routines on raw pointers. CppCopyable has a
 * fixed sequential size of 28 bytes, while ResetValue on CppPlaceholder does nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct CppCopyable
    {
        [SpecialName]
        public unsafe static void CopyValue(CppCopyable* param0, CppCopyable* param1)
        {
            Module1.ConstructString(param0, param1);
        }

        [SpecialName]
        public unsafe static void DestroyValue(CppCopyable* param0)
        {
            Module1.DestroyString(param0);
        }
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppAssignable
    {
        [SpecialName]
        public unsafe static void AssignValue(CppAssignable* param0, CppAssignable* param1)
        {
            Module1.AssignAssignable(param0, param1);
        }
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppPlaceholder
    {
        [SpecialName]
        public unsafe static void ResetValue(CppPlaceholder* param0, CppPlaceholder* param1)
        {
        }
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppMovable
    {
        [SpecialName]
        public unsafe static void MoveValue(CppMovable* param0, CppMovable* param1)
        {
            Module1.AssignMovable(param0, param1);
        }
    }
}
