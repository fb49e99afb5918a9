using System;
using System.Runtime.InteropServices;
using Xunit;

// The tests share the module's process state and native descriptors: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Zeroed native memory laid out as the driver reads it, freed with the test.
internal sealed unsafe class Native : IDisposable
{
    private readonly System.Collections.Generic.List<IntPtr> _blocks = new System.Collections.Generic.List<IntPtr>();

    public T* New<T>() where T : unmanaged
    {
        return (T*)Bytes(sizeof(T));
    }

    public byte* Bytes(int size)
    {
        // AllocHGlobal leaves memory uninitialised; zeroing gives null pointers and zero counts in
        // every field a test does not set.
        IntPtr block = Marshal.AllocHGlobal(size);
        _blocks.Add(block);
        Module1.memset(block.ToPointer(), 0, (uint)size);
        return (byte*)block;
    }

    public sbyte* Text(string text)
    {
        // The terminator is appended for C strings; characters outside ASCII become '?'.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text + "\0");
        byte* block = Bytes(bytes.Length);
        Marshal.Copy(bytes, 0, (IntPtr)block, bytes.Length);
        return (sbyte*)block;
    }

    /// <summary>
    /// Every pointer handed out dangles after this, so no native object may keep one.
    /// </summary>
    public void Dispose()
    {
        foreach (IntPtr block in _blocks)
        {
            Marshal.FreeHGlobal(block);
        }
    }
}
