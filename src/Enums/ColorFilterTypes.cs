using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Color Filter Types.
    /// </summary>
    public enum ColorFilterTypes
    {
        /// <summary>
        /// Remove Red from image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "red")]
        Red,
        /// <summary>
        /// Remove Green from image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "green")]
        Green,
        /// <summary>
        /// Remove Blue from image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "blue")]
        Blue
    }
}
