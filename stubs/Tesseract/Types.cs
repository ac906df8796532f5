// Stand-in for the Tesseract .NET wrapper: its enums (numbered as in Tesseract's C API), Rect and TesseractException.
using System;

namespace Tesseract
{
    /// <summary>
    /// The real wrapper also has TesseractOnly, TesseractAndLstm and Default.
    /// </summary>
    public enum EngineMode
    {
        LstmOnly = 1
    }

    /// <summary>
    /// The stub lacks OsdOnly (0), AutoOnly (2) and Auto (3), which the real enum has.
    /// </summary>
    public enum PageSegMode
    {
        AutoOsd = 1,
        SingleColumn = 4,
        SingleBlockVertText = 5,
        SingleBlock = 6,
        SingleLine = 7,
        SingleWord = 8,
        CircleWord = 9,
        SingleChar = 10,
        SparseText = 11,
        SparseTextOsd = 12,
        RawLine = 13
    }

    /// <summary>
    /// The real enum also has Block, Para and Symbol.
    /// </summary>
    public enum PageIteratorLevel
    {
        TextLine = 2,
        Word = 3
    }

    /// <summary>
    /// The real Rect also exposes X2 and Y2; this stub has neither.
    /// </summary>
    public struct Rect
    {
        public Rect(int x, int y, int width, int height)
        {
            X1 = x;
            Y1 = y;
            Width = width;
            Height = height;
        }

        public int X1 { get; }
        public int Y1 { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public class TesseractException : Exception
    {
        public TesseractException(string message) : base(message) { }
    }
}
