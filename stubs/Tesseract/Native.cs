// Stand-in for the Tesseract .NET wrapper: its native layer. P/Invokes Debian's libtesseract.so.5 (C API TessBaseAPI*)
// and liblept.so.5 (leptonica), with strings passed to and from them as UTF-8 by hand.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tesseract
{
    internal static class Native
    {
        /// <summary>
        /// These are bound by fixed shared-library names that the platform resolves from its own
        /// library search path; the public wrapper instead loads the native builds it ships in its
        /// own per-architecture folders.
        /// </summary>
        private const string Tess = "libtesseract.so.5";
        private const string Lept = "liblept.so.5";

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessBaseAPICreate();

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessBaseAPIDelete(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TessBaseAPIInit2(IntPtr handle, byte[] datapath, byte[] language, int oem);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessBaseAPISetPageSegMode(IntPtr handle, int mode);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessBaseAPISetImage2(IntPtr handle, IntPtr pix);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessBaseAPISetRectangle(IntPtr handle, int left, int top, int width, int height);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TessBaseAPIRecognize(IntPtr handle, IntPtr monitor);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessBaseAPIGetUTF8Text(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessBaseAPIGetIterator(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessBaseAPIGetThresholdedImage(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessBaseAPIClear(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessDeleteText(IntPtr text);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessResultIteratorDelete(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessResultIteratorGetPageIterator(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr TessResultIteratorGetUTF8Text(IntPtr handle, int level);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern void TessPageIteratorBegin(IntPtr handle);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TessPageIteratorNext(IntPtr handle, int level);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TessPageIteratorIsAtFinalElement(IntPtr handle, int level, int element);

        [DllImport(Tess, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TessPageIteratorBoundingBox(IntPtr handle, int level, out int left, out int top, out int right, out int bottom);

        [DllImport(Lept, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr pixReadMem(byte[] data, UIntPtr size);

        [DllImport(Lept, CallingConvention = CallingConvention.Cdecl)]
        public static extern void pixDestroy(ref IntPtr pix);

        // A NUL-terminated UTF-8 copy of the string.
        public static byte[] ToUtf8(string s)
        {
            var bytes = Encoding.UTF8.GetBytes(s);
            Array.Resize(ref bytes, bytes.Length + 1);
            return bytes;
        }

        // The NUL-terminated UTF-8 text at ptr, or null for a null pointer.
        public static string FromUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero) return null;
            var length = 0;
            while (Marshal.ReadByte(ptr, length) != 0) length++;
            var bytes = new byte[length];
            Marshal.Copy(ptr, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        // Reads text that Tesseract allocated and frees it.
        public static string TakeText(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero) return null;
            try { return FromUtf8(ptr); }
            finally { TessDeleteText(ptr); }
        }
    }
}
