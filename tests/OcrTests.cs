/*
 * Draws images into a fresh temp folder with System.Drawing, runs amocr steps on them through
 * Steps.Run, and checks the result variable, the dataset rows or the error code thrown. Text
 * builds the drawing callback that Steps.Draw applies. TwoPages joins two drawn TIFFs into one
 * multi-page file with the external tiffcp tool, so the page tests need tiffcp on the path. Read
 * flattens any activity's result into one comparable string. Cell and Box look columns up by name,
 * so the tests don't depend on column order.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Types;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// The amocr activities run through their AML step, binder and OCRAction.Execute on images drawn here.
    /// </summary>
    public class OcrTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and names
        /// like a.png don't collide.
        /// </summary>
        private readonly string _folder = Steps.NewFolder();

        // Draws each text in black, large DejaVu Sans (the images here are 800x400 white), its top-left corner at (X, Y).
        private static Action<Graphics> Text(params (string Text, int X, int Y)[] texts) => g =>
        {
            // The box bounds asserted below, such as 250x70 per word, assume this font size; the
            // font is disposed once all texts are drawn.
            using (var font = new Font("DejaVu Sans", 40))
                foreach (var t in texts) g.DrawString(t.Text, font, Brushes.Black, t.X, t.Y);
        };

        // A two-page TIFF: "ONE" on page 1, "TWO" on page 2, joined by tiffcp.
        private string TwoPages()
        {
            var path = Path.Combine(_folder, "two.tif");
            var a = Steps.Draw(_folder, "a.tif", 800, 400, Color.White, Text(("ONE", 50, 50)));
            var b = Steps.Draw(_folder, "b.tif", 800, 400, Color.White, Text(("TWO", 50, 50)));
            // tiffcp writes its inputs as pages in argument order, so a becomes page 1; waiting
            // for exit makes sure the file is complete before OCR opens it.
            using (var p = Process.Start(new ProcessStartInfo("tiffcp", $"\"{a}\" \"{b}\" \"{path}\"") { UseShellExecute = false }))
                p.WaitForExit();
            return path;
        }

        // The text of get_text with its spaces collapsed, or "page:text" for each row of get_words and get_lines.
        private static string Read(string activity, string image, string extra = "")
        {
            // Both result names are set whatever the activity, so one step string serves get_text,
            // get_words and get_lines; only the one that fits is read back.
            var context = Steps.Run($"<amocr ACTIVITY=\"{activity}\" image=\"{image}\" {extra} RESULTVARIABLE=\"v\" RESULTDATASET=\"d\" />");
            // Collapsing whitespace lets page output compare as one line, e.g. "ONE\n\nTWO\n"
            // becomes "ONE TWO".
            if (activity == "get_text") return Regex.Replace(context.Variables["v"], @"\s+", " ").Trim();
            var d = context.Datasets["d"];
            // The first column is taken as the page number; rows join with "|", giving for example
            // "1:ONE|2:TWO".
            return string.Join("|", d.Rows.Select(r => $"{r[0]}:{Cell(d, r, "Text")}"));
        }

        private static object Cell(DataSet d, DataSet.Row r, string column) => r[d.Columns.IndexOf(column)];

        /// <summary>
        /// The casts need the columns to hold boxed ints; any other numeric type throws
        /// InvalidCastException.
        /// </summary>
        private static Rectangle Box(DataSet d, DataSet.Row r)
            => new Rectangle((int)Cell(d, r, "Left"), (int)Cell(d, r, "Top"), (int)Cell(d, r, "Width"), (int)Cell(d, r, "Height"));

        [Fact]
        public void GetTextReadsTheWords()
        {
            var image = Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("HELLO WORLD", 50, 50)));
            var context = Steps.Run($"<amocr ACTIVITY=\"get_text\" image=\"{image}\" RESULTVARIABLE=\"text\" />");
            Assert.Equal("HELLO WORLD", context.Variables["text"].Trim());
        }

        [Fact]
        public void GetWordsGivesEachWordWithTheBoxWhereItWasDrawn()
        {
            var image = Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("HELLO", 40, 60), ("WORLD", 440, 250)));
            var d = Steps.Run($"<amocr ACTIVITY=\"get_words\" image=\"{image}\" RESULTDATASET=\"words\" />").Datasets["words"];
            Assert.Equal(new[] { "HELLO", "WORLD" }, d.Rows.Select(r => Cell(d, r, "Text")));
            // Contains needs the whole recognized box inside the bound, e.g. HELLO drawn at
            // (40,60) must fit within 40..290 by 60..130.
            Assert.True(new Rectangle(40, 60, 250, 70).Contains(Box(d, d.Rows[0])), Box(d, d.Rows[0]).ToString());
            Assert.True(new Rectangle(440, 250, 250, 70).Contains(Box(d, d.Rows[1])), Box(d, d.Rows[1]).ToString());
            // Guards against boxes too small to be a whole word, which would still pass the
            // containment checks.
            Assert.All(d.Rows, r => Assert.True(Box(d, r).Width > 100));
        }

        [Fact]
        public void GetLinesGivesOneRowPerDrawnLine()
        {
            var image = Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("HELLO WORLD", 50, 50), ("quick fox", 50, 200)));
            var d = Steps.Run($"<amocr ACTIVITY=\"get_lines\" image=\"{image}\" RESULTDATASET=\"lines\" />").Datasets["lines"];
            Assert.Equal(new[] { "HELLO WORLD", "quick fox" }, d.Rows.Select(r => Cell(d, r, "Text")));
            // Compared as boxed objects, so LineIndex must be an int column; 0 and 1 stored as
            // long would not be equal.
            Assert.Equal(new object[] { 0, 1 }, d.Rows.Select(r => Cell(d, r, "LineIndex")));
            Assert.True(new Rectangle(50, 200, 400, 80).Contains(Box(d, d.Rows[1])), Box(d, d.Rows[1]).ToString());
        }

        [Theory]
        [InlineData("get_words")]
        [InlineData("get_lines")]
        public void RegionReadsOnlyItsTextAndGivesBoxesInTheWholeImage(string activity)
        {
            var image = Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("LEFT", 30, 50), ("RIGHT", 450, 250)));
            // The region is the lower-right quarter: RIGHT at (450,250) falls in it, LEFT at
            // (30,50) does not. A box relative to the region would start near (50,50) and fail the
            // check below.
            var d = Steps.Run($"<amocr ACTIVITY=\"{activity}\" image=\"{image}\" left=\"400\" top=\"200\" width=\"400\" height=\"200\" RESULTDATASET=\"d\" />").Datasets["d"];
            Assert.Equal("RIGHT", Cell(d, Assert.Single(d.Rows), "Text"));
            Assert.True(new Rectangle(450, 250, 250, 70).Contains(Box(d, d.Rows[0])), Box(d, d.Rows[0]).ToString());
        }

        [Fact]
        public void GetTextReadsOnlyTheRegionsText()
            => Assert.Equal("RIGHT", Read("get_text", Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("LEFT", 30, 50), ("RIGHT", 450, 250))),
                "left=\"400\" top=\"200\" width=\"400\" height=\"200\""));

        [Theory]
        [InlineData("get_text", "allpage=\"true\"", "ONE TWO")]
        [InlineData("get_text", "page=\"2\"", "TWO")]
        [InlineData("get_text", "page=\"2,1\"", "TWO ONE")]
        [InlineData("get_words", "allpage=\"true\"", "1:ONE|2:TWO")]
        [InlineData("get_words", "page=\"2\"", "2:TWO")]
        [InlineData("get_lines", "page=\"1-2\"", "1:ONE|2:TWO")]
        public void PagesChooseWhatIsReadOfATwoPageTiff(string activity, string page, string expected)
            => Assert.Equal(expected, Read(activity, TwoPages(), page));

        /// <summary>
        /// The filter acts as a regular expression on each row's text, as "^HELLO" shows; with
        /// MATCHCASE false "hel" keeps both HELLO and hello.
        /// </summary>
        [Theory]
        [InlineData("get_words", "hel", false, "1:HELLO|1:hello")]
        [InlineData("get_words", "hel", true, "1:hello")]
        [InlineData("get_lines", "FOX", false, "1:hello fox")]
        [InlineData("get_lines", "^HELLO", true, "1:HELLO WORLD")]
        public void FilterKeepsWhatMatches(string activity, string filter, bool matchCase, string expected)
        {
            var image = Steps.Draw(_folder, "a.png", 800, 400, Color.White, Text(("HELLO WORLD", 50, 50), ("hello fox", 50, 200)));
            Assert.Equal(expected, Read(activity, image, $"FILTER=\"{filter}\" MATCHCASE=\"{matchCase}\""));
        }

        [Theory]
        [InlineData("none.png", "RESULTVARIABLE=\"v\"", (int)OCRErrors.FileNotExist)]
        [InlineData("bad.png", "RESULTVARIABLE=\"v\"", (int)OCRErrors.ImageNotLoaded)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"3\"", (int)OCRErrors.InvalidPageNo)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"2-3\"", (int)OCRErrors.InvalidPageNo)]
        [InlineData("two.tif", "RESULTVARIABLE=\"v\" page=\"x\"", (int)OCRErrors.InvalidPageNo)]
        [InlineData("", "RESULTVARIABLE=\"v\"", 1002)] // MissingRequiredParameterException
        public void ErrorsFailWithTheirCode(string image, string extra, int code)
        {
            // Both files are written for every case so that each row's named file exists; none.png
            // is left absent.
            TwoPages();
            File.WriteAllText(Path.Combine(_folder, "bad.png"), "not an image");
            // An empty name stays empty rather than becoming the folder path, so the step has no
            // image and fails with 1002.
            var path = image == "" ? "" : Path.Combine(_folder, image);
            // ThrowsAny also accepts subclasses of BelveNexException, so each error type only has
            // to derive from it.
            var e = Assert.ThrowsAny<BelveNexException>(() => Steps.Run($"<amocr ACTIVITY=\"get_text\" image=\"{path}\" {extra} />"));
            Assert.Equal(code, e.Code);
        }
    }
}
