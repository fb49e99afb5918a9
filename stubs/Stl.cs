// Stand-in for the MSVC C++ standard library parts the driver was built with: the checked list, its
// nodes and iterators, and the helpers the compiler emitted for them. A list's first word points to
// an _Aux_cont whose first word points back to the list; its head (word 5) is a sentinel node and its
// size is word 6. Every word is pointer-sized.
using System.Runtime.InteropServices;

namespace std
{
    internal struct bad_alloc { }
    internal struct exception { }
    internal struct _Container_base_aux { }
    internal struct _Aux_cont { }
    internal struct _Iterator_base_aux { }
    internal struct DeviceNodeAllocator { }
    internal struct DeviceNodePointerAllocator { }
    internal struct DeviceAllocator { }
    internal struct PacketIteratorBase { }
    internal struct PacketIteratorBaseAux { }
    internal struct DeviceIteratorBase { }
    internal struct DeviceIteratorBaseAux { }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct PacketList
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct ConstIterator { }

        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct Iterator { }
    }

    internal struct PacketListNodes
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal struct _Node { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct DeviceList
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct ConstIterator { }

        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct Iterator { }
    }

    internal struct DeviceListNodes
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal struct _Node { }
    }
}

internal partial class Module1
{
    internal static unsafe CqhRTPPacket** GetPacketListFront(std.PacketList* _this)
    {
        std.PacketList.Iterator iterator;
        return DereferencePacketIterator(GetPacketListBegin(_this, &iterator));
    }

    internal static unsafe std._Container_base_aux* GetIteratorContainer(std._Iterator_base_aux* _this)
    {
        if (*(void**)_this == null)
        {
            return null;
        }
        return GetContainer(*(std._Aux_cont**)_this);
    }

    /// <summary>
    /// MSVC's allocator throws bad_alloc when the count times the node size overflows, but this
    /// stub skips that check, so the size wraps.
    /// </summary>
    internal static unsafe std.DeviceListNodes._Node* AllocateDeviceNodes(uint _Count, int __unnamed001)
    {
        return (std.DeviceListNodes._Node*)@new((uint)(_Count * sizeof(std.DeviceListNodes._Node)));
    }
}
