// Stands in for the XAML namespace of Prism 4 (Microsoft.Practices.Prism is not served by any registry here):
// this project's own replacement.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]
