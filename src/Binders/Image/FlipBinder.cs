using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    /// <summary>
    /// This Binder class is used from Flip activity exposed by OCR plug-in
    /// </summary>
    public class FlipBinder : FileOptionsFilterBinder
    {
        /// <summary>
        ///  A non-nullable string representing SourceImage
        /// </summary>
        private string _SourceImage;
        /// <summary>
        ///  A non-nullable string representing DestinationImage
        /// </summary>
        private string _DestinationImage;
        /// <summary>
        ///  Dataset variable for Flip activity.
        /// </summary>
        private string _Dataset;
        /// <summary>
        /// Flip type of Flip activity.
        /// </summary>
        private FlipType _FlipType;
        /// <summary>
        /// Literal for 'SourceImage' attribute of Flip activity.
        /// </summary>
        private const string PSourceImage = "SourceImage";
        /// <summary>
        /// Literal for 'DestinationImage' attribute of Flip activity.
        /// </summary>
        private const string PDestinationImage = "DestinationImage";
        /// <summary>
        /// Literal for 'Dataset' attribute of Flip activity.
        /// </summary>
        private const string PDataset = "Dataset";
        /// <summary>
        /// Literal for 'FLIP' attribute of Flip activity.
        /// </summary>
        private const string PFlipType = "FLIP";
        /// <summary>
        /// Default Flip value for Flip activity.
        /// </summary>
        public const FlipType Default_FlipType = FlipType.Horizontal;
        /// <summary>
        /// Initializes a new instance of the <see cref="FlipBinder"></see> class.
        /// </summary>
        /// <returns> <see cref="FlipBinder"></see> class object. </returns>
        public FlipBinder()
        {
            // Both image paths start empty rather than null, and each assignment raises a change
            // notification. Dataset stays null until it is loaded or set.
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="SourceImage"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="SourceImage" /> in string.
        /// </value>
        public string SourceImage
        {
            get { return _SourceImage; }
            set
            {
                _SourceImage = value;
                // The notification uses the saved attribute name, which here matches the property
                // name.
                RaisePropertyChanged(PSourceImage);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="DestinationImage"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="DestinationImage" /> in string.
        /// </value>
        public string DestinationImage
        {
            get { return _DestinationImage; }
            set
            {
                _DestinationImage = value;
                RaisePropertyChanged(PDestinationImage);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="Dataset"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="Dataset" /> in string.
        /// </value>
        public string Dataset
        {
            get { return _Dataset; }
            set
            {
                _Dataset = value;
                RaisePropertyChanged(PDataset);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="FlipType"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="FlipType" /> value.
        /// </value>
        public FlipType FlipType
        {
            get { return _FlipType; }
            set
            {
                _FlipType = value;
                // The change is raised as "FlipType" while the saved attribute is named "FLIP", so
                // the two names differ.
                RaisePropertyChanged("FlipType");
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="SourceImage"/>
        /// </summary>
        /// <returns>
        /// The string represents the <see cref="SourceImage" />
        /// </returns>
        public string RSourceImage
        {
            get
            {
                // A null or an empty value both count as missing, and the exception is given the
                // attribute name SourceImage.
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="DestinationImage"/>
        /// </summary>
        /// <returns>
        /// The string represents the <see cref="DestinationImage" />
        /// </returns>
        public string RDestinationImage
        {
            get
            {
                // A null or an empty value both count as missing, and the exception is given the
                // attribute name DestinationImage.
                if (string.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }
        /// <summary>
        /// Loads the <see cref="FlipBinder"/> class. It is useful during
        /// activity editing.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/>
        /// class.</param>
        public override void Load(AmlParam p, IContext context)
        {
            // The base fields load first, and then each property is set through its setter, so
            // every one of them raises a change notification.
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            // A missing FLIP attribute falls back to Horizontal, which is the same default that
            // Save leaves out.
            FlipType = p.GetEnum<FlipType>(PFlipType, FlipType.Horizontal);
            Dataset = p.GetString(PDataset);
            DestinationImage = p.GetString(PDestinationImage);
        }
        /// <summary>
        /// This method is called when activity is saved.
        /// </summary>
        /// <param name = "p" >
        /// only instance of the <see cref="AmlParam" />class.
        /// </param>
        /// <param name="context">The instance of <see cref="IContext"/>
        /// class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            // Source and destination are always written, even when they are empty, while FLIP and
            // Dataset are written only when they differ from their defaults.
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            // Load restores Horizontal when FLIP is absent, so leaving the default out does not
            // change the loaded value.
            if (FlipType != Default_FlipType)
            {
                p.Set(PFlipType, FlipType);
            }
            // A null or empty dataset is not written at all.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
