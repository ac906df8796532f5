using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.OCR;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Activities.OCR
{
    /// <summary>
    /// This activity will retrieve the Lines position of the image .
    /// </summary>
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelOCRGetLines", TitleResource = "ActivityTitleOCRGetLines", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsOCRGetLines", HelpId = 1004101)]
    [Activity(BelongsTo = typeof(BelveNex.Plugins.OCR.Actions.OCRAction), BinderType = typeof(GetLinesBinder),Id= "get_lines" )]
    public class GetLinesActivity : BelveNex.Plugins.ActivityInfo
    {
        /// <summary>
        /// Describes the GetLines activity. This will be displayed in the Project screen
        /// </summary>
        /// <param name="args"><see cref="DescribeStepArgs"/> args instance.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            GetLinesBinder binder = args.Binder as GetLinesBinder;
            args.Builder.AppendFormat(R.ActivitySDOCRGetLines, binder.Image, binder.ResultDataset, binder.OcrEngineType);
            // The page clause appears only when a single non-default page is chosen, so it is
            // never shown with AllPage set.
            if (!binder.Page.Equals(Parameters.Default_Page) && !binder.AllPage)
                args.Builder.AppendFormat(R.ActivitySDOCRGetText_Page, binder.Page);
            // Only Top decides whether a region is shown, and the other three values are written
            // as they are, even if empty. For example, Left 10, Top 20, Width 300 and Height 40
            // give {X=10,Y=20,Width=300,Height=40}.
            if (!string.IsNullOrWhiteSpace(binder.Top))
            {
                string region = "{X="+binder.Left+",Y="+binder.Top+",Width="+binder.Width+",Height="+binder.Height+"}";
                args.Builder.AppendFormat(R.ActivitySDOCRGetText_Region, region);
            }
        }
    }
}
