// Stands in for the theme registration of Xceed.Wpf.Toolkit (the Extended WPF Toolkit is not served by any
// registry here): this project's own replacement; the default style is in Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
