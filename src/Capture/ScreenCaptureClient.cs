/*
 * Captures screen pixels into an image file: the primary monitor, the whole virtual desktop across
 * all monitors, one monitor picked by a 1-based number, or any rectangle. Each method allocates a
 * 32-bit ARGB bitmap the size of the target area, copies the screen into it starting at the
 * bitmap's top-left corner, and saves it in the requested format after the graphics object is
 * disposed. The static strings Top, Left, Width and Height are shared state written only by
 * CaptureSpecificDesktop, so they describe the most recent successful desktop capture and each
 * such capture overwrites them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Forms;

namespace BelveNex.Plugins.OCR.Capture
{
    public static class ScreenCaptureClient
    {
        /// <summary>
        /// These are read once, when the class is first initialized, in WPF device-independent
        /// units, so later display changes do not update them.
        /// </summary>
        public static double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
        public static double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
        public static double virtualScreenHeight = SystemParameters.VirtualScreenHeight;
        public static double virtualScreenWidth = SystemParameters.VirtualScreenWidth;
        public static double virtualScreenTop = SystemParameters.VirtualScreenTop;
        public static double virtualScreenLeft = SystemParameters.VirtualScreenLeft;

        /// <summary>
        /// These hold the working-area position and size of the last captured desktop as text, and
        /// stay empty until CaptureSpecificDesktop succeeds.
        /// </summary>
        public static string Top = string.Empty;
        public static string Left = string.Empty;
        public static string Width = string.Empty;
        public static string Height = string.Empty;
        public static void CapturePrimaryScreen(string fileName, ImageFormat imageFormate)
        {
            // Uses the full monitor bounds, taskbar included, unlike CaptureSpecificDesktop, which
            // uses the working area.
            Rectangle primaryScreen = Screen.PrimaryScreen.Bounds;
            System.Drawing.Size paintSize = new System.Drawing.Size();
            paintSize.Width = primaryScreen.Width;
            paintSize.Height = primaryScreen.Height;

            using (Bitmap screenshot = new Bitmap(primaryScreen.Width, primaryScreen.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graph = Graphics.FromImage(screenshot))
                    graph.CopyFromScreen(primaryScreen.X, primaryScreen.Y, 0, 0, paintSize, CopyPixelOperation.SourceCopy);
                screenshot.Save(fileName, imageFormate);
            }
        }

        public static void CaptureVirtualScreen(string fileName, ImageFormat imageFormate)
        {
            // Virtual-screen X and Y are negative when a monitor sits left of or above the primary
            // one; copying from that origin to (0,0) maps, for example, a virtual left edge of
            // -1920 to bitmap column 0.
            using (Bitmap screenshot = new Bitmap(SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graph = Graphics.FromImage(screenshot))
                    graph.CopyFromScreen(SystemInformation.VirtualScreen.X, SystemInformation.VirtualScreen.Y, 0, 0, SystemInformation.VirtualScreen.Size, CopyPixelOperation.SourceCopy);
                screenshot.Save(fileName, imageFormate);
            }
        }

        public static void CaptureSpecificDesktop(string fileName, ImageFormat imageFormate, int desktop)
        {
            int screenIndex = desktop;
            try
            {
                // Turns the 1-based desktop number into an index, so desktop 1 is AllScreens[0];
                // 0, a negative number or a number above the monitor count fails the lookup and
                // becomes a DesktopNotFound error.
                screenIndex--;
                Screen selectedDevice = Screen.AllScreens[screenIndex];
                // WorkingArea excludes the taskbar and docked bars, so both the image and the
                // recorded size can be smaller than the monitor.
                Rectangle selectedScreen = selectedDevice.WorkingArea;

                System.Drawing.Size paintSize = new System.Drawing.Size();
                paintSize.Width = selectedScreen.Width;
                paintSize.Height = selectedScreen.Height;

                using (Bitmap screenshot = new Bitmap(selectedScreen.Width, selectedScreen.Height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics graph = Graphics.FromImage(screenshot))
                        graph.CopyFromScreen(selectedScreen.Left, selectedScreen.Top, 0, 0, paintSize, CopyPixelOperation.SourceCopy);
                    screenshot.Save(fileName, imageFormate);
                }

                // These are written only after the file is saved, so a capture that throws leaves
                // the previous values in place.
                ScreenCaptureClient.Top = selectedScreen.Top.ToString();
                ScreenCaptureClient.Left = selectedScreen.Left.ToString();
                ScreenCaptureClient.Width = selectedScreen.Width.ToString();
                ScreenCaptureClient.Height = selectedScreen.Height.ToString();
            }
            catch (IndexOutOfRangeException)
            {
                throw new ActivityException(Actions.ScreenCaptureError.DesktopNotFound, BelveNex.Resources.Plugins.OCR.R.ErrorDesktopNotExist);
            }
        }

        public static void CaptureSpecificSize(string fileName, ImageFormat imageFormate, Rectangle rect)
        {
            try
            {
                int left = rect.X;
                int top = rect.Y;
                int width = rect.Width;
                int height = rect.Height;

                System.Drawing.Size paintSize = new System.Drawing.Size();
                paintSize.Width = width;
                paintSize.Height = height;

                // A rectangle with zero width or height makes the Bitmap constructor throw
                // ArgumentException before anything is copied.
                using (Bitmap screenshot = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics graph = Graphics.FromImage(screenshot))
                        graph.CopyFromScreen(left, top, 0, 0, paintSize, CopyPixelOperation.SourceCopy);

                    screenshot.Save(fileName, imageFormate);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
