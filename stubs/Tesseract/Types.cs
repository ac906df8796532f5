// Stand-in for the Tesseract .NET wrapper: its enums (numbered as in Tesseract's C API), Rect and TesseractException.
using System;

namespace Tesseract
{
    public enum EngineMode
    {
        TesseractOnly = 0,
        LstmOnly = 1,
        TesseractAndLstm = 2,
        Default = 3
    }

    public enum PageSegMode
    {
        OsdOnly = 0,
        AutoOsd = 1,
        AutoOnly = 2,
        Auto = 3,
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

    public enum PageIteratorLevel
    {
        Block = 0,
        Para = 1,
        TextLine = 2,
        Word = 3,
        Symbol = 4
    }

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
        public int X2 => X1 + Width;
        public int Y2 => Y1 + Height;
    }

    public class TesseractException : Exception
    {
        public TesseractException(string message) : base(message) { }
    }
}
