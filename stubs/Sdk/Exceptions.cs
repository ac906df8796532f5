// Stand-in for the BelveNex host SDK: the exceptions a step can fail with. Not the maker's code.
using System;

namespace BelveNex.Plugins
{
    /// <summary>A step's failure, with a code.</summary>
    public class BelveNexException : Exception
    {
        public BelveNexException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }

    public class ActionNotSupportedException : BelveNexException
    {
        public ActionNotSupportedException() : base(1001, "The action is not supported.") { }
    }

    public class MissingRequiredParameterException : BelveNexException
    {
        public MissingRequiredParameterException() : base(1002, "A required parameter is missing.") { }

        public MissingRequiredParameterException(string parameterName)
            : base(1002, $"The required parameter '{parameterName}' is missing.") { }
    }

    public class VariableNotFoundException : BelveNexException
    {
        public VariableNotFoundException() : base(1003, "The variable was not found.") { }
    }

    public class VariableUpdateException : BelveNexException
    {
        public VariableUpdateException() : base(1004, "The variable could not be updated.") { }
    }

    public class DatasetPopulationException : BelveNexException
    {
        public DatasetPopulationException() : base(1005, "The dataset could not be populated.") { }
    }

    /// <summary>An activity's own failure; Code is the enum member's number.</summary>
    public class ActivityException : BelveNexException
    {
        public ActivityException(Enum code, string message) : base(Convert.ToInt32(code), message) { }
    }
}
