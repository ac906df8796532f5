/*
 * Holds the settings of an overlay step that places either an image or a text onto a source image
 * and writes the result to a destination. It keeps the insert kind, the overlay image or string,
 * and font, color, size and style for text. It also keeps a placement plus either paddings or
 * absolute Top/Left offsets. Load first gives every value a default, then lets the stored overlay
 * keys override the insert kind and re-read placement-specific values. Save writes each value only
 * for the kind and placement that use it, and only when it differs from its default.
 */
using BelveNex.Plugins.OCR.Actions;
using System;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class InsertBinder : FileOptionsFilterBinder
    {
        private String _SourceImage;
        private const String PSourceImage = "SourceImage";

        private String _DestinationImage;
        private const String PDestinationImage = "DestinationImage";

        private InsertType _InsertType;
        private const String PInsertType = "INSERTTYPE";
        /// <summary>
        /// Save omits INSERTTYPE when it is Image, and Load falls back to Image. A missing key
        /// means an image overlay unless an OverlayString key is present.
        /// </summary>
        public const InsertType Default_InsertType = InsertType.Image;

        private String _OverlayImage;
        private const String POverlayImage = "OverlayImage";

        private String _Font;
        private const String PFont = "Font";

        private String _Color;
        private const String PColor = "Color";

        private String _Size;
        private const String PSize = "Size";

        private String _Dataset;
        private const String PDataset = "Dataset";

        private MyFontStyle _MyFontStyle;
        private const String PMyFontStyle = "FONTSTYLE";
        public const MyFontStyle Default_MyFontStyle = MyFontStyle.Regular;

        private String _OverlayString;
        private const string POverlayString = "OverlayString";

        private Actions.OverlayImagePosition _OverlayImagePosition;
        private const string POverlayImagePosition = "OverlayPosition";
        /// <summary>
        /// BottomRight is both Load's fallback and the placement Save leaves out.
        /// </summary>
        public const OverlayImagePosition Default_OverlayImagePosition = OverlayImagePosition.BottomRight;

        /// <summary>
        /// Paddings and absolute offsets are kept as text. Save writes TopPad and LeftPad for the
        /// fixed placements, and Top and Left only for Custom.
        /// </summary>
        private String _TopPad;
        private String _LeftPad;
        private const string PTop = "Top";
        private const string PLeft = "Left";
        private const string PTopPad = "TopPad";
        private const string PLeftPad = "LeftPad";

        /// <summary>
        ///     Create a new binder
        /// </summary>
        public InsertBinder()
        {
            // Initialize properties
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
        }

        #region Bindable Properties

        public String SourceImage
        {
            get { return _SourceImage; }
            set
            {
                _SourceImage = value;
                RaisePropertyChanged(PSourceImage);
            }
        }

        public String DestinationImage
        {
            get { return _DestinationImage; }
            set
            {
                _DestinationImage = value;
                RaisePropertyChanged(PDestinationImage);
            }
        }

        public InsertType InsertType
        {
            get { return _InsertType; }
            set
            {
                _InsertType = value;
                RaisePropertyChanged("InsertType");
            }
        }

        public String OverlayImage
        {
            get { return _OverlayImage; }
            set
            {
                _OverlayImage = value;
                RaisePropertyChanged(POverlayImage);
            }
        }

        public String Font
        {
            get { return _Font; }
            set
            {
                _Font = value;
                RaisePropertyChanged(PFont);
            }
        }

        public String Color
        {
            get { return _Color; }
            set
            {
                _Color = value;
                RaisePropertyChanged(PColor);
            }
        }

        public String Size
        {
            get { return _Size; }
            set
            {
                _Size = value;
                RaisePropertyChanged(PSize);
            }
        }

        public String Dataset
        {
            get { return _Dataset; }
            set { _Dataset = value; RaisePropertyChanged(PDataset); }
        }

        public MyFontStyle MyFontStyle
        {
            get { return _MyFontStyle; }
            set
            {
                _MyFontStyle = value;
                RaisePropertyChanged("MyFontStyle");
            }
        }

        public String OverlayString
        {
            get { return _OverlayString; }
            set
            {
                _OverlayString = value;
                RaisePropertyChanged(POverlayString);
            }
        }

        public OverlayImagePosition OverlayImagePosition
        {
            get { return _OverlayImagePosition; }
            set
            {
                _OverlayImagePosition = value;
                RaisePropertyChanged("OverlayImagePosition");
            }
        }

        public String TopPad
        {
            get { return _TopPad; }
            set
            {
                _TopPad = value;
                RaisePropertyChanged(PTopPad);
            }
        }

        public String LeftPad
        {
            get { return _LeftPad; }
            set
            {
                _LeftPad = value;
                RaisePropertyChanged(PLeftPad);
            }
        }

        private String _Top;
        public String Top
        {
            get { return _Top; }
            set
            {
                _Top = value;
                RaisePropertyChanged(PTop);
            }
        }

        private String _Left;
        public String Left
        {
            get { return _Left; }
            set
            {
                _Left = value;
                RaisePropertyChanged(PLeft);
            }
        }
        #endregion

        #region Runtime Properties
        /// <summary>
        ///     Throws a MissingRequiredParameterException if the property is not set.
        /// </summary>
        public String RSourceImage
        {
            get
            {
                if (String.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }

        public String ROverlayImage
        {
            get
            {
                if (String.IsNullOrEmpty(OverlayImage))
                    throw new MissingRequiredParameterException(POverlayImage);
                return OverlayImage;
            }
        }

        public String ROverlayString
        {
            get
            {
                // Like the paths, the overlay string must be non-empty, and the exception carries
                // the key POverlayString.
                if (String.IsNullOrEmpty(OverlayString))
                    throw new MissingRequiredParameterException(POverlayString);
                return OverlayString;
            }
        }

        public int RTop
        {
            get
            {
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

        public int RTopPad
        {
            get
            {
                return GenericBinder.GetInt(PTopPad, TopPad);
            }
        }

        public int RLeftPad
        {
            get
            {
                return GenericBinder.GetInt(PLeftPad, LeftPad);
            }
        }

        public int RSize
        {
            get
            {
                // Size is text such as the default "11" and becomes an integer here through
                // GenericBinder.GetInt.
                return GenericBinder.GetInt(PSize, Size);
            }
        }

        public String RDestinationImage
        {
            get
            {
                if (String.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }

        public String RFont
        {
            get
            {
                // Font and Color reject only null, so an empty string passes, unlike the paths and
                // overlay values.
                if (Font == null)
                    throw new MissingRequiredParameterException(PFont);
                return Font;
            }
        }

        public String RColor
        {
            get
            {
                if (Color == null)
                    throw new MissingRequiredParameterException(PColor);
                return Color;
            }
        }
        #endregion

        public override void Load(Utilities.BL.AmlParam p, IContext context)
        {
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            InsertType = p.GetEnum(PInsertType, InsertType.Image);
            OverlayImagePosition = p.GetEnum(POverlayImagePosition, OverlayImagePosition.BottomRight);
            MyFontStyle = p.GetEnum(PMyFontStyle, MyFontStyle.Regular);

            // The fallback font depends on the running OS: major version 6 or higher gives "Segoe
            // UI", anything lower gives "Tahoma". It applies only when no Font key is stored.
            int majorVersion = Environment.OSVersion.Version.Major;

            if (majorVersion >= 6) //Windows Vista, 7, 8, 8.1, 10
            {
                Font = p.GetString(PFont, "Segoe UI");
            }
            else
            {
                Font = p.GetString(PFont, "Tahoma");
            }

            Color = p.GetString(PColor, "Black");

            Size = p.GetString(PSize, "11");

            OverlayString = p.GetString(POverlayString);

            // All four spacing values are read here for every placement, so each holds text before
            // the placement-specific reads further down.
            TopPad = p.GetString(PTopPad, "20");
            LeftPad = p.GetString(PLeftPad, "20");

            Top = p.GetString(PTop, "0");
            Left = p.GetString(PLeft, "0");

            // The stored INSERTTYPE is overridden by whichever overlay key exists. An OverlayImage
            // key selects Image; an OverlayString key, checked second, selects Text and wins when
            // both keys are present.
            if (p.Has(POverlayImage))
            {
                InsertType = InsertType.Image;
                OverlayImage = p.GetString(POverlayImage);
            }
            if (p.Has(POverlayString))
            {

                InsertType = InsertType.Text;
                OverlayString = p.GetString(POverlayString);
                // In the text branch the font fallback is "Segoe UI" regardless of OS, matching
                // the value Save treats as default. On an OS below major version 6, a text overlay
                // with no Font key therefore ends up with "Segoe UI", not "Tahoma".
                Font = p.GetString(PFont, "Segoe UI");
                Color = p.GetString(PColor, "Black");
                Size = p.GetString(PSize, "11");
                MyFontStyle = p.GetEnum(PMyFontStyle, MyFontStyle.Regular);
            }

            // For these placements the paddings come from the store with a fallback of "20", the
            // same text Save treats as default.
            if (OverlayImagePosition == OverlayImagePosition.BottomLeft || OverlayImagePosition == Actions.OverlayImagePosition.BottomRight || OverlayImagePosition == Actions.OverlayImagePosition.Default || OverlayImagePosition == OverlayImagePosition.TopRight || OverlayImagePosition == OverlayImagePosition.Center)
            {
                TopPad = p.GetString(PTopPad, "20");
                LeftPad = p.GetString(PLeftPad, "20");
            }

            // Only Custom reads Top and Left here. The fallback "0" matches Save, which omits them
            // at "0".
            if (OverlayImagePosition == OverlayImagePosition.Custom)
            {
                Top = p.GetString(PTop, "0");
                Left = p.GetString(PLeft, "0");
            }

            Dataset = p.GetString(PDataset);

            DestinationImage = p.GetString(PDestinationImage);
        }

        public override void Save(Utilities.BL.AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            // Example: a text overlay with Font "Arial", Color "Black", Size "11" and Regular
            // style writes INSERTTYPE, OverlayString and Font. Color, Size and FONTSTYLE match
            // their defaults and are dropped.
            if (InsertType != Default_InsertType)
            {
                p.Set(PInsertType, InsertType);
            }
            if (InsertType == InsertType.Image)
            {
                InsertType = Actions.InsertType.Image;
                p.Set(POverlayImage, OverlayImage);
            }
            if (InsertType == InsertType.Text)
            {
                InsertType = Actions.InsertType.Text;
                p.Set(POverlayString, OverlayString);
                // The text defaults compared here are the fixed strings "Segoe UI", "Black" and
                // "11", the same fallbacks Load's text branch uses. A dropped key therefore
                // reloads to the same value.
                if (!Font.Equals("Segoe UI"))
                {
                    p.Set(PFont, Font);
                }
                if (!Color.Equals("Black"))
                {
                    p.Set(PColor, Color);
                }
                if (!Size.Equals("11"))
                {
                    p.Set(PSize, Size);
                }
                if (MyFontStyle != Default_MyFontStyle)
                {
                    p.Set(PMyFontStyle, MyFontStyle);
                }
            }
            if (OverlayImagePosition != Default_OverlayImagePosition)
            {
                p.Set(POverlayImagePosition, OverlayImagePosition);
            }

            // This list includes TopLeft, which Load's padding branch does not list. A TopLeft
            // padding still reloads because Load reads both paddings before checking the
            // placement.
            if (OverlayImagePosition == OverlayImagePosition.BottomLeft || OverlayImagePosition == Actions.OverlayImagePosition.BottomRight || OverlayImagePosition == Actions.OverlayImagePosition.Default || OverlayImagePosition == OverlayImagePosition.TopRight || OverlayImagePosition == OverlayImagePosition.Center || OverlayImagePosition == OverlayImagePosition.TopLeft)
            {
                if (!TopPad.Equals("20"))
                {
                    p.Set(PTopPad, TopPad);
                }
                if (!LeftPad.Equals("20"))
                {
                    p.Set(PLeftPad, LeftPad);
                }
            }

            // Custom writes Top and Left only when they are not "0". The padding branch above does
            // not include Custom, so paddings are not written for it.
            if (OverlayImagePosition == OverlayImagePosition.Custom)
            {
                OverlayImagePosition = Actions.OverlayImagePosition.Custom;
                if (!Top.Equals("0"))
                {
                    p.Set(PTop, Top);
                }
                if (!Left.Equals("0"))
                {
                    p.Set(PLeft, Left);
                }
            }
            // Dataset is written only when non-empty, and the destination path is always written
            // last.
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
