/*
 * Builds the Project-screen text for a screen-capture step. DescribeStep casts the step's binder
 * to CaptureScreenBinder and appends to the caller's StringBuilder. It picks one localized
 * template by capture type, then adds a dataset clause when a dataset is named. It only appends,
 * so any text already in the builder stays ahead of this description.
 */
using System.Text;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.OCR.Actions;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Activities.Image
{
    /// <summary>
    /// Activity class for CaptureScreen activity
    /// </summary>
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelCaptureScreen", TitleResource = "ActivityTitleCaptureScreen", HelpId = 1003202, 
        CategoryResource = "CategoryCaptureScreen", KeywordsResource = "KeywordsCaptureScreen")]
    [LegacyActivity(ActionTag = "amscreencapture")]
    [Activity(BelongsTo = typeof(BelveNex.Plugins.OCR.Actions.ImageAction), BinderType = typeof(CaptureScreenBinder), Id = "capture_screen" )]
    public class CaptureScreenActivity : ActivityInfo
    {
        /// <summary>
        /// Describes the CaptureScreen activity. This will be displayed in the Project screen
        /// </summary>
        /// <param name="args"><see cref="DescribeStepArgs"/> args instance.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // The direct cast throws InvalidCastException for any other binder type; the Activity
            // attribute pairs this activity with CaptureScreenBinder.
            CaptureScreenBinder binder = (CaptureScreenBinder)args.Binder;
            // Exactly one of the three templates is used: desktop, region, or a generic one for
            // every other capture type.
            if (binder.CaptureType == CaptureType.SpecifiedDesktop)
            {
                builder.AppendFormat(R.ActivitySDCaputerScreen, binder.Desktop, binder.DestinationImage);
            }
            else if(binder.CaptureType == CaptureType.SpecifiedRegion)
            {
                // The arguments go in as Top, Left, Width, Height, then destination, so the
                // resource's placeholder indices must follow this order.
                builder.AppendFormat(R.ActivitySDCaputerScreenRegion,binder.Top,binder.Left,binder.Width,binder.Height, binder.DestinationImage);
            }
            else
            {
                // Any capture type that is neither desktop nor region is shown by its enum member
                // name.
                builder.AppendFormat(R.ActivitySDCaputerScreenGen,binder.CaptureType.ToString(), binder.DestinationImage);
            }
            // Both null and empty skip the dataset clause.
            if (!string.IsNullOrEmpty(binder.Dataset))
            {
                builder.AppendFormat(R.ActivitySDCaputerScreenDataset, binder.Dataset);
            }
        }
    }
}
