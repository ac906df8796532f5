/*
 * Holds the settings of a step that joins two images into one: the first and second source paths,
 * a destination, an optional dataset and the join direction. Load reads them from an AmlParam
 * after the base class, and Save writes them back. Save leaves out the direction when it is
 * Horizontal and the dataset when it is empty. The R-prefixed properties reject a missing path at
 * run time.
 */
using BelveNex.Plugins.OCR.Actions;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class MergeBinder : FileOptionsFilterBinder
    {
        private string _SourceImage;
        /// <summary>
        /// The stored key for the first image is "firstImage", while change notifications say
        /// "SourceImage". Editor bindings and the parameter store use different names for this
        /// value and for SourceImage2.
        /// </summary>
        private const string PSourceImage = "firstImage";

        private string _SourceImage2;
        private const string PSourceImage2 = "SecondImage";

        private string _DestinationImage;
        private const string PDestinationImage = "DestinationImage";

        private string _Dataset;
        private const string PDataset = "Dataset";

        /// <summary>
        /// The join direction reuses the FlipType enum and is stored under the key "join".
        /// </summary>
        private FlipType _MergeType;
        private const string PMergeType = "join";
        public const FlipType Default_MergeType = FlipType.Horizontal;

        /// <summary>
        ///     Create a new binder
        /// </summary>
        public MergeBinder()
        {
            // Initialize properties
            SourceImage = string.Empty;
            // SourceImage2 is not set here, so it stays null until Load or an editor sets it.
            // RSourceImage2 treats null the same as empty.
            DestinationImage = string.Empty;
        }

        #region Bindable Properties

        public string SourceImage
        {
            get { return _SourceImage; }
            set
            {
                _SourceImage = value;
                RaisePropertyChanged("SourceImage");
            }
        }

        public string SourceImage2
        {
            get { return _SourceImage2; }
            set
            {
                _SourceImage2 = value;
                RaisePropertyChanged("SourceImage2");
            }
        }

        public string DestinationImage
        {
            get { return _DestinationImage; }
            set
            {
                _DestinationImage = value;
                RaisePropertyChanged(PDestinationImage);
            }
        }

        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged(PDataset); }
        }

        public FlipType MergeType
        {
            get { return _MergeType; }
            set
            {
                _MergeType = value;
                RaisePropertyChanged("MergeType");
            }
        }
        #endregion

        #region Runtime Properties
        /// <summary>
        ///     Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public string RSourceImage
        {
            get
            {
                // The exception carries the store key, such as "firstImage", not the property
                // name.
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }

        public string RSourceImage2
        {
            get
            {
                if (string.IsNullOrEmpty(SourceImage2))
                    throw new MissingRequiredParameterException(PSourceImage2);
                return SourceImage2;
            }
        }

        public string RDestinationImage
        {
            get
            {
                if (string.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);

                return DestinationImage;
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            SourceImage2 = p.GetString(PSourceImage2);
            // An absent "join" key falls back to Horizontal, the same value Save omits, so a
            // horizontal merge leaves no key and reloads unchanged.
            MergeType = p.GetEnum(PMergeType, FlipType.Horizontal);
            Dataset = p.GetString(PDataset);
            DestinationImage = p.GetString(PDestinationImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            p.Set(PSourceImage2, SourceImage2);
            if (MergeType != Default_MergeType)
            {
                p.Set(PMergeType, MergeType);
            }
            // Dataset is written only when non-empty, while both sources and the destination are
            // always written.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }

            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
