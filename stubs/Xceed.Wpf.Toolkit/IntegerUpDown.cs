// Stands in for Xceed.Wpf.Toolkit's IntegerUpDown (the Extended WPF Toolkit is not served by any registry
// here): this project's own replacement.
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>An up-down control for an int, stepping by 1 unless Increment says otherwise.</summary>
    public class IntegerUpDown : CommonNumericUpDown<int>
    {
        static IntegerUpDown()
        {
            IncrementProperty.OverrideMetadata(typeof(IntegerUpDown), new PropertyMetadata((int?)1));
        }

        protected override int Add(int value, int increment)
        {
            return value + increment;
        }

        protected override int Subtract(int value, int increment)
        {
            return value - increment;
        }

        protected override bool TryParse(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
    }
}
