// Stand-in for the BelveNex host SDK: the base class of step binders. Not the maker's code.
using System.ComponentModel;
using System.Globalization;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins
{
    /// <summary>Holds one step's parameters.</summary>
    public abstract class GenericBinder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Reads the binder's values from the step.</summary>
        public virtual void Load(AmlParam p, IContext context) { }

        /// <summary>Writes the binder's values to the step.</summary>
        public virtual void Save(AmlParam p, IContext context) { }

        /// <summary>The whole number a parameter's value holds.</summary>
        public static int GetInt(string name, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new MissingRequiredParameterException(name);
            if (!int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
                throw new BelveNexException(InvalidParameterCode, $"Parameter '{name}' must be a whole number: '{value}'");
            return result;
        }

        private const int InvalidParameterCode = 1006;
    }
}
