using BelveNex.Utilities.UI.Attributes;

using ResourceClass = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// Defines Filter Types.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Grayscale image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "gray_scale")]
        GrayScale,
        /// <summary>
        /// Invert image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "invert")]
        Invert,
        /// <summary>
        /// Sharpen image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "sharpen")]
        Sharpen,
        /// <summary>
        /// Smooth image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "smooth")]
        Smooth,
        /// <summary>
        /// Apply Gaussian Blur filter in image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "gaussian_blur")]
        GaussianBlur,
        /// <summary>
        /// Apply Mean removal filter in image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "mean_removal")]
        MeanRemoval,
        /// <summary>
        /// Apply Emboss Laplacian filter in image.
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(ResourceClass), Parameter = "emboss_laplacian")]
        EmbossLaplacian
    }
}
