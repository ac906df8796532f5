/*
 * Produces the design-time description of a flip step from its FlipBinder. It writes one sentence
 * chosen by flip direction, then the file-option text from GetFileOptionsVisualDescription, then
 * the attribute text from AttributesBinder.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;
using CommonR = BelveNex.Resources.Plugins.Common.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// a class that shows the flip activity on the ui
    /// </summary>
    [ActivityAttribute(Id = "flip",
                       BelongsTo = typeof(ImageAction),
                       BinderType = typeof(FlipBinder))]
    [ActivityMetadataAttribute(
      ResourceClass = typeof(R),
      LabelResource = "ActivityLabelImageFlip",
      TitleResource = "ActivityTitleImageFlip",
      HelpId = 1003206,
      CategoryResource = "CategoryTransformation",
      KeywordsResource = "KeywordsImageFlip")]
    public class FlipActivity : ActivityInfo
    {
        /// <summary>
        /// method to descride the step
        /// </summary>
        /// <param name="args">describe step args</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            FlipBinder binder = (FlipBinder)args.Binder;

            // The two directions are tested separately. A FlipType that is neither Horizontal nor
            // Vertical adds no sentence, but the options and attributes below are still appended.
            if (binder.FlipType == FlipType.Horizontal)
            {
                // Source fills {0} and destination fills {1}; the direction is carried by which
                // resource is chosen, not by an argument.
                builder.Append(string.Format(R.ActivityFlipImageHorizontal, binder.SourceImage, binder.DestinationImage));
            }
            if (binder.FlipType == FlipType.Vertical)
            {
                builder.Append(string.Format(R.ActivityFlipImageVertical, binder.SourceImage, binder.DestinationImage));
            }

            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.Append(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Builds the option text from binder flags alone. With no flag set, no mask and neither
        /// date filter, it returns an empty string.
        /// </summary>
        private string GetFileOptionsVisualDescription(FlipBinder binder)
        {
            StringBuilder optionsBuilder = new StringBuilder();

            if (binder.IncludeSubFolders)
            {
                optionsBuilder.Append(CommonR.IncludeSubFolder);
                // This check is nested under IncludeSubFolders, so folder-structure preservation
                // is only mentioned when subfolders are included.
                if (binder.PreserveFolderStructure)
                {
                    optionsBuilder.Append(CommonR.PreserverFolder);
                }
            }

            // Overwrite conditions are only described after the Overwrite text itself. With
            // OverwriteIfExist false, the four qualifier flags are ignored here even if they are
            // set.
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

            // Each date filter is shown only when its Has flag is true. Its value is rendered by
            // its own GetVisualDescription before being placed in the format.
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
