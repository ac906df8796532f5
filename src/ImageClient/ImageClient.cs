/*
 * Static GDI+ helpers for the OCR plugin that resize, rotate, flip, crop, join, overlay text or
 * pictures on, recolour, filter, invert, grey and search bitmaps, plus a lookup from file
 * extension to ImageFormat. Most helpers take a Bitmap or a file path and return a new bitmap that
 * the caller must dispose; the flips change their argument in place, and Crop disposes the bitmap
 * it is given. RGB, Gamma, Brightness and Contrast only fill 256-entry lookup tables and pass them
 * to Levels, which rewrites a 32bppArgb copy through a locked pointer. Clamp is shared by those
 * tables and by Convolution, whose 3×3 kernel comes from ConvolutionMatrix. The overlay methods
 * read their file paths, sizes and placement from an OverlayImageConstruct.
 */
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Utilities.v11;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BelveNex.Plugins.OCR.ImageClient
{
    public class ImageClient
   {
        /// <summary>
        /// Loads the picture from OriginalImagePath, draws it stretched to Width×Height, and writes
        /// the result to NewImagePath in the source file's own encoder format.
        /// </summary>
        public static void ResizeImage(string OriginalImagePath, string NewImagePath, int Width, int Height)
        {
            Size newsize = new Size(Width, Height);

            // Image.FromFile keeps the source file open until this block disposes the image.
            using (Image origImage = Image.FromFile(OriginalImagePath))
            {
                PixelFormat format = origImage.PixelFormat;
                // Indexed formats are replaced by 24bppRgb because Graphics.FromImage cannot draw
                // onto an indexed bitmap.
                if (format.ToString().Contains("Indexed")) format = PixelFormat.Format24bppRgb;

                // The EXIF orientation is read before OrientImage is called, and that value
                // decides below whether the target size is swapped.
                ExifOrientations orientation = ImageManager.GetImageOrientation(origImage);
                ImageManager.OrientImage(origImage);
                bool swappingSize = ImageManager.IsSizeSwappingOnOrient(orientation);
                // For a swapping orientation the requested size is turned around: asking for
                // 800×600 creates a 600×800 bitmap.
                if (swappingSize)
                {
                    newsize.Width = Height;
                    newsize.Height = Width;
                }

                using (Bitmap newbitmap = new Bitmap(newsize.Width, newsize.Height, format))
                {
                    using (Graphics newgraphics = Graphics.FromImage(newbitmap))
                    {
                        newgraphics.SmoothingMode = SmoothingMode.AntiAlias;
                        newgraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        newgraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        // The whole source, as left by OrientImage, is scaled into the full target
                        // rectangle, so the aspect ratio is not kept.
                        newgraphics.DrawImage(origImage, new Rectangle(new Point(0, 0), newsize));
                        // RawFormat is the source's decoded format, so a JPEG input is written as
                        // JPEG whatever extension NewImagePath has.
                        newbitmap.Save(NewImagePath, origImage.RawFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Rotates bmp by angle degrees onto a canvas just large enough for the turned rectangle,
        /// filling the uncovered corners with white; the input is not disposed and the returned
        /// bitmap belongs to the caller.
        /// </summary>
        public static Bitmap RotateImgDeskew(Bitmap bmp, float angle)
        {
            Color bkColor = Color.White;
            int w = bmp.Width;
            int h = bmp.Height;

            PixelFormat fmt = PixelFormat.Undefined;

            // bkColor is fixed to white a line above, so fmt always ends up as Format32bppArgb.
            if (bkColor == Color.White)
            {
                fmt = PixelFormat.Format32bppArgb;
            }
            else
            {
                fmt = bmp.PixelFormat;
            }

            //create Image object to hold new image size
            Bitmap tmp = new Bitmap(w, h, fmt);
            // tmp keeps the source size and is cleared to the background first; the source is then
            // drawn at offset (1,1), so its top row and left column show the background.
            Graphics g = Graphics.FromImage(tmp);
            g.Clear(bkColor);
            //copy the source bitmap with 1 pixel for width/height
            g.DrawImageUnscaled(bmp, 1, 1);
            g.Dispose();

            //Create a GraphicsPath to calculate bounding to transform only once, just to keep original size
            GraphicsPath path = new GraphicsPath();

            // Rotating the unrotated rectangle with the same matrix gives the bounding box of the
            // turned image: for w=100, h=50 and angle 90 the box is X=-50, Y=0, 50 wide and 100
            // high.
            path.AddRectangle(new RectangleF(0f, 0f, w, h));
            Matrix mtrx = new Matrix();
            mtrx.Rotate(angle);
            RectangleF rct = path.GetBounds(mtrx);
            path.Dispose();
            mtrx.Dispose();

            //prepare the final image after rotation
            Bitmap newimage = new Bitmap(Convert.ToInt32(rct.Width), Convert.ToInt32(rct.Height), fmt);
            g = Graphics.FromImage(newimage);
            g.Clear(bkColor);

            // Translating by (-rct.X, -rct.Y) before rotating moves the turned image's box to the
            // origin; in the 90-degree example the shift is (50, 0), so nothing is drawn at
            // negative coordinates.
            g.TranslateTransform(-rct.X, -rct.Y);
            g.RotateTransform(angle);

            //draw the source image rotated in the final image
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            // DrawImageUnscaled places tmp at its own size, so only the rotation sets the output
            // geometry.
            g.DrawImageUnscaled(tmp, 0, 0);
            g.Dispose();
            tmp.Dispose();

            return newimage;
        }
        /// <summary>
        /// Same steps as RotateImgDeskew, except that the background is transparent, so the corners
        /// the turned image leaves uncovered keep an alpha of 0.
        /// </summary>
        public static Bitmap RotateImg(Bitmap bmp, float angle)
        {
            Color bkColor = Color.Transparent;
            int w = bmp.Width;
            int h = bmp.Height;

            PixelFormat fmt = PixelFormat.Undefined;
      
            if (bkColor == Color.Transparent)
            {
                fmt = PixelFormat.Format32bppArgb;
            }
            else
            {
                fmt = bmp.PixelFormat;
            }

            //create Image object to hold new image size
            Bitmap tmp = new Bitmap(w, h, fmt);
            Graphics g = Graphics.FromImage(tmp);
            g.Clear(bkColor);
            //copy the source bitmap with 1 pixel for width/height
            g.DrawImageUnscaled(bmp, 1, 1);
            g.Dispose();

            //Create a GraphicsPath to calculate bounding to transform only once, just to keep original size
            GraphicsPath path = new GraphicsPath();

            path.AddRectangle(new RectangleF(0f, 0f, w, h));
            Matrix mtrx = new Matrix();
            mtrx.Rotate(angle);
            RectangleF rct = path.GetBounds(mtrx);
            path.Dispose();
            mtrx.Dispose();

            //prepare the final image after rotation
            Bitmap newimage = new Bitmap(Convert.ToInt32(rct.Width), Convert.ToInt32(rct.Height), fmt);
            g = Graphics.FromImage(newimage);
            g.Clear(bkColor);

            g.TranslateTransform(-rct.X, -rct.Y);
            g.RotateTransform(angle);

            //draw the source image rotated in the final image
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.DrawImageUnscaled(tmp, 0, 0);
            g.Dispose();
            tmp.Dispose();

            return newimage;
        }

        /// <summary>
        /// Mirrors the image left to right in place and returns the same instance, so the caller's
        /// reference already holds the result.
        /// </summary>
        public static Bitmap RotateImageHorizontal(Bitmap img)
        {
             img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return img;
        }

        /// <summary>
        /// Rotate180FlipX comes to the same thing as mirroring top to bottom; like the other flips
        /// it changes img itself and hands back the same object.
        /// </summary>
        public static Bitmap RotateImageVertical(Bitmap img)
        {
            img.RotateFlip(RotateFlipType.Rotate180FlipX);
            return img;
        }

        /// <summary>
        /// Turns img 90 degrees clockwise in place, which swaps its Width and Height.
        /// </summary>
        public static Bitmap RotateImageNinty(Bitmap img)
        {
            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return img;
        }
        public static Bitmap RotateImageOneEighty(Bitmap img)
        {
            img.RotateFlip(RotateFlipType.Rotate180FlipNone);
            return img;
        }
        public static Bitmap RotateImageTwoSeventy(Bitmap img)
        {
            img.RotateFlip(RotateFlipType.Rotate270FlipNone);
            return img;
        }

        /// <summary>
        /// Returns a new bitmap cut from img at (xPosition, yPosition) and disposes img, so the
        /// caller must not use the bitmap it passed in.
        /// </summary>
        public static Bitmap Crop(Bitmap img, int xPosition, int yPosition, int width, int height)
        {
            Bitmap orig = img;
            Bitmap bmp = (Bitmap)orig.Clone();
             // A width or height that runs past the right or bottom edge is cut back to the edge:
             // on a 500-pixel-wide image, x=450 with width=100 gives width 50.
             if ((xPosition + width) > img.Width) width = img.Width - xPosition;
             if ((yPosition + height) > img.Height) height = img.Height - yPosition;
             Rectangle rect = new Rectangle(xPosition, yPosition, width, height);
             // The crop is taken from the clone bmp, not from img, and keeps bmp's pixel format.
             img = bmp.Clone(rect, bmp.PixelFormat);
            // Both orig and the clone are disposed after the cut, so only the returned bitmap is
            // left.
            orig.Dispose();
            bmp.Dispose();
            return img;
        }

        /// <summary>
        /// Stacks secondImage under firstImage in a new 32bppArgb bitmap; a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public static Bitmap MergeTwoImagesVertical(Image firstImage, Image secondImage)
        {
            if (firstImage == null)
            {
                throw new ArgumentNullException("firstImage");
            }
             if (secondImage == null)
            {
               throw new ArgumentNullException("secondImage");
            }

            int resultImageWidth = firstImage.Width > secondImage.Width
                ? firstImage.Width
                : secondImage.Width;
            // The extra pixel leaves a one-row gap between the two images: 100×40 on top of 80×30
            // gives a 100×71 result with the second image starting at y=41.
            int resultImageHeight = firstImage.Height + secondImage.Height + 1;
            Bitmap resultImage = new Bitmap(resultImageWidth, resultImageHeight, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(resultImage))
            {
                // Giving source and destination rectangles of the same pixel size, with
                // GraphicsUnit.Pixel, draws each image at its pixel size whatever resolution it
                // carries.
                g.DrawImage(firstImage,
                    new Rectangle(new Point(), firstImage.Size),
                    new Rectangle(new Point(), firstImage.Size),
                    GraphicsUnit.Pixel);
                g.DrawImage(secondImage,
                    new Rectangle(new Point(0, firstImage.Height + 1), secondImage.Size),
                    new Rectangle(new Point(), secondImage.Size),
                    GraphicsUnit.Pixel);
            }

            return resultImage;
        }

        /// <summary>
        /// Puts secondImage to the right of firstImage in a new 32bppArgb bitmap, as wide as both
        /// plus one pixel and as tall as the taller one.
        /// </summary>
        public static Bitmap MergeTwoImagesHorizontal(Image firstImage, Image secondImage)
        {
            if (firstImage == null)
            {
                throw new ArgumentNullException("firstImage");
            }

            if (secondImage == null)
            {
                throw new ArgumentNullException("secondImage");
            }

            int resultImageWidth = firstImage.Width + secondImage.Width + 1;
            int resultImageHeight = firstImage.Height > secondImage.Height
                ? firstImage.Height
                : secondImage.Height;

            Bitmap resultImage = new Bitmap(resultImageWidth, resultImageHeight, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(resultImage))
            {
                g.DrawImage(firstImage,
                    new Rectangle(new Point(), firstImage.Size),
                    new Rectangle(new Point(), firstImage.Size),
                    GraphicsUnit.Pixel);
                // The second image starts one column past the end of the first, which leaves a
                // one-pixel gap.
                g.DrawImage(secondImage,
                    new Rectangle(new Point(firstImage.Width + 1, 0), secondImage.Size),
                    new Rectangle(new Point(), secondImage.Size),
                    GraphicsUnit.Pixel);
            }

            return resultImage;
        }

        /// <summary>
        /// Loads oic.SourceImage, copies it into a transparent 32bppArgb bitmap of the same size,
        /// and draws oic.OverlayString on it with the chosen font, size, style, colour and
        /// placement.
        /// </summary>
        public static Bitmap CreateOverlayString(OverlayImageConstruct oic)
        {
            //Starting Default position
            float x = 10;
            float y = 5;
            // set default FontStyle
            FontStyle fs = FontStyle.Regular;
            // Maps the plugin's own MyFontStyle onto a single GDI+ FontStyle; any value not listed
            // gives Regular.
            switch (oic.MyFontStyle)
            {
                case MyFontStyle.Regular:
                    fs = FontStyle.Regular;
                    break;
                case MyFontStyle.Bold:
                    fs = FontStyle.Bold;
                    break;
                case MyFontStyle.Italic:
                    fs = FontStyle.Italic;
                    break;
                case MyFontStyle.Underline:
                    fs = FontStyle.Underline;
                    break;
                case MyFontStyle.Strikeout:
                    fs = FontStyle.Strikeout;
                    break;
                default:
                    fs = FontStyle.Regular;
                    break;
            }

            // load the main image which will be overlayed on 
            Bitmap mainImage = (Bitmap)Image.FromFile(oic.SourceImage);

            // w and h are read after OrientImage, so the canvas matches the dimensions of the
            // loaded image as that call leaves it.
            ImageManager.OrientImage(mainImage);

            Color bkColor = Color.Transparent;
            int w = mainImage.Width;
            int h = mainImage.Height;

            PixelFormat fmt = PixelFormat.Undefined;

            if (bkColor == Color.Transparent)
            {
                fmt = PixelFormat.Format32bppArgb;
            }
            else
            {
                fmt = mainImage.PixelFormat;
            }

            Bitmap res = new Bitmap(w, h, fmt);
            Graphics resGraphic = Graphics.FromImage(res);

            resGraphic.Clear(bkColor);
            resGraphic.SmoothingMode = SmoothingMode.AntiAlias;

            // draw the image into 
            resGraphic.DrawImage(mainImage, new Rectangle(0, 0, res.Width, res.Height), 0, 0, res.Width, res.Height, GraphicsUnit.Pixel);

            // Measuring with the canvas's Graphics gives the text's size in the same units the
            // text is then drawn in.
            Font font1 = new Font(oic.Font, oic.Size, fs);

            SizeF fontSize = resGraphic.MeasureString(oic.OverlayString, font1);


            // The text is centred on (x, y) because of strFormat below; if no position case
            // matches, the start values (10, 5) are used. With text 120×30 and PadX=10, PadY=5,
            // TopLeft centres it at (130, 35).
            if (oic.OverlayImagePosition == OverlayImagePosition.TopLeft)
            {
                x = fontSize.Width + oic.PadX;
                y = fontSize.Height + oic.PadY;

            }
             if (oic.OverlayImagePosition == OverlayImagePosition.TopRight)
            {
                x = mainImage.Width - fontSize.Width - oic.PadX;
                y = fontSize.Height + oic.PadY;
            }
              if (oic.OverlayImagePosition == OverlayImagePosition.BottomLeft)
            {
                x = fontSize.Width + oic.PadX;
                y = mainImage.Height - fontSize.Height - oic.PadY;
            }
               if (oic.OverlayImagePosition == OverlayImagePosition.BottomRight)
            {
                x = mainImage.Width - fontSize.Width - oic.PadX;
                y = mainImage.Height - fontSize.Height - oic.PadY;
            }
                if (oic.OverlayImagePosition == OverlayImagePosition.Center)
            {
                // Center puts the text's centre at the image's middle shifted by the padding; the
                // halving is integer division on the image size.
                x = (mainImage.Width / 2) + oic.PadX;
                y = (mainImage.Height / 2) + oic.PadY;
            }
                if (oic.OverlayImagePosition == OverlayImagePosition.Custom)
                {
                    x = oic.X;
                    y = oic.Y;
                }

            // The colour is looked up by name, so oic.Color must hold a known colour name such as
            // Red.
            Color color = Color.FromName(oic.Color);
            SolidBrush brush = new SolidBrush(color);
            // set alignment to center
            StringFormat strFormat = new StringFormat();
            // Centring both ways makes (x, y) the middle of the text rather than its top-left
            // corner.
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;

            // draw the text now
            resGraphic.DrawString(oic.OverlayString, font1, brush, x, y, strFormat);
            // The font, brush, format, Graphics and source image are disposed here; only res is
            // returned and the caller owns it.
            font1.Dispose();
            brush.Dispose();
            strFormat.Dispose();

            resGraphic.Dispose();
            mainImage.Dispose();

            return res;
        }

        /// <summary>
        /// Loads oic.SourceImage and oic.OverlayImage, copies the main image into a transparent
        /// 32bppArgb canvas, and draws the overlay scaled to oic.Width×oic.Height at the chosen
        /// position.
        /// </summary>
        public static Bitmap CreateOverlayImages(OverlayImageConstruct oic)
        {
            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;

            // load the main image which will be overlayed on 
            Bitmap mainImage = (Bitmap)Image.FromFile(oic.SourceImage);

            ImageManager.OrientImage(mainImage);

            Color bkColor = Color.Transparent;
            int width = mainImage.Width;
            int height = mainImage.Height;

            PixelFormat fmt = PixelFormat.Undefined;

            if (bkColor == Color.Transparent)
            {
                fmt = PixelFormat.Format32bppArgb;
            }
            else
            {
                fmt = mainImage.PixelFormat;
            }

            // create Image object to hold new image size and draw the main image into it
            Bitmap res = new Bitmap(width, height, fmt);

            Graphics resGraphic = Graphics.FromImage(res);

            resGraphic.Clear(bkColor);
            resGraphic.SmoothingMode = SmoothingMode.AntiAlias;

            // draw the image into 
            resGraphic.DrawImage(mainImage, new Rectangle(0, 0, res.Width, res.Height), 0, 0, res.Width, res.Height, GraphicsUnit.Pixel);

            // The overlay is oriented like the main image before its pixel size is used as the
            // source rectangle.
            Bitmap smallImage = (Bitmap)Image.FromFile(oic.OverlayImage);
            ImageManager.OrientImage(smallImage);

            // Unlike the text overlay, these positions give the overlay's top-left corner; if none
            // matches, x, y, w and h all stay 0.
            if (oic.OverlayImagePosition == OverlayImagePosition.TopLeft)
            {
                x = oic.PadX;
                y = oic.PadY;
                w = oic.Width;
                h = oic.Height;

            }
            if (oic.OverlayImagePosition == OverlayImagePosition.TopRight)
            {
                x = mainImage.Width - oic.Width - oic.PadX;
                y = oic.PadY;
                w = oic.Width;
                h = oic.Height;
            }
            if (oic.OverlayImagePosition == OverlayImagePosition.BottomLeft)
            {
                x = oic.PadX;
                y = mainImage.Height - oic.Height - oic.PadY;
                w = oic.Width;
                h = oic.Height;
            }
            if (oic.OverlayImagePosition == OverlayImagePosition.BottomRight)
            {
                x = mainImage.Width - oic.Width - oic.PadX;
                y = mainImage.Height - oic.Height - oic.PadY;
                w = oic.Width;
                h = oic.Height;
            }
            // The centre is moved by the padding and then by half the overlay size: a 200×100
            // overlay on an 800×600 image with no padding lands at (300, 250).
            if (oic.OverlayImagePosition == OverlayImagePosition.Center)
            {
                x = (mainImage.Width / 2) + oic.PadX;
                y = (mainImage.Height / 2) + oic.PadY;

            
                x -= oic.Width / 2;
                y -= oic.Height / 2;
                w = oic.Width;
                h = oic.Height;
            }
            if (oic.OverlayImagePosition == OverlayImagePosition.Custom)
            {
                x = oic.X;
                y = oic.Y;
                w = oic.Width;
                h = oic.Height;
            }

            // The whole overlay is scaled into the w×h rectangle, so oic.Width and oic.Height set
            // its drawn size whatever its file size.
            resGraphic.DrawImage(smallImage, new Rectangle(x, y, w, h),0,0,smallImage.Width,smallImage.Height,GraphicsUnit.Pixel);
            
                         
            resGraphic.Dispose();
            mainImage.Dispose();
            smallImage.Dispose();

            return res;
        }

        /// <summary>
        /// Picks an ImageFormat from the file name's extension without opening the file.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat GetImageFormat(string filename)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(filename);
            string type = fi.Extension.TrimStart('.');

            // ToUpper makes the check case-insensitive, so photo.Jpg and photo.JPG both give Jpeg.
            switch (type.ToUpper())
            {
                case "BMP":
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case "GIF":
                    return System.Drawing.Imaging.ImageFormat.Gif;
                case "ICO":
                    return System.Drawing.Imaging.ImageFormat.Icon;
                case "JPEG":
                case "JPG":
                case "JPE":
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case "PNG":
                    return System.Drawing.Imaging.ImageFormat.Png;
                case "TIF":
                case "TIFF":
                    return System.Drawing.Imaging.ImageFormat.Tiff;
                case "WMF":
                    return System.Drawing.Imaging.ImageFormat.Wmf;
                // An unknown or missing extension gives null, so callers have to check before
                // saving with the result.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Draws bmp through a colour matrix that rotates hue by hue and applies saturation and
        /// brightness, returning a new bitmap of the same size.
        /// </summary>
        public static Bitmap HSB(Bitmap bmp, float hue, float sat, float bright)
        {
            Bitmap ret = null;

            ImageAttributes att = new ImageAttributes();
            BelvenexColorMatrix cmx = new BelvenexColorMatrix();

            cmx.RotateHue(hue);
            // Saturation and brightness are given as percentages and divided by 100 here, so 50 is
            // passed on as 0.5; hue is passed as given.
            cmx.SetSaturation2(sat / 100.0f);
            cmx.SetBrightness(bright / 100.0f);

            att.SetColorMatrix(cmx.ToColorMatrix());

            // new Bitmap(width, height) creates a 32bppArgb canvas, so the result has an alpha
            // channel whatever format bmp has.
            ret = new Bitmap(bmp.Width, bmp.Height);

            using (Graphics gr = Graphics.FromImage(ret))
            {
                Rectangle r = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gr.DrawImage(bmp, r, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, att);
            }

            return ret;
        }

        /// <summary>
        /// Adds red, green and blue (-255..255) to each pixel's channels, clamped to 0..255; 0 leaves a channel as it is.
        /// </summary>
        public static Bitmap RGB(Bitmap bmp, int red, int green, int blue)
        {
            // Each table maps an input channel value to its output: with red=40 an input of 100
            // becomes 140 and an input of 230 is clamped to 255.
            byte[] r = new byte[256], g = new byte[256], b = new byte[256];
            for (int v = 0; v < 256; v++)
            {
                r[v] = Clamp(v + red);
                g[v] = Clamp(v + green);
                b[v] = Clamp(v + blue);
            }
            return Levels(bmp, r, g, b);
        }

        /// <summary>
        /// Applies a gamma to each channel: a value v gives the gamma 10^(v/100), so a positive value lightens the channel's
        /// mid-tones, a negative one darkens them, and 0 leaves the channel as it is.
        /// </summary>
        public static Bitmap Gamma(Bitmap bmp, int red, int green, int blue)
        {
            byte[] r = new byte[256], g = new byte[256], b = new byte[256];
            for (int v = 0; v < 256; v++)
            {
                // Endpoints stay fixed, since 0 and 255 map to themselves for any exponent; with
                // red=100 the exponent is 0.1 and an input of 64 becomes 222.
                r[v] = Clamp(Math.Round(255.0 * Math.Pow(v / 255.0, Math.Pow(10.0, -red / 100.0))));
                g[v] = Clamp(Math.Round(255.0 * Math.Pow(v / 255.0, Math.Pow(10.0, -green / 100.0))));
                b[v] = Clamp(Math.Round(255.0 * Math.Pow(v / 255.0, Math.Pow(10.0, -blue / 100.0))));
            }
            return Levels(bmp, r, g, b);
        }

        /// <summary>
        /// Adds bright to every channel of every pixel, clamped to 0..255; 0 leaves the image as it is.
        /// </summary>
        public static Bitmap Brightness(Bitmap bmp, int bright)
        {
            return RGB(bmp, bright, bright, bright);
        }

        /// <summary>
        /// Stretches (contrast above 0, up to 100) or flattens (below 0, down to -100, which gives plain mid-grey) each channel
        /// around mid-grey 128; 0 leaves the image as it is.
        /// </summary>
        public static Bitmap Contrast(Bitmap bmp, int contrast)
        {
            // Squaring the scale makes the effect grow faster than linearly: contrast 50 gives
            // factor 2.25, so 160 becomes 200 and 200 becomes 290, clamped to 255.
            double factor = Math.Pow((100.0 + contrast) / 100.0, 2);
            byte[] level = new byte[256];
            for (int v = 0; v < 256; v++)
                level[v] = Clamp(Math.Round((v - 128) * factor + 128));
            return Levels(bmp, level, level, level);
        }

        /// <summary>
        /// Returns a copy of the image whose red, green and blue values v are replaced by red[v], green[v] and blue[v]; alpha stays.
        /// </summary>
        private static Bitmap Levels(Bitmap bmp, byte[] red, byte[] green, byte[] blue)
        {
            // Cloning into Format32bppArgb gives a fixed 4-byte layout whatever bmp's format, so
            // the pointer walk below can step by 4.
            Bitmap ret = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
            BitmapData data = ret.LockBits(new Rectangle(0, 0, ret.Width, ret.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            unsafe
            {
                // Each row's start is computed from Stride rather than carried over from the last
                // row, so any padding at the end of a row is skipped.
                for (int y = 0; y < ret.Height; y++)
                {
                    // 32bppArgb lies in memory as blue, green, red, alpha.
                    byte* p = (byte*)(void*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < ret.Width; x++)
                    {
                        // Each table has 256 entries and a byte index is at most 255, so every
                        // lookup stays inside the table; p[3], the alpha byte, is never written.
                        p[0] = blue[p[0]];
                        p[1] = green[p[1]];
                        p[2] = red[p[2]];
                        // Moves p to the next pixel's blue byte.
                        p += 4;
                    }
                }
            }

            // UnlockBits must come before ret is used anywhere else, since the pixel data stays
            // locked until then.
            ret.UnlockBits(data);
            return ret;
        }

        /// <summary>
        /// Convolves the image with a 3×3 kernel: each red, green and blue value becomes the kernel-weighted sum of its
        /// neighbourhood (Matrix[row, column], the pixel at [1, 1]) divided by Factor plus Offset, clamped to 0..255.
        /// Beyond the image's edge the edge pixels repeat; alpha stays.
        /// </summary>
        internal static Bitmap Convolution(Bitmap bmp, ConvolutionMatrix m)
        {
            // Convolves bmp into a separate copy, so every weighted sum reads only original pixel
            // values and never pixels already changed in this pass.
            Rectangle r = new Rectangle(0, 0, bmp.Width, bmp.Height);
            Bitmap ret = bmp.Clone(r, PixelFormat.Format32bppArgb);
            // bmp is locked here and unlocked only at the end, so it must not already be locked
            // when this is called.
            BitmapData srcData = bmp.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData data = ret.LockBits(r, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // This stride is used to address both buffers; both are locked at 32 bits per pixel
            // over the same rectangle.
            int stride = data.Stride;

            unsafe
            {
                byte* pSrc = (byte*)(void*)srcData.Scan0;
                byte* pRet = (byte*)(void*)data.Scan0;

                for (int y = 0; y < bmp.Height; y++)
                {
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        for (int c = 0; c < 3; c++)
                        {
                            double sum = 0;
                            // i picks the kernel row and the neighbour's row offset (i−1), j the
                            // column and its offset (j−1), so Matrix[1, 1] weights the pixel
                            // itself.
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    // Clamping the neighbour coordinate repeats the edge: at pixel
                                    // (0,0) the top-left weight reads pixel (0,0) again.
                                    int sy = Math.Min(Math.Max(y + i - 1, 0), bmp.Height - 1);
                                    int sx = Math.Min(Math.Max(x + j - 1, 0), bmp.Width - 1);
                                    sum += pSrc[sy * stride + sx * 4 + c] * m.Matrix[i, j];
                                }
                            }
                            // With every weight 1, Factor 9 and Offset 0 this is a 3×3 average;
                            // the ConvolutionMatrix default Offset of 1 adds 1 to every result.
                            pRet[y * stride + x * 4 + c] = Clamp(Math.Round(sum / m.Factor + m.Offset));
                        }
                    }
                }
            }

            // ret is unlocked before bmp, and both locks must be released before either bitmap is
            // drawn or saved.
            ret.UnlockBits(data);
            bmp.UnlockBits(srcData);
            return ret;
        }

        /// <summary>
        /// The cast to byte drops any fraction, which is why the callers round before clamping;
        /// 300.0 gives 255 and -12.0 gives 0.
        /// </summary>
        private static byte Clamp(double value)
        {
            return (byte)Math.Max(0, Math.Min(255, value));
        }

        /// <summary>
        /// Returns a 32bppArgb copy with each colour channel replaced by 255 minus itself, and
        /// alpha too when InvertAlpha is set: (A200, R10, G20, B30) becomes (200, 245, 235, 225),
        /// or alpha 55 with InvertAlpha.
        /// </summary>
        public static Bitmap Invert(Bitmap bitmap, bool InvertAlpha)
        {
            // The copy is made in 32bppArgb because SetPixel cannot write to an indexed bitmap.
            Bitmap bmpNewBitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            for (int i = 0; i <= bmpNewBitmap.Width - 1; i++)
            {
                for (int j = 0; j <= bmpNewBitmap.Height - 1; j++)
                {
                    Color p = bmpNewBitmap.GetPixel(i, j);
                    Color returnpixel;
                    // GetPixel and SetPixel handle one pixel per call, so this loop costs much
                    // more per pixel than the locked-pointer loops in Levels.
                    if (InvertAlpha)
                    {
                        returnpixel = Color.FromArgb(255 - p.A, 255 - p.R, 255 - p.G, 255 - p.B);
                    }
                    else
                    {
                        returnpixel = Color.FromArgb(p.A, 255 - p.R, 255 - p.G, 255 - p.B);
                    }
                    bmpNewBitmap.SetPixel(i, j, returnpixel);
                }
            }

            return bmpNewBitmap;
        }

        /// <summary>
        /// Draws srcImg through a saturation colour matrix: saturation 0 gives pure grey, 1 leaves
        /// colours as they are, and values between blend the two.
        /// </summary>
        public static Bitmap GrayscaleBySaturation(Bitmap srcImg, float saturation)
        {
            //this is a consistent set based on perception, don't change them unless you are professional setting on color.
            float rval = 0.3086f;
            float gval = 0.6094f;
            float bval = 0.082f;

            // adjust the values to get closer to original image based on saturation parameter
            float sv = saturation;

            // Diagonal weights: at saturation 0.5 the red one is 0.5·0.3086 + 0.5 = 0.6543.
            float rWeight = (1 - sv) * rval + sv;
            float gWeight = (1 - sv) * gval + sv;
            float bWeight = (1 - sv) * bval + sv;

            // Off-diagonal weights equal the input channel's grey share scaled by (1 −
            // saturation), 0.1543 for red at 0.5; a and b stay equal, as do d and e, and g and h.
            float a = (1 - sv) * rval;
            float b = (1 - sv) * rval;
            float d = (1 - sv) * gval;

            float e = (1 - sv) * gval;
            float g = (1 - sv) * bval;
            float h = (1 - sv) * bval;


            Bitmap bmp = new Bitmap(srcImg.Width, srcImg.Height, PixelFormat.Format32bppArgb);
            using (Graphics gp = Graphics.FromImage(bmp))
            {
                // GDI+ multiplies each colour as a row vector, so row k holds how input channel k
                // feeds red, green and blue; at saturation 0 every output becomes 0.3086·R +
                // 0.6094·G + 0.082·B, the same grey in all three.
                float[][] ptsArray ={
                 new float[] {rWeight,  a,  b, 0, 0},  // red
                 new float[] {d,  gWeight,  e, 0, 0},  // green
                 new float[] {g,  h,  bWeight, 0, 0},  // blue
                 new float[] {0, 0, 0, 1, 0},  // alpha
                 new float[] {0, 0, 0, 0, 1}};

                ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
                ImageAttributes imgAttributes = new ImageAttributes();
                imgAttributes.SetColorMatrix(
                   clrMatrix,
                   ColorMatrixFlag.Default,
                   System.Drawing.Imaging.ColorAdjustType.Default);

                gp.DrawImage(srcImg, new Rectangle(0, 0, srcImg.Width, srcImg.Height),
                             0, 0, srcImg.Width, srcImg.Height,
                             GraphicsUnit.Pixel, imgAttributes);
            }

            return bmp;
        }

        /// <summary>
        /// Scans bigBmp top to bottom and left to right for the first place where smallBmp fits
        /// within the tolerance, returning that rectangle or Rectangle.Empty if there is none.
        /// </summary>
        public static Rectangle SearchBitmap(Bitmap smallBmp, Bitmap bigBmp, double tolerance)
        {
            // Both bitmaps are read as 24bppRgb, 3 bytes per pixel, so pointers step by bytes of
            // blue, green and red.
            BitmapData smallData = smallBmp.LockBits(new Rectangle(0, 0, smallBmp.Width, smallBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            BitmapData bigData = bigBmp.LockBits(new Rectangle(0, 0, bigBmp.Width, bigBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int smallStride = smallData.Stride;
            int bigStride = bigData.Stride;

            // bigWidth and bigHeight count the starting positions where the small image fits: a
            // 10-pixel-wide template in a 100-pixel-wide image has 91.
            int bigWidth = bigBmp.Width - smallBmp.Width + 1;
            int bigHeight = bigBmp.Height - smallBmp.Height + 1;
            // smallWidth is counted in bytes, so the inner loop compares each channel on its own.
            int smallWidth = smallBmp.Width * 3;
            int smallHeight = smallBmp.Height;

            Rectangle location = Rectangle.Empty;
            // tolerance is a fraction of 255: 0.1 lets each byte differ by up to 26 from the big
            // image's byte.
            int margin = Convert.ToInt32(255.0 * tolerance);

            unsafe
            {
                byte* pSmall = (byte*)(void*)smallData.Scan0;
                byte* pBig = (byte*)(void*)bigData.Scan0;

                // bigOffset is the byte gap from the last starting position in a row to the start
                // of the next row, added after each pass of the x loop.
                int smallOffset = smallStride - smallBmp.Width * 3;
                int bigOffset = bigStride - bigWidth * 3;

                bool matchFound = true;

                for (int y = 0; y < bigHeight; y++)
                {
                    for (int x = 0; x < bigWidth; x++)
                    {
                        // The backups mark the current start position, so each template row can be
                        // addressed as backup plus (i+1) rows.
                        byte* pBigBackup = pBig;
                        byte* pSmallBackup = pSmall;

                        //Look for the small picture.
                        for (int i = 0; i < smallHeight; i++)
                        {
                            int j = 0;
                            matchFound = true;
                            for (j = 0; j < smallWidth; j++)
                            {
                                //With tolerance: pSmall value should be between margins.
                                int inf = pBig[0] - margin;
                                int sup = pBig[0] + margin;
                                // A single channel outside the margin ends this row's check and
                                // leaves matchFound false for this position.
                                if (sup < pSmall[0] || inf > pSmall[0])
                                {
                                    matchFound = false;
                                    break;
                                }

                                pBig++;
                                pSmall++;
                            }

                            if (!matchFound) break;

                            //We restore the pointers.
                            pSmall = pSmallBackup;
                            pBig = pBigBackup;

                            //Next rows of the small and big pictures.
                            pSmall += smallStride * (1 + i);
                            // After a matched row both pointers go back to the start position and
                            // jump (i+1) rows down to the next template row.
                            pBig += bigStride * (1 + i);
                        }

                        //If match found, we return.
                        if (matchFound)
                        {
                            // The first match wins; its size is taken from smallBmp.
                            location.X = x;
                            location.Y = y;
                            location.Width = smallBmp.Width;
                            location.Height = smallBmp.Height;
                            break;
                        }
                        //If no match found, we restore the pointers and continue.
                        else
                        {
                            // On a mismatch the start moves one pixel (3 bytes) right and the
                            // template pointer goes back to its first byte.
                            pBig = pBigBackup;
                            pSmall = pSmallBackup;
                            pBig += 3;
                        }
                    }

                    if (matchFound) break;

                    // Adding bigOffset moves pBig to the first byte of the next row of the big
                    // image.
                    pBig += bigOffset;
                }
            }

            bigBmp.UnlockBits(bigData);
            smallBmp.UnlockBits(smallData);

            return location;
        }

    }

    /// <summary>
    /// Holds a convolution kernel with the divisor and offset that Convolution applies after
    /// summing the weighted neighbours.
    /// </summary>
    class ConvolutionMatrix
    {
        /// <summary>
        /// Convolution reads only indices 0 to 2 in each direction, so the array must be at least
        /// 3×3.
        /// </summary>
        public double[,] Matrix;
        public int MatrixSize = 3;
        public double Factor = 1;
        /// <summary>
        /// Added to every result after the division by Factor; it starts at 1, not 0.
        /// </summary>
        public double Offset = 1;

        /// <summary>
        /// The array is size×size, but MatrixSize is set to 3 whatever size is.
        /// </summary>
        public ConvolutionMatrix(int size)
        {
            MatrixSize = 3;
            Matrix = new double[size, size];
        }

        /// <summary>
        /// Fills the MatrixSize×MatrixSize corner of the kernel with one weight, for example 1 for
        /// a box filter together with Factor 9.
        /// </summary>
        public void SetAll(double value)
        {
            for (int i = 0; i < MatrixSize; i++)
            {
                for (int j = 0; j < MatrixSize; j++)
                {
                    Matrix[i, j] = value;
                }
            }
        }
    }

   }
