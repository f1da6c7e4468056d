// Stands in for Xceed.Wpf.Toolkit's UpDownBase<T> (the Extended WPF Toolkit is not served by any registry
// here): this project's own replacement, holding only what the repo's subclasses use.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A text box with up and down buttons (Themes/Generic.xaml) editing a <see cref="Value"/> that is also
    /// shown as <see cref="Text"/>: a new text sets the value, a new value rewrites the text.
    /// </summary>
    [TemplatePart(Name = PartTextBox, Type = typeof(TextBox))]
    [TemplatePart(Name = PartIncreaseButton, Type = typeof(ButtonBase))]
    [TemplatePart(Name = PartDecreaseButton, Type = typeof(ButtonBase))]
    public abstract class UpDownBase<T> : Control
    {
        private const string PartTextBox = "PART_TextBox";
        private const string PartIncreaseButton = "PART_IncreaseButton";
        private const string PartDecreaseButton = "PART_DecreaseButton";

        /// <summary>The edited value.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>The text shown in the box.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>The value used where there is none (e.g. a step from an empty box).</summary>
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(
            "DefaultValue", typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(default(T)));

        private bool _isValueFromText;

        /// <summary>The edited value.</summary>
        public T Value
        {
            get { return (T)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        /// <summary>The text shown in the box.</summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>The value used where there is none (e.g. a step from an empty box).</summary>
        public T DefaultValue
        {
            get { return (T)this.GetValue(DefaultValueProperty); }
            set { this.SetValue(DefaultValueProperty, value); }
        }

        /// <summary>The template's text box (null before the template is applied).</summary>
        protected TextBox TextBox { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.TextBox = this.GetTemplateChild(PartTextBox) as TextBox;
            var increaseButton = this.GetTemplateChild(PartIncreaseButton) as ButtonBase;
            var decreaseButton = this.GetTemplateChild(PartDecreaseButton) as ButtonBase;
            if (increaseButton != null)
            {
                increaseButton.Click += (sender, e) => this.OnIncrement();
            }
            if (decreaseButton != null)
            {
                decreaseButton.Click += (sender, e) => this.OnDecrement();
            }
            this.Text = this.ConvertValueToText();
        }

        /// <summary>Raises the value by one step.</summary>
        protected abstract void OnIncrement();

        /// <summary>Lowers the value by one step.</summary>
        protected abstract void OnDecrement();

        /// <summary>Reads the text as a value; returns the current value when the text is no value.</summary>
        protected abstract T ConvertTextToValue(string text);

        /// <summary>Writes the current value as text.</summary>
        protected abstract string ConvertValueToText();

        /// <summary>Called with each new value, before the text is written from it.</summary>
        protected virtual void ValidateValue(T value)
        {
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UpDownBase<T>)d;
            upDown.ValidateValue((T)e.NewValue);
            if (!upDown._isValueFromText)
            {
                upDown.Text = upDown.ConvertValueToText();
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UpDownBase<T>)d;
            upDown._isValueFromText = true;
            try
            {
                upDown.Value = upDown.ConvertTextToValue((string)e.NewValue);
            }
            finally
            {
                upDown._isValueFromText = false;
            }
        }
    }
}
