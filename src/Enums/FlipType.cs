using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Enumuration to flip types.
    /// </summary>
    public enum FlipType
    {
        /// <summary>
        /// Flip Horizontally.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "horizontal")]
        Horizontal,
        /// <summary>
        /// Flip Vertically.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "vertical")]
        Vertical
    }
}
