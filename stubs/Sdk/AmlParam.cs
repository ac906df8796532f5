// Stand-in for the BelveNex host SDK: one AML step and its parameters. Not the maker's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using BelveNex.Utilities.UI.Attributes;

namespace BelveNex.Plugins.Utilities.BL
{
    /// <summary>One AML step, <c>&lt;TAG NAME="value" ... /&gt;</c>; parameter names are case-insensitive.</summary>
    public class AmlParam
    {
        private readonly List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

        public AmlParam(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }

        /// <summary>Reads a step from its AML text.</summary>
        public static AmlParam Parse(string aml)
        {
            XElement element = XElement.Parse(aml.Trim());
            var p = new AmlParam(element.Name.LocalName);
            foreach (XAttribute attribute in element.Attributes())
                p.Put(attribute.Name.LocalName, attribute.Value);
            return p;
        }

        public bool Has(string name) => IndexOf(name) >= 0;

        /// <summary>The parameter's value, or "" when absent.</summary>
        public string GetString(string name) => GetString(name, "");

        /// <summary>The parameter's value, or defaultValue when absent.</summary>
        public string GetString(string name, string defaultValue)
        {
            int i = IndexOf(name);
            return i >= 0 ? _params[i].Value : defaultValue;
        }

        public bool GetBoolean(string name) => GetBoolean(name, false);

        /// <summary>YES/TRUE/1 are true, NO/FALSE/0 false; anything else gives defaultValue.</summary>
        public bool GetBoolean(string name, bool defaultValue)
        {
            string value = GetString(name, null)?.Trim();
            if (value == null) return defaultValue;
            if (IsOneOf(value, "YES", "TRUE", "1")) return true;
            if (IsOneOf(value, "NO", "FALSE", "0")) return false;
            return defaultValue;
        }

        /// <summary>The member whose EnumMarkup Parameter, else name, is the value; defaultValue when absent or unknown.</summary>
        public T GetEnum<T>(string name, T defaultValue) where T : struct
        {
            string value = GetString(name, null)?.Trim();
            if (value == null) return defaultValue;
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
            FieldInfo match = fields.FirstOrDefault(f => string.Equals(MarkupParameter(f), value, StringComparison.OrdinalIgnoreCase))
                ?? fields.FirstOrDefault(f => string.Equals(f.Name, value, StringComparison.OrdinalIgnoreCase));
            return match != null ? (T)match.GetValue(null) : defaultValue;
        }

        /// <summary>Sets a value; null or empty removes the parameter.</summary>
        public void Set(string name, string value)
        {
            if (string.IsNullOrEmpty(value)) Remove(name);
            else Put(name, value);
        }

        /// <summary>Writes YES when true; false (the default) removes the parameter.</summary>
        public void Set(string name, bool value) => Set(name, value, false);

        /// <summary>Writes YES/NO only when value differs from defaultValue, else removes the parameter.</summary>
        public void Set(string name, bool value, bool defaultValue)
        {
            if (value == defaultValue) Remove(name);
            else Put(name, value ? "YES" : "NO");
        }

        /// <summary>Writes the member's EnumMarkup Parameter, else its name.</summary>
        public void Set(string name, Enum value)
        {
            string text = value.ToString();
            FieldInfo field = value.GetType().GetField(text, BindingFlags.Public | BindingFlags.Static);
            Set(name, (field != null ? MarkupParameter(field) : null) ?? text);
        }

        /// <summary>The step as AML text, parameters in the order they were first set.</summary>
        public override string ToString()
        {
            var sb = new StringBuilder("<").Append(Tag);
            foreach (var pair in _params)
                sb.Append(' ').Append(pair.Key).Append("=\"").Append(Escape(pair.Value)).Append('"');
            return sb.Append(" />").ToString();
        }

        private int IndexOf(string name) =>
            _params.FindIndex(pair => string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase));

        private void Put(string name, string value)
        {
            int i = IndexOf(name);
            if (i >= 0) _params[i] = new KeyValuePair<string, string>(_params[i].Key, value);
            else _params.Add(new KeyValuePair<string, string>(name, value));
        }

        private void Remove(string name)
        {
            int i = IndexOf(name);
            if (i >= 0) _params.RemoveAt(i);
        }

        private static bool IsOneOf(string value, params string[] options) =>
            options.Any(o => string.Equals(o, value, StringComparison.OrdinalIgnoreCase));

        private static string MarkupParameter(FieldInfo field) =>
            field.GetCustomAttribute<EnumMarkupAttribute>()?.Parameter;

        private static string Escape(string value)
        {
            var sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\t': sb.Append("&#x9;"); break;
                    case '\n': sb.Append("&#xA;"); break;
                    case '\r': sb.Append("&#xD;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
