using System.Collections.Generic;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.OCR
{
    /// <summary>
    /// Base binder of the OCR activities: the image, its pages and region, the languages and the engine.
    /// </summary>
    public class OCRBinder : GenericBinder
    {
        private string _Image;
        private string _Page;
        private bool _AllPage;
        private string _Top;
        private string _Left;
        private string _Width;
        private string _Height;
        private bool _English;
        private bool _French;
        private bool _German;
        private bool _Spanish;
        private bool _Russian;
        private bool _Italian;
        private bool _Dutch;
        private bool _Portuguese;
        private bool _Hebrew;
        private bool _Japanese;
        private bool _Turkish;
        private bool _ExactCopy;
        private PageSegmentationMode _PageSegMode;
        private OcrEngineType _OcrEngineType;
        /// <summary>
        /// Default page segmentation mode of the OCR activities.
        /// </summary>
        public const PageSegmentationMode Default_PageSegMode = PageSegmentationMode.SingleBlock;
        /// <summary>
        /// Default engine of the OCR activities.
        /// </summary>
        public const OcrEngineType Default_OcrEngineType = OcrEngineType.Tesseract;

        /// <summary>
        /// Initializes a new instance of the <see cref="OCRBinder"></see> class.
        /// </summary>
        public OCRBinder()
        {
            Image = string.Empty;
            Page = Parameters.Default_Page;
            PageSegMode = Default_PageSegMode;
            OcrEngineType = Default_OcrEngineType;
        }

        /// <summary>The image file.</summary>
        public string Image { get { return _Image; } set { _Image = value; RaisePropertyChanged(nameof(Image)); } }
        /// <summary>The page, or pages such as "1,3" or "2-3".</summary>
        public string Page { get { return _Page; } set { _Page = value; RaisePropertyChanged(nameof(Page)); } }
        /// <summary>Whether every page is read.</summary>
        public bool AllPage { get { return _AllPage; } set { _AllPage = value; RaisePropertyChanged(nameof(AllPage)); } }
        /// <summary>Top of the region.</summary>
        public string Top { get { return _Top; } set { _Top = value; RaisePropertyChanged(nameof(Top)); } }
        /// <summary>Left of the region.</summary>
        public string Left { get { return _Left; } set { _Left = value; RaisePropertyChanged(nameof(Left)); } }
        /// <summary>Width of the region.</summary>
        public string Width { get { return _Width; } set { _Width = value; RaisePropertyChanged(nameof(Width)); } }
        /// <summary>Height of the region.</summary>
        public string Height { get { return _Height; } set { _Height = value; RaisePropertyChanged(nameof(Height)); } }
        /// <summary>Whether the text is English.</summary>
        public bool English { get { return _English; } set { _English = value; RaisePropertyChanged(nameof(English)); } }
        /// <summary>Whether the text is French.</summary>
        public bool French { get { return _French; } set { _French = value; RaisePropertyChanged(nameof(French)); } }
        /// <summary>Whether the text is German.</summary>
        public bool German { get { return _German; } set { _German = value; RaisePropertyChanged(nameof(German)); } }
        /// <summary>Whether the text is Spanish.</summary>
        public bool Spanish { get { return _Spanish; } set { _Spanish = value; RaisePropertyChanged(nameof(Spanish)); } }
        /// <summary>Whether the text is Russian.</summary>
        public bool Russian { get { return _Russian; } set { _Russian = value; RaisePropertyChanged(nameof(Russian)); } }
        /// <summary>Whether the text is Italian.</summary>
        public bool Italian { get { return _Italian; } set { _Italian = value; RaisePropertyChanged(nameof(Italian)); } }
        /// <summary>Whether the text is Dutch.</summary>
        public bool Dutch { get { return _Dutch; } set { _Dutch = value; RaisePropertyChanged(nameof(Dutch)); } }
        /// <summary>Whether the text is Portuguese.</summary>
        public bool Portuguese { get { return _Portuguese; } set { _Portuguese = value; RaisePropertyChanged(nameof(Portuguese)); } }
        /// <summary>Whether the text is Hebrew.</summary>
        public bool Hebrew { get { return _Hebrew; } set { _Hebrew = value; RaisePropertyChanged(nameof(Hebrew)); } }
        /// <summary>Whether the text is Japanese.</summary>
        public bool Japanese { get { return _Japanese; } set { _Japanese = value; RaisePropertyChanged(nameof(Japanese)); } }
        /// <summary>Whether the text is Turkish.</summary>
        public bool Turkish { get { return _Turkish; } set { _Turkish = value; RaisePropertyChanged(nameof(Turkish)); } }
        /// <summary>Whether the text keeps its line breaks.</summary>
        public bool ExactCopy { get { return _ExactCopy; } set { _ExactCopy = value; RaisePropertyChanged(nameof(ExactCopy)); } }
        /// <summary>The page segmentation mode.</summary>
        public PageSegmentationMode PageSegMode { get { return _PageSegMode; } set { _PageSegMode = value; RaisePropertyChanged(nameof(PageSegMode)); } }
        /// <summary>The OCR engine.</summary>
        public OcrEngineType OcrEngineType { get { return _OcrEngineType; } set { _OcrEngineType = value; RaisePropertyChanged(nameof(OcrEngineType)); } }

        /// <summary>
        /// Returns the non-nullable property <see cref="Image"/>
        /// </summary>
        public string RImage
        {
            get
            {
                if (string.IsNullOrEmpty(Image))
                    throw new MissingRequiredParameterException(Parameters.ParamImage);
                return Image;
            }
        }
        /// <summary>Top of the region as a number.</summary>
        public int RTop => GetInt(Parameters.ParamTop, Top);
        /// <summary>Left of the region as a number.</summary>
        public int RLeft => GetInt(Parameters.ParamLeft, Left);
        /// <summary>Width of the region as a number.</summary>
        public int RWidth => GetInt(Parameters.ParamWidth, Width);
        /// <summary>Height of the region as a number.</summary>
        public int RHeight => GetInt(Parameters.ParamHeight, Height);

        /// <summary>
        /// The names of the languages set, English when none is.
        /// </summary>
        public List<string> RLanguages
        {
            get
            {
                var languages = new List<string>();
                if (English) languages.Add(Parameters.ParamEnglish);
                if (French) languages.Add(Parameters.ParamFrench);
                if (German) languages.Add(Parameters.ParamGerman);
                if (Spanish) languages.Add(Parameters.ParamSpanish);
                if (Russian) languages.Add(Parameters.ParamRussian);
                if (Italian) languages.Add(Parameters.ParamItalian);
                if (Dutch) languages.Add(Parameters.ParamDutch);
                if (Portuguese) languages.Add(Parameters.ParamPortuguese);
                if (Hebrew) languages.Add(Parameters.ParamHebrew);
                if (Japanese) languages.Add(Parameters.ParamJapanese);
                if (Turkish) languages.Add(Parameters.ParamTurkish);
                if (languages.Count == 0) languages.Add(Parameters.ParamEnglish);
                return languages;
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
            Image = p.GetString(Parameters.ParamImage);
            Page = p.GetString(Parameters.ParamPage, Parameters.Default_Page);
            AllPage = p.GetBoolean(Parameters.ParamAllPage);
            Top = p.GetString(Parameters.ParamTop);
            Left = p.GetString(Parameters.ParamLeft);
            Width = p.GetString(Parameters.ParamWidth);
            Height = p.GetString(Parameters.ParamHeight);
            English = p.GetBoolean(Parameters.ParamEnglish);
            French = p.GetBoolean(Parameters.ParamFrench);
            German = p.GetBoolean(Parameters.ParamGerman);
            Spanish = p.GetBoolean(Parameters.ParamSpanish);
            Russian = p.GetBoolean(Parameters.ParamRussian);
            Italian = p.GetBoolean(Parameters.ParamItalian);
            Dutch = p.GetBoolean(Parameters.ParamDutch);
            Portuguese = p.GetBoolean(Parameters.ParamPortuguese);
            Hebrew = p.GetBoolean(Parameters.ParamHebrew);
            Japanese = p.GetBoolean(Parameters.ParamJapanese);
            Turkish = p.GetBoolean(Parameters.ParamTurkish);
            ExactCopy = p.GetBoolean(Parameters.ParamExactCopy);
            PageSegMode = p.GetEnum(Parameters.ParamPageSegMode, Default_PageSegMode);
            OcrEngineType = p.GetEnum(Parameters.ParamOcrEngineType, Default_OcrEngineType);
        }

        /// <summary>
        /// Saves the binder into the step.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/> class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(Parameters.ParamImage, Image);
            if (Page != Parameters.Default_Page) p.Set(Parameters.ParamPage, Page);
            p.Set(Parameters.ParamAllPage, AllPage);
            p.Set(Parameters.ParamTop, Top);
            p.Set(Parameters.ParamLeft, Left);
            p.Set(Parameters.ParamWidth, Width);
            p.Set(Parameters.ParamHeight, Height);
            p.Set(Parameters.ParamEnglish, English);
            p.Set(Parameters.ParamFrench, French);
            p.Set(Parameters.ParamGerman, German);
            p.Set(Parameters.ParamSpanish, Spanish);
            p.Set(Parameters.ParamRussian, Russian);
            p.Set(Parameters.ParamItalian, Italian);
            p.Set(Parameters.ParamDutch, Dutch);
            p.Set(Parameters.ParamPortuguese, Portuguese);
            p.Set(Parameters.ParamHebrew, Hebrew);
            p.Set(Parameters.ParamJapanese, Japanese);
            p.Set(Parameters.ParamTurkish, Turkish);
            p.Set(Parameters.ParamExactCopy, ExactCopy);
            if (PageSegMode != Default_PageSegMode) p.Set(Parameters.ParamPageSegMode, PageSegMode);
            if (OcrEngineType != Default_OcrEngineType) p.Set(Parameters.ParamOcrEngineType, OcrEngineType);
        }
    }
}
