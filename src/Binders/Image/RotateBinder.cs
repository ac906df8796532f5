/*
 * Holds the settings of an image rotation step: source and destination paths, an optional dataset,
 * and the rotation, stored under the single key ROTATEANGLE. Load maps the stored text onto
 * RotateType: "180", "-90" and "deskew" select named rotations, any other present value becomes a
 * custom angle, and an absent key gives Ninty. Save performs the reverse mapping. Change
 * notifications use property names, while the store uses the constant keys.
 */
using BelveNex.Plugins.OCR.Actions;
using System;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class RotateBinder : FileOptionsFilterBinder
    {
        private string _SourceImage;
        private const string PSourceImage = "SourceImage";

        private string _DestinationImage;
        private const string PDestinationImage = "DestinationImage";

        private RotateType _RotateType;
        private const string PRotateType = "ROTATEANGLE";
        public const RotateType Default_RotateType = RotateType.Ninty;

        private string _Dataset;
        private const string PDataset = "Dataset";

        /// <summary>
        /// PCustomDegree is the same key as PRotateType, so a custom angle and the named rotations
        /// share one stored entry and never appear together.
        /// </summary>
        private String _CustomDegree;
        private const String PCustomDegree = "ROTATEANGLE";

        /// <summary>
        /// Create a new binder
        /// </summary>
        public RotateBinder()
        {
            // Initialize properties
            SourceImage = string.Empty;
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

        public RotateType RotateType
        {
            get { return _RotateType; }
            set
            {
                _RotateType = value;
                RaisePropertyChanged("RotateType");
            }
        }

        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged(PDataset); }
        }

        public string CustomDegree
        {
            get { return _CustomDegree; }
            set
            {
                _CustomDegree = value;
                RaisePropertyChanged("CustomDegree");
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

        public int RCustomDegree
        {
            get
            {
                // The custom angle is passed as text with the shared key to GenericBinder.GetInt,
                // which gives the integer used at run time.
                return GenericBinder.GetInt(PCustomDegree, CustomDegree);
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);

            // Matches are case-insensitive and use the invariant culture, so "DESKEW" also selects
            // Deskew. The checks run in order and the first match wins.
            if (p.GetString(PRotateType).Equals("180", StringComparison.InvariantCultureIgnoreCase))
            {
                RotateType = RotateType.OneEighty;
            }
            else if (p.GetString(PRotateType).Equals("-90", StringComparison.InvariantCultureIgnoreCase))
            {
                RotateType = RotateType.TwoSeventy;
            }
            else if (p.GetString(PRotateType).Equals("deskew", StringComparison.InvariantCultureIgnoreCase))
            {
                RotateType = RotateType.Deskew;
            }
            else if (p.Has(PRotateType))
            {
                // Any other present value becomes Custom, with the raw text kept in CustomDegree.
                // For example, "45" gives Custom with CustomDegree "45", and a stored "90" also
                // lands here rather than in Ninty.
                RotateType = RotateType.Custom;
                CustomDegree = p.GetString(PRotateType);
            }
            else
            {
                // Only an absent key yields Ninty, which matches Save writing no rotation key for
                // that case.
                RotateType = RotateType.Ninty;
            }

            Dataset = p.GetString(PDataset);

            DestinationImage = p.GetString(PDestinationImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);

            if (RotateType == RotateType.OneEighty)
            {
                RotateType = RotateType.OneEighty;
                p.Set(PRotateType, "180");
            }
            else if (RotateType == RotateType.TwoSeventy)
            {
                RotateType = RotateType.TwoSeventy;
                p.Set(PRotateType, "-90");
            }
            else if (RotateType == RotateType.Deskew)
            {
                RotateType = RotateType.Deskew;
                p.Set(PRotateType, "deskew");
            }
            else if (RotateType== RotateType.Custom)
            {
                RotateType = RotateType.Custom;
                // The custom text is written back unchanged, so the value Load read returns to the
                // store as it was.
                p.Set(PRotateType, CustomDegree);
            }
            else
            {
                // Ninty and every remaining value write no rotation key, so on reload they come
                // back as Ninty.
                RotateType = RotateType.Ninty;
            }

            // Dataset is written only when non-empty, while the destination path is always
            // written.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
