// Stands in for the XAML namespace of System.Windows.Interactivity (the Blend SDK's Interactivity library
// is not served by any registry here): this project's own replacement.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
