using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Resize Types.
    /// </summary>
    public enum ResizeType
    {
        /// <summary>
        /// Resize by Height/Width.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "dimension")]
        HightWidth,
        /// <summary>
        /// Resize by Percentage.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "percentage")]
        Percentage,
        /// <summary>
        /// Resize by Disk Size.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "file_size")]
        DiskSize
    }
}
