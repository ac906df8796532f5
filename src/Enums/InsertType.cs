using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Insert Types.
    /// </summary>
    public enum InsertType
    {
        /// <summary>
        /// Overlay an image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "image")]
        Image,
        /// <summary>
        /// Overlay Text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "text")]
        Text
    }
}
