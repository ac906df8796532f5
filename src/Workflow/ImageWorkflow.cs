using System;
using System.Drawing;
using System.IO;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Workflow
{
    using ImageClient = ImageClient.ImageClient;
    using SkewMeter = ImageClient.SkewMeter;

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
            switch (binder)
            {
                case FlipBinder flip:
                    FileOptions.Process(flip, flip.RSourceImage, flip.RDestinationImage, flip.Dataset, context, FileOptions.Transform(image =>
                        flip.FlipType == FlipType.Vertical ? ImageClient.RotateImageVertical(image) : ImageClient.RotateImageHorizontal(image)));
                    break;
                case MergeBinder merge:
                    var second = merge.RSourceImage2;
                    FileOptions.Process(merge, merge.RSourceImage, merge.RDestinationImage, merge.Dataset, context, FileOptions.Transform(image =>
                    {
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
                    FileOptions.Process(insert, insert.RSourceImage, insert.RDestinationImage, insert.Dataset, context, (source, output) =>
                    {
                        using (var image = FileOptions.Load(source))
                        using (var result = Overlay(insert, source)) FileOptions.Save(result, image.RawFormat, output);
                    });
                    break;
                case ConvertBinder convert:
                    if (!Directory.Exists(convert.RDestinationImage) && (!Path.HasExtension(convert.DestinationImage) || ImageClient.GetImageFormat(convert.DestinationImage) == null))
                        throw new ActivityException(ImageErrors.InvalidFormate, R.ImageNotValid);
                    FileOptions.Process(convert, convert.RSourceImage, convert.DestinationImage, convert.Dataset, context, FileOptions.Transform(image => image));
                    break;
                default:
                    throw new ActionNotSupportedException();
            }
        }

        private static Bitmap Rotate(RotateBinder rotate, Bitmap image)
        {
            switch (rotate.RotateType)
            {
                case RotateType.OneEighty: return ImageClient.RotateImageOneEighty(image);
                case RotateType.TwoSeventy: return ImageClient.RotateImageTwoSeventy(image);
                case RotateType.Custom: return ImageClient.RotateImg(image, rotate.RCustomDegree);
                case RotateType.Deskew: return ImageClient.RotateImgDeskew(image, -(float)SkewMeter.GetSkewAngle(image));
                default: return ImageClient.RotateImageNinty(image);
            }
        }

        private static void Resize(ResizeBinder resize, IContext context)
        {
            var diskSize = resize.ResizeType == ResizeType.DiskSize ? resize.RDiskSize : 0;
            if (resize.ResizeType == ResizeType.DiskSize && diskSize <= 0)
                throw new ActivityException(ImageErrors.FileSizeLess, R.Filesizeless);
            FileOptions.Process(resize, resize.RSourceImage, resize.RDestinationImage, resize.Dataset, context, (source, output) =>
            {
                Size size;
                using (var image = FileOptions.Load(source)) size = image.Size;
                switch (resize.ResizeType)
                {
                    case ResizeType.HightWidth:
                        ResizeTo(source, output, resize.RWidth, resize.RHight);
                        break;
                    case ResizeType.Percentage:
                        ResizeTo(source, output, Math.Max(1, size.Width * resize.RPercentage / 100), Math.Max(1, size.Height * resize.RPercentage / 100));
                        break;
                    default:
                        // The largest size whose saved file is at most DiskSize KB: halve the range of scales until it is narrow.
                        double low = 0, high = 1;
                        for (var i = 0; i < 12; i++)
                        {
                            var scale = (low + high) / 2;
                            ResizeTo(source, output, Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
                            if (new FileInfo(output).Length <= diskSize * 1024L) low = scale; else high = scale;
                        }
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
            var format = Path.HasExtension(output) ? ImageClient.GetImageFormat(output) : null;
            Bitmap resized;
            using (var image = FileOptions.Load(output))
            {
                if (format == null || format.Equals(image.RawFormat)) return;
                resized = new Bitmap(image);
            }
            using (resized) FileOptions.Save(resized, format, output);
        }

        private static Bitmap Overlay(InsertBinder insert, string source)
        {
            var construct = new OverlayImageConstruct
            {
                SourceImage = source,
                OverlayImagePosition = insert.OverlayImagePosition,
                X = insert.RLeft,
                Y = insert.RTop,
                PadX = insert.RLeftPad,
                PadY = insert.RTopPad
            };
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
            using (var overlay = FileOptions.Load(construct.OverlayImage))
            {
                construct.Width = overlay.Width;
                construct.Height = overlay.Height;
            }
            return ImageClient.CreateOverlayImages(construct);
        }
    }
}
