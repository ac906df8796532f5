/*
 * Builds the Project-screen description of an image-recognition step. DescribeStep picks a
 * search-position label and formats it with the needle and haystack images. It then always adds
 * the dataset sentence, the file-option clauses and the attributes binder's description, in that
 * order. GetFileOptionsVisualDescription returns its clauses as a separate string that
 * DescribeStep appends.
 */
using System;
using System.Text;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// Activity class for ImageRecognize activity
    /// </summary>
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelImageRecognize", TitleResource = "ActivityTitleImageRecognize", HelpId = 1003207, 
        CategoryResource = "CategoryImageRecognize", KeywordsResource = "KeywordsImageRecognize")]
    [Activity(BelongsTo = typeof(BelveNex.Plugins.OCR.Actions.ImageAction), BinderType = typeof(ImageRecognizeBinder), Id = "image_recognize" )]
    public class ImageRecognizeActivity : ActivityInfo
    {
        /// <summary>
        /// Describes the ImageRecognize activity. This will be displayed in the Project screen
        /// </summary>
        /// <param name="args"><see cref="DescribeStepArgs"/> args instance.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            ImageRecognizeBinder binder = (ImageRecognizeBinder)args.Binder;
			string searchMethod = string.Empty;
            // Center gives "Center"; every other SearchBitmapPosition value is shown as "Top
            // left". Both labels are fixed English literals, not resource strings.
            if (binder.SearchBitmapPosition == SearchBitmapPosition.Center)
            {
                searchMethod = "Center";
            }
            else
            {
                searchMethod = "Top left";
            }
            // The label comes first in the template, ahead of the needle image and then the
            // haystack image.
            builder.Append(string.Format(R.ActivityImageReco, searchMethod, binder.NeedleImage, binder.HaystackImage));
            // The dataset sentence has no emptiness check, so it is appended even when Dataset is
            // empty, with an empty value in its place.
            builder.Append(string.Format(R.ActivityImageRecoDataset, binder.Dataset));
		    builder.Append(GetFileOptionsVisualDescription(binder));
            builder.AppendFormat(binder.AttributesBinder.GetVisualDescription());
        }
		/// <summary>
		/// Appends one common resource text for each set option, in a fixed order. The sub-folder
		/// and overwrite qualifiers appear only under their parent flags. If no option is set, it
		/// returns an empty string.
		/// </summary>
		private string GetFileOptionsVisualDescription(ImageRecognizeBinder binder)
		{
			StringBuilder retVal = new StringBuilder();
			if(binder.IncludeSubFolders)
			{
				retVal.Append(BelveNex.Resources.Plugins.Common.R.IncludeSubFolder);
				if(binder.PreserveFolderStructure)
				{
					retVal.Append(BelveNex.Resources.Plugins.Common.R.PreserverFolder);
				}
			}
			// The four qualifiers are shown only after the overwrite text and are checked
			// independently of each other.
			if(binder.OverwriteIfExist)
			{
				retVal.Append(BelveNex.Resources.Plugins.Common.R.Overwrite);
				if(binder.OverwriteIfAtDestination)
				{
					retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfExistAtDest);
				}
				if(binder.OverwriteNewer)
				{
					retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfNew);
				}
				if(binder.OverwriteReadOnly)
				{
					retVal.Append(BelveNex.Resources.Plugins.Common.R.OverwriteReadOnly);
				}
				if(binder.OverwriteHidden)
				{
					retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfHidden);
				}
			}
			if(binder.ResetArchiveFlag)
			{
				retVal.Append(BelveNex.Resources.Plugins.Common.R.ResetArchieve);
			}
			// An exclude mask that is null or empty is skipped.
			if(!String.IsNullOrEmpty(binder.ExcludeMask))
			{
				retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.ExcludeMask, binder.ExcludeMask));
			}
			// Each date filter is gated by its Has flag, and both can appear together.
			if(binder.HasIfNewerThan)
			{
				retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.OnlyIfNewerThan, binder.IfNewerThan.GetVisualDescription()));
			}
			if(binder.HasIfOlderThan)
			{
				retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.OnlyIfOlderThan, binder.IfOlderThan.GetVisualDescription()));
			}
			return retVal.ToString();
		}
    }
}
