using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.OCR.Binders.Image;
using BelveNex.Plugins.Types;
using BelveNex.Plugins.Utilities;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Plugins.OCR.Workflow
{
    using ImageClient = ImageClient.ImageClient;

    /// <summary>
    /// The file options of the image activities: which source files a step selects, where each output goes,
    /// which outputs may be written, and the dataset of what was done.
    /// </summary>
    internal static class FileOptions
    {
        /// <summary>
        /// Returns the files that a file or a mask names, less those the filters leave out;
        /// throws FileNotExist when none is left.
        /// </summary>
        public static List<string> FindFiles(string source, bool includeSubFolders, bool matchCase, string excludeMask, bool excludeRegularExpression,
            DateTimeBinder ifNewerThan, DateTimeBinder ifOlderThan, FileAttributesBinder attributes)
        {
            var name = Path.GetFileName(source);
            var folder = Path.GetDirectoryName(Path.GetFullPath(source));
            IEnumerable<string> files = new string[0];
            if (name.IndexOfAny(new[] { '*', '?' }) < 0)
            {
                if (File.Exists(source)) files = new[] { Path.GetFullPath(source) };
            }
            else if (Directory.Exists(folder))
            {
                var mask = WildcardRegex(name, matchCase);
                files = Directory.GetFiles(folder, "*", includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                    .Where(f => mask.IsMatch(Path.GetFileName(f))).OrderBy(f => f, StringComparer.Ordinal);
            }
            if (!string.IsNullOrEmpty(excludeMask))
            {
                var exclude = excludeRegularExpression
                    ? new[] { new Regex(excludeMask, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) }
                    : excludeMask.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(m => WildcardRegex(m.Trim(), matchCase)).ToArray();
                files = files.Where(f => !exclude.Any(r => r.IsMatch(Path.GetFileName(f))));
            }
            if (ifNewerThan != null) files = files.Where(f => File.GetLastWriteTime(f) > ifNewerThan.GetDateTime());
            if (ifOlderThan != null) files = files.Where(f => File.GetLastWriteTime(f) < ifOlderThan.GetDateTime());
            var result = files.Where(f => attributes.Matches(File.GetAttributes(f))).ToList();
            if (result.Count == 0) throw new ActivityException(ImageErrors.FileNotExist, R.ErrorFileNotExist);
            return result;
        }

        /// <summary>
        /// Does the work for each source file that the binder's file options select, writing its output
        /// where the destination and the overwrite rules say, and sets the dataset when one is named.
        /// </summary>
        /// <param name="binder">The step's binder.</param>
        /// <param name="source">The source file or mask.</param>
        /// <param name="destination">The output file or folder.</param>
        /// <param name="dataset">The dataset name, or empty.</param>
        /// <param name="context">The context that receives the dataset.</param>
        /// <param name="work">Writes the output (second argument) of a source file (first argument).</param>
        public static void Process(FileOptionsFilterBinder binder, string source, string destination, string dataset, IContext context, Action<string, string> work)
        {
            var files = FindFiles(source, binder.IncludeSubFolders, binder.MatchCase, binder.ExcludeMask, binder.ExcludeRegularExpression,
                binder.HasIfNewerThan ? binder.IfNewerThan : null, binder.HasIfOlderThan ? binder.IfOlderThan : null, binder.AttributesBinder);
            var root = Path.GetDirectoryName(Path.GetFullPath(source));
            var toFolder = Directory.Exists(destination);
            var rows = new DataSet("Source", "Destination", "Result", "Error", "ModifiedDate", "Size", "IsDirectory", "Attribute");
            foreach (var file in files)
            {
                var output = !toFolder ? destination
                    : Path.Combine(destination, binder.PreserveFolderStructure ? file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar) : Path.GetFileName(file));
                var row = new FileConstruct { Source = file, Destination = output };
                var rule = Check(binder, file, output);
                if (rule == 0)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(output)));
                    if (File.Exists(output)) File.SetAttributes(output, FileAttributes.Normal);
                    work(file, output);
                    if (binder.ResetArchiveFlag) File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.Archive);
                }
                else
                {
                    row.Result = (int)rule;
                    row.Error = Message(rule);
                }
                if (File.Exists(output))
                {
                    var info = new FileInfo(output);
                    row.ModifiedDate = info.LastWriteTime;
                    row.Size = info.Length;
                    row.Attribute = info.Attributes.ToString();
                }
                rows.AddRow(row.Source, row.Destination, row.Result, row.Error, row.ModifiedDate, row.Size, row.IsDirectory, row.Attribute);
            }
            if (!string.IsNullOrEmpty(dataset)) context.SetDataset(dataset, rows);
        }

        /// <summary>
        /// Loads an image file; one that can't be loaded fails with ImageFailed.
        /// </summary>
        public static Bitmap Load(string path)
        {
            try
            {
                return (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch (Exception)
            {
                throw new ActivityException(ImageErrors.ImageFailed, R.ImageFailed);
            }
        }

        /// <summary>
        /// Saves an image in the format of the output's extension, else in the given format.
        /// </summary>
        public static void Save(Image image, ImageFormat format, string output)
        {
            image.Save(output, (Path.HasExtension(output) ? ImageClient.GetImageFormat(output) : null) ?? format);
        }

        /// <summary>
        /// Returns a work that loads the source, changes it and saves the result.
        /// </summary>
        public static Action<string, string> Transform(Func<Bitmap, Bitmap> change)
        {
            return (source, output) =>
            {
                using (var image = Load(source))
                {
                    var format = image.RawFormat;
                    using (var result = change(image)) Save(result, format, output);
                }
            };
        }

        private static ImageErrors Check(FileOptionsFilterBinder binder, string source, string output)
        {
            if (!File.Exists(output))
                return binder.OverwriteIfExist && binder.OverwriteIfAtDestination ? ImageErrors.FileNotExistAtDestination : 0;
            if (!binder.OverwriteIfExist) return ImageErrors.FileAlreadyExist;
            var attributes = File.GetAttributes(output);
            if (binder.OverwriteNewer && File.GetLastWriteTime(output) >= File.GetLastWriteTime(source)) return ImageErrors.FileIsNewerThanSource;
            if (attributes.HasFlag(FileAttributes.ReadOnly) && !binder.OverwriteReadOnly) return ImageErrors.FileIsReadOnly;
            if (attributes.HasFlag(FileAttributes.Hidden) && !binder.OverwriteHidden) return ImageErrors.FileIsHidden;
            return 0;
        }

        private static string Message(ImageErrors rule)
        {
            switch (rule)
            {
                case ImageErrors.FileAlreadyExist: return R.ErrorFileAlreadyExist;
                case ImageErrors.FileIsNewerThanSource: return R.ErrorFileIsNewerThanSource;
                case ImageErrors.FileIsReadOnly: return R.ErrorFileIsReadOnly;
                case ImageErrors.FileIsHidden: return R.ErrorFileIsHidden;
                default: return R.ErrorFileNotExistAtDestination;
            }
        }

        private static Regex WildcardRegex(string mask, bool matchCase)
        {
            var pattern = "^" + Regex.Escape(mask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return new Regex(pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }
    }
}
