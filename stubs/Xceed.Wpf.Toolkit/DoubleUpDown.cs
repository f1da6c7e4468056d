// Stands in for Xceed.Wpf.Toolkit's DoubleUpDown (the Extended WPF Toolkit is not served by any registry
// here): this project's own replacement.
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>An up-down control for a double, stepping by 1 unless Increment says otherwise.</summary>
    public class DoubleUpDown : CommonNumericUpDown<double>
    {
        static DoubleUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(typeof(DoubleUpDown)));
            IncrementProperty.OverrideMetadata(typeof(DoubleUpDown), new PropertyMetadata((double?)1d));
        }

        protected override double Add(double value, double increment)
        {
            return value + increment;
        }

        protected override double Subtract(double value, double increment)
        {
            return value - increment;
        }

        protected override bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
        }
    }
}
