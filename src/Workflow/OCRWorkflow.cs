/*
 * Runs one OCR step: it reads the image, region, languages, page choice and segmentation mode from
 * the step's binder, hands them to an OCRTessClient, and stores the result in the context. Which
 * client method is called depends on two choices: the binder kind (text, lines or words) and the
 * page choice (all pages, a list or range, or a single number). Text goes into a variable, and
 * lines and words go into a dataset. A Tesseract failure is raised again as an activity error.
 */
using System.Drawing;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.OCR;
using BelveNex.Plugins.OCR.Constructs;
using BelveNex.Plugins.OCR.Core;
using Tesseract;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Workflow
{
    /// <summary>
    /// The runtime of the OCR action: does the work of a step's binder through OCRTessClient.
    /// </summary>
    public static class OCRWorkflow
    {
        /// <summary>
        /// Runs the activity whose binder is given.
        /// </summary>
        /// <param name="binder">The step's binder, loaded.</param>
        /// <param name="context">The context that receives the result.</param>
        public static void Execute(GenericBinder binder, IContext context)
        {
            var ocr = binder as OCRBinder;
            if (ocr == null) throw new ActionNotSupportedException();
            var image = ocr.RImage;
            var text = binder as GetTextBinder;
            var words = binder as GetWordsBinder;
            // The result names a variable for a text binder and a dataset otherwise; the lines
            // branch below also reads Filter and MatchCase through words.
            var result = text != null ? text.RResultVariable : words.RResultDataset;
            // A region is used only when both Width and Height are filled in; if either is blank,
            // Rectangle.Empty is passed, whatever Left and Top hold.
            var region = string.IsNullOrWhiteSpace(ocr.Width) || string.IsNullOrWhiteSpace(ocr.Height)
                ? Rectangle.Empty
                : new Rectangle(ocr.RLeft, ocr.RTop, ocr.RWidth, ocr.RHeight);
            var config = new OCRConfigConstruct
            {
                Languages = ocr.RLanguages,
                ExactCopy = ocr.ExactCopy
            };
            var pages = ocr.Page;
            // A page string such as "1,3" or "2-5" counts as specified and goes to the client
            // unparsed; "3" parses to pageNo 3; "x" throws unless AllPage is set. AllPage outranks
            // specified in every branch below.
            var specified = pages.Contains(",") || pages.Contains("-");
            int pageNo = 0;
            if (!ocr.AllPage && !specified && !int.TryParse(pages, out pageNo))
                throw new ActivityException(OCRErrors.InvalidPageNo, R.ErrorInvalidPageNo);
            try
            {
                // The client receives the image here and again in each call, and the using block
                // disposes of it once the result is stored.
                using (IOCRClient client = new OCRTessClient(config, image, ocr.PageSegMode))
                {
                    if (text != null)
                        context.SetVariable(result, ocr.AllPage ? client.GetAllPagesText(image, region)
                            : specified ? client.GetSpecifiedPagesText(image, pages, region)
                            : client.GetSinglePageText(image, pageNo, region));
                    else if (binder is GetLinesBinder)
                        context.SetDataset(result, ocr.AllPage ? client.GetAllPagesLineRectangles(image, region, words.Filter, words.MatchCase)
                            : specified ? client.GetSpecifiedPagesLineRectangles(image, pages, region, words.Filter, words.MatchCase)
                            : client.GetSinglePageLineRectangles(image, pageNo, region, words.Filter, words.MatchCase));
                    else
                        context.SetDataset(result, ocr.AllPage ? client.GetAllPagesWordRectangles(image, region, words.Filter, words.MatchCase)
                            : specified ? client.GetSpecifiedPagesWordRectangles(image, pages, region, words.Filter, words.MatchCase)
                            : client.GetSinglePageWordRectangles(image, pageNo, region, words.Filter, words.MatchCase));
                }
            }
            catch (TesseractException)
            {
                // Only TesseractException is mapped to this error; any other exception propagates
                // unchanged.
                throw new ActivityException(OCRErrors.OcrFailed, R.ErrorOcrFailed);
            }
        }
    }
}
