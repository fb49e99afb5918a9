using System;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// Closes real libc sockets through the driver's socket, H264 camera and reader objects. It then
/// checks with fcntl that each descriptor is gone and that the stored descriptor field reads -1
/// afterwards. Reader shutdown is checked through its stop flag and the two fields it resets.
/// </summary>
public unsafe class SocketTests
{
    [DllImport("libc", EntryPoint = "socket")]
    private static extern int NewSocket(int domain, int type, int protocol);

    [DllImport("libc", EntryPoint = "fcntl")]
    private static extern int GetDescriptorFlags(int descriptor, int command);

    private static bool IsOpen(int descriptor)
    {
        // Command 1 is F_GETFD, which fails with -1 once a descriptor is closed.
        return GetDescriptorFlags(descriptor, 1) != -1;
    }

    [Fact]
    public void SocketsAreClosedOnceAndMarked()
    {
        using (Native native = new Native())
        {
            CqhValdaRenSocket* socket = (CqhValdaRenSocket*)Module1.@new((uint)sizeof(CqhValdaRenSocket));
            Module1.ConstructValdaRenSocket(socket, native.Text("camera"), native.Text("admin"), native.Text("secret"));
            // Domain 2 with type 1 opens an IPv4 stream socket.
            int descriptor = NewSocket(2, 1, 0);
            *(int*)socket = descriptor;
            Module1.CloseValdaRenSocket(socket);
            Assert.False(IsOpen(descriptor));
            Assert.Equal(-1, *(int*)socket);
            // Closing again leaves the field at -1, so a descriptor is never closed twice.
            Module1.CloseValdaRenSocket(socket);
            Assert.Equal(-1, *(int*)socket);
            descriptor = NewSocket(2, 1, 0);
            *(int*)socket = descriptor;
            // Deleting the socket object closes its descriptor as well.
            Module1.DeleteValdaRenSocket(socket, 1u);
            Assert.False(IsOpen(descriptor));

            CqhValdaRenH264Camera* h264 = native.New<CqhValdaRenH264Camera>();
            descriptor = NewSocket(2, 1, 0);
            *(int*)((byte*)h264 + 1096) = descriptor;
            // The H264 camera keeps its descriptor at byte 1096 and marks it -1 once closed.
            Assert.True(Module1.CloseH264Socket(h264));
            Assert.False(IsOpen(descriptor));
            Assert.Equal(-1, *(int*)((byte*)h264 + 1096));
        }
    }

    [Fact]
    public void ReaderStopsAndIsDestroyed()
    {
        using (Native native = new Native())
        {
            CRead* reader = (CRead*)Module1.@new((uint)sizeof(CRead));
            Module1.memset(reader, 0, (uint)sizeof(CRead));
            Module1.RequestReadStop(reader);
            // A stop request only sets the flag at byte 13.
            Assert.Equal(1, *((byte*)reader + 13));

            *((byte*)reader + 13) = 0;
            *(int*)((byte*)reader + 1620) = 5;
            *(int*)((byte*)reader + 1044) = 7;
            *(IntPtr*)((byte*)reader + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
            Module1.DestroyReader(reader);
            // Destroying sets the stop flag, zeroes the value at 1620 and puts -1 at 1044.
            Assert.Equal((1, 0, -1), (*((byte*)reader + 13), *(int*)((byte*)reader + 1620), *(int*)((byte*)reader + 1044)));
            *(IntPtr*)((byte*)reader + 4) = IntPtr.Zero;
            // DeleteReader hands back the pointer it was given.
            Assert.True(Module1.DeleteReader(reader, 1u) == reader);
        }
    }
}
