using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Represents font style for text
    /// </summary>
    public enum MyFontStyle
    {
        /// <summary>
        /// Normal text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "regular")]
        Regular,
        /// <summary>
        /// Bold text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "bold")]
        Bold,
        /// <summary>
        /// Italic text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "italic")]
        Italic,
        /// <summary>
        /// Underlined text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "underline")]
        Underline,
        /// <summary>
        /// StrikeOut text.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "strike_out")]
        Strikeout
    }
}
