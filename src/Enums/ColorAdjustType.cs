using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Color Adjust Types.
    /// </summary>
    public enum ColorAdjustType
    {
        /// <summary>
        /// Change image color in specific range.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "color")]
        Color,
        /// <summary>
        /// Change image gamma in specific range.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "gama")]
        Gamma,
        /// <summary>
        /// Change image brighness in specific range.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "brightness")]
        Brightness,
        /// <summary>
        /// Change image contrast in specific range.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "contrast")]
        Contrast
    }
}
