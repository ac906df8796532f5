/*
 * Holds the settings of a screen-capture action as editable text and moves them to and from an
 * AmlParam store. Load reads the destination, the capture type, the overwrite flag and the dataset
 * name. It reads the desktop number or the four region coordinates only when the capture type
 * calls for them, and Save mirrors this, so an inactive mode's keys are neither read nor written.
 * The R-prefixed getters give the checked values: the destination must be non-empty, and each
 * numeric text goes to GetInt together with its key.
 */
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class CaptureScreenBinder : GenericBinder
    {
        // - Properties

        private CaptureType _CaptureType;
        public CaptureType CaptureType
        {
            get { return _CaptureType; }
            set { _CaptureType = value; RaisePropertyChanged(PCaptureType); }
        }

        private string _DestinationImage;
        public string DestinationImage
        {
            get { return _DestinationImage; }
            set { _DestinationImage = value; RaisePropertyChanged("DestinationImage"); }
        }

        private string _Desktop;
        public string Desktop
        {
            get { return _Desktop; }
            set { _Desktop = value; RaisePropertyChanged("Desktop"); }
        }

        private string _Top;
        public string Top
        {
            get { return _Top; }
            set { _Top = value; RaisePropertyChanged("Top"); }
        }

        private string _Left;
        public string Left
        {
            get { return _Left; }
            set { _Left = value; RaisePropertyChanged("Left"); }
        }

        private string _Width;
        public string Width
        {
            get { return _Width; }
            set { _Width = value; RaisePropertyChanged(PWidth); }
        }

        private string _Height;
        public string Height
        {
            get { return _Height; }
            set { _Height = value; RaisePropertyChanged(PHeight); }
        }

        private bool _Overwrite;
        public bool Overwrite
        {
            get { return _Overwrite; }
            set { _Overwrite = value; RaisePropertyChanged("Overwrite"); }
        }

        private string _Dataset;
        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged("Dataset"); }
        }

        // - Actual Properties

        // Destination File
        public string RDestinationImage
        {
            get
            {
                // Null and empty both count as missing, and the exception is given the stored key
                // file, not the property name.
                if (string.IsNullOrEmpty(DestinationImage)) throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }

        // Desktop

        public int RDesktop
        {
            // Desktop is loaded only in SpecifiedDesktop mode. In other modes the text passed here
            // is whatever was assigned before, which is null on a fresh binder.
            get { return GetInt(PDesktop, Desktop); }
        }

        public int RTop
        {
            get { return GetInt(PTop, Top); }
        }

        public int RLeft
        {
            // Left is stored under key x and Top under key y. Width and Height use keys equal to
            // their property names.
            get { return GetInt(PLeft, Left); }
        }

        public int RWidth
        {
            get { return GetInt(PWidth, Width); }
        }

        /// <summary>
        /// Pairs the Height text with PHeight, the same key that Load and Save use for this value.
        /// </summary>
        public int RHight
        {
            get { return GetInt(PHeight, Height); }
        }


        // - Parameters


        //  Custom
        private const string PCaptureType = "CaptureType";
        /// <summary>
        /// Save compares against this to leave the capture type out when it is PrimaryScreen. Load
        /// passes the same value as its fallback argument for that key.
        /// </summary>
        public const CaptureType Default_CaptureType = CaptureType.PrimaryScreen;

        // Destination File
        private const string PDestinationImage = "file";

        // Desktop
        private const string PDesktop = "desktopnumber";

        // Region coordinates
        private const string PTop = "y";
        private const string PLeft = "x";
        private const string PWidth = "Width";
        private const string PHeight = "Height";

        // Overwrite
        private const string POverwrite = "Overwritefile";

        // Result Dataset
        private const string PDataset = "resultdataset";

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            DestinationImage = p.GetString(PDestinationImage, null);
            // The mode is read before the conditional blocks because it decides which of them run.
            CaptureType = p.GetEnum(PCaptureType, CaptureType.PrimaryScreen);
            if (CaptureType == CaptureType.SpecifiedDesktop)
            {
                Desktop = p.GetString(PDesktop, null);
            }

            if (CaptureType == CaptureType.SpecifiedRegion)
            {
                Left = p.GetString(PLeft, null);
                Top = p.GetString(PTop, null);
                Width = p.GetString(PWidth, null);
                Height = p.GetString(PHeight, null);
            }
            // The fallback argument is true, and Save passes the same true as the extra argument
            // when writing this key.
            Overwrite = p.GetBoolean(POverwrite, true);
            Dataset = p.GetString(PDataset, null);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PDestinationImage, DestinationImage);
            // A PrimaryScreen capture type produces no key at all, see Default_CaptureType.
            if (CaptureType != Default_CaptureType) p.Set(PCaptureType, CaptureType);
            if (CaptureType == CaptureType.SpecifiedDesktop)
            {
                p.Set(PDesktop, Desktop);
            }

            // Region mode writes all four coordinates even when some are null or empty. The
            // numeric check happens only later, in the R getters.
            if (CaptureType == CaptureType.SpecifiedRegion)
            {
                p.Set(PLeft, Left);
                p.Set(PTop, Top);
                p.Set(PWidth, Width);
                p.Set(PHeight, Height);
            }

            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }

            // Written last, with true as the extra argument, matching Load's fallback for this
            // key.
            p.Set(POverwrite, Overwrite, true );

        }
    }
}
