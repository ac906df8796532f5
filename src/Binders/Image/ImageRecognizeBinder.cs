/*
 * Holds the settings of an image search step: a haystack image to search, a needle image to find,
 * a dataset, a search position and a match tolerance. Load fills these from an AmlParam after the
 * base class. Save writes them back, leaving out position and tolerance when they equal their
 * defaults. The R-prefixed properties are read at run time and either reject a missing value or
 * convert the tolerance text to an integer.
 */
using BelveNex.Plugins.OCR.Actions;
using System;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class ImageRecognizeBinder : FileOptionsImageRecoBinder
    {
        private string _HaystackImage;
        private const string PHaystackImage = "HaystackImage";

        private string _NeedleImage;
        private const String PNeedleImage = "NeedleImage";

        private string _Dataset;
        private const string PDataset = "Dataset";

        /// <summary>
        /// Save leaves the position out when it is Center, and Load falls back to Center, so both
        /// directions agree on the default.
        /// </summary>
        private SearchBitmapPosition _SearchBitmapPosition;
        private const string PSearchBitmapPosition = "Position";
        public const SearchBitmapPosition Default_SearchBitmapPosition = SearchBitmapPosition.Center;

        /// <summary>
        /// The tolerance is kept as text and stored under Parameters.PTolerance, a key taken from
        /// Parameters rather than a local constant.
        /// </summary>
        private string _ToleranceValue;

        /// <summary>
        /// Create a new binder
        /// </summary>
        public ImageRecognizeBinder()
        {
            // Initialize properties
            HaystackImage = string.Empty;
            NeedleImage = String.Empty;
        }

        #region Bindable Properties

        public string HaystackImage
        {
            get { return _HaystackImage; }
            set
            {
                _HaystackImage = value;
                RaisePropertyChanged(PHaystackImage);
            }
        }

        public string NeedleImage
        {
            get { return _NeedleImage; }
            set
            {
                _NeedleImage = value;
                RaisePropertyChanged(PNeedleImage);
            }
        }

        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged(PDataset); }
        }

        public SearchBitmapPosition SearchBitmapPosition
        {
            get { return _SearchBitmapPosition; }
            set
            {
                _SearchBitmapPosition = value;
                RaisePropertyChanged("SearchBitmapPosition");
            }
        }

        public string ToleranceValue
        {
            get { return _ToleranceValue; }
            set
            {
                _ToleranceValue = value;
                RaisePropertyChanged("ToleranceValue");
            }
        }
        #endregion

        #region Runtime Properties
        /// <summary>
        /// Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public string RHaystackImage
        {
            get
            {
                if (string.IsNullOrEmpty(HaystackImage))
                    throw new MissingRequiredParameterException(PHaystackImage);
                return HaystackImage;
            }
        }

        public string RNeedleImage
        {
            get
            {
                if (string.IsNullOrEmpty(NeedleImage))
                    throw new MissingRequiredParameterException(PNeedleImage);
                return NeedleImage;
            }
        }

        public int RToleranceValue
        {
            get
            {
                // The tolerance text is passed with its key to GenericBinder.GetInt, which gives
                // the integer used at run time.
                return GenericBinder.GetInt(Parameters.PTolerance, ToleranceValue);
            }
        }

        public string RDataset
        {
            get
            {
                // Only null counts as missing here, so an empty dataset passes. The two image
                // paths also reject empty strings.
                if (Dataset == null)
                    throw new MissingRequiredParameterException(PDataset);
                return Dataset;
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            base.Load(p, context);
            HaystackImage = p.GetString(PHaystackImage);
            SearchBitmapPosition = p.GetEnum(PSearchBitmapPosition, SearchBitmapPosition.Center);
            // An absent tolerance becomes Parameters.Default_Tolerance, the value Save compares
            // against before writing. An unchanged tolerance therefore round-trips with no entry.
            ToleranceValue = p.GetString(Parameters.PTolerance, Parameters.Default_Tolerance);
            Dataset = p.GetString(PDataset);
            NeedleImage = p.GetString(PNeedleImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PHaystackImage, HaystackImage);
            if (this.SearchBitmapPosition != Default_SearchBitmapPosition)
            {
                p.Set(PSearchBitmapPosition, SearchBitmapPosition);
            }
            if (!ToleranceValue.Equals(Parameters.Default_Tolerance))
                p.Set(Parameters.PTolerance, ToleranceValue);
            // Dataset is written here without the emptiness check that the other binders apply.
            p.Set(PDataset, Dataset);
            p.Set(PNeedleImage, NeedleImage);
        }
    }
}
