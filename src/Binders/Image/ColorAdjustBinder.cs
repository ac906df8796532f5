/*
 * Holds the settings of an image color-adjustment action: source and destination paths, one of
 * four adjustment kinds, and the text of each kind's values, moved to and from an AmlParam store.
 * It extends FileOptionsFilterBinder, so its Load and Save first handle that class's file-matching
 * and overwrite keys in the same store. Load reads every value, each with a default from
 * Parameters as its fallback argument. Save writes only the active kind's values, and only those
 * that differ from those same defaults. The R-prefixed getters give the checked values: paths must
 * be non-empty, and numeric text goes to GetInt with its key.
 */
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class ColorAdjustBinder : FileOptionsFilterBinder
    {
        /// <summary>
        /// Both paths start as empty strings, so the R getters treat a fresh binder as missing both
        /// until Load or a caller sets them.
        /// </summary>
        public ColorAdjustBinder()
        {
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
        }

        // - Properties

        private string _SourceImage;
        public string SourceImage
        {
            get { return _SourceImage; }
            set { _SourceImage = value; RaisePropertyChanged(PSourceImage); }
        }

        private string _DestinationImage;
        public string DestinationImage
        {
            get { return _DestinationImage; }
            set { _DestinationImage = value; RaisePropertyChanged(PDestinationImage); }
        }

        private string _Dataset;
        public string Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged("Dataset"); }
        }

        /// <summary>
        /// Selects which group Save writes. Color uses ColorModel to pick the HSB trio or the RGB
        /// trio, Gamma uses Red, Green and Blue, Brightness uses Bright, and Contrast uses
        /// Contrast.
        /// </summary>
        private ColorAdjustType _ColorAdjustType;
        public ColorAdjustType ColorAdjustType
        {
            get { return _ColorAdjustType; }
            set { _ColorAdjustType = value; RaisePropertyChanged("ColorAdjustType"); }
        }

        /// <summary>
        /// Only consulted when ColorAdjustType is Color. Save writes it only in that case, and only
        /// when it is not HSB.
        /// </summary>
        private ColorModel _ColorModel;
        public ColorModel ColorModel
        {
            get { return _ColorModel; }
            set { _ColorModel = value; RaisePropertyChanged("ColorModel"); }
        }

        private int _HueValue;
        public int HueValue
        {
            get { return _HueValue; }
            set { _HueValue = value; RaisePropertyChanged(nameof(HueValue)); }
        }

        private int _SatValue;
        public int SatValue
        {
            get { return _SatValue; }
            set { _SatValue = value; RaisePropertyChanged(nameof(SatValue)); }
        }

        private int _BriValue;
        public int BriValue
        {
            get { return _BriValue; }
            set { _BriValue = value; RaisePropertyChanged(nameof(BriValue)); }
        }

        private int _RedValue;
        public int RedValue
        {
            get { return _RedValue; }
            set { _RedValue = value; RaisePropertyChanged(nameof(RedValue)); }
        }

        private int _GreenValue;
        public int GreenValue
        {
            get { return _GreenValue; }
            set { _GreenValue = value; RaisePropertyChanged(nameof(GreenValue)); }
        }

        private int _BlueValue;
        public int BlueValue
        {
            get { return _BlueValue; }
            set { _BlueValue = value; RaisePropertyChanged(nameof(BlueValue)); }
        }

        private int _BrightValue;
        public int BrightValue
        {
            get { return _BrightValue; }
            set
            {
                _BrightValue = value; RaisePropertyChanged(nameof(BrightValue));
            }
        }

        private int _ContrastValue;
        public int ContrastValue
        {
            get { return _ContrastValue; }
            set { _ContrastValue = value; RaisePropertyChanged(nameof(ContrastValue)); }
        }

        private int _SharpValue;
        public int SharpValue
        {
            get { return _SharpValue; }
            set { _SharpValue = value; RaisePropertyChanged(nameof(SharpValue)); }
        }

        private int _SmoothValue;
        public int SmoothValue
        {
            get { return _SmoothValue; }
            set { _SmoothValue = value; RaisePropertyChanged(nameof(SmoothValue)); }
        }

        /// <summary>
        /// The string properties below hold the stored text of each value, and the matching R
        /// getters turn that text into integers.
        /// </summary>
        private string _Hue;
        public string Hue
        {
            get { return _Hue; }
            set { _Hue = value; RaisePropertyChanged("Hue"); }
        }

        private string _Saturation;
        public string Saturation
        {
            get { return _Saturation; }
            set { _Saturation = value; RaisePropertyChanged("Saturation"); }
        }

        /// <summary>
        /// Shares the key brightness with Bright, so Load fills both from the same stored text. If
        /// the key is absent, the fallbacks differ: Default_Bri here and Default_Brightness for
        /// Bright.
        /// </summary>
        private string _BrightnessHSB;
        public string BrightnessHSB
        {
            get { return _BrightnessHSB; }
            set { _BrightnessHSB = value; RaisePropertyChanged("BrightnessHSB"); }
        }

        /// <summary>
        /// RedHSB, GreenHSB and BlueHSB are the values Save writes when ColorModel is RGB.
        /// </summary>
        private string _RedHSB;
        public string RedHSB
        {
            get { return _RedHSB; }
            set { _RedHSB = value; RaisePropertyChanged("RedHSB"); }
        }

        private string _GreenHSB;
        public string GreenHSB
        {
            get { return _GreenHSB; }
            set { _GreenHSB = value; RaisePropertyChanged("GreenHSB"); }
        }

        private string _BlueHSB;
        public string BlueHSB
        {
            get { return _BlueHSB; }
            set { _BlueHSB = value; RaisePropertyChanged("BlueHSB"); }
        }

        private string _Red;
        public string Red
        {
            get { return _Red; }
            set { _Red = value; RaisePropertyChanged(nameof(Red)); }
        }

        private string _Green;
        public string Green
        {
            get { return _Green; }
            set { _Green = value; RaisePropertyChanged(nameof(Green)); }
        }

        private string _Blue;
        public string Blue
        {
            get { return _Blue; }
            set { _Blue = value; RaisePropertyChanged(nameof(Blue)); }
        }

        private string _Bright;
        public string Bright
        {
            get { return _Bright; }
            set { _Bright = value; RaisePropertyChanged(nameof(Bright)); }
        }

        private string _Contrast;
        public string Contrast
        {
            get { return _Contrast; }
            set { _Contrast = value; RaisePropertyChanged(nameof(Contrast)); }
        }

        // - Actual Properties

        public string RSourceImage
        {
            get
            {
                // Null and empty both fail, and the exception is given the key SourceImage.
                if (string.IsNullOrEmpty(SourceImage)) throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }

        public string RDestinationImage
        {
            get
            {
                if (string.IsNullOrEmpty(DestinationImage)) throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }

        /// <summary>
        /// Each getter pairs its text with its key for GetInt. Because keys repeat across groups,
        /// RRedHSB and RRed pass the same key name, as do RBrightnessHSB and RBright.
        /// </summary>
        public int RHue
        {
            get { return GetInt(PHue, Hue); }
        }

        public int RSaturation
        {
            get { return GetInt(PSaturation, Saturation); }
        }

        public int RBrightnessHSB
        {
            get { return GetInt(PBrightnessHSB, BrightnessHSB); }
        }

        public int RRedHSB
        {
            get { return GetInt(PRedHSB, RedHSB); }
        }

        public int RGreenHSB
        {
            get { return GetInt(PGreenHSB, GreenHSB); }
        }

        public int RBlueHSB
        {
            get { return GetInt(PBlueHSB, BlueHSB); }
        }

        public int RRed
        {
            get { return GetInt(PRed, Red); }
        }

        public int RGreen
        {
            get { return GetInt(PGreen, Green); }
        }

        public int RBlue
        {
            get { return GetInt(PBlue, Blue); }
        }

        public int RBright
        {
            get { return GetInt(PBright, Bright); }
        }

        public int RContrast
        {
            get { return GetInt(PContrast, Contrast); }
        }

        // - Parameters

        // Image
        private const string PSourceImage = "SourceImage";
        private const string PDestinationImage = "DestinationImage";

        // HSB RGB Adjust
        public const ColorAdjustType Default_ColorAdjustType = ColorAdjustType.Color;
        /// <summary>
        /// The kind is left out of the store when it is Color, the value held by
        /// Default_ColorAdjustType and passed by Load as its fallback.
        /// </summary>
        private const string PColorAdjustType = "ADJUST";

        /// <summary>
        /// Save omits the color model when it equals HSB, and Load passes HSB as its fallback for
        /// that key.
        /// </summary>
        public const ColorModel Default_ColorModel = ColorModel.HSB;
        private const string PColorModel = "Colormodel";

        // HSB
        private const string PHue = "hue";
        private const string PSaturation = "saturation";
        private const string PBrightnessHSB = "brightness";
        /// <summary>
        /// These keys are the same strings as PRed, PGreen and PBlue below, so the RGB trio and the
        /// gamma trio read and write the same three entries.
        /// </summary>
        private const string PRedHSB = "red";
        private const string PGreenHSB = "green";
        private const string PBlueHSB = "blue";

        // Gamma
        private const string PRed = "red";
        private const string PGreen = "green";
        private const string PBlue = "blue";

        // Brightness
        private const string PBright = "brightness";

        // Contrast
        private const string PContrast = "contrast";

        // Result Dataset
        private const string PDataset = "resultdataset";

        public override void Load(AmlParam p, IContext context)
        {
            // base.Load runs FileOptionsFilterBinder.Load first, so the file option keys are read
            // from the same store before any color value.
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage, null);
            // The kind and the model are read before the value groups because the switch below
            // branches on both.
            ColorAdjustType = p.GetEnum(PColorAdjustType, ColorAdjustType.Color);
            ColorModel = p.GetEnum(PColorModel, ColorModel.HSB);

            Hue = p.GetString(PHue, Parameters.Default_Hue);
            Saturation = p.GetString(PSaturation, Parameters.Default_Saturation);
            BrightnessHSB = p.GetString(PBrightnessHSB, Parameters.Default_Bri);
            RedHSB = p.GetString(PRedHSB, Parameters.Default_Red);
            GreenHSB = p.GetString(PGreenHSB, Parameters.Default_Green);
            BlueHSB = p.GetString(PBlueHSB, Parameters.Default_Blue);

            // Because these share keys with the RGB trio, a store holding red=40 sets both RedHSB
            // and Red to 40.
            Red = p.GetString(PRed, Parameters.Default_Red);
            Green = p.GetString(PGreen, Parameters.Default_Green);
            Blue = p.GetString(PBlue, Parameters.Default_Blue);

            Bright = p.GetString(PBright, Parameters.Default_Brightness);

            Contrast = p.GetString(PContrast, Parameters.Default_Contrast);

            switch (ColorAdjustType)
            {
                case ColorAdjustType.Color:
                    if (ColorModel == ColorModel.HSB)
                    {
                        Hue = p.GetString(PHue, Parameters.Default_Hue);
                        Saturation = p.GetString(PSaturation, Parameters.Default_Saturation);
                        BrightnessHSB = p.GetString(PBrightnessHSB, Parameters.Default_Bri);
                    }
                    if (ColorModel == ColorModel.RGB)
                    {
                        RedHSB = p.GetString(PRedHSB, Parameters.Default_Red);
                        GreenHSB = p.GetString(PGreenHSB, Parameters.Default_Green);
                        BlueHSB = p.GetString(PBlueHSB, Parameters.Default_Blue);
                    }
                    break;
                case ColorAdjustType.Gamma:
                    Red = p.GetString(PRed, Parameters.Default_Red);
                    Green = p.GetString(PGreen, Parameters.Default_Green);
                    Blue = p.GetString(PBlue, Parameters.Default_Blue);
                    break;
                case ColorAdjustType.Contrast:
                    Contrast = p.GetString(PContrast, Parameters.Default_Contrast);
                    break;
                case ColorAdjustType.Brightness:
                    Bright = p.GetString(PBright, Parameters.Default_Brightness);
                    break;
            }

            // The destination is read with null as the fallback argument, which RDestinationImage
            // rejects as missing.
            Dataset = p.GetString(PDataset, null);
            DestinationImage = p.GetString(PDestinationImage, null);
        }

        public override void Save(AmlParam p, IContext context)
        {
            // base.Save writes FileOptionsFilterBinder's file option keys before any color value.
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            if (ColorAdjustType != Default_ColorAdjustType) p.Set(PColorAdjustType, ColorAdjustType);

            // Only the active kind's values are written, and shared keys carry them into the other
            // group on the next Load. For example, with Gamma active and Red set to 30 (different
            // from Default_Red), Save writes red=30, and a later Load sets both Red and RedHSB to
            // 30.
            switch (ColorAdjustType)
            {
                case ColorAdjustType.Color:

                    // ColorModel is written only inside the Color case, so for other kinds the
                    // next Load falls back to HSB.
                    if (ColorModel != Default_ColorModel) p.Set(PColorModel, ColorModel);
                    if (ColorModel == ColorModel.HSB)
                    {
                        // A value equal to its Parameters default is left out. Load passes that
                        // same default as the fallback for the key.
                        if (!Hue.Equals(Parameters.Default_Hue)) p.Set(PHue, Hue);
                        if (!Saturation.Equals(Parameters.Default_Saturation)) p.Set(PSaturation, Saturation);
                        // BrightnessHSB is compared with Default_Bri, while Bright in the
                        // Brightness case is compared with Default_Brightness, although both are
                        // stored under brightness.
                        if (!BrightnessHSB.Equals(Parameters.Default_Bri)) p.Set(PBrightnessHSB, BrightnessHSB);
                    }
                    if (ColorModel == ColorModel.RGB)
                    {
                        // The RGB trio is compared with the same defaults as the gamma trio,
                        // Default_Red, Default_Green and Default_Blue.
                        if (!RedHSB.Equals(Parameters.Default_Red)) p.Set(PRedHSB, RedHSB);
                        if (!GreenHSB.Equals(Parameters.Default_Green)) p.Set(PGreenHSB, GreenHSB);
                        if (!BlueHSB.Equals(Parameters.Default_Blue)) p.Set(PBlueHSB, BlueHSB);
                    }
                    break;
                case ColorAdjustType.Gamma:
                    if (!Red.Equals(Parameters.Default_Red)) p.Set(PRed, Red);
                    if (!Green.Equals(Parameters.Default_Green)) p.Set(PGreen, Green);
                    if (!Blue.Equals(Parameters.Default_Blue)) p.Set(PBlue, Blue);
                    break;
                case ColorAdjustType.Brightness:
                    if (!Bright.Equals(Parameters.Default_Brightness)) p.Set(PBright, Bright);
                    break;
                case ColorAdjustType.Contrast:
                    if (!Contrast.Equals(Parameters.Default_Contrast)) p.Set(PContrast, Contrast);
                    break;
            }

            // Null and empty both leave the dataset key out.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }

            // The destination is written in every case, after the adjustment values and the
            // dataset.
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
