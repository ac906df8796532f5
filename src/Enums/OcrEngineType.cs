using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR
{
    /// <summary>
    /// Represents the supported OCR engines.
    /// </summary>
    public enum OcrEngineType
    {
        /// <summary>
        /// Legacy OCR engine.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "legacy", LabelResource = nameof(ResourceClass.OcrLegacy))]
        Legacy = 0,
        /// <summary>
        /// Tesseract OCR engine.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "tesseract", LabelResource = nameof(ResourceClass.OcrTesseract))]
        Tesseract = 1
    }
}
