using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;


namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Overlay Image Positions.
    /// </summary>
    public enum OverlayImagePosition
    {
        /// <summary>
        /// Top Left Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "top_left")]
        TopLeft,
        /// <summary>
        /// Top Right Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "top_right")]
        TopRight,
        /// <summary>
        /// Center Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "center")]
        Center,
        /// <summary>
        /// Bottom Left Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "bottom_left")]
        BottomLeft,
        /// <summary>
        /// Bottom Right Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "bottom_right")]
        BottomRight,
        /// <summary>
        /// Overlay Image on Custom Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "custom")]
        Custom,
        /// <summary>
        /// Default Position.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "default")]
        Default
    }
}
