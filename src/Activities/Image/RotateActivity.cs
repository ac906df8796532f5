/*
 * Builds the design-time description of a rotate step from a RotateBinder. RotateType picks the
 * sentence and the angle text. The file options from GetFileOptionsVisualDescription and the
 * attribute description are then appended.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;
using CommonR = BelveNex.Resources.Plugins.Common.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// a class that shows the rotate activity on the ui
    /// </summary>
    [ActivityAttribute(Id = "rotate",
                       BelongsTo = typeof(ImageAction),
                       BinderType = typeof(RotateBinder))]
    [ActivityMetadataAttribute(
      ResourceClass = typeof(R),
      LabelResource = "ActivityLabelImageRotate",
      TitleResource = "ActivityTitleImageRotate",
      HelpId = 1003211,
      CategoryResource = "CategoryTransformation",
      KeywordsResource = "KeywordsImageRotate")]
    public class RotateActivity : ActivityInfo
    {
        /// <summary>
        /// method to descride the step
        /// </summary>
        /// <param name="args">describe step args</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            RotateBinder binder = (RotateBinder)args.Binder;

            // angle starts empty and is only set and read inside the matching branch; Deskew uses
            // no angle.
            string angle = string.Empty;
            if (binder.RotateType == RotateType.Ninty)
            {
                angle = "90";
                // The ninety-degree resource takes the angle as {1}, which lets the 180 case below
                // reuse it with a different number.
                builder.Append(string.Format(R.ActivityRotateImageNinty, binder.SourceImage, angle, binder.DestinationImage));
            }
            if (binder.RotateType == RotateType.OneEighty)
            {
                angle = "180";
                builder.Append(string.Format(R.ActivityRotateImageNinty, binder.SourceImage, angle, binder.DestinationImage));
            }
            // TwoSeventy is written as a 90-degree turn using the left-rotation resource, so the
            // text shows 90 with left wording instead of 270.
            if (binder.RotateType == RotateType.TwoSeventy)
            {
                angle = "90";
                builder.Append(string.Format(R.ActivityRotateImageNintyLeft, binder.SourceImage, angle, binder.DestinationImage));
            }
            // Deskew has no angle; its resource takes only the source and the destination.
            if (binder.RotateType == RotateType.Deskew)
            {
                builder.Append(string.Format(R.ActivityRotateImagedeskew, binder.SourceImage, binder.DestinationImage));
            }
            if (binder.RotateType == RotateType.Custom)
            {
                // A custom rotation passes the binder's CustomDegree text straight through as the
                // angle, so a CustomDegree of 45 is shown as 45.
                angle = binder.CustomDegree;
                builder.Append(string.Format(R.ActivityRotateCustom, binder.SourceImage, angle, binder.DestinationImage));
            }
            // Options and attributes follow whatever rotation sentence was written, or follow
            // nothing if RotateType matched no case.
            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.Append(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Returns the file option fragments for set flags in a fixed order: subfolders, overwrite
        /// with its qualifiers, archive reset, exclude mask, newer-than, then older-than. Returns
        /// an empty string if nothing applies.
        /// </summary>
        private string GetFileOptionsVisualDescription(RotateBinder binder)
        {
            StringBuilder optionsBuilder = new StringBuilder();

            // The folder-structure text is nested, so it shows only when IncludeSubFolders is also
            // true.
            if (binder.IncludeSubFolders)
            {
                optionsBuilder.Append(CommonR.IncludeSubFolder);
                if (binder.PreserveFolderStructure)
                {
                    optionsBuilder.Append(CommonR.PreserverFolder);
                }
            }

            // Each qualifier is tested only after Overwrite is written; with OverwriteIfExist
            // false, none of them is shown.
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

            // Newer-than comes before older-than, and each is shown only when its Has flag is
            // true.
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
