using System;
using System.Windows.Forms;
using System.Drawing;
using Registry = Mibemex.DataAccess.Registry;



namespace Mibemex.UIControls
{
    /// <summary>
    /// Provides ability to store last Form size in current screen resolution and load the ratio at other screen resolution.
    /// </summary>
    public class FormSizer
    {
        private const string REG_LOCATION = @"Software\Mibemex\Screen";
        private const string REG_ENABLE_KEY = "KeepPersistentSize";

        /// <summary>
        /// Gets or Sets regKey Enable value or Screen Persistent
        /// </summary>
        public static bool IsEnabled
        {
            get
            {
                string value = Registry.Registry.GetKeyValue(REG_LOCATION, REG_ENABLE_KEY);
                // A missing or empty value counts as enabled.
                if (string.IsNullOrEmpty(value))
                {
                    return true;
                }
                return DataConversion.ToBoolean(value);
            }
            set
            {
                Registry.Registry.SetKeyValue(REG_LOCATION, REG_ENABLE_KEY, value.ToString());
            }
        }

        /// <summary>
        /// Load last size of form dependent on DPI of screen
        /// </summary>
        /// <param name="form">Form to load size for</param>
        public static void LoadSize(Form form)
        {
            if (IsEnabled)
            {
                // A form saved maximized reopens maximized, and its stored size is not applied.
                if (Registry.Registry.GetKeyValue(REG_LOCATION, form.Name + "State") == "Maximized")
                {
                    form.WindowState = FormWindowState.Maximized;
                    return;
                }

                //retrieve info about form's current screen DPI
                float ratio;
                Screen currentScreen;
                GetScreenInfo(form, out ratio, out currentScreen);

                //retrieve the values from registry
                string sWidth = Registry.Registry.GetKeyValue(REG_LOCATION, form.Name + "X");
                string sHeight = Registry.Registry.GetKeyValue(REG_LOCATION, form.Name + "Y");

                // Nothing is stored yet for this form name, so it keeps its current size.
                if (String.IsNullOrEmpty(sWidth) || String.IsNullOrEmpty(sHeight)) return;

                int formWidth = DataConversion.ToInteger(sWidth);
                int formHeight = DataConversion.ToInteger(sHeight);

                // Negative stored values are ignored, and the form keeps its current size.
                if (formWidth < 0 || formHeight < 0) return;

                //calculate the form width and height according to screen DPI
                Size areaSize = currentScreen.WorkingArea.Size;
                // Stored sizes are at 96 DPI. At 144 DPI the ratio is 1.5, so a stored 800 x 600
                // becomes 1200 x 900 before it is capped to the working area.
                Size newSize = new Size((int)(formWidth * ratio), (int)(formHeight * ratio));

                if (newSize.Width > areaSize.Width)
                {
                    newSize.Width = areaSize.Width;
                }
                if (newSize.Height > areaSize.Height)
                {
                    newSize.Height = areaSize.Height;
                }

                form.Size = newSize;

                Point currentLocation = form.Location;
                // This is the space between the form's right edge and the working area's right
                // edge; a negative value means the form overflows. With the area at x 0 and width
                // 1920, Right 2000 gives -80, and the form moves 80 left.
                int diffWidth = currentScreen.WorkingArea.Width - (form.Right - currentScreen.WorkingArea.Location.X);
                int diffHeight = currentScreen.WorkingArea.Height - (form.Bottom - currentScreen.WorkingArea.Location.Y);

                //check if the form will be out of current screen
                if (diffWidth < 0)
                {
                    currentLocation.Offset(diffWidth, 0);
                    // The left edge is never pushed past the working area's left edge.
                    if (currentLocation.X < currentScreen.WorkingArea.X)
                    {
                        currentLocation.X = currentScreen.WorkingArea.X;
                    }
                }
                if (diffHeight < 0)
                {
                    currentLocation.Offset(0, diffHeight);
                    if (currentLocation.Y < currentScreen.WorkingArea.Y)
                    {
                        currentLocation.Y = currentScreen.WorkingArea.Y;
                    }
                }

                form.Location = currentLocation;
            }
        }

        /// <summary>
        /// Save form's best size according to screen DPI
        /// </summary>
        /// <param name="form">Form to store size for</param>
        public static void SaveSize(Form form)
        {
            if (IsEnabled)
            {
                float Ratio = GetScreenRatio(form);
                // A minimized form's Size is not its normal size, so RestoreBounds is used
                // instead.
                Size formSize = form.WindowState == FormWindowState.Minimized ? form.RestoreBounds.Size : form.Size;
                // Dividing by the ratio stores a 96-DPI size. Truncation can lose a pixel: 801 /
                // 1.25 stores 640, which reloads as 800.
                int bestWidth = (int)(formSize.Width / Ratio);
                int bestHeight = (int)(formSize.Height / Ratio);

                Registry.Registry.SetKeyValue(REG_LOCATION, form.Name + "State", form.WindowState.ToString());
                Registry.Registry.SetKeyValue(REG_LOCATION, form.Name + "X", bestWidth.ToString());
                Registry.Registry.SetKeyValue(REG_LOCATION, form.Name + "Y", bestHeight.ToString());
            }
        }

        /// <summary>
        /// GetScreenResolutionRatio of Form
        /// </summary>
        /// <param name="form">Form to get size ratio for</param>
        /// <returns>float</returns>
        private static float GetScreenRatio(Form form)
        {
            using (Graphics g = form.CreateGraphics())
            {
                // A non-positive DPI would break the ratio, so scaling is skipped.
                if (g.DpiY <= 0)
                {
                    return 1;
                }
                return g.DpiY / 96;
            }
        }

        /// <summary>
        /// Return ratio and current screen of a specific form
        /// </summary>
        /// <param name="form">Form to retrieve screen info for</param>
        /// <param name="Ratio">float - Screen ratio</param>
        /// <param name="CurrentScreen">Screen - Current screen</param>
        private static void GetScreenInfo(Form form, out float Ratio, out Screen CurrentScreen)
        {
            using (Graphics g = form.CreateGraphics())
            {
                if (g.DpiY <= 0)
                {
                    Ratio = 1;
                }
                else
                {
                    Ratio = g.DpiY / 96;
                }
            }
            // The current screen is the one that holds the form's top-left corner.
            CurrentScreen = Screen.FromPoint(form.Location);
        }
    }
}
