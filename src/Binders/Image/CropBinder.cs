/*
 * Holds the settings of an image crop step: source and destination paths, an optional dataset, and
 * the crop rectangle as Top, Left, Width and Height. Each setter stores its text and raises a
 * change notification under the same constant that serves as the parameter key. Load fills the
 * values from an AmlParam after the base class has read its own, and Save writes them back. The
 * R-prefixed properties are read at run time; they either reject a missing path or convert
 * rectangle text to integers.
 */
using System;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class CropBinder : FileOptionsFilterBinder
    {
        private string _SourceImage;
        private const string PSourceImage = "SourceImage";

        private string _DestinationImage;
        private const string PDestinationImage = "DestinationImage";

        private string _Dataset;
        private const string PDataset = "Dataset";

        /// <summary>
        /// The rectangle values are kept as raw text until run time. They are turned into numbers
        /// only in RTop, RLeft, RWidth and RHight.
        /// </summary>
        private String _Top;
        private const String PTop = "Top";

        private String _Left;
        private const String PLeft = "Left";

        private String _Width;
        private const String PWidth = "Width";

        private String _Height;
        private const String PHeight = "Height";

        /// <summary>
        /// Create a new binder
        /// </summary>
        public CropBinder()
        {
            // Initialize properties
            SourceImage = string.Empty;
            // Only the two paths start as empty strings. Dataset and the four rectangle values
            // stay null until Load or an editor sets them.
            DestinationImage = string.Empty;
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

        public string Top
        {
            get { return _Top; }
            set
            {
                _Top = value;
                RaisePropertyChanged(PTop);
            }
        }

        public string Left
        {
            get { return _Left; }
            set
            {
                _Left = value;
                RaisePropertyChanged(PLeft);
            }
        }

        public string Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                RaisePropertyChanged(PWidth);
            }
        }

        public string Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                RaisePropertyChanged(PHeight);
            }
        }
        #endregion

        #region Runtime Properties
        /// <summary>
        /// Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public string RSourceImage
        {
            get
            {
                // An empty string counts as missing here. The constructor's empty path is a legal
                // stored state but fails this runtime read with the key PSourceImage.
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }

        public string RDestinationImage
        {
            get
            {
                if (String.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }

        public int RTop
        {
            get
            {
                // The stored text is passed with its parameter key to GenericBinder.GetInt to give
                // the integer used at run time. Left, Width and Height follow the same pattern.
                return GenericBinder.GetInt(PTop, Top);
            }
        }

        public int RLeft
        {
            get
            {
                return GenericBinder.GetInt(PLeft, Left);
            }
        }

        public int RWidth
        {
            get
            {
                return GenericBinder.GetInt(PWidth, Width);
            }
        }

        public int RHight
        {
            get
            {
                return GenericBinder.GetInt(PHeight, Height);
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            // The base call comes first, so inherited settings are read before this binder's own
            // keys.
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            Top = p.GetString(PTop);
            Left = p.GetString(PLeft);
            Width = p.GetString(PWidth);
            Height = p.GetString(PHeight);
            Dataset = p.GetString(PDataset);
            DestinationImage = p.GetString(PDestinationImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            p.Set(PTop, Top);
            p.Set(PLeft, Left);
            p.Set(PWidth, Width);
            p.Set(PHeight, Height);
            // Dataset is the only key left out when empty. The paths and rectangle values are
            // written even when empty or null.
            if (!String.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
