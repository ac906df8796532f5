using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Constants representing formats to convert image file.
    /// </summary>
    public enum ConvertType
    {
        /// <summary>
        /// BitMaP File Format.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "bmp")]
        Bmp,

        /// <summary>
        /// Portable Network Graphics.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "png")]
        Png,

        /// <summary>
        /// Graphics Interchange Format.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "gif")]
        Gif,

        /// <summary>
        /// Joint Photographic Experts Group.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "jpeg")]
        Jpeg,

        /// <summary>
        /// Tagged Image File.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "tiff")]
        Tiff
    }
}
