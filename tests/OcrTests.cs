using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.OCR;
using BelveNex.Plugins.Types;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// The amocr activities run through their AML step, binder and OCRAction.Execute on images drawn here.
    /// </summary>
    public class OcrTests
    {
        private readonly string _folder = Steps.NewFolder();

        // An 800x400 white image with each text drawn in black, large DejaVu Sans, its top-left corner at (X, Y).
        private string Draw(string name, params (string Text, int X, int Y)[] texts)
        {
            var path = Path.Combine(_folder, name);
            using (var bmp = new Bitmap(800, 400))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font("DejaVu Sans", 40))
            {
                g.Clear(Color.White);
                foreach (var t in texts) g.DrawString(t.Text, font, Brushes.Black, t.X, t.Y);
                bmp.Save(path, path.EndsWith(".tif") ? ImageFormat.Tiff : ImageFormat.Png);
            }
            return path;
        }

        // A two-page TIFF: "ONE" on page 1, "TWO" on page 2, joined by tiffcp.
        private string TwoPages()
        {
            var path = Path.Combine(_folder, "two.tif");
            var a = Draw("a.tif", ("ONE", 50, 50));
            var b = Draw("b.tif", ("TWO", 50, 50));
            using (var p = Process.Start(new ProcessStartInfo("tiffcp", $"\"{a}\" \"{b}\" \"{path}\"") { UseShellExecute = false }))
                p.WaitForExit();
            return path;
        }

        private static RunContext Run(string activity, string image, string extra = "")
        {
            var aml = $"<amocr ACTIVITY=\"{activity}\" image=\"{image}\" {extra} />";
            GenericBinder binder = activity == "get_text" ? Steps.Load<GetTextBinder>(aml)
                : activity == "get_words" ? Steps.Load<GetWordsBinder>(aml)
                : (GenericBinder)Steps.Load<GetLinesBinder>(aml);
            return Steps.Run(new OCRAction(), binder);
        }

        // The text of get_text with its spaces collapsed, or "page:text" for each row of get_words and get_lines.
        private static string Read(string activity, string image, string extra = "")
        {
            var context = Run(activity, image, extra + " RESULTVARIABLE=\"v\" RESULTDATASET=\"d\"");
            if (activity == "get_text") return Regex.Replace(context.Variables["v"], @"\s+", " ").Trim();
            var d = context.Datasets["d"];
            return string.Join("|", d.Rows.Select(r => $"{r[0]}:{Cell(d, r, "Text")}"));
        }

        private static object Cell(DataSet d, DataSet.Row r, string column) => r[d.Columns.IndexOf(column)];

        private static Rectangle Box(DataSet d, DataSet.Row r)
            => new Rectangle((int)Cell(d, r, "Left"), (int)Cell(d, r, "Top"), (int)Cell(d, r, "Width"), (int)Cell(d, r, "Height"));

        [Fact]
        public void GetText_ReadsTheWords()
        {
            var image = Draw("a.png", ("HELLO WORLD", 50, 50));
            var context = Run("get_text", image, "RESULTVARIABLE=\"text\"");
            Assert.Equal("HELLO WORLD", context.Variables["text"].Trim());
        }

        [Fact]
        public void GetWords_GivesEachWordWithTheBoxWhereItWasDrawn()
        {
            var image = Draw("a.png", ("HELLO", 40, 60), ("WORLD", 440, 250));
            var d = Run("get_words", image, "RESULTDATASET=\"words\"").Datasets["words"];
            Assert.Equal(new[] { "HELLO", "WORLD" }, d.Rows.Select(r => Cell(d, r, "Text")));
            Assert.True(new Rectangle(40, 60, 250, 70).Contains(Box(d, d.Rows[0])), Box(d, d.Rows[0]).ToString());
            Assert.True(new Rectangle(440, 250, 250, 70).Contains(Box(d, d.Rows[1])), Box(d, d.Rows[1]).ToString());
            Assert.All(d.Rows, r => Assert.True(Box(d, r).Width > 100));
        }

        [Fact]
        public void GetLines_GivesOneRowPerDrawnLine()
        {
            var image = Draw("a.png", ("HELLO WORLD", 50, 50), ("quick fox", 50, 200));
            var d = Run("get_lines", image, "RESULTDATASET=\"lines\"").Datasets["lines"];
            Assert.Equal(new[] { "HELLO WORLD", "quick fox" }, d.Rows.Select(r => Cell(d, r, "Text")));
            Assert.Equal(new object[] { 0, 1 }, d.Rows.Select(r => Cell(d, r, "LineIndex")));
            Assert.True(new Rectangle(50, 200, 400, 80).Contains(Box(d, d.Rows[1])), Box(d, d.Rows[1]).ToString());
        }

        [Theory]
        [InlineData("get_words")]
        [InlineData("get_lines")]
        public void Region_ReadsOnlyItsTextAndGivesBoxesInTheWholeImage(string activity)
        {
            var image = Draw("a.png", ("LEFT", 30, 50), ("RIGHT", 450, 250));
            var d = Run(activity, image, "left=\"400\" top=\"200\" width=\"400\" height=\"200\" RESULTDATASET=\"d\"").Datasets["d"];
            Assert.Equal("RIGHT", Cell(d, Assert.Single(d.Rows), "Text"));
            Assert.True(new Rectangle(450, 250, 250, 70).Contains(Box(d, d.Rows[0])), Box(d, d.Rows[0]).ToString());
        }

        [Fact]
        public void Region_GetTextReadsOnlyItsText()
            => Assert.Equal("RIGHT", Read("get_text", Draw("a.png", ("LEFT", 30, 50), ("RIGHT", 450, 250)),
                "left=\"400\" top=\"200\" width=\"400\" height=\"200\""));

        [Theory]
        [InlineData("get_text", "allpage=\"true\"", "ONE TWO")]
        [InlineData("get_text", "page=\"2\"", "TWO")]
        [InlineData("get_text", "page=\"2,1\"", "TWO ONE")]
        [InlineData("get_words", "allpage=\"true\"", "1:ONE|2:TWO")]
        [InlineData("get_words", "page=\"2\"", "2:TWO")]
        [InlineData("get_lines", "page=\"1-2\"", "1:ONE|2:TWO")]
        public void Pages_OfATwoPageTiff(string activity, string page, string expected)
            => Assert.Equal(expected, Read(activity, TwoPages(), page));

        [Theory]
        [InlineData("get_words", "hel", false, "1:HELLO|1:hello")]
        [InlineData("get_words", "hel", true, "1:hello")]
        [InlineData("get_lines", "FOX", false, "1:hello fox")]
        [InlineData("get_lines", "^HELLO", true, "1:HELLO WORLD")]
        public void Filter_KeepsWhatMatches(string activity, string filter, bool matchCase, string expected)
        {
            var image = Draw("a.png", ("HELLO WORLD", 50, 50), ("hello fox", 50, 200));
            Assert.Equal(expected, Read(activity, image, $"FILTER=\"{filter}\" MATCHCASE=\"{matchCase}\""));
        }

        [Theory]
        [InlineData("none.png", "RESULTVARIABLE=\"v\"", 7004)]
        [InlineData("bad.png", "RESULTVARIABLE=\"v\"", 33800)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"3\"", 33801)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"2-3\"", 33801)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"x\"", 33801)]
        [InlineData("", "RESULTVARIABLE=\"v\"", 1002)]
        [InlineData("two.tif", "", 1002)]
        public void Errors_FailWithTheirCode(string image, string extra, int code)
        {
            TwoPages();
            File.WriteAllText(Path.Combine(_folder, "bad.png"), "not an image");
            var path = image == "" ? "" : Path.Combine(_folder, image);
            var e = Assert.ThrowsAny<BelveNexException>(() => Run("get_text", path, extra));
            Assert.Equal(code, e.Code);
        }
    }
}
