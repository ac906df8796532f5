// Stand-in for the BelveNex host SDK: the run context a step sets its results in. Not the maker's code.
using System;
using System.Collections.Generic;
using BelveNex.Plugins.Types;

namespace BelveNex.Plugins
{
    /// <summary>Where a step puts its results.</summary>
    public interface IContext
    {
        void SetVariable(string name, string value);

        void SetDataset(string name, DataSet dataset);
    }

    /// <summary>A context that keeps what was set.</summary>
    public class RunContext : IContext
    {
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, DataSet> Datasets { get; } = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);

        public void SetVariable(string name, string value) => Variables[name] = value;

        public void SetDataset(string name, DataSet dataset) => Datasets[name] = dataset;
    }
}
