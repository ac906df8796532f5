using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Enumuration to rotate types.
    /// </summary>
    public enum RotateType
    {
        /// <summary>
        /// Rotate by 90 degree clock wise.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelRotateNinty), Parameter = "90")]
        Ninty,
        /// <summary>
        /// Rotate by 180 degree.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelRotateOneEighty), Parameter = "180")]
        OneEighty,
        /// <summary>
        /// Rotate by 90 degree counter clock wise.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), LabelResource = nameof(ResourceClass.EnumLabelRotateTwoSeventy), Parameter = "-90")]
        TwoSeventy,
        /// <summary>
        /// Rotate by given degree.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "custom")]
        Custom,
        /// <summary>
        /// Deskew the image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "deskew")]
        Deskew
    }
}
