/*
 * Declares the image action. Its metadata and tag attributes register it with ResizeActivity as
 * the default activity. DeclareExceptions lists the errors a step may raise, GetActivityOrder
 * fixes the sequence of its activity types, and Execute passes each run straight to ImageWorkflow.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.OCR.Activities.Image;
using BelveNex.Plugins.OCR.Workflow;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    [ActionMetadataAttribute(
        ResourceClass = typeof(R),
        HelpId = 1003200,
        TitleResource = "ActionTitleImage",
        DescriptionResource = "ActionDescriptionImage1",
        KeywordsResource = "KeywordsImage",
        Category = ActionCategory.FilesAndFolders,
        LicenseId = "6B597270-08E2-449B-9C08-18FF268B03A3"
        )]
    [ActionAttribute(
         Tag = "amimage",
         DefaultActivity = typeof(ResizeActivity)
        )]
    public class ImageAction : ActionInfo
    {
        /// <summary>
        /// This method is to declare exceptions
        /// </summary>
        /// <param name="exceptions">exceptions param</param>
        public override void DeclareExceptions(IList<BelveNexException> exceptions)
        {
            // The base list is filled first, so the inherited exceptions stay in place and the
            // entries below are appended after them rather than replacing them.
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActionNotSupportedException());
            exceptions.Add(new MissingRequiredParameterException());
            exceptions.Add(new VariableNotFoundException());
            exceptions.Add(new VariableUpdateException());
            exceptions.Add(new DatasetPopulationException());
            // The four image-specific entries each pair an ImageErrors code with the localized
            // message from R that is declared for it.
            exceptions.Add(new ActivityException(ImageErrors.FileNotExist, R.ErrorFileNotExist));
            exceptions.Add(new ActivityException(ImageErrors.FileSizeLess, R.Filesizeless));
            exceptions.Add(new ActivityException(ImageErrors.ImageFailed, R.ImageFailed));
            exceptions.Add(new ActivityException(ImageErrors.InvalidFormate, R.ImageNotValid));
        }

        /// <summary>
        /// method to order the actvities
        /// </summary>
        /// <returns>return the activities</returns>
        protected override Type[] GetActivityOrder()
        {
            // Returns a new array on every call, with eleven activity types in a fixed order from
            // flip first to image recognition last. An activity type that is not listed here has
            // no place in this order.
            return new Type[] { typeof(FlipActivity),
                                typeof(MergeActivity),
                                typeof(CropActivity),
                                typeof(RotateActivity),
                                typeof(ResizeActivity),
                                typeof(InsertActivity),
                                typeof(ConvertActivity),
                                typeof(CaptureScreenActivity),
                                typeof(FilterActivity),
                                typeof(ColorAdjustActivity),
                                typeof(ImageRecognizeActivity)
        };
        }

        /// <summary>
        /// Runs the step: hands the binder to the action's runtime.
        /// </summary>
        /// <param name="binder">The step's binder, loaded.</param>
        /// <param name="context">The context that receives the result.</param>
        public override void Execute(GenericBinder binder, IContext context) => ImageWorkflow.Execute(binder, context);
    }
}
