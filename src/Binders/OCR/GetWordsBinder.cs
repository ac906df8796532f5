using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.OCR
{
    /// <summary>
    /// This Binder class is used from GetWords activity exposed by OCR plug-in
    /// </summary>
    public class GetWordsBinder : OCRBinder
    {
        private string _ResultDataset;
        private string _Filter;
        private bool _MatchCase;

        /// <summary>The dataset that receives the result.</summary>
        public string ResultDataset { get { return _ResultDataset; } set { _ResultDataset = value; RaisePropertyChanged(nameof(ResultDataset)); } }
        /// <summary>A regular expression that the text must match.</summary>
        public string Filter { get { return _Filter; } set { _Filter = value; RaisePropertyChanged(nameof(Filter)); } }
        /// <summary>Whether the filter is case-sensitive.</summary>
        public bool MatchCase { get { return _MatchCase; } set { _MatchCase = value; RaisePropertyChanged(nameof(MatchCase)); } }

        /// <summary>
        /// Returns the non-nullable property <see cref="ResultDataset"/>
        /// </summary>
        public string RResultDataset
        {
            get
            {
                if (string.IsNullOrEmpty(ResultDataset))
                    throw new MissingRequiredParameterException(Parameters.ParamResultDataset);
                return ResultDataset;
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
            ResultDataset = p.GetString(Parameters.ParamResultDataset);
            Filter = p.GetString(Parameters.ParamFilter);
            MatchCase = p.GetBoolean(Parameters.ParamMatchCase);
        }

        /// <summary>
        /// Saves the binder into the step.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/> class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(Parameters.ParamResultDataset, ResultDataset);
            p.Set(Parameters.ParamFilter, Filter);
            p.Set(Parameters.ParamMatchCase, MatchCase);
        }
    }
}
