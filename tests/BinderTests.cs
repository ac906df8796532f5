/*
 * Round-trip tests for step binders. Each case parses an AML step and loads it into the binder
 * type that the activity's ActivityAttribute names. It then checks that the activity's description
 * contains an expected phrase and saves the binder back under the step's own tag. The saved
 * parameters are compared through Params, so the order and letter case of names are ignored but
 * every value must match exactly. A second Load and Save of the written text must then give the
 * same string, character for character. The theories cover every activity, rotation angles, insert
 * and resize variants, and the values that Save leaves out.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BelveNex.Plugins.OCR.Activities.Image;
using BelveNex.Plugins.OCR.Activities.OCR;
using Xunit;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>Steps load into their activity's binder, describe themselves, and save back what was loaded.</summary>
    public class BinderTests
    {
        /// <summary>
        /// Each step here is expected back unchanged, so every parameter given must survive Save.
        /// In the Flip case the option phrases appear in a fixed order: sub folders, folder
        /// structure, overwrite, only if exist, newer, read-only, hidden, archive, exclude, newer
        /// than, older than. The attribute filter comes last with no comma. Date expressions such
        /// as '-2d' are shown verbatim, not evaluated, and braces such as '{id}' or 'c{0}.png' stay
        /// literal text. GetText maps left 2 and top 1 to X=2, Y=1. MATCHCASE and RE add no phrase
        /// of their own.
        /// </summary>
        [Theory]
        [InlineData(typeof(FlipActivity), "<amimage SourceImage='/in/*.png' FLIP='vertical' Dataset='ds' DestinationImage='/out' MATCHCASE='YES' SUBFOLDERS='YES' KEEPFOLDERSTRUCT='YES' ARCHIVETURNOFF='YES' OVERWRITE='YES' ISNEWER='YES' ONLYIFEXIST='YES' OVERWRITEREADONLY='YES' OVERWRITEHIDDEN='YES' EXCLUDE='b*' RE='YES' ISNEWERTHAN='-2d' ISOLDERTHAN='2024-01-01' ATTRFILTER='+R-H' />",
            "Flip image /in/*.png vertically and save it to /out, including sub folders, preserving the folder structure, overwriting existing files, only if they exist at the destination, only if the source is newer, overwriting read-only files, overwriting hidden files, resetting the archive flag, excluding b*, only if newer than -2d, only if older than 2024-01-01 with attributes +R-H")]
        [InlineData(typeof(MergeActivity), "<amimage firstImage='a.png' SecondImage='b.png' join='vertical' Dataset='ds' DestinationImage='c.png' />",
            "Merge image a.png with image b.png vertically and save it to c.png")]
        [InlineData(typeof(CropActivity), "<amimage SourceImage='a.png' Top='5' Left='6' Width='7' Height='8' Dataset='ds' DestinationImage='c.png' />",
            "Crop image a.png at left 6, top 5, width 7, height 8 and save it to c.png")]
        [InlineData(typeof(RotateActivity), "<amimage SourceImage='a.png' ROTATEANGLE='180' DestinationImage='c.png' />",
            "Rotate image a.png by 180 degrees clockwise and save it to c.png")]
        [InlineData(typeof(ResizeActivity), "<amimage SourceImage='a.png' RESIZETYPE='dimension' Width='100' HEIGHT='50' DestinationImage='c.png' />",
            "Resize image a.png to width 100 and height 50 and save it to c.png")]
        [InlineData(typeof(InsertActivity), "<amimage SourceImage='a.png' INSERTTYPE='text' OverlayString='Hello' Font='DejaVu Sans' Color='Red' Size='14' FONTSTYLE='bold' OverlayPosition='custom' Top='3' Left='4' DestinationImage='c.png' />",
            "Overlay text Hello on image a.png and save it to c.png, font DejaVu Sans, size 14, style Bold, color Red, at left 4, top 3")]
        [InlineData(typeof(ConvertActivity), "<amimage SourceImage='{id}.bmp' Dataset='ds' DestinationImage='a.png' OVERWRITE='YES' ISNEWER='YES' EXCLUDE='x\\d{3}' RE='YES' />",
            "Convert image {id}.bmp and save it to a.png, overwriting existing files, only if the source is newer, excluding x\\d{3}")]
        [InlineData(typeof(CaptureScreenActivity), "<amimage file='s.png' CaptureType='region' x='1' y='2' Width='30' Height='40' resultdataset='cap' Overwritefile='NO' />",
            "Capture the screen region at top 2, left 1, width 30, height 40 and save it to s.png, and store the capture details in dataset cap")]
        [InlineData(typeof(FilterActivity), "<amimage SourceImage='a.png' FILTERTYPE='invert' InvertAlpha='YES' DestinationImage='c{0}.png' EXCLUDE='{x}' />",
            "Apply the Invert filter to image a.png and save it to c{0}.png, including the alpha channel, excluding {x}")]
        [InlineData(typeof(ColorAdjustActivity), "<amimage SourceImage='{a}.png' ADJUST='gama' red='10' green='20' blue='30' resultdataset='ds' DestinationImage='c.png' EXCLUDE='{b}' />",
            "Adjust Gamma of image {a}.png and save it to c.png, gamma red 10, green 20, blue 30, excluding {b}")]
        [InlineData(typeof(ImageRecognizeActivity), "<amimage HaystackImage='/h/{1}*.png' Position='top_left' tolerance='10' Dataset='found' NeedleImage='n.png' MATCHCASE='YES' SUBFOLDERS='YES' EXCLUDE='x{2}' RE='YES' ISOLDERTHAN='-1d' ATTRFILTER='+A' />",
            "Search for image n.png in image /h/{1}*.png and get its position (Top left), and store the result in dataset found, including sub folders, excluding x{2}, only if older than -1d with attributes +A")]
        [InlineData(typeof(GetTextActivity), "<amocr image='p.tif' page='2' top='1' left='2' width='3' height='4' FRENCH='YES' GERMAN='YES' EXACTCOPY='YES' PAGESEGMODE='single_line' ENGINE='legacy' RESULTVARIABLE='txt' />",
            "Get text of image p.tif into variable txt using the Legacy engine, page 2, region {X=2,Y=1,Width=3,Height=4}")]
        [InlineData(typeof(GetWordsActivity), "<amocr image='p.png' allpage='YES' page='3' RESULTDATASET='w' FILTER='^a' MATCHCASE='YES' />",
            "Get words of image p.png into dataset w using the Tesseract engine")]
        [InlineData(typeof(GetLinesActivity), "<amocr image='p.png' page='1-3' ENGLISH='YES' RESULTDATASET='l' />",
            "Get lines of image p.png into dataset l using the Tesseract engine, page 1-3")]
        public void EachActivityDescribesItsStepAndSavesItBack(Type activity, string step, string described) =>
            Check(activity, step, step, described);

        /// <summary>
        /// With no ROTATEANGLE the step is described as 90 degrees clockwise and nothing is
        /// written. An explicit '90' is kept on save and described without a direction. 'DESKEW'
        /// loads in any case but is written as 'deskew', so the saved text differs from the given
        /// one.
        /// </summary>
        [Theory]
        [InlineData("", "", "Rotate image a by 90 degrees clockwise and save it to b")]
        [InlineData(" ROTATEANGLE='-90'", " ROTATEANGLE='-90'", "Rotate image a by 90 degrees counterclockwise and save it to b")]
        [InlineData(" ROTATEANGLE='DESKEW'", " ROTATEANGLE='deskew'", "Deskew image a and save it to b")]
        [InlineData(" ROTATEANGLE='90'", " ROTATEANGLE='90'", "Rotate image a by 90 degrees and save it to b")] // loads as Custom 90
        public void RotateAngleNamesTheRotation(string angle, string saved, string described) =>
            Check(typeof(RotateActivity), $"<amimage SourceImage='a'{angle} DestinationImage='b' />", $"<amimage SourceImage='a'{saved} DestinationImage='b' />", described);

        /// <summary>
        /// The image type is the default: INSERTTYPE='image' is dropped, while the text type is
        /// written as INSERTTYPE='text'. Parameters that the chosen type or position doesn't use
        /// (Size and TopPad for an image at the default BottomRight, Top for top_left, TopPad for
        /// custom) are dropped. So are LeftPad='20', Left='0' and the text values Segoe UI, Black,
        /// 11 and regular. Left 0 is still described as "at left 0".
        /// </summary>
        [Theory]
        [InlineData("INSERTTYPE='image' OverlayImage='o.png' Size='14' TopPad='20'", "OverlayImage='o.png'",
            "Overlay image o.png on image a and save it to b, at position BottomRight")]
        [InlineData("OverlayString='Hi' Font='Segoe UI' Color='Black' Size='11' FONTSTYLE='regular'", "INSERTTYPE='text' OverlayString='Hi'",
            "Overlay text Hi on image a and save it to b, font Segoe UI, size 11, style Regular, color Black, at position BottomRight")]
        [InlineData("OverlayImage='o.png' OverlayPosition='top_left' TopPad='5' LeftPad='20' Top='9'", "OverlayImage='o.png' OverlayPosition='top_left' TopPad='5'",
            ", at position TopLeft")]
        [InlineData("OverlayImage='o.png' OverlayPosition='custom' Top='7' Left='0' TopPad='5'", "OverlayImage='o.png' OverlayPosition='custom' Top='7'",
            ", at left 0, top 7")]
        public void InsertSavesWhatItsTypeAndPositionUse(string given, string saved, string described) =>
            Check(typeof(InsertActivity), $"<amimage SourceImage='a' {given} DestinationImage='b' />", $"<amimage SourceImage='a' {saved} DestinationImage='b' />", described);

        /// <summary>
        /// Only the size parameters of the chosen resize type are saved. 'PERCENTAGE' loads in any
        /// case and, as the default type, writes no RESIZETYPE, keeping only Percentage='50'. The
        /// dimension and file_size types keep their own type name and sizes and drop the rest.
        /// </summary>
        [Theory]
        [InlineData("RESIZETYPE='dimension' Width='10' HEIGHT='5' Percentage='50'", "RESIZETYPE='dimension' Width='10' HEIGHT='5'", "Resize image a to width 10 and height 5 and save it to b")]
        [InlineData("RESIZETYPE='PERCENTAGE' Percentage='50' Width='10' fileSize='3'", "Percentage='50'", "Resize image a to 50 percent and save it to b")]
        [InlineData("RESIZETYPE='file_size' fileSize='30' Percentage='50'", "RESIZETYPE='file_size' fileSize='30'", "Resize image a to a file size of 30 KB and save it to b")]
        public void ResizeSavesOnlyItsTypesSize(string given, string saved, string described) =>
            Check(typeof(ResizeActivity), $"<amimage SourceImage='a' {given} DestinationImage='b' />", $"<amimage SourceImage='a' {saved} DestinationImage='b' />", described);

        /// <summary>
        /// Dependent options are saved only when their parent option is on. KEEPFOLDERSTRUCT,
        /// ISNEWER, OVERWRITEHIDDEN and RE are dropped here because SUBFOLDERS, OVERWRITE and
        /// EXCLUDE are absent, yet all of them are kept in the Flip case above. Values left at
        /// their defaults are also omitted, e.g. FLIP='horizontal', CaptureType='primary',
        /// Overwritefile='YES', Position='center', tolerance='0', page='1', Sharpness='0', and
        /// saturation 100 and brightness 0 for hsb. The rgb case still describes blue as 0 although
        /// no blue is given.
        /// </summary>
        [Theory]
        [InlineData(typeof(FlipActivity), "<amimage SourceImage='a' FLIP='horizontal' MATCHCASE='NO' KEEPFOLDERSTRUCT='YES' ISNEWER='YES' OVERWRITEHIDDEN='YES' RE='YES' DestinationImage='b' />",
            "<amimage SourceImage='a' DestinationImage='b' />", "Flip image a horizontally and save it to b")]
        [InlineData(typeof(CaptureScreenActivity), "<amimage file='s.png' CaptureType='primary' x='1' desktopnumber='2' Overwritefile='YES' />",
            "<amimage file='s.png' />", "Capture PrimaryScreen and save it to s.png")]
        [InlineData(typeof(CaptureScreenActivity), "<amimage file='s.png' CaptureType='specified_desktop' desktopnumber='2' x='1' />",
            "<amimage file='s.png' CaptureType='specified_desktop' desktopnumber='2' />", "Capture desktop 2 and save it to s.png")]
        [InlineData(typeof(FilterActivity), "<amimage SourceImage='a' FILTERTYPE='sharpen' Sharpness='0' Smoothness='3' InvertAlpha='YES' DestinationImage='b' />",
            "<amimage SourceImage='a' FILTERTYPE='sharpen' DestinationImage='b' />", "Apply the Sharpen filter to image a and save it to b")]
        [InlineData(typeof(ColorAdjustActivity), "<amimage SourceImage='a' ADJUST='color' Colormodel='hsb' hue='15' saturation='100' brightness='0' contrast='5' DestinationImage='b' />",
            "<amimage SourceImage='a' hue='15' DestinationImage='b' />", "Adjust Color of image a and save it to b, hue 15, saturation 100, brightness 0")]
        [InlineData(typeof(ColorAdjustActivity), "<amimage SourceImage='a' Colormodel='rgb' red='-5' green='0' hue='15' DestinationImage='b' />",
            "<amimage SourceImage='a' Colormodel='rgb' red='-5' DestinationImage='b' />", "Adjust Color of image a and save it to b, red -5, green 0, blue 0")]
        [InlineData(typeof(ColorAdjustActivity), "<amimage SourceImage='a' ADJUST='brightness' brightness='12' hue='3' DestinationImage='b' />",
            "<amimage SourceImage='a' ADJUST='brightness' brightness='12' DestinationImage='b' />", "Adjust Brightness of image a and save it to b")]
        [InlineData(typeof(ColorAdjustActivity), "<amimage SourceImage='a' ADJUST='contrast' contrast='20' red='3' DestinationImage='b' />",
            "<amimage SourceImage='a' ADJUST='contrast' contrast='20' DestinationImage='b' />", "Adjust Contrast of image a and save it to b")]
        [InlineData(typeof(ImageRecognizeActivity), "<amimage HaystackImage='h' NeedleImage='n' Position='center' tolerance='0' OVERWRITE='YES' KEEPFOLDERSTRUCT='YES' />",
            "<amimage HaystackImage='h' NeedleImage='n' />", "Search for image n in image h and get its position (Center)")]
        [InlineData(typeof(GetTextActivity), "<amocr image='p' page='1' ENGLISH='NO' PAGESEGMODE='single_block' ENGINE='tesseract' RESULTVARIABLE='t' />",
            "<amocr image='p' RESULTVARIABLE='t' />", "Get text of image p into variable t using the Tesseract engine")]
        public void DefaultsAndUnusedValuesAreLeftOutOnSave(Type activity, string step, string saved, string described) =>
            Check(activity, step, saved, described);

        /// <summary>
        /// A binder built in code, without Load, must write no strength for Sharpen, just as a
        /// loaded Sharpness='0' writes none in the theory above.
        /// </summary>
        [Fact]
        public void ANewFilterBinderSavesASharpenStepWithoutAStrength()
        {
            var binder = new Binders.Image.FilterBinder { SourceImage = "a", FilterType = Actions.FilterType.Sharpen, DestinationImage = "b" };
            // Both sides go through Params, so parameter order and name case don't count. The tag
            // only names the element, which Params ignores.
            Assert.Equal(Params("<amimage SourceImage='a' FILTERTYPE='sharpen' DestinationImage='b' />"), Params(Steps.Save(binder, "amimage")));
        }

        /// <summary>
        /// Loads the step into a new binder of the activity's BinderType, as a host does; its description must
        /// contain the described text, Save must write the saved parameters, and Load of that must save the same.
        /// </summary>
        private static void Check(Type activity, string step, string saved, string described)
        {
            // GetCustomAttribute gives null when the activity has no ActivityAttribute, so such a
            // type fails here with a NullReferenceException rather than an assertion.
            Type binderType = activity.GetCustomAttribute<ActivityAttribute>().BinderType;
            // The tag (amimage or amocr) is reused for both saves, so the written element keeps
            // the step's name and the raw comparison at the end can match.
            string tag = XElement.Parse(step).Name.LocalName;
            GenericBinder binder = Steps.Load(binderType, step);
            // The activity needs a public parameterless constructor for Activator. Contains only
            // requires the phrase somewhere in the description, so text before or after it goes
            // unchecked.
            Assert.Contains(described, Steps.Describe((ActivityInfo)Activator.CreateInstance(activity), binder));
            string written = Steps.Save(binder, tag);
            // The expected saved text is normalised the same way as the written one, so the test
            // data may spell names in any case and order.
            Assert.Equal(Params(saved), Params(written));
            // This compares raw strings, not Params, so reloading the written step and saving it
            // again must reproduce the same attribute order, name case and values exactly.
            Assert.Equal(written, Steps.Save(Steps.Load(binderType, written), tag));
        }

        /// <summary>The step's parameters, names upper-cased and sorted, so that order and case of names don't count.</summary>
        private static string Params(string aml) =>
            string.Join(" ", XElement.Parse(aml).Attributes()
                .Select(a => a.Name.LocalName.ToUpperInvariant() + "=" + a.Value).OrderBy(s => s, StringComparer.Ordinal));
    }
}
