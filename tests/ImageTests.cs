using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// The amimage activities flip, join, crop, rotate, resize, overlay and convert, and the file options they rest on,
    /// run as the host runs them: an AML step, its binder, ImageAction.Execute.
    /// </summary>
    public class ImageTests
    {
        private readonly string dir = Steps.NewFolder();

        private string P(string name) => Path.Combine(dir, name);

        /// <summary>Draws a white image of the given size, with a red square of side 5 at (x, y) when x ≥ 0.</summary>
        private string Draw(string name, int w, int h, int x = 0, int y = 0, Color? fill = null)
        {
            var path = P(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var bmp = new Bitmap(w, h))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(fill ?? Color.White);
                if (x >= 0) g.FillRectangle(Brushes.Red, x, y, 5, 5);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static RunContext Run<T>(string aml) where T : GenericBinder, new() => Steps.Run(new ImageAction(), Steps.Load<T>(aml));

        private static Bitmap Read(string path) => new Bitmap(new MemoryStream(File.ReadAllBytes(path)));

        private static bool IsRed(Color c) => c.R > 200 && c.G < 80 && c.B < 80;

        [Theory]
        [InlineData("horizontal", 37, 1)]
        [InlineData("vertical", 1, 17)]
        public void FlipMovesTheMarkedCorner(string type, int x, int y)
        {
            Draw("in.png", 40, 20);
            Run<FlipBinder>($"<amimage ACTIVITY=\"flip\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" FLIP=\"{type}\" />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.Equal(new Size(40, 20), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(x, y)));
                Assert.False(IsRed(bmp.GetPixel(1, 1)));
            }
        }

        [Theory]
        [InlineData("horizontal", 26, 20, 20, 10)]
        [InlineData("vertical", 15, 41, 5, 30)]
        public void JoinPutsBothImagesSideBySide(string type, int w, int h, int x2, int y2)
        {
            Draw("a.png", 10, 20, -1, 0, Color.Red);
            Draw("b.png", 15, 20, -1, 0, Color.Blue);
            Run<MergeBinder>($"<amimage ACTIVITY=\"join\" firstImage=\"{P("a.png")}\" SecondImage=\"{P("b.png")}\" DestinationImage=\"{P("out.png")}\" join=\"{type}\" />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.Equal(new Size(w, h), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(2, 2)));
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(x2, y2).ToArgb());
            }
        }

        [Fact]
        public void CropKeepsTheRegion()
        {
            Draw("in.png", 40, 30, 10, 5);
            Run<CropBinder>($"<amimage ACTIVITY=\"crop\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" Left=\"10\" Top=\"5\" Width=\"20\" Height=\"10\" />");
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
            Draw("in.png", 40, 20);
            Run<RotateBinder>($"<amimage ACTIVITY=\"rotate\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.Equal(new Size(20, 40), bmp.Size);
                Assert.True(IsRed(bmp.GetPixel(18, 1)));
            }
        }

        [Theory]
        [InlineData(5)]
        [InlineData(-5)]
        public void DeskewLevelsTheLines(float degrees)
        {
            using (var bmp = new Bitmap(400, 300))
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(Color.Black, 4))
            {
                g.Clear(Color.White);
                g.TranslateTransform(200, 150);
                g.RotateTransform(degrees);
                for (var y = -100; y <= 100; y += 25) g.DrawLine(pen, -150, y, 150, y);
                bmp.Save(P("in.png"), ImageFormat.Png);
            }
            Run<RotateBinder>($"<amimage ACTIVITY=\"rotate\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" ROTATEANGLE=\"deskew\" />");
            using (var bmp = Read(P("out.png")))
            {
                // The top edge of the first line, at two columns 200 pixels apart.
                int Top(int x) => Enumerable.Range(0, bmp.Height).First(y => bmp.GetPixel(x, y).GetBrightness() < 0.5);
                var cx = bmp.Width / 2;
                var slope = Math.Atan2(Top(cx + 100) - Top(cx - 100), 200) * 180 / Math.PI;
                Assert.InRange(slope, -1, 1);
            }
        }

        [Fact]
        public void ResizeByPercentage()
        {
            Draw("in.png", 40, 20);
            Run<ResizeBinder>($"<amimage ACTIVITY=\"resize\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.bmp")}\" RESIZETYPE=\"percentage\" Percentage=\"50\" />");
            using (var bmp = Read(P("out.bmp")))
            {
                Assert.Equal(new Size(20, 10), bmp.Size);
                Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
            }
        }

        [Fact]
        public void ResizeToDiskSizeStaysUnderIt()
        {
            var random = new Random(1);
            using (var bmp = new Bitmap(200, 200))
            {
                for (var x = 0; x < 200; x++)
                    for (var y = 0; y < 200; y++) bmp.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bmp.Save(P("in.png"), ImageFormat.Png);
            }
            Run<ResizeBinder>($"<amimage ACTIVITY=\"resize\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" RESIZETYPE=\"file_size\" fileSize=\"20\" />");
            Assert.InRange(new FileInfo(P("out.png")).Length, 10 * 1024, 20 * 1024);
        }

        [Theory]
        [InlineData("top_left", "", 5, 7)]
        [InlineData("bottom_right", "", 45, 23)]
        [InlineData("center", "", 30, 22)]
        [InlineData("custom", "Left=\"12\" Top=\"3\"", 12, 3)]
        public void OverlayImageLandsAtItsPosition(string position, string more, int x, int y)
        {
            Draw("in.png", 60, 40, -1);
            Draw("small.png", 10, 10, -1, 0, Color.Red);
            Run<InsertBinder>($"<amimage ACTIVITY=\"overlay\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" OverlayImage=\"{P("small.png")}\" OverlayPosition=\"{position}\" LeftPad=\"5\" TopPad=\"7\" {more} />");
            using (var bmp = Read(P("out.png")))
            {
                Assert.True(IsRed(bmp.GetPixel(x, y)) && IsRed(bmp.GetPixel(x + 9, y + 9)));
                Assert.False(IsRed(bmp.GetPixel(x - 1, y - 1)) || IsRed(bmp.GetPixel(x + 10, y + 10)));
            }
        }

        [Fact]
        public void OverlayTextIsDrawnInItsColourAtLeftTop()
        {
            Draw("in.png", 80, 60, -1);
            Run<InsertBinder>($"<amimage ACTIVITY=\"overlay\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("out.png")}\" OverlayString=\"XX\" Color=\"Red\" Size=\"16\" FONTSTYLE=\"bold\" OverlayPosition=\"custom\" Left=\"25\" Top=\"20\" />");
            using (var bmp = Read(P("out.png")))
            {
                bool RedIn(int x0, int y0, int x1, int y1) =>
                    Enumerable.Range(x0, x1 - x0).Any(x => Enumerable.Range(y0, y1 - y0).Any(y => IsRed(bmp.GetPixel(x, y))));
                Assert.True(RedIn(10, 8, 40, 32));
                Assert.False(RedIn(50, 40, 80, 60));
            }
        }

        [Fact]
        public void ConvertSavesInTheExtensionsFormat()
        {
            Draw("in.png", 20, 10);
            Run<ConvertBinder>($"<amimage ACTIVITY=\"convert\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P("new/out.bmp")}\" />");
            using (var bmp = Read(P("new/out.bmp")))
            {
                Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
                Assert.True(IsRed(bmp.GetPixel(1, 1)));
            }
        }

        [Theory]
        [InlineData("*.png", "SUBFOLDERS=\"true\" KEEPFOLDERSTRUCT=\"true\" EXCLUDE=\"skip*;*.bak.png\"", "a.png|B.PNG|sub/c.png")]
        [InlineData("*.png", "SUBFOLDERS=\"true\" EXCLUDE=\"skip*\"", "a.png|B.PNG|c.png|x.bak.png")]
        [InlineData("*.png", "MATCHCASE=\"true\" EXCLUDE=\"^S|bak\" RE=\"true\"", "a.png|skip.png")]
        [InlineData("?.png", "ISNEWERTHAN=\"-1d\"", "B.PNG")]
        [InlineData("?.png", "ISOLDERTHAN=\"-1d\"", "a.png")]
        [InlineData("*.png", "ATTRFILTER=\"+R\"", "skip.png")]
        public void MaskSelectsTheSourcesAndPlacesTheOutputs(string mask, string options, string expected)
        {
            var src = Path.Combine(dir, "src");
            Draw("src/a.png", 10, 10);
            Draw("src/B.PNG", 10, 10);
            Draw("src/skip.png", 10, 10);
            Draw("src/x.bak.png", 10, 10);
            Draw("src/sub/c.png", 10, 10);
            File.WriteAllText(Path.Combine(src, "note.txt"), "");
            File.SetLastWriteTime(Path.Combine(src, "a.png"), DateTime.Now.AddDays(-3));
            File.SetAttributes(Path.Combine(src, "skip.png"), FileAttributes.ReadOnly);
            Directory.CreateDirectory(P("out"));
            var context = Run<FlipBinder>($"<amimage ACTIVITY=\"flip\" SourceImage=\"{Path.Combine(src, mask)}\" DestinationImage=\"{P("out")}\" Dataset=\"files\" {options} />");
            var written = Directory.GetFiles(P("out"), "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(P("out").Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(expected, string.Join("|", written));
            Assert.Equal(expected.Split('|').Length, context.Datasets["files"].Rows.Count(r => (int)r[2] == 0));
        }

        [Theory]
        [InlineData("out.png", "", "", ImageErrors.FileAlreadyExist)]
        [InlineData("out.png", "OVERWRITE=\"true\" ISNEWER=\"true\"", "", ImageErrors.FileIsNewerThanSource)]
        [InlineData("out.png", "OVERWRITE=\"true\" ISNEWER=\"true\"", "old", (ImageErrors)0)]
        [InlineData("out.png", "OVERWRITE=\"true\"", "R", ImageErrors.FileIsReadOnly)]
        [InlineData("out.png", "OVERWRITE=\"true\" OVERWRITEREADONLY=\"true\"", "R", (ImageErrors)0)]
        [InlineData(".out.png", "OVERWRITE=\"true\"", "", ImageErrors.FileIsHidden)]
        [InlineData(".out.png", "OVERWRITE=\"true\" OVERWRITEHIDDEN=\"true\"", "", (ImageErrors)0)]
        [InlineData("new.png", "OVERWRITE=\"true\" ONLYIFEXIST=\"true\"", "", ImageErrors.FileNotExistAtDestination)]
        public void OverwriteRulesAreRecordedInTheDataset(string output, string options, string existing, ImageErrors result)
        {
            Draw("in.png", 40, 20);
            if (output != "new.png") Draw(output, 5, 5);
            if (existing == "old") File.SetLastWriteTime(P(output), DateTime.Now.AddDays(-1));
            if (existing == "R") File.SetAttributes(P(output), FileAttributes.ReadOnly);
            var context = Run<FlipBinder>($"<amimage ACTIVITY=\"flip\" SourceImage=\"{P("in.png")}\" DestinationImage=\"{P(output)}\" Dataset=\"files\" {options} />");
            var row = context.Datasets["files"].Rows.Single();
            Assert.Equal((int)result, (int)row[2]);
            Assert.Equal(result == 0, string.IsNullOrEmpty((string)row[3]));
            if (File.Exists(P(output)))
                using (var bmp = Read(P(output))) Assert.Equal(result == 0 ? 40 : 5, bmp.Width);
        }

        [Theory]
        [InlineData("<amimage ACTIVITY=\"flip\" SourceImage=\"{0}/none*.png\" DestinationImage=\"{0}/out.png\" />", ImageErrors.FileNotExist)]
        [InlineData("<amimage ACTIVITY=\"flip\" SourceImage=\"{0}/bad.png\" DestinationImage=\"{0}/out.png\" />", ImageErrors.ImageFailed)]
        [InlineData("<amimage ACTIVITY=\"convert\" SourceImage=\"{0}/in.png\" DestinationImage=\"{0}/out.xyz\" />", ImageErrors.InvalidFormate)]
        [InlineData("<amimage ACTIVITY=\"resize\" SourceImage=\"{0}/in.png\" DestinationImage=\"{0}/out.png\" RESIZETYPE=\"file_size\" fileSize=\"0\" />", ImageErrors.FileSizeLess)]
        public void ErrorsCarryTheirCode(string aml, ImageErrors code)
        {
            Draw("in.png", 10, 10);
            File.WriteAllText(P("bad.png"), "not an image");
            var step = string.Format(aml, dir);
            var binder = step.Contains("convert") ? Steps.Load<ConvertBinder>(step) : step.Contains("resize") ? (GenericBinder)Steps.Load<ResizeBinder>(step) : Steps.Load<FlipBinder>(step);
            var error = Assert.Throws<ActivityException>(() => Steps.Run(new ImageAction(), binder));
            Assert.Equal((int)code, error.Code);
            Assert.False(string.IsNullOrEmpty(error.Message));
            Assert.False(File.Exists(P("out.png")));
        }
    }
}
