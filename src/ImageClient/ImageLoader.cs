using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BelveNex.Plugins.OCR.Actions;
using Tesseract;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.ImageClient
{
    /// <summary>
    /// Loads the pages of an image file, each page of a multi-page TIFF, for the OCR engine.
    /// </summary>
    public static class ImageLoader
    {
        /// <summary>
        /// Returns the number of pages of the image file.
        /// </summary>
        /// <param name="path">The image file.</param>
        public static int GetPageCount(string path)
        {
            using (var image = Load(path))
                return PageCount(image);
        }

        /// <summary>
        /// Returns a page of the image file, counted from 1.
        /// </summary>
        /// <param name="path">The image file.</param>
        /// <param name="pageNo">The page number.</param>
        public static Pix GetPage(string path, int pageNo)
        {
            using (var image = Load(path))
            using (var stream = new MemoryStream())
            {
                // Pages are counted from 1, and the range is checked before any frame is selected.
                if (pageNo < 1 || pageNo > PageCount(image))
                    throw new ActivityException(OCRErrors.InvalidPageNo, R.ErrorInvalidPageNo);
                // Frame indexes start at 0, and the first frame is already active after loading.
                if (pageNo > 1) image.SelectActiveFrame(FrameDimension.Page, pageNo - 1);
                // Only the active frame is encoded, so the engine gets just the chosen page.
                image.Save(stream, ImageFormat.Png);
                return Pix.LoadFromMemory(stream.ToArray());
            }
        }

        /// <summary>
        /// Formats without a page dimension, such as PNG or JPEG, count as one page.
        /// </summary>
        private static int PageCount(Image image)
            => image.FrameDimensionsList.Contains(FrameDimension.Page.Guid) ? image.GetFrameCount(FrameDimension.Page) : 1;

        private static Image Load(string path)
        {
            if (!File.Exists(path)) throw new ActivityException(OCRErrors.FileNotExist, R.ErrorFileNotExist);
            try
            {
                return Image.FromFile(path);
            }
            catch (Exception)
            {
                // Any load failure is reported as the same error.
                throw new ActivityException(OCRErrors.ImageNotLoaded, R.ErrorImageNotLoaded);
            }
        }
    }
}
