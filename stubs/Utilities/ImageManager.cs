// Stand-in for the maker's utility library BelveNex.Utilities.v11: ImageManager and ExifOrientations,
// reading the EXIF orientation tag (0x0112) and turning an image upright with System.Drawing.
using System.Drawing;
using System.Linq;

namespace BelveNex.Utilities.v11
{
    public enum ExifOrientations
    {
        Unknown = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 3,
        BottomLeft = 4,
        LeftTop = 5,
        RightTop = 6,
        RightBottom = 7,
        LeftBottom = 8
    }

    public static class ImageManager
    {
        private const int OrientationId = 0x0112;

        public static ExifOrientations GetImageOrientation(Image img)
        {
            if (!img.PropertyIdList.Contains(OrientationId)) return ExifOrientations.Unknown;
            var value = img.GetPropertyItem(OrientationId).Value;
            if (value == null || value.Length < 2) return ExifOrientations.Unknown;
            var orientation = value[0] | (value[1] << 8);
            return orientation >= 1 && orientation <= 8 ? (ExifOrientations)orientation : ExifOrientations.Unknown;
        }

        // Turns the image upright as its orientation tag says, then sets the tag to TopLeft so it isn't applied again.
        public static void OrientImage(Image img)
        {
            var orientation = GetImageOrientation(img);
            RotateFlipType flip;
            switch (orientation)
            {
                case ExifOrientations.TopRight: flip = RotateFlipType.RotateNoneFlipX; break;
                case ExifOrientations.BottomRight: flip = RotateFlipType.Rotate180FlipNone; break;
                case ExifOrientations.BottomLeft: flip = RotateFlipType.RotateNoneFlipY; break;
                case ExifOrientations.LeftTop: flip = RotateFlipType.Rotate90FlipX; break;
                case ExifOrientations.RightTop: flip = RotateFlipType.Rotate90FlipNone; break;
                case ExifOrientations.RightBottom: flip = RotateFlipType.Rotate270FlipX; break;
                case ExifOrientations.LeftBottom: flip = RotateFlipType.Rotate270FlipNone; break;
                default: return;
            }

            var item = img.GetPropertyItem(OrientationId);
            img.RotateFlip(flip);
            item.Type = 3; // SHORT
            item.Len = 2;
            item.Value = new byte[] { (byte)ExifOrientations.TopLeft, 0 };
            img.SetPropertyItem(item);
        }

        // True when orienting swaps width and height.
        public static bool IsSizeSwappingOnOrient(ExifOrientations orientation)
        {
            return orientation == ExifOrientations.LeftTop || orientation == ExifOrientations.RightTop
                || orientation == ExifOrientations.RightBottom || orientation == ExifOrientations.LeftBottom;
        }
    }
}
