using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.OCR
{
    /// <summary>
    /// This Binder class is used from GetText activity exposed by OCR plug-in
    /// </summary>
    public class GetTextBinder : OCRBinder
    {
        private string _ResultVariable;

        /// <summary>The variable that receives the text.</summary>
        public string ResultVariable { get { return _ResultVariable; } set { _ResultVariable = value; RaisePropertyChanged(nameof(ResultVariable)); } }

        /// <summary>
        /// Returns the non-nullable property <see cref="ResultVariable"/>
        /// </summary>
        public string RResultVariable
        {
            get
            {
                if (string.IsNullOrEmpty(ResultVariable))
                    throw new MissingRequiredParameterException(Parameters.ParamResultVariable);
                return ResultVariable;
            }
        }

        /// <summary>
        /// Loads the binder from the step.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/> class.</param>
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            ResultVariable = p.GetString(Parameters.ParamResultVariable);
        }

        /// <summary>
        /// Saves the binder into the step.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/> class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(Parameters.ParamResultVariable, ResultVariable);
        }
    }
}
