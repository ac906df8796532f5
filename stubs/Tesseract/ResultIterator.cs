// Stand-in for the Tesseract .NET wrapper's ResultIterator: a TessResultIterator of libtesseract.so.5.
// A page without text has no iterator: then it iterates over nothing.
using System;

namespace Tesseract
{
    public class ResultIterator : IDisposable
    {
        private IntPtr _handle;
        private IntPtr _pageIterator;

        internal ResultIterator(IntPtr handle)
        {
            _handle = handle;
            if (handle != IntPtr.Zero) _pageIterator = Native.TessResultIteratorGetPageIterator(handle);
        }

        public void Begin()
        {
            if (_pageIterator != IntPtr.Zero) Native.TessPageIteratorBegin(_pageIterator);
        }

        public bool Next(PageIteratorLevel level)
        {
            return _pageIterator != IntPtr.Zero && Native.TessPageIteratorNext(_pageIterator, (int)level) != 0;
        }

        // Moves to the next element, unless the iterator is at the final element of the current level.
        public bool Next(PageIteratorLevel level, PageIteratorLevel element)
        {
            if (_pageIterator == IntPtr.Zero) return false;
            if (Native.TessPageIteratorIsAtFinalElement(_pageIterator, (int)level, (int)element) != 0) return false;
            return Next(element);
        }

        public string GetText(PageIteratorLevel level)
        {
            if (_handle == IntPtr.Zero) return null;
            return Native.TakeText(Native.TessResultIteratorGetUTF8Text(_handle, (int)level));
        }

        public bool TryGetBoundingBox(PageIteratorLevel level, out Rect bounds)
        {
            bounds = default(Rect);
            if (_pageIterator == IntPtr.Zero) return false;
            if (Native.TessPageIteratorBoundingBox(_pageIterator, (int)level, out var left, out var top, out var right, out var bottom) == 0) return false;
            bounds = new Rect(left, top, right - left, bottom - top);
            return true;
        }

        public void Dispose()
        {
            if (_handle == IntPtr.Zero) return;
            Native.TessResultIteratorDelete(_handle);
            _handle = IntPtr.Zero;
            _pageIterator = IntPtr.Zero;
        }
    }
}
