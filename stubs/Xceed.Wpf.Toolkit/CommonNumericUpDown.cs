// Stands in for Xceed.Wpf.Toolkit's CommonNumericUpDown<T> (the Extended WPF Toolkit is not served by any
// registry here): this project's own replacement, holding only what the repo's subclasses use.
using System;
using System.Globalization;
using System.Windows;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>An up-down control for a nullable number, stepping by <see cref="Increment"/>.</summary>
    public abstract class CommonNumericUpDown<T> : UpDownBase<T?>
        where T : struct, IFormattable
    {
        /// <summary>The step of the up and down buttons.</summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(T?), typeof(CommonNumericUpDown<T>), new PropertyMetadata(null));

        /// <summary>The step of the up and down buttons.</summary>
        public T? Increment
        {
            get { return (T?)this.GetValue(IncrementProperty); }
            set { this.SetValue(IncrementProperty, value); }
        }

        protected override void OnIncrement()
        {
            if (this.Increment.HasValue)
            {
                this.Value = this.Value.HasValue ? this.Add(this.Value.Value, this.Increment.Value) : this.DefaultValue ?? default(T);
            }
        }

        protected override void OnDecrement()
        {
            if (this.Increment.HasValue)
            {
                this.Value = this.Value.HasValue ? this.Subtract(this.Value.Value, this.Increment.Value) : this.DefaultValue ?? default(T);
            }
        }

        protected override T? ConvertTextToValue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            T value;
            return this.TryParse(text, out value) ? value : this.Value;
        }

        protected override string ConvertValueToText()
        {
            return this.Value.HasValue ? this.Value.Value.ToString(null, CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>Returns <paramref name="value"/> + <paramref name="increment"/>.</summary>
        protected abstract T Add(T value, T increment);

        /// <summary>Returns <paramref name="value"/> - <paramref name="increment"/>.</summary>
        protected abstract T Subtract(T value, T increment);

        /// <summary>Reads a number from <paramref name="text"/>.</summary>
        protected abstract bool TryParse(string text, out T value);
    }
}
