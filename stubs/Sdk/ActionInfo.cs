// Stand-in for the BelveNex host SDK: the base classes of actions and activities. Not the maker's code.
using System;
using System.Collections.Generic;
using System.Text;

namespace BelveNex.Plugins
{
    /// <summary>Base of an action (one AML tag).</summary>
    public abstract class ActionInfo
    {
        /// <summary>Adds the exceptions the action can throw.</summary>
        public virtual void DeclareExceptions(IList<BelveNexException> exceptions) { }

        /// <summary>The order in which the designer lists the activities.</summary>
        protected virtual Type[] GetActivityOrder() => new Type[0];

        /// <summary>Runs the step whose parameters the binder holds.</summary>
        public virtual void Execute(GenericBinder binder, IContext context)
        {
            throw new ActionNotSupportedException();
        }
    }

    /// <summary>Base of an activity of an action.</summary>
    public abstract class ActivityInfo
    {
        /// <summary>Writes the step's description to args.Builder.</summary>
        public abstract void DescribeStep(DescribeStepArgs args);
    }

    /// <summary>What DescribeStep reads and writes.</summary>
    public class DescribeStepArgs
    {
        public DescribeStepArgs(GenericBinder binder)
        {
            Binder = binder;
        }

        public GenericBinder Binder { get; }

        public StringBuilder Builder { get; } = new StringBuilder();
    }
}
