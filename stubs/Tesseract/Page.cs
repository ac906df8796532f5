// Stand-in for the Tesseract .NET wrapper's Page: the results of one image set on a TesseractEngine (libtesseract.so.5).
using System;

namespace Tesseract
{
    public class Page : IDisposable
    {
        private TesseractEngine _engine;
        private bool _recognized;

        internal Page(TesseractEngine engine)
        {
            _engine = engine;
        }

        public string GetText()
        {
            Recognize();
            return Native.TakeText(Native.TessBaseAPIGetUTF8Text(_engine.Handle)) ?? string.Empty;
        }

        public ResultIterator GetIterator()
        {
            Recognize();
            return new ResultIterator(Native.TessBaseAPIGetIterator(_engine.Handle));
        }

        // The binarised image Tesseract works on; with a region set, that region only.
        public Pix GetThresholdedImage()
        {
            var handle = Native.TessBaseAPIGetThresholdedImage(_engine.Handle);
            if (handle == IntPtr.Zero) throw new TesseractException("Failed to get the thresholded image.");
            return new Pix(handle);
        }

        private void Recognize()
        {
            if (_recognized) return;
            if (Native.TessBaseAPIRecognize(_engine.Handle, IntPtr.Zero) != 0) throw new TesseractException("Failed to recognise the image.");
            _recognized = true;
        }

        public void Dispose()
        {
            if (_engine == null) return;
            _engine.ReleasePage(this);
            _engine = null;
        }
    }
}
