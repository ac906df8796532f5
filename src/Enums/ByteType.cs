using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Byte Size Units.
    /// </summary>
    public enum ByteType
    {
        /// <summary>
        /// Size in bytes.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelBytes), Parameter = "bytes")]
        BYTES,
        /// <summary>
        /// Size in kilobytes.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelKB), Parameter = "kb")]
        KB,
        /// <summary>
        /// Size in megabytes.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelMB), Parameter = "mb")]
        MB,
        /// <summary>
        /// Size in gigabytes.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelGB), Parameter = "gb")]
        GB,
    }
}
