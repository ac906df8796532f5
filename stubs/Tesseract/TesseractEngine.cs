// Stand-in for the Tesseract .NET wrapper's TesseractEngine: one TessBaseAPI of Debian's libtesseract.so.5.
using System;

namespace Tesseract
{
    public class TesseractEngine : IDisposable
    {
        internal IntPtr Handle { get; private set; }
        private Page _page;

        // datapath is the folder that holds <language>.traineddata (Tesseract 5 takes it as it is).
        public TesseractEngine(string datapath, string language, EngineMode engineMode)
        {
            Handle = Native.TessBaseAPICreate();
            if (Handle == IntPtr.Zero) throw new TesseractException("Failed to create the Tesseract engine.");
            if (Native.TessBaseAPIInit2(Handle, Native.ToUtf8(datapath), Native.ToUtf8(language), (int)engineMode) != 0)
            {
                Native.TessBaseAPIDelete(Handle);
                Handle = IntPtr.Zero;
                throw new TesseractException($"Failed to initialise Tesseract with language '{language}' from '{datapath}'.");
            }
        }

        public Page Process(Pix image, PageSegMode mode) => Process(image, null, mode);

        public Page Process(Pix image, Rect region, PageSegMode mode) => Process(image, (Rect?)region, mode);

        private Page Process(Pix image, Rect? region, PageSegMode mode)
        {
            if (_page != null) throw new InvalidOperationException("Only one page can be processed at a time: dispose the previous page first.");

            Native.TessBaseAPISetPageSegMode(Handle, (int)mode);
            Native.TessBaseAPISetImage2(Handle, image.Handle);
            if (region.HasValue)
                Native.TessBaseAPISetRectangle(Handle, region.Value.X1, region.Value.Y1, region.Value.Width, region.Value.Height);
            _page = new Page(this);
            return _page;
        }

        internal void ReleasePage(Page page)
        {
            if (_page != page) return;
            _page = null;
            Native.TessBaseAPIClear(Handle);
        }

        public void Dispose()
        {
            if (Handle == IntPtr.Zero) return;
            Native.TessBaseAPIDelete(Handle);
            Handle = IntPtr.Zero;
            _page = null;
        }
    }
}
