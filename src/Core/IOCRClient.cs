using System;
using System.Drawing;

using BelveNex.Plugins.Types;

namespace BelveNex.Plugins.OCR.Core
{
    /// <summary>
    /// Defines the Interface for OCR functionality
    /// </summary>
    public interface IOCRClient : IDisposable
    {
        /// <summary>
        /// Performs OCR on a single page and returns its text as a string
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pageNo"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        string GetSinglePageText(string imagePath, int pageNo, Rectangle region);

        /// <summary>
        /// Performs OCR on all pages of the provided image and returns their text separated by new lines.
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        string GetAllPagesText(string imagePath, Rectangle region);

        /// <summary>
        /// Performs OCR on the specified pages of the provided image and returns the accumulated string
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        string GetSpecifiedPagesText(string imagePath, string pages, Rectangle region);

        /// <summary>
        /// Returns list of words along with their bounding rectangles that match the search (EndsWith) for a given page
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        DataSet GetSinglePageWordRectangles(string imagePath, int pageNo, Rectangle region, string search, bool matchCase);

        /// <summary>
        /// Returns list of words along with their bounding rectangles that match the search (EndsWith) for each page
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        DataSet GetAllPagesWordRectangles(string imagePath, Rectangle region, string search, bool matchCase);

        /// <summary>
        /// Returns list of words along with their bounding rectangles that match the search (EndsWith) for the specified pages
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pages"></param>
        /// <param name="search"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        DataSet GetSpecifiedPagesWordRectangles(string imagePath, string pages, Rectangle region, string search, bool matchCase);

        /// <summary>
        /// Returns list of lines along with their bounding rectangles that match the search (EndsWith) for a given page
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        DataSet GetSinglePageLineRectangles(string imagePath, int pageNo, Rectangle region, string search, bool matchCase);

        /// <summary>
        /// Returns list of lines along with their bounding rectangles that match the search (EndsWith) for each page
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        DataSet GetAllPagesLineRectangles(string imagePath, Rectangle region, string search, bool matchCase);

        /// <summary>
        /// Returns list of lines along with their bounding rectangles that match the search (EndsWith) for the specified pages
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pages"></param>
        /// <param name="search"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        DataSet GetSpecifiedPagesLineRectangles(string imagePath, string pages, Rectangle region, string search, bool matchCase);
    }
}
