/*
 * Runs the image actions of a workflow step: Execute picks the work by the binder's type, and most
 * activities hand FileOptions.Process a delegate from a source path to an output path, which
 * FileOptions.Transform builds from a bitmap-to-bitmap function. Flip, merge, crop, rotate,
 * convert, filter and colour adjust differ only in that function, while resize and insert work
 * from the paths. Recognize and capture-screen do not go through Process; they build their own
 * dataset and hand it to the context only when the binder names one. Screen capture runs its
 * checks first and only then calls CaptureArea.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Capture;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Workflow
{
    using ImageClient = ImageClient.ImageClient;
    using SkewMeter = ImageClient.SkewMeter;
    using ConvolutionMatrix = ImageClient.ConvolutionMatrix;
    using ImageFormat = System.Drawing.Imaging.ImageFormat;

    /// <summary>
    /// The runtime of the Image action: does the work of a step's binder through ImageClient and ScreenCaptureClient.
    /// </summary>
    public static class ImageWorkflow
    {
        /// <summary>
        /// Runs the activity whose binder is given.
        /// </summary>
        /// <param name="binder">The step's binder, loaded.</param>
        /// <param name="context">The context that receives the result.</param>
        public static void Execute(GenericBinder binder, IContext context)
        {
            // Dispatch goes by the binder's runtime type; a binder of any type not listed here
            // ends in ActionNotSupportedException.
            switch (binder)
            {
                case FlipBinder flip:
                    // The flip direction is read from the binder inside the lambda, so it applies
                    // to each image that Process transforms.
                    FileOptions.Process(flip, flip.RSourceImage, flip.RDestinationImage, flip.Dataset, context, FileOptions.Transform(image =>
                        flip.FlipType == FlipType.Vertical ? ImageClient.RotateImageVertical(image) : ImageClient.RotateImageHorizontal(image)));
                    break;
                case MergeBinder merge:
                    // The second image's path is read once here; each transformed image is merged
                    // with a fresh load of it.
                    var second = merge.RSourceImage2;
                    FileOptions.Process(merge, merge.RSourceImage, merge.RDestinationImage, merge.Dataset, context, FileOptions.Transform(image =>
                    {
                        // The other image is disposed as soon as the merge returns, so the merged
                        // bitmap is the only thing that outlives this block.
                        using (var other = FileOptions.Load(second))
                            return merge.MergeType == FlipType.Vertical ? ImageClient.MergeTwoImagesVertical(image, other) : ImageClient.MergeTwoImagesHorizontal(image, other);
                    }));
                    break;
                case CropBinder crop:
                    FileOptions.Process(crop, crop.RSourceImage, crop.RDestinationImage, crop.Dataset, context, FileOptions.Transform(image =>
                        ImageClient.Crop(image, crop.RLeft, crop.RTop, crop.RWidth, crop.RHight)));
                    break;
                case RotateBinder rotate:
                    FileOptions.Process(rotate, rotate.RSourceImage, rotate.RDestinationImage, rotate.Dataset, context, FileOptions.Transform(image => Rotate(rotate, image)));
                    break;
                case ResizeBinder resize:
                    Resize(resize, context);
                    break;
                case InsertBinder insert:
                    // Overlay builds its result from the source path rather than from a loaded
                    // bitmap, so this case passes the path delegate directly instead of going
                    // through Transform.
                    FileOptions.Process(insert, insert.RSourceImage, insert.RDestinationImage, insert.Dataset, context, (source, output) =>
                    {
                        // The source is loaded here only for its RawFormat, so the overlaid result
                        // is saved in the source's own format.
                        using (var image = FileOptions.Load(source))
                        using (var result = Overlay(insert, source)) FileOptions.Save(result, image.RawFormat, output);
                    });
                    break;
                case ConvertBinder convert:
                    // The destination passes if it is an existing folder, or if it has an
                    // extension that ImageClient maps to a format; a name such as "out" or
                    // "out.xyz" throws before any file is touched.
                    if (!Directory.Exists(convert.RDestinationImage) && (!Path.HasExtension(convert.RDestinationImage) || ImageClient.GetImageFormat(convert.RDestinationImage) == null))
                        throw new ActivityException(ImageErrors.InvalidFormate, R.ImageNotValid);
                    // The identity transform leaves the pixels unchanged, so the only work done is
                    // saving the bitmap to the destination.
                    FileOptions.Process(convert, convert.RSourceImage, convert.RDestinationImage, convert.Dataset, context, FileOptions.Transform(image => image));
                    break;
                case FilterBinder filter:
                    FileOptions.Process(filter, filter.RSourceImage, filter.RDestinationImage, filter.Dataset, context, FileOptions.Transform(image => Filter(filter, image)));
                    break;
                case ColorAdjustBinder adjust:
                    FileOptions.Process(adjust, adjust.RSourceImage, adjust.RDestinationImage, adjust.Dataset, context, FileOptions.Transform(image => Adjust(adjust, image)));
                    break;
                case ImageRecognizeBinder recognize:
                    Recognize(recognize, context);
                    break;
                case CaptureScreenBinder capture:
                    CaptureScreen(capture, context);
                    break;
                default:
                    throw new ActionNotSupportedException();
            }
        }

        private static Bitmap Rotate(RotateBinder rotate, Bitmap image)
        {
            // Any rotate type not listed here, including the plain quarter turn, falls to the
            // ninety-degree rotation.
            switch (rotate.RotateType)
            {
                case RotateType.OneEighty: return ImageClient.RotateImageOneEighty(image);
                case RotateType.TwoSeventy: return ImageClient.RotateImageTwoSeventy(image);
                case RotateType.Custom: return ImageClient.RotateImg(image, rotate.RCustomDegree);
                // The measured skew angle is negated so that the rotation undoes it, e.g. a
                // measured 3° gives a turn of -3°.
                case RotateType.Deskew: return ImageClient.RotateImgDeskew(image, -(float)SkewMeter.GetSkewAngle(image));
                default: return ImageClient.RotateImageNinty(image);
            }
        }

        private static void Resize(ResizeBinder resize, IContext context)
        {
            // For resize types other than DiskSize the limit is 0 and is never read.
            var diskSize = resize.ResizeType == ResizeType.DiskSize ? resize.RDiskSize : 0;
            // A DiskSize limit of zero or less is rejected before Process starts, so no output is
            // written.
            if (resize.ResizeType == ResizeType.DiskSize && diskSize <= 0)
                throw new ActivityException(ImageErrors.FileSizeLess, R.Filesizeless);
            FileOptions.Process(resize, resize.RSourceImage, resize.RDestinationImage, resize.Dataset, context, (source, output) =>
            {
                Size size;
                // Only the size is kept; the image is disposed before ResizeTo reads the same
                // source again.
                using (var image = FileOptions.Load(source)) size = image.Size;
                switch (resize.ResizeType)
                {
                    case ResizeType.HightWidth:
                        ResizeTo(source, output, resize.RWidth, resize.RHight);
                        break;
                    case ResizeType.Percentage:
                        // Integer arithmetic: 1000 px at 33% gives 1000*33/100 = 330, and 2 px at
                        // 10% gives 0, which Math.Max raises to 1.
                        ResizeTo(source, output, Math.Max(1, size.Width * resize.RPercentage / 100), Math.Max(1, size.Height * resize.RPercentage / 100));
                        break;
                    default:
                        // The largest size whose saved file is at most DiskSize KB: full size first (the first scale of 0..2),
                        // then halve the range of scales until it is narrow. The trials go to a temporary file, so the source stays as it is.
                        double low = 0, high = 2;
                        // The trial file takes the output's extension so that ResizeTo saves it in
                        // the same format that the final output will use, and its size is
                        // therefore comparable.
                        var trial = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(output));
                        try
                        {
                            // low < 1 holds after the first trial only if full size failed, so a
                            // full-size file that already fits stops the loop at once. Otherwise
                            // 1000×800 over a 100 KB limit tries 0.5; if that fits, 0.75 comes
                            // next, and so on for up to 13 trials.
                            for (var i = 0; i < 13 && low < 1; i++)
                            {
                                var scale = (low + high) / 2;
                                ResizeTo(source, trial, Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
                                // The limit is in KB: a DiskSize of 100 allows 102,400 bytes.
                                if (new FileInfo(trial).Length <= diskSize * 1024L) low = scale; else high = scale;
                            }
                        }
                        finally
                        {
                            // The trial file is removed even when a resize throws.
                            File.Delete(trial);
                        }
                        // If no trial fitted, low stays 0 and the output becomes 1×1 through
                        // Math.Max.
                        ResizeTo(source, output, Math.Max(1, (int)(size.Width * low)), Math.Max(1, (int)(size.Height * low)));
                        break;
                }
            });
        }

        /// <summary>
        /// Resizes the source into the output through ImageClient.ResizeImage, which keeps the source's format,
        /// then saves the output again in its extension's format when that differs.
        /// </summary>
        private static void ResizeTo(string source, string output, int width, int height)
        {
            ImageClient.ResizeImage(source, output, width, height);
            // Without an extension, or with one ImageClient does not know, the format is null and
            // the file is left as ResizeImage saved it.
            var format = Path.HasExtension(output) ? ImageClient.GetImageFormat(output) : null;
            Bitmap resized;
            using (var image = FileOptions.Load(output))
            {
                if (format == null || format.Equals(image.RawFormat)) return;
                // The pixels are copied into a new bitmap so that the loaded image is disposed
                // before Save writes to the same path.
                resized = new Bitmap(image);
            }
            using (resized) FileOptions.Save(resized, format, output);
        }

        private static Bitmap Overlay(InsertBinder insert, string source)
        {
            // Position and padding are shared by both insert types; the text or image fields are
            // filled in below according to InsertType.
            var construct = new OverlayImageConstruct
            {
                SourceImage = source,
                OverlayImagePosition = insert.OverlayImagePosition,
                X = insert.RLeft,
                Y = insert.RTop,
                PadX = insert.RLeftPad,
                PadY = insert.RTopPad
            };
            // Text inserts draw the string with the binder's font, size, colour and style and
            // never load an overlay file.
            if (insert.InsertType == InsertType.Text)
            {
                construct.OverlayString = insert.ROverlayString;
                construct.Font = insert.RFont;
                construct.Size = insert.RSize;
                construct.Color = insert.RColor;
                construct.MyFontStyle = insert.MyFontStyle;
                return ImageClient.CreateOverlayString(construct);
            }
            construct.OverlayImage = insert.ROverlayImage;
            // The overlay image is opened only to read its width and height, and is disposed
            // before CreateOverlayImages runs.
            using (var overlay = FileOptions.Load(construct.OverlayImage))
            {
                construct.Width = overlay.Width;
                construct.Height = overlay.Height;
            }
            return ImageClient.CreateOverlayImages(construct);
        }

        /// <summary>
        /// The filter's work: GrayScale and Invert through ImageClient, the others as 3×3 kernels through ImageClient.Convolution.
        /// Sharpen adds Sharpness/10 times the Laplacian to the pixel, Smooth mixes Smoothness/10 of each neighbour into it:
        /// a strength of 0 leaves the image as it is.
        /// </summary>
        private static Bitmap Filter(FilterBinder filter, Bitmap image)
        {
            // Factor is the divisor and Offset the value added after the weighted sum; the cases
            // below change them only where the kernel's weights do not sum to 1.
            var kernel = new ConvolutionMatrix(3) { Factor = 1, Offset = 0 };
            switch (filter.FilterType)
            {
                case FilterType.Invert:
                    return ImageClient.Invert(image, filter.InvertAlpha);
                case FilterType.Sharpen:
                    // With RSharp = 5 the weight is 0.5: the four side neighbours get -0.5 and the
                    // centre 3, and the weights still sum to 1, so flat areas keep their colour.
                    var sharp = filter.RSharp / 10.0;
                    kernel.Matrix[0, 1] = kernel.Matrix[1, 0] = kernel.Matrix[1, 2] = kernel.Matrix[2, 1] = -sharp;
                    kernel.Matrix[1, 1] = 1 + 4 * sharp;
                    break;
                case FilterType.Smooth:
                    // With RSmooth = 10 every weight becomes 1 and Factor 9, which is a plain 3×3
                    // mean; smaller values give the centre more weight.
                    var smooth = filter.RSmooth / 10.0;
                    kernel.SetAll(smooth);
                    kernel.Matrix[1, 1] = 1;
                    kernel.Factor = 1 + 8 * smooth;
                    break;
                case FilterType.GaussianBlur:
                    // The weights are 1 2 1 / 2 4 2 / 1 2 1, summing to 16, which Factor divides
                    // out.
                    kernel.SetAll(1);
                    kernel.Matrix[0, 1] = kernel.Matrix[1, 0] = kernel.Matrix[1, 2] = kernel.Matrix[2, 1] = 2;
                    kernel.Matrix[1, 1] = 4;
                    kernel.Factor = 16;
                    break;
                case FilterType.MeanRemoval:
                    // Eight neighbours at -1 and a centre of 9 sum to 1, so flat areas are
                    // unchanged and edges are strengthened.
                    kernel.SetAll(-1);
                    kernel.Matrix[1, 1] = 9;
                    break;
                case FilterType.EmbossLaplacian:
                    kernel.SetAll(-1);
                    // The corners stay at -1 and the sides at 0, so the weights sum to 0; Offset
                    // 127 puts flat areas at mid grey.
                    kernel.Matrix[0, 1] = kernel.Matrix[1, 0] = kernel.Matrix[1, 2] = kernel.Matrix[2, 1] = 0;
                    kernel.Matrix[1, 1] = 4;
                    kernel.Offset = 127;
                    break;
                default:
                    // GrayScale and any filter type not listed here convert through
                    // GrayscaleBySaturation.
                    return ImageClient.GrayscaleBySaturation(image, 0);
            }
            return ImageClient.Convolution(image, kernel);
        }

        /// <summary>
        /// The adjust's work: Color through HSB or RGB as the colour model says, Gamma, Brightness or Contrast.
        /// </summary>
        private static Bitmap Adjust(ColorAdjustBinder adjust, Bitmap image)
        {
            switch (adjust.ColorAdjustType)
            {
                // Gamma, brightness and contrast each take their own binder values; the Color type
                // and any other value fall to the default case.
                case ColorAdjustType.Gamma: return ImageClient.Gamma(image, adjust.RRed, adjust.RGreen, adjust.RBlue);
                case ColorAdjustType.Brightness: return ImageClient.Brightness(image, adjust.RBright);
                case ColorAdjustType.Contrast: return ImageClient.Contrast(image, adjust.RContrast);
                default:
                    return adjust.ColorModel == ColorModel.RGB
                        ? ImageClient.RGB(image, adjust.RRedHSB, adjust.RGreenHSB, adjust.RBlueHSB)
                        : ImageClient.HSB(image, adjust.RHue, adjust.RSaturation, adjust.RBrightnessHSB);
            }
        }

        /// <summary>
        /// The image_recognize's work: searches the needle in each haystack that the file options select and adds a row
        /// File, X, Y (the match's centre or top-left corner) to the dataset for each haystack where it is found.
        /// </summary>
        private static void Recognize(ImageRecognizeBinder recognize, IContext context)
        {
            var haystacks = FileOptions.FindFiles(recognize.RHaystackImage, recognize.IncludeSubFolders, recognize.MatchCase, recognize.ExcludeMask,
                recognize.ExcludeRegularExpression, recognize.HasIfNewerThan ? recognize.IfNewerThan : null,
                recognize.HasIfOlderThan ? recognize.IfOlderThan : null, recognize.AttributesBinder);
            // The binder's tolerance is a percentage: 15 becomes 0.15.
            var tolerance = recognize.RToleranceValue / 100.0;
            // The rows are collected even when no dataset is named, and are then dropped at the
            // end.
            var rows = new Types.DataSet("File", "X", "Y");
            // The needle is loaded once for all haystacks; each haystack is loaded and disposed in
            // turn.
            using (var needle = FileOptions.Load(recognize.RNeedleImage))
                foreach (var file in haystacks)
                {
                    Rectangle match;
                    using (var haystack = FileOptions.Load(file)) match = ImageClient.SearchBitmap(needle, haystack, tolerance);
                    // An empty rectangle means no match, and that file adds no row.
                    if (match.IsEmpty) continue;
                    if (recognize.SearchBitmapPosition == SearchBitmapPosition.TopLeft) rows.AddRow(file, match.X, match.Y);
                    else rows.AddRow(file, match.X + match.Width / 2, match.Y + match.Height / 2);
                }
            if (!string.IsNullOrEmpty(recognize.Dataset)) context.SetDataset(recognize.Dataset, rows);
        }

        /// <summary>
        /// The capture_screen's work: checks the file's format, the overwrite and the folder, captures, and sets the dataset
        /// File, Top, Left, Width, Height of the captured area when one is named.
        /// </summary>
        private static void CaptureScreen(CaptureScreenBinder capture, IContext context)
        {
            var file = capture.RDestinationImage;
            // The format comes from the extension, so a name without one fails the first check.
            var format = Path.HasExtension(file) ? ImageClient.GetImageFormat(file) : null;
            if (format == null) throw new ActivityException(ImageErrors.InvalidFormate, R.ImageNotValid);
            // The checks run in a fixed order (format, then overwrite, then folder), so only the
            // first failure is reported.
            if (File.Exists(file) && !capture.Overwrite) throw new ActivityException(ScreenCaptureError.FileAlreadyExist, R.ErrorFileAlreadyExist);
            // GetFullPath resolves a relative name against the current directory before its folder
            // is checked.
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(file))))
                throw new ActivityException(ScreenCaptureError.DirectoryNotExist, R.ErrorDirectoryNotExist);
            var area = CaptureArea(capture, file, format);
            if (string.IsNullOrEmpty(capture.Dataset)) return;
            var rows = new Types.DataSet("File", "Top", "Left", "Width", "Height");
            // Rows are written as Top, then Left, which follows the dataset's column order and not
            // the rectangle's X, Y order.
            rows.AddRow(file, area.Top, area.Left, area.Width, area.Height);
            context.SetDataset(capture.Dataset, rows);
        }

        /// <summary>
        /// Captures the screen area that the step names into the file and returns that area. Kept apart from the checks
        /// because ScreenCaptureClient needs WPF, which compiling this method may load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Rectangle CaptureArea(CaptureScreenBinder capture, string file, ImageFormat format)
        {
            switch (capture.CaptureType)
            {
                case CaptureType.VirtualScreen:
                    ScreenCaptureClient.CaptureVirtualScreen(file, format);
                    return SystemInformation.VirtualScreen;
                case CaptureType.SpecifiedDesktop:
                    ScreenCaptureClient.CaptureSpecificDesktop(file, format, capture.RDesktop);
                    // These strings are read only after CaptureSpecificDesktop returns, and
                    // int.Parse throws if any of them is not a whole number.
                    return new Rectangle(int.Parse(ScreenCaptureClient.Left), int.Parse(ScreenCaptureClient.Top),
                        int.Parse(ScreenCaptureClient.Width), int.Parse(ScreenCaptureClient.Height));
                case CaptureType.SpecifiedRegion:
                    var region = new Rectangle(capture.RLeft, capture.RTop, capture.RWidth, capture.RHight);
                    ScreenCaptureClient.CaptureSpecificSize(file, format, region);
                    return region;
                case CaptureType.ActiveWindow:
                    WindowRect rect;
                    // The foreground window is taken when this line runs, so it is the window that
                    // is active at capture time.
                    GetWindowRect(GetForegroundWindow(), out rect);
                    // FromLTRB turns edges into a size: left 100 and right 900 give a width of
                    // 800.
                    var window = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
                    ScreenCaptureClient.CaptureSpecificSize(file, format, window);
                    return window;
                default:
                    ScreenCaptureClient.CapturePrimaryScreen(file, format);
                    // Primary screen is the fallback for any capture type not listed here.
                    return Screen.PrimaryScreen.Bounds;
            }
        }

        /// <summary>
        /// Gives the handle of the window that has the focus; CaptureArea passes it straight to
        /// GetWindowRect.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Fills a WindowRect with the window's edges; the marshalled return reports success as a
        /// bool.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out WindowRect rect);

        /// <summary>
        /// user32's RECT: a window's edges in screen coordinates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WindowRect
        {
            /// <summary>
            /// Sequential layout with these four ints in this order matches user32's RECT, so
            /// reordering them would scramble the edges.
            /// </summary>
            public int Left, Top, Right, Bottom;
        }
    }
}
