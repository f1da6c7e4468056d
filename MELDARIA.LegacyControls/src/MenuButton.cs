/*
 * Builds the button's content in code rather than a template: a horizontal panel holding a text
 * block bound to TextContent and an arrow glyph whose visibility follows DispArrow, both bound
 * with the button itself as source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELDARIA.LegacyControls
{
    /// <summary>
    /// Button that opens a menu: shows TextContent with a drop-down arrow (DispArrow).
    /// The owner opens its ContextMenu from the Click handler.
    /// </summary>
    public class MenuButton : Button
    {
        public static readonly DependencyProperty TextContentProperty = DependencyProperty.Register(
            "TextContent", typeof(string), typeof(MenuButton), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to true, so the arrow shows unless a user sets DispArrow to false.
        /// </summary>
        public static readonly DependencyProperty DispArrowProperty = DependencyProperty.Register(
            "DispArrow", typeof(bool), typeof(MenuButton), new PropertyMetadata(true));

        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        public bool DispArrow
        {
            get { return (bool)GetValue(DispArrowProperty); }
            set { SetValue(DispArrowProperty, value); }
        }

        public MenuButton()
        {
            TextBlock text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding("TextContent") { Source = this });

            TextBlock arrow = new TextBlock { Text = " \u25BC" };
            // BooleanToVisibilityConverter turns false into Collapsed, so a hidden arrow also
            // gives up its space and the text is not padded.
            arrow.SetBinding(UIElement.VisibilityProperty,
                new Binding("DispArrow") { Source = this, Converter = new BooleanToVisibilityConverter() });

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(text);
            panel.Children.Add(arrow);
            // Assigning Content elsewhere replaces this panel and drops both bindings.
            Content = panel;
        }
    }
}
