using System;
using System.IO;
using BelveNex.Plugins;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// Does the host's part for a test: loads an AML step into a binder, runs, describes and saves it.
    /// </summary>
    internal static class Steps
    {
        public static T Load<T>(string aml) where T : GenericBinder, new()
        {
            var binder = new T();
            binder.Load(AmlParam.Parse(aml), new RunContext());
            return binder;
        }

        public static RunContext Run(ActionInfo action, GenericBinder binder)
        {
            var context = new RunContext();
            action.Execute(binder, context);
            return context;
        }

        public static string Describe(ActivityInfo activity, GenericBinder binder)
        {
            var args = new DescribeStepArgs(binder);
            activity.DescribeStep(args);
            return args.Builder.ToString();
        }

        public static string Save(GenericBinder binder, string tag)
        {
            var p = new AmlParam(tag);
            binder.Save(p, new RunContext());
            return p.ToString();
        }

        /// <summary>A new empty folder under the system's temp folder.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "belvenex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
