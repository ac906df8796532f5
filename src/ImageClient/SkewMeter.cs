using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BelveNex.Plugins.OCR.ImageClient
{
    /// <summary>
    /// Measures the skew of an image's text lines: the angle whose projection of the dark pixels
    /// gives the sharpest row profile.
    /// </summary>
    public static class SkewMeter
    {
        /// <summary>The largest skew searched, in degrees, either way.</summary>
        private const double MaxAngle = 15;

        /// <summary>The most dark pixels measured; more are sampled down to about this many.</summary>
        private const int MaxPoints = 200000;

        /// <summary>
        /// Returns the skew angle of the image's text lines in degrees, positive when the lines fall
        /// to the right (clockwise on the screen), in −15..15; 0 when the image has no dark pixel.
        /// Turning the image by minus this angle levels the lines.
        /// </summary>
        /// <param name="image">The image to measure.</param>
        public static double GetSkewAngle(Bitmap image)
        {
            var points = DarkPixels(image);
            if (points.Count == 0) return 0;
            // Y·cos − X·sin stays within ±(Width + Height), so adding the offset indexes
            // 0..size−1; for a 100×50 image, offset is 150 and size is 301.
            var size = 2 * (image.Width + image.Height) + 1;
            var offset = image.Width + image.Height;
            // A coarse pass in 0.5° steps, then a 0.05° pass within half a degree of its result.
            var best = Search(points, size, offset, -MaxAngle, MaxAngle, 0.5, 0);
            return Search(points, size, offset, Math.Max(-MaxAngle, best - 0.5), Math.Min(MaxAngle, best + 0.5), 0.05, best);
        }

        /// <summary>
        /// Returns the angle from <paramref name="from"/> to <paramref name="to"/>, in steps, whose row profile is sharpest.
        /// </summary>
        private static double Search(List<Point> points, int size, int offset, double from, double to, double step, double best)
        {
            var bestScore = -1.0;
            var rows = new int[size];
            // The half-step margin keeps the last angle despite rounding drift in the sum.
            for (var angle = from; angle <= to + step / 2; angle += step)
            {
                Array.Clear(rows, 0, size);
                var radians = angle * Math.PI / 180;
                double sin = Math.Sin(radians), cos = Math.Cos(radians);
                foreach (var p in points)
                    rows[(int)Math.Round(p.Y * cos - p.X * sin) + offset]++;
                double score = 0;
                // Squares reward pixels bunched in few rows: 10 pixels in one row score 100, but
                // spread over 10 rows only 10.
                foreach (var count in rows) score += (double)count * count;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = angle;
                }
            }
            return best;
        }

        /// <summary>
        /// Returns the image's dark pixels (luminance below half), sampled down to about MaxPoints.
        /// </summary>
        private static List<Point> DarkPixels(Bitmap image)
        {
            var rect = new Rectangle(0, 0, image.Width, image.Height);
            // The 32bpp ARGB format gives four bytes per pixel, in order blue, green, red, alpha.
            var data = image.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            image.UnlockBits(data);

            var points = new List<Point>();
            for (var y = 0; y < rect.Height; y++)
            {
                for (var x = 0; x < rect.Width; x++)
                {
                    var i = y * data.Stride + x * 4;
                    // Pixels less than half opaque never count as dark.
                    if (bytes[i + 3] >= 128 && 0.299 * bytes[i + 2] + 0.587 * bytes[i + 1] + 0.114 * bytes[i] < 128)
                        points.Add(new Point(x, y));
                }
            }
            if (points.Count <= MaxPoints) return points;
            // Ceiling division keeps the sample at or under MaxPoints: 450000 points give every 3,
            // so 150000 are kept.
            var every = (points.Count + MaxPoints - 1) / MaxPoints;
            var sample = new List<Point>(MaxPoints);
            for (var i = 0; i < points.Count; i += every) sample.Add(points[i]);
            return sample;
        }
    }
}
