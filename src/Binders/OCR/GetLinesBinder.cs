namespace BelveNex.Plugins.OCR.Binders.OCR
{
    /// <summary>
    /// This Binder class is used from GetLines activity exposed by OCR plug-in: the parameters of GetWords.
    /// </summary>
    public class GetLinesBinder : GetWordsBinder
    {
    }
}
