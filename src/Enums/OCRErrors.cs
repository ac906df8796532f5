namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// OCR plugin related errors.
    /// </summary>
    public enum OCRErrors
    {
        /// <summary>
        /// File not exists
        /// </summary>
        FileNotExist = 7004,

        /// <summary>
        /// Image not loaded.
        /// </summary>
        ImageNotLoaded = 33800,

        /// <summary>
        /// Invalid page number.
        /// </summary>
        InvalidPageNo = 33801,

        /// <summary>
        /// Incorrect region.
        /// </summary>
        IncorrectRegion = 33802,

        /// <summary>
        /// GhostScript is not installed.
        /// </summary>
        GhostScriptNotInstalled = 33803,

        /// <summary>
        /// OCR failed.
        /// </summary>
        OcrFailed = 33804
    }
}
