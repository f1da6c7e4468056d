using System;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.ModuleContent;
using Xunit;

namespace ALControl.Tests
{
    /// <summary>
    /// The Shell's jobs that run under Mono. The Shell, its view model and the floating window need WPF
    /// (PresentationFramework: message boxes, windows), so only the content area's start layout is tested here.
    /// </summary>
    [Collection("MainControlProcessor")]
    public class ShellTests
    {
        public ShellTests()
        {
            EventAggregatorLocator.Use();
        }

        [Fact]
        public void ContentArea_StartsInTheConfiguredLayout_NotFloating()
        {
            Type type = typeof(ContentModule).Assembly.GetType("MELDARIA.ALControl.ModuleContent.ViewModels.ContentViewModel", true);
            object content = Activator.CreateInstance(type, true);

            // The configured start is a visible, docked content area; the Shell floats it only on the dock button.
            Assert.Equal(ContentViewLayout.Docking, Config.ContentViewLayout);
            Assert.Equal(ContentViewLayout.Docking, (ContentViewLayout)type.GetProperty("Layout").GetValue(content, null));
        }
    }
}
