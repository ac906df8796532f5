/*
 * Produces the design-time description of a resize step. ResizeType selects a sentence for
 * explicit width and height, a percentage, or a target disk size. GetFileOptionsVisualDescription
 * and the attribute description are appended after it.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;
using CommonR = BelveNex.Resources.Plugins.Common.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// a class that shows the resize activity on the ui
    /// </summary>
    [ActivityAttribute(Id = "resize",
                       BelongsTo = typeof(ImageAction),
                       BinderType = typeof(ResizeBinder))]
    [ActivityMetadataAttribute(
      ResourceClass = typeof(R),
      LabelResource = "ActivityLabelImageResize",
      TitleResource = "ActivityTitleImageResize",
      HelpId = 1003210,
      CategoryResource = "CategoryTransformation",
      KeywordsResource = "KeywordsImageResize")]
    public class ResizeActivity : ActivityInfo
    {
        /// <summary>
        /// method to descride the step
        /// </summary>
        /// <param name="args">describe step args</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            ResizeBinder binder = (ResizeBinder)args.Binder;
            // Disk size is always described in KB; the unit is fixed here and is not read from the
            // binder.
            string unit = "KB";
            // The three ResizeType checks are separate ifs. Only one can match a given value, and
            // a value outside them adds no resize sentence.
            if (binder.ResizeType == ResizeType.HightWidth)
            {
                // Width comes before Hight in the arguments, matching placeholders {1} and {2} of
                // ActivityResizeImageWidthHight.
                builder.Append(string.Format(R.ActivityResizeImageWidthHight, binder.SourceImage, binder.Width, binder.Hight, binder.DestinationImage));
            }
            if (binder.ResizeType == ResizeType.Percentage)
            {
                builder.Append(string.Format(R.ActivityResizeImage, binder.SourceImage, binder.Percentage, binder.DestinationImage));
            }
            if (binder.ResizeType == ResizeType.DiskSize)
            {
                // The unit fills its own placeholder after DiskSize, so a DiskSize of 200 puts 200
                // in {1} and KB in {2}.
                builder.Append(string.Format(R.ActivityResizeImageDisksize, binder.SourceImage, binder.DiskSize, unit, binder.DestinationImage));
            }
            // Options and attributes are appended for every resize type, including a value that
            // matched none of the checks above.
            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.Append(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Gathers option fragments from the binder's flags in a fixed order and returns an empty
        /// string when none is set.
        /// </summary>
        private string GetFileOptionsVisualDescription(ResizeBinder binder)
        {
            StringBuilder optionsBuilder = new StringBuilder();

            // PreserveFolderStructure is only read inside this branch.
            if (binder.IncludeSubFolders)
            {
                optionsBuilder.Append(CommonR.IncludeSubFolder);
                if (binder.PreserveFolderStructure)
                {
                    optionsBuilder.Append(CommonR.PreserverFolder);
                }
            }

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

            // A null or empty exclude mask adds nothing; any other value is inserted into
            // CommonR.ExcludeMask.
            if (!string.IsNullOrEmpty(binder.ExcludeMask))
            {
                optionsBuilder.Append(string.Format(CommonR.ExcludeMask, binder.ExcludeMask));
            }

            if (binder.HasIfNewerThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfNewerThan, binder.IfNewerThan.GetVisualDescription()));
            }

            // Shown only when HasIfOlderThan is set; IfOlderThan is rendered by its own
            // GetVisualDescription.
            if (binder.HasIfOlderThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfOlderThan, binder.IfOlderThan.GetVisualDescription()));
            }

            return optionsBuilder.ToString();
        }
    }
}
