namespace BelveNex.Plugins.OCR.Actions
{
    /// <summary>
    /// class stores all constants
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// This param store image value.
        /// </summary>
        public const string ParamImage = "image";
        /// <summary>
        /// This param store page value.
        /// </summary>
        public const string ParamPage = "page";
        /// <summary>
        /// This param store allpage value.
        /// </summary>
        public const string ParamAllPage = "allpage";
        /// <summary>
        /// This param store ENGLISH value.
        /// </summary>
        public const string ParamEnglish = "ENGLISH";
        /// <summary>
        /// This param store FRENCH value.
        /// </summary>
        public const string ParamFrench = "FRENCH";
        /// <summary>
        /// This param store GERMAN value.
        /// </summary>
        public const string ParamGerman = "GERMAN";
        /// <summary>
        /// This param store SPANISH value.
        /// </summary>
        public const string ParamSpanish = "SPANISH";
        /// <summary>
        /// This param store RUSSIAN value.
        /// </summary>
        public const string ParamRussian = "RUSSIAN";
        /// <summary>
        /// This param store ITALIAN value.
        /// </summary>
        public const string ParamItalian = "ITALIAN";
        /// <summary>
        /// This param store DUTCH value.
        /// </summary>
        public const string ParamDutch = "DUTCH";
        /// <summary>
        /// This param store PORTUGUESE value.
        /// </summary>
        public const string ParamPortuguese = "PORTUGUESE";
        /// <summary>
        /// This param store HEBREW value.
        /// </summary>
        public const string ParamHebrew = "HEBREW";
        /// <summary>
        /// This param store JAPANESE value.
        /// </summary>
        public const string ParamJapanese = "JAPANESE";
        /// <summary>
        /// This param store TURKISH value.
        /// </summary>
        public const string ParamTurkish = "TURKISH";
        /// <summary>
        /// This param store EXACTCOPY value.
        /// </summary>
        public const string ParamExactCopy = "EXACTCOPY";
        /// <summary>
        /// This param store SCALE value.
        /// </summary>
        public const string ParamImageScale = "SCALE";
        /// <summary>
        /// This param store top value.
        /// </summary>
        public const string ParamTop = "top";
        /// <summary>
        /// This param store left value.
        /// </summary>
        public const string ParamLeft = "left";
        /// <summary>
        /// This param store width value.
        /// </summary>
        public const string ParamWidth = "width";
        /// <summary>
        /// This param store height value.
        /// </summary>
        public const string ParamHeight = "height";
        /// <summary>
        /// This param store FILTER value.
        /// </summary>
        public const string ParamFilter = "FILTER";
        /// <summary>
        /// This param store MATCHCASE value.
        /// </summary>
        public const string ParamMatchCase = "MATCHCASE";
        /// <summary>
        /// This param store RESULTVARIABLE value.
        /// </summary>
        public const string ParamResultVariable = "RESULTVARIABLE";
        /// <summary>
        /// This param store RESULTDATASET value.
        /// </summary>
        public const string ParamResultDataset = "RESULTDATASET";
        /// <summary>
        /// This param store ENGINE value.
        /// </summary>
        public const string ParamOcrEngineType = "ENGINE";
        /// <summary>
        /// This param store PAGESEGMODE value.
        /// </summary>
        public const string ParamPageSegMode = "PAGESEGMODE";
        /// <summary>
        /// This param store 1 value.
        /// </summary>
        public const string Default_Page = "1";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_RectValue = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_ImageScale = "0";
        /// <summary>
        /// This param store https://www.ghostscript.com/download/gsdnld.html value.
        /// </summary>
        public const string Default_GhostScriptUrl = "https://www.ghostscript.com/download/gsdnld.html";
        /// <summary>
        /// This param store ATTRFILTER value.
        /// </summary>
        public const string ParamAttrFilter = "ATTRFILTER";
        /// <summary>
        /// This param store PHueScale value.
        /// </summary>
        public const string PHueScale = "hue";
        /// <summary>
        /// This param store PSaturationScale value.
        /// </summary>
        public const string PSaturationScale = "saturation";
        /// <summary>
        /// This param store PBriScale value.
        /// </summary>
        public const string PBriScale = "brightness";
        /// <summary>
        /// This param store PRedScale value.
        /// </summary>
        public const string PRedScale = "red";
        /// <summary>
        /// This param store PGreenScale value.
        /// </summary>
        public const string PGreenScale = "green";
        /// <summary>
        /// This param store PBlueScale value.
        /// </summary>
        public const string PBlueScale = "blue";
        /// <summary>
        /// This param store PContrastScale value.
        /// </summary>
        public const string PContrastScale = "contrast";
        /// <summary>
        /// This param store PBrightnessScale value.
        /// </summary>
        public const string PBrightnessScale = "brightness";
        /// <summary>
        /// This param store PSharpenScale value.
        /// </summary>
        public const string PSharpenScale = "sharpness";
        /// <summary>
        /// This param store PSmoothScale value.
        /// </summary>
        public const string PSmoothScale = "smoothness";
        /// <summary>
        /// This param store PTolerance value.
        /// </summary>
        public const string PTolerance = "tolerance";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Hue = "0";
        /// <summary>
        /// This param store 100 value.
        /// </summary>
        public const string Default_Saturation = "100";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Bri = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Red = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Green = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Blue = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Contrast = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Brightness = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Sharpen = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Smooth = "0";
        /// <summary>
        /// This param store 0 value.
        /// </summary>
        public const string Default_Tolerance = "0";
    }
}
