/*
 * Tests the amimage filter, adjust, image_recognize and capture_screen activities on small drawn
 * images. Each test draws its images into the test's folder, runs one AML step through Steps.Run,
 * and checks either the output pixels or the rows of a named dataset. Dots and Needle build
 * drawing callbacks for Steps.Draw. Filter and Recognize wrap the step text for one activity.
 * Pixels copies an output image into a Color[x, y] array so that assertions can index it by
 * coordinate.
 */
using System;
using System.Drawing;
using System.IO;
using BelveNex.Plugins.OCR.Actions;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// The amimage steps filter, adjust, image_recognize and capture_screen, run as the host runs them on drawn images.
    /// </summary>
    public class ImageFilterTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so each case calls Steps.NewFolder once
        /// and writes its fixed file names, such as out.png, there.
        /// </summary>
        private readonly string _folder = Steps.NewFolder();

        /// <summary>Paints each pixel at (X, Y) in its colour.</summary>
        private static Action<Graphics> Dots(params (int X, int Y, Color Color)[] pixels) => g =>
        {
            // Each listed pixel gets a 1×1 rectangle from its own brush, which is disposed after
            // the fill.
            foreach (var p in pixels)
                using (var brush = new SolidBrush(p.Color)) g.FillRectangle(brush, p.X, p.Y, 1, 1);
        };

        /// <summary>
        /// The array is indexed [x, y] in the same order as GetPixel. The bitmap is disposed before
        /// returning, so the file it was loaded from is not left locked.
        /// </summary>
        private static Color[,] Pixels(string path)
        {
            using (var image = new Bitmap(path))
            {
                var pixels = new Color[image.Width, image.Height];
                for (var x = 0; x < image.Width; x++)
                    for (var y = 0; y < image.Height; y++) pixels[x, y] = image.GetPixel(x, y);
                return pixels;
            }
        }

        /// <summary>Runs a filter step on the image and returns the output's pixels.</summary>
        private Color[,] Filter(string source, string filter)
        {
            // Every filter run writes to the same out.png, so a second run in one test replaces
            // the first output.
            var output = Path.Combine(_folder, "out.png");
            // The filter text is pasted in as raw attributes, so callers pass complete attributes
            // such as FILTERTYPE="invert".
            Steps.Run($"<amimage ACTIVITY=\"filter\" SourceImage=\"{source}\" DestinationImage=\"{output}\" {filter} />");
            return Pixels(output);
        }

        [Fact]
        public void GrayScaleGivesEqualChannels()
        {
            // The three pixels in one row have distinct hues: (200,40,10) as the fill at x 0,
            // green at x 1 and blue at x 2.
            var source = Steps.Draw(_folder, "colours.png", 3, 1, Color.FromArgb(200, 40, 10), Dots((1, 0, Color.FromArgb(20, 180, 60)), (2, 0, Color.FromArgb(30, 60, 220))));

            var pixels = Filter(source, "FILTERTYPE=\"gray_scale\"");

            // Enumerating a Color[,] visits every element, and the failure message shows the
            // offending colour.
            foreach (var p in pixels) Assert.True(p.R == p.G && p.G == p.B, p.ToString());
            // The red-ish and green pixels must still give different greys, so a filter that
            // turned everything into one flat value fails.
            Assert.NotEqual(pixels[0, 0], pixels[1, 0]);
        }

        [Theory]
        [InlineData("", 200)]
        [InlineData("InvertAlpha=\"true\"", 55)]
        public void InvertTurnsEachChannel(string invertAlpha, int alpha)
        {
            // The 2×2 image is filled with A=200, R=10, G=200, B=30.
            var source = Steps.Draw(_folder, "colour.png", 2, 2, Color.FromArgb(200, 10, 200, 30));

            var p = Filter(source, "FILTERTYPE=\"invert\" " + invertAlpha)[1, 1];

            // Alpha stays 200 by default. With InvertAlpha it becomes 255 − 200 = 55.
            Assert.Equal(alpha, p.A);
            // Each channel is inverted as 255 − value: 255 − 10 = 245, 255 − 200 = 55 and 255 − 30
            // = 225. Each is allowed ±2 for rounding.
            Assert.InRange(p.R, 243, 247);
            Assert.InRange(p.G, 53, 57);
            Assert.InRange(p.B, 223, 227);
        }

        /// <summary>
        /// A grey 100 | 150 edge: sharpening kernels raise the step between the pixels beside it, smoothing ones lower it,
        /// strength 0 leaves every pixel as it is; a flat corner keeps its grey (emboss: mid-grey 127).
        /// </summary>
        [Theory]
        [InlineData("FILTERTYPE=\"sharpen\" Sharpness=\"10\"", 1, 100)]
        [InlineData("FILTERTYPE=\"mean_removal\"", 1, 100)]
        [InlineData("FILTERTYPE=\"emboss_laplacian\"", 1, 127)]
        [InlineData("FILTERTYPE=\"smooth\" Smoothness=\"10\"", -1, 100)]
        [InlineData("FILTERTYPE=\"gaussian_blur\"", -1, 100)]
        [InlineData("FILTERTYPE=\"sharpen\"", 0, 100)]
        [InlineData("FILTERTYPE=\"smooth\" Smoothness=\"0\"", 0, 100)]
        public void KernelChangesTheStepAtAnEdge(string filter, int sign, int corner)
        {
            // The left half is grey 100 and the right half, from x = 10, is grey 150, so the edge
            // lies between columns 9 and 10.
            var source = Steps.Draw(_folder, "edge.png", 20, 10, Color.FromArgb(100, 100, 100), g =>
            {
                using (var grey = new SolidBrush(Color.FromArgb(150, 150, 150))) g.FillRectangle(grey, 10, 0, 10, 10);
            });

            var pixels = Filter(source, filter);

            // The original step across the edge is 50. If smoothing gave 110 and 140, then 140 −
            // 110 − 50 = −20, which has sign −1. Sharpening must push the difference above 50, and
            // strength 0 must keep it at exactly 50.
            Assert.Equal(sign, Math.Sign(pixels[10, 5].R - pixels[9, 5].R - 50));
            // (0,0) lies in flat grey 100 far from the edge, so it stays 100. For emboss_laplacian
            // it is expected to become 127 instead.
            Assert.Equal(corner, pixels[0, 0].R);
            // With zero strength, every pixel must match the source, compared element by element.
            if (sign == 0) Assert.Equal(Pixels(source), pixels);
        }

        /// <summary>
        /// Each case fills a 2×2 image with one colour and checks pixel (1,1) within ±2. Brightness
        /// 50 moves 100 to 150. In the rgb case, red +20 gives 120, green −30 gives 70, and 100 +
        /// 300 clamps to 255. Hue 120 turns (200,0,0) into (0,200,0). Contrast 50 gives 65.
        /// </summary>
        [Theory]
        [InlineData("ADJUST=\"color\" hue=\"120\"", 200, 0, 0, 0, 200, 0)]
        [InlineData("ADJUST=\"color\" Colormodel=\"rgb\" red=\"20\" green=\"-30\" blue=\"300\"", 100, 100, 100, 120, 70, 255)]
        [InlineData("ADJUST=\"gama\" red=\"30\" blue=\"-30\"", 100, 100, 100, 160, 100, 39)]
        [InlineData("ADJUST=\"brightness\" brightness=\"50\"", 100, 100, 100, 150, 150, 150)]
        [InlineData("ADJUST=\"contrast\" contrast=\"50\"", 100, 100, 100, 65, 65, 65)]
        public void AdjustMovesAPixel(string adjust, int r, int g, int b, int red, int green, int blue)
        {
            var source = Steps.Draw(_folder, "colour.png", 2, 2, Color.FromArgb(r, g, b));
            var output = Path.Combine(_folder, "out.png");

            Steps.Run($"<amimage ACTIVITY=\"adjust\" SourceImage=\"{source}\" DestinationImage=\"{output}\" {adjust} />");

            var p = Pixels(output)[1, 1];
            Assert.InRange(p.R, red - 2, red + 2);
            Assert.InRange(p.G, green - 2, green + 2);
            Assert.InRange(p.B, blue - 2, blue + 2);
        }

        /// <summary>Paints a 6×4 red needle with a blue top-left and a green bottom-right pixel at (x, y).</summary>
        private static Action<Graphics> Needle(int x, int y, int change = 0) => g =>
        {
            // The change value is added to every channel of the body, so a change of 20 gives
            // (220,40,40) instead of (200,20,20).
            using (var red = new SolidBrush(Color.FromArgb(200 + change, 20 + change, 20 + change))) g.FillRectangle(red, x, y, 6, 4);
            // Blue at the top-left and Lime (0,255,0) at the bottom-right make the needle
            // asymmetric, so it cannot match rotated or shifted.
            g.FillRectangle(Brushes.Blue, x, y, 1, 1);
            g.FillRectangle(Brushes.Lime, x + 5, y + 3, 1, 1);
        };

        private Types.DataSet Recognize(string haystack, string needle, string options)
        {
            // The matches are written to the dataset named found, which is read back from the
            // context the step returns.
            var context = Steps.Run($"<amimage ACTIVITY=\"image_recognize\" HaystackImage=\"{haystack}\" NeedleImage=\"{needle}\" Dataset=\"found\" {options} />");
            return context.Datasets["found"];
        }

        /// <summary>The needle in the haystack's bottom-right corner; a second haystack without it gives no row.</summary>
        [Theory]
        [InlineData("", 37, 28)]
        [InlineData("Position=\"top_left\"", 34, 26)]
        public void RecognizeFindsTheNeedleAtItsPlace(string position, int x, int y)
        {
            var needle = Steps.Draw(_folder, "needle.png", 6, 4, Color.White, Needle(0, 0));
            // The needle at (34,26) reaches pixel (39,29), the bottom-right corner of the 40×30
            // haystack.
            var haystack = Steps.Draw(_folder, "hay1.png", 40, 30, Color.White, Needle(34, 26));
            // hay2 is plain white. The mask hay*.png matches both haystacks, but only hay1 should
            // give a row.
            Steps.Draw(_folder, "hay2.png", 40, 30, Color.White);

            var rows = Recognize(Path.Combine(_folder, "hay*.png"), needle, position).Rows;

            // A row holds the haystack path, x and y. By default the expected point is 34 + 6/2 =
            // 37 and 26 + 4/2 = 28. With top_left it is the needle's corner, (34,26).
            Assert.Equal(new object[] { haystack, x, y }, Assert.Single(rows).Values);
        }

        /// <summary>Only the needle's two halves, at a row's end and the next row's start: no row.</summary>
        [Fact]
        public void RecognizeAddsNoRowForANeedleSplitAcrossRows()
        {
            var needle = Steps.Draw(_folder, "needle.png", 2, 1, Color.Red, Dots((1, 0, Color.Blue)));
            // The red pixel ends row 0 and the blue pixel starts row 1. Read as one flat pixel run
            // they are adjacent, yet no match may be reported.
            var haystack = Steps.Draw(_folder, "hay.png", 4, 2, Color.White, Dots((3, 0, Color.Red), (0, 1, Color.Blue)));

            Assert.Empty(Recognize(haystack, needle, "").Rows);
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(10, 1)]
        public void ToleranceLetsAChangedNeedleMatch(int tolerance, int rows)
        {
            var needle = Steps.Draw(_folder, "needle.png", 6, 4, Color.White, Needle(0, 0));
            // The haystack copy sits at (5,7) with every channel of its body 20 higher than the
            // needle's. Tolerance 10 must accept this difference and tolerance 0 must reject it.
            var haystack = Steps.Draw(_folder, "hay.png", 40, 30, Color.White, Needle(5, 7, 20));

            Assert.Equal(rows, Recognize(haystack, needle, $"tolerance=\"{tolerance}\"").Rows.Count);
        }

        [Fact]
        public void RecognizeWithoutAHaystackFailsWithFileNotExist()
        {
            var needle = Steps.Draw(_folder, "needle.png", 2, 1, Color.Red);

            // The folder has no hay*.png file, so the haystack mask matches nothing.
            var e = Assert.Throws<ActivityException>(() => Recognize(Path.Combine(_folder, "hay*.png"), needle, ""));

            Assert.Equal((int)ImageErrors.FileNotExist, e.Code);
        }

        /// <summary>The checks fail before anything touches the screen.</summary>
        [Theory]
        [InlineData("shot.png", true, (int)ScreenCaptureError.FileAlreadyExist)]
        [InlineData("shot.xyz", false, (int)ImageErrors.InvalidFormate)]
        [InlineData("shot", false, (int)ImageErrors.InvalidFormate)]
        [InlineData("missing/shot.png", false, (int)ScreenCaptureError.DirectoryNotExist)]
        public void CaptureFailsItsChecks(string name, bool exists, int code)
        {
            var file = Path.Combine(_folder, name);
            // An empty file at the target path makes Overwritefile="false" fail with
            // FileAlreadyExist.
            if (exists) File.WriteAllText(file, "");

            // An unknown extension or no extension gives InvalidFormate. A path into the absent
            // missing folder gives DirectoryNotExist.
            var e = Assert.Throws<ActivityException>(() =>
                Steps.Run($"<amimage ACTIVITY=\"capture_screen\" file=\"{file}\" Overwritefile=\"false\" resultdataset=\"shot\" />"));

            Assert.Equal(code, e.Code);
        }
    }
}
