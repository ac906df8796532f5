/*
 * Describes an insert step at design time from an InsertBinder. It names what is overlaid, either
 * an image or text with its font details, then the placement, then the shared file options and the
 * attribute description.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;
using CommonR = BelveNex.Resources.Plugins.Common.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// a class that shows during the design time
    /// </summary>
    [ActivityAttribute(Id = "overlay",
        BelongsTo = typeof(ImageAction),
        BinderType = typeof(InsertBinder))]
    [ActivityMetadataAttribute(
      ResourceClass = typeof(R),
      LabelResource = "ActivityLabelImageInsert",
      TitleResource = "ActivityTitleImageInsert",
      HelpId = 1003209,
      CategoryResource = "CategoryTransformation",
      KeywordsResource = "KeywordsImageInsert")]
    public class InsertActivity : ActivityInfo
    {
        /// <summary>
        /// method to descride the step
        /// </summary>
        /// <param name="args">describe step args</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // Only InsertBinder fits this cast, matching the BinderType declared in
            // ActivityAttribute above.
            InsertBinder binder = (InsertBinder)args.Binder;

            // Image and Text are checked independently. An InsertType that is neither leaves out
            // the overlay sentence, while the position and options still follow.
            if (binder.InsertType == InsertType.Image)
            {
                builder.Append(string.Format(R.ActivityOverlayImage, binder.OverlayImage, binder.SourceImage, binder.DestinationImage));
            }

            if (binder.InsertType == InsertType.Text)
            {
                builder.Append(string.Format(R.ActivityOverlayString, binder.OverlayString, binder.SourceImage, binder.DestinationImage));
                // The font line follows the text sentence only for text inserts. MyFontStyle is
                // written as its enum member name via ToString, and Size and Color are passed as
                // they are.
                builder.Append(string.Format(R.ActivityOverlayStringFontDesc, binder.Font, binder.Size, binder.MyFontStyle.ToString(), binder.Color));
            }

            // Custom placement shows the binder's Left and Top values. Every other
            // OverlayImagePosition is shown by its enum name, so a new position value is described
            // without any change here.
            if (binder.OverlayImagePosition == OverlayImagePosition.Custom)
            {
                builder.Append(string.Format(R.ActivityOverlayPosition, binder.Left, binder.Top));
            }

            else
            {
                builder.Append(string.Format(R.ActivityOverlayPositionType, binder.OverlayImagePosition.ToString()));
            }

            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.Append(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Uses the same checks and order as the other image activities: subfolder text, overwrite
        /// text with its qualifiers, archive reset, exclude mask, then the newer and older date
        /// filters. Returns an empty string when none apply.
        /// </summary>
        private string GetFileOptionsVisualDescription(InsertBinder binder)
        {
            StringBuilder optionsBuilder = new StringBuilder();
            if (binder.IncludeSubFolders)
            {
                optionsBuilder.Append(CommonR.IncludeSubFolder);
                if (binder.PreserveFolderStructure)
                {
                    optionsBuilder.Append(CommonR.PreserverFolder);
                }
            }

            // The qualifier texts only appear after Overwrite; when OverwriteIfExist is false they
            // are left out whatever their own flags say.
            if (binder.OverwriteIfExist)
            {
                optionsBuilder.Append(CommonR.Overwrite);

                if (binder.OverwriteIfAtDestination)
                {
                    optionsBuilder.Append(CommonR.OnlyIfExistAtDest);
                }

                if (binder.OverwriteNewer)
                {
                    optionsBuilder.Append(CommonR.OnlyIfNew);
                }

                if (binder.OverwriteReadOnly)
                {
                    optionsBuilder.Append(CommonR.OverwriteReadOnly);
                }

                if (binder.OverwriteHidden)
                {
                    optionsBuilder.Append(CommonR.OnlyIfHidden);
                }
            }

            if (binder.ResetArchiveFlag)
            {
                optionsBuilder.Append(CommonR.ResetArchieve);
            }

            if (!string.IsNullOrEmpty(binder.ExcludeMask))
            {
                optionsBuilder.Append(string.Format(CommonR.ExcludeMask, binder.ExcludeMask));
            }

            if (binder.HasIfNewerThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfNewerThan, binder.IfNewerThan.GetVisualDescription()));
            }

            // The older-than filter is appended last, so with both filters set the text lists
            // newer first, then older.
            if (binder.HasIfOlderThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfOlderThan, binder.IfOlderThan.GetVisualDescription()));
            }

            return optionsBuilder.ToString();
        }
    }
}
