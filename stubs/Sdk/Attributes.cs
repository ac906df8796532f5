// Stand-in for the BelveNex host SDK: the attributes that describe actions, activities and enum members. Not the maker's code.
using System;

namespace BelveNex.Plugins
{
    /// <summary>Where the designer lists an action.</summary>
    public enum ActionCategory
    {
        ActionPack,
        FilesAndFolders
    }

    /// <summary>Designer metadata of an action.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActionMetadataAttribute : Attribute
    {
        public string TitleResource { get; set; }
        public string DescriptionResource { get; set; }
        public string KeywordsResource { get; set; }
        public ActionCategory Category { get; set; }
        public int HelpId { get; set; }
        public string LicenseId { get; set; }
        public Type ResourceClass { get; set; }
    }

    /// <summary>Names an action by its AML tag.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActionAttribute : Attribute
    {
        public string Tag { get; set; }
        public Type DefaultActivity { get; set; }
    }

    /// <summary>Designer metadata of an activity.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityMetadataAttribute : Attribute
    {
        public Type ResourceClass { get; set; }
        public string LabelResource { get; set; }
        public string TitleResource { get; set; }
        public string CategoryResource { get; set; }
        public string KeywordsResource { get; set; }
        public int HelpId { get; set; }
    }

    /// <summary>Joins an activity to its action and binder.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Id { get; set; }
        public Type BelongsTo { get; set; }
        public Type BinderType { get; set; }
    }

    /// <summary>An older action tag that also names this activity.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class LegacyActivityAttribute : Attribute
    {
        public string ActionTag { get; set; }
    }
}

namespace BelveNex.Utilities.UI.Attributes
{
    /// <summary>Label and AML value of an enum member.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMarkupAttribute : Attribute
    {
        public Type ResourceClass { get; set; }
        public string LabelResource { get; set; }
        public string Label { get; set; }
        public string Parameter { get; set; }
    }
}
