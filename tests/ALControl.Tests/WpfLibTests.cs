using System;
using System.ComponentModel.DataAnnotations;
using MELDARIA.WpfLib.Livet;
using Xunit;

namespace ALControl.Tests
{
    // WpfLib. Its validation (NotificationObjectBase's Error and indexer through the Linq
    // extensions) runs here. BindNotifyChanged/BindNotifyCollectionChanged cannot: Mono's WindowsBase
    // throws NotImplementedException from PropertyChangedEventManager and CollectionChangedEventManager.
    // HsvColor (PresentationCore), WpfUtility (Application) and the up-down controls need WPF.
    public class WpfLibTests
    {
        private sealed class PresetNameInfo : NotificationObjectBase
        {
            [Required(ErrorMessage = "Name is required.")]
            public string Name { get; set; }

            [Range(1, 32, ErrorMessage = "Number must be 1 to 32.")]
            public int Number { get; set; }

            public override string OnValidate(string propertyName)
            {
                return (propertyName == nameof(Name) && Name == "ALL") ? "ALL is reserved." : string.Empty;
            }
        }

        [Fact]
        public void Validation_reports_attribute_errors_first_then_the_extra_rule()
        {
            var info = new PresetNameInfo { Number = 40 };

            // The indexer and Error both check every attribute; Error also adds the extra rule.
            Assert.Equal("Name is required.", info[nameof(PresetNameInfo.Name)]);
            Assert.Equal("Number must be 1 to 32.", info[nameof(PresetNameInfo.Number)]);
            Assert.Equal("Name is required." + Environment.NewLine + "Number must be 1 to 32." + Environment.NewLine, info.Error);

            info.Name = "ALL";
            info.Number = 3;
            Assert.Equal("ALL is reserved.", info[nameof(PresetNameInfo.Name)]);
            Assert.True(info.HasError);

            info.Name = "Live";
            Assert.False(info.HasError);
            Assert.Equal(string.Empty, info[nameof(PresetNameInfo.Number)]);
        }
    }
}
