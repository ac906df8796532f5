/*
 * Holds one recognized word with its page, line and word indices, its text, and a bounding box
 * given as top, left, width and height.
 */
namespace BelveNex.Plugins.OCR.Constructs
{
    public class WordConstruct
    {
        public int PageIndex { get; set; }
        public int LineIndex { get; set; }
        public int WordIndex { get; set; }
        public string Text { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
