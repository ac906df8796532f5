using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using BelveNex.Plugins.OCR.Actions;
using BelveNex.Plugins.Utilities.BL;

namespace BelveNex.Plugins.OCR.Tests
{
    /// <summary>
    /// Does the host's part for a test: loads an AML step into a binder, runs, describes and saves it; draws its images.
    /// </summary>
    internal static class Steps
    {
        public static GenericBinder Load(Type binderType, string aml)
        {
            // binderType must have a public parameterless constructor and derive from
            // GenericBinder, or this throws.
            var binder = (GenericBinder)Activator.CreateInstance(binderType);
            binder.Load(AmlParam.Parse(aml), new RunContext());
            return binder;
        }

        /// <summary>Runs the step as the host does: the activity its ACTIVITY names gives the binder and the action.</summary>
        public static RunContext Run(string aml)
        {
            var id = AmlParam.Parse(aml).GetString("ACTIVITY");
            // Types without ActivityAttribute give null, hence a?.Id. Single throws unless exactly
            // one activity in the ImageAction assembly has this id.
            var activity = typeof(ImageAction).Assembly.GetTypes().Select(t => t.GetCustomAttribute<ActivityAttribute>()).Single(a => a?.Id == id);
            var context = new RunContext();
            ((ActionInfo)Activator.CreateInstance(activity.BelongsTo)).Execute(Load(activity.BinderType, aml), context);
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
            // Save gets its own RunContext, not one from Run.
            binder.Save(p, new RunContext());
            return p.ToString();
        }

        /// <summary>A new empty folder under the system's temp folder.</summary>
        public static string NewFolder()
        {
            // A fresh GUID per call keeps runs apart; nothing here deletes the folder.
            var folder = Path.Combine(Path.GetTempPath(), "belvenex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Saves a width × height image of the background colour, with paint's drawing on it, as the named file of the folder
        /// (TIFF for .tif, PNG else); returns its path.
        /// </summary>
        public static string Draw(string folder, string name, int width, int height, Color background, Action<Graphics> paint = null)
        {
            var path = Path.Combine(folder, name);
            // The name may hold subfolders, which are created here.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var image = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(background);
                    paint?.Invoke(g);
                }
                // The extension test is case-sensitive, so ".TIF" or ".tiff" is saved as PNG.
                image.Save(path, path.EndsWith(".tif") ? ImageFormat.Tiff : ImageFormat.Png);
            }
            return path;
        }
    }
}
