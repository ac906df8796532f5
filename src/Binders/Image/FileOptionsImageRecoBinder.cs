/*
 * Holds the same file-selection options as FileOptionsFilterBinder under the same parameter keys.
 * Its Load and Save, however, move only a subset to and from an AmlParam store: match case,
 * include subfolders, the exclude mask with its regular-expression flag, the two date bounds and
 * the attribute filter. The folder-structure, overwrite and archive-flag properties are neither
 * read nor written by Load or Save here. IncludeSubFolders is written unconditionally and gates no
 * other setting.
 */
using BelveNex.Plugins.Utilities;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    public class FileOptionsImageRecoBinder : GenericBinder
    {
        // - Parameters

        public const string PMatchCase = "MATCHCASE";

        public const string PIncludeSubFolders = "SUBFOLDERS";

        public const string PPreserveFolderStructure = "KEEPFOLDERSTRUCT";

        public const string POverwriteIfExist = "OVERWRITE";

        public const string POverwriteNewer = "ISNEWER";

        public const string POverwriteIfAtDestination = "ONLYIFEXIST";

        public const string POverwriteReadOnly = "OVERWRITEREADONLY";

        public const string POverwriteHidden = "OVERWRITEHIDDEN";

        public const string PResetArchiveFlag = "ARCHIVETURNOFF";

        public const string PExcludeMask = "EXCLUDE";

        public const string PExcludeRegularExpression = "RE";

        public const string PIfNewerThan = "ISNEWERTHAN";

        public const string PIfOlderThan = "ISOLDERTHAN";

        private const string PAttributeFilter = "ATTRFILTER";

        // -

        public FileOptionsImageRecoBinder()
        {
            // The nested binders are assigned only here, since their setters are private, and Load
            // and Save use them without null checks.
            AttributesBinder = new FileAttributesBinder();
            IfNewerThan = new DateTimeBinder();
            IfOlderThan = new DateTimeBinder();
        }

        // - Properties

        private bool _MatchCase;

        public bool MatchCase
        {
            get
            {
                return _MatchCase;
            }
            set
            {
                _MatchCase = value;
                RaisePropertyChanged("MatchCase");
            }
        }

        private bool _IncludeSubFolders;
        public bool IncludeSubFolders
        {
            get { return _IncludeSubFolders; }
            set { _IncludeSubFolders = value; RaisePropertyChanged("IncludeSubFolders"); }
        }

        private bool _PreserveFolderStructure;
        public bool PreserveFolderStructure
        {
            get { return _PreserveFolderStructure; }
            set { _PreserveFolderStructure = value; RaisePropertyChanged("PreserveFolderStructure"); }
        }

        private bool _OverwriteIfExist;
        public bool OverwriteIfExist
        {
            get { return _OverwriteIfExist; }
            set { _OverwriteIfExist = value; RaisePropertyChanged("OverwriteIfExist"); }
        }

        private bool _OverwriteNewer;
        public bool OverwriteNewer
        {
            get { return _OverwriteNewer; }
            set { _OverwriteNewer = value; RaisePropertyChanged("OverwriteNewer"); }
        }

        private bool _OverwriteIfAtDestination;
        public bool OverwriteIfAtDestination
        {
            get { return _OverwriteIfAtDestination; }
            set { _OverwriteIfAtDestination = value; RaisePropertyChanged("OverwriteIfAtDestination"); }
        }

        private bool _OverwriteReadOnly;
        public bool OverwriteReadOnly
        {
            get { return _OverwriteReadOnly; }
            set { _OverwriteReadOnly = value; RaisePropertyChanged("OverwriteReadOnly"); }
        }

        private bool _OverwriteHidden;
        public bool OverwriteHidden
        {
            get { return _OverwriteHidden; }
            set { _OverwriteHidden = value; RaisePropertyChanged("OverwriteHidden"); }
        }

        private bool _ResetArchiveFlag;
        public bool ResetArchiveFlag
        {
            get { return _ResetArchiveFlag; }
            set
            {
                _ResetArchiveFlag = value;
                RaisePropertyChanged("ResetArchiveFlag");
            }
        }

        private string _ExcludeMask;
        public string ExcludeMask
        {
            get { return _ExcludeMask; }
            set { _ExcludeMask = value; RaisePropertyChanged("ExcludeMask"); }
        }

        private bool _ExcludeRegularExpression;
        public bool ExcludeRegularExpression
        {
            get { return _ExcludeRegularExpression; }
            set { _ExcludeRegularExpression = value; RaisePropertyChanged("ExcludeRegularExpression"); }
        }

        private bool _HasIfNewerThan;
        /// <summary>
        /// Load sets this to true when the key is present but never sets it to false, so a fresh
        /// binder stays false for a store without the key.
        /// </summary>
        public bool HasIfNewerThan
        {
            get { return _HasIfNewerThan; }
            set { _HasIfNewerThan = value; RaisePropertyChanged("HasIfNewerThan"); }
        }

        public DateTimeBinder IfNewerThan { get; private set; }

        private bool _HasIfOlderThan;
        public bool HasIfOlderThan
        {
            get
            {
                return _HasIfOlderThan;
            }
            set
            {
                _HasIfOlderThan = value;
                RaisePropertyChanged("HasIfOlderThan");
            }
        }

        public DateTimeBinder IfOlderThan { get; private set; }

        public FileAttributesBinder AttributesBinder { get; private set; }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            MatchCase = p.GetBoolean(PMatchCase);
            // No setting depends on this here, so PreserveFolderStructure keeps whatever value a
            // caller assigned.
            IncludeSubFolders = p.GetBoolean(PIncludeSubFolders);

            ExcludeMask = p.GetString(PExcludeMask);
            // The regex flag is read only for a non-empty mask, matching Save, which writes the
            // two keys together.
            if (!string.IsNullOrEmpty(ExcludeMask)) ExcludeRegularExpression = p.GetBoolean(PExcludeRegularExpression);

            // If newer than
            if (p.Has(PIfNewerThan)) HasIfNewerThan = true;
            // The expression is assigned from the store whether or not the key exists.
            // HasIfNewerThan alone decides whether Save writes it back.
            IfNewerThan.DateTimeExpression = p.GetString(PIfNewerThan);

            // If older than
            if (p.Has(PIfOlderThan)) HasIfOlderThan = true;
            IfOlderThan.DateTimeExpression = p.GetString(PIfOlderThan);

            // The filter text is taken as the store holds it, and Save writes it back only when it
            // has non-whitespace content.
            AttributesBinder.AttributeFilter = p.GetString(PAttributeFilter);

        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            // MatchCase is written in every case, true or false.
            p.Set(PMatchCase, MatchCase);
            // Written even when false, so the key is present after every Save, unlike
            // FileOptionsFilterBinder, which leaves it out when false.
            p.Set(PIncludeSubFolders, IncludeSubFolders);

            // Null and empty masks leave out both the mask and its regex flag.
            if (!string.IsNullOrEmpty(ExcludeMask))
            {
                p.Set(PExcludeMask, ExcludeMask);
                p.Set(PExcludeRegularExpression, ExcludeRegularExpression);
            }

            // When HasIfNewerThan is false, the expression text is not written, so after a later
            // Load the flag stays false.
            if (HasIfNewerThan)
            {
                p.Set(PIfNewerThan, IfNewerThan.DateTimeExpression);
            }

            // The older-than bound follows the same rule: its text is written only while
            // HasIfOlderThan is set, even if that text is empty.
            if (HasIfOlderThan)
            {
                p.Set(PIfOlderThan, IfOlderThan.DateTimeExpression);
            }

            // Whitespace-only filters are left out, a stricter test than the IsNullOrEmpty used
            // for ExcludeMask.
            if (!string.IsNullOrWhiteSpace(AttributesBinder.AttributeFilter)) p.Set(PAttributeFilter, AttributesBinder.AttributeFilter);
        }
    }
}
