using System.Text;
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
                int written = Module1.b64_encode(source, (uint)src.Length, dst, 8u);
                Assert.Equal(expected, Encoding.ASCII.GetString(dst, written));
            }
        }
        fixed (byte* source = new byte[] { 77 })
        {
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
            data[19] = (byte)(extension.Length / 4);
            extension.CopyTo(data, 20);
            Module1.ParseApplicationData(camera, new byte[19]);
            Assert.False(Module1.IsPresenceAlive(camera));
            Module1.ParseApplicationData(camera, data);
            Assert.True(Module1.IsPresenceAlive(camera));
        }
    }
}
