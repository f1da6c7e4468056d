/*
 * Measures how big a string renders at a given font size, using the first typeface of the main
 * window's font family and the reading direction of the current culture.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;


namespace MELDARIA.ALControl.ModuleContent.Linq
{
    /// <summary>
    /// Class to extends functions 
    /// </summary>
    internal static class Extensions
    {
        #region Functions
        
        /// <summary>
        /// Function to get length of text
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        internal static Size TextSize(this string value, double fontSize)
        {
            var typeFace = Application.Current.MainWindow.FontFamily.GetTypefaces().FirstOrDefault();

            // With no typeface there is nothing to measure with, so the call fails rather than
            // picking a font.
            if (typeFace == null)
            {
                throw new System.InvalidOperationException();
            } 

            var direction = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft
                                                ? FlowDirection.RightToLeft
                                                : FlowDirection.LeftToRight;
            // The black brush only satisfies the constructor; the colour does not affect the width
            // and height that are returned.
            var formattedText = new FormattedText(value, CultureInfo.CurrentCulture,
                                                  direction, typeFace, fontSize, Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        #endregion //Functions
    }
}
