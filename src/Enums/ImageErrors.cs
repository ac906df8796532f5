namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines image related error numbers
    /// </summary>
    public enum ImageErrors
    {
        /// <summary>
        /// Image Action Not Supported.
        /// </summary>
        ImageActionNotSupported = 7005,
        /// <summary>
        /// File already exists.
        /// </summary>
        FileExist = 7006,
        /// <summary>
        /// File not exists.
        /// </summary>
        FileNotExist = 7007,
        /// <summary>
        /// Size is Grater than max size.
        /// </summary>
        FileSizeGrater = 7008,
        /// <summary>
        /// System failure.
        /// </summary>
        FileSystemFailed = 7009,
        /// <summary>
        /// Size is Less than equals 0.
        /// </summary>
        FileSizeLess = 7010,
        /// <summary>
        /// Folder Not Exists.
        /// </summary>
        FolderNotExist = 7011,
        /// <summary>
        /// File Alread Exist on given path.
        /// </summary>
        FileAlreadyExist = 7012,
        /// <summary>
        /// Source file not exist in destination.
        /// </summary>
        FileNotExistAtDestination = 7013,
        /// <summary>
        /// File already exist and is newer than source.
        /// </summary>
        FileIsNewerThanSource = 7014,
        /// <summary>
        /// Given file is Read Only.
        /// </summary>
        FileIsReadOnly = 7015,
        /// <summary>
        /// Given file is Hidden.
        /// </summary>
        FileIsHidden = 7016,
        /// <summary>
        /// Failed to load image.
        /// </summary>
        ImageFailed = 7017,
        /// <summary>
        /// Invalid image formate.
        /// </summary>
        InvalidFormate = 7018
    }
}
