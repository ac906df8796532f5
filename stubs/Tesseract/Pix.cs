// Stand-in for the Tesseract .NET wrapper's Pix: owns a leptonica PIX* from Debian's liblept.so.5.
using System;
using System.IO;

namespace Tesseract
{
    public class Pix : IDisposable
    {
        internal IntPtr Handle { get; private set; }

        internal Pix(IntPtr handle)
        {
            Handle = handle;
        }

        public static Pix LoadFromMemory(byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException(nameof(bytes));
            var handle = Native.pixReadMem(bytes, (UIntPtr)bytes.Length);
            if (handle == IntPtr.Zero) throw new IOException("Leptonica could not read the image from memory.");
            return new Pix(handle);
        }

        public void Dispose()
        {
            if (Handle == IntPtr.Zero) return;
            var handle = Handle;
            Native.pixDestroy(ref handle);
            Handle = IntPtr.Zero;
        }
    }
}
