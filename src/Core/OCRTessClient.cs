/*
 * Runs Tesseract OCR over the pages of one image file and returns either plain text or tables of
 * word or line bounding boxes. The constructor maps the configured language names to Tesseract
 * codes, downloads any missing trained-data files into a shared folder and creates the engine, so
 * construction can be slow and can throw. Each public query first resolves its pages (one number,
 * all pages, or a spec such as "1,3-5"). For each page it then thresholds the page or region, runs
 * recognition on that result and collects text or rows, joining multi-page results in the order
 * the pages were requested. The instance owns the engine and frees it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Drawing;
using BelveNex.Plugins.OCR.ImageClient;
using BelveNex.Plugins.OCR.Constructs;
using Tesseract;
using BelveNex.Plugins.OCR.Actions;
using System.Text.RegularExpressions;
using BelveNex.Plugins.Types;

namespace BelveNex.Plugins.OCR.Core
{
    public class OCRTessClient : IOCRClient, IDisposable
    {
        private TesseractEngine _engine;
        private readonly string _imagePath;
        private readonly OCRConfigConstruct _configConstruct;
        /// <summary>
        /// This is Tesseract's mode, made by casting the plugin's PageSegmentationMode through int,
        /// so the two enums must share numeric values.
        /// </summary>
        private readonly PageSegMode _pageSegMode;

        /// <summary>
        /// Maps the upper-case language names accepted in the config to Tesseract language codes;
        /// Init replaces this dictionary.
        /// </summary>
        internal Dictionary<string, string> TessSupportedLanguages = new Dictionary<string, string>();

        public OCRTessClient(OCRConfigConstruct ocrConfigConstruct, string imagePath, PageSegmentationMode pageSegMode)
        {
            _imagePath = imagePath;
            _configConstruct = ocrConfigConstruct;
            _pageSegMode = (PageSegMode)(int)pageSegMode;
            // Init reads _configConstruct, so it must run after the fields are assigned.
            Init();
        }

        public string GetSinglePageText(string filePath, int pageNo, Rectangle region) => GetPageText(pageNo, region);

        public string GetAllPagesText(string filePath, Rectangle region)
        {
            var sb = new StringBuilder();
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            // Pages are numbered from 1, so the loop runs from 1 through pageCount inclusive, and
            // each page's text ends with a line break.
            for (var i = 1; i <= pageCount; i++)
                sb.AppendLine(GetPageText(i, region));
            return sb.ToString();
        }

        public string GetSpecifiedPagesText(string filePath, string pages, Rectangle region)
        {
            var pageNos = GetPageNumbers(pages);
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            // Only the largest requested number is compared with the page count, so for a 3-page
            // file "2,4" throws InvalidPageNo before any page is read.
            if (pageNos.Max() > pageCount) throw new ActivityException(OCRErrors.InvalidPageNo, BelveNex.Resources.Plugins.OCR.R.ErrorInvalidPageNo);
            var sb = new StringBuilder();
            // Pages are processed in the order written and duplicates are kept, so "2,2" yields
            // page 2's text twice.
            foreach (var pageNo in pageNos) sb.AppendLine(GetPageText(pageNo, region));

            return sb.ToString();
        }

        public DataSet GetSinglePageWordRectangles(string filePath, int pageNo, Rectangle region, string search, bool matchCase)
            => GetWordRectangles(pageNo, region, search, matchCase);

        public DataSet GetAllPagesWordRectangles(string filePath, Rectangle region, string search, bool matchCase)
        {
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            var words = new DataSet("PageIndex", "LineIndex", "WordIndex", "Text", "Top", "Left", "Width", "Height");
            for (var i = 1; i <= pageCount; i++)
            {
                var pageWords = GetWordRectangles(i, region, search, matchCase);
                // Appends each page's rows to the combined table, whose columns must match the
                // order used in GetWordRectangles.
                foreach (DataSet.Row row in pageWords.Rows) words.Rows.Add(row);
            }

            return words;
        }

        public DataSet GetSpecifiedPagesWordRectangles(string filePath, string pages, Rectangle region, string search, bool matchCase)
        {
            var pageNos = GetPageNumbers(pages);
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            if (pageNos.Max() > pageCount) throw new ActivityException(OCRErrors.InvalidPageNo, BelveNex.Resources.Plugins.OCR.R.ErrorInvalidPageNo);
            var words = new DataSet("PageIndex", "LineIndex", "WordIndex", "Text", "Top", "Left", "Width", "Height");
            foreach (var pageNo in pageNos)
            {
                var pageWords = GetWordRectangles(pageNo, region, search, matchCase);
                foreach (DataSet.Row row in pageWords.Rows) words.Rows.Add(row);
            }

            return words;
        }

        public DataSet GetSinglePageLineRectangles(string filePath, int pageNo, Rectangle region, string search, bool matchCase) 
            => GetLineRectangles(pageNo, region, search, matchCase);

        public DataSet GetAllPagesLineRectangles(string filePath, Rectangle region, string search, bool matchCase)
        {
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            var lines = new DataSet("PageIndex", "LineIndex", "Text", "Top", "Left", "Width", "Height");
            for (var i = 1; i <= pageCount; i++)
            {
                var pageLines = GetLineRectangles(i, region, search, matchCase);
                foreach (DataSet.Row row in pageLines.Rows) lines.Rows.Add(row);
            }

            return lines;
        }

        public DataSet GetSpecifiedPagesLineRectangles(string filePath, string pages, Rectangle region, string search, bool matchCase)
        {
            var pageNos = GetPageNumbers(pages);
            var pageCount = ImageLoader.GetPageCount(_imagePath);
            if (pageNos.Max() > pageCount) throw new ActivityException(OCRErrors.InvalidPageNo, BelveNex.Resources.Plugins.OCR.R.ErrorInvalidPageNo);
            var lines = new DataSet("PageIndex", "LineIndex", "Text", "Top", "Left", "Width", "Height");
            foreach (var pageNo in pageNos)
            {
                var pageLines = GetLineRectangles(pageNo, region, search, matchCase);
                foreach (DataSet.Row row in pageLines.Rows) lines.Rows.Add(row);
            }

            return lines;
        }

        private string GetPageText(int pageNo, Rectangle region)
        {
            string text;
            using (var image = GetThresholdedImage(pageNo, region))
                using (var page = _engine.Process(image, _pageSegMode))
                {
                    // With ExactCopy, Tesseract's line breaks are kept; otherwise every CRLF, LF
                    // or CR becomes a space, so "a\r\nb" becomes "a b".
                    text = _configConstruct.ExactCopy 
                        ? page.GetText() 
                        : page.GetText().Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
                }

            return text;
        }

        private DataSet GetWordRectangles(int pageNo, Rectangle region, string search, bool matchCase)
        {
            var words = new DataSet("PageIndex", "LineIndex", "WordIndex", "Text", "Top", "Left", "Width", "Height");
            // Recognition runs on the thresholded image returned by GetThresholdedImage, not on
            // the original page.
            using (var image = GetThresholdedImage(pageNo, region))
                using (var page = _engine.Process(image, _pageSegMode))
                {
                    var lineIndex = 0;
                    using (var iterator = page.GetIterator())
                    {
                        iterator.Begin();
                        // Inside these do-while loops, continue jumps to the loop condition, so a
                        // skipped line or word still advances the iterator.
                        do
                        { 
                            // Word numbers restart at 0 on each line and count only added words,
                            // so skipped words leave no gaps.
                            var wordIndex = 0;
                            var lineText = iterator.GetText(PageIteratorLevel.TextLine);
                            if (string.IsNullOrWhiteSpace(lineText)) continue;
                            do
                            {
                                var wordText = iterator.GetText(PageIteratorLevel.Word);

                                Regex r = null;
                                if (!string.IsNullOrEmpty(search)) r = matchCase ? new Regex(search) : new Regex(search, RegexOptions.IgnoreCase);
                                // When a search is given, a word is kept only if the regular
                                // expression matches part of it; characters such as '.' or '(' act
                                // as pattern syntax, and an invalid pattern throws
                                // ArgumentException.
                                if (r != null && !r.IsMatch(wordText)) continue;

                                var wordRect = new Rect();
                                // Words without a bounding box or with blank text are dropped and
                                // do not take a word number.
                                if (!iterator.TryGetBoundingBox(PageIteratorLevel.Word, out wordRect)) continue;
                                if (string.IsNullOrWhiteSpace(wordText)) continue;

                                // When a region is given, box coordinates are relative to it, so
                                // its origin is added: region origin (100,50) and a word at X1=10,
                                // Y1=20 give left 110 and top 70.
                                var top = region.IsEmpty ? wordRect.Y1 : wordRect.Y1 + region.Top;
                                var left = region.IsEmpty ? wordRect.X1 : wordRect.X1 + region.Left;
                                words.AddRow(pageNo, lineIndex, wordIndex, wordText, top, left, wordRect.Width, wordRect.Height);
                                wordIndex++;
                            } while (iterator.Next(PageIteratorLevel.TextLine, PageIteratorLevel.Word));
                            // Counts every non-blank line whether or not any of its words matched,
                            // so word rows keep the line's position among the non-blank lines.
                            lineIndex++;
                        } while (iterator.Next(PageIteratorLevel.TextLine));
                    }
                }

            return words;
        }

        private DataSet GetLineRectangles(int pageNo, Rectangle region, string search, bool matchCase)
        {
            var lines = new DataSet("PageIndex", "LineIndex", "Text", "Top", "Left", "Width", "Height");
            using (var image = GetThresholdedImage(pageNo, region))
                using (var page = _engine.Process(image, _pageSegMode))
                {
                    var lineIndex = 0;
                    using (var iterator = page.GetIterator())
                    {
                        iterator.Begin();
                        do
                        {
                            // The line text is trimmed before it is matched and stored, so
                            // surrounding whitespace and line breaks never reach the regex or the
                            // table.
                            var lineText = iterator.GetText(PageIteratorLevel.TextLine)?.Trim();
                            if (string.IsNullOrWhiteSpace(lineText)) continue;

                            Regex r = null;
                            if (!string.IsNullOrEmpty(search)) r = matchCase ? new Regex(search) : new Regex(search, RegexOptions.IgnoreCase);
                            if (r != null && !r.IsMatch(lineText)) continue;

                            var lineRect = new Rect();
                            if (!iterator.TryGetBoundingBox(PageIteratorLevel.TextLine, out lineRect)) continue;
                            if (string.IsNullOrWhiteSpace(lineText)) continue;

                            var top = region.IsEmpty ? lineRect.Y1 : lineRect.Y1 + region.Top;
                            var left = region.IsEmpty ? lineRect.X1 : lineRect.X1 + region.Left;
                            lines.AddRow(pageNo, lineIndex, lineText, top, left, lineRect.Width, lineRect.Height);
                            // Counts only added lines, so with a search the index numbers the
                            // matches: the second matching line gets 1 wherever it sits on the
                            // page.
                            lineIndex++;
                        } while (iterator.Next(PageIteratorLevel.TextLine));
                    }
                }

            return lines;
        }

        private void Init()
        {
            TessSupportedLanguages = new Dictionary<string, string>
            {
                { "ENGLISH", "eng" },
                { "FRENCH", "fra" },
                { "GERMAN", "deu" },
                { "SPANISH", "spa" },
                { "RUSSIAN", "rus" },
                { "ITALIAN", "ita" },
                { "PORTUGUESE", "por" },
                { "DUTCH", "nld" },
                { "HEBREW", "heb" },
                { "JAPANESE", "jpn" }, 
                { "TURKISH", "tur" }
            };

            // Names not in the dictionary are dropped here and the rest are joined with '+', so
            // ENGLISH and FRENCH give "eng+fra" and the engine loads both models together.
            var language = string.Join("+", TessSupportedLanguages.Where(x => _configConstruct.Languages.Contains(x.Key)).Select(x => x.Value));

            var commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Trained data is kept in a machine-wide folder under CommonApplicationData, which
            // every instance shares.
            var tessDataPath = Path.Combine(commonApplicationData, "Belvenex", "TessData");
            var branch = "main";
            var tessData = "tessdata_best";

            foreach (var lang in _configConstruct.Languages)
            {
                // Unlike the filtered join above, this lookup throws KeyNotFoundException for a
                // configured name that is not in the dictionary.
                var fileName = $"{TessSupportedLanguages[lang]}.traineddata";
                var filePath = Path.Combine(tessDataPath, fileName);
                // A file already present is reused as is and is not downloaded again.
                if (File.Exists(filePath)) continue;

                // Allows up to three attempts per file; each failure is swallowed until the third,
                // which raises FileNotExist.
                byte i = 0;
                while (i < 3)
                {
                    try
                    {
                        using (var wc = new WebClient())
                            wc.DownloadFile(new Uri($"https://downloads.example/belvenex.aspx?tessdata={tessData}&branch={branch}&file={fileName}"), filePath);
                        break;
                    }
                    catch
                    {
                        i++;
                        if (i >= 3) throw new ActivityException(OCRErrors.FileNotExist, BelveNex.Resources.Plugins.OCR.R.ErrorTessDataDownload);
                    }
                }
            }

            // The engine is created only after every requested file is present, using the LSTM
            // recognizer alone.
            _engine = new TesseractEngine(tessDataPath, language, EngineMode.LstmOnly);
        }

        private Pix GetThresholdedImage(int pageNo, Rectangle region)
        {
            // A full recognition pass runs only to obtain the binarized image; with a region,
            // Tesseract works on that rectangle alone, and callers add the region origin to the
            // box coordinates. The page is disposed on return, before the caller hands the result
            // to the same engine, which holds one page at a time.
            using (var img = ImageLoader.GetPage(_imagePath, pageNo))
                using (var page = region.IsEmpty 
                    ? _engine.Process(img, _pageSegMode) 
                    : _engine.Process(img, new Rect(region.X, region.Y, region.Width, region.Height), _pageSegMode))
                    return page.GetThresholdedImage();
        }

        /// <summary>
        /// Parses a page spec into numbers: a comma list, one dash range, or a comma list mixing
        /// numbers and ranges, so "1,3-5" gives 1,3,4,5. A reversed range such as "5-3" adds
        /// nothing, and parts after a second dash are ignored, so "1-2-3" gives 1,2.
        /// </summary>
        private List<int> GetPageNumbers(string page)
        {
            var list = new List<int>();
            if (page.Contains(",") && !page.Contains("-"))
                foreach (var val in page.Split(','))
                    list.Add(GetInt(val));

            else if (!page.Contains(",") && page.Contains("-"))
            {
                var vals = page.Split('-');
                var first = GetInt(vals[0]);
                var last = GetInt(vals[1]);
                if (last >= first)
                    for (var i = first; i <= last; i++) 
                        list.Add(i);
            }
            else if (page.Contains(",") && page.Contains("-"))
            {
                var value = page.Split(',');
                foreach (var val in value)
                {
                    if (val.Contains("-"))
                    {
                        var vals = val.Split('-');
                        var first = GetInt(vals[0]);
                        var last = GetInt(vals[1]);
                        if (last >= first)
                            for (var i = first; i <= last; i++) 
                                list.Add(i);
                    }    
                    else
                    {
                        list.Add(GetInt(val));
                    }
                }
            }
            else
            {
                list.Add(GetInt(page));
            }
            // Reached, for example, with "5-3" alone; a spec that mixes a valid number with a
            // reversed range keeps the valid part.
            if (list.Count == 0) throw new ActivityException(OCRErrors.InvalidPageNo, BelveNex.Resources.Plugins.OCR.R.ErrorInvalidPageNo);

            return list;
        }

        private int GetInt(string value)
        {
            int val;
            // TryParse accepts surrounding whitespace and a sign, so " 3" gives 3 and "-1" gives
            // -1; anything else, including the empty piece in "1,,2", becomes InvalidPageNo.
            if (int.TryParse(value, out val)) return val;
            throw new ActivityException(OCRErrors.InvalidPageNo, BelveNex.Resources.Plugins.OCR.R.ErrorInvalidPageNo);
        }

        #region IDisposable Support

        private bool _disposedValue;

        /// <summary>
        /// Frees the engine at most once, and only when called with disposing true; later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {     
                    _engine.Dispose();
                    _engine = null;
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
