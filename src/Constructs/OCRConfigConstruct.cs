/*
 * Carries OCR settings as plain properties; the Tesseract client reads Languages to choose and
 * fetch language models, and reads ExactCopy to decide whether line breaks survive in returned
 * text.
 */
using System.Collections.Generic;

namespace BelveNex.Plugins.OCR.Constructs
{
    public class OCRConfigConstruct
    {
        public int PageNo { get; set; }
        public int Scale { get; set; }
        public List<string> Languages { get; set; }
        public bool ExactCopy { get; set; }
        public bool InvertImage { get; set; }
        public bool UseICR { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public PageSegmentationMode PageSegMode { get; set; }
    }
}
