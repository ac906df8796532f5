using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Capture Types.
    /// </summary>
    public enum CaptureType
    {
        /// <summary>
        /// Capture Primary Screen.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "primary")]
        PrimaryScreen,
        /// <summary>
        /// Capture Virtual Screen.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "virtual")]
        VirtualScreen,
        /// <summary>
        /// Capture active window.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "active_window")]
        ActiveWindow,
        /// <summary>
        /// Capture specific desktop.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "specified_desktop")]
        SpecifiedDesktop,
        /// <summary>
        /// Capture specified area of desktop.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "region")]
        SpecifiedRegion
    }
}
