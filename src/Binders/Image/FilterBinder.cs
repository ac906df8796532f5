/*
 * Holds the settings of an image filter step: source and destination paths, an optional dataset,
 * the filter type, and options that only some filter types use (invert alpha, sharpness,
 * smoothness). Load reads the common keys first, then a switch on FilterType reads the
 * type-specific ones. Save mirrors that switch, so each option is written only under its own
 * filter type and only when it differs from its default. Values at their defaults leave no
 * entries, and Load rebuilds them from the same defaults when a key is absent.
 */
using BelveNex.Plugins.OCR.Actions;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class FilterBinder : FileOptionsFilterBinder
    {
        private string _SourceImage;
        private const string PSourceImage = "SourceImage";

        private string _DestinationImage;
        private const string PDestinationImage = "DestinationImage";

        private string _Dataset;
        private const string PDataset = "Dataset";

        private FilterType _FilterType;
        /// <summary>
        /// The store key is upper case, while change notifications use the property name
        /// "FilterType". The two names differ for this one value.
        /// </summary>
        private const string PFilterType = "FILTERTYPE";
        /// <summary>
        /// Save omits the filter type when it equals this value, and Load falls back to GrayScale.
        /// A missing key and an explicit gray scale therefore load the same.
        /// </summary>
        public const FilterType Default_FilterType = FilterType.GrayScale;

        private bool _InvertAlpha;
        private const string PInvertAlpha = "InvertAlpha";

        private int _SharpValue;

        private int _SmoothValue;
        private const string PSharp = "Sharpness";
        private const string PSmooth = "Smoothness";

        private string _Sharp;

        private string _Smooth;

        /// <summary>
        ///     Create a new binder
        /// </summary>
        public FilterBinder()
        {
            // Initialize properties
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
            // Sharp and Smooth start at the Parameters defaults, so a fresh Sharpen or Smooth
            // binder writes no sharpness or smoothness entry on Save.
            Sharp = Parameters.Default_Sharpen;
            Smooth = Parameters.Default_Smooth;
        }

        #region Bindable Properties

        public string SourceImage
        {
            get { return _SourceImage; }
            set
            {
                _SourceImage = value;
                RaisePropertyChanged(PSourceImage);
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

        public FilterType FilterType
        {
            get { return _FilterType; }
            set
            {
                _FilterType = value;
                RaisePropertyChanged("FilterType");
            }
        }

        public bool InvertAlpha
        {
            get { return _InvertAlpha; }
            set
            {
                _InvertAlpha = value;
                RaisePropertyChanged(PInvertAlpha);
            }
        }

        public int SharpValue
        {
            get { return _SharpValue; }
            set
            {
                _SharpValue = value;
                RaisePropertyChanged("SharpValue");
            }
        }

        public int SmoothValue
        {
            get { return _SmoothValue; }
            set
            {
                _SmoothValue = value;
                RaisePropertyChanged("SmoothValue");
            }
        }

        public string Sharp
        {
            get { return _Sharp; }
            set
            {
                _Sharp = value;
                RaisePropertyChanged("Sharp");
            }
        }

        public string Smooth
        {
            get { return _Smooth; }
            set
            {
                _Smooth = value;
                RaisePropertyChanged("Smooth");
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
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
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

        public int RSharp
        {
            get
            {
                return GenericBinder.GetInt(PSharp, Sharp);
            }
        }

        public int RSmooth
        {
            get
            {
                return GenericBinder.GetInt(PSmooth, Smooth);
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            FilterType = p.GetEnum(PFilterType, FilterType.GrayScale);
            // Both option strings are read for every filter type, so they hold stored or default
            // text even when another filter is selected. Save still writes each one only under its
            // own type.
            Sharp = p.GetString(PSharp, Parameters.Default_Sharpen);
            Smooth = p.GetString(PSmooth, Parameters.Default_Smooth);

            // Only Invert reads InvertAlpha. For other types it keeps the value the binder already
            // held, which is false on a new instance.
            switch (FilterType)
            {
                case FilterType.Invert:
                    InvertAlpha = p.GetBoolean(PInvertAlpha);
                    break;
                case FilterType.Sharpen:
                    Sharp = p.GetString(PSharp, Parameters.Default_Sharpen);
                    break;
                case FilterType.Smooth:
                    Smooth = p.GetString(PSmooth, Parameters.Default_Smooth);
                    break;
            }

            Dataset = p.GetString(PDataset);

            DestinationImage = p.GetString(PDestinationImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            // Example: a Sharpen filter whose Sharp equals Parameters.Default_Sharpen writes
            // FILTERTYPE here and no Sharpness key. Load then restores the sharpness from
            // Parameters.Default_Sharpen.
            if (FilterType != Default_FilterType)
            {
                p.Set(PFilterType, FilterType);
            }

            switch (FilterType)
            {
                case FilterType.Invert:
                    // InvertAlpha is written even when false, unlike the string options, which are
                    // dropped at their defaults.
                    p.Set(PInvertAlpha, InvertAlpha);
                    break;
                case FilterType.Sharpen:
                    if (!Sharp.Equals(Parameters.Default_Sharpen))
                        p.Set(PSharp, Sharp);
                    break;
                case FilterType.Smooth:
                    if (!Smooth.Equals(Parameters.Default_Smooth))
                        p.Set(PSmooth, Smooth);

                    break;
            }
            // Dataset is written only when non-empty, while both paths are always written.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }

            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
