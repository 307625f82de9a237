/*
 * Sequential-layout structs that mirror the kernel32 SYSTEM_INFO and MEMORYSTATUS records, so a
 * P/Invoke call can fill them field by field. The pointer-sized fields use IntPtr or UIntPtr, so
 * each struct's size follows the process bitness. Field order must not change, because marshalling
 * maps members by position.
 */
using System;
using System.Runtime.InteropServices;

namespace EvmeTor.Setup
{
    /// <summary>
    /// kernel32 GetSystemInfo 的 SYSTEM_INFO
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CpuInfo
    {
        public uint dwOemId;
        public uint dwPageSize;
        public IntPtr lpMinimumApplicationAddress;
        public IntPtr lpMaximumApplicationAddress;
        public UIntPtr dwActiveProcessorMask;
        public uint dwNumberOfProcessors;
        public uint dwProcessorType;
        public uint dwAllocationGranularity;
        public ushort wProcessorLevel;
        public ushort wProcessorRevision;
    }

    /// <summary>
    /// kernel32 GlobalMemoryStatus 的 MEMORYSTATUS
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MemoryInfo
    {
        public uint dwLength;
        public uint dwMemoryLoad;
        public UIntPtr dwTotalPhys;
        public UIntPtr dwAvailPhys;
        public UIntPtr dwTotalPageFile;
        public UIntPtr dwAvailPageFile;
        public UIntPtr dwTotalVirtual;
        public UIntPtr dwAvailVirtual;
    }
}
