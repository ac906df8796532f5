using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Represents the Color Format Model of an image.
    /// </summary>
    public enum ColorModel
    {
        /// <summary>
        /// Represents Hue, Saturation and Brighntess values separately from 0 to 255.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "hsb")]
        HSB,
        /// <summary>
        /// Represents Red, Green and Blue values separately from 0 to 255.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "rgb")]
        RGB
    }
}
