/*
 * Checks b64_encode's output and size limit, presence after parsing application data, the
 * high-resolution timer, GmTime64 and the C-string helpers on Native buffers.
 */
using System.Text;
using System.Threading;
using Xunit;

public unsafe class DataTests
{
    [Fact]
    public void B64EncodeEncodesGroupsWithPadding()
    {
        byte* dst = stackalloc byte[8];
        foreach (var (text, expected) in new[] { ("M", "TQ=="), ("Ma", "TWE="), ("Man", "TWFu"), ("Many", "TWFueQ==") })
        {
            byte[] src = Encoding.ASCII.GetBytes(text);
            fixed (byte* source = src)
            {
                // b64_encode returns the count it wrote: "Many" needs 8 characters with ==
                // padding, filling dst exactly.
                int written = Module1.b64_encode(source, (uint)src.Length, dst, 8u);
                Assert.Equal(expected, Encoding.ASCII.GetString(dst, written));
            }
        }
        fixed (byte* source = new byte[] { 77 })
        {
            // A 3-byte limit is too small for the four characters "M" needs, so -1 comes back.
            Assert.Equal(-1, Module1.b64_encode(source, 1u, dst, 3u));
        }
    }

    [Fact]
    public void ApplicationDataWithFieldsReportsPresence()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            Assert.False(Module1.IsPresenceAlive(camera));
            // Extension: a short field (length 2), a long field (1 length byte: 3), zero padding: 3 words.
            byte[] extension = { 0x02, 0xAA, 0xBB, 0x81, 0x03, 0x01, 0x02, 0x03, 0x00, 0x00, 0x00, 0x00 };
            byte[] data = new byte[20 + extension.Length];
            // Byte 19, the last of the 20-byte header, holds the extension length in 4-byte words,
            // here 12 / 4 = 3.
            data[19] = (byte)(extension.Length / 4);
            extension.CopyTo(data, 20);
            // Nineteen bytes, one short of that header, leave presence unset.
            Module1.ParseApplicationData(camera, new byte[19]);
            Assert.False(Module1.IsPresenceAlive(camera));
            Module1.ParseApplicationData(camera, data);
            Assert.True(Module1.IsPresenceAlive(camera));
        }
    }

    [Fact]
    public void TimingAndCStrings()
    {
        long frequency = 0, first = 0, second = 0;
        Module1.hr_freq(&frequency);
        Assert.True(frequency > 0);
        Module1.hr_timer(&first);
        Thread.Sleep(2);
        Module1.hr_timer(&second);
        Assert.True(second > first);

        long instant = 1000000000L;
        int* time = (int*)Module1.GmTime64(&instant);
        // The six ints follow C's struct tm order: seconds, minutes, hours, day of month, month
        // counted from 0 (so 8 is the ninth month) and years since 1900 (here 101).
        Assert.Equal(new[] { 40, 46, 1, 9, 8, 101 }, new[] { time[0], time[1], time[2], time[3], time[4], time[5] });

        using (Native native = new Native())
        {
            sbyte* text = native.Text("get.oid?2.4");
            // strchr and strstr return a pointer into the text at the first match, or null when
            // there is none.
            Assert.Equal("oid?2.4", new string(Module1.strchr(text, 'o')));
            Assert.True(Module1.strchr(text, 'z') == null);
            Assert.Equal("?2.4", new string(Module1.strstr(text, native.Text("?2"))));
            Assert.True(Module1.strstr(text, native.Text("xmp")) == null);

            CppImplementationDetails.CharArray15* shortText = native.New<CppImplementationDetails.CharArray15>();
            // "get.oid" then "?2.4" make 11 characters plus the terminator, which fits in 15
            // bytes. A third append would need 16 bytes, so it returns 34 and leaves the buffer
            // empty.
            Assert.Equal(0, Module1.AppendString(shortText, native.Text("get.oid")));
            Assert.Equal(0, Module1.AppendString(shortText, native.Text("?2.4")));
            Assert.Equal("get.oid?2.4", new string((sbyte*)shortText));
            Assert.Equal(34, Module1.AppendString(shortText, native.Text("?2.4")));
            Assert.Equal("", new string((sbyte*)shortText));

            CppImplementationDetails.CharArray256* longText = native.New<CppImplementationDetails.CharArray256>();
            Assert.Equal(0, Module1.CopyString(longText, text));
            Assert.Equal("get.oid?2.4", new string((sbyte*)longText));
        }
    }
}
