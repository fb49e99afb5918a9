// Stand-in for the MSVC C++ standard library parts the driver was built with: the checked list, its
// nodes and iterators, and the helpers the compiler emitted for them. A list's first word points to
// an _Aux_cont whose first word points back to the list; its head (word 5) is a sentinel node and its
// size is word 6. Every word is pointer-sized.
using System.Runtime.InteropServices;

namespace std
{
    internal struct p { }
    internal struct exception { }
    internal struct _Container_base_aux { }
    internal struct _Aux_cont { }
    internal struct _Iterator_base_aux { }
    internal struct ci { }
    internal struct cj { }
    internal struct eu { }
    internal struct dt { }
    internal struct du { }
    internal struct ev { }
    internal struct ew { }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct dp
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct dq { }

        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct dr { }
    }

    internal struct ds
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal struct _Node { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct cg
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct es { }

        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct et { }
    }

    internal struct ch
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal struct _Node { }
    }
}

internal partial class Module1
{
    internal static unsafe CqhRTPPacket** ash(std.dp* _this)
    {
        std.dp.dr iterator;
        return DereferencePacketIterator(GetPacketListBegin(_this, &iterator));
    }

    internal static unsafe std._Container_base_aux* aqs(std._Iterator_base_aux* _this)
    {
        if (*(void**)_this == null)
        {
            return null;
        }
        return GetContainer(*(std._Aux_cont**)_this);
    }

    internal static unsafe std.ch._Node* awr(uint _Count, int __unnamed001)
    {
        return (std.ch._Node*)@new((uint)(_Count * sizeof(std.ch._Node)));
    }
}
