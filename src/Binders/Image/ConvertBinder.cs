using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    /// <summary>
    /// This Binder class is used from Convert activity exposed by OCR plug-in
    /// </summary>
    public class ConvertBinder : FileOptionsFilterBinder
    {
        private string _SourceImage;
        private const string PSourceImage = "SourceImage";

        private string _DestinationImage;
        private const string PDestinationImage = "DestinationImage";

        private string _Dataset;
        private const string PDataset = "Dataset";

        /// <summary>
        /// Create a new binder
        /// </summary>
        public ConvertBinder()
        {
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
        }

        /// <summary>The image, or a mask of images, to convert.</summary>
        public string SourceImage
        {
            get { return _SourceImage; }
            set { _SourceImage = value; RaisePropertyChanged(PSourceImage); }
        }

        /// <summary>The output file, whose extension names the format, or a folder.</summary>
        public string DestinationImage
        {
            get { return _DestinationImage; }
            set { _DestinationImage = value; RaisePropertyChanged(PDestinationImage); }
        }

        /// <summary>The dataset that receives a row per file.</summary>
        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged(PDataset); }
        }

        /// <summary>
        /// Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public string RSourceImage
        {
            get
            {
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }

        /// <summary>
        /// Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public string RDestinationImage
        {
            get
            {
                if (string.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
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
            SourceImage = p.GetString(PSourceImage);
            Dataset = p.GetString(PDataset);
            DestinationImage = p.GetString(PDestinationImage);
        }

        /// <summary>
        /// Saves the binder into the step.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/> class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            p.Set(PDataset, Dataset);
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
