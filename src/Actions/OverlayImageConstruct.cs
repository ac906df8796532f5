namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// a class that helps you overlay the image
    /// </summary>
    public class OverlayImageConstruct
    {
        /// <summary>
        /// This is OverlayImageConstruct Class Constructor
        /// </summary>
        public OverlayImageConstruct()
        {
            // Every string property starts empty rather than null, so callers can test them with
            // length or equality checks without guarding against null.
            this.SourceImage = string.Empty;
            this.OverlayImage = string.Empty;
            this.OverlayString = string.Empty;
            // Font and Color are kept as plain strings. This constructor does no parsing or
            // validation of them, so any text is accepted until something downstream reads it.
            this.Font = string.Empty;
            this.Color = string.Empty;
        }

        /// <summary>
        /// This property gets or set SourceImage value,
        /// and contain Name of property SourceImage 
        /// </summary>
        public string SourceImage { get; set; }

        /// <summary>
        /// This property gets or set OverlayImage value,
        /// and contain Name of property OverlayImage 
        /// </summary>
        public string OverlayImage { get; set; }

        /// <summary>
        /// This property gets or set OverlayString value,
        /// and contain Name of property OverlayString 
        /// </summary>
        public string OverlayString { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property X 
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property Y 
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property Width 
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property Height 
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property PadX 
        /// </summary>
        public int PadX { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property PadY 
        /// </summary>
        public int PadY { get; set; }

        /// <summary>
        /// This property gets or set Size value,
        /// and contain Name of property Size 
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// This property gets or set Font value,
        /// and contain Name of property Font 
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// This property gets or set Color value,
        /// and contain Name of property Color 
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property OverlayImagePosition 
        /// </summary>
        public OverlayImagePosition OverlayImagePosition
        {
            // This property is not set in the constructor, so it holds its type's default value
            // until a caller assigns it.
            set;
            get;
        }

        /// <summary>
        /// This property gets or set a value,
        /// and contain Name of property MyFontStyle 
        /// </summary>
        public MyFontStyle MyFontStyle
        {
            // This property is also left out of the constructor, so it holds its type's default
            // value until assigned. X, Y, Width, Height, PadX, PadY and Size likewise stay 0
            // unless set.
            set;
            get;
        }
    }
}
