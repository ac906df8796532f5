using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelveNex.Plugins;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Types;
using BelveNex.Plugins.Utilities.BL;
using R = BelveNex.Resources.Plugins.OCR.R;

namespace BelveNex.Example
{
    /// <summary>
    /// Does the host's part: runs the AML steps, one a line, of the files named on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The name of the parameter that names a step's activity.
        /// </summary>
        private const string PActivity = "ACTIVITY";

        /// <summary>
        /// The plug-in's types: its actions and activities are found among them.
        /// </summary>
        private static readonly Type[] PluginTypes = typeof(ImageAction).Assembly.GetTypes();

        /// <summary>
        /// Runs every step of the files; blank lines and lines starting with '#' are skipped.
        /// </summary>
        /// <param name="args">The step files.</param>
        /// <returns>0 when every step ran, else 1.</returns>
        public static int Main(string[] args)
        {
            int failures = 0;
            foreach (string file in args)
            {
                string[] lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    Console.WriteLine($"{file}:{i + 1}: {line}");
                    if (!RunStep(line)) failures++;
                    Console.WriteLine();
                }
            }
            Console.WriteLine(failures == 0 ? "All steps ran." : $"{failures} step(s) failed.");
            return failures == 0 ? 0 : 1;
        }

        /// <summary>
        /// Finds the step's action and activity, loads its binder, describes, runs and saves it.
        /// </summary>
        /// <param name="line">The step's AML text.</param>
        /// <returns>Whether the step ran.</returns>
        private static bool RunStep(string line)
        {
            try
            {
                AmlParam p = AmlParam.Parse(line);
                Type legacy = PluginTypes.FirstOrDefault(t => SameName(t.GetCustomAttribute<LegacyActivityAttribute>()?.ActionTag, p.Tag));
                Type actionType = legacy?.GetCustomAttribute<ActivityAttribute>().BelongsTo
                    ?? PluginTypes.FirstOrDefault(t => typeof(ActionInfo).IsAssignableFrom(t) && SameName(t.GetCustomAttribute<ActionAttribute>()?.Tag, p.Tag));
                if (actionType == null)
                {
                    Console.WriteLine($"  Error: unknown action '{p.Tag}'.");
                    return false;
                }
                ActionAttribute action = actionType.GetCustomAttribute<ActionAttribute>();
                string activityId = p.GetString(PActivity);
                Type activityType = activityId.Length == 0
                    ? legacy ?? action.DefaultActivity
                    : PluginTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>() is ActivityAttribute a
                        && a.BelongsTo == actionType && SameName(a.Id, activityId));
                if (activityType == null)
                {
                    Console.WriteLine($"  Error: unknown activity '{activityId}' of {action.Tag}.");
                    return false;
                }
                ActivityAttribute activity = activityType.GetCustomAttribute<ActivityAttribute>();

                var context = new RunContext();
                var binder = (GenericBinder)Activator.CreateInstance(activity.BinderType);
                binder.Load(p, context);
                Console.WriteLine("  " + R.ResourceManager.GetString(activityType.GetCustomAttribute<ActivityMetadataAttribute>().TitleResource));
                var describe = new DescribeStepArgs(binder);
                ((ActivityInfo)Activator.CreateInstance(activityType)).DescribeStep(describe);
                Console.WriteLine("  " + describe.Builder);

                ((ActionInfo)Activator.CreateInstance(actionType)).Execute(binder, context);
                foreach (var variable in context.Variables)
                    Console.WriteLine($"  Variable {variable.Key} = {variable.Value}");
                foreach (var dataset in context.Datasets)
                    PrintDataset(dataset.Key, dataset.Value);

                var saved = new AmlParam(action.Tag);
                saved.Set(PActivity, activity.Id);
                binder.Save(saved, context);
                Console.WriteLine("  Saved: " + saved);
                return true;
            }
            catch (BelveNexException e)
            {
                Console.WriteLine($"  Error {e.Code}: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Prints a dataset: its columns, then each row's values in column order.
        /// </summary>
        /// <param name="name">The dataset's name.</param>
        /// <param name="dataset">The dataset.</param>
        private static void PrintDataset(string name, DataSet dataset)
        {
            Console.WriteLine($"  Dataset {name}: {string.Join(" | ", dataset.Columns)}");
            foreach (DataSet.Row row in dataset.Rows)
                Console.WriteLine("    " + string.Join(" | ", row.Values));
        }

        /// <summary>
        /// Whether two names are the same, case-insensitive; a missing name matches nothing.
        /// </summary>
        private static bool SameName(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
