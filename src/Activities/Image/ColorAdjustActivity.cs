/*
 * Composes the Project-screen description of a colour-adjust image step. DescribeStep appends, in
 * order: the base sentence with adjust type, source and destination; a clause chosen by adjust
 * type and colour model; the file-option clauses; and last the attributes binder's own
 * description. GetFileOptionsVisualDescription fills its own StringBuilder and returns the text,
 * so nothing reaches the caller's builder until DescribeStep appends it.
 */
using System;
using System.Text;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// Activity class for Color Adjust activity
    /// </summary>
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelImageColorAdjust", TitleResource = "ActivityTitleImageColorAdjust", HelpId = 1003201,
        CategoryResource = "CategoryColorAdjust", KeywordsResource = "KeywordsImageColorAdjust")]
    [Activity(BelongsTo = typeof(BelveNex.Plugins.OCR.Actions.ImageAction), BinderType = typeof(ColorAdjustBinder), Id = "adjust")]
    public class ColorAdjustActivity : ActivityInfo
    {
        /// <summary>
        /// Describes the ColorAdjust activity. This will be displayed in the Project screen
        /// </summary>
        /// <param name="args"><see cref="DescribeStepArgs"/> args instance.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            ColorAdjustBinder binder = (ColorAdjustBinder)args.Binder;
            // The adjust type appears in the text as its enum member name.
            builder.Append(string.Format(R.ActivityColorFilter, binder.ColorAdjustType.ToString(), binder.SourceImage, binder.DestinationImage));
            switch (binder.ColorAdjustType)
            {
                // A Color step gets an HSB or RGB clause; the two checks are separate ifs, but one
                // ColorModel value can match at most one of them.
                case ColorAdjustType.Color:
                    if (binder.ColorModel == ColorModel.HSB)
                    {
                        builder.AppendFormat(string.Format(R.ActivityColormodelHSB, binder.Hue.ToString(), binder.Saturation.ToString(), binder.BrightnessHSB.ToString()));
                    }
                    if (binder.ColorModel == ColorModel.RGB)
                    {
                        builder.AppendFormat(string.Format(R.ActivityColormodelRGB, binder.RedHSB.ToString(), binder.GreenHSB.ToString(), binder.BlueHSB.ToString()));
                    }
                    break;
                // A Gamma step shows the Red, Green and Blue values, each turned to text with
                // ToString.
                case ColorAdjustType.Gamma:
                    builder.AppendFormat(string.Format(R.ActivityColormodelGamma, binder.Red.ToString(), binder.Green.ToString(), binder.Blue.ToString()));
                    break;
                // Contrast and Brightness add no clause, and any value not listed also leaves the
                // switch without appending anything.
                case ColorAdjustType.Contrast:
                    break;
                case ColorAdjustType.Brightness:
                    break;
            }
            // File options come before the attribute description, which is always appended last.
            builder.Append(GetFileOptionsVisualDescription(binder));
            builder.AppendFormat(binder.AttributesBinder.GetVisualDescription());
        }

        /// <summary>
        /// Appends one resource text per set flag, in a fixed order. A child flag only counts under
        /// its parent: PreserveFolderStructure needs IncludeSubFolders, and the four overwrite
        /// qualifiers need OverwriteIfExist. For example, PreserveFolderStructure true with
        /// IncludeSubFolders false adds nothing. With no flag, mask or date set, the result is an
        /// empty string.
        /// </summary>
        private string GetFileOptionsVisualDescription(ColorAdjustBinder binder)
        {
            StringBuilder retVal = new StringBuilder();
            if (binder.IncludeSubFolders)
            {
                retVal.Append(BelveNex.Resources.Plugins.Common.R.IncludeSubFolder);
                if (binder.PreserveFolderStructure)
                {
                    retVal.Append(BelveNex.Resources.Plugins.Common.R.PreserverFolder);
                }
            }
            if (binder.OverwriteIfExist)
            {
                retVal.Append(BelveNex.Resources.Plugins.Common.R.Overwrite);
                if (binder.OverwriteIfAtDestination)
                {
                    retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfExistAtDest);
                }
                if (binder.OverwriteNewer)
                {
                    retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfNew);
                }
                if (binder.OverwriteReadOnly)
                {
                    retVal.Append(BelveNex.Resources.Plugins.Common.R.OverwriteReadOnly);
                }
                if (binder.OverwriteHidden)
                {
                    retVal.Append(BelveNex.Resources.Plugins.Common.R.OnlyIfHidden);
                }
            }
            // The archive-flag clause does not depend on the overwrite or sub-folder settings.
            if (binder.ResetArchiveFlag)
            {
                retVal.Append(BelveNex.Resources.Plugins.Common.R.ResetArchieve);
            }
            // A null or empty mask is left out; otherwise the mask text is placed into the
            // template.
            if (!String.IsNullOrEmpty(binder.ExcludeMask))
            {
                retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.ExcludeMask, binder.ExcludeMask));
            }
            // The Has flag alone decides inclusion; IfNewerThan supplies its own text through its
            // GetVisualDescription.
            if (binder.HasIfNewerThan)
            {
                retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.OnlyIfNewerThan, binder.IfNewerThan.GetVisualDescription()));
            }
            if (binder.HasIfOlderThan)
            {
                retVal.Append(String.Format(BelveNex.Resources.Plugins.Common.R.OnlyIfOlderThan, binder.IfOlderThan.GetVisualDescription()));
            }
            return retVal.ToString();
        }
    }
}
