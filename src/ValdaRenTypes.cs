using System.Runtime.InteropServices;

// The module's own objects: the driver reads and writes them through byte offsets, so each is sized
// to cover every offset the driver uses.
[StructLayout(LayoutKind.Explicit, Size = 848)]
internal unsafe struct CqhValdaRenCamera
{
    /// <summary>
    /// 840 + 8 = 848, so the pointer fills the last eight bytes of the struct.
    /// </summary>
    [FieldOffset(840)]
    public CqhCamera* m_hDevicePrivate;
}

[StructLayout(LayoutKind.Sequential, Size = 1320)]
internal struct CqhValdaRenH264Camera
{
}

[StructLayout(LayoutKind.Sequential, Size = 1804)]
internal struct CqhValdaRenHttpClient
{
}

[StructLayout(LayoutKind.Sequential, Size = 776)]
internal struct CqhValdaRenSocket
{
}

[StructLayout(LayoutKind.Sequential, Size = 1168)]
internal struct CqhValdaRenVision
{
}

[StructLayout(LayoutKind.Sequential, Size = 1624)]
internal struct CRead
{
}

// Three 32-bit counters (length, byte position, bit position), then the data pointer.
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CMemoryBitstream
{
}

[StructLayout(LayoutKind.Sequential, Size = 532)]
internal struct s_ValdaRenRtspStreamDefinitions
{
}

// The locked lists: a word, the STL list, then the lock event (all pointer-sized words).
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct LockedPacketList
{
}

/// <summary>
/// On 64-bit there is a word, then the 56-byte list at 8, then the event at 64, for 72 bytes in
/// all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct LockedDeviceList
{
}

namespace CppImplementationDetails
{
    /// <summary>
    /// 15 bytes hold 14 characters and the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 15)]
    internal struct CharArray15
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 256)]
    internal struct CharArray256
    {
    }
}
