using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.OCR;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Activities.OCR
{
    /// <summary>
    /// This activity will retrieve the Words position of the image .
    /// </summary>
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelOCRGetWords", TitleResource = "ActivityTitleOCRGetWords", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsOCRGetWords", HelpId = 1004103)]
    [Activity(BelongsTo = typeof(BelveNex.Plugins.OCR.Actions.OCRAction), BinderType = typeof(GetWordsBinder),Id= "get_words" )]
    public class GetWordsActivity : BelveNex.Plugins.ActivityInfo
    {
        /// <summary>
        /// Describes the GetWords activity. This will be displayed in the Project screen
        /// </summary>
        /// <param name="args"><see cref="DescribeStepArgs"/> args instance.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            GetWordsBinder binder = args.Binder as GetWordsBinder;
            args.Builder.AppendFormat(R.ActivitySDOCRGetWords, binder.Image, binder.ResultDataset, binder.OcrEngineType);
            // The page clause reuses the GetText page resource and appears only for a single
            // non-default page with AllPage off.
            if (!binder.Page.Equals(Parameters.Default_Page) && !binder.AllPage)
                args.Builder.AppendFormat(R.ActivitySDOCRGetText_Page, binder.Page);
            // Only Top decides whether a region is shown, and Left, Width and Height are written
            // even if empty. For example, Left 10, Top 20, Width 300 and Height 40 give
            // {X=10,Y=20,Width=300,Height=40}.
            if (!string.IsNullOrWhiteSpace(binder.Top))
            {
                string region = "{X="+binder.Left+",Y="+binder.Top+",Width="+binder.Width+",Height="+binder.Height+"}";
                args.Builder.AppendFormat(R.ActivitySDOCRGetText_Region, region);
            }
        }
    }
}
