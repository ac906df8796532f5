// Stand-in for the BelveNex host SDK: the date/time and file-attribute filter binders. Not the maker's code.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace BelveNex.Plugins.Utilities
{
    /// <summary>
    /// A date/time expression. The stand-in's format: an absolute date/time that DateTime.Parse
    /// reads with the invariant culture (e.g. "2024-05-31 13:45"), or a relative one, "-N" and a
    /// unit, d (days), h (hours) or m (minutes), meaning now minus that (e.g. "-2d", "-3h", "-10m").
    /// </summary>
    public class DateTimeBinder
    {
        private static readonly Regex Relative = new Regex(@"^-\s*(\d+)\s*([dhm])$", RegexOptions.IgnoreCase);

        public string DateTimeExpression { get; set; }

        public string GetVisualDescription() => DateTimeExpression ?? "";

        /// <summary>The date/time the expression names.</summary>
        public DateTime GetDateTime()
        {
            string expression = (DateTimeExpression ?? "").Trim();
            Match m = Relative.Match(expression);
            if (m.Success)
            {
                int n = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                switch (char.ToLowerInvariant(m.Groups[2].Value[0]))
                {
                    case 'd': return DateTime.Now.AddDays(-n);
                    case 'h': return DateTime.Now.AddHours(-n);
                    default: return DateTime.Now.AddMinutes(-n);
                }
            }
            if (DateTime.TryParse(expression, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                return result;
            throw new BelveNexException(1007, $"Not a date/time: '{DateTimeExpression}'");
        }
    }

    /// <summary>
    /// A file attribute filter. The stand-in's format: a sequence of +X / -X, where X is R (ReadOnly),
    /// H (Hidden), S (System) or A (Archive); +X requires the attribute, -X its absence
    /// (e.g. "+R-H"). An empty filter matches every file.
    /// </summary>
    public class FileAttributesBinder
    {
        public string AttributeFilter { get; set; }

        public string GetVisualDescription() =>
            string.IsNullOrWhiteSpace(AttributeFilter) ? "" : " with attributes " + AttributeFilter.Trim();

        /// <summary>Whether the attributes fit the filter.</summary>
        public bool Matches(FileAttributes attributes)
        {
            string filter = (AttributeFilter ?? "").Replace(" ", "");
            if (filter.Length % 2 != 0) throw Invalid();
            for (int i = 0; i < filter.Length; i += 2)
            {
                char sign = filter[i];
                if (sign != '+' && sign != '-') throw Invalid();
                FileAttributes flag;
                switch (char.ToUpperInvariant(filter[i + 1]))
                {
                    case 'R': flag = FileAttributes.ReadOnly; break;
                    case 'H': flag = FileAttributes.Hidden; break;
                    case 'S': flag = FileAttributes.System; break;
                    case 'A': flag = FileAttributes.Archive; break;
                    default: throw Invalid();
                }
                if (((attributes & flag) != 0) != (sign == '+')) return false;
            }
            return true;
        }

        private BelveNexException Invalid() =>
            new BelveNexException(1008, $"Not an attribute filter: '{AttributeFilter}'");
    }
}
