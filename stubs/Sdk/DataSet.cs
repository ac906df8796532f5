// Stand-in for the BelveNex host SDK: the dataset type a step fills. Not the maker's code.
using System.Collections.Generic;

namespace BelveNex.Plugins.Types
{
    /// <summary>A table: named columns and rows of values in column order.</summary>
    public class DataSet
    {
        public DataSet(params string[] columns)
        {
            Columns = new List<string>(columns);
        }

        public IList<string> Columns { get; }

        public List<Row> Rows { get; } = new List<Row>();

        public void AddRow(params object[] values) => Rows.Add(new Row(values));

        /// <summary>One row's values, in column order.</summary>
        public class Row
        {
            public Row(params object[] values)
            {
                Values = values;
            }

            public object[] Values { get; }

            public object this[int index] => Values[index];
        }
    }
}
