/*
 * Builds the design-time text for a merge step that takes two source images. MergeType picks a
 * horizontal or vertical sentence naming both sources and the destination. The file options from
 * GetFileOptionsVisualDescription and the attribute text are appended after it.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;
using CommonR = BelveNex.Resources.Plugins.Common.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// a class that shows the merge activity on the ui
    /// </summary>
    [ActivityAttribute(Id = "join",
                       BelongsTo = typeof(ImageAction),
                       BinderType = typeof(MergeBinder))]
    [ActivityMetadataAttribute(
      ResourceClass = typeof(R),
      LabelResource = "ActivityLabelImageMerge",
      TitleResource = "ActivityTitleImageMerge",
      HelpId = 1003208,
      CategoryResource = "CategoryTransformation",
      KeywordsResource = "KeywordsImageMerge")]
    public class MergeActivity : ActivityInfo
    {
        /// <summary>
        /// method to descride the step
        /// </summary>
        /// <param name="args">describe step args</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            MergeBinder binder = (MergeBinder)args.Binder;

            // MergeType is compared with FlipType values, so the merge direction uses the same
            // enum as the flip step.
            if (binder.MergeType == FlipType.Horizontal)
            {
                // {0} is the first source, {1} the second (SourceImage2) and {2} the destination;
                // this order must match the resource text.
                builder.Append(string.Format(R.ActivityMergeImageHorizontal, binder.SourceImage, binder.SourceImage2, binder.DestinationImage));
            }

            // This is a separate check, not an else. If MergeType matches neither value, no merge
            // sentence is written, though the options and attributes still are.
            if (binder.MergeType == FlipType.Vertical)
            {
                builder.Append(string.Format(R.ActivityMergeImageVertical, binder.SourceImage, binder.SourceImage2, binder.DestinationImage));
            }

            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.Append(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Returns only the fragments for flags that are set, in a fixed order, and an empty string
        /// when none are set.
        /// </summary>
        private string GetFileOptionsVisualDescription(MergeBinder binder)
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

            // OverwriteIfAtDestination, OverwriteNewer, OverwriteReadOnly and OverwriteHidden are
            // each tested independently, so any mix of them can follow the Overwrite text.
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

            // The archive-reset text stands alone and does not depend on the overwrite or
            // subfolder flags.
            if (binder.ResetArchiveFlag)
            {
                optionsBuilder.Append(CommonR.ResetArchieve);
            }

            if (!string.IsNullOrEmpty(binder.ExcludeMask))
            {
                optionsBuilder.Append(string.Format(CommonR.ExcludeMask, binder.ExcludeMask));
            }

            // The newer-than and older-than filters are tested separately, so both can be shown
            // for one step.
            if (binder.HasIfNewerThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfNewerThan, binder.IfNewerThan.GetVisualDescription()));
            }

            if (binder.HasIfOlderThan)
            {
                optionsBuilder.Append(string.Format(CommonR.OnlyIfOlderThan, binder.IfOlderThan.GetVisualDescription()));
            }

            return optionsBuilder.ToString();
        }
    }
}
