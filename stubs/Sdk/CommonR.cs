// Stand-in for the BelveNex host SDK: the common strings the file-option activities append. Not the maker's code.
namespace BelveNex.Resources.Plugins.Common
{
    /// <summary>Common step-description phrases.</summary>
    public static class R
    {
        public static string IncludeSubFolder => ", including sub folders";
        public static string PreserverFolder => ", preserving the folder structure";
        public static string Overwrite => ", overwriting existing files";
        public static string OnlyIfExistAtDest => ", only if they exist at the destination";
        public static string OnlyIfNew => ", only if the source is newer";
        public static string OverwriteReadOnly => ", overwriting read-only files";
        public static string OnlyIfHidden => ", overwriting hidden files";
        public static string ResetArchieve => ", resetting the archive flag";
        public static string ExcludeMask => ", excluding {0}";
        public static string OnlyIfNewerThan => ", only if newer than {0}";
        public static string OnlyIfOlderThan => ", only if older than {0}";
    }
}
