using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Represents position in coordinates where needed image found on primary screen.
    /// </summary>
    public enum SearchBitmapPosition
    {
        /// <summary>
        /// Capture center point of the needed image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "center")]
        Center,
        /// <summary>
        /// Capture top-left point of the needed image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "top_left")]
        TopLeft
    }
}
