namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Screen capture errors.
    /// </summary>
    public enum ScreenCaptureError
    {
        /// <summary>
        /// Values are explicit and not in declaration order, as 28022 sits above 28021. Moving a
        /// member keeps its number, so pick new codes by value.
        /// </summary>
        FileNotExist = 28010,
        FileAlreadyExist = 28022,
        DesktopNotFound = 28021,
        /// <summary>
        /// Directory not exist on given path.
        /// </summary>
        DirectoryNotExist = 28011,
        /// <summary>
        /// User have no right to update file.
        /// </summary>
        AccessDenied = 28012,
        /// <summary>
        /// Integer value required.
        /// </summary>
        IntegerValue = 28013,
        /// <summary>
        /// Value out of range for comapre image residual error.
        /// </summary>
        OutofRange = 28014
    }
}
