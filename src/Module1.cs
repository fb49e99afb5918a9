/*
 * Holds the module's startup and several driver helpers. The static constructor runs Initialize on
 * a language-support object and destroys that object even if Initialize throws. Application-data
 * parsing pins the bytes and wraps them in a CMemoryBitstream through BitstreamInitialize. It then
 * counts length-prefixed fields until the byte position at offset 4 reaches the length or a read
 * returns null. The presence ping time is refreshed only if at least one field was read.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    static unsafe Module1()
    {
        CrtImplementationDetails.LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        try
        {
            Initialize(&languageSupport);
        }
        finally
        {
            DestructLanguageSupport(&languageSupport);
        }
    }

    /// <summary>
    /// The code goes into the compression word at offset 8 of a scratch state, cut to 16 bits, so
    /// 65632 would be read as 96.
    /// </summary>
    internal static unsafe int GetQualityFromCompression(int nCompression)
    {
        s_QSR_VideoState videoState;
        *(ushort*)((byte*)&videoState + 8) = (ushort)nCompression;
        return GetValdaRenQuality(&videoState);
    }

    internal static unsafe void ParseApplicationDataFields(CqhValdaRenCamera* _this, byte[] applicationData)
    {
        CMemoryBitstream stream;
        int fields = 0;
        fixed (byte* data = applicationData)
        {
            InitializeBitstream(&stream);
            BitstreamInitialize(&stream, data, (uint)applicationData.Length);
            while (*(uint*)((byte*)&stream + 4) < (uint)applicationData.Length && ReadLengthPrefixedBytes(_this, &stream) != null)
            {
                fields++;
            }
        }
        if (fields > 0)
        {
            UpdatePresencePingTime(_this);
        }
    }

    public static unsafe partial void BitstreamInitialize(CMemoryBitstream* _this, byte* data, uint length)
    {
        InitializeBitstream(_this);
        *(uint*)_this = length;
        *(byte**)((byte*)_this + 12) = data;
    }

    /// <summary>
    /// Reads the most significant bit first, advancing one bit per step: reading 3 bits from 0xA0
    /// yields binary 101, that is 5. Bits past the length read as 0 but still advance the position.
    /// </summary>
    public static unsafe partial uint BitstreamReadBits(CMemoryBitstream* _this, uint numberOfBits)
    {
        uint value = 0u;
        for (uint index = 0u; index < numberOfBits; index++)
        {
            uint bytePosition = *(uint*)((byte*)_this + 4);
            uint bitPosition = *(uint*)((byte*)_this + 8);
            uint bit = 0u;
            if (bytePosition < *(uint*)_this)
            {
                bit = (uint)((*(byte**)((byte*)_this + 12))[bytePosition] >> (int)(7u - bitPosition)) & 1u;
            }
            value = (value << 1) | bit;
            *(uint*)((byte*)_this + 4) = bytePosition + (bitPosition + 1u) / 8u;
            *(uint*)((byte*)_this + 8) = (bitPosition + 1u) % 8u;
        }
        return value;
    }

    /// <summary>
    /// Writes only the first four characters, one base64 group. One to three source bytes fill it
    /// exactly, so "Ma" gives "TWE=", and longer input keeps just its first group.
    /// </summary>
    internal static unsafe void EncodeBase64Block(byte* src, uint srclen, byte* dst)
    {
        byte[] bytes = new byte[srclen];
        Marshal.Copy((IntPtr)src, bytes, 0, (int)srclen);
        string encoded = Convert.ToBase64String(bytes);
        for (int index = 0; index < 4; index++)
        {
            dst[index] = (byte)encoded[index];
        }
    }

    /// <summary>
    /// Host, user name and password each get a 256-byte field at offsets 4, 260 and 516. The last
    /// field ends at 772, below the 10000 stored at 776.
    /// </summary>
    internal static unsafe CqhValdaRenHttpClient* ConstructValdaRenHttpClient(CqhValdaRenHttpClient* _this, sbyte* host, sbyte* UserName, sbyte* Password)
    {
        strcpy_s((sbyte*)_this + 4, 256u, host);
        strcpy_s((sbyte*)_this + 260, 256u, UserName);
        strcpy_s((sbyte*)_this + 516, 256u, Password);
        *(int*)((byte*)_this + 776) = 10000;
        SetLastErrorMessage(_this, null);
        return _this;
    }
}
