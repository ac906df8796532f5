using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR
{
    /// <summary>
    /// Represents all the supported Page Segmantation Modes for OCR Engine.
    /// </summary>
    public enum PageSegmentationMode
    {
        /// <summary>
        /// + Automatic page segmentation with orientation and script. detection (OSD).
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "auto_osd", Label = "Automatic page segmentation with orientation and script detection. (OSD)", LabelResource = nameof(ResourceClass.EnumAutoOsd))]
        AutoOsd = 1,

        /// <summary>
        /// + Assume a single column of text of variable sizes.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_column", Label = "Assume a single column of text of variable sizes.", LabelResource = nameof(ResourceClass.EnumSingleColumn))]
        SingleColumn = 4,

        /// <summary>
        /// Assume a single uniform block of vertically aligned text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_block_vert_text", Label = "Assume a single uniform block of vertically aligned text.", LabelResource = nameof(ResourceClass.EnumSingleBlockVertText))]
        SingleBlockVertText = 5,
        /// <summary>
        /// + Assume a single uniform block of text. (Default.)
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_block", Label = "Assume a single uniform block of text. (Default.)", LabelResource = nameof(ResourceClass.EnumSingleBlock))]
        SingleBlock = 6,
        /// <summary>
        /// + Treat the image as a single text line.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_line", Label = "Treat the image as a single text line.", LabelResource = nameof(ResourceClass.EnumSingleLine))]
        SingleLine = 7,
        /// <summary>
        /// + Treat the image as a single word.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_word", Label = "Treat the image as a single word.", LabelResource = nameof(ResourceClass.EnumSingleWord))]
        SingleWord = 8,
        /// <summary>
        /// + Treat the image as a single word in a circle.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "circle_word", Label = "Treat the image as a single word in a circle.", LabelResource = nameof(ResourceClass.EnumCircleWord))]
        CircleWord = 9,
        /// <summary>
        /// + Treat the image as a single character.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "single_char", Label = "Treat the image as a single character.", LabelResource = nameof(ResourceClass.EnumSingleChar))]
        SingleChar = 10,
        /// <summary>
        /// + Find as much text as possible in no particular order.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "sparse_text", Label = "Find as much text as possible in no particular order.", LabelResource = nameof(ResourceClass.EnumSparseText))]
        SparseText = 11,
        /// <summary>
        /// + Sparse text with orientation and script detection.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "sparse_text_osd", Label = "Sparse text with orientation and script detection.", LabelResource = nameof(ResourceClass.EnumSparseTextOsd))]
        SparseTextOsd = 12,
        /// <summary>
        /// + Treat the image as a single text line, bypassing hacks that are Tesseract-specific.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "raw_line", Label = "Treat the image as a single text line, bypassing hacks that are Tesseract-specific.", LabelResource = nameof(ResourceClass.EnumRawLine))]
        RawLine = 13

    }
}
