/*
 * Registers the OCR action with the host. Its metadata attributes supply a resource-backed title,
 * description and keywords, plus help and license ids, the tag "amocr" and GetTextActivity as the
 * default activity. DeclareExceptions builds the list of exceptions the action declares, and
 * GetActivityOrder fixes the order of its three activities. Execute hands the bound step to
 * OCRWorkflow, which writes the result into the context.
 */
using System.Collections.Generic;

using BelveNex.Plugins.OCR.Workflow;
using BelveNex.Plugins.OCR.Activities.OCR;

using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Actions
{
    [ActionMetadata(
        TitleResource = nameof(R.ActionTitleOCR),
        DescriptionResource = nameof(R.ActionDescriptionOCR1),
        Category = ActionCategory.ActionPack,
        HelpId = 1004100,
        LicenseId = "87B2CC19-FF8C-48BE-A38E-B370E0FC9DF2",
        ResourceClass = typeof(R),
        KeywordsResource = nameof(R.KeywordsOCR))]
    [Action(Tag = "amocr", DefaultActivity = typeof(GetTextActivity))]
    public class OCRAction : ActionInfo
    {
        public override void DeclareExceptions(IList<BelveNexException> exceptions)
        {
            // The base call runs first, so inherited exceptions sit ahead of these in the list.
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActionNotSupportedException());
            exceptions.Add(new MissingRequiredParameterException());
            exceptions.Add(new VariableNotFoundException());
            exceptions.Add(new VariableUpdateException());
            exceptions.Add(new DatasetPopulationException());
            // Each plugin error pairs an OCRErrors code with its resource message. FileNotExist
            // here is code 7004, not ImageErrors.FileNotExist (7007).
            exceptions.Add(new ActivityException(OCRErrors.FileNotExist, R.ErrorFileNotExist));
            exceptions.Add(new ActivityException(OCRErrors.ImageNotLoaded, R.ErrorImageNotLoaded));
            exceptions.Add(new ActivityException(OCRErrors.IncorrectRegion, R.ErrorIncorrectRegion));
            exceptions.Add(new ActivityException(OCRErrors.InvalidPageNo, R.ErrorInvalidPageNo));
            exceptions.Add(new ActivityException(OCRErrors.GhostScriptNotInstalled, R.ErrorGhostScriptNotInstalled));
            exceptions.Add(new ActivityException(OCRErrors.OcrFailed, R.ErrorOcrFailed));
        }
        /// <summary>
        /// Returns the three activities in a fixed order, with GetTextActivity, the attribute's
        /// DefaultActivity, first.
        /// </summary>
        protected override System.Type[] GetActivityOrder()
            => new[] { typeof(GetTextActivity), typeof(GetWordsActivity), typeof(GetLinesActivity) };

        /// <summary>
        /// Runs the step: hands the binder to the action's runtime.
        /// </summary>
        /// <param name="binder">The step's binder, loaded.</param>
        /// <param name="context">The context that receives the result.</param>
        public override void Execute(GenericBinder binder, IContext context) => OCRWorkflow.Execute(binder, context);
    }
}
