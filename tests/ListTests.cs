/*
 * These tests build driver structures by hand in zeroed native memory and run list operations on
 * them. The first test adds cameras to a hardware device list and finds them by id, both before
 * and after the list is cleared. The second test builds a locked packet queue as a circular doubly
 * linked list with a sentinel head. It checks that peeking returns the front packet without
 * removing it.
 */
using Xunit;

public unsafe class ListTests
{
    private static CqhCamera* NewCamera(Native native, uint id)
    {
        // Only the id is set; the rest of the camera stays zeroed.
        CqhCamera* camera = native.New<CqhCamera>();
        *(uint*)((byte*)camera + sizeof(void*)) = id;
        return camera;
    }

    [Fact]
    public void DeviceListFindsAddedCamerasByIdUntilCleared()
    {
        using (Native native = new Native())
        {
            CqhValdaRenVision* vision = native.New<CqhValdaRenVision>();
            // The hardware base is constructed before any device is added, so the device list
            // starts initialized.
            Module1.ConstructHardware((CqhHardware*)vision);
            CqhCamera*[] cameras = { NewCamera(native, 7u), NewCamera(native, 3u), NewCamera(native, 11u) };
            foreach (CqhCamera* camera in cameras)
            {
                Module1.HardwareAddDevice((CqhHardware*)vision, camera);
            }
            Assert.True(Module1.VisionGetCamera(vision, 7u) == cameras[0]);
            Assert.True(Module1.VisionGetCamera(vision, 3u) == cameras[1]);
            Assert.True(Module1.VisionGetCamera(vision, 11u) == cameras[2]);
            // Id 5 was never added, so the lookup yields null.
            Assert.True(Module1.VisionGetCamera(vision, 5u) == null);

            // Clearing empties the list but leaves the camera objects in place, so a cleared
            // camera can be added again.
            Assert.True(Module1.ClearDeviceList(Module1.GetHardwareDeviceList((CqhHardware*)vision)));
            Assert.True(Module1.VisionGetCamera(vision, 7u) == null);
            Assert.True(Module1.VisionGetCamera(vision, 11u) == null);
            Module1.HardwareAddDevice((CqhHardware*)vision, cameras[2]);
            Assert.True(Module1.VisionGetCamera(vision, 11u) == cameras[2]);
        }
    }

    // A packet queue as the driver lays it out: a word, the list (container word, allocators, head,
    // size) and the lock event, every word pointer-sized.
    private static LockedPacketList* NewQueue(Native native, params CqhRTPPacket*[] packets)
    {
        int word = sizeof(void*);
        LockedPacketList* queue = native.New<LockedPacketList>();
        byte* list = (byte*)queue + word;
        // The container word and the list's first word point at each other.
        void** container = (void**)native.Bytes(word);
        *container = list;
        *(void**)list = container;
        // The sentinel has next, previous and value words; pointing at itself means the list is
        // empty.
        void** head = (void**)native.Bytes(3 * word);
        head[0] = head;
        head[1] = head;
        foreach (CqhRTPPacket* packet in packets)
        {
            // Each node is linked in before the head, so it becomes the tail: with two packets the
            // order is head, first, second, head.
            void** node = (void**)native.Bytes(3 * word);
            node[0] = head;
            node[1] = head[1];
            ((void**)head[1])[0] = node;
            head[1] = node;
            node[2] = packet;
        }
        *(void**)(list + 5 * word) = head;
        *(int*)(list + 6 * word) = packets.Length;
        *(void**)((byte*)queue + 8 * word) = Module1.CreateEventA(null, 0, 1, null);
        return queue;
    }

    [Fact]
    public void PeekFirstPacketReturnsTheFrontAndKeepsTheQueue()
    {
        using (Native native = new Native())
        {
            CqhRTPPacket* first = (CqhRTPPacket*)native.Bytes(8);
            CqhRTPPacket* second = (CqhRTPPacket*)native.Bytes(8);
            LockedPacketList* queue = NewQueue(native, first, second);
            Assert.True(Module1.PeekFirstPacket(queue) == first);
            // A second peek still gives the first packet, and the size stays 2, so peeking never
            // unlinks a node.
            Assert.True(Module1.PeekFirstPacket(queue) == first);
            Assert.Equal(2u, Module1.GetPacketListSize((std.PacketList*)((byte*)queue + sizeof(void*))));

            // An empty queue has only its self-linked sentinel, so the peek returns null.
            Assert.True(Module1.PeekFirstPacket(NewQueue(native)) == null);
        }
    }
}
