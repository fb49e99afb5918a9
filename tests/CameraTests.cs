/*
 * Drives Module1's camera functions on buffers from a Native object that each test disposes at its
 * end. Each test sets fields by byte offset and checks the offsets the functions write back. The
 * video state sits at offset 592 of a camera, with its compression word at 600 and its size code
 * byte at 602, and tuple tables run one assertion pattern over several cases.
 */
using System.Threading;
using Xunit;

public unsafe class CameraTests
{
    private static s_QSR_VideoState* State(void* camera)
    {
        return (s_QSR_VideoState*)((byte*)camera + 592);
    }

    /// <summary>
    /// Reads the compression word at offset 8 of the state, the same word GetQualityFromCompression
    /// fills in its scratch state.
    /// </summary>
    private static ushort Compression(void* camera)
    {
        return *(ushort*)((byte*)camera + 592 + 8);
    }

    [Fact]
    public void VideoRequestAndCompressionQuality()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            byte* request = native.Bytes(84);
            byte* copy = native.Bytes(84);
            // Bytes 1 to 84 all differ, so a copy that is shifted or partial fails the memcmp.
            for (int index = 0; index < 84; index++)
            {
                request[index] = (byte)(index + 1);
            }
            Module1.SetVideoRequest(camera, (s_QSR_VideoRequest*)request);
            Module1.GetVideoRequest(camera, (s_QSR_VideoRequest*)copy);
            Assert.Equal(0, Module1.memcmp(request, copy, 84u));

            Assert.Equal(92, Module1.GetValdaRenQuality(null));
            // Each code goes both into the state and into the int at 820. After
            // ApplyCompressionQuality, the codes 256 and 200, both above 144, come back as 144,
            // while 96 and 144 are kept.
            foreach (var (code, quality, appliedCode) in new[] { (96, 92, 96), (144, 60, 144), (256, 40, 144), (200, 60, 144) })
            {
                *(ushort*)((byte*)camera + 592 + 8) = (ushort)code;
                Assert.Equal(quality, Module1.GetValdaRenQuality(State(camera)));
                *(int*)((byte*)camera + 820) = code;
                Module1.ApplyCompressionQuality(camera);
                Assert.Equal(appliedCode, Compression(camera));
            }

            // Only the last call shows in the result: a quality of 93 leaves the plain camera at
            // 144, while quality 92 on an H.264 camera gives 96.
            Module1.SetVideoStateQuality(camera, State(camera), 7);
            Module1.SetVideoStateQuality(camera, State(camera), 93);
            Assert.Equal(144, Compression(camera));
            CqhValdaRenH264Camera* h264 = native.New<CqhValdaRenH264Camera>();
            Module1.SetH264VideoStateQuality(h264, State(h264), 92);
            Assert.Equal(96, Compression(h264));
        }
    }

    [Fact]
    public void WindowsDividerFollowsTheCodeAndTheRequestedArea()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            // Both a null state and the code 140, outside 128 to 131, give divider 1.
            Assert.Equal(1, Module1.GetWindowsDivider(null));
            *((byte*)camera + 602) = 140;
            Assert.Equal(1, Module1.GetWindowsDivider(State(camera)));

            *(int*)((byte*)camera + 776) = 1600;
            *(int*)((byte*)camera + 780) = 1200;
            *(int*)((byte*)camera + 784) = 1500;
            *(int*)((byte*)camera + 788) = 1100;
            // Code, divider left, size left (the 1/8 code keeps the size it finds).
            foreach (var (code, divider, width, height) in new[] { (128, 1, 1600, 1200), (129, 2, 800, 600), (130, 4, 400, 300), (131, 8, 400, 300) })
            {
                *((byte*)camera + 602) = (byte)code;
                // Each code halves the size once more: 1600x1200 becomes 800x600 at divider 2 and
                // 400x300 at divider 4. Code 131 sets divider 8 but leaves the 400x300 carried
                // over from the previous pass.
                Assert.True(Module1.UpdateWindowsDivider(camera));
                Assert.Equal(divider, *(int*)((byte*)camera + 832));
                Assert.Equal(width, *(short*)((byte*)camera + 592));
                Assert.Equal(height, *(short*)((byte*)camera + 594));
            }
            // A request within the scaled area, or covering the whole sensor.
            *((byte*)camera + 602) = 129;
            *(int*)((byte*)camera + 784) = 640;
            *(int*)((byte*)camera + 788) = 480;
            Module1.UpdateWindowsDivider(camera);
            // 640x480 fits inside the 800x600 that divider 2 would give, so the divider falls to
            // 1.
            Assert.Equal(1, *(int*)((byte*)camera + 832));
            *((byte*)camera + 602) = 130;
            *(int*)((byte*)camera + 784) = 1600;
            *(int*)((byte*)camera + 788) = 1200;
            Module1.UpdateWindowsDivider(camera);
            Assert.Equal(4, *(int*)((byte*)camera + 832));
        }
    }

    [Fact]
    public void SupportedSizeAndH264ResolutionModes()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            short* size = (short*)native.Bytes(4);
            *(int*)((byte*)camera + 764) = 1920;
            *(int*)((byte*)camera + 768) = 1080;
            // With the int at 712 zero, the size at 764 and 768 comes back whole; setting it to 1
            // halves it, turning 1920x1080 into 960x540.
            Module1.GetSupportedSize(camera, (s_QSR_Size*)size);
            Assert.Equal((1920, 1080), (size[0], size[1]));
            *(int*)((byte*)camera + 712) = 1;
            Module1.GetSupportedSize(camera, (s_QSR_Size*)size);
            Assert.Equal((960, 540), (size[0], size[1]));

            CqhValdaRenH264Camera* h264 = native.New<CqhValdaRenH264Camera>();
            Module1.SetMaxResolution(h264, 1920, 1080);
            // Against a 1920x1080 maximum, the expected modes run from 128 for the full size to
            // 131 for 640x480. The size is stored unchanged at 592 and 594 and the mode at 602,
            // and GetH264ResolutionMode must agree with that mode.
            foreach (var (width, height, mode) in new[] { (1920, 1080, 128), (1400, 1000, 129), (1280, 720, 130), (640, 480, 131) })
            {
                Module1.SetH264Resolution(h264, (ushort)width, (ushort)height);
                Assert.Equal((width, height), (*(ushort*)((byte*)h264 + 592), *(ushort*)((byte*)h264 + 594)));
                Assert.Equal(mode, *((byte*)h264 + 602));
                Assert.Equal(mode, Module1.GetH264ResolutionMode(h264, (ushort)width, (ushort)height));
            }
        }
    }

    [Fact]
    public void PictureFactorsAndAdjustView()
    {
        using (Native native = new Native())
        {
            int* settings = (int*)native.Bytes(16);
            // All three ints at indexes 1 to 3 get the same value, so this checks each factor's
            // mapping, not which int it reads. The points fit brightness 0.6 + v/320, contrast
            // 1.38 + v/100 and saturation 1 + v/128; at 127 the brightness is 0.6 + 0.396875 =
            // 0.996875.
            foreach (var (value, brightness, contrast, saturation) in new[] { (0, 0.6, 1.38, 1.0), (-128, 0.2, 0.1, 0.0), (127, 0.996875, 2.65, 1.9921875) })
            {
                settings[1] = value;
                settings[2] = value;
                settings[3] = value;
                Assert.Equal(brightness, Module1.GetBrightnessFactor((s_QS_PictureSettings*)settings, false), 0.00001);
                Assert.Equal(contrast, Module1.GetContrastFactor((s_QS_PictureSettings*)settings, false), 0.00001);
                Assert.Equal(saturation, Module1.GetSaturationFactor((s_QS_PictureSettings*)settings, false), 0.00001);
            }
        }

        uint x = 9, y = 9, width = 9, height = 9;
        // The expected sizes match the largest area of the given ratio inside the first two
        // arguments: 800/2 = 400 fits under 600, and at ratio 1 the height limits 400x300 to
        // 300x300.
        Module1.AdjustView(800, 600, &x, &y, &width, &height, 1920, 1080, 2f, false, true);
        Assert.Equal((0u, 0u, 800u, 400u), (x, y, width, height));
        Module1.AdjustView(400, 300, &x, &y, &width, &height, 1920, 1080, 1f, false, true);
        Assert.Equal((300u, 300u), (width, height));
        Module1.AdjustView(800, 600, &x, &y, &width, &height, 320, 240, 2f, true, false);
        Assert.Equal((800u, 600u), (width, height));
        // A first argument of 0 zeroes all four outputs, even though they still hold the previous
        // call's values.
        Module1.AdjustView(0, 600, &x, &y, &width, &height, 320, 240, 2f, true, true);
        Assert.Equal((0u, 0u, 0u, 0u), (x, y, width, height));
    }

    [Fact]
    public void PresenceAndH264StreamLiveness()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            void* presenceEvent = Module1.CreateEventA(null, 1, 0, null);
            *(void**)((byte*)camera + 676) = presenceEvent;
            // The pointer at 676 is an event created with initial state 0. Presence reads false
            // until UpdatePresencePingTime is called, and the zero-timeout wait in between returns
            // 0.
            Assert.False(Module1.IsPresenceAlive(camera));
            Assert.Equal(0u, Module1.WaitForSingleObject(presenceEvent, 0u));
            Module1.UpdatePresencePingTime(camera);
            Assert.True(Module1.IsPresenceAlive(camera));

            CqhValdaRenH264Camera* h264 = native.New<CqhValdaRenH264Camera>();
            long now = (long)Module1.QSR_GetTickCount();
            // The state is at 1124 and the last time at 1208. States 1 and 2 count as alive even
            // with time 0, state 3 only while the last time is now rather than 6000 ticks back,
            // and state 0 not at all here.
            foreach (var (state, lastTime, alive) in new[] { (1, 0L, true), (2, 0L, true), (3, now, true), (3, now - 6000, false), (0, now, false) })
            {
                *(int*)((byte*)h264 + 1124) = state;
                *(long*)((byte*)h264 + 1208) = lastTime;
                Assert.Equal(alive, Module1.IsH264StreamAlive(h264));
            }
        }
    }

    [Fact]
    public void StreamSlotsShiftLeft()
    {
        using (Native native = new Native())
        {
            CqhValdaRenH264Camera* h264 = native.New<CqhValdaRenH264Camera>();
            int* slots = (int*)((byte*)h264 + 1256);
            slots[0] = 1; slots[1] = 0; slots[2] = 3; slots[3] = 4;
            // The expected arrays show the first zero slot dropped, or slot 0 when no slot is
            // zero. The rest move left and the last slot keeps its value.
            Module1.ShiftStreamSlotsLeft(h264, 3);
            Assert.Equal(new[] { 1, 3, 4, 4 }, new[] { slots[0], slots[1], slots[2], slots[3] });

            slots[0] = 1; slots[1] = 2; slots[2] = 3; slots[3] = 4;
            Module1.ShiftStreamSlotsLeft(h264, 3);
            Assert.Equal(new[] { 2, 3, 4, 4 }, new[] { slots[0], slots[1], slots[2], slots[3] });
        }
    }
}
