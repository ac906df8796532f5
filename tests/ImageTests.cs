/*
 * Tests the geometry and file-handling amimage activities by drawing marked images, running one
 * AML step through Steps.Run and reopening the output. Red paints a 5×5 mark whose new position
 * shows where flip, rotate, crop or overlay moved it. IsRed accepts the mark with loose thresholds
 * so that resampling and anti-aliasing still pass. Read loads a file through its bytes, so the
 * file is not locked while the bitmap is open. The later tests cover source masks, overwrite rules
 * recorded in a dataset, and error codes carried by ActivityException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BelveNex.Plugins.OCR.Actions;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// The amimage activities flip, join, crop, rotate, resize, overlay and convert, and the file options they rest on,
    /// run as the host runs them: an AML step, its binder, ImageAction.Execute.
    /// </summary>
    public class ImageTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so each case calls Steps.NewFolder once
        /// and P resolves names inside that folder.
        /// </summary>
        private readonly string _folder = Steps.NewFolder();

        private string P(string name) => Path.Combine(_folder, name);

        /// <summary>Paints a red square of side 5 at (x, y).</summary>
        private static Action<Graphics> Red(int x, int y) => g => g.FillRectangle(Brushes.Red, x, y, 5, 5);

        private static Bitmap Read(string path) => new Bitmap(new MemoryStream(File.ReadAllBytes(path)));

        /// <summary>
        /// The test needs R above 200 and both G and B below 80. Pure red (255,0,0) passes and
        /// white fails.
        /// </summary>
        private static bool IsRed(Color c) => c.R > 200 && c.G < 80 && c.B < 80;

        [Theory]
        [InlineData("horizontal", 37, 1)]
        [InlineData("vertical", 1, 17)]
        public void FlipMovesTheMarkedCorner(string type, int x, int y)
        {
            Steps.Draw(_folder, "in.png", 40, 20, Color.White, Red(0, 0));
            Steps.Run($"<amimage ACTIVITY=\"flip\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" FLIP=\"{type}\" />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.Equal(new Size(40, 20), bmp.Size);
                // A horizontal flip moves the mark's x range 0–4 to 35–39, which contains (37,1).
                // A vertical flip moves its y range 0–4 to 15–19, which contains (1,17).
                Assert.True(IsRed(bmp.GetPixel(x, y)));
                Assert.False(IsRed(bmp.GetPixel(1, 1)));
            }
        }

        [Theory]
        [InlineData("horizontal", 26, 20, 20, 10)]
        [InlineData("vertical", 15, 41, 5, 30)]
        public void JoinPutsBothImagesSideBySide(string type, int w, int h, int x2, int y2)
        {
            // The first image is 10×20 red and the second is 15×20 blue.
            Steps.Draw(_folder, "a.png", 10, 20, Color.Red);
            Steps.Draw(_folder, "b.png", 15, 20, Color.Blue);
            Steps.Run($"<amimage ACTIVITY=\"join\" firstImage=\"{P("a.png")}\" SecondImage=\"{P("b.png")}\" DestinationImage=\"{P("out.png")}\" join=\"{type}\" />");
            using (var bmp = Read(P("out.png")))
            {
                // The horizontal join is expected to be 10 + 15 + 1 = 26 wide and 20 high, with
                // blue at x 20. The vertical join is 15 wide and 20 + 20 + 1 = 41 high, with blue
                // at y 30.
                Assert.Equal(new Size(w, h), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(2, 2)));
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(x2, y2).ToArgb());
            }
        }

        [Fact]
        public void CropKeepsTheRegion()
        {
            // The mark covers (10–14, 5–9), and the crop starts at (10,5), so the mark should end
            // up at the output's top-left.
            Steps.Draw(_folder, "in.png", 40, 30, Color.White, Red(10, 5));
            Steps.Run($"<amimage ACTIVITY=\"crop\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" Left=\"10\" Top=\"5\" Width=\"20\" Height=\"10\" />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.Equal(new Size(20, 10), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(0, 0)));
                Assert.False(IsRed(bmp.GetPixel(10, 0)));
            }
        }

        [Fact]
        public void Rotate90SwapsSidesAndTurnsClockwise()
        {
            Steps.Draw(_folder, "in.png", 40, 20, Color.White, Red(0, 0));
            // No ROTATEANGLE is given, and the test expects a 90° clockwise turn.
            Steps.Run($"<amimage ACTIVITY=\"rotate\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" />");
            using (var bmp = Read(P("out.png")))
            {
                // The 40×20 image becomes 20×40. The top-left mark moves to the top-right, x 15–19
                // and y 0–4, which contains (18,1).
                Assert.Equal(new Size(20, 40), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(18, 1)));
            }
        }

        [Fact]
        public void DeskewLevelsTheLines()
        {
            // Nine 300-pixel lines are drawn 25 apart, all rotated 5° around the centre (200,150).
            Steps.Draw(_folder, "in.png", 400, 300, Color.White, g =>
            {
                g.TranslateTransform(200, 150);
                g.RotateTransform(5);
                using (var pen = new Pen(Color.Black, 4))
                    for (var y = -100; y <= 100; y += 25) g.DrawLine(pen, -150, y, 150, y);
            });
            Steps.Run($"<amimage ACTIVITY=\"rotate\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" ROTATEANGLE=\"deskew\" />");
            using (var bmp = Read(P("out.png")))
            {
                // The top edge of the first line, at two columns 200 pixels apart.
                int Top(int x) => Enumerable.Range(0, bmp.Height).First(y => bmp.GetPixel(x, y).GetBrightness() < 0.5);
                // Top scans down from row 0 for the first dark pixel. First throws if a column has
                // none.
                var cx = bmp.Width / 2;
                // The rise over 200 columns is converted to degrees. A leftover 5° tilt would rise
                // about 200 × tan 5° ≈ 17 pixels, far outside ±1.
                var slope = Math.Atan2(Top(cx + 100) - Top(cx - 100), 200) * 180 / Math.PI;
                Assert.InRange(slope, -1, 1);
            }
        }

        [Fact]
        public void ResizeByPercentage()
        {
            Steps.Draw(_folder, "in.png", 40, 20, Color.White, Red(0, 0));
            // The output name ends in .bmp, and the test expects the saved format to be BMP at
            // half of 40×20.
            Steps.Run($"<amimage ACTIVITY=\"resize\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.bmp")}\" RESIZETYPE=\"percentage\" Percentage=\"50\" />");
            using (var bmp = Read(P("out.bmp")))
            {
                Assert.Equal(new Size(20, 10), bmp.Size);
                Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
            }
        }

        [Fact]
        public void ResizeToDiskSizeStaysUnderIt()
        {
            // A fixed seed keeps the random noise the same on every run. Noise compresses poorly,
            // so the 200×200 PNG is well above the 20 KB target.
            var random = new Random(1);
            using (var bmp = new Bitmap(200, 200))
            {
                for (var x = 0; x < 200; x++)
                    for (var y = 0; y < 200; y++) bmp.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bmp.Save(P("in.png"), ImageFormat.Png);
            }
            // The copy lets the same resize be run in place, with source and destination the same
            // file.
            File.Copy(P("in.png"), P("same.png"));
            // A mostly white image is drawn, which the test expects to fit within 1 KB already.
            Steps.Draw(_folder, "fit.png", 200, 100, Color.White, Red(0, 0));
            Action<string, string, string> resize = (source, output, more) => Steps.Run(
                $"<amimage ACTIVITY=\"resize\" SourceImage=\"{P(source)}\" DestinationImage=\"{P(output)}\" RESIZETYPE=\"file_size\" {more} />");
            resize("in.png", "out.png", "fileSize=\"20\"");
            resize("same.png", "same.png", "fileSize=\"20\" OVERWRITE=\"yes\"");
            resize("fit.png", "fit-out.png", "fileSize=\"1\"");
            // The output must be at most 20 KB, and at least 10 KB so that it is not shrunk far
            // more than needed.
            Assert.InRange(new FileInfo(P("out.png")).Length, 10 * 1024, 20 * 1024);
            // In place, the trials leave the source as it is: the same size as to another file.
            using (var bmp = Read(P("out.png")))
            using (var same = Read(P("same.png")))
                Assert.Equal(bmp.Size, same.Size);
            // An image that already fits keeps its size.
            using (var bmp = Read(P("fit-out.png")))
                Assert.Equal(new Size(200, 100), bmp.Size);
        }

        [Theory]
        [InlineData("top_left", "", 5, 7)]
        [InlineData("bottom_right", "", 45, 23)]
        [InlineData("center", "", 30, 22)]
        [InlineData("custom", "Left=\"12\" Top=\"3\"", 12, 3)]
        public void OverlayImageLandsAtItsPosition(string position, string more, int x, int y)
        {
            Steps.Draw(_folder, "in.png", 60, 40, Color.White);
            Steps.Draw(_folder, "small.png", 10, 10, Color.Red);
            // The pads are 5 and 7. On a 60×40 image with a 10×10 overlay, bottom_right gives 60 −
            // 10 − 5 = 45 and 40 − 10 − 7 = 23. center gives (60 − 10)/2 + 5 = 30 and (40 − 10)/2
            // + 7 = 22. custom uses Left and Top as given.
            Steps.Run($"<amimage ACTIVITY=\"overlay\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" OverlayImage=\"{P("small.png")}\" OverlayPosition=\"{position}\" LeftPad=\"5\" TopPad=\"7\" {more} />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.True(IsRed(bmp.GetPixel(x, y)) && IsRed(bmp.GetPixel(x + 9, y + 9)));
                // The diagonal neighbours just outside the 10×10 square must not be red, so the
                // overlay is neither shifted nor enlarged.
                Assert.False(IsRed(bmp.GetPixel(x - 1, y - 1)) || IsRed(bmp.GetPixel(x + 10, y + 10)));
            }
        }

        [Fact]
        public void OverlayTextIsDrawnInItsColourAtLeftTop()
        {
            Steps.Draw(_folder, "in.png", 80, 60, Color.White);
            Steps.Run($"<amimage ACTIVITY=\"overlay\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" OverlayString=\"XX\" Color=\"Red\" Size=\"16\" FONTSTYLE=\"bold\" OverlayPosition=\"custom\" Left=\"25\" Top=\"20\" />");
            using (var bmp = Read(P("out.png")))
            {
                // The check looks for any red pixel in the half-open box [x0,x1) × [y0,y1).
                bool RedIn(int x0, int y0, int x1, int y1) =>
                    Enumerable.Range(x0, x1 - x0).Any(x => Enumerable.Range(y0, y1 - y0).Any(y => IsRed(bmp.GetPixel(x, y))));
                // The box from 10–40 across and 8–32 down surrounds the point (25,20) given as
                // Left and Top, while the bottom-right region must stay free of red.
                Assert.True(RedIn(10, 8, 40, 32));
                Assert.False(RedIn(50, 40, 80, 60));
            }
        }

        [Fact]
        public void ConvertSavesInTheExtensionsFormat()
        {
            Steps.Draw(_folder, "in.png", 20, 10, Color.White, Red(0, 0));
            // No code here creates the new subfolder, so the step itself must create it for the
            // output.
            Steps.Run($"<amimage ACTIVITY=\"convert\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("new/out.bmp")}\" />");
            using (var bmp = Read(P("new/out.bmp")))
            {
                Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
                Assert.True(IsRed(bmp.GetPixel(1, 1)));
            }
        }

        /// <summary>
        /// With KEEPFOLDERSTRUCT, sub/c.png keeps its path; without it, it lands as c.png.
        /// MATCHCASE drops B.PNG, and the case-sensitive ^S does not exclude skip.png. ?.png
        /// matches only a.png and B.PNG, which are then split by age. +R keeps only the read-only
        /// skip.png.
        /// </summary>
        [Theory]
        [InlineData("*.png", "SUBFOLDERS=\"true\" KEEPFOLDERSTRUCT=\"true\" EXCLUDE=\"skip*;*.bak.png\"", "a.png|B.PNG|sub/c.png")]
        [InlineData("*.png", "SUBFOLDERS=\"true\" EXCLUDE=\"skip*\"", "a.png|B.PNG|c.png|x.bak.png")]
        [InlineData("*.png", "MATCHCASE=\"true\" EXCLUDE=\"^S|bak\" RE=\"true\"", "a.png|skip.png")]
        [InlineData("?.png", "ISNEWERTHAN=\"-1d\"", "B.PNG")]
        [InlineData("?.png", "ISOLDERTHAN=\"-1d\"", "a.png")]
        [InlineData("*.png", "ATTRFILTER=\"+R\"", "skip.png")]
        public void MaskSelectsTheSourcesAndPlacesTheOutputs(string mask, string options, string expected)
        {
            var src = P("src");
            // The sources are four PNGs plus sub/c.png, and note.txt is there to stay outside
            // every mask.
            foreach (var name in new[] { "a.png", "B.PNG", "skip.png", "x.bak.png", "sub/c.png" }) Steps.Draw(src, name, 10, 10, Color.White);
            File.WriteAllText(Path.Combine(src, "note.txt"), "");
            // Making a.png three days old puts it on the other side of the −1d age filters from
            // B.PNG.
            File.SetLastWriteTime(Path.Combine(src, "a.png"), DateTime.Now.AddDays(-3));
            File.SetAttributes(Path.Combine(src, "skip.png"), FileAttributes.ReadOnly);
            Directory.CreateDirectory(P("out"));
            var context = Steps.Run($"<amimage ACTIVITY=\"flip\" SourceImage=\"{Path.Combine(src, mask)}\" DestinationImage=\"{P("out")}\" Dataset=\"files\" {options} />");
            // Each written path is made relative to out with forward slashes and sorted
            // case-insensitively, so it compares with the expected list.
            var written = Directory.GetFiles(P("out"), "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(P("out").Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(expected, string.Join("|", written));
            // Column 2 holds each row's result code, and there must be one zero-code row for every
            // file written.
            Assert.Equal(expected.Split('|').Length, context.Datasets["files"].Rows.Count(r => (int)r[2] == 0));
        }

        /// <summary>
        /// An existing output blocks the write unless OVERWRITE is set. ISNEWER blocks it while the
        /// output is newer than the source. Read-only outputs and names starting with a dot block
        /// it unless their own flags are set. ONLYIFEXIST blocks writing a new file.
        /// </summary>
        [Theory]
        [InlineData("out.png", "", "", (int)ImageErrors.FileAlreadyExist)]
        [InlineData("out.png", "OVERWRITE=\"true\" ISNEWER=\"true\"", "", (int)ImageErrors.FileIsNewerThanSource)]
        [InlineData("out.png", "OVERWRITE=\"true\" ISNEWER=\"true\"", "old", 0)]
        [InlineData("out.png", "OVERWRITE=\"true\"", "R", (int)ImageErrors.FileIsReadOnly)]
        [InlineData("out.png", "OVERWRITE=\"true\" OVERWRITEREADONLY=\"true\"", "R", 0)]
        [InlineData(".out.png", "OVERWRITE=\"true\"", "", (int)ImageErrors.FileIsHidden)]
        [InlineData(".out.png", "OVERWRITE=\"true\" OVERWRITEHIDDEN=\"true\"", "", 0)]
        [InlineData("new.png", "OVERWRITE=\"true\" ONLYIFEXIST=\"true\"", "", (int)ImageErrors.FileNotExistAtDestination)]
        public void OverwriteRulesAreRecordedInTheDataset(string output, string options, string existing, int result)
        {
            Steps.Draw(_folder, "in.png", 40, 20, Color.White, Red(0, 0));
            // Every output except new.png is drawn as a 5×5 file after the source, which makes it
            // newer than the source.
            if (output != "new.png") Steps.Draw(_folder, output, 5, 5, Color.White);
            if (existing == "old") File.SetLastWriteTime(P(output), DateTime.Now.AddDays(-1));
            if (existing == "R") File.SetAttributes(P(output), FileAttributes.ReadOnly);
            var context = Steps.Run($"<amimage ACTIVITY=\"flip\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P(output)}\" Dataset=\"files\" {options} />");
            // There is one source file, so there is exactly one row.
            var row = context.Datasets["files"].Rows.Single();
            Assert.Equal(result, (int)row[2]);
            // Column 3 holds the message, which is empty only when the code is 0.
            Assert.Equal(result == 0, string.IsNullOrEmpty((string)row[3]));
            if (File.Exists(P(output)))
                using (var bmp = Read(P(output))) Assert.Equal(result == 0 ? 40 : 5, bmp.Width);
        }

        [Theory]
        [InlineData("<amimage ACTIVITY=\"flip\" SourceImage=\"{0}/none*.png\" DestinationImage=\"{0}/out.png\" />", (int)ImageErrors.FileNotExist)]
        [InlineData("<amimage ACTIVITY=\"flip\" SourceImage=\"{0}/bad.png\" DestinationImage=\"{0}/out.png\" />", (int)ImageErrors.ImageFailed)]
        [InlineData("<amimage ACTIVITY=\"convert\" SourceImage=\"{0}/in.png\" DestinationImage=\"{0}/out.xyz\" />", (int)ImageErrors.InvalidFormate)]
        [InlineData("<amimage ACTIVITY=\"resize\" SourceImage=\"{0}/in.png\" DestinationImage=\"{0}/out.png\" RESIZETYPE=\"file_size\" fileSize=\"0\" />", (int)ImageErrors.FileSizeLess)]
        public void ErrorsCarryTheirCode(string aml, int code)
        {
            Steps.Draw(_folder, "in.png", 10, 10, Color.White);
            // bad.png has an image extension but text contents, so opening it fails with
            // ImageFailed.
            File.WriteAllText(P("bad.png"), "not an image");
            // {0} in each template is replaced by the test's folder.
            var error = Assert.Throws<ActivityException>(() => Steps.Run(string.Format(aml, _folder)));
            Assert.Equal(code, error.Code);
            Assert.False(string.IsNullOrEmpty(error.Message));
            // A failed step must not leave out.png behind.
            Assert.False(File.Exists(P("out.png")));
        }
    }
}
